/*
 * Links the open project to a cloud installation and keeps that link consistent with the project's
 * central units. When the form is first shown, a nonzero CloudIdentifier in the project metadata
 * leads to VerifyInstallation; a zero one leads to CheckCentralUnits, which offers installations
 * that already hold one of the project's serial numbers. Three panels (waiting, connected, not
 * connected) are switched by the Show* methods, and only one is visible at a time. Each path that
 * changes the link calls SetSaved(false) on the main form and asks whether to transmit the file to
 * the central unit. btnDelete.Tag carries a not-found exception from verification to the delete
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Classes.Extensions;
using be.cyladex.prosoft.Extensions;

namespace be.cyladex.prosoft.forms.cloud
{
    public partial class FormInstallation : Form
    {
        /// <summary>
        /// Set only by the internal constructor; the parameterless one leaves it null, so the paths
        /// that call SetSaved or AutoTransmitFileToCentralUnit need the form built through the
        /// internal constructor.
        /// </summary>
        private FormMain mFormMain;

        /// <summary>
        /// Making the OK button the CancelButton lets Escape trigger it, whatever its caption
        /// currently is.
        /// </summary>
        public FormInstallation()
        {
            InitializeComponent();
            CancelButton = okCancelPanel1.OKButton;
        }

        /// <summary>
        /// Starts in the waiting state and defers all cloud calls to the Shown event, so the form
        /// is already on screen when dialogs and message boxes appear over it.
        /// </summary>
        internal FormInstallation(FormMain formMain) : this()
        {
            mFormMain = formMain;
            ShowWaitingUI();

            txbUserNameNotConnected.Text = WorkspaceContext.Current.CredentialManager.CloudUserName;

            Shown += FormInstallation_Shown;

            btnDelete.Text = WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm")
                .GetString("btnDeleteInstallation1");
        }

        /// <summary>
        /// The cloud installation fetched by VerifyInstallation; CheckCentralUnits does not set it,
        /// and DeleteFromCloud passes it to the remote removal.
        /// </summary>
        private InstallationInfo _currentInstallation;

        /// <summary>
        /// The setter ignores a value equal to the current one and relabels btnAddToCloud only when
        /// a non-null installation is stored; setting null leaves the label as it was.
        /// </summary>
        private InstallationInfo CurrentInstallation
        {
            get => _currentInstallation;
            set
            {
                if (_currentInstallation == value) return;
                _currentInstallation = value;
                if (_currentInstallation != null) btnAddToCloud.Text = "Delete installation from cloud";
            }
        }

        /// <summary>
        /// Each Show* method reposts itself through BeginInvoke when called off the UI thread and
        /// returns, so the panel changes always run on the thread that owns the controls.
        /// </summary>
        private void ShowWaitingUI()
        {
            if (InvokeRequired) BeginInvoke((Action) (() => ShowWaitingUI()));
            else
            {
                okCancelPanel1.OKButtonText = "Cancel";
                pnlVerifyCloud.Visible = true;
                pnlConnected.Visible = false;
                pnlNotConnected.Visible = false;
                Cursor = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// installationName is the display text, built by callers as name plus the zero-padded id,
        /// e.g. "Site (000001234)".
        /// </summary>
        private void ShowConnectedUI(string installationName)
        {
            if (InvokeRequired) BeginInvoke((Action) (() => ShowConnectedUI(installationName)));
            else
            {
                okCancelPanel1.OKButtonText = "Close";
                txbUserNameConnected.Text = WorkspaceContext.Current.CredentialManager.CloudUserName;
                txbInstallationNameConnected.Text = installationName;
                pnlVerifyCloud.Visible = false;
                pnlConnected.Visible = true;
                pnlNotConnected.Visible = false;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Reloads the user name each time because btnLoginAs_Click calls this after the login
        /// dialog, where the user may have changed.
        /// </summary>
        private void ShowNotConnectedUI()
        {
            if (InvokeRequired) BeginInvoke((Action) ShowNotConnectedUI);
            else
            {
                txbUserNameNotConnected.Text = WorkspaceContext.Current.CredentialManager.CloudUserName;
                okCancelPanel1.OKButtonText = "Cancel";
                pnlVerifyCloud.Visible = false;
                pnlConnected.Visible = false;
                pnlNotConnected.Visible = true;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// async void because it is an event handler; any exception escaping the awaited calls is
        /// not caught here. A negative CloudIdentifier also goes to VerifyInstallation, whose error
        /// path only treats values above zero as linked.
        /// </summary>
        private async void FormInstallation_Shown(object sender, EventArgs e)
        {
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier != 0)
                await VerifyInstallation();
            else
            {
                await CheckCentralUnits();
            }
        }

        /// <summary>
        /// Starts one lookup per central unit serial number, all running concurrently before any is
        /// awaited.
        /// </summary>
        private async Task CheckCentralUnits()
        {
            var result = new List<Task<IEnumerable<InstallationInfo>>>();
            foreach (var serialnumber in WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values.Select(x => x.SerialNumber))
                result.Add(WorkspaceContext.Current.CloudService.GetExistingInstallationForSerialAsync(serialnumber));
            try
            {
                // WhenAll throws if any lookup failed; the empty catch lets the successful lookups
                // still be used below.
                await Task.WhenAll(result);
            }
            catch (Exception){}

            // Faulted lookups are dropped, the rest flattened and deduplicated by id: if units 100
            // and 200 both belong to installation 42, it appears once. With no central units, or
            // no matches, the list is empty and the not-connected panel is shown.
            var listOfInstallations = result.Where(x => x.Exception == null).SelectMany(x => x.Result).DistinctBy(x => x.InstallationId).ToList();

            if (listOfInstallations.Any())
            {
                var newDialog = new InstallationSelectionDialog(listOfInstallations);
                newDialog.StartPosition = FormStartPosition.CenterParent;
                newDialog.ShowDialog(this);
                if (newDialog.Result == DialogResult.OK && newDialog.SelectedInstallationInfo != null)
                {
                    // "D9" pads the id to nine digits, so 1234 is shown as 000001234.
                    ShowConnectedUI(newDialog.SelectedInstallationInfo.Name + " (" +
                        newDialog.SelectedInstallationInfo.InstallationId.ToString("D9") + ")");
                    // CurrentInstallation is not set on this path, so both buttons are disabled;
                    // the link exists only in the project metadata written next.
                    btnDelete.Enabled = false;
                    btnAddToCloud.Enabled = false;
                    // Writing the identifier changes the project, hence SetSaved(false) and the
                    // prompt to transmit it to the central unit.
                    WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier = newDialog.SelectedInstallationInfo.InstallationId;
                    mFormMain.SetSaved(false);
                    var transmit = TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm")
                            .GetString("msbText115"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (transmit == DialogResult.OK) mFormMain.AutoTransmitFileToCentralUnit();
                }
                else
                    ShowNotConnectedUI();
            }
            else
                ShowNotConnectedUI();
        }

        /// <summary>
        /// Fetches the installation named by CloudIdentifier and compares it with the project's
        /// central units. Valid with equal counts shows the connected panel; valid with different
        /// counts adds the missing units after confirmation; invalid replaces every cloud unit
        /// after two confirmations. Any change ends with the transmit prompt and closes the form.
        /// </summary>
        private async Task VerifyInstallation()
        {
            try
            {
                CurrentInstallation =
                    await WorkspaceContext.Current.CloudService.GetInstallationAsync(WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier);
                
                if (CurrentInstallation.isInstallationValid(WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales))
                {
                    // Cancel closes without changes; OK adds only the local units the cloud lacks.
                    if (CurrentInstallation.CentralUnits.Count != WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count)
                    {
                        var result = TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText119"), MessageBoxButtons.OKCancel);
                        if (result == DialogResult.Cancel)
                        {
                            Close();
                        }
                        else
                        {
                            // Keeps units with a positive serial not already in the cloud: local
                            // serials 100, 200 and 0 against cloud serial 100 select only 200. The
                            // query is evaluated when the loop enumerates it.
                            var centralUnitsToAdd = WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values.
                                ToArray().Where(y => y.GetSerialNumberAsInt() > 0 && !CurrentInstallation.CentralUnits.Any(z => z.SerialNumber == y.GetSerialNumberAsInt()));

                            Cursor = Cursors.WaitCursor;
                            foreach (var centralUnit in centralUnitsToAdd)
                            {
                                try
                                {
                                    // The first failed addition shows its message and closes the
                                    // form; units added before it are not removed.
                                    await WorkspaceContext.Current.CloudService.AddCentralUnitAsync(CurrentInstallation, centralUnit.ToCentralUnitInfo());
                                }
                                catch(Exception ex)
                                {
                                    TTMessageBox.Show(ex.Message);
                                    Close();
                                    return;
                                }
                            }
                            Cursor = Cursors.Default;
                            mFormMain.SetSaved(false);
                            result = TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService
                                    .GetResourceManager("be.cyladex.resources.Resources.MainForm")
                                    .GetString("msbText115"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                            if (result == DialogResult.OK) mFormMain.AutoTransmitFileToCentralUnit();
                            Close();
                        }
                    }
                    else
                    {
                        ShowConnectedUI(CurrentInstallation.Name + " (" + CurrentInstallation.InstallationId.ToString("D9") + ")");                        
                    }
                }
                else
                {
                    // The default button is No (Button2), so pressing Enter declines; the id is
                    // appended in nine-digit form.
                    var result = TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbCloudCentralUnitsSerialDiffer") + " ID:" + WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier.ToString("D9"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (result == DialogResult.No)
                    {
                        Close();
                        return;
                    }

                     // A second, separate Yes is required before any cloud unit is deleted.
                     result = TTMessageBox.Show(
                                WorkspaceContext.Current.TranslationResourceService.GetResourceManager(
                                        "be.cyladex.resources.Resources.MainForm")
                                    .GetString("msbCloudCentralUnitsSerialDiffer2"), MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (result == DialogResult.No)
                    {
                        Close();
                        return;
                    }

                    // The replacement deletes every cloud unit first, then adds every local unit,
                    // with no serial filter, unlike the add-only branch above.
                    var centralUnitsToDelete = CurrentInstallation.CentralUnits;

                    var centralUnitsToAdd = WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values;

                    Cursor = Cursors.WaitCursor;
                    foreach (var centralUnit in centralUnitsToDelete)
                    {
                        try
                        {
                            // A failed deletion stops the loop, shows the message and closes,
                            // before any local unit is added.
                            await WorkspaceContext.Current.CloudService.DeleteCentralUnitAsync(CurrentInstallation, centralUnit);
                        }
                        catch (Exception ex)
                        {
                            TTMessageBox.Show(ex.Message);
                            Close();
                            return;
                        }
                    }
                    foreach (var centralUnit in centralUnitsToAdd)
                    {
                        try
                        {
                            await WorkspaceContext.Current.CloudService.AddCentralUnitAsync(CurrentInstallation, centralUnit.ToCentralUnitInfo());
                        }
                        catch (Exception ex)
                        {
                            TTMessageBox.Show(ex.Message);
                            Close();
                            return;
                        }
                    }
                    Cursor = Cursors.Default;
                    mFormMain.SetSaved(false);
                    result = TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService
                                .GetResourceManager("be.cyladex.resources.Resources.MainForm")
                                .GetString("msbText115"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.OK) mFormMain.AutoTransmitFileToCentralUnit();
                    Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are classified by message text. "Bad credentials" clears the stored
                // credentials and closes the form.
                if (ex.Message.Contains("Bad credentials"))
                {
                    WorkspaceContext.Current.CredentialManager.ForceRemoveCredentials();
                    TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText117"));
                    Close();
                }
                else
                {
                    // If the project still holds a positive identifier, the connected panel is
                    // shown from locally stored metadata, since the cloud record could not be
                    // read.
                    if (WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier > 0)
                    {
                        ShowConnectedUI(WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData.InstallationName + " (" +
                            WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier.ToString("D9") + ")");

                        // A 404 means the installation no longer exists in the cloud: the
                        // exception is kept in btnDelete.Tag so btnDelete_Click unlinks locally
                        // instead of calling the cloud. Other errors leave deletion disabled.
                        if (ex is System.Web.HttpException httpException && httpException.ErrorCode == 404)
                        {
                            btnDelete.Enabled = true;
                            btnDelete.Tag = ex;
                            btnDelete.Text = WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm")
                                .GetString("btnDeleteInstallation2");
                        }
                        else
                        {
                            btnDelete.Enabled = false;
                        }

                        // The error text is shown in the form rather than in a message box, so the
                        // form stays open.
                        lblMessage.Text = ex.Message;
                        lblMessage.Visible = true;
                    }
                    else ShowNotConnectedUI();
                }
            }
        }

        /// <summary>
        /// After the login dialog closes, the not-connected panel is refreshed so it shows the
        /// possibly new user name.
        /// </summary>
        private void btnLoginAs_Click(object sender, EventArgs e)
        {
            LoginAsDifferentUser();
            ShowNotConnectedUI();
        }

        private void LoginAsDifferentUser()
        {
            // The login dialog is shown modally without an owner and its result is not checked.
            var formLogin = new FormLogin(WorkspaceContext.Current.CloudService, WorkspaceContext.Current.CredentialManager);
            formLogin.ShowDialog();
        }

        /// <summary>
        /// The name is checked by FileNameVerifier first, with a message on failure; an empty name
        /// then returns silently.
        /// </summary>
        private async void btnAddToCloud_Click(object sender, EventArgs e)
        {
            if (!FileNameVerifier.VerifyFileName(txbInstallationNameNotConnected.Text))
            {
                TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText121"));
                return;
            }

            if (txbInstallationNameNotConnected.Text.Equals("")) return;

            Cursor = Cursors.WaitCursor;

            try
            {
                // The returned installation is not used here; success is followed by the same
                // save-state change and transmit prompt as the other paths.
                var installation = await WorkspaceContext.Current.DoipTableManager.AddInstallationToDoipAsync(txbInstallationNameNotConnected.Text, WorkspaceContext.Current.CloudService);

                Cursor = Cursors.Default;
                mFormMain.SetSaved(false);
                var result = TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService
                        .GetResourceManager("be.cyladex.resources.Resources.MainForm")
                        .GetString("msbText115"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.OK) mFormMain.AutoTransmitFileToCentralUnit();
            }
            catch (Exception ex)
            {
                // Both message texts are treated as credential problems and get msbText117; any
                // other failure gets msbText118.
                if (ex.Message.Contains("Bad credentials") || ex.Message.Contains("No device with that authentication"))
                    TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService
                        .GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText117"));
                else
                    TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService
                        .GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText118"));
            }

            // Reached on success and on failure, so the form always closes after an add attempt
            // that passed validation.
            Close();
        }

        /// <summary>
        /// Uses CurrentInstallation, which only VerifyInstallation sets. On success the form stays
        /// open; both error branches close it after their message.
        /// </summary>
        private async Task DeleteFromCloud()
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                await WorkspaceContext.Current.DoipTableManager.RemoveDoipTableFromInstallationAsync(CurrentInstallation, WorkspaceContext.Current.CloudService);

                Cursor = Cursors.Default;
                mFormMain.SetSaved(false);
                var result = TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService
                       .GetResourceManager("be.cyladex.resources.Resources.MainForm")
                       .GetString("msbText115"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.OK) mFormMain.AutoTransmitFileToCentralUnit();
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                // The same two message texts as in btnAddToCloud_Click count as credential errors;
                // others get msbText116.
                if (ex.Message.Contains("Bad credentials") || ex.Message.Contains("No device with that authentication"))
                {
                    TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService
                                    .GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText117"));
                    Close();
                }
                else
                {
                    TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService
                        .GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText116"));
                    Close();
                }
            }
        }

        /// <summary>
        /// A 404 exception in Tag means the installation is already gone from the cloud, so only
        /// the local identifier is reset to 0 and no cloud call is made; otherwise DeleteFromCloud
        /// performs the remote removal.
        /// </summary>
        private async void btnDelete_Click(object sender, EventArgs e)
        {
            var exception = btnDelete.Tag;
            if (exception is System.Web.HttpException httpException && httpException.ErrorCode == 404)
            {
                WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier = 0;
                mFormMain.SetSaved(false);
                var result = TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService
                          .GetResourceManager("be.cyladex.resources.Resources.MainForm")
                          .GetString("msbText115"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.OK) mFormMain.AutoTransmitFileToCentralUnit();
                Close();
            }
            else
            {
                await DeleteFromCloud();
            }
        }

        /// <summary>
        /// Disposes the designer component container when one was created, then lets the base form
        /// dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
