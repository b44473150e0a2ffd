/*
 * Part of the main form that exports the selected GUI after a license check, sizes the popup area
 * of GUI buttons from per-skin tables, and drives the clock editor: a tree of clocks grouped by
 * repeat kind and seven day panels for one week. Clock data comes from the workspace's DoipTable,
 * filtered to the active central unit and to mViewMode (1 thermostat clocks of mSensor, 2
 * non-thermostat clocks, otherwise all). SelectedClock is the shared selection: setting it updates
 * every day panel, the tree and the edit and delete commands. Adding or editing a clock opens
 * FormClock, then UpdateAll rebuilds the tree before the day panels and the workspace is marked
 * unsaved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Diagnostics;
using System.Reactive.Linq;

using Microsoft.Win32;
using be.cyladex.guitable;
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.prosoft.forms.gui;
using be.cyladex.prosoft.Interfaces;
using be.cyladex.prosoft.usercontrols;

namespace be.cyladex.prosoft.forms
{
    public partial class FormMain : Form, INotifyPropertyChanged
    {

        #region Event Listeners
        /* =====================================
         * 	           Event Listeners         *
         * =====================================
         */

        private void createGUIFilesforActiveGUIToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An IOException from the export shows an error box; the finally block restores the
            // default cursor on every path, including the early returns taken when the user
            // declines to export.
            try
            {
                Cursor = Cursors.WaitCursor;

                // The GUI is picked by the Index carried in the toolbar combo's selected
                // CmbObject, used as a key into the table's guis collection.
                DoipGuiTable gui = WorkspaceContext.Current.DoipTableManager.DoipTable.guis[(ListGuitoolStripComboBox.SelectedItem as CmbObject).Index];

                // Starts as unlicensed and only turns false when a license of the matching type is
                // tied to a central unit present in the table.
                bool noLicense = true;
                string tdsType = "";
                // Maps the GUI's TDS number onto the license type name compared below; each of the
                // four listed values becomes "TDS" followed by the same number.
                if (gui.TDS == 15100)
                    tdsType = "TDS15100";
                else if (gui.TDS == 15101)
                    tdsType = "TDS15101";
                else if (gui.TDS == 15105)
                    tdsType = "TDS15105";
                else if (gui.TDS == 15111)
                    tdsType = "TDS15111";

                // The outer loop over licenses stops at the first license of this type whose
                // central serial matches a central unit in the table; the inner break alone would
                // only end the central loop.
                foreach (TTLicense license in WorkspaceContext.Current.DoipTableManager.DoipTable.licenties)
                {
                    if (license.getType().Equals(tdsType))
                    {
                        foreach (CentralUnit centrale in WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values)
                        {
                            if (centrale.SerialNumber.Equals(license.getCentraleSn()))
                            {
                                noLicense = false;
                                break;
                            }
                        }
                        if (!noLicense)
                            break;
                    }
                }

                // For TDS15101 one matched license is not always enough: the matched 15101
                // licenses are compared with the number of 15101 GUIs in the whole table.
                if (!noLicense && tdsType.Equals("TDS15101"))
                {
                    // Counts, per 15101 license, every central unit whose serial equals the
                    // license's serial, so two licenses for the same central count twice.
                    int licensedCount = 0;
                    foreach (TTLicense license in WorkspaceContext.Current.DoipTableManager.DoipTable.licenties)
                    {
                        if (license.getType().Equals("TDS15101"))
                        {
                            string serial = license.getCentraleSn();
                            for (int i = 0; i < WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count; i++)
                            {
                                if (WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[i].SerialNumber.Equals(serial))
                                    licensedCount++;
                            }
                        }
                    }

                    int guiCount = 0;
                    foreach (DoipGuiTable otherGui in WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Values)
                    {
                        if (otherGui.TDS == 15101)
                            guiCount++;
                    }

                    // A single 15101 GUI is accepted once one license matched; with several, each
                    // needs a license. Example: 3 GUIs with TDS 15101 and 2 matched licenses give
                    // 3 > 2, so the export is treated as unlicensed.
                    if (guiCount > 1 && guiCount > licensedCount)
                        noLicense = true;
                }

                if (noLicense)
                {
                    // Without a license the user may still export in test mode; answering No, or
                    // leaving FormTestLic without mOk set, ends the handler before anything is
                    // written.
                    if (MessageBox.Show("No Lisence codes are added for this GUI, do you want to export for TEST purposes?", "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        FormTestLic frmTestLic = new FormTestLic();
                        frmTestLic.ShowDialog();
                        if (!frmTestLic.mOk)
                            return;
                    }
                    else
                        return;
                }

                FolderBrowserDialog fb = new FolderBrowserDialog();
                // Presetting the dialog is best effort: an empty stored GUI path falls back to the
                // folder of the current project file, and any exception here is ignored so the
                // dialog still opens.
                try
                {
                    if (!gui.mPath.Equals(""))
                        fb.SelectedPath = gui.mPath;
                    else
                        fb.SelectedPath = new FileInfo(mFilename).DirectoryName;
                    fb.Description = RsmText.GetString("SELECT_DIR");
                }
                catch (Exception)
                {
                }

                if (fb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The chosen folder is kept on the GUI so the next export starts there.
                    gui.mPath = fb.SelectedPath;
                    IniWriter dw = ((IProsoftWorkspaceContext)WorkspaceContext.Current).DoipWriter;
                    // Writes the GUI files through the workspace's DoipWriter, handing it the
                    // current table manager and icon repository.
                    dw.WriteGui(gui, 2, WorkspaceContext.Current.DoipTableManager, WorkspaceContext.Current.IconConfigurationRepository);
                    // The wait cursor is dropped before the question box so the user is not shown
                    // it while answering.
                    Cursor = Cursors.Default;
                    // Offers to open the export folder, shown as the selected path with trailing
                    // backslashes trimmed plus the GUI name.
                    if (MessageBox.Show(string.Format(RsmText.GetString("msbText21"), fb.SelectedPath.Trim('\\') + "\\" + gui.GetName()) + " \n " + RsmText.GetString("msbText22"), "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        try
                        {
                            string path = fb.SelectedPath.TrimEnd('\\');
                            // A failure to start explorer is ignored; the export has already been
                            // written at this point.
                            System.Diagnostics.Process.Start("explorer", path + "\\" + gui.GetName());
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (IOException)
            {
                MessageBox.Show(RsmText.GetString("msbText16"), "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        //function that adds event listeners to a certain button
        public void addEventListeners(GuiButton gi)
        {
            // Each handler is detached before being attached, so calling this more than once for
            // the same button leaves one subscription per event; removing a handler that was never
            // added does nothing.
            gi.MouseHover -= IconButton_MouseHover;
            gi.GiveFeedback -= new GiveFeedbackEventHandler(IconButton_GiveFeedback);
            gi.MouseDown -= new MouseEventHandler(IconButton_MouseDown);
            gi.MouseLeave -= new EventHandler(IconButton_MouseLeave);
            gi.MouseEnter -= new EventHandler(IconButton_MouseEnter);

            gi.MouseHover += new EventHandler(IconButton_MouseHover);
            gi.MouseLeave += new EventHandler(IconButton_MouseLeave);
            gi.MouseEnter += new EventHandler(IconButton_MouseEnter);
            gi.GiveFeedback += new GiveFeedbackEventHandler(IconButton_GiveFeedback);

            gi.MouseDown += new MouseEventHandler(IconButton_MouseDown);
        }


        /// <summary>
        /// Takes the skin from the active GUI.
        /// </summary>
        internal void CheckGuiButtonPopUpSize(GuiButton gi)
        {
            CheckGuiButtonPopUpSize(GetActiveGui().mSkin, gi);
        }

        /// <summary>
        /// Takes the table from the current workspace.
        /// </summary>
        internal void CheckGuiButtonPopUpSize(int skin, GuiButton gi)
        {
            CheckGuiButtonPopUpSize(skin, gi, WorkspaceContext.Current.DoipTableManager.DoipTable);
        }

        internal void CheckGuiButtonPopUpSize(int skin, GuiButton gi, DoipTable table)
        {
            //zorg voor de goede maat van deze knop

            try
            {
                // Buttons with function 216 are skipped unless their Act is 218; every other
                // function goes on to the size lookup.
                if (gi.mFncSet.mFnc != 216 || gi.mFncSet.Act == 218)
                {
                    SortedList<int, System.Drawing.Size> popSizes = new SortedList<int, Size>();
                    int fnc = gi.mFncSet.mFnc;

                    // Functions 216 and 218 only get a size when Load is zero, and then both use
                    // the 218 entry.
                    if (fnc == 216 || fnc == 218)
                    {
                        if (gi.mFncSet.Load != 0) return;
                        fnc = 218;
                    }

                    // Size tables per skin, keyed by function number; a skin other than 1 or 2
                    // leaves the list empty, and skin 1 has no 19 entry, so such buttons keep
                    // their current size.
                    switch (skin)
                    {
                        case 1:
                            popSizes.Add(20, new Size(186, 186));
                            popSizes.Add(65, new Size(186, 45));
                            popSizes.Add(31, new Size(233, 471));
                            popSizes.Add(2, new Size(99, 289));
                            popSizes.Add(217, new Size(301, 289));
                            popSizes.Add(218, new Size(320, 334));
                            popSizes.Add(13, new Size(99, 289));
                            popSizes.Add(8, new Size(99, 289));
                            popSizes.Add(103, new Size(186, 94));
                            popSizes.Add(6, new Size(186, 45));
                            break;
                        case 2:
                            popSizes.Add(20, new System.Drawing.Size(250, 134));
                            popSizes.Add(65, new System.Drawing.Size(250, 42));
                            popSizes.Add(31, new System.Drawing.Size(250, 394));
                            popSizes.Add(2, new System.Drawing.Size(250, 74));
                            popSizes.Add(217, new System.Drawing.Size(250, 289));
                            popSizes.Add(218, new System.Drawing.Size(330, 314));
                            popSizes.Add(19, new System.Drawing.Size(250, 74));
                            popSizes.Add(13, new System.Drawing.Size(250, 74));
                            popSizes.Add(8, new System.Drawing.Size(250, 74));
                            popSizes.Add(103, new System.Drawing.Size(250, 74));
                            popSizes.Add(6, new System.Drawing.Size(250, 42));
                            break;
                    }

                    // Sensor and motor functions choose between two entries from the device's
                    // state; a missing key throws KeyNotFoundException, which the catch below
                    // swallows, leaving the button's display rectangle unchanged.
                    if (fnc == 20)
                        SetPopupSizeForSensor(gi, table, popSizes);
                    else if (fnc == 103 || fnc == 6)
                        SetPopupSizeForMotor(gi, table, popSizes);
                    else
                        SetPopupSize(gi, fnc, popSizes);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the table size for the given function into the button's display rectangle; a key
        /// absent from popSizes throws.
        /// </summary>
        private void SetPopupSize(GuiButton gi, int fnc, SortedList<int, Size> popSizes)
        {
            gi.SetDisplayRectWidth(popSizes[fnc].Width);
            gi.SetDisplayRectHeight(popSizes[fnc].Height);
        }

        private void SetPopupSizeForMotor(GuiButton gi, DoipTable table, SortedList<int, Size> popSizes)
        {
            // The button's TT address is resolved to a screen device cast to a motor; direction
            // enabled selects the 103 entry, otherwise the 6 entry. Example: on skin 1 that is
            // 186x94 or 186x45.
            TTMotorBase mot = (TTMotorBase)table.GetScreenDevice(gi.mFncSet.GetTTAdres());
            if (mot.IsDirectionEnabled())
                SetPopupSize(gi, 103, popSizes);
            else
                SetPopupSize(gi, 6, popSizes);
        }

        private void SetPopupSizeForSensor(GuiButton gi, DoipTable table, SortedList<int, Size> popSizes)
        {
            // Load holds the sensor key. A known sensor that is not controlled uses the 65 entry;
            // a controlled or unknown sensor falls back to the 20 entry. Example: on skin 2 that
            // is 250x42 or 250x134.
            if (table.Sensors.ContainsKey((int)gi.mFncSet.Load))
            {
                TTSensor sensor = table.Sensors[(int)gi.mFncSet.Load];
                if (sensor.IsControlled() == false)
                {
                    SetPopupSize(gi, 65, popSizes);
                    return;
                }
            }

            SetPopupSize(gi, 20, popSizes);
        }
        #endregion

        #region Clocks
        /* =====================================
         *              Clocks
         * =====================================
         */


        private int SelectedClock
        {
            get { return mSelectedClock; }
            set
            {
                // The new value is pushed to every day panel first, then mirrored in the tree and
                // the command state; -1 means no clock is selected.
                mSelectedClock = value;
                foreach (TIMESOFT_Day_Panel tdp in mDayPanels)
                {
                    tdp.SetSelectedClock(mSelectedClock);
                }

                // Finds the tree node whose Tag holds this clock key and makes it the tree's
                // selection; a key with no node leaves the previous tree selection in place.
                for (int i = 0; i < trvClocks.Nodes.Count; i++)
                {
                    for (int j = 0; j < trvClocks.Nodes[i].Nodes.Count; j++)
                        if (Convert.ToInt32(trvClocks.Nodes[i].Nodes[j].Tag.ToString()) == value)
                        {
                            trvClocks.SelectedNode = trvClocks.Nodes[i].Nodes[j];
                            break;
                        }
                }
                // With no clock selected, edit and delete are disabled in both toolbar and menu
                // and the tree selection is cleared; otherwise they are enabled and the tree gets
                // focus.
                if (mSelectedClock == -1)
                {
                    EditClockToolStripButton.Enabled = false;
                    editClockToolStripMenuItem.Enabled = false;

                    DeleteClockToolStripButton.Enabled = false;
                    deleteClockToolStripMenuItem.Enabled = false;

                    trvClocks.SelectedNode = null;
                }
                else
                {
                    EditClockToolStripButton.Enabled = true;
                    editClockToolStripMenuItem.Enabled = true;

                    DeleteClockToolStripButton.Enabled = true;
                    deleteClockToolStripMenuItem.Enabled = true;

                    trvClocks.Focus();
                }
            }
        }

        private bool MovingClock
        {
            get { return mMovingClock; }
            set
            {
                // Each day panel is told whether the selected clock is being moved.
                mMovingClock = value;
                foreach (TIMESOFT_Day_Panel tdp in mDayPanels)
                {
                    tdp.SetSelectedClockMoving(mMovingClock);
                }
            }
        }


        /// <summary>
        /// dialoog openen voor nieuwe clock wordt toegevoegd
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="lijst"></param>
        private void newClock(object sender, int lijst)
        {
            // Starting from the toolbar button discards any point stored earlier, so the dialog
            // opens without a preset date.
            if (sender is ToolStripButton)
                mNewClockPoint = null;
            try
            {
                // In thermostat view a sensor must be chosen; without one no dialog is shown.
                if (mViewMode == 1)
                {
                    if (mSensor == null)
                    {
                        return;
                    }
                }

                FormClock frm = null;
                if (mNewClockPoint.HasValue)
                {
                    // The stored point gives both day and time: its Y picks the day row, added to
                    // the Monday of the shown week, and CalculateDateTimeFromPoint turns the point
                    // into a time on that day.
                    Point np = mNewClockPoint.Value;
                    DateTime start = GetStartOfWeek();
                    DateTime clockDate = CalculateDateTimeFromPoint(np, start.AddDays(GetHoveredDay(mNewClockPoint.Value.Y)));
                    if (mViewMode == 1)
                    {
                        // Key -1 asks FormClock for a new clock in list lijst; in thermostat view
                        // it is bound to the chosen sensor's address and the function cannot be
                        // changed in the dialog.
                        frm = new FormClock(-1, lijst, this, clockDate, mSensor.mAdres);
                        frm.DisableFunctionSelection();
                    }
                    else
                        frm = new FormClock(-1, lijst, this, clockDate);
                }
                else
                {
                    if (mViewMode == 1)
                    {
                        frm = new FormClock(-1, lijst, this, mSensor.mAdres);
                        frm.DisableFunctionSelection();
                    }
                    else
                        frm = new FormClock(-1, lijst, this);
                }
                // The tree and panels are rebuilt and the workspace marked unsaved after the
                // dialog closes, whatever the dialog result.
                frm.ShowDialog();
                UpdateAll();
                Saved = false;
            }
            catch (Exception ex)
            {
                // Any exception is reported in a message box instead of propagating.
                TTMessageBox.Show(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void EditClock(int key)
        {
            try
            {
                // Unknown keys are ignored. In thermostat view the dialog also receives the TT
                // address of the clock's output.
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.clocks.ContainsKey(key))
                {
                    FormClock frm;
                    if (mViewMode == 1)
                        frm = new FormClock(key, WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[key].ClockList, this, WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[key].mOutput.GetTTAdres());
                    else
                        frm = new FormClock(key, WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[key].ClockList, this);
                    // As with a new clock, everything is rebuilt and marked unsaved after the
                    // dialog, even if nothing changed.
                    frm.ShowDialog();
                    UpdateAll();
                    Saved = false;
                }
            }
            catch (NullReferenceException)
            {
            }
        }

        private void FillDayPanels()
        {
            // Skipped while mInitTimeSoft is set.
            if (mInitTimeSoft) return;
            SortedList<int, TTClockLine> clocks = GetClocksForCurrentView();

            // Thermostat view draws thermostat clocks; other views draw the listed clocks filtered
            // by the ShowTabel visibility array. Each panel is rebuilt and then given the current
            // selection again.
            if (mViewMode == 1)
            {
                foreach (TIMESOFT_Day_Panel dp in mDayPanels)
                {
                    dp.CreateThermostatClocks(clocks);
                    dp.SetSelectedClock(mSelectedClock);
                }
            }
            else
            {
                foreach (TIMESOFT_Day_Panel dp in mDayPanels)
                {
                    dp.CreateClocks(clocks, ShowTabel);
                    dp.SetSelectedClock(mSelectedClock);
                }
            }

        }

        private SortedList<int, TTClockLine> GetClocksForCurrentView()
        {
            // Returns a new list keyed by the table's own clock keys; every view only keeps clocks
            // whose Centrale equals the active central's number.
            SortedList<int, TTClockLine> list = new SortedList<int, TTClockLine>();
            if (mViewMode == 1)
            {
                // View 1 keeps thermostat clocks for the chosen sensor and yields an empty list
                // when no sensor is chosen.
                if (mSensor != null)
                {
                    foreach (KeyValuePair<int, TTClockLine> kvp in WorkspaceContext.Current.DoipTableManager.DoipTable.clocks)
                    {
                        if (kvp.Value.Centrale == ActiveCentrale.Nr)
                            if (kvp.Value.IsThermoStatForSensor(mSensor.mAdres))
                                list.Add(kvp.Key, kvp.Value);
                    }
                }
            }
            else if (mViewMode == 2)
            {
                // View 2 keeps the clocks that are not thermostat clocks.
                foreach (KeyValuePair<int, TTClockLine> kvp in WorkspaceContext.Current.DoipTableManager.DoipTable.clocks)
                    if (kvp.Value.Centrale == ActiveCentrale.Nr)
                        if (kvp.Value.IsThermoStatClock(WorkspaceContext.Current.DoipTableManager.DoipTable) == false)
                            list.Add(kvp.Key, kvp.Value);
            }
            else
            {
                // Any other view keeps every clock of the active central.
                foreach (KeyValuePair<int, TTClockLine> kvp in WorkspaceContext.Current.DoipTableManager.DoipTable.clocks)
                    if (kvp.Value.Centrale == ActiveCentrale.Nr)
                        list.Add(kvp.Key, kvp.Value);
            }

            return list;
        }

        /// <summary>
        /// dit is om de border van een second level node te doen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trvClocks_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            //dont draw while we are already drawing
            if (DrawingNode || mResizeBusy)
                return;
            // The flag blocks re-entry while drawing; it is cleared in finally, even when drawing
            // throws.
            DrawingNode = true;
            try
            {
                Font f = new Font("Courier New", 8, FontStyle.Regular);

                // nodeBounds moves back 18 pixels per level plus one from the node's left edge.
                // Example: a level-1 node with Bounds.Left 40 gives 40 - 36 = 4, so its dot is
                // drawn at x 9 and its text at x 19.
                int availableWidth = e.Node.TreeView.Width;
                int nodeBounds = e.Node.Bounds.Left - 18 * (e.Node.Level + 1);
                int tvIH = e.Node.TreeView.ItemHeight;
                // Each row is drawn at the bottom of the previous visible node; the first node has
                // none, so the NullReferenceException is caught and the row starts at 0.
                int ctIH = 0;
                try
                {
                    ctIH = e.Node.PrevVisibleNode.Bounds.Bottom;
                }
                catch (NullReferenceException)
                {
                    ctIH = 0;
                }

                // Level-0 nodes are group headers: a light grey band across the full tree width
                // with an expand or collapse icon and the group text.
                if (e.Node.Level == 0)
                { //option node

                    e.Graphics.FillRectangle(Brushes.LightGray, 0,
                        ctIH, availableWidth,
                        tvIH);

                    Image img;
                    if (e.Node.IsExpanded)
                        img = (Image)RsmPic.GetObject("ExpandedTree");
                    else
                        img = (Image)RsmPic.GetObject("CollapsedTree");
                    // Centres the icon assuming it is 8 pixels high: with ItemHeight 16 it is
                    // drawn 4 pixels below the row's top.
                    e.Graphics.DrawImage(img, 3, ctIH + (tvIH - 8) / 2);

                    e.Graphics.DrawString(e.Node.Text, f, Brushes.Black, nodeBounds + 15, ctIH);
                }
                else
                { //clock node
                    // Level-1 nodes carry a clock key in Tag; the dot colour follows the clock's
                    // ClockList: 1 red, 2 blue, 3 green, 4 yellow, anything else black.
                    Brush circleBrush = Brushes.Black;
                    switch (WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[(int)e.Node.Tag].ClockList)
                    {
                        case 3:
                            circleBrush = Brushes.Green;
                            break;
                        case 4:
                            circleBrush = Brushes.Yellow;
                            break;
                        case 2:
                            circleBrush = Brushes.Blue;
                            break;
                        case 1:
                            circleBrush = Brushes.Red;
                            break;
                    }

                    // A selected clock row is filled with the system highlight colour and its text
                    // uses the highlight text colour; the dot is the same either way.
                    if (e.Node.IsSelected)
                    {
                        //voor de selected node opvullen met reverse
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, 0,
                        ctIH, availableWidth,
                        tvIH);

                        e.Graphics.FillEllipse(circleBrush,
                            new Rectangle(nodeBounds + 5, ctIH + 4, 6, 6));

                        //text in revese
                        e.Graphics.DrawString(e.Node.Text, f, SystemBrushes.HighlightText,
                            nodeBounds + 15, ctIH);
                    }
                    else
                    {
                        e.Graphics.FillEllipse(circleBrush,
                            new Rectangle(nodeBounds + 5, ctIH + 4, 6, 6));

                        e.Graphics.DrawString(e.Node.Text, f, Brushes.Black, nodeBounds + 15, ctIH);
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                DrawingNode = false;
            }
        }

        /// <summary>
        /// dit is om de clocks toe te voegen aan de trvClocks
        /// </summary>
        private void FillClockTree()
        {
            // The tree is hidden and disabled while it is rebuilt from scratch, so no half-built
            // state is painted or clicked.
            trvClocks.SuspendLayout();
            trvClocks.Visible = false;
            trvClocks.Enabled = false;
            trvClocks.Nodes.Clear();

            // Fifteen group nodes are created with fixed keys in display order so clocks can be
            // added by key below; groups left empty are removed afterwards.
            trvClocks.Nodes.Add("once", RsmText.GetString("Once"));
            trvClocks.Nodes.Add("minute", RsmText.GetString("Minutly"));
            trvClocks.Nodes.Add("xminute", RsmText.GetString("X_min"));
            trvClocks.Nodes.Add("hour", RsmText.GetString("Hourly"));
            trvClocks.Nodes.Add("xhour", RsmText.GetString("X_hour"));
            trvClocks.Nodes.Add("day", RsmText.GetString("Daily"));
            trvClocks.Nodes.Add("work", RsmText.GetString("Workday"));
            trvClocks.Nodes.Add("wknd", RsmText.GetString("Weekend"));
            trvClocks.Nodes.Add("xday", RsmText.GetString("X_day"));
            trvClocks.Nodes.Add("week", RsmText.GetString("Weekly"));
            trvClocks.Nodes.Add("xweek", RsmText.GetString("X_week"));
            trvClocks.Nodes.Add("month", RsmText.GetString("Monthly"));
            trvClocks.Nodes.Add("xmonth", RsmText.GetString("X_month"));
            trvClocks.Nodes.Add("year", RsmText.GetString("Yearly"));
            trvClocks.Nodes.Add("xyear", RsmText.GetString("X_year"));

            // Clocks are added in SortClocks order, so each group lists its clocks in that order;
            // clocks whose list is hidden in ShowTabel are left out.
            List<int> sortedClocks = SortClocks();
            for (int i = 0; i < sortedClocks.Count; i++)
            {
                TTClockLine clock = WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[sortedClocks[i]];

                if (TableVisible(clock.ClockList))
                {
                    TreeNode node = new TreeNode();
                    // The Tag holds the clock's key in the table; selection, drawing and lookups
                    // read it back.
                    node.Tag = sortedClocks[i];
                    string tekst = clock.MakeNodeText(WorkspaceContext.Current.DoipTableManager.DoipTable);
                    node.Text = tekst;
                    // Group chosen from repInterval: 0 once, 6 workdays, 7 weekend; for 1, 2, 5
                    // and 8 a repCount above 1 selects the every-X group. Example: repInterval 5
                    // with repCount 3 goes to xmonth. A repInterval outside 0 to 8 gets no node.
                    if (clock.repInterval == 0)
                    {
                        trvClocks.Nodes["once"].Nodes.Add(node);
                    }
                    else if (clock.repInterval == 6)
                    {
                        trvClocks.Nodes["work"].Nodes.Add(node);
                    }
                    else if (clock.repInterval == 7)
                    {
                        trvClocks.Nodes["wknd"].Nodes.Add(node);
                    }
                    else if (clock.repInterval == 3)
                    {
                        // Daily clocks repeating every X days go to xday; single-day repeats are
                        // placed by ClockList, 1 under workdays, 2 under weekend, others under
                        // daily.
                        if (clock.repCount > 1)
                            trvClocks.Nodes["xday"].Nodes.Add(node);
                        else
                        {
                            if (clock.ClockList == 1)
                                trvClocks.Nodes["work"].Nodes.Add(node);
                            else if (clock.ClockList == 2)
                                trvClocks.Nodes["wknd"].Nodes.Add(node);
                            else
                                trvClocks.Nodes["day"].Nodes.Add(node);
                        }
                    }
                    else if (clock.repInterval == 4)
                    {
                        // The plain week group takes repCount up to 1, so a count of 0 also lands
                        // there.
                        if (clock.repCount <= 1)
                            trvClocks.Nodes["week"].Nodes.Add(node);
                        else
                            trvClocks.Nodes["xweek"].Nodes.Add(node);
                    }
                    else if (clock.repInterval == 5)
                    {
                        if (clock.repCount > 1)
                            trvClocks.Nodes["xmonth"].Nodes.Add(node);
                        else
                            trvClocks.Nodes["month"].Nodes.Add(node);
                    }
                    else if (clock.repInterval == 8)
                    {
                        if (clock.repCount > 1)
                            trvClocks.Nodes["xyear"].Nodes.Add(node);
                        else
                            trvClocks.Nodes["year"].Nodes.Add(node);
                    }
                    else if (clock.repInterval == 1)
                    {
                        if (clock.repCount > 1)
                            trvClocks.Nodes["xminute"].Nodes.Add(node);
                        else
                            trvClocks.Nodes["minute"].Nodes.Add(node);
                    }
                    else if (clock.repInterval == 2)
                    {
                        if (clock.repCount > 1)
                            trvClocks.Nodes["xhour"].Nodes.Add(node);
                        else
                            trvClocks.Nodes["hour"].Nodes.Add(node);
                    }
                }
            }

            // Empty groups are removed; i is stepped back because removal shifts the next group
            // into the current index.
            for (int i = 0; i < trvClocks.Nodes.Count; i++)
                if (trvClocks.Nodes[i].Nodes.Count == 0)
                {
                    trvClocks.Nodes.Remove(trvClocks.Nodes[i]);
                    i--;
                }

            // A selected clock that no longer exists or whose list is now hidden is deselected.
            if (SelectedClock != -1)
            {
                try
                {
                    if (TableVisible(WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[SelectedClock].ClockList) == false)
                    {
                        SelectedClock = -1;
                    }
                }
                catch (KeyNotFoundException)
                {
                    SelectedClock = -1;
                }
            }
            trvClocks.ExpandAll();
            trvClocks.Refresh();
            // DoEvents lets the refreshed tree paint before it is enabled and shown again.
            Application.DoEvents();
            trvClocks.Enabled = true;
            trvClocks.Visible = true;
            trvClocks.ResumeLayout();
        }

        /// <summary>
        /// dit is om de clock alleen bij te werken
        /// </summary>
        private void UpdateClockTree()
        {
            // Refreshes only the selected clock's node in place, falling back to a full rebuild;
            // DrawingClockTree is set for the duration.
            DrawingClockTree = true;

            // nr becomes the index of the group node holding the selected clock, or stays -1 if it
            // has no node.
            int nr = -1;
            for (int i = 0; i < trvClocks.Nodes.Count; i++)
            {
                for (int j = 0; j < trvClocks.Nodes[i].Nodes.Count; j++)
                    if (Convert.ToInt32(trvClocks.Nodes[i].Nodes[j].Tag.ToString()) == SelectedClock)
                    {
                        nr = i;
                    }
            }

            SortedList<int, TTClockLine> clocks = GetClocksForCurrentView();

            // Precondition: the selected clock is in the current view's list, since its text is
            // rebuilt from there.
            TreeNode node = new TreeNode(clocks[SelectedClock].MakeNodeText(WorkspaceContext.Current.DoipTableManager.DoipTable));
            node.Tag = SelectedClock;

            List<int> sortedClocks = SortClocks();

            // Keeps only visible clocks that share the selected clock's group: same repInterval,
            // and either the same repCount or both counts above 1. Example: a weekly clock with
            // repCount 2 keeps weekly clocks with repCount 2 or 5 but drops those with repCount 1.
            for (int i = 0; i < sortedClocks.Count; i++)
                if (TableVisible(clocks[sortedClocks[i]].ClockList) == false ||
                    (clocks[sortedClocks[i]].repInterval != clocks[SelectedClock].repInterval ||

                    (clocks[sortedClocks[i]].repCount != clocks[SelectedClock].repCount && !(clocks[sortedClocks[i]].repCount > 1 && clocks[SelectedClock].repCount > 1))))
                {
                    sortedClocks.RemoveAt(i);
                    i--;
                }

            // pos is the selected clock's index in the filtered, sorted list, which is where its
            // node belongs in its group.
            int pos = -1;

            for (int i = 0; i < sortedClocks.Count; i++)
                if (sortedClocks[i] == SelectedClock)
                {
                    pos = i;
                    break;
                }

            // If the clock has no node yet, or is absent from the filtered list, the whole tree is
            // rebuilt instead.
            if (pos == -1 || nr == -1)
            {
                FillClockTree();
                DrawingClockTree = false;
                return;
            }

            // The old node is removed and the new one inserted at pos, or appended when pos is
            // past the end, then selected.
            for (int i = 0; i < trvClocks.Nodes[nr].Nodes.Count; i++)

                if (Convert.ToInt32(trvClocks.Nodes[nr].Nodes[i].Tag.ToString()) == SelectedClock)
                    trvClocks.Nodes[nr].Nodes[i].Remove();
            if (pos < trvClocks.Nodes[nr].Nodes.Count)
                trvClocks.Nodes[nr].Nodes.Insert(pos, node);
            else
                trvClocks.Nodes[nr].Nodes.Add(node);
            trvClocks.SelectedNode = node;

            DrawingClockTree = false;
        }

        private void ShowSelectClock(int xpos, int ypos)
        {
            // The Y position picks the day panel and the X position the clocks under the pointer
            // there; the selection is cleared before deciding.
            int dayofweek = GetHoveredDay(ypos);

            SelectedClocks = mDayPanels[dayofweek].GetClocksAtX(xpos, false);
            SelectedClock = -1;
            if (SelectedClocks.Count == 0)
                return;
            cmsSelectClock.Opacity = 0.99;
            cmsSelectClock.Items.Clear();
            // Several clocks at that spot open the context menu listing them in SelectedClocks
            // order, each labelled with its tree node text, empty if it has no node; a single
            // clock is selected directly.
            if (SelectedClocks.Count > 1)
            {
                for (int i = 0; i < SelectedClocks.Count; i++)
                {
                    string text = "";
                    for (int j = 0; j < trvClocks.Nodes.Count; j++)
                    {
                        for (int k = 0; k < trvClocks.Nodes[j].Nodes.Count; k++)
                            if (Convert.ToInt32(trvClocks.Nodes[j].Nodes[k].Tag.ToString()) == SelectedClocks[i])
                                text = trvClocks.Nodes[j].Nodes[k].Text;
                    }
                    cmsSelectClock.Items.Add(text);
                }

                cmsSelectClock.Show(Control.MousePosition);

            }
            else
            {
                SelectedClock = SelectedClocks[0];
            }
        }

        private void WeekChanged()
        {
            // Labels and day panels get seven consecutive dates starting from the Monday of the
            // picked week.
            DateTime start = GetStartOfWeek();
            lblMonday.Text = RsmText.GetString("Monday") + "\n" + start.ToShortDateString();
            pnlMonday.SetDate(start);

            start = start.AddDays(1);
            lblTuesday.Text = RsmText.GetString("Tuesday") + "\n" + start.ToShortDateString();
            pnlTuesDay.SetDate(start);

            start = start.AddDays(1);
            lblWednesday.Text = RsmText.GetString("Wednesday") + "\n" + start.ToShortDateString();
            pnlWednesDay.SetDate(start);

            start = start.AddDays(1);
            lblThursday.Text = RsmText.GetString("Thursday") + "\n" + start.ToShortDateString();
            pnlThursDay.SetDate(start);

            start = start.AddDays(1);
            lblFriday.Text = RsmText.GetString("Friday") + "\n" + start.ToShortDateString();
            pnlFriDay.SetDate(start);

            start = start.AddDays(1);
            lblSaturday.Text = RsmText.GetString("Saturday") + "\n" + start.ToShortDateString();
            pnlSaturDay.SetDate(start);

            start = start.AddDays(1);
            lblSunday.Text = RsmText.GetString("Sunday") + "\n" + start.ToShortDateString();
            pnlSunday.SetDate(start);
        }

        private DateTime GetStartOfWeek()
        {
            DateTime currentDay = dateTimePicker1.Value;
            // Returns the Monday of the week holding the picked date, weeks running Monday to
            // Sunday. DayOfWeek counts Sunday as 0, so Sunday steps back 6 days and other days
            // step back (day - 1). Example: a Wednesday (3) moves back 2 days. The time of day is
            // kept.
            if (currentDay.DayOfWeek == DayOfWeek.Sunday)
                currentDay = currentDay.AddDays(-6);
            else
                currentDay = currentDay.AddDays(-1 * (int)currentDay.DayOfWeek + 1);
            return currentDay;
        }



        private void UpdateAll()
        {
            // Tree first, then day panels; both read the current view's clocks.
            FillClockTree();
            FillDayPanels();
        }

        public List<int> SortClocks()
        {
            // Overload passing the active central's number.
            return SortClocks(ActiveCentrale.Nr);
        }

        public List<int> SortClocks(int nr)
        {
            SortedList<int, TTClockLine> actClocks = GetClocksForCurrentView();

            if (actClocks.Count == 0)
                return new List<int>();

            List<int> orderedList = new List<int>();
            // Insertion sort of table keys: each next clock walks the ordered list while
            // IsLaterClock says it is later than the entry there, then is inserted before that
            // entry or appended. Example: keys 4, 9, 2 where 9 is later than 4 and 2 is later than
            // neither give 2, 4, 9.
            orderedList.Add(actClocks.Keys[0]); //key is index in table

            for (int i = 1; i < actClocks.Count; i++)
            {
                int j = 0;
                while (j < orderedList.Count && actClocks.Values[i].IsLaterClock(actClocks[orderedList[j]]))
                {
                    j++;
                }
                if (j < orderedList.Count)
                    orderedList.Insert(j, actClocks.Keys[i]);
                else
                    orderedList.Add(actClocks.Keys[i]);
            }

            return orderedList;
        }

        /// <summary>
        /// Zet de dag opties op juist
        /// </summary>
        private void SetTimeSoftOptions()
        {
            if (WorkspaceContext.Current.DoipTableManager.DoipTable != null)
            {
                // Workday flags are indexed Monday 0 through Sunday 6, matching the panels; this
                // step and the thermostat view menu are skipped when there is no table.
                pnlMonday.SetWorkday(WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.workdays[0]);
                pnlTuesDay.SetWorkday(WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.workdays[1]);
                pnlWednesDay.SetWorkday(WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.workdays[2]);
                pnlThursDay.SetWorkday(WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.workdays[3]);
                pnlFriDay.SetWorkday(WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.workdays[4]);
                pnlSaturDay.SetWorkday(WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.workdays[5]);
                pnlSunday.SetWorkday(WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.workdays[6]);

                FillThermostatViewMenu();
            }
            if (tsbTimesoft.Selected)
            {
                // The clock views are only rebuilt while the Timesoft tab is selected.
                UpdateAll();
            }
        }



        private void SelectNode(TreeNode treeNode)
        {
            // Only level-1 nodes are clocks; a group header changes nothing.
            if (treeNode.Level == 1)
            {
                SelectedClock = Convert.ToInt32(treeNode.Tag.ToString());
                bool visible = false;
                foreach (TIMESOFT_Day_Panel tdp in mDayPanels)
                {
                    if (tdp.SelectedClockVisible())
                    {
                        visible = true;
                        break;
                    }
                }
                // If no day panel of the shown week contains the clock, the date picker jumps to
                // the clock's date; a date outside the picker's allowed range raises
                // ArgumentOutOfRangeException, which is ignored.
                if (visible == false)
                {
                    //go to moment of clock
                    try
                    {
                        dateTimePicker1.Value = WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[SelectedClock].Date.Date;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                }
            }
        }


        bool TableVisible(int table)
        {
            // ShowTabel is indexed directly by the ClockList number.
            if (ShowTabel[table])
                return true;
            else
                return false;
        }

        #endregion
    }
}
