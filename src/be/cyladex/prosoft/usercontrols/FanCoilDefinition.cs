/*
 * Edits a fan coil through a TTFanCoilModel wrapper. The constructor fills the speed and type
 * lists, SetFanCoilFunction binds the editors to the wrapper, and RejectChanges asks the wrapper
 * to restore its saved state.
 */
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.viewModels;

namespace be.cyladex.prosoft.usercontrols
{
    public partial class FanCoilDefinition : UserControl
    {
        private TTFanCoilModel mFanCoilModel;
        public FanCoilDefinition()
        {
            InitializeComponent();
            // The combos are filled before any binding, so a bound SelectedKey can match an
            // existing item.
            foreach (var keyValuePair in TTFanCoil.mSupportedSpeeds)
                cmbSpeeds.AddItem(keyValuePair.Key, keyValuePair.Value);
            foreach (var keyValuePair in TTFanCoil.mFcuTypes)
                cmbType.AddItem(keyValuePair.Key, keyValuePair.Value);
            chbEnableValveProtection.Visible = false;
        }


        public void SetFanCoilFunction(TTFanCoil fanCoil)
        {
            mFanCoilModel = new TTFanCoilModel(fanCoil);
            txbName.DataBindings.Add("Text", mFanCoilModel, "Name");
            dtpOnDelay.DataBindings.Add("Value", mFanCoilModel, "SwitchOnDelay");
            dtpOffDelay.DataBindings.Add("Value", mFanCoilModel, "SwitchOffDelay");
            chbEnableValveProtection.DataBindings.Add("Checked", mFanCoilModel, "ValveProtection");
            chkFanCoolingAlwaysOn.DataBindings.Add("Checked", mFanCoilModel, "FanCoolingAlwaysOn");
            chkFanHeatingAlwaysOn.DataBindings.Add("Checked", mFanCoilModel, "FanHeatingAlwaysOn");
            // The combos write back on each selection change, while the other bindings use the
            // default validation-time update.
            cmbSpeeds.DataBindings.Add("SelectedKey", mFanCoilModel, "SupportedSpeeds", false, DataSourceUpdateMode.OnPropertyChanged);
            cmbType.DataBindings.Add("SelectedKey", mFanCoilModel, "ControlType", false, DataSourceUpdateMode.OnPropertyChanged);
            // The grid is pointed at the model's Modes directly, replacing the designer's binding
            // source.
            dataGridView1.DataSource = mFanCoilModel.Modes;
        }

        public void RejectChanges()
        {
            // SetFanCoilFunction must have run first, because mFanCoilModel is null until then.
            mFanCoilModel.RestoreModelState();
        }
    }
}
