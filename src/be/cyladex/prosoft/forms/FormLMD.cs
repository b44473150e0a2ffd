/*
 * Edits one entry of the shared DoipTable: a local mood, timed mood or step function, chosen by
 * the option code 8, 9 or 118. Setup either reserves a free address and inserts a new item into
 * its table at once, or clones the stored entry so that edits stay private until OK. Ten
 * FncSelector controls edit the ten slots of the working item's mOutput and write back through
 * their Changed events. In timed mode, ten read-only boxes beside them show cumulative delays. OK
 * compacts the slots, stores the working item and marks the workspace unsaved. Cancel, or any
 * close without OK, removes a newly inserted item again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.prosoft.Classes;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Modal editor whose state lives in the working item mLMD. Controls write into mLMD as they
    /// change, and the table sees the result only in btnOK_Click, except for new items, which are
    /// inserted in MakeTempLMD.
    /// </summary>
    public class FormLMD : Form
    {
        /// <summary>
        /// True only when the dialog was opened with key -1. Only FormLMD_FormClosing clears it. It
        /// decides whether Cancel or closing must remove the inserted item.
        /// </summary>
        bool mNew = false;
        /// <summary>
        /// Address of the item in the table picked by mOption; -1 on entry is replaced by the
        /// reserved address in Initialize.
        /// </summary>
        int mKey;
        /// <summary>
        /// List whose grid is refilled after every save or discard; its FrmMain receives the
        /// unsaved flag, and it is passed to the room and function dialogs.
        /// </summary>
        FormList FrmList;
        /// <summary>
        /// For an existing item this is a clone; for a new item it is the same object that was
        /// added to the table.
        /// </summary>
        TTLocalMood mLMD;
        /// <summary>
        /// 8, 9 and 118 pick the local mood, timed mood and step function tables; the same code
        /// goes to GetNextFunctionAdress and to each selector as its parent function.
        /// </summary>
        int mOption;

        #region Resource Managers

        /// <summary>
        /// Supplies the icon captions used by FillcmbIcons.
        /// </summary>
        ResourceManager RsmName;
        /// <summary>
        /// Supplies the mode titles, the checkbox captions and the messages thrown when no address
        /// is free.
        /// </summary>
        ResourceManager RsmLM;
        /// <summary>
        /// Supplies the caption of cbxDimmable.
        /// </summary>
        ResourceManager RsmPro;

        #endregion

        #region form elements

        /// <summary>
        /// Keyed 0..9 so that entry i edits mOutput[i] and, in timed mode, pairs with mDelay[i] and
        /// txbsDelay[i].
        /// </summary>
        SortedList<int, FncSelector> functionSelectors;
        /// <summary>
        /// Same keys as functionSelectors; these boxes are shown only for option 9.
        /// </summary>
        SortedList<int, TextBox> txbsDelay;
        #endregion

        #region Initialise & Constructors

        /// <summary>
        /// Key -1 creates a new item. If no free address exists, Initialize throws and the
        /// exception leaves this constructor.
        /// </summary>
        public FormLMD(int key, FormList parent, int opt)
        {
            mKey = key;
            FrmList = parent;
            mOption = opt;
            Initialize();
        }

        /// <summary>
        /// Same as the list constructor, but for callers without a list.
        /// </summary>
        public FormLMD(int key, FormMain parent, int opt)
        {
            mKey = key;
            // Opened without a list, the dialog creates its own FormList so the refresh and save
            // flag still work.
            FrmList = new FormList(parent, 206);
            mOption = opt;
            Initialize();
        }

        /// <summary>
        /// The order is fixed: controls first, then the lookup lists, the resources, the address,
        /// the working copy, and finally the values and layout that depend on mLMD.
        /// </summary>
        void Initialize()
        {
            InitializeComponent();

            functionSelectors = new SortedList<int, FncSelector>
            {
                {0, fncSelector0},
                {1, fncSelector1},
                {2, fncSelector2},
                {3, fncSelector3},
                {4, fncSelector4},
                {5, fncSelector5},
                {6, fncSelector6},
                {7, fncSelector7},
                {8, fncSelector8},
                {9, fncSelector9}
            };
            txbsDelay = new SortedList<int, TextBox>
            {
                {0, txbDelay0},
                {1, txbDelay1},
                {2, txbDelay2},
                {3, txbDelay3},
                {4, txbDelay4},
                {5, txbDelay5},
                {6, txbDelay6},
                {7, txbDelay7},
                {8, txbDelay8},
                {9, txbDelay9}
            };
            // Enter triggers OK and Escape triggers Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            // All three managers load from the assembly that holds ProsoftNames; only the base
            // names differ.
            RsmName = new ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            RsmLM = new ResourceManager("be.cyladex.resources.Resources.LMDForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            RsmPro = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

            // A key of -1 means create. The next free address is fetched for the chosen option.
            if (mKey == -1)
            {
                mNew = true;
                // Reserves the next free address for this option; -1, tested below, means none is
                // left.
                mKey = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdress(mOption);
                // No free address left. The dialog cannot open, and the message depends on the
                // option.
                if (mKey == -1)
                {
                    if (mOption == 9) throw new Exception(RsmLM.GetString("msbText1"));
                    if (mOption == 118) throw new Exception(RsmLM.GetString("msbText3"));
                    throw new Exception(RsmLM.GetString("msbText2"));
                }
            }
            // Must run before the controls are filled, because they read mLMD.
            MakeTempLMD();
            // Shows the default name for a new item, or the stored name otherwise.
            txbName.Text = mLMD.Name;
            // Filling the combos sets SelectedIndex, whose handlers write the same Room and Icon
            // back into mLMD; that is why mLMD must already exist.
            FillcmbRooms();
            FillcmbIcons();

            // Every selector learns its parent function and slot and receives the tables before
            // its events are hooked to this form.
            for (int i = 0; i < 10; i++)
            {
                functionSelectors[i].setParentFnc(mOption);
                functionSelectors[i].setParentIndex(i);
                functionSelectors[i].setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
                functionSelectors[i].Changed += fncSelector_Changed;
                functionSelectors[i].TableChanged += fncSelector_TableChanged;
                functionSelectors[i].New_Button_Clicked += fncSelector_New_Button_Clicked;
                functionSelectors[i].Edit_Button_Clicked += fncSelector_Edit_Button_Clicked;
            }
            SetParentOpts();

            // Checked raises CheckedChanged only when it differs from false, so a stored toggle of
            // true runs cbxToggle_CheckedChanged here; mLMD and the selectors are ready by then.
            cbxToggle.Checked = mLMD.mToggle;
            cbxDimmable.Checked = mLMD.Dimmable;
            cbxDimmable.Text=RsmPro.GetString("DIMMABLE");

            if (mOption == 9)
            {
                for (int i = 0; i < 10; i++)
                {
                    // In timed mode every selector gets the item being edited.
                    functionSelectors[i].mFunction = mLMD;
                    // Gives each selector the working item and shows its delay entry.
                    functionSelectors[i].DelayVisible = true;
                }
                for (int i = 0; i < 10; i++)
                {
                    txbsDelay[i].Visible = true;
                    // Places each delay box 5 pixels to the right of its selector.
                    txbsDelay[i].Left = functionSelectors[i].Right + 5;
                }
                Text = RsmLM.GetString("TIMED_TITLE");
                cbxToggle.Text = RsmLM.GetString("Repeat");
                cbxDimmable.Visible = false;
                SetParentOpts();
                SetFunctionsSets();
                // Runs after SetFunctionsSets, because it reads each slot's Load from the
                // selectors to decide which boxes to blank.
                FillDelay();
                // In timed mode the width includes the delay column.
                grbOutput.Size = new Size(fncSelector0.Right + 10 + txbDelay0.Width + 10, fncSelector9.Bottom + 10);
                // Bounds is the outer size, so the title bar and border height (Size minus
                // ClientSize) is added to the client height.
                Bounds = new Rectangle(Left, Top, grbOutput.Right + 10, grbOutput.Bottom + 10 + (Size.Height - ClientSize.Height));
            }
            else
            {
                // Step mode swaps the title and toggle caption; option 8 keeps the designer texts
                // and the dimmable box.
                if (mOption == 118)
                {
                    Text = RsmLM.GetString("STEP_TITLE");
                    cbxToggle.Text = RsmLM.GetString("Include_OFF");
                    cbxDimmable.Visible = false;
                }
                for (int i = 0; i < 10; i++) functionSelectors[i].DelayVisible = false;
                // Without delays, the output group is only as wide as the selector column.
                grbOutput.Size = new Size(fncSelector0.Right + 10, fncSelector9.Bottom + 10);
                Bounds = new Rectangle(Left, Top, grbOutput.Right + 10, grbOutput.Bottom + 10 + (Size.Height - ClientSize.Height));

                SetParentOpts();
                SetFunctionsSets();
            }
        }

        #endregion

        #region fnc selector event handlers

        void fncSelector_Changed(object sender)
        {
            // The designer sets each selector's Tag to "0".."9", matching its key in
            // functionSelectors and its slot in mOutput.
            var index= int.Parse(((FncSelector)sender).Tag.ToString());
            // Replaces the whole slot with the selector's current set, so mOutput[3] follows the
            // selector tagged "3".
            mLMD.mOutput[index]=((FncSelector)sender).GetTTFncSet();
            // Any change of function can enable or disable a slot, so the totals are rebuilt.
            if (mOption == 9) FillDelay();
        }

        /// <summary>
        /// Layout is suspended so that reloading the ten selectors lays out once instead of ten
        /// times.
        /// </summary>
        void fncSelector_TableChanged(object sender)
        {
            SuspendLayout();
            // Another selector may have created or changed a function, so every selector reloads
            // the tables.
            for(int i=0;i<10;++i) functionSelectors[i].setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
            ResumeLayout();
        }

        void fncSelector_New_Button_Clicked(FncSelector sender)
        {
            // Passes only the function type of the sender's current set; the list is passed so the
            // handler can work with it.
            FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, FrmList, sender.GetTTFncSet().mFnc, null);
        }

        void fncSelector_Edit_Button_Clicked(FncSelector sender)
        {
            TTFncSet fncSet = sender.GetTTFncSet();
            // Passes the function, load and centrale of the sender's current set, so the edit
            // opens on the item that slot refers to.
            FunctionSelectorButtonHandler.TryHandle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, FrmList, fncSet.mFnc, fncSet.Load, fncSet.Centrale);
        }

        #endregion

        #region control events

        void btnOK_Click(object sender, EventArgs e)
        {
            // Moving focus raises txbName's Leave event, so a name still being typed is stored
            // before saving.
            btnOK.Focus();
            // Must run before the write-back so the tables receive the compacted outputs.
            CheckMood();
            switch (mOption)
            {
                case 9:
                    // Replaces the table entry with the edited copy; until this point, edits to an
                    // existing item touched only a clone.
                    WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods[mKey]=mLMD;
                    break;
                case 118:
                    WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties[mKey]=mLMD;
                    break;
                case 8:
                    WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods[mKey] = mLMD;
                    // Only option 8 keeps a dimmable group, and it is updated or deleted to match
                    // the checkbox.
                    if (mLMD.Dimmable) WorkspaceContext.Current.DoipTableManager.DoipTable.UpdateDimmableGroup(mKey);
                    else WorkspaceContext.Current.DoipTableManager.DoipTable.DeleteDimmableGroup(mKey);
                    break;
            }
            // A new item passes its key to FillDataGrid; an edited one refills without a key.
            if (mNew) FrmList.FillDataGrid(mKey);
            else FrmList.FillDataGrid();
            // Any save marks the workspace as changed.
            FrmList.FrmMain.SetSaved(false);
            // Set before Close so that FormLMD_FormClosing sees OK and keeps a new item.
            DialogResult = DialogResult.OK;
            Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
            Dispose();
        }

        /// <summary>
        /// Also runs when btnOK and btnCancel call Close.
        /// </summary>
        void FormLMD_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing without OK, also by the window's close box, removes a new item as Cancel
            // does. Under Mono, Cancel's DialogResult comes here before its Click, which then finds
            // mNew cleared.
            if (mNew && DialogResult != DialogResult.OK)
            {
                switch (mOption)
                {
                    case 9:
                        WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods.Remove(mKey);
                        break;
                    case 118:
                        WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties.Remove(mKey);
                        break;
                    case 8:
                        WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods.Remove(mKey);
                        break;
                }
                mNew = false;
                // Refills the grid so the removed row disappears.
                FrmList.FillDataGrid();
            }
        }

        void cbxToggle_CheckedChanged(object sender, EventArgs e)
        {
            // Stored in the working item and written to the table only on OK.
            mLMD.mToggle = cbxToggle.Checked;
            // The selectors get the new option first, then their sets are reloaded so they show
            // it.
            SetParentOpts();
            SetFunctionsSets();
        }

        void cbxDimmable_CheckedChanged(object sender, EventArgs e)
        {
            // Only stored here; btnOK_Click turns it into a dimmable group update or delete for
            // option 8.
            mLMD.Dimmable = cbxDimmable.Checked;
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            // A new item was added to its table in MakeTempLMD, so cancelling must remove it
            // again. Existing items were edited on a clone and need no undo.
            if (mNew)
            {
                switch (mOption)
                {
                    case 9:
                        WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods.Remove(mKey);
                        break;
                    case 118:
                        WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties.Remove(mKey);
                        break;
                    case 8:
                        WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods.Remove(mKey);
                        break;
                }
            }
            // The grid is refilled even for an existing item, where nothing in the table changed.
            FrmList.FillDataGrid();
            Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
            Dispose();
        }

        void btnNew_Click(object sender, EventArgs e)
        {
            // The free room address is read before the room dialog opens, so a room created there
            // can be found and selected afterwards.
            int tempSelected = cmbRooms.SelectedIndex, AantalVorigeRooms = cmbRooms.Items.Count, tempAdress = WorkspaceContext.Current.DoipTableManager.DoipTable.RoomFree();
            // Passes -1 where btnEdit_Click passes the selected room's address.
            FormRoom Frm = new FormRoom(FrmList, FrmList.FrmMain.ShortNames, FrmList.Rsm, FrmList.RsmPS, -1);
            Frm.ShowDialog();
            FillcmbRooms();
            // FillcmbRooms cleared the list. If no room was added, the previous selection is
            // restored.
            if (cmbRooms.Items.Count > AantalVorigeRooms)
                for (int i = 0; i < cmbRooms.Items.Count; i++)
                {
                    // Matches on the room address, not on the position: if tempAdress is 5 and
                    // sits at position 3 after the refill, position 3 is selected.
                    if (((CmbObject)cmbRooms.Items[i]).Index == tempAdress)
                    {
                        cmbRooms.SelectedIndex = i;
                        break;
                    }
                }
            else cmbRooms.SelectedIndex = tempSelected;
        }

        void btnEdit_Click(object sender, EventArgs e)
        {
            int tempSelected = cmbRooms.SelectedIndex;
            // Room 0 cannot be edited; btnEdit is also disabled whenever Room is 0 or lower.
            if (((CmbObject)cmbRooms.SelectedItem).Index != 0)
            {
                // Opens the room dialog on the selected room's address.
                FormRoom Frm = new FormRoom(FrmList, FrmList.FrmMain.ShortNames, FrmList.Rsm, FrmList.RsmPS, ((CmbObject)cmbRooms.SelectedItem).Index);
                Frm.ShowDialog();
                FillcmbRooms();
            }
            // Restores the selection that FillcmbRooms discarded.
            cmbRooms.SelectedIndex = tempSelected;
        }

        void cmbRooms_SelectedIndexChanged(object sender, EventArgs e)
        {
            // CmbObject.Index holds the room key, so Room gets the address, not the combo
            // position.
            mLMD.Room = ((CmbObject)cmbRooms.SelectedItem).Index;
            if (mLMD.Room > 0) btnEdit.Enabled = true; else btnEdit.Enabled = false;
        }

        void cmbIcons_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the icon code, for example 6 for the fourth entry.
            mLMD.Icon = ((CmbObject)cmbIcons.SelectedItem).Index;
        }

        void txbName_Leave(object sender, EventArgs e)
        {
            // A blank name is refused and the last stored name is shown again.
            if (txbName.Text.Trim().Equals("")) txbName.Text = mLMD.Name;
            else mLMD.Name = txbName.Text;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates or copies the working item for mOption; called once, after mKey is final.
        /// </summary>
        void MakeTempLMD()
        {
            switch (mOption)
            {
                case 8:
                    if (mNew)
                    {
                        // New items go into the table at once, under the key just reserved, so the
                        // address counts as used while the dialog is open.
                        mLMD = new TTLocalMood("LMD " + mKey.ToString(), (short)mKey, 8);
                        WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods.Add(mKey, mLMD);
                    }
                    else mLMD = (TTLocalMood)WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods[mKey].Clone();
                    break;
                case 9:
                    if (mNew)
                    {
                        mLMD = new TTLocalMood("TLM " + mKey.ToString(), (short)mKey, 9);
                        WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods.Add(mKey, mLMD);
                        // A new timed sequence starts with repeat off.
                        mLMD.mToggle = false;
                    }
                    else mLMD = (TTLocalMood)WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods[mKey].Clone();
                    break;
                case 118:
                    if (mNew)
                    {
                        mLMD = new TTLocalMood("STEP " + mKey.ToString(), (short)mKey, 118);
                        WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties.Add(mKey, mLMD);
                    }
                    else mLMD = (TTLocalMood)WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties[mKey].Clone();
                    break;
            }
        }

        void FillcmbRooms()
        {
            // Clearing drops the selection, so callers that keep a selection save and restore
            // SelectedIndex around this call.
            cmbRooms.Items.Clear();
            TTSortedList<int, NBTTABLE.Room> tempTable = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms;
            // A missing room table is treated as empty.
            if (tempTable == null) tempTable = new TTSortedList<int, NBTTABLE.Room>();
            for (int i = 0; i < tempTable.Count; i++)
            {
                // Rooms are listed in the table's key order; each entry pairs the key with the
                // room name.
                cmbRooms.Items.Add(new CmbObject(tempTable.Keys[i], tempTable.Values[i].Name));
            }
            // If mLMD.Room is not in the list, nothing is selected and mLMD.Room stays as it was.
            for (int i = 0; i < cmbRooms.Items.Count; i++)
            {
                if (((CmbObject)cmbRooms.Items[i]).Index == mLMD.Room)
                {
                    cmbRooms.SelectedIndex = i;
                    return;
                }
            }
        }

        void FillcmbIcons()
        {
            // Icon codes are 0, 1, 2, 6 and 7, so a combo position is not the icon code. An
            // unknown icon leaves nothing selected.
            cmbIcons.Items.Add(new CmbObject(0, RsmName.GetString("ICON_None")));
            cmbIcons.Items.Add(new CmbObject(1, RsmName.GetString("ICON_Device")));
            cmbIcons.Items.Add(new CmbObject(2, RsmName.GetString("ICON_Light")));
            cmbIcons.Items.Add(new CmbObject(6, RsmName.GetString("ICON_Motor")));
            cmbIcons.Items.Add(new CmbObject(7, RsmName.GetString("ICON_Mood")));
            // The loop does not stop at a match; the codes are distinct, so at most one entry
            // matches.
            for (int i = 0; i < cmbIcons.Items.Count; i++)
                if (((CmbObject)cmbIcons.Items[i]).Index == mLMD.Icon) cmbIcons.SelectedIndex = i;
        }

        /// <summary>
        /// Shows running totals, not single delays. Delays 30, 90 and 3600 show as "0h 0m 30s", "0h
        /// 2m 0s" and "1h 2m 0s".
        /// </summary>
        void FillDelay()
        {
            // Layout is suspended while ten boxes change text and state.
            SuspendLayout();
            int sum = 0;
            for (int i = 0; i < 10; i++)
            {
                // The running sum: delays 30, 60 and 3510 give totals 30, 90 and 3600.
                sum += mLMD.mDelay[i];
                txbsDelay[i].Text = GetTime(sum);
            }
            // Runs after the totals are built, so the delay of an unused slot still counts toward
            // later totals; only its box is blanked and disabled.
            for (int i = 0; i < 10; i++)
            {
                // Load is read from the selector, so the boxes follow what the selectors show, not
                // the stored slot.
                if (functionSelectors[i].GetTTFncSet().Load == -1)
                {
                    txbsDelay[i].Text = "";
                    txbsDelay[i].Enabled = false;
                }
                else txbsDelay[i].Enabled = true;
            }
            ResumeLayout();
        }

        /// <summary>
        /// Splits seconds into h/m/s, for example 3725 -&gt; "1h 2m 5s". Hours are not capped, so
        /// 90000 gives "25h 0m 0s".
        /// </summary>
        string GetTime(int temp)
        {
            int hours = temp / 3600;
            temp -= hours * 3600;
            int minutes = temp / 60;
            temp -= minutes * 60;
            // Parts are not zero-padded: 65 seconds gives "0h 1m 5s".
            return hours.ToString() + "h " + minutes.ToString() + "m " + temp.ToString() + "s";
        }

        void SetParentOpts()
        {
            int temp = 0;
            // The toggle box becomes option 1 for the selectors, and 0 when cleared.
            if (mLMD.mToggle) temp = 1;
            for (int i = 0; i < 10; ++i) functionSelectors[i].setParentOpt(temp);
        }

        void SetFunctionsSets()
        {
            // Pushes each stored slot into its selector, for example after the toggle changed the
            // parent option.
            for (int i = 0; i < 10; ++i) functionSelectors[i].setFncSet(mLMD.mOutput[i], -1);
        }

        /// <summary>
        /// Tidies the outputs before saving. Unused slots (Load == -1) are reset to an empty set,
        /// then every used slot slides down past empty ones so used entries sit at the front in
        /// their original order. For example, [A, -, -, B] becomes [A, B, -, -]. In timed sequences
        /// each delay moves with its output, so a step keeps its own delay.
        /// </summary>
        void CheckMood()
        {
            // After this reset, emptiness is judged by mFnc alone.
            for (int i = 0; i < 10; i++) if (mLMD.mOutput[i].Load == -1) mLMD.mOutput[i] = new TTFncSet();
            // Starts at 1, because slot 0 has no slot before it.
            int index = 1;
            while (index < 10)
            {
                // Trace for [-, -, B]: index 2 moves B to 1 and steps back to 1; index 1 moves B
                // to 0 and steps back to 0; the test fails at 0, and the scan goes on from 1.
                if ((index != 0) && (mLMD.mOutput[index].mFnc != 0) && (mLMD.mOutput[index - 1].mFnc == 0))
                {
                    mLMD.mOutput[index - 1] = mLMD.mOutput[index];
                    mLMD.mOutput[index] = new TTFncSet();
                    if (mOption == 9)
                    {
                        mLMD.mDelay[index - 1] = mLMD.mDelay[index];
                        // The vacated slot's delay becomes 0, so no delay is left behind at an
                        // empty slot.
                        mLMD.mDelay[index] = 0;
                    }
                    // Step back so the moved entry keeps sliding over further empty slots. When
                    // index drops to 0 the test fails and the scan resumes at 1.
                    index--;
                }
                else index++;
            }
        }


        #endregion

        #region Dispose & Components

        /// <summary>
        /// Releases the designer components before the base form's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Holds the designer components that Dispose releases.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GroupBox grbName;
        private GroupBox grbOutput;
        private Button btnOK;
        private Button btnCancel;
        private ComboBox cmbRooms;
        private CheckBox cbxToggle;
        private TextBox txbName;
        private ComboBox cmbIcons;
        private Button btnEdit;
        private Button btnNew;
        private Label label3;
        private Label lblIcon;
        private Label lblRoom;
        private TextBox txbDelay0;
        private TextBox txbDelay9;
        private TextBox txbDelay8;
        private TextBox txbDelay7;
        private TextBox txbDelay6;
        private TextBox txbDelay5;
        private TextBox txbDelay4;
        private TextBox txbDelay3;
        private TextBox txbDelay2;
        private TextBox txbDelay1;
        private FncSelector fncSelector9;
        private FncSelector fncSelector8;
        private FncSelector fncSelector7;
        private FncSelector fncSelector6;
        private FncSelector fncSelector5;
        private FncSelector fncSelector4;
        private FncSelector fncSelector3;
        private FncSelector fncSelector2;
        private FncSelector fncSelector1;
        private FncSelector fncSelector0;
        private CheckBox cbxDimmable;
        /// <summary>
        /// Builds the controls and applies their localized texts and positions. The Tags "0".."9"
        /// on the selectors are what fncSelector_Changed parses. The delay boxes are read-only.
        /// btnCancel returns DialogResult.Cancel. FormClosing is hooked here, so every way of
        /// closing reaches FormLMD_FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLMD));
            this.grbName = new System.Windows.Forms.GroupBox();
            this.cbxDimmable = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblIcon = new System.Windows.Forms.Label();
            this.lblRoom = new System.Windows.Forms.Label();
            this.cbxToggle = new System.Windows.Forms.CheckBox();
            this.txbName = new System.Windows.Forms.TextBox();
            this.cmbIcons = new System.Windows.Forms.ComboBox();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.cmbRooms = new System.Windows.Forms.ComboBox();
            this.grbOutput = new System.Windows.Forms.GroupBox();
            this.txbDelay9 = new System.Windows.Forms.TextBox();
            this.txbDelay8 = new System.Windows.Forms.TextBox();
            this.txbDelay7 = new System.Windows.Forms.TextBox();
            this.txbDelay6 = new System.Windows.Forms.TextBox();
            this.txbDelay5 = new System.Windows.Forms.TextBox();
            this.txbDelay4 = new System.Windows.Forms.TextBox();
            this.txbDelay3 = new System.Windows.Forms.TextBox();
            this.txbDelay2 = new System.Windows.Forms.TextBox();
            this.txbDelay1 = new System.Windows.Forms.TextBox();
            this.txbDelay0 = new System.Windows.Forms.TextBox();
            this.fncSelector9 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector8 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector7 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector6 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector5 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector4 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector3 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector2 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector1 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector0 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grbName.SuspendLayout();
            this.grbOutput.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbName
            // 
            this.grbName.Controls.Add(this.cbxDimmable);
            this.grbName.Controls.Add(this.label3);
            this.grbName.Controls.Add(this.lblIcon);
            this.grbName.Controls.Add(this.lblRoom);
            this.grbName.Controls.Add(this.cbxToggle);
            this.grbName.Controls.Add(this.txbName);
            this.grbName.Controls.Add(this.cmbIcons);
            this.grbName.Controls.Add(this.btnEdit);
            this.grbName.Controls.Add(this.btnNew);
            this.grbName.Controls.Add(this.cmbRooms);
            resources.ApplyResources(this.grbName, "grbName");
            this.grbName.Name = "grbName";
            this.grbName.TabStop = false;
            // 
            // cbxDimmable
            // 
            resources.ApplyResources(this.cbxDimmable, "cbxDimmable");
            this.cbxDimmable.Name = "cbxDimmable";
            this.cbxDimmable.CheckedChanged += new System.EventHandler(this.cbxDimmable_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblIcon
            // 
            resources.ApplyResources(this.lblIcon, "lblIcon");
            this.lblIcon.Name = "lblIcon";
            // 
            // lblRoom
            // 
            resources.ApplyResources(this.lblRoom, "lblRoom");
            this.lblRoom.Name = "lblRoom";
            // 
            // cbxToggle
            // 
            resources.ApplyResources(this.cbxToggle, "cbxToggle");
            this.cbxToggle.Name = "cbxToggle";
            this.cbxToggle.CheckedChanged += new System.EventHandler(this.cbxToggle_CheckedChanged);
            // 
            // txbName
            // 
            resources.ApplyResources(this.txbName, "txbName");
            this.txbName.Name = "txbName";
            this.txbName.Leave += new System.EventHandler(this.txbName_Leave);
            // 
            // cmbIcons
            // 
            this.cmbIcons.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIcons.FormattingEnabled = true;
            resources.ApplyResources(this.cmbIcons, "cmbIcons");
            this.cmbIcons.Name = "cmbIcons";
            this.cmbIcons.SelectedIndexChanged += new System.EventHandler(this.cmbIcons_SelectedIndexChanged);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Tag = "0";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.Tag = "0";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // cmbRooms
            // 
            this.cmbRooms.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRooms.FormattingEnabled = true;
            resources.ApplyResources(this.cmbRooms, "cmbRooms");
            this.cmbRooms.Name = "cmbRooms";
            this.cmbRooms.SelectedIndexChanged += new System.EventHandler(this.cmbRooms_SelectedIndexChanged);
            // 
            // grbOutput
            // 
            this.grbOutput.Controls.Add(this.txbDelay9);
            this.grbOutput.Controls.Add(this.txbDelay8);
            this.grbOutput.Controls.Add(this.txbDelay7);
            this.grbOutput.Controls.Add(this.txbDelay6);
            this.grbOutput.Controls.Add(this.txbDelay5);
            this.grbOutput.Controls.Add(this.txbDelay4);
            this.grbOutput.Controls.Add(this.txbDelay3);
            this.grbOutput.Controls.Add(this.txbDelay2);
            this.grbOutput.Controls.Add(this.txbDelay1);
            this.grbOutput.Controls.Add(this.txbDelay0);
            this.grbOutput.Controls.Add(this.fncSelector9);
            this.grbOutput.Controls.Add(this.fncSelector8);
            this.grbOutput.Controls.Add(this.fncSelector7);
            this.grbOutput.Controls.Add(this.fncSelector6);
            this.grbOutput.Controls.Add(this.fncSelector5);
            this.grbOutput.Controls.Add(this.fncSelector4);
            this.grbOutput.Controls.Add(this.fncSelector3);
            this.grbOutput.Controls.Add(this.fncSelector2);
            this.grbOutput.Controls.Add(this.fncSelector1);
            this.grbOutput.Controls.Add(this.fncSelector0);
            resources.ApplyResources(this.grbOutput, "grbOutput");
            this.grbOutput.Name = "grbOutput";
            this.grbOutput.TabStop = false;
            // 
            // txbDelay9
            // 
            resources.ApplyResources(this.txbDelay9, "txbDelay9");
            this.txbDelay9.Name = "txbDelay9";
            this.txbDelay9.ReadOnly = true;
            this.txbDelay9.Tag = "9";
            // 
            // txbDelay8
            // 
            resources.ApplyResources(this.txbDelay8, "txbDelay8");
            this.txbDelay8.Name = "txbDelay8";
            this.txbDelay8.ReadOnly = true;
            this.txbDelay8.Tag = "8";
            // 
            // txbDelay7
            // 
            resources.ApplyResources(this.txbDelay7, "txbDelay7");
            this.txbDelay7.Name = "txbDelay7";
            this.txbDelay7.ReadOnly = true;
            this.txbDelay7.Tag = "7";
            // 
            // txbDelay6
            // 
            resources.ApplyResources(this.txbDelay6, "txbDelay6");
            this.txbDelay6.Name = "txbDelay6";
            this.txbDelay6.ReadOnly = true;
            this.txbDelay6.Tag = "6";
            // 
            // txbDelay5
            // 
            resources.ApplyResources(this.txbDelay5, "txbDelay5");
            this.txbDelay5.Name = "txbDelay5";
            this.txbDelay5.ReadOnly = true;
            this.txbDelay5.Tag = "5";
            // 
            // txbDelay4
            // 
            resources.ApplyResources(this.txbDelay4, "txbDelay4");
            this.txbDelay4.Name = "txbDelay4";
            this.txbDelay4.ReadOnly = true;
            this.txbDelay4.Tag = "4";
            // 
            // txbDelay3
            // 
            resources.ApplyResources(this.txbDelay3, "txbDelay3");
            this.txbDelay3.Name = "txbDelay3";
            this.txbDelay3.ReadOnly = true;
            this.txbDelay3.Tag = "3";
            // 
            // txbDelay2
            // 
            resources.ApplyResources(this.txbDelay2, "txbDelay2");
            this.txbDelay2.Name = "txbDelay2";
            this.txbDelay2.ReadOnly = true;
            this.txbDelay2.Tag = "2";
            // 
            // txbDelay1
            // 
            resources.ApplyResources(this.txbDelay1, "txbDelay1");
            this.txbDelay1.Name = "txbDelay1";
            this.txbDelay1.ReadOnly = true;
            this.txbDelay1.Tag = "1";
            // 
            // txbDelay0
            // 
            resources.ApplyResources(this.txbDelay0, "txbDelay0");
            this.txbDelay0.Name = "txbDelay0";
            this.txbDelay0.ReadOnly = true;
            this.txbDelay0.Tag = "0";
            // 
            // fncSelector9
            // 
            this.fncSelector9.ColorVisible = false;
            this.fncSelector9.DelayVisible = false;
            this.fncSelector9.FadeEnabled = true;
            this.fncSelector9.LayOut = "SingleLine";
            this.fncSelector9.LevelVisible = true;
            resources.ApplyResources(this.fncSelector9, "fncSelector9");
            this.fncSelector9.Name = "fncSelector9";
            this.fncSelector9.Tag = "9";
            // 
            // fncSelector8
            // 
            this.fncSelector8.ColorVisible = false;
            this.fncSelector8.DelayVisible = false;
            this.fncSelector8.FadeEnabled = true;
            this.fncSelector8.LayOut = "SingleLine";
            this.fncSelector8.LevelVisible = true;
            resources.ApplyResources(this.fncSelector8, "fncSelector8");
            this.fncSelector8.Name = "fncSelector8";
            this.fncSelector8.Tag = "8";
            // 
            // fncSelector7
            // 
            this.fncSelector7.ColorVisible = false;
            this.fncSelector7.DelayVisible = false;
            this.fncSelector7.FadeEnabled = true;
            this.fncSelector7.LayOut = "SingleLine";
            this.fncSelector7.LevelVisible = true;
            resources.ApplyResources(this.fncSelector7, "fncSelector7");
            this.fncSelector7.Name = "fncSelector7";
            this.fncSelector7.Tag = "7";
            // 
            // fncSelector6
            // 
            this.fncSelector6.ColorVisible = false;
            this.fncSelector6.DelayVisible = false;
            this.fncSelector6.FadeEnabled = true;
            this.fncSelector6.LayOut = "SingleLine";
            this.fncSelector6.LevelVisible = true;
            resources.ApplyResources(this.fncSelector6, "fncSelector6");
            this.fncSelector6.Name = "fncSelector6";
            this.fncSelector6.Tag = "6";
            // 
            // fncSelector5
            // 
            this.fncSelector5.ColorVisible = false;
            this.fncSelector5.DelayVisible = false;
            this.fncSelector5.FadeEnabled = true;
            this.fncSelector5.LayOut = "SingleLine";
            this.fncSelector5.LevelVisible = true;
            resources.ApplyResources(this.fncSelector5, "fncSelector5");
            this.fncSelector5.Name = "fncSelector5";
            this.fncSelector5.Tag = "5";
            // 
            // fncSelector4
            // 
            this.fncSelector4.ColorVisible = false;
            this.fncSelector4.DelayVisible = false;
            this.fncSelector4.FadeEnabled = true;
            this.fncSelector4.LayOut = "SingleLine";
            this.fncSelector4.LevelVisible = true;
            resources.ApplyResources(this.fncSelector4, "fncSelector4");
            this.fncSelector4.Name = "fncSelector4";
            this.fncSelector4.Tag = "4";
            // 
            // fncSelector3
            // 
            this.fncSelector3.ColorVisible = false;
            this.fncSelector3.DelayVisible = false;
            this.fncSelector3.FadeEnabled = true;
            this.fncSelector3.LayOut = "SingleLine";
            this.fncSelector3.LevelVisible = true;
            resources.ApplyResources(this.fncSelector3, "fncSelector3");
            this.fncSelector3.Name = "fncSelector3";
            this.fncSelector3.Tag = "3";
            // 
            // fncSelector2
            // 
            this.fncSelector2.ColorVisible = false;
            this.fncSelector2.DelayVisible = false;
            this.fncSelector2.FadeEnabled = true;
            this.fncSelector2.LayOut = "SingleLine";
            this.fncSelector2.LevelVisible = true;
            resources.ApplyResources(this.fncSelector2, "fncSelector2");
            this.fncSelector2.Name = "fncSelector2";
            this.fncSelector2.Tag = "2";
            // 
            // fncSelector1
            // 
            this.fncSelector1.ColorVisible = false;
            this.fncSelector1.DelayVisible = false;
            this.fncSelector1.FadeEnabled = true;
            this.fncSelector1.LayOut = "SingleLine";
            this.fncSelector1.LevelVisible = true;
            resources.ApplyResources(this.fncSelector1, "fncSelector1");
            this.fncSelector1.Name = "fncSelector1";
            this.fncSelector1.Tag = "1";
            // 
            // fncSelector0
            // 
            this.fncSelector0.ColorVisible = false;
            this.fncSelector0.DelayVisible = false;
            this.fncSelector0.FadeEnabled = true;
            this.fncSelector0.LayOut = "SingleLine";
            this.fncSelector0.LevelVisible = true;
            resources.ApplyResources(this.fncSelector0, "fncSelector0");
            this.fncSelector0.Name = "fncSelector0";
            this.fncSelector0.Tag = "0";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormLMD
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grbOutput);
            this.Controls.Add(this.grbName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLMD";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLMD_FormClosing);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grbName.ResumeLayout(false);
            this.grbName.PerformLayout();
            this.grbOutput.ResumeLayout(false);
            this.grbOutput.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
