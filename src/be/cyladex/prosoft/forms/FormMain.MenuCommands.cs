/*
 * Handles the main window's menu and toolbar commands: opening modal editor dialogs, sending and
 * receiving configurations through FormCom, the cloud login and installation flow, the
 * hierarchical function tree, and loading project files. Most commands first call
 * SetTechGuiInvisible and then show a modal form, so the handler carries on only after the dialog
 * closes. To open a file, ReadyToOpen runs first to protect unsaved work. OpenNBT then picks a
 * path, and OpenFile stops connections, resets the workspace and asks TableFromFile to parse the
 * file. All these paths read and replace the one table held by
 * WorkspaceContext.Current.DoipTableManager, and the Saved flag and mFilename track that table's
 * file state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.Extensions;

namespace be.cyladex.prosoft.forms
{
public partial class FormMain : System.Windows.Forms.Form, System.ComponentModel.INotifyPropertyChanged {
    
    /// <summary>
    /// Asks for confirmation and takes the first voice interface among the table's input
    /// interfaces. It clears that interface's OpusTable, asks the table manager for the opus table
    /// again with a newly created generator, and turns the result into room selection items for the
    /// voice assistance control.
    /// </summary>
    private void DeleteVoiceConfig_Click(System.Object sender, System.EventArgs e)
    {
        if (System.Windows.Forms.MessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText111"), null, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Cancel)
            return;

        // ToList and Select read the values of the input interface dictionary, OfType keeps only
        // voice interfaces, and FirstOrDefault takes the first of them in that order.
        var voiceAssistance = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.ToList().Select(x=>x.Value).OfType<be.cyladex.nbtfile.doip.interfaces.VoiceInterface<VoiceTable.VoiceTable>>().FirstOrDefault();
        voiceAssistance.OpusTable = null;
        // The name is passed as a lambda, so GetOpusTable reads it from voiceAssistance through
        // the callback rather than as a fixed string.
        var roomItems = WorkspaceContext.Current.DoipTableManager.GetOpusTable(voiceAssistance, VoiceTable.Generator.ArtifactGeneratorFactory.CreateTableGenerater(), () => voiceAssistance.Name).toRoomSelectionItem(WorkspaceContext.Current.DoipTableManager, ShortNames);
        ucVoiceAssistance.SetRoomItems(roomItems);
    }
    /// <summary>
    /// Forwards to the rooms menu handler, so the button and the menu item share one code path.
    /// </summary>
    private void Rooms_Click(System.Object sender, System.EventArgs e)
    {
        roomsToolStripMenuItem_Click(sender, e);
    }

    /// <summary>
    /// Shows the function list, passing 206 as FormList's second argument; the tree view passes the
    /// same number to Handle_Edit_Press. A form shown with ShowDialog is not disposed when it
    /// closes, hence the explicit Dispose.
    /// </summary>
    private void functionsToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
    {
        SetTechGuiInvisible();
        FormList frmLst = new FormList(this, 206);
        frmLst.ShowDialog();
        frmLst.Dispose();
    }

    private void Functions_Click(System.Object sender, System.EventArgs e)
    {
        functionsToolStripMenuItem_Click(sender, e);
    }

    /// <summary>
    /// Opens the remote connection dialog for a cloud installation, handing it the work folder
    /// service, the table manager and the installation. An exception thrown while the dialog runs
    /// is caught and shown as a generic communication error, so the main form keeps running.
    /// </summary>
    public void ShowRemoteConnectionForm(be.cyladex.prosoft.Classes.cloud.Models.InstallationInfo installation)
    {
        SetTechGuiInvisible();
        var remoteConnectionForm = new FormRemoteConnection(((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService, WorkspaceContext.Current.DoipTableManager, installation, this);
        try
        {
            remoteConnectionForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            remoteConnectionForm.ShowDialog(this);
        }
        catch (Exception)
        {
            System.Windows.Forms.MessageBox.Show("An error occured while communicating with the central unit, please try again");
        }
    }

    /// <summary>
    /// When the AVsoft toolbar button is checked, the transmit goes through the AVsoft panel
    /// instead of the communication dialog.
    /// </summary>
    private void Transmit_Click(System.Object sender, System.EventArgs e)
    {
        if (tsbAVsoft.Checked)
            pnlAVsoft.TransmitIRsoft();
        else
            TransmitClicked();
    }

    /// <summary>
    /// mFrmSsh refers to the FormCom only while it is shown and is set back to null once ShowDialog
    /// returns, including after a caught exception. This constructor call passes no extra flags,
    /// unlike the receive dialog below.
    /// </summary>
    private void TransmitClicked()
    {
        SetTechGuiInvisible();
        FormCom frmCom = new FormCom(WorkspaceContext.Current.DoipTableManager, this);
        mFrmSsh = frmCom;
        try
        {
            frmCom.ShowDialog();
        }
        catch (Exception _)
        {
            System.Windows.Forms.MessageBox.Show("An error occured while communicating with the central unit, please try again");
        }
        mFrmSsh = null;
    }

    private void transmitToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
    {
        Transmit_Click(sender, e);
    }

    /// <summary>
    /// mFrmProd likewise refers to the production dialog only while it is open.
    /// </summary>
    private void productionToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
    {
        FormProduction frmProd = new FormProduction(this);
        mFrmProd = frmProd;
        frmProd.ShowDialog();
        mFrmProd = null;
    }

    private void Receive_Click(System.Object sender, System.EventArgs e)
    {
        CreateAndShowReceiveFrom(false, null);
    }

    /// <summary>
    /// Builds a FormCom with two false flags for receiving. With startReceive true, the connection
    /// is handed to StartReceiveOnShown before ShowDialog, because ShowDialog blocks until the
    /// dialog closes. The Receive button passes false and null. Exceptions from the dialog are
    /// caught without a message, and mFrmSsh is cleared either way.
    /// </summary>
    private void CreateAndShowReceiveFrom(bool startReceive, be.cyladex.prosoft.connections.CentraleConnection connection)
    {
        SetTechGuiInvisible();
        FormCom frmCom = new FormCom(WorkspaceContext.Current.DoipTableManager, this, false, false);
        if (startReceive)
        {
            frmCom.StartReceiveOnShown(connection);
        }
        mFrmSsh = frmCom;
        try
        {
            frmCom.ShowDialog();
        }
        catch (Exception _)
        {
        }
        mFrmSsh = null;
    }
    
    private void receiveToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
    {
        Receive_Click(sender, e);
    }

    private void loginToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
    {
        ShowLoginForm();
    }
    
    private void cloudToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
    {
        VerifyCloudConnectionAndCreateInstallation();
    }

    /// <summary>
    /// Checks four cases in order. If not every central unit is connected, only a message appears:
    /// it shows the stored CloudIdentifier padded to nine digits (4711 becomes 000004711), or a
    /// setup message when the identifier is 0. Stored but unverified credentials start an
    /// asynchronous check. Verified, valid credentials open the installation form at once, and in
    /// any other case the login form comes first.
    /// </summary>
    private void VerifyCloudConnectionAndCreateInstallation()
    {
        if (!mConnector.AllConnected())
        {
            var id = WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier;
            if (id == 0)
                be.cyladex.nbtbase.usercontrols.TTMessageBox.Show("You have to be connected to the central unit(s) to setup a Cloud installation");
            else
                be.cyladex.nbtbase.usercontrols.TTMessageBox.Show($"You have to be connected to the central unit(s) to configure the Cloud installation with ID: {id:D9}");
        }
        else if (WorkspaceContext.Current.CredentialManager.HasCloudUserCredentialsAvailable() && !WorkspaceContext.Current.CloudService.IsCurrentCredentialsVerified())
        {
            // The continuation is scheduled on the UI synchronization context so the callback can
            // touch the form and show dialogs; the wait cursor set next is reset there.
            WorkspaceContext.Current.CloudService.VerifyCurrentCredentialsAsync().ContinueWith(x => CloudConnectionStatus_CredentialsCheckFinished(x), TaskScheduler.FromCurrentSynchronizationContext());
            Cursor = System.Windows.Forms.Cursors.WaitCursor;
        }
        else if (WorkspaceContext.Current.CredentialManager.HasCloudUserCredentialsAvailable() && WorkspaceContext.Current.CloudService.HasValidCloudCredentials)
            ShowFormInstallation(WorkspaceContext.Current.DoipTableManager.DoipTable);
        else
            ShowLoginFormAndCreateInstallation();
    }

    /// <summary>
    /// Runs on the UI thread after the credential check. A failed task only adds a message: the
    /// method still asks IsCurrentCredentialsValid and then opens either the installation form or
    /// the login form.
    /// </summary>
    private void CloudConnectionStatus_CredentialsCheckFinished(System.Threading.Tasks.Task<bool> verifyTask)
    {
        Cursor = System.Windows.Forms.Cursors.Default;
        if (verifyTask.Exception != null)
            be.cyladex.nbtbase.usercontrols.TTMessageBox.Show("Could not connect to cloud, check internet connection and try again.");
        if (WorkspaceContext.Current.CloudService.IsCurrentCredentialsValid())
            ShowFormInstallation(WorkspaceContext.Current.DoipTableManager.DoipTable);
        else
            ShowLoginFormAndCreateInstallation();
    }

    /// <summary>
    /// The login form is modal, so HasValidCloudCredentials is read only after the user has closed
    /// it; if the login gave no valid credentials, no installation form appears.
    /// </summary>
    private void ShowLoginFormAndCreateInstallation()
    {
        ShowLoginForm();
        if (WorkspaceContext.Current.CloudService.HasValidCloudCredentials)
            ShowFormInstallation(WorkspaceContext.Current.DoipTableManager.DoipTable);
    }

    private void ShowFormInstallation(be.cyladex.nbtfile.doip.DoipTable doipTable)
    {
        var formInstallation = new be.cyladex.prosoft.forms.cloud.FormInstallation(this);
        formInstallation.ShowDialog();
    }

    /// <summary>
    /// showWorkOffline sets whether the login form offers its work-offline option; both callers
    /// here leave it false.
    /// </summary>
    private void ShowLoginForm(bool showWorkOffline = false)
    {
        var loginForm = new be.cyladex.prosoft.forms.cloud.FormLogin(WorkspaceContext.Current.CloudService, WorkspaceContext.Current.CredentialManager);
        loginForm.WorkOfflineVisible = showWorkOffline;
        loginForm.ShowDialog();
    }

    private void optionsToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
    {
        Options_Click(sender, e);
    }

    /// <summary>
    /// mOptionForm refers to the options dialog only while it is open. InitCardSoft runs after
    /// every close, whatever button was used.
    /// </summary>
    private void Options_Click(System.Object sender, System.EventArgs e)
    {
        SetTechGuiInvisible();
        mOptionForm = new FormOption(this);
        mOptionForm.ShowDialog();
        mOptionForm = null;
        InitCardSoft();
    }

    private void usersToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
    {
        ShowFormUsers();
    }

    /// <summary>
    /// Unlike the options dialog, InitCardSoft runs here only when the users dialog closes with OK.
    /// </summary>
    private void ShowFormUsers()
    {
        var formUsers = new FormUsers(this);
        formUsers.ShowDialog();
        if (formUsers.DialogResult == System.Windows.Forms.DialogResult.OK)
            InitCardSoft();
    }

    /// <summary>
    /// Same pattern as the function list, with 218 as the second argument.
    /// </summary>
    private void iPCamerasToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
    {
        SetTechGuiInvisible();
        FormList frmLst = new FormList(this, 218);
        frmLst.ShowDialog();
        frmLst.Dispose();
    }

    /// <summary>
    /// Reads the Checked state that the toolbar button or the menu handler below has already set.
    /// When checked, it sets HList, rebuilds the tree with FillHList and shows it in place of the
    /// logo. When unchecked, it hides the tree and shows the logo again, leaving the tree's
    /// contents as they were.
    /// </summary>
    private void HierarchicList_Click(System.Object sender, System.EventArgs e)
    {
        SetTechGuiInvisible();
        Cursor = System.Windows.Forms.Cursors.WaitCursor;
        if (HierarchicList.Checked)
        {
            HList = true;
            FillHList();
            trvList.Visible = true;
            picLogo.Visible = false;
        }
        else
        {
            HList = false;
            trvList.Visible = false;
            picLogo.Visible = true;
        }
        Cursor = System.Windows.Forms.Cursors.Default;
    }
    /// <summary>
    /// Flips the toolbar button's Checked state itself and then runs the toolbar handler, so both
    /// controls show the same state.
    /// </summary>
    private void hierarchiclistToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
    {
        Cursor = System.Windows.Forms.Cursors.WaitCursor;
        if (HierarchicList.Checked)
        {
            HierarchicList.Checked = false;
        }
        else
        {
            HierarchicList.Checked = true;
        }
        HierarchicList_Click(sender, e);
    }
    /// <summary>
    /// A node's Tag is either a Room, which opens the rooms editor with the room passed through
    /// PassThroughEventArgs, or an int array holding the function code, the number and optionally
    /// the central unit. Nodes without a Tag do nothing.
    /// </summary>
    private void trvList_NodeMouseDoubleClick(System.Object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
    {
        if (trvList.SelectedNode == null)
            return;
        if (trvList.SelectedNode.Tag != null)
        {
            if (!(trvList.SelectedNode.Tag is NBTTABLE.Room))
            {
                int[] tagItem = (int[])(trvList.SelectedNode.Tag);
                int fnc = tagItem[0];
                int ld = tagItem[1];
                int cen = 0;
                // With only two elements in the tag, the central unit stays 0.
                if (tagItem.Length > 2) cen = tagItem[2];

                // The shared button handler is tried first with the active central unit; a
                // NotSupportedException from it falls back to the local switch below.
                try
                {
                    be.cyladex.prosoft.Classes.FunctionSelectorButtonHandler.Handle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, this, fnc, ld, ActiveCentrale.Nr, 206);
                }
                catch (NotSupportedException)
                {
                    HandleTrvList_DoubleClick(fnc, ld, cen);
                }
            }
            else
                roomsToolStripMenuItem_Click(this, new be.cyladex.prosoft.forms.CustomEventArgs.PassThroughEventArgs(trvList.SelectedNode.Tag));
        }
    }

    /// <summary>
    /// A right-click selects the clicked node first, so deleteFunctionToolStripMenuItem_Click can
    /// read it through SelectedNode. The delete menu appears only for tagged nodes at depth 2 whose
    /// grandparent is nodeNotUsed or nodeNoOutputs.
    /// </summary>
    private void trvList_NodeMouseClick(System.Object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
    {
        if (e.Button != System.Windows.Forms.MouseButtons.Right)
            return;
        if (e.Node == null)
            return;
        ((System.Windows.Forms.TreeView)sender).SelectedNode = e.Node;

        if (e.Node.Tag == null)
            return;

        if (e.Node.Level != 2)
            return;
        if (e.Node.Parent.Parent == nodeNotUsed || e.Node.Parent.Parent == nodeNoOutputs)
        {
            cmsDeleteUnusedFunction.Show((System.Windows.Forms.TreeView)sender, e.X, e.Y);
        }
    }

    /// <summary>
    /// Takes the first two tag elements as function code and number, deletes that function from the
    /// table and rebuilds the tree so the removed node disappears.
    /// </summary>
    private void deleteFunctionToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
    {
        if (trvList.SelectedNode == null || trvList.SelectedNode.Tag == null)
            return;
        var tagItem = (int[])trvList.SelectedNode.Tag;
        WorkspaceContext.Current.DoipTableManager.DoipTable.DeleteFunction(tagItem[0], tagItem[1]);
        FillHList();
    }

    /// <summary>
    /// Fallback editor, chosen by function code, for tree nodes the shared button handler rejects;
    /// any code not listed does nothing.
    /// </summary>
    private void HandleTrvList_DoubleClick(int fnc, int ld, int cen)
    {
        switch (fnc)
        {
            case 69:
                FormClock frmClo = new FormClock(ld, 0, this);
                frmClo.ShowDialog();
                break;

            case 53:
                FormOption frmClo3 = new FormOption(this);
                frmClo3.ShowDialog();
                break;

            case 100:
                foreach (be.cyladex.nbtfile.doip.InputInterface inp in WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values)
                {
                    // Each input interface owns the numbers from InpStart up to but not including
                    // InpStart + mInpCount. For example, InpStart 16 and mInpCount 8 cover 16 to
                    // 23, so ld 20 opens input 4 of that interface.
                    if (ld >= inp.InpStart && ld < inp.InpStart + inp.mInpCount)
                    {
                        // A cen of -1 accepts any central unit; any other value, including the
                        // default 0 from the double-click handler, must equal the interface's
                        // central unit.
                        if (cen != -1 && cen != inp.Address.CentralUnit)
                            continue;
                        FormInputDef frmInp = new FormInputDef(inp.Address.GetHashCode(), this);
                        frmInp.SetActiveInput(ld - inp.InpStart, be.cyladex.nbtbase.constants.DefForm.OutputSetup);
                        frmInp.ShowDialog();
                        // This break leaves only the foreach, so at most one dialog opens; the
                        // break that follows leaves the switch.
                        break;
                    }
                }
                break;

            case 20:
                // sensor group
                var intf = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces;
                for (int i = 0; i < intf.Count; i++)
                {
                    // Only interfaces whose list group includes 2 are searched. The sensors are
                    // scanned by position, so Keys.ElementAt(j) and Values[j] belong to the same
                    // sensor.
                    if (be.cyladex.nbtbase.classes.ProsoftClass.GetListGroup(intf.Values[i].GetKind()).Contains(2))
                    {
                        for (int j = 0; j < intf.Values[i].Sensors.Count; j++)
                        {
                            if (intf.Values[i].Sensors.Keys.ElementAt(j) == ld)
                            {
                                FormInputDef frmInpsset = new FormInputDef(intf.Keys[i], this);
                                frmInpsset.SetActiveInput(intf.Values[i].Sensors.Values[j], be.cyladex.nbtbase.constants.DefForm.InputSetSetup);
                                frmInpsset.ShowDialog();
                                // return ends the whole method as soon as the first matching
                                // sensor's dialog closes.
                                return;
                            }
                        }
                    }
                }
                break;

            case 31:
                // audio group
                intf = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces;
                for (int i = 0; i < intf.Count; i++)
                {
                    // Same search as the sensor case, over interfaces whose list group includes 4
                    // and their mAudZones entries.
                    if (be.cyladex.nbtbase.classes.ProsoftClass.GetListGroup(intf.Values[i].GetKind()).Contains(4))
                    {
                        for (int j = 0; j < intf.Values[i].mAudZones.Count; j++)
                        {
                            if (intf.Values[i].mAudZones.Keys.ElementAt(j) == ld)
                            {
                                FormInputDef frmAz = new FormInputDef(intf.Keys[i], this);
                                frmAz.SetActiveInput(intf.Values[i].mAudZones.Values[j], be.cyladex.nbtbase.constants.DefForm.AudiozoneSetup);
                                frmAz.ShowDialog();
                                return;
                            }
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Saved is cleared after the licence dialog closes, whatever its result, so the next open or
    /// new prompts to save.
    /// </summary>
    private void GuiLicensestoolStripMenuItem_Click(System.Object sender, System.EventArgs e)
    {
        be.cyladex.prosoft.forms.gui.FormLicentie licForm = new be.cyladex.prosoft.forms.gui.FormLicentie(this);
        licForm.ShowDialog();
        Saved = false;
    }

    /// <summary>
    /// Builds a large project after the save prompt: a new table from NewNBT(5), then 1001 flags
    /// numbered 1 to 1001 and 112 local moods. The flags fill output slots 0 to 8 of the current
    /// mood in turn.
    /// </summary>
    private void HugeProjectToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
    {
        if (ReadyToOpen())
        {
            NewNBT(5);

            be.cyladex.nbtfile.doip.TTLocalMood localMood = null;
            for (var i = (short)0; i <= (short)1000; i++)
            {
                // Every ninth flag starts a new mood: i = 0 gives idx 1, i = 9 gives idx 2, and so
                // on up to i = 999, which gives idx 112.
                if (i % 9 == (short)0)
                {
                    var idx = (short)((short)(i / 9) + 1);
                    // Before the new mood replaces it, the previous mood's slot 9 gets an address
                    // built from 8 and the new mood's index, the same pair the new mood is created
                    // with. The last mood gets no slot 9 and holds only flags 1000 and 1001.
                    if (localMood != null)
                        localMood.mOutput[9] = new be.cyladex.nbtbase.classes.TTFncSet(new be.cyladex.nbtbase.classes.TTAdres(0, 8, idx), 0, 255, 0);
                    localMood = new be.cyladex.nbtfile.doip.TTLocalMood("LMD " + idx.ToString(), idx, 8);
                    localMood.Room = 2;
                    WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods.Add(idx, localMood);
                }
                var flag = new be.cyladex.nbtfile.doip.TTFlag("Flag " + (i + 1).ToString(), (short)(i + 1), 1, 1);
                WorkspaceContext.Current.DoipTableManager.DoipTable.flags.Add(i + 1, flag);
                if (localMood != null)
                    localMood.mOutput[i % 9] = new be.cyladex.nbtbase.classes.TTFncSet(flag.mAdres, 0, 255, 0);
            }
            // Refreshes the central unit lists and the toolbar for the new table.
            FillCentralUnits(-1);
            SetCentralUnitToolStrip();
            Cursor = System.Windows.Forms.Cursors.Default;
        }
    }

    private void openToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
    {
        if (ReadyToOpen())
            OpenNBT();
    }
    public void openToolStripButton_Click(System.Object sender, System.EventArgs e)
    {
        if (ReadyToOpen())
            OpenNBT();
    }
    private void newToolStripButton_Click(System.Object sender, System.EventArgs e)
    {
        if (ReadyToOpen())
            NewNBT(TDSSystem);
    }
    /// <summary>
    /// Builds the default prompt from the current file name and the msbText2 resource.
    /// </summary>
    internal bool ReadyToOpen()
    {
        return ReadyToOpen(mFilename + "\n" + RsmText.GetString("msbText2"));
    }
    /// <summary>
    /// Returns false only when the user cancels. Yes saves through the save menu handler and
    /// returns true, and No returns true without saving. When Saved is already true, no prompt
    /// appears.
    /// </summary>
    internal bool ReadyToOpen(string messageForSaveNeeded)
    {
        if (!Saved)
        {
            System.Windows.Forms.DialogResult Ret = be.cyladex.nbtbase.usercontrols.TTMessageBox.Show(messageForSaveNeeded, System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            if (Ret == System.Windows.Forms.DialogResult.Yes)
            {
                saveToolStripMenuItem_Click(null, null);
                return true;
            }
            else if (Ret == System.Windows.Forms.DialogResult.Cancel)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Shows the open dialog filtered to .nbt files. On OK, the connection mode is reset to None,
    /// the current name is kept in mOldFileName so OpenFile can restore it if loading fails, and
    /// the file is loaded. On cancel, a new table is made only when none is loaded, so an existing
    /// project stays open.
    /// </summary>
    public void OpenNBT()
    {
        string S = "PROSOFT " + RsmPro.GetString("files");

        DlgOpen.Filter = S + "(*.nbt)|*.nbt|" + RsmPro.GetString("All_files") + " (*.*)|*.*";
        if (DlgOpen.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            WorkspaceContext.Current.ConnectionMode = be.cyladex.communication.ConnectionMode.None;
            mOldFileName = mFilename;
            mFilename = DlgOpen.FileName;
            OpenFile(mFilename, true);
        }
        else
        {
            if (WorkspaceContext.Current.DoipTableManager.DoipTable == null)
                NewNBT(TDSSystem);
        }
        SetTimeSoftOptions();
    }
    
    /// <summary>
    /// With fromFile true, a file from disk is loaded, and the password, the version conflicts and
    /// the work folder are reset. With false, a configuration received from a central unit is
    /// loaded, and TableFromFile reads it with fromCentral set.
    /// </summary>
    internal void OpenFile(string filename, bool fromFile)
    {
        Cursor = System.Windows.Forms.Cursors.WaitCursor;
        mReceivedFile = false;
        ReadingFiles = true;

        if(fromFile)
        {
            mLastVersionConflicts = null;
            mPassWord = "";

            ((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService.ClearWorkFolder();
        }

        SetTechGuiInvisible();
        mFilename = filename;
        
        WorkspaceContext.Current.WriteLog(
            new be.cyladex.nbtbase.classes.LogEntry(
                be.cyladex.nbtbase.classes.Origin.FormMain,
                "Open nbt",
                this.ToString(),
                "Stopping connections for central units",
                System.Diagnostics.EventLogEntryType.Information));
        // Connections are stopped before the workspace is cleaned and the table replaced.
        mConnector.StopAndClear(false);
        WorkspaceContext.Current.WriteLog(
            new be.cyladex.nbtbase.classes.LogEntry(
                be.cyladex.nbtbase.classes.Origin.FormMain,
                "Open nbt",
                this.ToString(),
                "Successfully stopped connections for central units",
                System.Diagnostics.EventLogEntryType.Information));
        
        // Kept before CleanWorkspace so it can be put back if parsing fails.
        be.cyladex.nbtfile.doip.DoipTable oldTable = WorkspaceContext.Current.DoipTableManager.DoipTable;
        if (fromFile)
            WorkspaceContext.Current.CleanWorkspace();
        
        // Must run before TableFromFile, which reads mDuplicateGuiIcons after parsing; this call
        // empties that list.
        InitializeProsoftForNewTable();
        be.cyladex.nbtfile.doip.DoipTable table = TableFromFile(filename, !fromFile);
        WorkspaceContext.Current.WriteLog(
            new be.cyladex.nbtbase.classes.LogEntry(
                be.cyladex.nbtbase.classes.Origin.FormMain,
                "Open nbt",
                this.ToString(),
                "Successfully created new doip table",
                System.Diagnostics.EventLogEntryType.Information));

        // Over a telegram gateway, each central unit in the table takes the relay server name and
        // port of the installation unit whose IdInProsoft matches its key; units without a match
        // keep their values.
        if (WorkspaceContext.Current.ConnectionMode == be.cyladex.communication.ConnectionMode.TelegramGateway)
        {
            if (WorkspaceContext.Current.Installation != null && table != null)
            {
                foreach (var centralUnit in WorkspaceContext.Current.Installation.CentralUnits)
                {
                    var prosoftUnit = table.Centrales.FirstOrDefault(x => x.Key == centralUnit.IdInProsoft).Value;
                    if (prosoftUnit != null)
                    {
                        prosoftUnit.PublicIp = centralUnit.SshRelayServerName;
                        prosoftUnit.PublicPort = centralUnit.SshRelayServerPort;
                    }
                }
            }
        }

        // On failure the current table stays loaded (set back after CleanWorkspace) and the previous
        // file name comes back. A new table is created only when none existed, so DoipTable is
        // never left null here.
        if (table == null)
        {
            if (oldTable == null)
                NewNBT(TDSSystem);
            else
            {
                WorkspaceContext.Current.DoipTableManager.DoipTable = oldTable;
                mFilename = mOldFileName;
            }
        }
        else
        {
            if (!fromFile)
            {
                // A received table gets its name from ReceiveFileName: the full path when its
                // folder exists on this machine, otherwise only the file name. mReceivedFile marks
                // the table as received.
                System.IO.FileInfo FInfo = new System.IO.FileInfo(table.NbtMetaData.ReceiveFileName);
                if (System.IO.Directory.Exists(FInfo.DirectoryName))
                    mFilename = table.NbtMetaData.ReceiveFileName;
                else
                    mFilename = FInfo.Name;
                mReceivedFile = true;
            }
            WorkspaceContext.Current.DoipTableManager.DoipTable = table;
            // Values[0] is read for the system type, so a loaded table needs at least one central
            // unit.
            TDSSystem = WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[0].Type;
        }
        Text = System.Windows.Forms.Application.ProductName + " - " + mFilename; 

        ReadingFiles = false;
        // When the table carries GUI licences, their codes are listed under the msbText25 and
        // msbText43 messages; literal \n sequences in those resources become line breaks.
        if (WorkspaceContext.Current.DoipTableManager.DoipTable.guilics.Count > 0)
        {
            // licenties
            string Extra = "\n\n " + RsmText.GetString("msbText44");
            foreach(be.cyladex.guitable.guitable.GuiLicense lic in WorkspaceContext.Current.DoipTableManager.DoipTable.guilics)
            {
                Extra += "\n - " + lic.mLicCode;
            }
            System.Windows.Forms.MessageBox.Show(RsmText.GetString("msbText25").Replace("\\n", "\n") + "\n" + RsmText.GetString("msbText43").Replace("\\n", "\n") + Extra, "CYLADEX " + RsmPro.GetString("Domotic_System"));
        }

        // Refreshes the central units, the toolbar and the TimeSoft options, then switches back to
        // the Prosoft view for the loaded table.
        FillCentralUnits(-1);
        SetCentralUnitToolStrip();
        SetTimeSoftOptions();
        tsbProsoft_Click(this, new System.EventArgs());
        Cursor = System.Windows.Forms.Cursors.Default;
    }
    
    /// <summary>
    /// Resets the view for a table about to be loaded: it selects the Prosoft view, turns the
    /// hierarchical list off and empties the duplicate GUI icon list.
    /// </summary>
    public void InitializeProsoftForNewTable()
    {
        tsbProsoft_Click(this, new System.EventArgs());
        HierarchicList.Checked = false;
        HList = false;

        mDuplicateGuiIcons.Clear();
    }

    /// <summary>
    /// Parses filename into a new table, or returns null after telling the user why. The reader's
    /// events are wired to this form's duplicate and protected-file handlers before any read, and
    /// finally disposes the reader on every path. Any unexpected exception is shown by its message
    /// and gives null.
    /// </summary>
    public be.cyladex.nbtfile.doip.DoipTable TableFromFile(string filename, bool fromCentral)
    {
        be.cyladex.nbtfile.doip.DoipTable ret = null;
        be.cyladex.nbtfile.doip.DoipTable table;
        NBTTABLE.nbtLezer nbtl = new NBTTABLE.nbtLezer(((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService.WorkFolderPath);
        try
        {
            nbtl.IRDB_Duplicates_Read += this.File_IRDB_Duplicates_Read;
            nbtl.OLED_Duplicates_Read += this.File_OLED_Duplicates_Read;
            nbtl.GUI_Button_V1_Read += this.nbtl_GUI_Button_V1_Read;
            nbtl.GUI_Duplicate_Image_Read += this.nbtl_GUI_Duplicate_Image_Read;
            nbtl.Protected_File_Read += new be.cyladex.nbtfile.doip.Protected_File_Handler(this.GetRoot);

            int Sys = 3;
            try
            {
                // When the system type can't be read, a configuration from a central unit is
                // treated as empty and refused; a disk file gets a warning, and reading goes on
                // with Sys left at 3.
                Sys = nbtl.CheckSystem(filename);
            }
            catch (Exception)
            {
                if (fromCentral)
                {
                    System.Windows.Forms.MessageBox.Show(RsmText.GetString("CentralUnitIsEmpty"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return null;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(RsmText.GetString("msbText125"), filename), "CYLADEX " + RsmPS.GetString("Domotic_System"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            // mNew and TDSSystem are set before the version check, so they stay changed even if
            // the version is later refused.
            mNew = false;
            TDSSystem = Sys;

            int[] version = null;
            try
            {
                // An unreadable version leaves version null, which decides the branches below.
                version = nbtl.CheckFileVersion(filename);
            }
            catch (Exception)
            {
            }
            // A received configuration without a file version is read by the workspace's
            // DoipReader instead. That path takes the system type from the currently loaded table
            // and gets the same duplicate handlers. Its result is returned directly, and it is
            // null after the CouldNotReceive message.
            if ((version == null) & fromCentral)
            {
                TDSSystem = WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[0].Type;
                be.cyladex.nbtfile.doip.IniReader dio = ((ProsoftWorkspaceContext)WorkspaceContext.Current).DoipReader;
                dio.IRDB_Duplicates_Read += this.File_IRDB_Duplicates_Read;
                dio.OLED_Duplicates_Read += this.File_OLED_Duplicates_Read;
                dio.GUI_Button_V1_Read += this.nbtl_GUI_Button_V1_Read;
                dio.GUI_Duplicate_Image_Read += this.nbtl_GUI_Duplicate_Image_Read;
                var dioReadFiles = dio.ReadFiles(false, WorkspaceContext.Current.DoipTableManager.CoolingSystemTypeService, WorkspaceContext.Current.DoipTableManager.HeatingSystemTypeService);
                if (dioReadFiles == null)
                    System.Windows.Forms.MessageBox.Show(RsmText.GetString("CouldNotReceive"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                return dioReadFiles;
            }

            // A file with no readable version (no project file) is refused with msbText7 below.
            // A one-element version holds a single format letter code ('L', 'K' or 'P') and is
            // offered as an older file. A four-element version is compared by its second element.
            // Any other shape is refused with msbText7 and gives null.
            if (version != null && (((version.Length == 1) && ((version[0] == 'L') | (version[0] == 'K') | (version[0] == 'P'))) | version.Length == 4))
            {
                if (version.Length == 1)
                {
                    if (System.Windows.Forms.MessageBox.Show(RsmText.GetString("msbText5"), "CYLADEX " + RsmPro.GetString("Domotic_System"), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.OK)
                    {
                        mOldFile = true;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    be.cyladex.nbtbase.classes.ProsoftClass.Version = version;

                    int Model = int.Parse(System.Windows.Forms.Application.ProductVersion.Split(new char[] { '.' })[1]);
                    if (version[1] < Model)
                    {
                        System.Windows.Forms.DialogResult DR = System.Windows.Forms.MessageBox.Show(RsmText.GetString("msbText66").Replace("\\n", "\n"), "CYLADEX " + RsmPro.GetString("Domotic_System"), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);

                        if (DR == System.Windows.Forms.DialogResult.OK)
                            mOldFile = true;
                        else
                            return null;
                    }
                }

                // The DoipReader's log stream is added to the workspace log before parsing.
                be.cyladex.nbtfile.doip.IniReader reader = ((ProsoftWorkspaceContext)WorkspaceContext.Current).DoipReader;
                WorkspaceContext.Current.AddLogStream(reader.LogStream);
                ret = nbtl.readTables(
                        filename,
                        reader,
                        WorkspaceContext.Current.DoipTableManager.CoolingSystemTypeService,
                        WorkspaceContext.Current.DoipTableManager.HeatingSystemTypeService,
                        WorkspaceContext.Current.DoipTableManager.TdsInterfaceService);
                WorkspaceContext.Current.WriteLog(
                    new be.cyladex.nbtbase.classes.LogEntry(
                        be.cyladex.nbtbase.classes.Origin.FormMain,
                        "Open nbt",
                        this.ToString(),
                        "successfully parsed Nbt file",
                        System.Diagnostics.EventLogEntryType.Information));

                if (ret != null)
                {
                    // Clocks are recalculated only when the file had any.
                    if (ret.clocks != null)
                    {
                        ret.RecalculateClocks();
                    }
                    table = ret;

                    // The first 50 DTMF door and talk entries get an empty string in place of
                    // null, so no null is left in those slots.
                    for (int cc = 0; cc < 50; cc++)
                    {
                        if (table.cameras.dtmfdoor[cc] == null)
                            table.cameras.dtmfdoor[cc] = "";
                        if (table.cameras.dtmftalk[cc] == null)
                            table.cameras.dtmftalk[cc] = "";
                    }

                    // Any duplicate GUI icons collected during reading are shown in their own
                    // form.
                    if (!mDuplicateGuiIcons.IsEmty())
                        ShowDuplicateGuiIconsForm(false);
                    // A freshly read table counts as saved, and ForceSaveOnTransmit is set on
                    // every successful read.
                    Saved = true;
                    ForceSaveOnTransmit = true;

                }
                else
                {
                    return null;
                }
                // The reader is disposed only on this successful path; a null result returns
                // before reaching this line.
                reader.Dispose();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(RsmText.GetString("msbText7"), "CYLADEX " + RsmPro.GetString("Domotic_System"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return null;
            }
            return table;
        }
        catch (Exception Ex)
        {
            System.Windows.Forms.MessageBox.Show(Ex.Message);
        }
        finally
        {
            nbtl.Dispose();
        }
        return null;
    }

    /// <summary>
    /// Sets the window caption directly; OpenFile builds its own caption from the product name and
    /// the file name.
    /// </summary>
    public void SetTitle(string title)
    {
        Text = title;
    }
}
}
