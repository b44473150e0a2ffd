/*
 * Dialog that searches the network for UPnP devices and lets the user pick one. When the form is
 * shown, a worker thread calls UPnPDiscovery.Discover on the SSDP multicast address and port. It
 * adds each result to the list box and moves a status value through 0, 1 and 2, which drives the
 * label and the OK button; both updates reach the UI thread through Invoke. OK or a double-click
 * closes with DialogResult OK and the chosen entry in SelectedUPnPDevice, or with Ignore when
 * nothing was found. With devices found but none selected, the dialog stays open; Cancel closes
 * with Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;

using ProsoftNames = be.cyladex.resources.Resources.ProsoftNames;

namespace be.cyladex.prosoft.avsoft.avsoft
{
    public class FrmUPnPDiscovery : Form
    {
        /// <summary>
        /// Supplies the localized status texts and the search-failed message used by
        /// DiscoveryStatus and SearchUPnPDevices.
        /// </summary>
        System.Resources.ResourceManager RmIR = new System.Resources.ResourceManager("be.cyladex.resources.Resources.IRSoftRes", typeof(ProsoftNames).Assembly);

        /// <summary>
        /// Delegate types let AddListViewItem and UpdateDiscoveryStatus re-invoke themselves on the
        /// UI thread.
        /// </summary>
        private delegate void AddListViewItemCallback(BusAdres text);
        private delegate void UpdateDiscoveryStatusCallback(int status);

        /// <summary>
        /// Holds a BusAdres(0) until FormOkClose stores the list selection; callers should read it
        /// only after a DialogResult of OK.
        /// </summary>
        private BusAdres mSelectedUPnPDevice;
        /// <summary>
        /// Replaced wholesale by the worker thread with the discovery result; DiscoveryStatus case
        /// 2 and FormOkClose read its Count to decide the OK button and close behaviour.
        /// </summary>
        private SortedList<string, BusAdres> foundUpnpDevices;
        private int mDiscoveryStatus;

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Panel pnlFoundDevices;
        private System.Windows.Forms.ListBox lbxFoundDevices;
        private System.Windows.Forms.Panel panelButtons;
        private OKCancelPanel okCancelPanel1;
        private System.Windows.Forms.Label lblStatus;
        private System.ComponentModel.IContainer components = null;

        public FrmUPnPDiscovery()
        {
            InitializeComponent();
            mSelectedUPnPDevice = new BusAdres(0);
            foundUpnpDevices = new SortedList<string, BusAdres>();

            // Runs on the constructing thread, so it sets the status directly: the label shows the
            // initialise text and OK is disabled until discovery finishes.
            UpdateDiscoveryStatus(0);

            // Enter and Escape now trigger the panel's OK and Cancel buttons, whose clicks go to
            // FormOkClose and a plain cancel close.
            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
            okCancelPanel1.OKButton.Click += new EventHandler(btnOK_Click);
            okCancelPanel1.CancelButton.Click += new EventHandler(btnCancel_Click);

        }

        /// <summary>
        /// Discovery starts only once the form is on screen, and it runs off the UI thread so the
        /// dialog keeps painting while Discover works.
        /// </summary>
        private void FrmUPnPDiscovery_Shown(object sender, EventArgs e)
        {
            Thread discoveryThread = new Thread(new ThreadStart(SearchUPnPDevices));
            discoveryThread.Name = "UPnP discovery thread";
            discoveryThread.Start();
        }

        private void SearchUPnPDevices()
        {
            // Every UI change from this worker method goes through the Invoke helpers; calling
            // lblStatus or the list box directly here would touch controls from the wrong thread.
            UpdateDiscoveryStatus(1);

            foundUpnpDevices = be.cyladex.prosoft.avsoft.avsoft.classes.UPnPDiscovery.Discover("urn:schemas-nuvotechnologies-com:device:Zone:1",
                "239.255.255.250", 1900, 3);

            // Each found address is sent to the UI thread one at a time; Invoke waits, so all
            // items are in the list before status 2 is set.
            foreach (BusAdres ip in foundUpnpDevices.Values)
                AddListViewItem(ip);

            // Status 2 is set after the list is filled, so case 2 sees the final device count.
            UpdateDiscoveryStatus(2);

            // An empty result also shows an information box, after the label already reads the
            // failed text.
            if (foundUpnpDevices.Count < 1)
                TTMessageBox.Show(RmIR.GetString("SEARCH_FAILED") + " " + RmIR.GetString("SEARCH_FAILED_EXTRA_INFO"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

        }


        /// <summary>
        /// Gets the selected UPnP device.
        /// </summary>
        public BusAdres SelectedUPnPDevice
        {
            get { return mSelectedUPnPDevice; }
        }

        #region Private methods

        /// <summary>
        /// Property get/set the upnp discovery status id.
        /// </summary>
        private int DiscoveryStatus
        {
            get { return mDiscoveryStatus; }
            // Status 0 and 1 keep OK disabled. Status 2 with devices keeps it disabled until a
            // list selection enables it. Status 2 with none enables it, so OK can close the dialog
            // with Ignore.
            set
            {
                mDiscoveryStatus = value;
                switch (mDiscoveryStatus)
                {
                    case 0:
                        lblStatus.Text = RmIR.GetString("initialise");
                        okCancelPanel1.OKButton.Enabled = false;
                        break;
                    case 1:
                        lblStatus.Text = RmIR.GetString("SEARCHING");
                        okCancelPanel1.OKButton.Enabled = false;
                        break;
                    case 2:
                        if (foundUpnpDevices.Count > 0)
                        {
                            lblStatus.Text = RmIR.GetString("SEARCH_COMPLETE");
                            okCancelPanel1.OKButton.Enabled = false;
                        }
                        else
                        {
                            lblStatus.Text = RmIR.GetString("SEARCH_FAILED");
                            okCancelPanel1.OKButton.Enabled = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Add a device to the listbox in a thread save way
        /// </summary>
        /// <param name="item"></param>
        private void AddListViewItem(BusAdres item)
        {
            // Called from the worker thread, this posts itself to the UI thread and blocks until
            // that call has added the item.
            if (InvokeRequired)
            {
                AddListViewItemCallback d = new AddListViewItemCallback(AddListViewItem);
                Invoke(d, new object[] { item });
            }
            else
            {
                // The list holds the parsed IPBusAddress, not the raw BusAdres, so its text is
                // whatever IPBusAddress shows.
                IPBusAddress ipr = IPBusAddress.Parse(item);
                lbxFoundDevices.Items.Add(ipr);
            }
        }

        /// <summary>
        /// Set discoverystatus in a thread save way
        /// </summary>
        /// <param name="status"></param>
        private void UpdateDiscoveryStatus(int status)
        {
            // Same marshalling as AddListViewItem, so the DiscoveryStatus setter always runs on
            // the UI thread.
            if (InvokeRequired)
            {
                UpdateDiscoveryStatusCallback d = new UpdateDiscoveryStatusCallback(UpdateDiscoveryStatus);
                Invoke(d, new object[] { status });
            }
            else
            {
                DiscoveryStatus = status;
            }
        }

        #endregion //Private methods

        #region Handle Dialog events

        private void btnOK_Click(object sender, EventArgs e)
        {
            FormOkClose();
        }

        private void lbxFoundDevices_DoubleClick(object sender, EventArgs e)
        {
            FormOkClose();
        }

        /// <summary>
        /// Shared by OK and double-click. No selection with devices found returns and keeps the
        /// dialog open. No selection with none found closes with Ignore. Otherwise the first
        /// selected item becomes SelectedUPnPDevice and the dialog closes with OK.
        /// </summary>
        private void FormOkClose()
        {
            okCancelPanel1.OKButton.Focus();
            if (lbxFoundDevices.SelectedItems.Count == 0)
            {
                if (foundUpnpDevices.Count > 0)
                    return;
                else
                    DialogResult = DialogResult.Ignore;
            }
            else
            {
                mSelectedUPnPDevice = (BusAdres)(lbxFoundDevices.SelectedItems[0]);
                DialogResult = DialogResult.OK;
            }

            this.Close();

        }

        /// <summary>
        /// Closes with Cancel, which ucIP treats as abandoning the discovery.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            okCancelPanel1.CancelButton.Focus();
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void lbxFoundDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbxFoundDevices.SelectedItems == null)
                okCancelPanel1.OKButton.Enabled = false;
            else
                okCancelPanel1.OKButton.Enabled = true;
        }

        #endregion //Handle Dialog events

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds a two-row table, with the status label and device list above the OK/Cancel panel.
        /// Sizes and texts come from the form's resources; the Shown, SelectedIndexChanged and
        /// DoubleClick handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUPnPDiscovery));
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.okCancelPanel1 = new OKCancelPanel();
            this.pnlFoundDevices = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lbxFoundDevices = new System.Windows.Forms.ListBox();
            this.tlpMain.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.pnlFoundDevices.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            resources.ApplyResources(this.tlpMain, "tlpMain");
            this.tlpMain.Controls.Add(this.panelButtons, 0, 1);
            this.tlpMain.Controls.Add(this.pnlFoundDevices, 0, 0);
            this.tlpMain.Name = "tlpMain";
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.okCancelPanel1);
            this.panelButtons.Name = "panelButtons";
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.CancelVisible = true;
            this.okCancelPanel1.Name = "okCancelPanel1";
            this.okCancelPanel1.OKButtonText = "OK";
            // 
            // pnlFoundDevices
            // 
            resources.ApplyResources(this.pnlFoundDevices, "pnlFoundDevices");
            this.pnlFoundDevices.Controls.Add(this.lblStatus);
            this.pnlFoundDevices.Controls.Add(this.lbxFoundDevices);
            this.pnlFoundDevices.Name = "pnlFoundDevices";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // lbxFoundDevices
            // 
            this.lbxFoundDevices.FormattingEnabled = true;
            resources.ApplyResources(this.lbxFoundDevices, "lbxFoundDevices");
            this.lbxFoundDevices.Name = "lbxFoundDevices";
            this.lbxFoundDevices.SelectedIndexChanged += new System.EventHandler(this.lbxFoundDevices_SelectedIndexChanged);
            this.lbxFoundDevices.DoubleClick += new System.EventHandler(this.lbxFoundDevices_DoubleClick);
            // 
            // FrmUPnPDiscovery
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.MinimizeBox = false;
            this.Name = "FrmUPnPDiscovery";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.FrmUPnPDiscovery_Shown);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.pnlFoundDevices.ResumeLayout(false);
            this.pnlFoundDevices.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
