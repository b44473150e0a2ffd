/*
 * Edits the modes, speed count, auto speed and swing of one HvacModeAndSpeedProperties object in
 * place, and GetModeAndSpeeds returns that same object. The check boxes are data-bound and write
 * back on each property change. The mode list and the speed combo write back through their event
 * handlers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;

namespace be.cyladex.nbtfile.userControls
{
    public partial class ModeAndSpeedSelector : UserControl
    {
        public ModeAndSpeedSelector()
        {
            InitializeComponent();
        }

        #region init

        private HvacModeAndSpeedProperties mHvacDevice;

        public void SetModeAndSpeeds(HvacModeAndSpeedProperties hvacDevice)
        {
            mHvacDevice = hvacDevice;
            FillModes();
            FillSpeedCount();
            // Speed keys 1 to 3 are added by FillSpeedCount, which runs first so that the key
            // exists when it is selected.
            cmbSpeedCount.SelectedKey = (int)hvacDevice.SpeedCount;

            chbAutoSpeed.DataBindings.Add(
                new Binding("Checked", mHvacDevice, "HasAutoSpeed", false, DataSourceUpdateMode.OnPropertyChanged));

            chbAutoSpeed.DataBindings.Add(
                new Binding("Enabled", mHvacDevice, "CanHaveAutoSpeed", false, DataSourceUpdateMode.OnPropertyChanged));

            chbSwing.DataBindings.Add(
                (new Binding("Checked", mHvacDevice, "HasSwing", false, DataSourceUpdateMode.OnPropertyChanged)));
        }

        public HvacModeAndSpeedProperties GetModeAndSpeeds()
        {
            return mHvacDevice;
        }


        private void FillModes()
        {
            chbModes.DataSource = mHvacDevice.Modes;
            chbModes.DisplayMember = "DisplayName";
            // CheckedListBox check states don't follow the data source, so each item is ticked
            // from its CheckBoxObject. The ItemCheck handler is attached afterwards, so these
            // calls don't reach it.
            for (int i = 0; i < chbModes.Items.Count; i++)
                chbModes.SetItemChecked(i, ((CheckBoxObject)chbModes.Items[i]).Checked);

            chbModes.ItemCheck += delegate(object sender, ItemCheckEventArgs e)
            {

                // ItemCheck fires before the item's own state changes, so the scan skips e.Index.
                // If the last checked mode is being unchecked, BeginInvoke checks it again after
                // the event and the model is left unchanged, so at least one mode always stays
                // checked.
                if (e.NewValue == CheckState.Unchecked)
                {
                    bool AllUnchecked = true;
                    for (int i = 0; i < chbModes.Items.Count; i++)
                    {
                        if (i != e.Index && chbModes.GetItemChecked(i))
                        {
                            AllUnchecked = false;
                            break;
                        }
                    }
                    if (AllUnchecked)
                    {
                        this.BeginInvoke((Action)(() => chbModes.SetItemChecked(e.Index, true)));
                        return;
                    }
                }

                // Indeterminate counts as checked. Items line up with Modes by index because Modes
                // is the data source.
                mHvacDevice.Modes[e.Index].Checked = ((uint)e.NewValue != 0);
                mHvacDevice.UpdateSwingProperty();
            };

        }

        private void FillSpeedCount()
        {
            System.Resources.ResourceManager mResources = new System.Resources.ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(ProsoftNames).Assembly);
            cmbSpeedCount.AddItem(1, mResources.GetString("SPEED_NOCONTROL"));
            cmbSpeedCount.AddItem(2, mResources.GetString("SPEED_LOWHIGH"));
            cmbSpeedCount.AddItem(3, mResources.GetString("SPEED_LOWMEDHIGH"));
        }

        private void cmbSpeedCount_SelectedIndexChanged(object sender, EventArgs e)
        {
            mHvacDevice.SpeedCount = (SensorSpeeds)cmbSpeedCount.SelectedKey;

        }

        #endregion
    }
}
