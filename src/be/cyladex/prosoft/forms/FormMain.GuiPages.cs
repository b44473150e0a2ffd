#define DEBUG

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;

using be.cyladex.prosoft;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;

using be.cyladex.communication;


using be.cyladex.dalitable;
using be.cyladex.irtable;
using be.cyladex.guitable.guitable;

using System.Linq;
using be.cyladex.prosoft.forms.gui;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.constants;
using System.ComponentModel;
using System.Text;
using be.cyladex.prosoft.forms;
using System.Windows.Input;
using be.cyladex.nbtfile.screentables;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using System.Device.Location;

namespace be.cyladex.prosoft.forms
{
    public partial class FormMain : System.Windows.Forms.Form, INotifyPropertyChanged
    {
        #region Functions

        #region GUI
        private void fillGuiList()
        {
            // Save the selection first, because clearing the items resets SelectedIndex to -1; it
            // is restored at the end of this method.
            int selectedIndex = ListGuitoolStripComboBox.SelectedIndex;
            ListGuitoolStripComboBox.Items.Clear();
            selectActiveGUIToolStripMenuItem.DropDownItems.Clear();
            // Each GUI in the doip table gets one combo entry and one menu item, in the order
            // guis.Values enumerates them.
            foreach (DoipGuiTable iGui in WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Values)
            {
                // The label is normally "TDS" plus the TDS number and the name; serVus GUIs get a
                // fixed prefix instead.
                string guiName = "TDS" + iGui.TDS.ToString() + ": " + iGui.GetName();
                if (iGui.TDS == TTGuiClass.serVus)
                    guiName = "TDS15102: " + iGui.GetName();
                // Later code looks up guis[...] with the selected CmbObject's Index, so the value
                // passed here must be the GUI's key, mKey.
                ListGuitoolStripComboBox.Items.Add(new CmbObject(iGui.mKey, guiName));
                ToolStripMenuItem item = new ToolStripMenuItem(iGui.GetName(), null, new EventHandler(ActiveGuiMenuItem_Clicked));
                // The menu Tag holds the GUI's position among the values (IndexOfValue), not its
                // key.
                item.Tag = WorkspaceContext.Current.DoipTableManager.DoipTable.guis.IndexOfValue(iGui);
                selectActiveGUIToolStripMenuItem.DropDownItems.Add(item);
            }

            // Editing controls are enabled only while at least one GUI exists.
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Count > 0)
            {
                ListGuitoolStripComboBox.Enabled = true;
                GuiPropertiestoolStripButton.Enabled = true;
                DeleteGuitoolStripButton.Enabled = true;
                spcGuisoft.Enabled = true;

                selectActiveGUIToolStripMenuItem.Enabled = true;
                DeleteGuiToolStripMenuItem.Enabled = true;
                EditGuiToolStripMenuItem.Enabled = true;
            }
            else
            {//geen guis:
                // With no GUIs, the page buttons are detached from the panel before the list is
                // cleared, and the drawing panel is emptied.
                foreach (RadioButton b in mPageButtons)
                    pnlGuiWithIconsRooms.Controls.Remove(b);
                mPageButtons.Clear();
                pnlGUI.Controls.Clear();
                ListGuitoolStripComboBox.Enabled = false;
                GuiPropertiestoolStripButton.Enabled = false;
                DeleteGuitoolStripButton.Enabled = false;              
                selectActiveGUIToolStripMenuItem.Enabled = false;
                DeleteGuiToolStripMenuItem.Enabled = false;
                EditGuiToolStripMenuItem.Enabled = false;
                spcGuisoft.Enabled = false;
            }
            // Reapply the old index; if the list is now shorter, setting an out-of-range index
            // throws, and the exception is ignored so nothing stays selected.
            if (selectedIndex != -1)
            {
                try
                {
                    ListGuitoolStripComboBox.SelectedIndex = selectedIndex;
                }
                catch (Exception)
                {
                }
            }
        }

