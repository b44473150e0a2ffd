/*
 * Wraps a ColorTemperatureSelector, a brightness track bar and three check boxes in a fixed
 * layout. Each public property reads or writes one of these controls or a backing field. Every
 * check box change goes through UpdateEnabled, which works out which parts can be edited, and then
 * raises PropertyChanged. Brightness is held in its own field and the track bar only mirrors it,
 * so the track bar's ValueChanged and the Brightness setter feed each other until the value stops
 * changing.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.nbtbase.usercontrols
{
    /// <summary>
    /// Settings of a tunable-white action: a colour temperature (a ColorTemperatureSelector, or
    /// "follow the daylight curve" where human-centric lighting is shown) and a brightness of 0 to
    /// 100 %. Each part is switched on by its check box; a mandatory brightness cannot be switched
    /// off. In toggle mode the brightness is only on or off (100 or 0). Every property raises
    /// PropertyChanged under its own name.
    /// </summary>
    public class TunableWhiteSelector : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The check box texts come from the MainForm resource table.
        /// </summary>
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly CheckBox chkColorTemperature = new CheckBox { Text = RsmText.GetString("SetColourTemperature"), AutoSize = true };
        private readonly CheckBox chkDaylightCurve = new CheckBox { Text = RsmText.GetString("FollowDaylightCurve"), AutoSize = true };
        private readonly ColorTemperatureSelector selector = new ColorTemperatureSelector();
        private readonly CheckBox chkBrightness = new CheckBox { Text = RsmText.GetString("SetBrightness"), AutoSize = true };
        /// <summary>
        /// The track bar covers 0 to 100 and mirrors Brightness; it never holds a value outside
        /// that range.
        /// </summary>
        private readonly TrackBar trbBrightness = new TrackBar { Minimum = 0, Maximum = 100, TickFrequency = 10 };
        private readonly Label lblBrightness = new Label { AutoSize = true };
        /// <summary>
        /// The brightness controls and the daylight-curve box start visible; toggle mode and
        /// mandatory brightness start off.
        /// </summary>
        private bool mBrightnessVisible = true;
        private bool mToggleMode;
        private bool mBrightnessMandatory;
        private bool mHumanCentricVisible = true;
        /// <summary>
        /// Held apart from the track bar, so a value outside 0 to 100 is kept as given.
        /// </summary>
        private int mBrightness;

        public TunableWhiteSelector()
        {
            chkColorTemperature.Location = new Point(3, 3);
            chkDaylightCurve.Location = new Point(200, 3);
            selector.Location = new Point(3, 26);
            selector.Width = 380;
            // Each row is placed below the one above it, so GetCorrectHeight can read the layout
            // from the controls' Bottom values.
            chkBrightness.Location = new Point(3, selector.Bottom + 6);
            trbBrightness.Location = new Point(3, chkBrightness.Bottom + 3);
            trbBrightness.Width = 320;
            lblBrightness.Location = new Point(trbBrightness.Right + 6, trbBrightness.Top + 8);
            Controls.AddRange(new Control[] { chkColorTemperature, chkDaylightCurve, selector, chkBrightness, trbBrightness, lblBrightness });
            Size = new Size(390, (int)GetCorrectHeight());

            // Every check box change first refreshes which parts are editable, then raises
            // PropertyChanged under the matching property's name.
            chkColorTemperature.CheckedChanged += (s, e) => { UpdateEnabled(); Fire(nameof(IsSetColorTemperatureEnabled)); };
            chkDaylightCurve.CheckedChanged += (s, e) => { UpdateEnabled(); Fire(nameof(IsColorTemperatureInKelvinAttachedToDaylightCurve)); };
            chkBrightness.CheckedChanged += (s, e) => { UpdateEnabled(); Fire(nameof(IsSetBrightnessEnabled)); };
            // Only the selector's temperature change is passed on. nameof gives the same name for
            // this control's property.
            selector.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(ColorTemperatureInKelvin)) Fire(nameof(ColorTemperatureInKelvin)); };
            // In toggle mode, 50 or more becomes 100 and anything lower becomes 0. Dragging to 62
            // sets Brightness to 100, the setter moves the track bar to 100, and the ValueChanged
            // this raises finds 100 already stored and stops.
            trbBrightness.ValueChanged += (s, e) => Brightness = mToggleMode ? (trbBrightness.Value >= 50 ? 100 : 0) : trbBrightness.Value;
            // Applies the enabled states for the boxes' initial unchecked state, since no
            // CheckedChanged fires for it.
            UpdateEnabled();
        }

        public int ColorTemperatureInKelvin
        {
            get { return selector.ColorTemperatureInKelvin; }
            // The selector raises PropertyChanged for this, and the handler in the constructor
            // passes it on.
            set { selector.ColorTemperatureInKelvin = value; }
        }

        /// <summary>0 to 100; other values (254 marks "not set") are kept as given and shown as 0.</summary>
        public int Brightness
        {
            get { return mBrightness; }
            set
            {
                // The equality check also ends the loop between this setter and the track bar's
                // ValueChanged.
                if (mBrightness == value) return;
                mBrightness = value;
                // Example: 254 leaves mBrightness at 254, puts the track bar at 0 and blanks the
                // label.
                trbBrightness.Value = value >= 0 && value <= 100 ? value : 0;
                lblBrightness.Text = value >= 0 && value <= 100 ? value + " %" : "";
                Fire(nameof(Brightness));
            }
        }

        public bool IsSetColorTemperatureEnabled
        {
            get { return chkColorTemperature.Checked; }
            set { chkColorTemperature.Checked = value; }
        }

        public bool IsColorTemperatureInKelvinAttachedToDaylightCurve
        {
            get { return chkDaylightCurve.Checked; }
            set { chkDaylightCurve.Checked = value; }
        }

        public bool IsHumanCentricLightningVisible
        {
            get { return mHumanCentricVisible; }
            set { mHumanCentricVisible = value; chkDaylightCurve.Visible = value; Fire(nameof(IsHumanCentricLightningVisible)); }
        }

        public bool IsSetBrightnessEnabled
        {
            get { return chkBrightness.Checked; }
            // While brightness is mandatory, the box stays checked whatever is assigned.
            set { chkBrightness.Checked = value || mBrightnessMandatory; }
        }

        public bool IsBrightnessMandatory
        {
            get { return mBrightnessMandatory; }
            set
            {
                mBrightnessMandatory = value;
                // Turning mandatory off leaves the box checked; after that, only the user or
                // IsSetBrightnessEnabled can clear it.
                if (value) chkBrightness.Checked = true;
                UpdateEnabled();
                Fire(nameof(IsBrightnessMandatory));
            }
        }

        public bool IsBrightnessConfigurationVisible
        {
            get { return mBrightnessVisible; }
            set
            {
                mBrightnessVisible = value;
                chkBrightness.Visible = trbBrightness.Visible = lblBrightness.Visible = value;
                // When brightness is hidden, the height shrinks to end just below the colour
                // temperature selector.
                Height = (int)GetCorrectHeight();
                Fire(nameof(IsBrightnessConfigurationVisible));
            }
        }

        /// <summary>Brightness as on/off only: the track bar snaps to 0 or 100.</summary>
        public bool IsBrightnessConfigurationToggleMode
        {
            get { return mToggleMode; }
            set
            {
                mToggleMode = value;
                // In toggle mode the arrow and page keys move the track bar by 100, jumping
                // straight between 0 and 100.
                trbBrightness.SmallChange = trbBrightness.LargeChange = value ? 100 : 10;
                Fire(nameof(IsBrightnessConfigurationToggleMode));
            }
        }

        public void SetMinimumMaxumKelvinRange(int minimumKelvin, int maximumKelvin)
        {
            selector.SetMinimumMaxumKelvinRange(minimumKelvin, maximumKelvin);
        }

        /// <summary>Height that shows every visible part: the brightness rows only when visible.</summary>
        public float GetCorrectHeight()
        {
            // Adds 6 pixels of margin below the last visible row.
            return (mBrightnessVisible ? trbBrightness.Bottom : selector.Bottom) + 6;
        }

        private void UpdateEnabled()
        {
            // The selector can be edited only when colour temperature is switched on and the
            // daylight curve is not followed. The daylight box itself needs colour temperature
            // switched on.
            selector.Enabled = chkColorTemperature.Checked && !chkDaylightCurve.Checked;
            chkDaylightCurve.Enabled = chkColorTemperature.Checked;
            // A mandatory brightness disables its check box so it cannot be unchecked. The track
            // bar follows the check box.
            chkBrightness.Enabled = !mBrightnessMandatory;
            trbBrightness.Enabled = chkBrightness.Checked;
        }

        private void Fire(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
