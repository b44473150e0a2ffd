/*
 * User control for an IP audio output that holds at most one configured device. The add button
 * opens the base class's device dialog and takes the last entry of mOutput.mDevices as the new
 * device. It looks up that device's brand and type in SerialLibrary, then runs either UPnP
 * discovery or a brand-specific configuration dialog to fill the selected interface's address.
 * Zones, sources and other devices are added through the IDoipTableManager. ReCalChilds then
 * rebuilds one child row per device and toggles the add button, and a row's search button re-runs
 * discovery or configuration for that device.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using be.cyladex.nbtfile;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.irtable.irtable;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.prosoft.avsoft.avsoft.forms;
using be.cyladex.nbtbase.usercontrols;

namespace be.cyladex.prosoft.avsoft.avsoft
{
    public class ucIP : ucAudioOutput
    {
        /// <summary>
        /// Set only by the three-argument constructor and used by the add-device path to fill zones
        /// and sources.
        /// </summary>
        private IDoipTableManager _doipTableManager;
        private System.Windows.Forms.Label lblID;
        public System.Windows.Forms.Button btnAddDevice;
        private System.Windows.Forms.TableLayoutPanel tlpZonesSources;
        private System.Windows.Forms.Panel pnlTop;
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Leaves _doipTableManager unset and attaches no Click handler, so the add button does
        /// nothing on an instance built this way.
        /// </summary>
        public ucIP()
            : base()
        {

        }

        /// <summary>
        /// Wires the add button here, so btnAddDevice_Click exists only for controls created with a
        /// table manager.
        /// </summary>
        public ucIP(IPOutput r, FrmAVSOFT parent, IDoipTableManager doipTableManager)
            : base((SerialOutput)r, parent)
        {
            _doipTableManager = doipTableManager;
            lblID.Text = "IP connection";
            // event voor het toevoegen van een device
            btnAddDevice.Click += new EventHandler(btnAddDevice_Click);
        }

        #region OpenAddWindow
        private void btnAddDevice_Click(object sender, EventArgs e)
        {
            // The interface selected in the main form is read before the dialog and is the one
            // whose address and zones are configured below.
            InputInterface ii = formAV_Soft.GetSelectedInterface();

            // show select device dialog (check if ok or not)
            if (ShowFormSelectDevice() == DialogResult.OK)
            {
                // select the serialtype
                TTSerialDevice d = mOutput.mDevices[mOutput.mDevices.Count - 1];
                // The last device in mOutput.mDevices is treated as the one just chosen; its brand
                // and type strings are keys into the serial library.
                SerialBrand sb = SerialLibrary.mSerialBrands[d.mBrand];
                SerialTypeAV st = (SerialTypeAV)sb.mTypes[d.mType];

                // non-dedicated device kan niet toegevoegd worden aan non-IP interface
                if (!CheckCanAddDevice(ii, st))
                    return;
                // Disabled before discovery because UpnPDiscoverySetup re-enables it when a new
                // device's discovery is cancelled.
                btnAddDevice.Enabled = false; // only 1 dedicated device on IP output allow

                // Show UPnP discovery setup form
                if (st.mProtocolAsString.Equals("DEDICATED") &&
                   (st.mDriver == DedicatedDriver.upnp))
                {
                    // isNewDevice is true, so a cancelled discovery removes the device just added.
                    // The Count check then stops setup when that leaves the list empty.
                    UpnPDiscoverySetup(ref ii, true, st.mDriver);
                    if (mOutput.mDevices.Count < 1) return;
                }

                // add audio zones
                AVSoftInterface inputInterface = ii as AVSoftInterface;
                // The as-cast picks the manager call that builds the audio zones for the
                // interface.
                if (inputInterface != null)
                    _doipTableManager.FillAvSoftInterface(inputInterface);
                else
                    _doipTableManager.AddAudioZones(inputInterface, sb, st, d);
                // add audio sources
                if (d.mSources == null || !d.mSources.Any()) _doipTableManager.AddAudioSources((ii as AVSoftInterface), sb, st, mOutput, "IP");
                // add relais close/open
                if (st is SerialTypeOther) _doipTableManager.AddOtherDevices(ii, sb, st, mOutput, "IP");
                // add dedicated device config
                if (st.mProtocolAsString.Equals("DEDICATED") &&
                   ((st.mDriver == DedicatedDriver.denon) ||
                    (st.mDriver == DedicatedDriver.sonos) ||
                    (st.mDriver == DedicatedDriver.bose)))
                    IpDeviceSetup(ref ii, st.mDriver);

                // recalculate the childs
                ReCalChilds();
                // Marks the project as changed so the main form treats it as unsaved.
                formAV_Soft.SetSaved(false);
            }
        }
        #endregion

        #region UPnP discovery

        /// <summary>
        /// Maps the discovery dialog's result onto the interface address. OK copies IP, port and
        /// UUID from the chosen device. Ignore, meaning nothing was found, stores the placeholder
        /// address and UUID so AV-SOFT discovers later. Any other result undoes the add for a new
        /// device, and changes nothing for an existing one.
        /// </summary>
        private void UpnPDiscoverySetup(ref InputInterface ii, bool isNewDevice,
            DedicatedDriver driver)
        {
            // do a UPnP discovery
            FrmUPnPDiscovery frmUPnPDiscovery = new FrmUPnPDiscovery();
            // Blocks until the dialog closes; closing with the window button also gives Cancel and
            // lands in the undo branch.
            frmUPnPDiscovery.ShowDialog();

            if (frmUPnPDiscovery.DialogResult != DialogResult.OK &&
                frmUPnPDiscovery.DialogResult != DialogResult.Ignore)
            {
                if (isNewDevice)
                {
                    // Probeer de nieuwe toe te voegen driver te verwijderen
                    btnAddDevice.Enabled = true; // only 1 dedicated device on IP output allow
                    // Removes the last device, the one btnAddDevice_Click just took from the end
                    // of the list, and clears the interface IP.
                    mOutput.mDevices.RemoveAt(mOutput.mDevices.Count - 1);
                    ii.Address.IpAddress = null;
                }
            }
            else // Er is een of meerdere UPnP-devices geconfigureerd
            {
                // Set selected device busaddress in datamodel
                if (frmUPnPDiscovery.DialogResult == DialogResult.OK)
                {
                    // All three fields come from the same selected entry, so address, port and
                    // UUID always describe one device.
                    ii.Address.IpAddress = frmUPnPDiscovery.SelectedUPnPDevice.IpAddress;
                    ii.Address.IpPort = frmUPnPDiscovery.SelectedUPnPDevice.IpPort;
                    ii.Address.UUID = frmUPnPDiscovery.SelectedUPnPDevice.UUID;
                }
                else // User did not select or know a UPnP receiver at this time.
                {
                    // Let the user handle this later.
                    // Don't configure IpAddress but use UUID to trigger discovery in AV-SOFT.
                    ii.Address.IpAddress = "127.0.0.1"; // Mark UPnP specified
                    ii.Address.UUID = "bogus";
                }

                // Only the OK and Ignore branches push the changed address back to the main form.
                formAV_Soft.UpdateActiveInterface(ii);
            }
        }

        #endregion

        /// <summary>
        /// Each brand form edits ii.Address directly. UpdateActiveInterface runs whatever the
        /// dialog returns, and also for any other driver, which gets no dialog.
        /// </summary>
        private void IpDeviceSetup(ref InputInterface ii, DedicatedDriver driver)
        {
            if (driver == DedicatedDriver.denon)
            {
                FrmDenonConfig dlgDenonConfig = new FrmDenonConfig(ii.Address);
                dlgDenonConfig.ShowDialog();
            }
            else if (driver == DedicatedDriver.sonos)
            {
                FrmSonosConfig dlgSonosConfig = new FrmSonosConfig(ii.Address);
                dlgSonosConfig.ShowDialog();
            }
            else if (driver == DedicatedDriver.bose)
            {
                FrmBoseConfig dlgBoseConfig = new FrmBoseConfig(ii.Address);
                dlgBoseConfig.ShowDialog();
            }

            formAV_Soft.UpdateActiveInterface(ii);
        }



        #region ReCalChilds
        /// <summary>
        /// Clears every row and rebuilds one per device. An empty list re-enables the add button.
        /// Entries with an empty brand or type get no row. Amplifiers get ucAmpDevice, sources get
        /// ucSrcDevice and everything else gets ucOtherDevice.
        /// </summary>
        public override void ReCalChilds()
        {
            // remove all
            tlpZonesSources.Controls.Clear();
            // Rows are counted up again as controls are added, so the row count equals the number
            // of devices shown.
            tlpZonesSources.RowCount = 0;

            if (mOutput.mDevices.Count == 0)
            {
                btnAddDevice.Enabled = true;
                this.Refresh();
            }
            else
            {
                //recreate all
                for (int i = 0; i < mOutput.mDevices.Count; i++)
                {
                    // Only a device with both brand and type set counts as configured and disables
                    // the add button.
                    if (!mOutput.mDevices[i].mBrand.Equals("") && !mOutput.mDevices[i].mType.Equals(""))
                    {
                        btnAddDevice.Enabled = false; // only 1 dedicated device on IP output allowed
                        // eerst controle uitvoeren op busaddress en zones
                        try
                        {
                            // eerst de brand en type opzoeken
                            SerialBrand br = SerialLibrary.mSerialBrands[mOutput.mDevices[i].mBrand];
                            // A brand or type key missing from the library throws
                            // KeyNotFoundException here, handled by the catch below.
                            SerialTypeAV st = (SerialTypeAV)br.mTypes[mOutput.mDevices[i].mType];
                            // controle van het serialtype
                            if (st is SerialTypeAmplifier)
                            {
                                ucAmpDevice ad = null;

                                // Only dedicated amplifiers get the search button hooked to
                                // UPnPSearchBtnClicked; the final argument tells ucAmpDevice which
                                // kind it is.
                                if (st.mProtocolAsString.Equals("DEDICATED"))
                                {
                                    ad = new ucAmpDevice(mOutput, formAV_Soft.DoipTableManager.DoipTable.Audsources, formAV_Soft, i, true);
                                    ad.SearchBtnClicked += UPnPSearchBtnClicked;

                                    if ((st.mDriver == DedicatedDriver.denon) ||
                                        (st.mDriver == DedicatedDriver.sonos) ||
                                        (st.mDriver == DedicatedDriver.bose))
                                    {
                                        // For the brands with their own configuration form, the
                                        // search button is relabelled to the
                                        // interface-configuration text.
                                        System.Resources.ResourceManager RmIRSoft = new System.Resources.ResourceManager("be.cyladex.prosoft.avsoft.resources.avsoft", typeof(be.cyladex.prosoft.avsoft.resources.avsoft).Assembly);
                                        ad.SearchButton.Text = RmIRSoft.GetString("INTERFACE_CONFIG");
                                    }

                                }
                                else
                                {
                                    ad = new ucAmpDevice(mOutput, formAV_Soft.DoipTableManager.DoipTable.Audsources, formAV_Soft, i, false);
                                }

                                // Raising RowCount first places the new control in the next free
                                // row of the table.
                                tlpZonesSources.RowCount++;
                                tlpZonesSources.Controls.Add(ad);
                                ad.Dock = DockStyle.Fill;
                            }
                            else if (st is SerialTypeSource)
                            {
                                ucSrcDevice isr = new ucSrcDevice(mOutput, formAV_Soft, i);
                                tlpZonesSources.RowCount++;
                                tlpZonesSources.Controls.Add(isr);
                                isr.Dock = DockStyle.Fill;
                            }
                            else
                            {
                                ucOtherDevice id = new ucOtherDevice(mOutput, formAV_Soft, i);
                                tlpZonesSources.RowCount++;
                                tlpZonesSources.Controls.Add(id);
                                id.Dock = DockStyle.Fill;
                            }
                        }
                        catch (KeyNotFoundException)
                        {
                            // no device ??
                            mOutput.mDevices.RemoveAt(i);
                            // Stepping i back revisits the same index, which now holds the next
                            // device: with devices A, B, C and B unknown, B is removed at i = 1, i
                            // becomes 0, and the loop continues with C at i = 1.
                            i--;
                        }
                    }
                }

                // Refreshes the main form's source list after the rebuild, since devices may have
                // been removed above.
                formAV_Soft.UpdateSources();
                this.Refresh();
            }
        }

        #endregion

        /// <summary>
        /// Handles a row's search button. The row's mIndex finds its device, and the interface is
        /// the one selected in the main form's interface list.
        /// </summary>
        private void UPnPSearchBtnClicked(object sender, EventArgs e)
        {
            ucAmpDevice sender_ampDevice = (ucAmpDevice)sender;
            TTSerialDevice d = mOutput.mDevices[sender_ampDevice.mIndex];
            SerialBrand sb = SerialLibrary.mSerialBrands[d.mBrand];
            SerialTypeAV st = (SerialTypeAV)sb.mTypes[d.mType];
            // The interface comes from the main form's current list selection, not from the row
            // itself.
            InputInterface ii = formAV_Soft.DoipTableManager.DoipTable.InputInterfaces[(formAV_Soft.lsbAudInterfaces.SelectedItem as CmbObject).Index];

            // Show config form
            if ((st.mDriver == DedicatedDriver.denon) ||
                (st.mDriver == DedicatedDriver.sonos) ||
                (st.mDriver == DedicatedDriver.bose)    )
                IpDeviceSetup(ref ii, st.mDriver);
            else // Show UPnP discovery form
                UpnPDiscoverySetup(ref ii, false, st.mDriver);
        }

        #region IDisposable component

        /// <summary>
        /// Disposes the designer container, if one was created, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion

        #region component code
        /// <summary>
        /// Builds a top panel with the label and add button above the table of device rows. Layout
        /// comes from resources, and the control keeps a minimum width of 350.
        /// </summary>
        public override void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucIP));
            this.lblID = new System.Windows.Forms.Label();
            this.btnAddDevice = new System.Windows.Forms.Button();
            this.tlpZonesSources = new System.Windows.Forms.TableLayoutPanel();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblID
            // 
            resources.ApplyResources(this.lblID, "lblID");
            this.lblID.Name = "lblID";
            // 
            // btnAddDevice
            // 
            resources.ApplyResources(this.btnAddDevice, "btnAddDevice");
            this.btnAddDevice.Name = "btnAddDevice";
            this.btnAddDevice.UseVisualStyleBackColor = true;
            // 
            // tlpZonesSources
            // 
            resources.ApplyResources(this.tlpZonesSources, "tlpZonesSources");
            this.tlpZonesSources.Name = "tlpZonesSources";
            // 
            // pnlTop
            // 
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.BackColor = System.Drawing.Color.Transparent;
            this.pnlTop.Controls.Add(this.lblID);
            this.pnlTop.Controls.Add(this.btnAddDevice);
            this.pnlTop.Name = "pnlTop";
            // 
            // ucIP
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.tlpZonesSources);
            this.Controls.Add(this.pnlTop);
            this.MinimumSize = new System.Drawing.Size(350, 0);
            this.Name = "ucIP";
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