        private void fillGUIPages()
        {
            // Scroll the outer panel back to its origin before rebuilding.
            pnlGuiWithIconsRooms.Location = new Point(0, 0);

            // Old buttons are removed from the panel before the list is cleared; otherwise they
            // would stay on screen with no entry in mPageButtons.
            foreach (RadioButton b in mPageButtons)
            {
                pnlGuiWithIconsRooms.Controls.Remove(b);
            }
            mPageButtons.Clear();

            DoipGuiTable guitable = GetActiveGui();
            // With no active GUI, select the first combo entry if there is one; otherwise hide the
            // designer panel.
            if (guitable == null)
            {
                if (ListGuitoolStripComboBox.Items.Count > 0)
                    ListGuitoolStripComboBox.SelectedIndex = 0;
                else
                    pnlGuiWithIconsRooms.Visible = false;
                return;
            }
            {
                pnlGuiWithIconsRooms.Visible = true;
                if (guitable.IsFloorPlanBased())
                {
                    #region creation GUI layout
                    tstGuiRaster.Visible = true;
                    // The outer panel is the GUI size plus margins: 77 px wide and 65 px high. For
                    // an 800x600 GUI it becomes 877x665, with the screen panel inset at (67,55).
                    pnlGuiWithIconsRooms.Size = new Size(guitable.mGuiDescription.mWidth + 57 + 20, guitable.mGuiDescription.mHeight + 45 + 20);
                    pnlGuiScreen.Size = new Size(guitable.mGuiDescription.mWidth, guitable.mGuiDescription.mHeight);
                    pnlGuiScreen.Left = 67;
                    pnlGuiScreen.Top = 55;
                    // The scrollbar ranges follow the outer panel size, so RecalculateScrollbars
                    // must run after they are set.
                    vScrollBar1.Maximum = pnlGuiWithIconsRooms.Height;
                    hScrollBar1.Maximum = pnlGuiWithIconsRooms.Width;
                    RecalculateScrollbars();
                    //default values
                    int default_width = 0;
                    int default_height = 0;
                    int default_xpos = 0;
                    int default_ypos = 0;

                    // RechtHoeken is rebuilt for each GUI. It lists the screen regions that cannot
                    // be edited; fillGUIPage places them over pnlGUI on every page.
                    RechtHoeken = new List<InAccessiblePanel>();
                    pnlGUI.RasterVisible = tsbShowRaster.Checked;
                    tsnInterval.Value = pnlGUI.Interval;
                    tsnOffsetX.Value = pnlGUI.OffsetX;
                    // The offset maximum is one less than the raster interval, so an offset always
                    // stays inside a single raster cell.
                    tsnOffsetX.Maximum = pnlGUI.Interval - 1;
                    tsnOffsetY.Value = pnlGUI.OffsetY;
                    tsnOffsetY.Maximum = pnlGUI.Interval - 1;

                    //ProSoft GUI Creation
                    switch (guitable.mSkin)
                    {
                        #region skin 1
                        // Skin 1: the editable area starts at x=67 and at y=52, or y=76 when
                        // fullscreen. The top strip and the left strip are blocked. For 800x600
                        // non-fullscreen, pnlGUI ends up at (67,52) with size 733x548.
                        case 1:
                            {
                                default_width = guitable.mGuiDescription.mWidth - 67;
                                default_xpos = 67;
                                default_height = guitable.mGuiDescription.mHeight - 52;
                                default_ypos = 52;
                                if (guitable.mFullscreen)
                                {
                                    default_height = guitable.mGuiDescription.mHeight - 76;
                                    default_ypos = 76;
                                }
                                RechtHoeken.Add(new InAccessiblePanel(true, false, new Rectangle(0, 0, guitable.mGuiDescription.mWidth, default_ypos)));
                                RechtHoeken.Add(new InAccessiblePanel(false, false, new Rectangle(0, default_ypos, default_xpos, default_height)));
                                break;
                            }
                        #endregion
                        #region skin 2
                        // Skin 2: the editable area is full width below a 45 px band (69 px
                        // fullscreen), and a 188x188 square in the bottom-right corner is blocked.
                        case 2:
                            default_width = guitable.mGuiDescription.mWidth;
                            default_xpos = 0;
                            default_height = guitable.mGuiDescription.mHeight - 45;
                            default_ypos = 45;
                            if (guitable.mFullscreen)
                            {
                                default_height = guitable.mGuiDescription.mHeight - 69;
                                default_ypos = 69;
                            }
                            RechtHoeken.Add(new InAccessiblePanel(true, false, new Rectangle(0, 0, guitable.mGuiDescription.mWidth, default_ypos)));
                            RechtHoeken.Add(new InAccessiblePanel(false, true, new Rectangle(guitable.mGuiDescription.mWidth - 188, guitable.mGuiDescription.mHeight - 188, 188, 188)));
                            // For this TDS value, a further 300 px column on the left is blocked,
                            // and the editable area is shifted right and narrowed by that amount.
                            if (guitable.TDS == 15111)
                            {
                                RechtHoeken.Add(new InAccessiblePanel(false, false, new Rectangle(0, default_ypos, 300, guitable.mGuiDescription.mHeight - default_ypos)));
                                default_xpos = 300;
                                default_width = guitable.mGuiDescription.mWidth - default_xpos;
                            }
                            break;
                            #endregion
                    }
                    // For any other skin the defaults stay 0, so pnlGUI is placed at the origin
                    // with zero size.
                    pnlGUI.Left = default_xpos;
                    pnlGUI.Top = default_ypos;
                    pnlGUI.Size = new Size(default_width, default_height);
                    #endregion
                    // One toggle-style radio button per page. Its Tag is the page index, which
                    // SetActivePage copies into mSelectedPageNr.
                    foreach (GuiPage page in guitable.mPages)
                    {
                        RadioButton pageButton = new RadioButton();
                        pageButton.Appearance = Appearance.Button;
                        pageButton.AutoCheck = true;

                        pageButton.TextAlign = ContentAlignment.MiddleCenter;
                        pageButton.Text = page.mName;
                        pageButton.Tag = page.GetIndex();
                        pageButton.Click += new EventHandler(PageButton_Click);
                        mPageButtons.Add(pageButton);
                    }
                    btnRight.Location = new Point(guitable.mGuiDescription.mWidth + 10, 0);
                    //Calculate number of buttons to fit.
                    int numbuttons = ((guitable.mGuiDescription.mWidth - 114) / 180);
                    if (numbuttons < 1)
                        numbuttons = 1;
                    int numbuttons2 = mPageButtons.Count;
                    if (numbuttons > numbuttons2)
                        numbuttons = numbuttons2;
                    mLeftPage = 0;
                    mNumberPages = numbuttons;

                    // Each button's width is the strip width minus 2 px gaps, divided evenly. For
                    // width 800 and 3 buttons: (800 - 114 - 8) / 3 = 226.
                    float w = ((float)(guitable.mGuiDescription.mWidth - 114 - 2 * (numbuttons + 1)) / (float)numbuttons);
                    foreach (RadioButton rbuttons in mPageButtons)
                    {
                        int bindex = mPageButtons.IndexOf(rbuttons);
                        rbuttons.Size = new Size((int)w, 45);
                        if (bindex < numbuttons)
                        {
                            // Only the first numbuttons buttons are placed now, from x=126 with 2
                            // px gaps (index 1 lands at 126 + 226 + 2 = 354). AddPageButtons shows
                            // the rest when the user scrolls.
                            rbuttons.Location = new Point(126 + ((int)w * bindex) + (2 * bindex), 0);
                            pnlGuiWithIconsRooms.Controls.Add(rbuttons);
                            rbuttons.BringToFront();
                        }
                    }
                }
                else if (guitable.TDS == TTGuiClass.serVus)
                {
                    #region serVus
                    //geen visibility en locking of andere functies
                    tstGuiRaster.Visible = false;

                    RechtHoeken = new List<InAccessiblePanel>();
                    pnlGUI.RasterVisible = false;
                    // serVus uses a fixed size and no raster, and horizontal scrolling is switched
                    // off below.
                    pnlGuiWithIconsRooms.Size = new Size(377, 1315);
                    pnlGuiScreen.Size = new Size(300, 1250);
                    pnlGuiScreen.Left = 67;
                    pnlGuiScreen.Top = 55;
                    
                    pnlGUI.Left = 0;
                    pnlGUI.Top = 0;
                    pnlGUI.Width = pnlGuiScreen.Width;
                    pnlGUI.Height = pnlGuiScreen.Height;
                    vScrollBar1.Maximum = pnlGuiWithIconsRooms.Height;
                    hScrollBar1.Maximum = 0;
                    RecalculateScrollbars();

                    if (guitable.AutoGenerated)
                    {
                        ScreenBuilder screenBuilder = new ScreenBuilder(WorkspaceContext.Current.DoipTableManager);
                        screenBuilder.CheckScreenTable(guitable);
                        mVisualiser = new ScreenVisualiser(WorkspaceContext.Current.DoipTableManager.DoipTable);
                        mVisualiser.init(guitable);
                        foreach (var room in mVisualiser.Rooms)
                        {
                            if (room.RoomVisible)
                                Add_iSGUI_PageButton(room.RoomName, room.GetRoomNr());
                        }
                    }
                    else
                    {
                        foreach (GuiPage page in guitable.mPages)
                        {
                            Add_iSGUI_PageButton(page.mName, page.GetIndex());
                        }
                    }
                    // serVus shows a single page button at a time, so mNumberPages is at most 1.
                    int numbuttons = 1;
                    int numbuttons2 = mPageButtons.Count;
                    // With no buttons, return before SetActivePageByIndex, so no page gets
                    // selected.
                    if (numbuttons2 == 0) return;
                    if (numbuttons > numbuttons2)
                        numbuttons = numbuttons2;
                    mLeftPage = 0;
                    mNumberPages = numbuttons;

                    // Place the first button just right of btnLeft, and put btnRight at the right
                    // edge of the panel.
                    RadioButton rb = mPageButtons[0];
                    rb.Location = new Point(btnLeft.Right + 5, 0);
                    pnlGuiWithIconsRooms.Controls.Add(rb);
                    rb.BringToFront();
                    btnRight.Location = new Point(pnlGuiWithIconsRooms.Width - 57 - 10, 0);
                    #endregion
                }
                // Select the first page. SetActivePageByIndex ignores the out-of-range case when
                // there are no buttons.
                SetActivePageByIndex(0);
            }
        }

