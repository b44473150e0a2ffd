/*
 * Edits the name and address of one InputInterface. SetInterfaceDefinition stores the interface
 * and the table, fills a read-only central unit list, and shows either the IP fields or the bus
 * fields. GetDisplayedInputInterface later writes the edited values back into that same object and
 * returns it. A bus address that is taken raises a FormatException with a localized message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.resources.Resources;

namespace be.cyladex.nbtfile.userControls
{
    public partial class InterfaceDefinition : UserControl
    {
        /// <summary>
        /// Kinds of IP-addressed interfaces; a Bluetooth one has no port. No Bluetooth kind is
        /// listed in Interfaces, so this value is one no listed kind uses.
        /// </summary>
        private static class DigitalInterfaceType
        {
            public const be.cyladex.nbtbase.constants.Interfaces Bluetooth = (be.cyladex.nbtbase.constants.Interfaces)214;
        }

        #region initializing

        /// <summary>
        /// Loaded once for all instances; it supplies the AUTOBUS_ADDRESS_IN_USE message.
        /// </summary>
        private static System.Resources.ResourceManager mResources = new System.Resources.ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(ProsoftNames).Assembly);

        public InterfaceDefinition()
        {

            InitializeComponent();
            lblBusAddress.Visible = false;
            lblIpAddress.Visible = false;
            cmbBus.Visible = false;
            txbBusAddress.Visible = false;
            txbIpAddress.Visible = false;
            txbIpPort.Visible = false;
        }

        public void SetInterfaceDefinition(InputInterface activeInterface, TTSortedList<int, CentralUnit> centrales, DoipTable table, bool overrideCurrentIp = true)
        {

            // A null interface only resets the IP box to editable, black and empty text. The
            // stored interface and table stay as they were.
            if (activeInterface == null)
            {
                this.txbIpAddress.Enabled = true;
                this.txbIpAddress.SetForeGroundColor(System.Drawing.Color.Black);
                this.txbIpAddress.Text = "";
                return;

            }
            // This is stored before txbName.Text is set, because that assignment raises
            // TextChanged, and its handler writes to mDisplayedInterface.
            mDisplayedInterface = activeInterface;
            mTable = table;
            txbName.Text = activeInterface.Name;
            BusAdres currentAddress = activeInterface.Address;

            FillCentralUnitDropdown(centrales, currentAddress.CentralUnit);

            // An address with a UUID hides the port and bus fields. Its IP is shown read-only in
            // light gray only for an IP address with non-empty text; otherwise the IP row is
            // hidden too.
            if (activeInterface.Address.HasUuid())
            {
                txbIpAddress.Text = currentAddress.IpAddress;
                txbIpPort.Visible = false;
                
                cmbBus.Visible = txbBusAddress.Visible = lblBusAddress.Visible = false;
                if (currentAddress.IsIpAddress() & currentAddress.IpAddress != "")
                {
                    txbIpAddress.Visible = lblIpAddress.Visible = true;
                    txbIpAddress.Enabled = false;
                    txbIpAddress.SetForeGroundColor(System.Drawing.Color.LightGray);
                }
                else
                {
                    txbIpAddress.Visible = lblIpAddress.Visible = false;
                    
                }

            }
            else if (currentAddress.IsIpAddress())
            {
                // When overrideCurrentIp is false, the text already in the IP box is kept. The
                // port is refreshed every time and is hidden only for the Bluetooth kind.
                if (overrideCurrentIp)
                    txbIpAddress.Text = currentAddress.IpAddress;

                txbIpPort.Text = currentAddress.IpPort.ToString();

                txbIpAddress.Enabled = true;
                txbIpAddress.SetForeGroundColor(System.Drawing.Color.Black);
                txbIpAddress.Visible = lblIpAddress.Visible = true;
                txbIpPort.Visible = activeInterface.Kind != DigitalInterfaceType.Bluetooth;
                cmbBus.Visible = txbBusAddress.Visible = lblBusAddress.Visible = false;
                
            }
            else
            {
                // A bus address looks up its central unit by key in centrales, so the address's
                // CentralUnit must be a key there.
                FillBusDropdown(activeInterface, centrales[currentAddress.CentralUnit]);
                txbBusAddress.Text = currentAddress.AutobusAddress.ToString();
                cmbBus.Visible = txbBusAddress.Visible = lblBusAddress.Visible = true;
                txbIpAddress.Visible = txbIpPort.Visible = lblIpAddress.Visible = false;
            }


        }

        private void FillCentralUnitDropdown(TTSortedList<int, CentralUnit> centrales, int connectedCentrale)
        {
            // Each item pairs a central unit key with its long text. The entry whose key equals
            // connectedCentrale is selected; if no key matches, the box has no selection.
            cmbCentralUnit.Items.Clear();
            for (int i = 0; i < centrales.Count; i++)
            {
                cmbCentralUnit.Items.Add(new CmbObject(centrales.Keys[i], centrales.Values[i].ToLongString()));
            }

            for (int i = 0; i < cmbCentralUnit.Items.Count; i++)
            {
                if (((CmbObject)cmbCentralUnit.Items[i]).Index == connectedCentrale)
                {
                    cmbCentralUnit.SelectedIndex = i;
                    break;
                }
            }

            // The central unit can't be changed here: the box is disabled and given a white back
            // color.
            cmbCentralUnit.Enabled = false;
            cmbCentralUnit.BackColor = System.Drawing.Color.White;
        }

        private void FillBusDropdown(InputInterface activeInterface, CentralUnit centrale)
        {
            cmbBus.Items.Clear();
            // Only the bus numbers the central unit reports as available are offered, labelled
            // like AUTOBUS 3. The current bus is selected only when it is among them.
            IEnumerable<int> availableBusses = centrale.GetAvailableAutobusNumbers();
            foreach (int i in availableBusses)
            {
                cmbBus.Items.Add(new CmbObject(i, "AUTOBUS " + i.ToString()));
            }

            for (int i = 0; i < cmbBus.Items.Count; i++)
            {
                if (activeInterface.Address.Autobus == ((CmbObject)cmbBus.Items[i]).Index)
                {
                    cmbBus.SelectedIndex = i;
                    break;
                }
            }

        }

        #endregion

        #region getting input

        private DoipTable mTable;
        private InputInterface mDisplayedInterface;

        public InputInterface GetDisplayedInputInterface()
        {
            try
            {
                mDisplayedInterface.Name = txbName.Text;

                // The IP and port are written back only if the box isn't left empty for a UUID
                // address and at least one output in the IR table has a device. Otherwise the
                // address is kept.
                if (mDisplayedInterface.Address.IsIpAddress())
                {
                    if (mDisplayedInterface.Address.HasUuid() && txbIpAddress.Text == "")
                    {

                    }
                    else
                    {
                        bool UuidSpecified = mDisplayedInterface.mIRtable.mOutputs.Where(output => output.mDevices.Any()).Any();

                        if (UuidSpecified)
                        {
                            mDisplayedInterface.Address.SetIpAddress(txbIpAddress.Text);
                            mDisplayedInterface.Address.SetIpPort(txbIpPort.Text);
                        }
                    }
                }
                else
                {
                    // The candidate address is built from the inputs, and the current bus number
                    // is kept if no bus is picked. Example: current bus 2, nothing picked and 7
                    // typed gives bus 2, address 7.
                    BusAdres addressBeingChanged = new BusAdres(0, 0, 0);
                    addressBeingChanged.SetAutobusNr(cmbBus.SelectedItem == null ? mDisplayedInterface.Address.Autobus.ToString() : ((CmbObject)cmbBus.SelectedItem).Index.ToString());
                    addressBeingChanged.SetAutobusAddress(txbBusAddress.Text);
                    addressBeingChanged.SetCentralUnit(((CmbObject)cmbCentralUnit.SelectedItem).Index.ToString());

                    // Returning here skips the free check, so keeping the same address never
                    // raises the in-use error.
                    if (addressBeingChanged.Equals(mDisplayedInterface.Address))
                    {
                        return mDisplayedInterface;
                    }

                    // Only the bus number and bus address are copied onto the interface. The
                    // candidate's central unit is used only for the comparison and the free check.
                    if (CheckAddressFree(addressBeingChanged))
                    {
                        mDisplayedInterface.Address.SetAutobusNr(addressBeingChanged.Autobus.ToString());
                        mDisplayedInterface.Address.SetAutobusAddress(txbBusAddress.Text);
                    }
                    else
                    {
                        throw new FormatException(mResources.GetString("AUTOBUS_ADDRESS_IN_USE"));
                    }
                }
                return mDisplayedInterface;
            }
            catch (FormatException)
            {
                throw;
            }

        }

        private bool CheckAddressFree(BusAdres address)
        {
            // The table is queried with the address's hash code, so this check depends on
            // BusAdres.GetHashCode.
            int code = address.GetHashCode();
            return mTable.InterfaceFree(code, true);
        }

        #endregion

        private void txbName_TextChanged(object sender, EventArgs e)
        {
            mDisplayedInterface.Name = txbName.Text;
        }
    }
}
