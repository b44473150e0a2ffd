/*
 * Shows a sensor's day and night presets in two spin boxes and keeps them in step with the sensor.
 * Assigning CurrentSensor or InputInterface reloads both boxes from the sensor's stored values.
 * The _initializing flag keeps that reload from being written back. Picking an item writes its
 * float index to the sensor through SetDay or SetNight. When focus leaves a box, typed text is
 * snapped to the nearest item, or both boxes are reloaded if that fails.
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
    public partial class AnalogPresetControl : UserControl
    {
        /// <summary>
        /// True only while InitSensorPresets fills the boxes. Both SelectedItemChanged handlers
        /// return early while it is set.
        /// </summary>
        private bool _initializing;
        private TTSensor _currentSensor;
        private InputInterface _inputInterface;

        /// <summary>
        /// The setter reloads both boxes at once, so the sensor's GetDay and GetNight values decide
        /// what is shown.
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
        public AnalogPresetControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing without a sensor, so the boxes keep whatever they already hold.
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
        /// Loads the sensor's items into the box, then selects the one GetNearestValue picks for
        /// the stored value. A changed index raises SelectedItemChanged, which writes that item's
        /// value back to the sensor, except while the presets are being initialized.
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
            // Acts only when no item is selected. A box that shows a list item is left as it is.
            if (dud.SelectedIndex == -1)
            {
                float temp = 0.0f;
                try
                {
                    string strValue = dud.Text.Trim();
                    // For a typed " 21.4 ", the trimmed text gives 21.4f and the item
                    // GetNearestValue returns for 21.4 is selected. Through SelectedItemChanged,
                    // that item's value is stored in the sensor, not 21.4 itself.
                    temp = (float)NumberHelper.GetDoubleFromText(strValue);
                    dud.SelectedItem = dud.Items.OfType<DudObject>().GetNearestValue(temp);

                    if (dud.SelectedIndex == -1) throw new InvalidValueException();
                }
                catch (Exception)
                {
                    // Any failure, from parsing or from finding no item, drops the typed text by
                    // reloading both boxes from the sensor's stored day and night values.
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

            // The cast assumes every item is a DudObject, as the sensor filled them. The sensor
            // receives the item's float index, not its display text.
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