        /// <summary>
        /// Builds a fixed 146x45 serVus page button with its Tag set to the given room number or
        /// page index. Placing it and adding it to a panel happen in fillGUIPages and
        /// AddPageButtons.
        /// </summary>
        private void Add_iSGUI_PageButton(string name, int roomnr)
        {
            RadioButton rb = new RadioButton();
            rb.Text = name;
            rb.Appearance = Appearance.Button;
            rb.TextAlign = ContentAlignment.MiddleCenter;
            rb.Tag = roomnr;
            mPageButtons.Add(rb);

            rb.Size = new Size(146, 45);
        }

        internal void fillGUIPage()
        {
            // -1 means no page is chosen yet. Jump to the first button once;
            // mForcedJumpToFirstPage stops the nested fillGUIPage call from jumping again, and
            // this call then continues with whatever page that jump set.
            if (mSelectedPageNr == -1 && !mForcedJumpToFirstPage)
            {
                if (mPageButtons.Count > 0)
                {
                    mForcedJumpToFirstPage = true;
                    SetActivePageByIndex(0);
                }
                else
                    return;
            }
            mForcedJumpToFirstPage = false;

            // A negative number shows no items; only the default room selection at the end runs.
            if (mSelectedPageNr >= 0)   //no items to show for a negative room nr
            {
                // Clearing pnlGuiScreen also removes the blocked-area panels left from the
                // previous page, so pnlGUI is re-added first.
                pnlGUI.Controls.Clear();
                pnlGuiScreen.Controls.Clear();
                pnlGuiScreen.Controls.Add(pnlGUI);

                // The GUI is taken from the combo's current selection, not from GetActiveGui, so
                // an item must be selected.
                DoipGuiTable guitable = WorkspaceContext.Current.DoipTableManager.DoipTable.guis[((CmbObject)ListGuitoolStripComboBox.SelectedItem).Index];
                GuiPage page = guitable.GetPageForRoomNr(mSelectedPageNr);
                pnlGUI.mTDS = guitable.TDS;
                if (guitable.IsFloorPlanBased())
                {
                    #region prosoft

                    // mInitPanel stays true only while this page's items are loaded; it is reset
                    // after the loop.
                    pnlGUI.mInitPanel = true;
                    Image backim = page.GetImage();
                    pnlGUI.Image = backim;
                    pnlGUI.BackColor = page.mBackColor;
                    pnlGUI.AllowDrop = true;
                    // The same InAccessiblePanel instances are reused on every page. They are
                    // recoloured to the page background and brought in front of pnlGUI.
                    foreach (InAccessiblePanel pan in RechtHoeken)
                    {
                        pan.SetPageColor(page.mBackColor);
                        pnlGuiScreen.Controls.Add(pan);
                        pan.BringToFront();
                    }

                    //place the buttons, excluding variables:
                    foreach (GuiButton button in page.mItems)
                    {
                        // Icon filter: SelectedIcon 0 shows everything, and items whose mIcon is 0
                        // show under every filter.
                        if (button.mIcon == SelectedIcon || button.mIcon == 0 || SelectedIcon == 0)
                        {
                            // An item that should show an image but has none gets the default icon
                            // for its mIcon and takes that icon's size.
                            if (button.Image == null && button.mShowImage)
                            {
                                GuiIcon icon = imgDefaultIcons[button.mIcon];
                                button.Size = icon.mImage.Size;
                                button.SetImage(icon);
                            }
                            AddGuiItem(button);
                            addEventListeners(button);
                        }
                    }
                    pnlGUI.mInitPanel = false;
                    #endregion
                }
                else
                {
                    #region iSGUI
                    // serVus pages draw on a black panel, with the page colour behind it on the
                    // screen panel.
                    pnlGUI.Image = null;
                    pnlGUI.BackColor = Color.Black;
                    pnlGuiScreen.BackColor = page.mBackColor;
                    pnlGUI.AllowDrop = true;
                    if (guitable.AutoGenerated)
                    {
                        mVisualiser.Icon = SelectedIcon;
                        mVisualiser.SetRoom(mSelectedPageNr);//set mSelectedPageNr to actual roomnr for autogenerated screen
                        foreach (ItemVisual item in mVisualiser.Items)
                        {
                            if (item.Visible)
                            {
                                GuiButton gb = new GuiButton(new TTFncSet(item.GetAdres().mFnc, item.GetAdres().mNr, item.GetAdres().Centrale, 0, 0, 0), SelectedIcon, item.ItemName, item.ItemToolTip);
                                gb.AutoGenerated = true;
                                gb.mReadOnly = item.ReadOnly;
                                gb.SetProtectionID(item.PwdProtect);
                                // A doorphone camera button takes its target from the screen
                                // device's Url.
                                if (gb.mFncSet.mFnc == TTFunction.FUNCTION_VIDEODOORPHONE && gb.mFncSet.Act == TTFunction.FUNC_ACTION_VID_DOORPHONE_CAMERA)
                                    gb.mTarget = (WorkspaceContext.Current.DoipTableManager.DoipTable.GetScreenDevice(gb.mFncSet.GetTTAdres()) as TTVideoDoorPhone).Url;
                                gb.mTextLoc = 5;
                                Add_iSGUI_ItemButton(gb);
                            }
                        }
                    }
                    else
                    {
                        foreach (GuiButton button in page.mItems)
                        {
                            Add_iSGUI_ItemButton(button);
                        }
                    }
                    #endregion
                }
                pnlGUI.Refresh();
            }

            // Make sure a room is selected so the item list has a source.
            if (cmbRooms.SelectedItem == null && cmbRooms.Items.Count > 0)
                cmbRooms.SelectedItem = cmbRooms.Items[0];

        }

