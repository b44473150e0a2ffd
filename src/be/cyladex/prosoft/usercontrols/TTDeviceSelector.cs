/*
 * Shows a bound list of devices as a two-column grid: a checkbox bound to each item's selected
 * property, and a read-only name column that fills the remaining width.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.classes;


namespace be.cyladex.prosoft.usercontrols {
    public partial class TTDeviceSelector : UserControl {

        public TTDeviceSelector() {
            InitializeComponent();
        }

        /// <summary>
        /// Columns are added on every call, so Init should run only once per control. Only the
        /// check column is left editable.
        /// </summary>
        public void Init(BindingList<DeviceSelectedDescription> dd) {
            DataGridViewCheckBoxColumn selectedCol = new DataGridViewCheckBoxColumn();
            selectedCol.DataPropertyName = DeviceSelectedDescription.SELECTEDPROPERTY;
            selectedCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.dtgDevices.Columns.Add(selectedCol);

            DataGridViewTextBoxColumn deviceNameCol = new DataGridViewTextBoxColumn();
            deviceNameCol.DataPropertyName = DeviceSelectedDescription.DEVICENAMEPROPERTY;
            deviceNameCol.ReadOnly = true;
            deviceNameCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dtgDevices.Columns.Add(deviceNameCol);

            this.dtgDevices.DataSource = dd;
        }
    }
}
