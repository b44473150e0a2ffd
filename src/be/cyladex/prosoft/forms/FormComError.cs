/*
 * Shows the outcome of a communication run as one ListView group per connection, using each step's
 * status code directly as an image index into the form's image list. The constructor walks the
 * sorted connection list and names each group after the connection's central. It then adds rows
 * for SD format advice, application upgrade transmit and install, table writing, NBT transmit,
 * backup, per-input screen results, start-up and driver upgrade. Per-input rows combine the
 * workspace's input interfaces with the parent form's short kind names, and the OK button closes
 * the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.prosoft.connections;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.forms {
    public partial class FormComError : Form {


        /// <summary>
        /// Builds the controls only; the list stays empty and has no image list attached.
        /// </summary>
        public FormComError() {
            InitializeComponent();
        }

        #region Properties
        #endregion

        #region FormComError
        /// <summary>
        /// Keys and Values of the SortedList are read with the same index i, so each report is
        /// paired with its own connection, in the list's sort order; within a group, rows appear in
        /// the order they are added below.
        /// </summary>
        public FormComError(SortedList<ConnectionDisplay, ComErrorReport> mConnections, FormCom mParent) {

            InitializeComponent();
            // Status codes from the report are used as ImageIndex values into imageList1, which
            // the designer loads with four images.
            this.lsvResult.SmallImageList = this.imageList1;
            // Details view shows items through its columns, so one column is added; the designer
            // sets HeaderStyle to None, so its text is never displayed.
            this.lsvResult.Columns.Add("totaaloverbodigekolomdietochnodigisomdegroupstegebruiken");
            this.lsvResult.Columns[0].Width = this.lsvResult.Width - 25;
            this.lsvResult.Items.Clear();
            for (int i = 0; i < mConnections.Count; i++) {
                // An exception while building a connection's rows is caught here, so rows already
                // added for that connection stay, its remaining rows are skipped, and the loop
                // moves on to the next connection.
                try {
                    ListViewGroup lvgCentral = new ListViewGroup(mConnections.Keys[i].Connection.Central.Name);
                    this.lsvResult.Groups.Add(lvgCentral);
                    ComErrorReport cerCerrorReport = mConnections.Values[i];
                    //update SD-kaart needed
                    if (cerCerrorReport.RecommendSDFormat &&
                        (cerCerrorReport.TransmitUpgradeError == ComErrorReport.T_FAILED ||
                        cerCerrorReport.DownloadError == ComErrorReport.T_FAILED)) {
                        // The SD-format advice appears only when the report recommends it and
                        // either the upgrade transmit or the download failed; it always uses the
                        // warning status as its image.
                        ListViewItem lviNeedsFormat = new ListViewItem((RsmText.GetString("SDFormatNeeded")),
                                                                        lvgCentral);
                        lviNeedsFormat.ImageIndex = ComErrorReport.T_WARNING;
                        this.lsvResult.Items.Add(lviNeedsFormat);
                    }
                    //update applicatie
                    if (cerCerrorReport.TransmitUpgradeError != ComErrorReport.T_SUCCES) {
                        // Upgrade transmit and install rows are listed only when their status is
                        // not success, whereas the tables, NBT transmit and backup rows below are
                        // added whatever their status.
                        ListViewItem lviTransmitAppError = new ListViewItem((RsmText.GetString("TransmitAppUpgrade")),
                                                                            lvgCentral);
                        lviTransmitAppError.ImageIndex = cerCerrorReport.TransmitUpgradeError;
                        this.lsvResult.Items.Add(lviTransmitAppError);
                    }
                    if (cerCerrorReport.InstallUpgradeError != ComErrorReport.T_SUCCES) {
                        ListViewItem lviInstallAppError = new ListViewItem((RsmText.GetString("InstallUpgrade")),
                                                                            lvgCentral);
                        lviInstallAppError.ImageIndex = cerCerrorReport.InstallUpgradeError;
                        this.lsvResult.Items.Add(lviInstallAppError);
                    }
                    //bestanden
                    ListViewItem lviTablesError = new ListViewItem(RsmText.GetString("CreatingTables"), lvgCentral);
                    lviTablesError.ImageIndex = cerCerrorReport.WriteFileError;
                    this.lsvResult.Items.Add(lviTablesError);
                    //nbt bestand transmit
                    ListViewItem lviNbtTransmitTable = new ListViewItem(RsmText.GetString("TransmitNbt"), lvgCentral);
                    lviNbtTransmitTable.ImageIndex = cerCerrorReport.DownloadError;
                    this.lsvResult.Items.Add(lviNbtTransmitTable);
                    //backutop           
                    ListViewItem lviBackUpError = new ListViewItem(RsmText.GetString("BackUp"), lvgCentral);
                    lviBackUpError.ImageIndex = cerCerrorReport.BackUpError;
                    this.lsvResult.Items.Add(lviBackUpError);

                    // Screen results are keyed by screen address; each key is looked up in the
                    // workspace's input interfaces to build a label of the form "I <address>
                    // <short kind> <name>".
                    if (cerCerrorReport.ServusCreateErrors.Count > 0) {
                        TTSortedList<int, InputInterface> mlInputInterfaces = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces;
                        for (int y = 0; y < cerCerrorReport.ServusCreateErrors.Count; y++) {
                            int iScreenAdres = cerCerrorReport.ServusCreateErrors.Keys[y];
                            string inputName = "I " + mlInputInterfaces[iScreenAdres].Address
                                + " " + mParent.FrmMain.ShortNames.IntShort[mlInputInterfaces[iScreenAdres].GetKind()]
                                + " " + mlInputInterfaces[iScreenAdres].Name;
                            if (cerCerrorReport.ServusCreateErrors[iScreenAdres] == ComErrorReport.T_SUCCES) {
                                ListViewItem lviServusOk = new ListViewItem(inputName, lvgCentral);
                                lviServusOk.ImageIndex = ComErrorReport.T_SUCCES;
                                this.lsvResult.Items.Add(lviServusOk);
                            } else {
                                // A create status of 1 defers to the transmit status for the same
                                // address: transmit 1 shows the row with image index 1, and any
                                // other transmit code marks it failed with a message chosen by
                                // that code. A create status other than success or 1 falls to the
                                // CreateServusTablesFor message.
                                if (cerCerrorReport.ServusCreateErrors[iScreenAdres] == 1) {
                                    if (cerCerrorReport.ServusTransmitErros[iScreenAdres] == 1) {
                                        ListViewItem lviServusOk = new ListViewItem(inputName, lvgCentral);
                                        lviServusOk.ImageIndex = 1;
                                        this.lsvResult.Items.Add(lviServusOk);
                                    } else {
                                        string errorMsg = "";
                                        // Codes 3, 4, 5 and 6 each pick a resource format string
                                        // filled with two parts of the screen address, bits 8 to
                                        // 11 and the low byte; for address 0x305, (0x305 & 0xF00)
                                        // >> 8 gives 3 and 0x305 & 0xFF gives 5. Any other code
                                        // leaves errorMsg empty, so the row shows only the input
                                        // label followed by three spaces.
                                        switch (cerCerrorReport.ServusTransmitErros[iScreenAdres]) {
                                            case 4:
                                                errorMsg = String.Format(RsmText.GetString("ScreenFileError"),
                                                                                        ((iScreenAdres & 0xF00) >> 8).ToString(),
                                                                                        (iScreenAdres & 0xFF).ToString());
                                                break;
                                            case 6:
                                                errorMsg = String.Format(RsmText.GetString("CouldNotTransmitTo"),
                                                                                    ((iScreenAdres & 0xF00) >> 8).ToString(),
                                                                                    (iScreenAdres & 0xFF).ToString());
                                                break;
                                            case 5:
                                                errorMsg = String.Format(RsmText.GetString("NoScreenOnAdres"),
                                                                                    ((iScreenAdres & 0xF00) >> 8).ToString(),
                                                                                    (iScreenAdres & 0xFF).ToString());
                                                break;
                                            case 3:
                                                errorMsg = String.Format(RsmText.GetString("NoScreenDefined"),
                                                                                    ((iScreenAdres & 0xF00) >> 8).ToString(),
                                                                                    (iScreenAdres & 0xFF).ToString());
                                                break;
                                        }
                                        ListViewItem lviServusOk = new ListViewItem(inputName + "   " + errorMsg, lvgCentral);
                                        lviServusOk.ImageIndex = ComErrorReport.T_FAILED;
                                        this.lsvResult.Items.Add(lviServusOk);
                                    }
                                } else {
                                    // The same two-part split of the screen address fills this
                                    // message, which does not depend on the transmit status.
                                    string errorMsg = String.Format(RsmText.GetString("CreateServusTablesFor"),
                                                                                        ((iScreenAdres & 0xF00) >> 8).ToString(),
                                                                                        (iScreenAdres & 0xFF).ToString());
                                    ListViewItem lviServusOk = new ListViewItem(inputName + "   " + errorMsg, lvgCentral);
                                    lviServusOk.ImageIndex = ComErrorReport.T_FAILED;
                                    this.lsvResult.Items.Add(lviServusOk);
                                }
                            }
                        }
                    }
                    if (cerCerrorReport.ServusTransmitErros.Count > 0) {
                    }
                    //Opstarten
                    if (cerCerrorReport.StartUpError != ComErrorReport.T_SUCCES) {
                        // Start-up is listed only when it did not succeed, and its status code
                        // becomes the image index.
                        ListViewItem lviStartUpError = new ListViewItem(RsmText.GetString("Starting"), lvgCentral);
                        lviStartUpError.ImageIndex = cerCerrorReport.StartUpError;
                        this.lsvResult.Items.Add(lviStartUpError);
                    }

                    if (cerCerrorReport.UpgradeDriversFailed) {
                        // A failed driver upgrade adds a row from the RestartNeeded resource,
                        // marked with the failed image.
                        ListViewItem lviUpgradeDriversFailed = new ListViewItem(RsmText.GetString("RestartNeeded"), lvgCentral);
                        lviUpgradeDriversFailed.ImageIndex = ComErrorReport.T_FAILED;
                        this.lsvResult.Items.Add(lviUpgradeDriversFailed);
                    }



                } catch (Exception) {
                }

            }
        }

        #endregion

        /// <summary>
        /// btnOK is the form's AcceptButton, so pressing Enter also reaches this handler and closes
        /// the form.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            this.Close();
        }

    }
}