        /// <summary>
        /// Applies the same icon filter as the floor-plan branch. Because stored page buttons are
        /// added again on every refresh, the label handler is removed before it is added, so it
        /// never stacks up.
        /// </summary>
        private void Add_iSGUI_ItemButton(GuiButton gb)
        {
            if (gb.mIcon == SelectedIcon || gb.mIcon == 0 || SelectedIcon == 0)
            {
                AddGuiItem(gb);
                addEventListeners(gb);
                gb.mLabel.MouseClick -= IconButton_MouseDown;
                gb.mLabel.MouseClick += IconButton_MouseDown;
                gb.mLabel.Tag = gb;
            }
        }

        private void Add_iSGUI_ItemButton(GuiButton gb, int y)
        {
            // Converts a y coordinate into a row: the first 25 px are row 0, and each following 32
            // px is one row. For y=100: (75 / 32) + 1 = 3. For y between 0 and 24 the integer
            // division truncates to 0 and would give 1, so the next line forces 0.
            int itemindex = ((y - 25) / 32) + 1;
            if (y < 25) itemindex = 0;
            mVisualiser.SetIndexForAdres(gb.mFncSet.GetTTAdres(), itemindex);
            // Only the item's address is used; the page is rebuilt so the new order shows.
            fillGUIPage();
        }

