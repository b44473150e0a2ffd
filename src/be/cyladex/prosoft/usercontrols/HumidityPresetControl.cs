/*
 * Edits a sensor's day and night presets through two spin boxes filled by the sensor itself.
 * Setting CurrentSensor or InputInterface refills both boxes from the sensor's current values,
 * with _initializing set so the refill does not write back. Choosing an item stores its float
 * index in the sensor. Leaving a box turns typed text into the nearest item, and falls back to a
 * full refill when that fails.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.exceptions;
using be.cyladex.prosoft.Extensions;
namespace be.cyladex.prosoft.usercontrols
{
    public partial class HumidityPresetControl : UserControl
    {
        /// <summary>
        /// Set only for the duration of InitSensorPresets. It stops the SelectedItemChanged
        /// handlers from writing the refilled selections back into the sensor.
        /// </summary>
        private bool _initializing;
        private TTSensor _currentSensor;
        private InputInterface _inputInterface;

        /// <summary>
        /// The setter refills both boxes immediately from the new sensor.
        /// </summary>
        public TTSensor CurrentSensor { get { return _currentSensor; } set { _currentSensor = value; InitSensorPresets(); } }
        public InputInterface InputInterface
        {
            get { return _inputInterface; }
            set
            {
                _inputInterface = value;                
                InitSensorPresets();
            }
        }
        public HumidityPresetControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With no sensor this returns at once and leaves the boxes untouched.
        /// </summary>
        private void InitSensorPresets()
        {
            if (this.CurrentSensor == null) return;

            _initializing = true;
            udPresetDay.Tag = "DAY";
            udPresetNight.Tag = "NIGHT";

            this.InitPresetUpDownControl( udPresetDay, Presets.DAY, this.CurrentSensor, this.CurrentSensor.GetDay() );
            this.InitPresetUpDownControl( udPresetNight, Presets.NIGHT, this.CurrentSensor, this.CurrentSensor.GetNight() );

            _initializing = false;
        }

        /// <summary>
        /// Fills the box from the sensor, then selects the item GetNearestValue gives for the
        /// stored value. A change of index raises SelectedItemChanged, which writes the item's
        /// value back into the sensor, except while the presets are being initialized.
        /// </summary>
        private void InitPresetUpDownControl( DomainUpDown dud, Presets prst, TTSensor sens, float val )
        {
            sens.InitPresetUpDownControl( dud, prst );
            dud.SelectedItem = dud.Items.OfType<DudObject>().GetNearestValue( val );
        }
        #region "Synchronize Domainupdown with keyboard input"
        private void SynchronizeUnderlayingValueWithTextOfPreset(DomainUpDown dud)
        {
            if (this.CurrentSensor == null) return;
            // Acts only when no item is selected. A box already showing a list item needs no
            // syncing.
            if (dud.SelectedIndex == -1)
            {
                float temp = 0.0f;
                try
                {
                    string strValue = dud.Text.Trim();
                    // Typed " 60 " trims to "60" and gives 60f. The item GetNearestValue returns
                    // for 60 becomes selected, and its own value, not 60, then reaches the sensor
                    // through SelectedItemChanged.
                    temp = (float)NumberHelper.GetDoubleFromText(strValue);
                    dud.SelectedItem = dud.Items.OfType<DudObject>().GetNearestValue(temp);

                    if (dud.SelectedIndex == -1) throw new InvalidValueException();
                }
                catch (Exception)
                {
                    // Whether parsing throws or no item is found, the typed text is discarded and
                    // both boxes are refilled from the sensor's stored values.
                    InitSensorPresets();
                }
            }
        }
        #endregion        
        private void udPresetDay_Leave(object sender, EventArgs e)
        {
            this.SynchronizeUnderlayingValueWithTextOfPreset(udPresetDay);
        }

        private void udPresetDay_SelectedItemChanged(object sender, EventArgs e)
        {
            if (udPresetDay.SelectedItem == null) return;
            if (_initializing) return;
            if (this.CurrentSensor == null) return;

            // Every item is cast to DudObject. The value sent to the sensor is the item's float
            // index rather than its text.
            float fIndex = ((DudObject)udPresetDay.SelectedItem).GetFloatIndex();
            this.CurrentSensor.SetDay(fIndex);
        }

        private void udPresetNight_Leave(object sender, EventArgs e)
        {
            this.SynchronizeUnderlayingValueWithTextOfPreset(udPresetNight);
        }

        private void udPresetNight_SelectedItemChanged(object sender, EventArgs e)
        {
            if (udPresetNight.SelectedItem == null) return;
            if (_initializing) return;
            if (this.CurrentSensor == null) return;

            float fIndex = ((DudObject)udPresetNight.SelectedItem).GetFloatIndex(); 
            this.CurrentSensor.SetNight(fIndex);
        }
    }
}
