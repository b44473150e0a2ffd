/*
 * Edits a copy of one Servus record from the workspace's DoipTable. The record holds a room list
 * and, for each icon category (mIcon) and room (mRoom), a list of outputs. The constructor clones
 * the stored record or creates a new one, then fills the room and output lists. The category
 * buttons, room selection and forward/back buttons change mIcon or mRoom and refill the lists.
 * Checkbox, password, read-only and reorder actions are written back into the copy through
 * UpdateRooms and UpdateOutput. mCodeEvent stops that write-back while code itself rebuilds the
 * lists. OK stores the copy under mKey and Cancel discards it.
 */
using NBTTABLE;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.forms
{
    public partial class FormServus : Form
    {

        /// <summary>
        /// Zero-based room index, used as the second index into mServus.icons; it is always taken
        /// from a room item's tag minus one.
        /// </summary>
        int mRoom = 0;
        /// <summary>
        /// Key into mTabel.servussen; the edited copy is stored under it on OK.
        /// </summary>
        int mKey;
        /// <summary>
        /// Category index, used as the first index into mServus.icons; it comes from the clicked
        /// category button's Tag. The value 3 replaces the room list with three fixed entries.
        /// </summary>
        private int mIcon = 0;
        /// <summary>
        /// Set from the selected output's function tag minus one.
        /// </summary>
        private int mOutput = 0;
        /// <summary>
        /// Bit in each options value; when set, the entry shows unchecked and is hidden while
        /// "selected only" is on.
        /// </summary>
        int NOTVIS = 1;

        /// <summary>
        /// Options bit that marks password protection; it is shown as image 0, with image 1 when
        /// the bit is clear. Bit 4 (read-only) is used as a literal further down.
        /// </summary>
        int PASSWD = 2;
        /// <summary>
        /// While true, the ItemChecked handlers do not write back; Load sets it false.
        /// </summary>
        public bool mInit;
        /// <summary>
        /// Set while code repopulates or changes list items, so the ItemChecked events that follow
        /// do not overwrite the record through UpdateRooms or UpdateOutput.
        /// </summary>
        public bool mCodeEvent;
        FormList FrmList;


        /// <summary>
        /// The workspace's shared table; it is only written in btnOK_Click.
        /// </summary>
        DoipTable mTabel;
        Servus mServus;
        /// <summary>
        /// kind picks which settings tab and title are shown; titel replaces "Servus" in the
        /// caption for kinds other than 29 and 32.
        /// </summary>
        public FormServus(int key, FormList Parent, int kind, string titel)
        {
            InitializeComponent();
            mKey = key;
            FrmList = Parent;
            mTabel = WorkspaceContext.Current.DoipTableManager.DoipTable;
            // An existing record is edited through its Clone result, and the table entry is
            // replaced only on OK, so Cancel leaves it as it was.
            if (mTabel.servussen.ContainsKey(mKey))
            {
                mServus = mTabel.servussen[mKey].Clone();
                mServus.CheckServusList(false, mTabel, kind);
            }
            else
            {
                mServus = new Servus();
                mServus.CheckServusList(true, mTabel, kind);
            }

            FilllsvRooms();

            FilllsvOutput();

            // For kinds 29 and 32 the second tab shows mSettings[1..5]; each control writes
            // straight back to mSettings through its change handler.
            if (kind == 29 | kind == 32)
            {
                if (kind == 32)
                {
                    Text = Text.Replace("Servus", "Illus");
                    nudCaptureDelay.Visible = false;
                    nudCaptureDelay.Enabled = false;
                    lblCaptureDelay.Visible = false;
                    // Any nonzero stored volume becomes 100. ReadOnly blocks typing, so the value
                    // can change only through the up/down arrows, in steps of 100.
                    if (mServus.mSettings[2] != 0) mServus.mSettings[2] = 100;
                    nudRingVolume.Increment = new decimal(100);
                    nudRingVolume.ReadOnly = true;
                    nudRingVolume.BackColor = Color.White;
                    cmbTunerSound.Visible = false;
                    lblTunerSound.Visible = false;
                }

                // Stored in milliseconds, shown in seconds: 1500 becomes 1.5. Each assignment
                // fires the matching ValueChanged handler, which writes the same value back.
                nudCaptureDelay.Value = (decimal)(mServus.mSettings[1] / 1000f);
                nudRingVolume.Value = mServus.mSettings[2];
                nudMinRings.Value = mServus.mSettings[3];
                // The stored settings are one-based and the combo indices zero-based: 1 selects
                // the first item, and 0 gives -1, which means no selection.
                cmbRingTone.SelectedIndex = mServus.mSettings[4] - 1;
                cmbTunerSound.SelectedIndex = mServus.mSettings[5] - 1;
            }
            else
            {
                // Other kinds have no settings, so the tab is removed.
                tabControl1.TabPages.Remove(tabPage2);
                Text = Text.Replace("Servus", titel);
            }
        }

        private void FormServus_Load(object sender, EventArgs e)
        {
            mInit = false;
        }

        /// <summary>
        /// Rebuilds the room list, then reselects the room whose tag equals mRoom + 1, falling back
        /// to the first item.
        /// </summary>
        private void FilllsvRooms()
        {
            ListViewItem item;
            mCodeEvent = true;
            // UpdateRooms ignores both of these modes, so checkboxes are hidden because toggling
            // them would not be saved.
            if (chbSelectedOnly.Checked | mIcon == 3) // tv
                lsvRoom.CheckBoxes = false;
            else
                lsvRoom.CheckBoxes = true;
            lsvRoom.Items.Clear();
            // Fixed entries with tags 1 to 3, so selecting one sets mRoom to 0 to 2.
            if (mIcon == 3) // tv
            {
                item = new ListViewItem("TV");
                item.SubItems.Add("1");
                item.SubItems[1].Tag = 1;
                lsvRoom.Items.Add(item);
                item = new ListViewItem("RADIO");
                item.SubItems.Add("2");
                item.SubItems[1].Tag = 2;
                lsvRoom.Items.Add(item);
                item = new ListViewItem("CAMERA");
                item.SubItems.Add("3");
                item.SubItems[1].Tag = 3;
                lsvRoom.Items.Add(item);
            }

            else
            {
                // Stops at the first slot whose fnc is not positive. Example: slot 0 with load 4
                // gives an item named after mTabel.rooms[4], sort column "1" and tag 4; selecting
                // it sets mRoom to 3.
                for (int i = 0; i < 500; i++)
                {
                    if (mServus.rooms.fnc[i] > 0)
                    {
                        // An entry is listed when it is visible or when the filter is off.
                        if ((mServus.rooms.options[i] & NOTVIS) == 0 | chbSelectedOnly.Checked == false)
                        {
                            item = new ListViewItem(((TTObject)mTabel.rooms[mServus.rooms.load[i]]).Name);
                            item.SubItems.Add((i + 1).ToString());
                            item.SubItems[1].Tag = mServus.rooms.load[i];
                            if ((mServus.rooms.options[i] & NOTVIS) > 0)
                                item.Checked = false;
                            else
                                item.Checked = true;
                            if ((mServus.rooms.options[i] & PASSWD) > 0)
                                item.ImageIndex = 0;
                            else
                                item.ImageIndex = 1;
                            lsvRoom.Items.Add(item);
                        }
                    }
                    else
                        break;
                }
            }

            btnUp.Enabled = false;
            btnDown.Enabled = false;
            chbPwd.Visible = false;
            chbReadOnly.Visible = false;
            if (lsvRoom.Items.Count > 0)
            {
                for (int i = 0, loopTo1 = lsvRoom.Items.Count - 1; i <= loopTo1; i++)
                {
                    // Tags hold room numbers that are one-based, while mRoom is zero-based.
                    if (int.Parse(lsvRoom.Items[i].SubItems[1].Tag.ToString()) == mRoom + 1)
                    {
                        lsvRoom.Items[i].Selected = true;
                        break;
                    }
                }

                if (lsvRoom.SelectedItems.Count == 0)
                {
                    if (lsvRoom.Items.Count > 0)
                        lsvRoom.Items[0].Selected = true;
                }
            }
            else
                mRoom = 0;
            // Assigning a sorter re-sorts the items by the slot-number column, so the Items order
            // equals the slot order that UpdateRooms writes back.
            lsvRoom.ListViewItemSorter = new ListViewItemComparer(1);
            mCodeEvent = false;
        }

        /// <summary>
        /// Rebuilds the output list for icons[mIcon, mRoom], stopping at the first slot whose fnc
        /// is not positive. Each call resets the up/down buttons and hides the flag checkboxes.
        /// </summary>
        private void FilllsvOutput()
        {
            ListViewItem item;
            if (chbSelectedOnly.Checked)
                lsvOutput.CheckBoxes = false;
            else
                lsvOutput.CheckBoxes = true;
            lsvOutput.Items.Clear();
            for (int i = 0, loopTo = mServus.icons[mIcon, mRoom].count - 1; i <= loopTo; i++)
            {
                if (mServus.icons[mIcon, mRoom].fnc[i] > 0)
                {
                    if ((mServus.icons[mIcon, mRoom].options[i] & NOTVIS) == 0 | chbSelectedOnly.Checked == false)
                    {
                        mCodeEvent = true;
                        // mCodeEvent is held only while one item is built and added, and it is
                        // cleared again after each item.
                        item = new ListViewItem(mTabel.GetName(mServus.icons[mIcon, mRoom].fnc[i], mServus.icons[mIcon, mRoom].load[i], mServus.icons[mIcon, mRoom].mCen[i]));
                        string showcentral = "";
                        bool centralisinformation = false;
                        // Decides what follows the short function name. Function 31 shows the
                        // whole load, and 20 shows only its low byte: load 261 shows 5. Functions
                        // 1, 2, 6 and 55 show no number. Only these six functions allow the
                        // central unit name.
                        switch (mServus.icons[mIcon, mRoom].fnc[i])
                        {
                            case 31:
                                {
                                    showcentral = mServus.icons[mIcon, mRoom].load[i].ToString();
                                    centralisinformation = true;
                                    break;
                                }

                            case 20:
                                {
                                    showcentral = (mServus.icons[mIcon, mRoom].load[i] & 255).ToString();
                                    centralisinformation = true;
                                    break;
                                }

                            case 1:
                            case 2:
                            case 6:
                            case 55:
                                {
                                    centralisinformation = true;
                                    break;
                                }

                            default:
                                {
                                    showcentral = mServus.icons[mIcon, mRoom].load[i].ToString();
                                    break;
                                }
                        }

                        // The central unit name is added only when more than one central exists.
                        // Example: function 20, load 261, two centrals gives "short-name
                        // central-name 5".
                        if (WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count > 1 & centralisinformation)
                        {
                            item.SubItems.Add(FrmList.FrmMain.ShortNames.FncShort[mServus.icons[mIcon, mRoom].fnc[i]] + " " + CentralUnit.GetCentralUnitName(mServus.icons[mIcon, mRoom].mCen[i]) + " " + showcentral);
                        }
                        else
                        {
                            item.SubItems.Add(FrmList.FrmMain.ShortNames.FncShort[mServus.icons[mIcon, mRoom].fnc[i]] + " " + showcentral);
                        }

                        // UpdateOutput reads fnc and load back from these tags, the slot order
                        // from column 2, and the read-only flag (1 or 0 from options bit 4) from
                        // item.Tag.
                        item.SubItems[1].Tag = mServus.icons[mIcon, mRoom].fnc[i];
                        item.SubItems.Add((i + 1).ToString());
                        item.SubItems[2].Tag = mServus.icons[mIcon, mRoom].load[i];
                        if ((mServus.icons[mIcon, mRoom].options[i] & 4) == 0)
                            item.Tag = 0; // not ReadOnly
                        else
                            item.Tag = 1; // ReadOnly
                        if ((mServus.icons[mIcon, mRoom].options[i] & NOTVIS) > 0)
                            item.Checked = false;
                        else
                            item.Checked = true;
                        lsvOutput.Items.Add(item);
                        if ((mServus.icons[mIcon, mRoom].options[i] & PASSWD) > 0)
                        {
                            item.ImageIndex = 0;
                        }
                        else
                        {
                            item.ImageIndex = 1;
                        }
                        mCodeEvent = false;
                    }
                }
                else
                    break;
            }

            // Re-sorts by the slot-number column.
            lsvOutput.ListViewItemSorter = new ListViewItemComparer(2);
            btnUp.Enabled = false;
            btnDown.Enabled = false;
            chbPwd.Visible = false;
            chbReadOnly.Visible = false;
        }

        /// <summary>
        /// For a selected room, Up is enabled unless it is first and Down unless it is last. With
        /// no selection the buttons keep their state; the TV list and the filtered view cannot be
        /// reordered.
        /// </summary>
        private void CheckRoomUpDown()
        {
            if (mIcon == 3 || chbSelectedOnly.Checked) // tv
            {
                btnUp.Enabled = false;
                btnDown.Enabled = false;
            }
            else
            {
                if (lsvRoom.SelectedIndices.Count > 0)
                {
                    if (lsvRoom.SelectedIndices[0] > 0)
                        btnUp.Enabled = true;
                    else
                        btnUp.Enabled = false;
                    if (lsvRoom.SelectedIndices[0] < lsvRoom.Items.Count - 1)
                        btnDown.Enabled = true;
                    else
                        btnDown.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Does the same for outputs and also shows the password and read-only checkboxes for the
        /// selected item. Setting their Checked fires their handlers, which write back the flags
        /// they just read.
        /// </summary>
        private void CheckUpDown()
        {
            if (lsvOutput.SelectedIndices.Count > 0)
            {
                if (lsvOutput.SelectedIndices[0] > 0 && !chbSelectedOnly.Checked)
                    btnUp.Enabled = true;
                else
                    btnUp.Enabled = false;
                if (lsvOutput.SelectedIndices[0] < lsvOutput.Items.Count - 1 && !chbSelectedOnly.Checked)
                    btnDown.Enabled = true;
                else
                    btnDown.Enabled = false;
                if (!chbSelectedOnly.Checked)
                {
                    chbPwd.Visible = true;
                    chbReadOnly.Visible = true;
                    if (lsvOutput.SelectedItems[0].ImageIndex == 0)
                        chbPwd.Checked = true;
                    else
                        chbPwd.Checked = false;
                    if (lsvOutput.SelectedItems[0].Tag.Equals(1))
                        chbReadOnly.Checked = true;
                    else
                        chbReadOnly.Checked = false;
                }
                else
                {
                    chbPwd.Visible = false;
                    chbReadOnly.Visible = false;
                }
            }
            else
            {
                btnDown.Enabled = false;
                btnUp.Enabled = false;
                chbPwd.Visible = false;
                chbReadOnly.Visible = false;
            }
        }

        /// <summary>
        /// Writes the room list in its displayed order into slots 0 to n-1, giving each slot its
        /// load from the tag, fnc 101 and the NOTVIS bit from its checkbox. 255 - NOTVIS is 254,
        /// which clears only bit 0 of the low byte. It is skipped while filtered or on the TV list,
        /// because those lists do not hold the full room set.
        /// </summary>
        private void UpdateRooms()
        {
            if (mCodeEvent) return;
            if (chbSelectedOnly.Checked)
                return;
            if (mIcon == 3) // tv
                return;
            int i;
            for (i = 0; i < lsvRoom.Items.Count; i++)
            {
                mServus.rooms.load[i] = int.Parse(lsvRoom.Items[i].SubItems[1].Tag.ToString());
                mServus.rooms.fnc[i] = 101;
                if (lsvRoom.Items[i].Checked)
                {
                    mServus.rooms.options[i] = mServus.rooms.options[i] & (255 - NOTVIS);
                }
                else
                    mServus.rooms.options[i] = mServus.rooms.options[i] | NOTVIS;
            }
            // Clr rest
            for (int j = i; j < 50; j++)
            {
                // Slots after the last listed room get load and fnc 0, so FilllsvRooms stops
                // there; their options are left as they are.
                mServus.rooms.load[j] = 0;
                mServus.rooms.fnc[j] = 0;
            }
        }

        /// <summary>
        /// Writes the output list back in display order and rebuilds three options bits for each
        /// slot. Example: options 7, item checked, image 1, Tag 0 gives 7 &amp; 254 = 6, then 6
        /// &amp; 253 = 4, then 4 &amp; 251 = 0.
        /// </summary>
        private void UpdateOutput()
        {
            if (mCodeEvent) return;
            if (chbSelectedOnly.Checked)
                return;
            for (int i = 0, loopTo = lsvOutput.Items.Count - 1; i <= loopTo; i++)
            {
                mServus.icons[mIcon, mRoom].fnc[i] = int.Parse(lsvOutput.Items[i].SubItems[1].Tag.ToString());
                mServus.icons[mIcon, mRoom].load[i] = int.Parse(lsvOutput.Items[i].SubItems[2].Tag.ToString());
                if (lsvOutput.Items[i].Checked)
                    mServus.icons[mIcon, mRoom].options[i] = mServus.icons[mIcon, mRoom].options[i] & (255 - NOTVIS);
                else
                    mServus.icons[mIcon, mRoom].options[i] = mServus.icons[mIcon, mRoom].options[i] | NOTVIS;
                if (lsvOutput.Items[i].ImageIndex != 0)
                    mServus.icons[mIcon, mRoom].options[i] = mServus.icons[mIcon, mRoom].options[i] & (255 - PASSWD);
                else
                    mServus.icons[mIcon, mRoom].options[i] = mServus.icons[mIcon, mRoom].options[i] | PASSWD;
                if (lsvOutput.Items[i].Tag.Equals(0))
                    mServus.icons[mIcon, mRoom].options[i] = mServus.icons[mIcon, mRoom].options[i] & 251;
                else
                    mServus.icons[mIcon, mRoom].options[i] = mServus.icons[mIcon, mRoom].options[i] | 4;
            }
        }

        /// <summary>
        /// Stores the edited copy, replacing the existing entry or adding a new one.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (mTabel.servussen.ContainsKey(mKey))
                mTabel.servussen[mKey] = mServus;
            else
                mTabel.servussen.Add(mKey, mServus);
            Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
            Dispose();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
            Dispose();
        }

        /// <summary>
        /// The button's Tag ("0" to "7") selects the category. Both lists are rebuilt for it, with
        /// mCodeEvent held so rebuilding writes nothing back.
        /// </summary>
        private void btnOutp_Click(object sender, EventArgs e)
        {
            mIcon = int.Parse(((Button)sender).Tag.ToString());
            lsvRoom.Visible = false;
            mCodeEvent = true;
            FilllsvRooms();
            FilllsvOutput();
            mCodeEvent = false;
        }

        /// <summary>
        /// The visibility of the room list decides whether Up and Down move rooms or outputs, so
        /// this toggle switches their target. Hiding the list also resets the buttons.
        /// </summary>
        private void btnRoom_Click(object sender, EventArgs e)
        {
            if (lsvRoom.Visible)
                lsvRoom.Visible = false;
            else
            {
                lsvRoom.Visible = true;
                CheckRoomUpDown();
            }

            btnUp.Enabled = false;
            btnDown.Enabled = false;
            chbPwd.Visible = false;
            chbReadOnly.Visible = false;
        }

        /// <summary>
        /// Switches to the selected room, shows its name on btnRoom and reloads its outputs.
        /// </summary>
        private void lsvRoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            for (int i = 0, loopTo = lsvRoom.Items.Count - 1; i <= loopTo; i++)
            {
                if (lsvRoom.Items[i].Selected)
                {
                    mRoom = int.Parse(lsvRoom.Items[i].SubItems[1].Tag.ToString()) - 1;
                    btnRoom.Text = lsvRoom.Items[i].Text;
                    FilllsvOutput();
                    CheckRoomUpDown();
                    break;
                }
            }
        }

        private void lsvOutput_SelectedIndexChanged(object sender, EventArgs e)
        {
            for (int i = 0, loopTo = lsvOutput.Items.Count - 1; i <= loopTo; i++)
            {
                if (lsvOutput.Items[i].Selected)
                    mOutput = int.Parse(lsvOutput.Items[i].SubItems[1].Tag.ToString()) - 1;
            }

            CheckUpDown();
        }

        /// <summary>
        /// Entering the output list hides the room list so Up and Down act on outputs, and it
        /// refreshes the flag checkboxes for the current selection.
        /// </summary>
        private void lsvOutput_Enter(object sender, EventArgs e)
        {
            lsvRoom.Visible = false;
            if (lsvOutput.SelectedIndices.Count > 0)
                lsvOutput_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Requires a selected room. It moves the selection to the next room and wraps from the
        /// last to the first: with 3 rooms, index 2 goes to 0.
        /// </summary>
        private void btnForward_Click(object sender, EventArgs e)
        {
            int i = lsvRoom.SelectedIndices[0];
            // The old index is removed first so only one room ends up selected.
            lsvRoom.SelectedIndices.Remove(i);
            if (i == lsvRoom.Items.Count - 1)
                lsvRoom.SelectedIndices.Add(0);
            else
                lsvRoom.SelectedIndices.Add(i + 1);
            if (lsvRoom.SelectedIndices.Count > 0)
                mRoom = int.Parse(lsvRoom.SelectedItems[0].SubItems[1].Tag.ToString()) - 1;
            mCodeEvent = true;
            FilllsvOutput();
            mCodeEvent = false;
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            int i = lsvRoom.SelectedIndices[0];
            lsvRoom.SelectedIndices.Remove(i);
            if (i == 0)
                lsvRoom.SelectedIndices.Add(lsvRoom.Items.Count - 1);
            else
                lsvRoom.SelectedIndices.Add(i - 1);
            if (lsvRoom.SelectedIndices.Count > 0)
                mRoom = int.Parse(lsvRoom.SelectedItems[0].SubItems[1].Tag.ToString()) - 1;
            mCodeEvent = true;
            FilllsvOutput();
            mCodeEvent = false;
        }

        /// <summary>
        /// Swaps slot numbers in the sort column with the item above and re-sorts. Example: the
        /// selected item showing "3" gets "2", its upper neighbour gets "3", and sorting moves the
        /// selected item up one row. Only the texts change; the tags stay with their items. The
        /// matching Update call then saves the new order.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            int i;
            if (lsvRoom.Visible)
            {
                i = int.Parse(lsvRoom.SelectedItems[0].SubItems[1].Text);
                lsvRoom.Items[lsvRoom.SelectedIndices[0]].SubItems[1].Text = (i - 1).ToString();
                lsvRoom.Items[lsvRoom.SelectedIndices[0] - 1].SubItems[1].Text = i.ToString();
                lsvRoom.ListViewItemSorter = new ListViewItemComparer(1);
                lsvRoom.Items[i - 1].EnsureVisible();
                lsvRoom.Focus();
                CheckRoomUpDown();
                UpdateRooms();
            }
            else
            {
                i = int.Parse(lsvOutput.SelectedItems[0].SubItems[2].Text);
                lsvOutput.Items[lsvOutput.SelectedIndices[0]].SubItems[2].Text = (i - 1).ToString();
                lsvOutput.Items[lsvOutput.SelectedIndices[0] - 1].SubItems[2].Text = i.ToString();
                lsvOutput.ListViewItemSorter = new ListViewItemComparer(2);
                lsvOutput.Items[i - 1].EnsureVisible();
                lsvOutput.Focus();
                CheckUpDown();
                UpdateOutput();
            }
        }

        /// <summary>
        /// Mirrors btnUp_Click: the selected item's slot number goes up by one and the item below
        /// takes the old number, so the item moves down after sorting.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            int i;
            if (lsvRoom.Visible)
            {
                i = int.Parse(lsvRoom.SelectedItems[0].SubItems[1].Text);
                lsvRoom.Items[lsvRoom.SelectedIndices[0]].SubItems[1].Text = (i + 1).ToString();
                lsvRoom.Items[lsvRoom.SelectedIndices[0] + 1].SubItems[1].Text = i.ToString();
                lsvRoom.ListViewItemSorter = new ListViewItemComparer(1);
                lsvRoom.Items[i].EnsureVisible();
                lsvRoom.Focus();
                CheckRoomUpDown();
                UpdateRooms();
            }
            else
            {
                i = int.Parse(lsvOutput.SelectedItems[0].SubItems[2].Text);
                lsvOutput.Items[lsvOutput.SelectedIndices[0]].SubItems[2].Text = (i + 1).ToString();
                lsvOutput.Items[lsvOutput.SelectedIndices[0] + 1].SubItems[2].Text = i.ToString();
                lsvOutput.ListViewItemSorter = new ListViewItemComparer(2);
                lsvOutput.Items[i].EnsureVisible();
                lsvOutput.Focus();
                CheckUpDown();
                UpdateOutput();
            }
        }

        /// <summary>
        /// Re-checking a room is refused when getVisibleRoomCount already reports 50 or more. The
        /// checkbox is reset under mCodeEvent so the reset is not saved, and a message from the
        /// resource strings is shown.
        /// </summary>
        private void lsvRoom_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (mInit || mCodeEvent) return;
            if (e.Item.Checked)
            {
                if (mServus.getVisibleRoomCount() >= 50)
                {
                    mCodeEvent = true;
                    e.Item.Checked = false;
                    mCodeEvent = false;
                    MessageBox.Show(FrmList.FrmMain.RsmText.GetString("msbText45"), "CYLADEX " + FrmList.FrmMain.RsmPro.GetString("Domotic_System"));
                    return;
                }
            }

            UpdateRooms();
        }

        /// <summary>
        /// Every checkbox change on outputs is saved unless mInit is set; UpdateOutput itself skips
        /// the save while mCodeEvent is set.
        /// </summary>
        private void lsvOutput_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (!mInit)
                UpdateOutput();
        }

        /// <summary>
        /// Requires a selected output. The image index stores the password flag, and UpdateOutput
        /// reads it back into options bit 2.
        /// </summary>
        private void chbPwd_CheckedChanged(object sender, EventArgs e)
        {
            if (chbPwd.Checked)
            {
                lsvOutput.Items[lsvOutput.SelectedIndices[0]].ImageIndex = 0;
            }
            else
            {
                lsvOutput.Items[lsvOutput.SelectedIndices[0]].ImageIndex = 1;
            }

            UpdateOutput();
        }

        /// <summary>
        /// The item Tag stores the read-only flag, and UpdateOutput turns it into options bit 4.
        /// </summary>
        private void chbReadOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (chbReadOnly.Checked)
                lsvOutput.SelectedItems[0].Tag = 1;
            else
                lsvOutput.SelectedItems[0].Tag = 0;
            UpdateOutput();
        }

        /// <summary>
        /// Switching the filter rebuilds both lists under mCodeEvent so the rebuild itself saves
        /// nothing.
        /// </summary>
        private void chbSelectedOnly_CheckedChanged(object sender, EventArgs e)
        {
            mCodeEvent = true;
            FilllsvRooms();
            FilllsvOutput();
            mCodeEvent = false;
        }

        /// <summary>
        /// Seconds back to milliseconds: 1.25 becomes 1250.
        /// </summary>
        private void nudCaptureDelay_ValueChanged(object sender, EventArgs e)
        {
            mServus.mSettings[1] = (int)(nudCaptureDelay.Value * 1000);
        }

        private void nudRingVolume_ValueChanged(object sender, EventArgs e)
        {
            mServus.mSettings[2] = (int)nudRingVolume.Value;
        }

        private void nudMinRings_ValueChanged(object sender, EventArgs e)
        {
            mServus.mSettings[3] = (int)nudMinRings.Value;
        }

        /// <summary>
        /// Zero-based index back to the one-based setting; no selection (-1) stores 0.
        /// </summary>
        private void cmbRingTone_SelectedIndexChanged(object sender, EventArgs e)
        {
            mServus.mSettings[4] = cmbRingTone.SelectedIndex + 1;
        }

        private void cmbTunerSound_SelectedIndexChanged(object sender, EventArgs e)
        {
            mServus.mSettings[5] = cmbTunerSound.SelectedIndex + 1;
        }

        /// <summary>
        /// Sorts list items by the number in one column, padding values below 10 to two digits
        /// before a string compare. Example: "3" and "12" become "03" and "12", so 3 sorts first,
        /// whereas a plain string compare would put "12" before "3".
        /// </summary>
        private class ListViewItemComparer : IComparer
        {
            private int col;
            /// <summary>
            /// Without an argument the comparer uses the first column.
            /// </summary>
            public ListViewItemComparer()
            {
                col = 0;
            }

            public ListViewItemComparer(int column)
            {
                col = column;
            }

            public int Compare(object x, object y)
            {
                string s1 = ((ListViewItem)x).SubItems[col].Text;
                string s2 = ((ListViewItem)y).SubItems[col].Text;
                int i1 = Convert.ToInt32(s1);
                int i2 = Convert.ToInt32(s2);
                if (i1 < 10)
                    s1 = "0" + i1;
                if (i2 < 10)
                    s2 = "0" + i2;
                return string.Compare(s1, s2);
            }
        }
    }
}
