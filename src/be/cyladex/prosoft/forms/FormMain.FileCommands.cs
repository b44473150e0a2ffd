/*
 * Handles the main window's project file lifecycle: starting a new project for one of three system
 * types, saving through Save or Save As, offering to save on close and then shutting down
 * background work, and importing or exporting the library. Save requests pass from the menu
 * handlers through saveToolStripMenuItem_Click, which chooses between Save As and an overwrite in
 * SaveNBT. The Saved property is the shared state that enables the save buttons and refreshes the
 * list. The library import resolves name clashes for serial types and OLED icons through two
 * reader events, renaming entries and updating references in the open project. The rest of the
 * file picks the module toolbars, reacts to resizing and opens the help windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using be.cyladex.communication;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.oledtable.oledtable;
using be.cyladex.prosoft;
using be.cyladex.prosoft.avsoft;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.connections;
using be.cyladex.prosoft.diagnostics;
using be.cyladex.prosoft.Interfaces;
using be.cyladex.guitable.guilibrary;
using be.cyladex.guitable.guitable;
using be.cyladex.resources.Resources;

namespace be.cyladex.prosoft.forms
{
    public partial class FormMain : Form, INotifyPropertyChanged
    {

        // Sets up a new NBT file
        public void NewNBT(int system)
        {
            // Stops communication and clears its queue before the workspace is reset, so no
            // traffic reaches the old table while the new one is built.
            mConnector.StopAndClear(true);

            //------ Schoon werkgeheugen --------
            WorkspaceContext.Current.CleanWorkspace();
            // Stays true while the workspace is empty and is set back to false once the new table
            // is initialised.
            ReadingFiles = true;
            
            // A new project starts without a password, and SaveNBT passes this value to the
            // writer.
            mPassWord = "";
            ((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService.ClearWorkFolder();
            SetTechGuiInvisible();
            this.Cursor = Cursors.WaitCursor;
            // Switches the window to the Prosoft module before the new table exists.
            tsbProsoft_Click(this, new EventArgs());

            // Pumps pending messages so the wait cursor and the module switch appear before the
            // longer setup.
            Application.DoEvents();

            // Only 6 and 5 are matched. Any other value, such as 3 or 4, selects the third branch,
            // so TDSSystem ends up as 6, 5 or 3.
            if (system == 6)
            {
                TDSSystem = 6;
                mFilename = "DOMUS.nbt";
            }
            else if (system == 5)
            {
                TDSSystem = 5;
                mFilename = "PALAS.nbt";
            }
            else
            {
                TDSSystem = 3;
                mFilename = "MICROS.nbt";
            }
            // A new project starts in Receive mode.
            WorkspaceContext.Current.ConnectionMode = ConnectionMode.Receive;
            // The table is built from the raw argument, not from TDSSystem, so both values match
            // only for 3, 5 and 6.
            WorkspaceContext.Current.DoipTableManager.DoipTable = new DoipTable(system);
            mOldFile = false;
            // The table must exist before InitTabel and SetTimeSoftOptions, which read it through
            // the workspace.
            WorkspaceContext.Current.DoipTableManager.DoipTable.InitTabel();
            SetTimeSoftOptions();
            ReadingFiles = false;
            // Passing -1 refills the central unit list. SetCentralUnitToolStrip then shows the
            // central unit toolbar only if the new table has more than one unit.
            FillCentralUnits(-1);
            SetCentralUnitToolStrip();
            Text = Application.ProductName + " - " + mFilename;
            // The Saved setter clears mNew, so mNew must be set to true after this line for the
            // first save to go through Save As.
            Saved = true;
            ForceSaveOnTransmit = false;
            mNew = true;
            // Disabled again here, although the Saved setter above has already disabled both.
            saveToolStripButton.Enabled = false;
            saveToolStripMenuItem.Enabled = false;

            Cursor = Cursors.Default;
        }

        // Creates a new DOIP file for a MICROS system
        private void mICROSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // ReadyToOpen is checked first, and a false result leaves the current project
            // untouched.
            if (ReadyToOpen()) NewNBT(3);
        }

        // Creates a new DOIP file for a PALAS system
        private void dOIPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ReadyToOpen()) NewNBT(5);
        }

        // Creates a new DOIP file for a DOMUS system
        private void PicosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ReadyToOpen()) NewNBT(6);
        }


        // Makes the Prosoft window disappear
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which handles any unsaved changes and the shutdown.
            Close();
        }


        // Controls the closing of the Prosoft window
        private void FormMain_FormClosing(object sender, CancelEventArgs e)
        {
            //vraagt te saven
            if (!Saved)
            {
                // Yes saves, No closes without saving, and Cancel keeps the window open.
                var result = MessageBox.Show(mFilename + "\n" + RsmText.GetString("msbText2"), "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                // The save may open Save As, which can itself set e.Cancel when its dialog is
                // cancelled.
                if (result == DialogResult.Yes) saveToolStripMenuItem_Click(sender, e);
                else if (result == DialogResult.Cancel) e.Cancel = true;
                // A save that could not write the file leaves the project unsaved, and the window open.
                if (result == DialogResult.Yes && !Saved) e.Cancel = true;
            }
            // Cleanup runs only when the close goes ahead. Each step after hiding the window is
            // needed to stop work that could otherwise keep running against a workspace that no
            // longer exists.
            if (!e.Cancel)
            {
                //deze gaan we zeker doen, dus voorziene problemen snel afhandelen.
                try { Visible = false; }
                catch (Exception ex) { }

                //werkfolder opkuisen
                try { Directory.Delete(((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService.WorkFolderPath, true); }
                catch (Exception ex) { }
                

                //avsoft programming/diagnostics/communicatie stoppen
                WorkspaceContext.Current.Close();
                // The updater is stopped only if it was created and is still running.
                if (mDevUpdater != null)
                {
                    if (mDevUpdater.IsAlive()) mDevUpdater.stop();
                }
                // The tester gets a stop flag and an interrupt to wake it from any wait. Join
                // waits at most 3000 ms, so closing is never blocked for longer by that thread.
                if (mITester != null && IntThread.IsAlive)
                {
                    mITester.mStopRunning = true;
                    IntThread.Interrupt();
                    IntThread.Join(3000);
                }
                // false is passed here, while NewNBT passes true. The difference depends on
                // StopAndClear, which is not in this file.
                if (mConnector != null) mConnector.StopAndClear(false);
            }
        }

        /// <summary>
        /// Shows the save dialog and writes the project under the name chosen. An optional suffix
        /// arrives as a TaggedEventArgs whose TagMetaData is "suffix". When called from FormClosing
        /// and the dialog is cancelled, it also cancels the close.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string name = null;

            // Used only for its runtime type, which tells a call from FormClosing apart from a
            // menu click.
            var emptyFormClosingEventArgs =
                new FormClosingEventArgs(CloseReason.None, false);
            
            // Pattern match: only a tagged argument with metadata "suffix" gives a suffix, and any
            // other argument leaves name null.
            if (e is TaggedEventArgs<string, string> ta)
                if (ta.TagMetaData == "suffix") name = ta.Tag;
            DlgSave.Filter = "PROSOFT " + RsmPro.GetString("files") + "(*.nbt)|*.nbt";
            DlgSave.FileName = mFilename;
            string suffixedName = null;
            if (name != null)
            {
                // Example: mFilename "DOMUS.nbt" with tag "abc" becomes "DOMUS_abc.nbt". Replace
                // removes every ".nbt" in the name, not only the extension.
                suffixedName = string.Format("{0}_{1}.nbt", DlgSave.FileName.Replace(".nbt", ""), name);
                DlgSave.FileName = suffixedName;
            }
            DialogResult dlgr = DlgSave.ShowDialog();
            if (dlgr == DialogResult.OK)
            {
                string file = DlgSave.FileName;
                // Adds the extension when the user typed a name without it. The check is
                // case-sensitive, so a name ending in ".NBT" still gets ".nbt" added.
                if (!file.EndsWith(".nbt")) file += ".nbt";
                // On a failed write the window keeps its old file name and title, and Saved stays
                // unchanged.
                if (!SaveNBT(file)) return;
                mFilename = file; Text = Application.ProductName + " - " + mFilename;

                Saved = true;
                ForceSaveOnTransmit = false;
            }
            else if (dlgr == DialogResult.Cancel)
            {
                // Matches only when the runtime type is exactly FormClosingEventArgs. Cancel then
                // stops the window from closing without a saved file.
                if (e != null && e.GetType() == emptyFormClosingEventArgs.GetType()) //dan werd gebeld door formclosing
                    ((CancelEventArgs)e).Cancel = true;
            }

        }

        /// <summary>
        /// Asks whether to save the project under a name suffixed with today's date in yyyyMMdd
        /// form, using the Save As dialog.
        /// </summary>
        public void SaveCurrentConfiguration()
        {
            TaggedEventArgs<string, string> ta =
                new TaggedEventArgs<string, string>(DateTime.Now.ToString("yyyyMMdd"),
                    "suffix");

            string message = null;
            // The msbText95 text is used only when a save is forced on transmit and the project is
            // already saved. In every other case the msbText2 text is used.
            if (ForceSaveOnTransmit && Saved) message = RsmText.GetString("msbText95");
            else message = RsmText.GetString("msbText2");

            // Yes opens Save As with the dated suffix, and No does nothing.
            if (TTMessageBox.Show(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                saveAsToolStripMenuItem_Click(this, ta);
        }

        /// <summary>
        /// Chooses how to save from the file state flags, checked in this order: a new project, an
        /// older file (after an OK/Cancel prompt), a half-old file or a received file all go to
        /// Save As, and only a plain loaded file is overwritten in place.
        /// </summary>
        public void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (mNew) saveAsToolStripMenuItem_Click(sender, e);
            else if (mOldFile)
            {
                // Cancel leaves the older file unsaved and writes nothing.
                if (TTMessageBox.Show(RsmText.GetString("msbText5"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1) == DialogResult.OK) saveAsToolStripMenuItem_Click(sender, e);
            }
            else if (mHalfOldFile) saveAsToolStripMenuItem_Click(sender, e);
            else if (mReceivedFile)
            {
                saveAsToolStripMenuItem_Click(sender, e);
            }
            else SaveNBT(mFilename);
        }

        /// <summary>
        /// Writes the table and icon configuration to the file through the workspace writer.
        /// Returns true only when the writer reports success, and then clears the older, half-old
        /// and received file flags and marks the project saved. Every failure shows a message and
        /// returns false.
        /// </summary>
        private bool SaveNBT(string filename)
        {
            Cursor = Cursors.WaitCursor;
            Application.DoEvents();
            try
            {
                // The writer is shared through the workspace context, so the password is set on it
                // just before each write.
                IniWriter writer = ((IProsoftWorkspaceContext)WorkspaceContext.Current).DoipWriter;
                writer.mPwd = mPassWord;

                if (writer.WriteToDisk(filename, WorkspaceContext.Current.DoipTableManager, 
                    WorkspaceContext.Current.IconConfigurationRepository))
                {
                    mOldFile = false;
                    mHalfOldFile = false;
                    mReceivedFile = false;
                    Saved = true;
                    ForceSaveOnTransmit = false;
                }
                else
                {
                    // The cursor is restored and messages pumped before each modal message box, so
                    // the box is not shown under the wait cursor.
                    Cursor = Cursors.Default;
                    Application.DoEvents();
                    MessageBox.Show("Error writing nbt file", "CYLADEX " + RsmPro.GetString("Domotic_System")
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Information);
                    return false;
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                Cursor = Cursors.Default;
                Application.DoEvents();
                MessageBox.Show(RsmText.GetString("msbText10"), "CYLADEX " + RsmPro.GetString("Domotic_System")
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Information);
                return false;
            }
            catch (Exception ex)
            {
                // Any other exception is logged with its message and stack trace before the user
                // is told.
                WorkspaceContext.Current.WriteLog(new LogEntry(Origin.App, "Save Nbt", 
                    "FormMain", "Unable to save file. " + ex.Message, ex.StackTrace, 
                    EventLogEntryType.Error));
                Cursor = Cursors.Default;
                Application.DoEvents();
                MessageBox.Show(RsmText.GetString("msbText11"), "CYLADEX " + RsmPro.GetString("Domotic_System")
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Information);
                return false;
            }
           
            // Reached only on success, because each failure path returns early.
            Cursor = Cursors.Default;
            Application.DoEvents();
            return true;
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            saveToolStripMenuItem_Click(sender, e);
        }

        // Uploads the NBT-file to the central unit
        public void AutoTransmitFileToCentralUnit()
        {
            // If a transfer dialog is already open, the transfer is handed to it and no second
            // dialog is created.
            if (mFrmSsh != null) mFrmSsh.TransmiteFile();
            else
            {
                SetTechGuiInvisible();
                // Keeping the reference in mFrmSsh while the modal dialog is open sends nested
                // calls to the branch above.
                FormCom frm = new FormCom(WorkspaceContext.Current.DoipTableManager, this, true, true);
                mFrmSsh = frm;
                // Exceptions from the dialog are swallowed, so mFrmSsh is always cleared
                // afterwards.
                try { frm.ShowDialog(this); }
                catch (Exception ex) { }
                mFrmSsh = null;
            }
        }

        // property for the bool that changes if the project has been saved successfully
        public void SetSaved(bool saved)
        {
            // May be called from a worker thread. BeginInvoke queues the update on the UI thread
            // and returns before it is applied, so Saved may still show the old value right after
            // the call.
            if (this.InvokeRequired)
            {
                SaveEventHandler mysave = new SaveEventHandler(SetSaved);
                BeginInvoke(mysave, new object[] { saved });
            }
            else
            {
                Saved = saved;
                // Only a successful save clears the forced save on transmit. Setting false leaves
                // that flag alone.
                if (saved) ForceSaveOnTransmit = false;
            }
        }

        /// <summary>
        /// Unsaved state that also drives the UI. Setting it toggles both save controls, and
        /// setting true clears mNew.
        /// </summary>
        public bool Saved
        {
            get
            {
                return mSaved;
            }
            private set
            {
                mSaved = value;
                if (mSaved)
                {
                    saveToolStripButton.Enabled = false;
                    saveToolStripMenuItem.Enabled = false;
                    mNew = false;
                    // When the list is shown, it is rebuilt immediately after a save.
                    if (HList) FillHList();
                }
                else
                {
                    saveToolStripMenuItem.Enabled = true;
                    saveToolStripButton.Enabled = true;
                    // After a change, the list is rebuilt now only if the window has focus.
                    // Otherwise mUpdateList marks it for a later rebuild.
                    if (HList && Focused) FillHList();
                    else if (HList) mUpdateList = true;
                }
            }
        }

        // Imports a zip file to the Prosoft library
        private void ImportLibrariestoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The information message is shown before anything else, even if the user later
            // cancels.
            MessageBox.Show(RsmText.GetString("msbText67"), "CYLADEX " + RsmPro.GetString("Domotic_System"));

            if (!Saved)
            {
                DialogResult result = MessageBox.Show(mFilename + "\n" + RsmText.GetString("msbText2")
                    , "CYLADEX " + RsmPro.GetString("Domotic_System")
                    , MessageBoxButtons.YesNoCancel
                    , MessageBoxIcon.Warning
                    , MessageBoxDefaultButton.Button1);
                // Yes saves and No continues without saving. Whether the save worked is not
                // checked before the import goes ahead.
                if (result == DialogResult.Yes) saveToolStripMenuItem_Click(sender, e);
                else if (result == DialogResult.Cancel) return;
            }

            DlgOpen.Filter = "ZIP " + RsmPro.GetString("files") + "(*.zip)|*.zip";
            if (DlgOpen.ShowDialog() == DialogResult.OK )
            {
                IniReader reader = ((ProsoftWorkspaceContext)WorkspaceContext.Current).DoipReader;
                // The handlers are attached before ImportSettings so that duplicates found while
                // reading are passed to File_IRDB_Duplicates_Read and File_OLED_Duplicates_Read.
                reader.IRDB_Duplicates_Read += File_IRDB_Duplicates_Read;
                reader.OLED_Duplicates_Read += File_OLED_Duplicates_Read;
                reader.ImportSettings(DlgOpen.FileName, WorkspaceContext.Current.DoipTableManager.DoipTable);
                // After the import the main window closes, which runs FormClosing with its save
                // prompt and cleanup.
                Close();
            }
        }

        // Exports the Prosoft library files to a zip file
        private void ExportLibrariestoolStripMenuItem_Click(object sender, EventArgs e)
        {
            DlgSave.Filter = "ZIP " + RsmPro.GetString("files") + "(*.zip)|*.zip";
            // Default name only. The extension is added below when the user does not type one.
            DlgSave.FileName = "PROSOFT LIBRARY";
            DialogResult dlgr = DlgSave.ShowDialog();
            if (dlgr == DialogResult.OK)
            {
                string file = DlgSave.FileName;
                if (!file.EndsWith(".zip")) file += ".zip";
                IniWriter writer = ((IProsoftWorkspaceContext)WorkspaceContext.Current).DoipWriter;
                writer.ExportSettings(file);
            }
        }

        /// <summary>
        /// Asks the user about each imported serial type whose brand and name already exist in the
        /// library. The imported type can be dropped, can replace the library entry, or can be kept
        /// next to it under a new name.
        /// </summary>
        private void File_IRDB_Duplicates_Read(SortedList<string, SerialBrand> duplicates, DoipTable doipTable)
        {
            foreach (SerialBrand brand in duplicates.Values)
            {
                foreach (SerialType st in brand.mTypes.Values)
                {
                    // The dialog gets the imported type and the library type with the same brand
                    // and name, so both must exist in SerialLibrary.
                    FormDuplicateSerialType import = new FormDuplicateSerialType(st, SerialLibrary.mSerialBrands[brand.mName].mTypes[st.mName], brand.mName);
                    import.ShowDialog(this);
                    if (import.getKeepFile())
                    {
                        if (import.getKeepCopy())
                        {
                            SerialType lib_st = SerialLibrary.mSerialBrands[brand.mName].mTypes[st.mName];
                            // A library type flagged mCyladex keeps its name and the imported one
                            // is renamed. Otherwise the library type is renamed to a back-up and
                            // the imported one takes the original name.
                            if (lib_st.mCyladex)
                            {
                                // Example: importing "TV" next to a flagged library "TV" first
                                // tries "TV User Version".
                                string name = st.mName + " User Version";
                                st.mName = name;
                                if (SerialLibrary.mSerialBrands[brand.mName].mTypes.ContainsKey(name))
                                {

                                    // When that name holds an equal type, nothing is added and the
                                    // existing entry is reused. When it holds a different type,
                                    // numbering starts at 2: "TV User Version 2", then 3 and so
                                    // on, until a free name or an equal entry is found.
                                    if (!SerialLibrary.mSerialBrands[brand.mName].mTypes[name].Equals(st))
                                    {
                                        int i = 2;
                                        st.mName = lib_st.mName + " User Version " + i;
                                        while (SerialLibrary.mSerialBrands[brand.mName].mTypes.ContainsKey(st.mName) && !SerialLibrary.mSerialBrands[brand.mName].mTypes[st.mName].Equals(st))
                                        {
                                            i++;
                                            st.mName = lib_st.mName + " User Version " + i;
                                        }
                                        // Added only when the loop stopped at a free name. If it
                                        // stopped at an equal entry, that entry is kept.
                                        if (!SerialLibrary.mSerialBrands[brand.mName].mTypes.ContainsKey(st.mName))
                                        {
                                            SerialLibrary.mSerialBrands[brand.mName].mTypes.Add(st.mName, st);
                                        }
                                    }
                                }
                                else
                                {
                                    SerialLibrary.mSerialBrands[brand.mName].mTypes.Add(st.mName, st);
                                }

                                // Every device in the project's AV interfaces that used the
                                // library type is pointed at the imported type's new name. This
                                // runs even when an equal entry was reused.
                                foreach (InputInterface input in WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values)
                                {
                                    if (input.IsAVSoftInterface())
                                    {
                                        if (input.mIRtable != null)
                                        {
                                            foreach (SerialOutput o in input.mIRtable.mOutputs)
                                            {
                                                foreach (TTSerialDevice dev in o.mDevices)
                                                {
                                                    if (dev.mBrand == brand.mName && dev.mType == lib_st.mName) dev.mType = st.mName;
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The library entry is removed under its original key, because its
                                // name and key are about to change.
                                SerialLibrary.mSerialBrands[brand.mName].mTypes.Remove(st.mName);
                                // The back-up name joins the type name and the current short date.
                                // If that name is taken, " (2)", " (3)" and so on are tried until
                                // a free one is found.
                                string name = (lib_st.mName + " Back-up " + DateTime.Now.ToShortDateString());
                                if (SerialLibrary.mSerialBrands[brand.mName].mTypes.ContainsKey(name))
                                {
                                    int j = 2;
                                    while (SerialLibrary.mSerialBrands[brand.mName].mTypes.ContainsKey(name + " (" + j + ")")) j++;
                                    name = (name + " (" + j + ")");
                                }

                                lib_st.mName = name;

                                SerialLibrary.mSerialBrands[brand.mName].mTypes.Add(name, lib_st);
                                // The imported type takes the original name, so devices that used
                                // it now use the imported type.
                                SerialLibrary.mSerialBrands[brand.mName].mTypes.Add(st.mName, st);

                            }
                        }
                        else
                        {
                            //ignore current setting in prosoft library
                            SerialLibrary.mSerialBrands[brand.mName].mTypes[st.mName] = st;
                        }
                    }
                    else
                    {
                        //keep library file => do nothing
                    }
                }
            }
        }

        /// <summary>
        /// Applies the user's choice for imported OLED icons whose names already exist in the
        /// library. With KEEP_FILE the imported icons replace the library ones. With KEEP_BOTH each
        /// imported icon gets the first free numbered name. Any other result leaves the library
        /// unchanged.
        /// </summary>
        private void File_OLED_Duplicates_Read(SortedList<string, OLEDIcon> duplicates, DoipTable doipTable)
        {
            FormReplaceOLEDIcons replaceOledForm = new FormReplaceOLEDIcons(duplicates);
            replaceOledForm.ShowDialog();
            // Each replaced icon is saved at once, with no rollback if a later save fails.
            if (replaceOledForm.mResult == FormReplaceOLEDIcons.KEEP_FILE)
            {
                foreach (string key in duplicates.Keys)
                {
                    OLEDIcon icon = duplicates[key];
                    OLEDLibrary.mOledIcons[key] = icon;
                    icon.Save();
                }
            }
            else if (replaceOledForm.mResult == FormReplaceOLEDIcons.KEEP_BOTH)
            {
                // Maps each original name to the new name given to the imported icon, so
                // references can be rewritten below.
                SortedList<string, string> changedNames = new SortedList<string, string>();
                foreach (string key in duplicates.Keys)
                {
                    int i = 1;
                    while (true)
                    {
                        // Example: for "lamp", "lamp_1" is tried first, and if "lamp_1" is taken
                        // then "lamp_2", and so on.
                        string newName = key + "_" + i;
                        if (!OLEDLibrary.mOledIcons.ContainsKey(newName))
                        {
                            changedNames.Add(key, newName);
                            OLEDIcon icon = duplicates[key];
                            icon.mName = newName;
                            OLEDLibrary.mOledIcons.Add(newName, icon);
                            icon.Save();
                            break;
                        }
                        else
                        {
                            i++;
                        }
                    }
                }

                //rename all icons in dialog screens who refer to a changed name
                foreach (InputInterface ii in WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values)
                {
                    // Only AURUS_OLED_Interface pages hold button image names, so other interfaces
                    // are skipped.
                    if (ii is AURUS_OLED_Interface)
                    {
                        if (((AURUS_OLED_Interface)ii).mOledTable != null)
                        {
                            for (int i = 0; i < ((AURUS_OLED_Interface)ii).mOledTable.mPages.Length; i++)
                            {
                                OLEDPage oledPage = ((AURUS_OLED_Interface)ii).mOledTable.mPages[i];
                                for (int j = 0; j < oledPage.mButtons.Length; j++)
                                {
                                    // Buttons without an image are skipped. A button that used an
                                    // original name now shows the imported icon under its new
                                    // name.
                                    if (oledPage.mButtons[j].mImageName != null)
                                        if (changedNames.ContainsKey(oledPage.mButtons[j].mImageName))
                                            oledPage.mButtons[j].mImageName = changedNames[oledPage.mButtons[j].mImageName];
                                }
                            }
                        }
                        else ((AURUS_OLED_Interface)ii).mOledTable = new OLEDTable();
                    }
                }
            }
        }

        /// <summary>
        /// Reader callback for GUI buttons in the first format version. It passes the skin and the
        /// table on to the pop-up size check.
        /// </summary>
        private void nbtl_GUI_Button_V1_Read(int skin, GuiButton gb, DoipTable tabel)
        {
            CheckGuiButtonPopUpSize(skin, gb, tabel);
        }

        private void nbtl_GUI_Duplicate_Image_Read(GuiButton gb, string dir, string name, bool motor, string ImageIcon)
        {
            // Records each duplicate image found while reading, with its button, in
            // mDuplicateGuiIcons.
            mDuplicateGuiIcons.AddDuplicateImage(dir, name, motor, ImageIcon, gb);
        }

        private void FormMain_Activated(object sender, EventArgs e)
        {

        }

        private void FormMain_ResizeBegin(object sender, EventArgs e)
        {
            // While the user drags the border in Timesoft mode, mResizeBusy is set so the week
            // layout can wait until the drag ends.
            if (tsbTimesoft.Checked)
            {
                mResizeBusy = true;
            }
        }

        private void FormMain_ResizeEnd(object sender, EventArgs e)
        {
            if (tsbTimesoft.Checked)
            {
                // The flag is cleared before tlpWeek_Resize is called, so the week layout is
                // recalculated once, at the final size.
                mResizeBusy = false;
                tlpWeek_Resize(null, null);
            }
            if (tsbGuisoft.Checked)
            {
                RecalculateScrollbars();
            }
        }

        /// <summary>
        /// Maximize and restore change the size without raising ResizeBegin or ResizeEnd, so the
        /// Guisoft scrollbars are also recalculated here.
        /// </summary>
        private void FormMain_SizeChanged(object sender, EventArgs e)
        {
            if (tsbGuisoft.Checked)
            {
                RecalculateScrollbars();
            }
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTechGuiInvisible();
            FormPrint frmPrint = new FormPrint(this);
            // Modal, so the main window stays blocked until printing is finished.
            frmPrint.ShowDialog();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTechGuiInvisible();
            AboutBox frmAbout = new AboutBox();
            frmAbout.ShowDialog();
        }

        private void technicalHandbookToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo sInfo = new ProcessStartInfo("https://support.example/");
            Process.Start(sInfo);
        }

        private void dataSheetsToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // The documentation viewer runs on its own STA thread with its own message loop, so it
            // stays open without blocking the main window. Being a background thread, it ends when
            // the application exits.
            Thread vThread = new Thread(new ThreadStart(() =>
            {
                // The title comes from the resource key Data_Sheets, and 1 is passed as the first
                // argument.
                ResourceManager rsmDocText = new ResourceManager("be.cyladex.resources.NBTRes.Docs", typeof(ProsoftNames).Assembly);
                FormDocumentation _formResult = new FormDocumentation(1, rsmDocText.GetString("Data_Sheets"));
                Application.Run(_formResult);
            }));
            vThread.SetApartmentState(ApartmentState.STA);
            vThread.IsBackground = true;
            vThread.Start();
        }

        private void SupportAndTroubleShootingStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo sInfo = new ProcessStartInfo("https://support.example/file20");
            Process.Start(sInfo);
        }

        private void releaseNotesToolStripMenuItem1_Click(object sender, EventArgs e)
        {

            Thread vThread = new Thread(new ThreadStart(() =>
            {
                // Same pattern as the data sheets viewer, with 4 as the first argument and a fixed
                // title.
                FormDocumentation _formResult = new FormDocumentation(4, "Release notes.pdf");
                Application.Run(_formResult);
            }));
            vThread.SetApartmentState(ApartmentState.STA);
            vThread.IsBackground = true;
            vThread.Start();
        }

        /// <summary>
        /// Shows the toolbars for the given module. It removes every toolbar from the container
        /// except tstGeneral and the module's own ones, then adds those back if they are missing.
        /// Mode strings are compared exactly, and an unknown mode changes nothing before the
        /// central unit check.
        /// </summary>
        private void SetToolBars(string mode)
        {
            // Layout is suspended so the removals and additions are applied as one layout pass at
            // ResumeLayout.
            SuspendLayout();
            if (mode.Equals("prosoft"))
            {
                // The controls to remove are copied to a list first, because removing items from
                // the collection while enumerating it would invalidate the enumeration.
                List<Control> controlsToRemove = flpModuleToolStripContainer.Controls.OfType<Control>()
                              .Where(x => x != tstGeneral && x != tstProsoft)
                              .ToList();
                foreach (Control c in controlsToRemove)
                {
                    flpModuleToolStripContainer.Controls.Remove(c);
                }
                tstProsoft.Visible = true;
                if (!flpModuleToolStripContainer.Controls.OfType<Control>().Any(x => x == tstProsoft)) flpModuleToolStripContainer.Controls.Add(tstProsoft);
            }
            else if (mode.Equals("timesoft"))
            {
                List<Control> controlsToRemove = flpModuleToolStripContainer.Controls.OfType<Control>()
                              .Where(x => x != tstGeneral && x != tstTimesoft)
                              .ToList();
                foreach (Control c in controlsToRemove)
                {
                    flpModuleToolStripContainer.Controls.Remove(c);
                }
                tstTimesoft.Visible = true;
                if (!flpModuleToolStripContainer.Controls.OfType<Control>().Any(x => x == tstTimesoft)) flpModuleToolStripContainer.Controls.Add(tstTimesoft);
            }
            else if (mode.Equals("cardsoft"))
            {
                List<Control> controlsToRemove = flpModuleToolStripContainer.Controls.OfType<Control>()
                              .Where(x => x != tstGeneral && x != tstCardSoft)
                              .ToList();
                foreach (Control c in controlsToRemove)
                {
                    flpModuleToolStripContainer.Controls.Remove(c);
                }
                tstCardSoft.Visible = true;
                if (!flpModuleToolStripContainer.Controls.OfType<Control>().Any(x => x == tstCardSoft)) flpModuleToolStripContainer.Controls.Add(tstCardSoft);
            }
            else if (mode.Equals("guisoft"))
            {
                List<Control> controlsToRemove = flpModuleToolStripContainer.Controls.OfType<Control>()
                              .Where(x => x != tstGeneral && x != tstGuisoft && x != tstGuiRaster)
                              .ToList();
                foreach (Control c in controlsToRemove)
                {
                    flpModuleToolStripContainer.Controls.Remove(c);
                }
                // Guisoft is the only mode that shows two toolbars of its own, the main strip and
                // the raster strip.
                tstGuisoft.Visible = true;
                tstGuiRaster.Visible = true;
                if (!flpModuleToolStripContainer.Controls.OfType<Control>().Any(x => x == tstGuisoft)) flpModuleToolStripContainer.Controls.Add(tstGuisoft);
                if (!flpModuleToolStripContainer.Controls.OfType<Control>().Any(x => x == tstGuiRaster)) flpModuleToolStripContainer.Controls.Add(tstGuiRaster);
            }
            else if (mode.Equals("irsoft") || mode.Equals("dalisoft"))
            {
                // irsoft and dalisoft have no toolbar of their own, so only tstGeneral remains.
                List<Control> controlsToRemove = flpModuleToolStripContainer.Controls.OfType<Control>()
                              .Where(x => x != tstGeneral)
                              .ToList();
                foreach (Control c in controlsToRemove)
                {
                    flpModuleToolStripContainer.Controls.Remove(c);
                }
            }
            else if (mode.Equals("voicesoft"))
            {
                List<Control> controlsToRemove = flpModuleToolStripContainer.Controls.OfType<Control>()
                              .Where(x => x != tstVoice && x != tstGeneral)
                              .ToList();
                foreach (Control c in controlsToRemove)
                {
                    flpModuleToolStripContainer.Controls.Remove(c);
                }

                // Unlike the other modes, tstVoice's Visible is not set here.
                if (!flpModuleToolStripContainer.Controls.OfType<Control>().Any(x => x == tstVoice)) flpModuleToolStripContainer.Controls.Add(tstVoice);
            }
            // The central unit toolbar may have been removed above, and this call adds it back
            // when it applies.
            SetCentralUnitToolStrip();
            ResumeLayout();

        }
        /// <summary>
        /// Shows the central unit toolbar only in ProSoft, TimeSoft or the default module, and only
        /// when a table exists with more than one central unit. Example: one unit removes it, two
        /// add it.
        /// </summary>
        private void SetCentralUnitToolStrip()
        {
            Modules activeModule = GetActiveModule();
            if ((activeModule == Modules.ProSoft ||
                activeModule == Modules.TimeSoft ||
                activeModule == default(Modules)) &&
                WorkspaceContext.Current.DoipTableManager != null &&
                WorkspaceContext.Current.DoipTableManager.DoipTable != null &&
                WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count > 1)
            {
                // Added only when absent, so repeated calls never create a duplicate. Removing a
                // control that is not in the collection does nothing.
                if (!flpModuleToolStripContainer.Controls.OfType<Control>().Any(x => x == tstCentralUnit)) flpModuleToolStripContainer.Controls.Add(tstCentralUnit);
            }
            else flpModuleToolStripContainer.Controls.Remove(tstCentralUnit);

        }
    }
}
