using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.Extensions;

namespace be.cyladex.prosoft.usercontrols
{
    /// <summary>
    /// The day and night presets of a light sensor, in lux from the sensor's own list of values
    /// (as the humidity presets do for a humidity sensor). A chosen value is written into the
    /// sensor at once; typed text is snapped to the nearest value when the box is left.
    /// </summary>
    public class LightPresetControl : UserControl
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private TTSensor _currentSensor;
        private InputInterface _inputInterface;
        private readonly DomainUpDown udPresetDay = new DomainUpDown { Location = new Point(90, 24), Width = 120 };
        private readonly DomainUpDown udPresetNight = new DomainUpDown { Location = new Point(90, 54), Width = 120 };

        /// <summary>
        /// Each assignment of the sensor or InputInterface fills both lists again.
        /// </summary>
        public TTSensor CurrentSensor { get { return _currentSensor; } set { _currentSensor = value; InitSensorPresets(); } }

        public InputInterface InputInterface
        {
            get { return _inputInterface; }
            set { _inputInterface = value; InitSensorPresets(); }
        }

        public LightPresetControl()
        {
            GroupBox grbSensorPresets = new GroupBox { Text = RsmText.GetString("LightPresets"), Dock = DockStyle.Fill };
            grbSensorPresets.Controls.Add(new Label { Text = be.cyladex.prosoft.Classes.Resources.ProSoftRsm.GetString("DAY"), Location = new Point(10, 27), AutoSize = true });
            grbSensorPresets.Controls.Add(udPresetDay);
            grbSensorPresets.Controls.Add(new Label { Text = be.cyladex.prosoft.Classes.Resources.ProSoftRsm.GetString("NIGHT"), Location = new Point(10, 57), AutoSize = true });
            grbSensorPresets.Controls.Add(udPresetNight);
            Controls.Add(grbSensorPresets);
            Size = new Size(230, 90);

            udPresetDay.SelectedItemChanged += (s, e) => { if (udPresetDay.SelectedItem != null && CurrentSensor != null) CurrentSensor.SetDay(((DudObject) udPresetDay.SelectedItem).GetFloatIndex()); };
            udPresetNight.SelectedItemChanged += (s, e) => { if (udPresetNight.SelectedItem != null && CurrentSensor != null) CurrentSensor.SetNight(((DudObject) udPresetNight.SelectedItem).GetFloatIndex()); };
            udPresetDay.Leave += (s, e) => SynchronizeWithText(udPresetDay);
            udPresetNight.Leave += (s, e) => SynchronizeWithText(udPresetNight);
        }

        private void InitSensorPresets()
        {
            if (CurrentSensor == null) return;
            InitPreset(udPresetDay, Presets.DAY, CurrentSensor.GetDay());
            InitPreset(udPresetNight, Presets.NIGHT, CurrentSensor.GetNight());
        }

        private void InitPreset(DomainUpDown dud, Presets preset, float value)
        {
            CurrentSensor.InitPresetUpDownControl(dud, preset);
            dud.SelectedItem = dud.Items.OfType<DudObject>().GetNearestValue(value);
        }

        /// <summary>
        /// Text that names no value is read as a number and the nearest value taken; text that
        /// isn't a number gives the sensor's values back.
        /// </summary>
        private void SynchronizeWithText(DomainUpDown dud)
        {
            if (CurrentSensor == null || dud.SelectedIndex != -1) return;
            try
            {
                float value = (float) NumberHelper.GetDoubleFromText(dud.Text.Trim());
                dud.SelectedItem = dud.Items.OfType<DudObject>().GetNearestValue(value);
                if (dud.SelectedIndex == -1) InitSensorPresets();
            }
            catch (Exception)
            {
                InitSensorPresets();
            }
        }
    }
}
