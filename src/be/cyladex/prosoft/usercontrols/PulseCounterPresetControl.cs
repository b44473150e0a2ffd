/*
 * Shows a pulse counter's day and night presets in two spin boxes. Both boxes are reloaded from
 * the sensor whenever CurrentSensor or InputInterface is assigned, with _initializing keeping the
 * reload from being written back. A selected item writes its float index to the sensor. When no
 * item is selected, the handlers instead parse the edit text and store the raw number. Leaving a
 * box snaps typed text to the nearest item, or reloads both boxes on failure. DisableNightPreset
 * turns the night box into a fixed, disabled caption.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.exceptions;
using be.cyladex.prosoft.Extensions;

namespace be.cyladex.prosoft.usercontrols
{
    public partial class PulseCounterPresetControl : UserControl
    {
        /// <summary>
        /// True only while InitSensorPresets refills the boxes. The change handlers write nothing
        /// while it is set.
        /// </summary>
        private bool _initializing;
        private TTSensor _currentSensor;
        private InputInterface _inputInterface;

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
        public PulseCounterPresetControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns at once without a sensor. Otherwise both boxes are refilled and reselected from
        /// GetDay and GetNight.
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
        /// Fills the box with the sensor's items and selects the one GetNearestValue picks for the
        /// stored value. If that changes the index, SelectedItemChanged writes the item's value
        /// back to the sensor, except while the presets are being initialized.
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
            // Runs only when no item is selected. A box showing a list item is left alone.
            if (dud.SelectedIndex == -1)
            {
                float temp = 0.0f;
                try
                {
                    string strValue = dud.Text.Trim();
                    temp = (float)NumberHelper.GetDoubleFromText(strValue);
                    dud.SelectedItem = dud.Items.OfType<DudObject>().GetNearestValue(temp);

                    if (dud.SelectedIndex == -1) throw new InvalidValueException();
                }
                catch (Exception)
                {
                    // A parse failure or a missing nearest item discards the typed text. Both
                    // boxes return to the sensor's stored values.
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
            // Nothing is written without a sensor or during a reload.
            if (this.CurrentSensor == null || _initializing) { }
            else if (udPresetDay.SelectedItem != null)
            {
                // The cast assumes each item is a DudObject. The sensor receives its float index,
                // not its text.
                float fIndex = ((DudObject)udPresetDay.SelectedItem).GetFloatIndex();
                this.CurrentSensor.SetDay(fIndex);
            }
            else if (udPresetDay.ActiveControl != null)
            {
                // With no item selected, the edit box text is used directly. "12.5 kWh" keeps
                // "12.5" after the regex and stores 12.5f as it is, without snapping to an item.
                try
                {
                    string s = udPresetDay.ActiveControl.Text;
                    string numericsOnly = Regex.Replace(s, @"[^\.0-9\-]", "");

                    // Text such as "abc" strips to nothing and writes nothing. "1-2" or "1.2.3"
                    // survive the regex but make float.Parse throw. The empty catch then swallows
                    // the error and the sensor keeps its previous value.
                    if (numericsOnly.Length > 0)
                    {
                        float tempFloat = float.Parse(numericsOnly);
                        this.CurrentSensor.SetDay(tempFloat);
                    }
                }
                catch (Exception) { }
            }
        }


        /// <summary>
        /// The caption has no digit, dot or minus. If the night handler reads it as edit text, the
        /// stripped string is empty and nothing reaches SetNight. The minimum width of 200 pixels
        /// widens the box.
        /// </summary>
        public void DisableNightPreset()
        {
            this.udPresetNight.Enabled = false;
            this.udPresetNight.Text = "Quarterly power last month";
            this.udPresetNight.MinimumSize = new Size(200,10);
        }

        private void udPresetNight_Leave(object sender, EventArgs e)
        {
            this.SynchronizeUnderlayingValueWithTextOfPreset(udPresetNight);
        }

        private void udPresetNight_SelectedItemChanged(object sender, EventArgs e)
        {
            // Same flow as the day handler, but it writes through SetNight.
            if (this.CurrentSensor == null || _initializing) { }
            else if (udPresetNight.SelectedItem != null)
            {
                float fIndex = ((DudObject)udPresetNight.SelectedItem).GetFloatIndex();
                this.CurrentSensor.SetNight(fIndex);
            }
            else if (udPresetNight.ActiveControl != null)
            {
                try
                {
                    string s = udPresetNight.ActiveControl.Text;
                    string numericsOnly = Regex.Replace(s, @"[^\.0-9\-]", "");

                    if (numericsOnly.Length > 0)
                    {
                        float tempFloat = float.Parse(numericsOnly);
                        this.CurrentSensor.SetNight(tempFloat);
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
