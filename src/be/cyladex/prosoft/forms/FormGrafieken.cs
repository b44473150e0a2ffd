/*
 * Dialog for choosing which sensors of a DoipTable appear in the charts, where a nonzero
 * ChartIndex marks a charted sensor. The constructor lists the already charted sensors first,
 * preselected, followed by the others. On OK, deselected sensors get ChartIndex 0 and each newly
 * selected sensor receives the lowest free index from 1 to 100. Cancel closes without touching any
 * sensor, since sensors are only written in the OK handler.
 */
using System;
using System.Windows.Forms;
using be.cyladex.nbtfile.energy;
using be.cyladex.nbtfile.doip;
using System.ComponentModel;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.prosoft.usercontrols;

namespace be.cyladex.prosoft.forms
{
    public class FormGrafieken : Form
    {
        DoipTable mTable;
        BindingList<DeviceSelectedDescription> mDescriptionList;

        public FormGrafieken(DoipTable tabel)
        {
            InitializeComponent();
            mTable = tabel;
            this.AcceptButton = okCancelPanel1.OKButton;
            this.CancelButton = okCancelPanel1.CancelButton;
            okCancelPanel1.OKButton.Click += OKButton_Click;

            mDescriptionList = new BindingList<DeviceSelectedDescription>();

            // Two passes put charted sensors ahead of the others while keeping the table's order
            // within each group.
            foreach (var sensor in tabel.Sensors)
            {
                if (sensor.Value.ChartIndex != 0)
                    mDescriptionList.Add(new DeviceSelectedDescription(sensor.Value, true));
            }
            foreach (var sensor in tabel.Sensors)
            {
                if (sensor.Value.ChartIndex == 0)
                    mDescriptionList.Add(new DeviceSelectedDescription(sensor.Value, false));
            }

            devSelector.Init(mDescriptionList);
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Clearing deselected sensors first frees their indices before the set of used ones is
            // gathered, so those indices can be handed out again below.
            foreach (DeviceSelectedDescription description in mDescriptionList)
            {
                if (!description.Selected)
                    ((TTSensor)description.getDevice()).ChartIndex = 0;
            }

            var itemsLeft = new System.Collections.Generic.List<int>();
            foreach (var sensor in mTable.Sensors)
                if (sensor.Value.ChartIndex != 0) itemsLeft.Add(sensor.Value.ChartIndex);

            foreach (DeviceSelectedDescription description in mDescriptionList)
            {
                if (description.Selected && ((TTSensor)description.getDevice()).ChartIndex == 0)
                {
                    // Example: with indices 1 and 3 in use, two new selections get 2 and then 4,
                    // because each assigned index is added to itemsLeft. If all 100 are taken, the
                    // sensor keeps 0 and stays off the charts.
                    for (int i = 1; i <= 100; i++)
                    {
                        if (!itemsLeft.Contains(i))
                        {
                            ((TTSensor)description.getDevice()).ChartIndex = i;
                            itemsLeft.Add(i);
                            break;
                        }
                    }

                }
            }

            Close();
        }

        #region "Designer"
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormGrafieken));
            this.okCancelPanel1 = new OKCancelPanel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.txbSelectSensors = new TextBox();
            this.devSelector = new TTDeviceSelector();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.Name = "okCancelPanel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.txbSelectSensors, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.devSelector, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // txbSelectSensors
            // 
            this.txbSelectSensors.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.txbSelectSensors, "txbSelectSensors");
            this.txbSelectSensors.Name = "txbSelectSensors";
            this.txbSelectSensors.ReadOnly = true;
            // 
            // devSelector
            // 
            resources.ApplyResources(this.devSelector, "devSelector");
            this.devSelector.Name = "devSelector";
            // 
            // FormGrafieken
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.okCancelPanel1);
            this.MinimizeBox = false;
            this.Name = "FormGrafieken";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private OKCancelPanel okCancelPanel1;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBox txbSelectSensors;
        private TTDeviceSelector devSelector;
        #endregion
    }
}
