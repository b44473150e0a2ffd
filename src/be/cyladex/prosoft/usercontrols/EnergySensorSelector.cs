/*
 * Lists energy sensors in a grid with one tick box per sensor, which edits either its producer
 * flag or its consumer flag directly on the bound list.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using be.cyladex.nbtfile.energy;
using be.cyladex.nbtfile.userControls;

namespace be.cyladex.prosoft.usercontrols
{
    public partial class EnergySensorSelector : UserControl
    {
        public EnergySensorSelector()
        {
            InitializeComponent();
            // Turned off before Init binds the list, so only the two columns Init builds are
            // shown.
            dtgSensors.AutoGenerateColumns = false;
        }

        public void Init(BindingList<EnergySensorDescription> sensors, bool producer)
        {
            var chkProducer = new DataGridViewCheckBoxColumn();
            // Each call appends two more columns to the grid.
            if (producer)
                chkProducer.DataPropertyName = "IsProducer";
            else
                chkProducer.DataPropertyName = "IsConsumer";
            chkProducer.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            dtgSensors.Columns.Add(chkProducer);

            var colSens = new DataGridViewTextBoxColumn();
            colSens.DataPropertyName = "SensName";
            colSens.ReadOnly = true;
            colSens.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dtgSensors.Columns.Add(colSens);
            dtgSensors.DataSource = sensors;
        }

        private void dtgSensors_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits as soon as the cell turns dirty, so a tick reaches the bound sensor on click
            // instead of when the cell loses focus.
            if (dtgSensors.IsCurrentCellDirty)
            {
                dtgSensors.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
    }
}