        /// <summary>
        /// Lists the selected room's items in the item list. SelectedIcon 0 lists all of them; any
        /// other value goes to the filtering overload.
        /// </summary>
        private void fillGuiItemsList()
        {
            lsvGuiRoomItems.Items.Clear();
            int i = SelectedIcon;
            switch (i)
            {
                case 0:
                    if (cmbRooms.SelectedItem == null) return;
                    foreach (GuiButton button in ((GuiRoom)cmbRooms.SelectedItem).Items)
                    {
                        ListViewItem item = new ListViewItem(button.mDisplayName);
                        item.Tag = button;
                        item.ImageIndex = button.mIcon;
                        // An icon-4 item uses image 8 when its function set is not a motor
                        // function.
                        if (button.mIcon == 4)
                        {
                            if (!button.mFncSet.IsMotorFunctionSet)
                                item.ImageIndex = 8;
                        }
                        lsvGuiRoomItems.Items.Add(item);
                    }
                    break;
                default:
                    fillGuiItemsList(SelectedIcon);
                    break;
            }
        }

        private void fillGuiItemsList(int guiIcon)
        {
            // Same as the unfiltered list, but keeps only items whose mIcon equals guiIcon. A
            // doorphone call item additionally uses image 9.
            if (cmbRooms.SelectedItem == null) return;
            foreach (GuiButton button in ((GuiRoom)cmbRooms.SelectedItem).Items)
            {
                if (button.mIcon == guiIcon)
                {
                    ListViewItem item = new ListViewItem(button.mDisplayName);
                    item.Tag = button;
                    item.ImageIndex = guiIcon;
                    if (button.mIcon == 4)
                    {
                        if (!button.mFncSet.IsMotorFunctionSet)
                            item.ImageIndex = 8;
                    }
                    if (button.mFncSet.mFnc == TTFunction.FUNCTION_VIDEODOORPHONE && button.mFncSet.Act == TTFunction.FUNC_ACTION_VID_DOORPHONE_CALL)
                        item.ImageIndex = 9;
                    lsvGuiRoomItems.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Renders every icon into a 64x64 bitmap through an off-screen PictureBox. Small images
        /// are centred and larger ones are zoomed. The same bitmap goes into both lists, and the 32
        /// px list scales it down. Image positions follow the order of mGuiIcons.Values, which
        /// fillGuiIconList relies on for ImageIndex.
        /// </summary>
        private void fillGuiIconImageLists()
        {
            mImg64 = new ImageList();
            mImg32 = new ImageList();
            mImg64.ImageSize = new Size(64, 64);
            mImg32.ImageSize = new Size(32, 32);
            foreach (GuiIcon gui in mGuiIcons.Values)
            {
                //create a picturebox that contains an image that is centered and transparent
                PictureBox pb = new PictureBox();
                pb.Size = new Size(64, 64);
                pb.Image = gui.mImage;
                pb.BackColor = Color.Transparent;

                if (gui.mImage.Height < 65 && gui.mImage.Width < 65)
                    pb.SizeMode = PictureBoxSizeMode.CenterImage;
                else
                    pb.SizeMode = PictureBoxSizeMode.Zoom;

                Bitmap bmp = new Bitmap(64, 64);
                pb.DrawToBitmap(bmp, pb.Bounds);
                bmp.MakeTransparent();
                mImg64.Images.Add(bmp);
                mImg32.Images.Add(bmp);
            }
        }

        private void fillGuiIconList()
        {
            // Does nothing unless the combo selection still matches a GUI in the table.
            if ((ListGuitoolStripComboBox.SelectedItem == null) || !WorkspaceContext.Current.DoipTableManager.DoipTable.guis.ContainsKey(((CmbObject)ListGuitoolStripComboBox.SelectedItem).Index))
                return;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            lsvGuiIcons.Clear();
            // The library combo index is shifted by one, so entry 7 becomes 0, meaning all icons,
            // and any other entry filters by icon type.
            int selectedIconList = cmbIconsLib.SelectedIndex + 1;
            if (selectedIconList == 8)
                selectedIconList = 0;
            switch (selectedIconList)
            {
                case 0: //ALL

                    // In the all-icons view, showall is true, so animated icons are included as
                    // well.
                    bool showall = true;
                    for (int k = 0; k < mGuiIcons.Values.Count; k++)
                    {
                        if (!mGuiIcons.Values[k].mAnimated || showall)
                        {
                            ListViewItem item = new ListViewItem(mGuiIcons.Values[k].mName);
                            item.Tag = mGuiIcons.Values[k];
                            // k is the icon's position in mGuiIcons.Values, which matches its
                            // position in the image lists.
                            item.ImageIndex = k;
                            lsvGuiIcons.Items.Add(item);
                        }
                    }
                    break;
                default:
                    fillGuiIconList(selectedIconList);
                    break;
            }
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void fillGuiIconList(int guiIcon)
        {
            // index counts every icon, not only the matching ones, so it stays aligned with the
            // image-list positions.
            int index = -1;
            bool showAnimations = true;
            // serVus GUIs leave animated icons out of the filtered lists.
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.guis[((CmbObject)ListGuitoolStripComboBox.SelectedItem).Index].TDS == TTGuiClass.serVus)
                showAnimations = false;

            foreach (GuiIcon gui in mGuiIcons.Values)
            {
                index++;
                if (gui.mIcon == guiIcon)
                {
                    if (!gui.mAnimated || showAnimations)
                    {
                        ListViewItem item = new ListViewItem(gui.mName);
                        item.Tag = gui;
                        item.ImageIndex = index;
                        lsvGuiIcons.Items.Add(item);
                    }
                }
            }
        }
        #endregion GUI

        /// <summary>
        /// Activates the button at the given position; a missing position, such as 0 with no
        /// buttons, is ignored.
        /// </summary>
        private void SetActivePageByIndex(int pagebuttonIndex)
        {
            try
            {
                SetActivePage(mPageButtons[pagebuttonIndex]);
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }

        /// <summary>
        /// The button Tag is a page index for floor-plan GUIs, or a room number (or page index) for
        /// serVus GUIs. It becomes mSelectedPageNr before fillGUIPage runs.
        /// </summary>
        private void SetActivePage(RadioButton btn)
        {
            try
            {
                DoipGuiTable guitable = GetActiveGui();
                if (guitable.IsFloorPlanBased())
                {
                    mSelectedPageNr = (int)btn.Tag;
                    btn.Checked = true;
                    fillGUIPage();
                }
                else
                {
                    mSelectedPageNr = (int)btn.Tag;
                    if (guitable.AutoGenerated)
                    {   //iSGUI
                        try
                        {
                            cmbRooms.SelectedItem = guirooms[mSelectedPageNr];
                        }
                        catch (Exception)
                        { }
                    }
                    btn.Checked = true;
                    fillGUIPage();
                }
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }

        /// <summary>
        /// Shows mNumberPages buttons starting at mLeftPage. The given page becomes either the
        /// leftmost button (left) or the rightmost one, and positions past either end wrap around.
        /// </summary>
        private void AddPageButtons(int page, bool left)
        {
            foreach (RadioButton rbuttons in mPageButtons)
            {
                pnlGuiScreen.Controls.Remove(rbuttons);
            }
            if (left)
                mLeftPage = page;
            else
                mLeftPage = page - (mNumberPages - 1);
            // Wrap example: with 5 buttons, 3 shown and page 1 as the rightmost, mLeftPage = 1 - 2
            // = -1, which becomes 4, so buttons 4, 0 and 1 are shown.
            if (mLeftPage < 0)
                mLeftPage = mPageButtons.Count + mLeftPage;

            for (int i = 0; i < mNumberPages; i++)
            {
                int indexpage = mLeftPage + i;
                // A single subtraction is enough because mLeftPage is below the count and i is
                // below mNumberPages.
                if (!(indexpage < mPageButtons.Count))
                    indexpage -= mPageButtons.Count;

                // serVus shows one button, always at the same spot next to btnLeft. Floor-plan
                // buttons are spaced by their width plus 2 px.
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.guis[((CmbObject)ListGuitoolStripComboBox.SelectedItem).Index].TDS == TTGuiClass.serVus)
                    mPageButtons[indexpage].Location = new Point(btnLeft.Right + 5, 0);
                else
                    mPageButtons[indexpage].Location = new Point(126 + (mPageButtons[indexpage].Width * i) + (2 * i), 0);
                mPageButtons[indexpage].Visible = true;
                pnlGuiWithIconsRooms.Controls.Add(mPageButtons[indexpage]);
                mPageButtons[indexpage].BringToFront();
            }
        }

        /// <summary>
        /// Sets the icon filter, then refreshes the item list and the page.
        /// </summary>
        private void SetActiveIcon(int icon, string img, RadioButton rdb)
        {
            SelectedIcon = icon;
            mIconChanging = true;
            // This mirrors the library combo mapping: icon 0 selects entry 7. mIconChanging is
            // true only while the combo index is being set.
            int selectedIndex = icon - 1;
            if (icon == 0)
                selectedIndex = 7;
            if (cmbIcons.Items.Count > 0)
                cmbIcons.SelectedIndex = selectedIndex;
            mIconChanging = false;

            fillGuiItemsList();
            fillGUIPage();
        }

        /// <summary>
        /// Returns the editable area for the current GUI's skin, using the same margins as
        /// fillGUIPages. For example, a fullscreen skin-2 GUI of 480x272 gives 480x203. Unknown
        /// skins return the full size.
        /// </summary>
        private System.Drawing.Size GetContentSize()
        {
            //align surface to object
            DoipGuiTable guitable = WorkspaceContext.Current.DoipTableManager.DoipTable.guis[((CmbObject)ListGuitoolStripComboBox.SelectedItem).Index];
            int height = guitable.mGuiDescription.mHeight;
            int width = guitable.mGuiDescription.mWidth;
            if (GetActiveGui() != null)
            {
                switch (GetActiveGui().mSkin)
                {
                    case 1:
                        {
                            if (guitable.mFullscreen) height -= 76; else height -= 52;
                            width = guitable.mGuiDescription.mWidth - 67;
                            break;
                        }
                    case 2:
                        {
                            if (guitable.mFullscreen) height -= 69; else height -= 45;
                            break;
                        }
                }
            }
            return new Size(width, height);
        }

        /// <summary>
        /// With the raster shown, each coordinate moves to the nearest raster line measured from
        /// the offset. For interval 10 and offset 3: x=17 has remainder 4, which is at most 5, so
        /// it becomes 13; x=19 has remainder 6 and becomes 23. Without the raster, the point is
        /// returned unchanged.
        /// </summary>
        private Point GetSnappedPoint(Point cp)
        {
            if (pnlGUI.RasterVisible)
            {
                int newx = cp.X;
                int newy = cp.Y;
                int halfInterval = pnlGUI.Interval / 2;

                if (((newx - pnlGUI.OffsetX) % pnlGUI.Interval) <= halfInterval)
                    newx = (pnlGUI.Interval * ((newx - pnlGUI.OffsetX) / pnlGUI.Interval)) + pnlGUI.OffsetX;
                else if (((newx - pnlGUI.OffsetX) % pnlGUI.Interval >= (pnlGUI.Interval - halfInterval)))
                    newx = (pnlGUI.Interval * (((newx - pnlGUI.OffsetX) / pnlGUI.Interval) + 1)) + pnlGUI.OffsetX;

                if (((newy - pnlGUI.OffsetY) % pnlGUI.Interval) <= halfInterval)
                    newy = (pnlGUI.Interval * ((newy - pnlGUI.OffsetY) / pnlGUI.Interval)) + pnlGUI.OffsetY;
                else if (((newy - pnlGUI.OffsetY) % pnlGUI.Interval >= (pnlGUI.Interval - halfInterval)))
                    newy = (pnlGUI.Interval * (((newy - pnlGUI.OffsetY) / pnlGUI.Interval) + 1)) + pnlGUI.OffsetY;

                return new Point(newx, newy);
            }
            else
                return cp;       
        }

        private double GetSnappedAngle(double angle)
        {
            // Snapping happens only when Shift is the sole modifier held; the angle is rounded to
            // the nearest multiple of ANGLE_SNAP. With a step of 20, 47 gives a remainder of 7,
            // which is below half a step, so it becomes 40.
            if (Control.ModifierKeys == Keys.Shift)
            {
                double rest = angle % ANGLE_SNAP;
                if (rest < (ANGLE_SNAP / 2))
                    angle -= rest;
                else
                    angle += (ANGLE_SNAP - rest);
            }
            return angle;
        }

        /// <summary>
        /// Places the item's popup so its corner sits at the item centre, preferably above and to
        /// the left. It flips below or to the right when it would come too close to the top or left
        /// edge and fits on the other side, and it is clamped at 0.
        /// </summary>
        private Rectangle getPopPanelBounds(GuiButton gi)
        {
            int height = pnlGUI.Height;
            int width = pnlGUI.Width;

            int toolBoxHeight = gi.GetDisplayRect().Height;
            int toolBoxWidth = gi.GetDisplayRect().Width;

            int giWidth = gi.Width;
            int giHeight = gi.Height;

            int giCenterTop = gi.Top + (giHeight / 2);
            int giCenterLeft = gi.Left + (giWidth / 2);

            int top = giCenterTop - toolBoxHeight;
            // Example: panel 800x600, popup 200x150, item centre (70,60). top = -90, which is
            // below 7, and 60 + 150 < 600, so top becomes 60. By the same test, left becomes 70.
            if ((top < (toolBoxHeight / 20)) && (giCenterTop + toolBoxHeight < height))
                top = giCenterTop;

            if (top < 0)
                top = 0;

            int left = giCenterLeft - toolBoxWidth;
            if (left < (toolBoxWidth / 10) && giCenterLeft + toolBoxWidth < width)
                left = giCenterLeft;

            if (left < 0)
                left = 0;
            return new Rectangle(new Point(left, top), new Size(toolBoxWidth, toolBoxHeight));
        }

        private void SetItemToolTip(GuiButton gi)
        {
            if (gi == null)
                return;
            toolTip1.SetToolTip(gi, GetGuiButtonToolStripText(gi));
        }

        /// <summary>
        /// Builds the tooltip text from the button's function. Non-doorphone functions use the
        /// table's display string. Doorphone actions show a graph label, the target, the page
        /// target or a fixed label. Any exception or unknown action gives "?".
        /// </summary>
        private String GetGuiButtonToolStripText(GuiButton gi)
        {
            if (gi == null)
                return "";

            try
            {
                if (gi.mFncSet.mFnc != TTFunction.FUNCTION_VIDEODOORPHONE)
                    return WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(gi.mFncSet);
                else if (gi.mFncSet.Act == TTFunction.FUNC_ACTION_VID_DOORPHONE_SEE)
                {
                    return RsmGui.GetString("GRAPH") + ": " + WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(gi.mFncSet.GetExtraFncSet());
                }
                else
                {
                    switch (gi.mFncSet.Act)
                    {
                        case TTFunction.FUNC_ACTION_VID_DOORPHONE_OPEN:
                        case TTFunction.FUNC_ACTION_VID_DOORPHONE_OUTPUT:
                        case TTFunction.FUNC_ACTION_VID_DOORPHONE_CAMERA:
                            return gi.mTarget;
                        case TTFunction.FUNC_ACTION_VID_DOORPHONE_SWITCH_PAGE:
                            return RsmGui.GetString("GOTO_FNC") + ": " + gi.mPageTarget;
                        case TTFunction.FUNC_ACTION_VID_DOORPHONE_CALL:
                            return RsmGui.GetString("VIDEO_DOORPHONE");
                        default:
                            return "?";
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("SetItemToolTip error: " + ex.Message);
                return "?";
            }
        }

        internal void SetActiveGuiButton(GuiButton gb)
        {
            mActiveButton = gb;
        }

        public void AddGuiItem(GuiButton add, GuiButton remove)
        {
            if (remove != null)
                RemoveGuiItem(remove, false);
            DoipGuiTable guitable = GetActiveGui();
            if (guitable.TDS != TTGuiClass.serVus || !guitable.AutoGenerated)
            {
                GuiPage page = guitable.GetPageForRoomNr(mSelectedPageNr);
                page.mItems.Add(add);
            }
            AddGuiItem(add);
        }

        private void CreateGuiFromServus()
        {
            SetDefaultGuiIcons(TTGuiClass.serVus);
            DoipGuiTable guitable = new DoipGuiTable();
            guitable.mGuiDescription.mWidth = 293;
            guitable.TDS = TTGuiClass.serVus;
            int cnt = 0;
            string gName = "New GUI ";
            bool containsName;
            // Picks the lowest unused "New GUI n" name. If "New GUI 1" and "New GUI 2" exist, the
            // result is "New GUI 3".
            do
            {
                cnt++;
                containsName = false;
                foreach (DoipGuiTable gui in WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Values)
                {
                    if (gui.GetName().Equals(gName + cnt.ToString()))
                    {
                        containsName = true;
                        break;
                    }
                }
            } while (containsName);

            guitable.SetName(gName + cnt.ToString());
            // The address and port come from the first centrale only, and the port is that
            // centrale's port plus one.
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values.Count > 0 && WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[0] != null)
            {
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[0].IpAdres != null)
                {
                    // If copying fails, the exception is ignored and the GUI is still created,
                    // just without the address.
                    try
                    {
                        guitable.mIPAddress = String.Copy(WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[0].IpAdres);
                        guitable.mPortNr = WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[0].PortNr + 1;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            guitable.AutoGenerated = true;
            ScreenBuilder screenBuilder = new ScreenBuilder(WorkspaceContext.Current.DoipTableManager);
            screenBuilder.CheckScreenTable(guitable);
            if (guitable.GetAutoGeneratedPageList().Count == 0)
            {
                TTMessageBox.Show(RsmText.GetString("Empty_iSGUI"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
                WorkspaceContext.Current.DoipTableManager.DoipTable.AddGUI(guitable);
        }
        #endregion
    }
}
