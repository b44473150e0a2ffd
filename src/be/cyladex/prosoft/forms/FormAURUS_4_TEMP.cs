using System;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Asked when a push button with a display has no sensor to show: its own (internal) sensor,
    /// another sensor of the project, or none. GetResult gives the choice, GetSensorKey the key
    /// of the other sensor in the sensor list the form is given.
    /// </summary>
    public class FormAURUS_4_TEMP : Form
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        public enum SENSOR_SELECTION
        {
            INTERNAL,
            OTHER,
            NONE
        }

        private readonly RadioButton rdbInternal = new RadioButton { Text = RsmText.GetString("ShowInternalSensor"), AutoSize = true, Location = new Point(12, 40), Checked = true };
        private readonly RadioButton rdbOther = new RadioButton { Text = RsmText.GetString("ShowOtherSensor"), AutoSize = true, Location = new Point(12, 68) };
        private readonly ComboBox cmbSensors = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(32, 94), Width = 300 };
        private readonly RadioButton rdbNone = new RadioButton { Text = RsmText.GetString("ShowNoSensor"), AutoSize = true, Location = new Point(12, 126) };
        private readonly OKCancelPanel okCancelPanel1 = new OKCancelPanel { Dock = DockStyle.Bottom };

        /// <summary>
        /// The other sensors are those of sensors that aren't the interface's own.
        /// </summary>
        public FormAURUS_4_TEMP(AURUS_OLED_BASE aurus, TTDeviceList<int, TTSensor> sensors)
        {
            Text = RsmText.GetString("DisplaySensor");
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(360, 200);
            Controls.Add(new Label { Text = RsmText.GetString("WhichSensorDisplay"), AutoSize = true, Location = new Point(12, 12) });
            Controls.Add(rdbInternal);
            Controls.Add(rdbOther);
            Controls.Add(cmbSensors);
            Controls.Add(rdbNone);
            Controls.Add(okCancelPanel1);

            for (int i = 0; i < sensors.Count; i++)
                if (!aurus.Sensors.ContainsKey(sensors.Keys[i]))
                    cmbSensors.Items.Add(new CmbObject(sensors.Keys[i], sensors.Values[i].Name));
            if (cmbSensors.Items.Count > 0) cmbSensors.SelectedIndex = 0;
            else rdbOther.Enabled = false;
            cmbSensors.Enabled = false;
            rdbOther.CheckedChanged += (s, e) => cmbSensors.Enabled = rdbOther.Checked;

            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
            okCancelPanel1.OKButton.Click += (s, e) => { DialogResult = DialogResult.OK; Close(); };
        }

        public SENSOR_SELECTION GetResult()
        {
            if (rdbOther.Checked && cmbSensors.SelectedItem != null) return SENSOR_SELECTION.OTHER;
            if (rdbNone.Checked) return SENSOR_SELECTION.NONE;
            return SENSOR_SELECTION.INTERNAL;
        }

        /// <summary>
        /// -1 when no other sensor is chosen.
        /// </summary>
        public int GetSensorKey()
        {
            return rdbOther.Checked && cmbSensors.SelectedItem != null ? ((CmbObject) cmbSensors.SelectedItem).Index : -1;
        }
    }
}
