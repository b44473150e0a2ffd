/*
 * Edits the four pages of buttons on an interface's OLED display. The constructor clones the
 * table, binds each page to its own OLEDPanel and tab, fills the icon category combo and the arrow
 * list, then loads the selected tab's current button. Picking a button on a panel, or through the
 * transparent overlay targets, runs oledPanel_ButtonChanged. That method sets the shared mButton,
 * mButtonNr, mCoupledButton and mSwitch, then fills the text boxes, icon list and arrow list while
 * mCodeEvent is held. The text, icon and arrow change handlers write into those buttons and call
 * RefreshPreviews, and OK puts the edited clone in place of the interface's table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.oledtable.oledtable;
using be.cyladex.prosoft.oled;

namespace be.cyladex.prosoft.forms{
    /// <summary>C# Class FormOLED</summary>
    public class FormOLED : Form{
        #region Declarations

        /// <summary>
        /// Category code of the icons shown in lsvIcons, starting at Lights. FillImageList lists
        /// only icons whose mIcon equals it, CheckButtonsEnabled tests it for 0, and
        /// cmbIcon_SelectedIndexChanged replaces it with the chosen combo entry's code.
        /// </summary>
        private int mIcon = (int) IconType.Lights;
        private FormMain frmMain;
        /// <summary>
        /// The cloned table this form edits. btnOK_Click assigns it to the interface, and until
        /// then the interface keeps its own table.
        /// </summary>
        public OLEDTable mTable;
        /// <summary>
        /// The button being edited, taken from mTable for the selected tab. Only
        /// oledPanel_ButtonChanged assigns it, and the text, icon and arrow handlers write into it.
        /// </summary>
        private OLEDButton mButton;
        /// <summary>
        /// Result of getCoupledButton for the current button, and possibly null. The arrow handler
        /// checks for null before writing the counterpart arrow.
        /// </summary>
        private OLEDButton mCoupledButton;
        /// <summary>
        /// The interface switch mapped to the current key. FillText and SelectArrow read its short
        /// and long function sets.
        /// </summary>
        private TTButton mSwitch;
        private AURUS_OLED_Interface mInterface;
        private TTDeviceList<int, TTSensor> mSensors;
        private TTDeviceList<int, TTAudioZone> mAudio;
        /// <summary>
        /// Zero-based position of mButton on its page. GetTextCoupled() and the coupled-button
        /// lookups in the text handlers use it together with the selected tab index.
        /// </summary>
        private int mButtonNr;
        /// <summary>
        /// While true, the text, icon, arrow and page-name handlers return without writing, so
        /// controls can be filled from the model without feeding those values back into it.
        /// </summary>
        private bool mCodeEvent = false;
        private ComboBox cmbIcon;
        private ListView lsvIcons;
        private OLEDPanel oledPanel1;
        private Panel pnlLeft;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private ButtonPanel buttonPanel1;
        private TextBox textBox2;
        private TextBox textBox1;
        private Label lblText2;
        private Label lblText1;
        private FlowLayoutPanel flpBottomLeft;
        private Button btnOK;
        private Button btnCancel;
        private Panel pnlCenter;
        private GroupBox grbOLED;
        private GroupBox grbButton;
        private GroupBox grbPreview;
        private GroupBox grbText;
        private GroupBox grbIcons;
        private ToolStrip toolStrip1;
        private ToolStripButton tsbNew;
        private ToolStripButton tsbEdit;
        private ToolStripButton tsbDelete;
        private ToolStripButton tsbCopy;
        private Panel pnlIconsList;
        private Panel pnlIconsButtons;
        private Panel pnlIconsIcon;
        private OLEDPanel oledPanel2;
        private OLEDPanel oledPanel3;
        private OLEDPanel oledPanel4;
        private Panel panel1;
        private ListView allArrows;
        private Panel pnlPage1;
        private Panel pnlPage2;
        private Panel pnlPage3;
        private Panel pnlPage4;
        private Label lblPageName1;
        private Label lblPageName2;
        private Label lblPageName3;
        private Label lblPageName4;
        private TextBox txbPageName1;
        private TextBox txbPageName2;
        private TextBox txbPageName3;
        private TextBox txbPageName4;
        private Panel pnlBottom;
        private FlowLayoutPanel flpBottomRight;
        private Button btnZones;
        private Panel panel2;
        private RadioButton rdbPreview;
        private RadioButton rdbShowButtons;
        private IContainer components = null;

        #endregion

        /// <summary>
        /// Works on a clone of the interface's OLED table (after CheckTable on the live one), so
        /// every edit here stays off the interface until OK assigns the clone back; Cancel just
        /// closes and the edits are lost. activePage must be 0 to 3.
        /// </summary>
        public FormOLED(FormMain parent, AURUS_OLED_Interface ii, TTDeviceList<int, TTSensor> sensors, TTDeviceList<int, TTAudioZone> audio, int activePage){
            frmMain = parent;
            this.mInterface = ii;
            // CheckTable runs on the live table before it is cloned, so the clone starts out in
            // the checked state.
            ii.mOledTable.CheckTable();
            this.mTable = (OLEDTable) ii.mOledTable.Clone();
            mSensors = sensors;
            mAudio = audio;
            InitializeComponent();

            // These settings replace the designer's SmallIcon view for the icon list.
            lsvIcons.HideSelection = false;
            lsvIcons.View = View.Tile;
            lsvIcons.TileSize = new Size(32, 32);
            // All four panels share one handler. It takes the page from tabControl1.SelectedIndex,
            // not from the sender's mIndex, so the page always follows the tab that is shown.
            this.oledPanel1.ButtonChanged += new OLEDPanelButtonChanged(oledPanel_ButtonChanged);
            this.oledPanel1.setPage(this.mTable.mPages[0], (global::be.cyladex.nbtbase.constants.Interfaces) ii.GetKind());
            this.oledPanel1.mIndex = 0;
            this.oledPanel1.mForm = this;
            this.oledPanel2.ButtonChanged += new OLEDPanelButtonChanged(oledPanel_ButtonChanged);
            this.oledPanel2.setPage(this.mTable.mPages[1], (global::be.cyladex.nbtbase.constants.Interfaces) ii.GetKind());
            this.oledPanel2.mIndex = 1;
            this.oledPanel2.mForm = this;
            this.oledPanel3.ButtonChanged += new OLEDPanelButtonChanged(oledPanel_ButtonChanged);
            this.oledPanel3.setPage(this.mTable.mPages[2], (global::be.cyladex.nbtbase.constants.Interfaces) ii.GetKind());
            this.oledPanel3.mIndex = 2;
            this.oledPanel3.mForm = this;
            this.oledPanel4.ButtonChanged += new OLEDPanelButtonChanged(oledPanel_ButtonChanged);
            this.oledPanel4.setPage(this.mTable.mPages[3], (global::be.cyladex.nbtbase.constants.Interfaces) ii.GetKind());
            this.oledPanel4.mIndex = 3;
            this.oledPanel4.mForm = this;
            // Tab headers take the page names, which needs at least four entries in mPages.
            for (int i = 0; i < 4; i++)
                tabControl1.TabPages[i].Text = this.mTable.mPages[i].mName;

            if (!this.mTable.getVertical()){
                // Horizontal layout only: the page-name panel grows so the OLED panel below it
                // sits vertically centred in the tab. With a 400 tab, 40 panel and 100 OLED panel:
                // (400 - 40) / 2 - 100 / 2 + 40 = 170.
                pnlPage1.MinimumSize = new Size(0,
                    ((this.tabPage1.Height - this.pnlPage1.Height) / 2 - this.oledPanel1.Height / 2) + this.pnlPage1.Height);
                pnlPage2.MinimumSize = new Size(0,
                    ((this.tabPage2.Height - this.pnlPage2.Height) / 2 - this.oledPanel2.Height / 2) + this.pnlPage2.Height);
                pnlPage3.MinimumSize = new Size(0,
                    ((this.tabPage3.Height - this.pnlPage3.Height) / 2 - this.oledPanel3.Height / 2) + this.pnlPage3.Height);
                pnlPage4.MinimumSize = new Size(0,
                    ((this.tabPage4.Height - this.pnlPage4.Height) / 2 - this.oledPanel4.Height / 2) + this.pnlPage4.Height);
            }

            // The left padding centres the button preview: with a 300 wide group and a 120 wide
            // panel it is 150 - 60 = 90.
            grbPreview.Padding = new Padding(
                (grbPreview.Size.Width / 2 - buttonPanel1.Width / 2),
                grbPreview.Padding.Top,
                grbPreview.Padding.Right,
                grbPreview.Padding.Bottom
            );
            grbOLED.MinimumSize = new Size(oledPanel1.MinimumSize.Width + 21, oledPanel1.MinimumSize.Height + 21);
            // The preview panel gets a reference back to this form, just as the ButtonPanels built
            // in getPreviewImage receive it through their constructor.
            buttonPanel1.mOledForm = this;

            //show page names
            txbPageName1.Text = mTable.mPages[0].mName;
            txbPageName2.Text = mTable.mPages[1].mName;
            txbPageName3.Text = mTable.mPages[2].mName;
            txbPageName4.Text = mTable.mPages[3].mName;

            // Lights is added first, so SelectIcon() falls back to Lights when it picks index 0.
            // This matches the starting value of mIcon.
            this.cmbIcon.Items.Clear();
            // Each item's index is a category code compared against OLEDIcon.mIcon. 0 is the user
            // category, the only one CheckButtonsEnabled allows to be edited or deleted.
            this.cmbIcon.Items.Add(new CmbObject(2, this.frmMain.RsmGui.GetString("Lights")));
            this.cmbIcon.Items.Add(new CmbObject(1, this.frmMain.RsmGui.GetString("Devices")));
            this.cmbIcon.Items.Add(new CmbObject(7, this.frmMain.RsmGui.GetString("Moods")));
            this.cmbIcon.Items.Add(new CmbObject(6, this.frmMain.RsmGui.GetString("Motors")));
            this.cmbIcon.Items.Add(new CmbObject(3, this.frmMain.RsmGui.GetString("Sensors")));
            this.cmbIcon.Items.Add(new CmbObject(9, this.frmMain.RsmGui.GetString("Audio")));
            this.cmbIcon.Items.Add(new CmbObject(10, this.frmMain.RsmGui.GetString("Miscellaneous")));
            this.cmbIcon.Items.Add(new CmbObject(0, this.frmMain.RsmGui.GetString("User")));
            var imageArrowlist = new ImageList();
            allArrows.HideSelection = false;
            allArrows.View = View.Tile;
            allArrows.TileSize = new Size(20, 20);
            allArrows.MinimumSize = new Size(100, 50);
            // Only arrows for the interface's orientation are listed, paired so a coupled button
            // can take the counterpart.
            List<OLEDArrow> allOledArrows = OLEDLibrary.GetPairedArrows(ii.Orientation == 1);
            for (int i = 0; i < allOledArrows.Count; i++){
                // Same item and image pairing as FillImageList: the index is taken before either
                // list grows.
                var arrowLvi = new ListViewItem("") {
                    ImageIndex = allArrows.Items.Count,
                    Tag = allOledArrows[i]
                };
                allArrows.Items.Add(arrowLvi);
                imageArrowlist.Images.Add(allOledArrows[i].mImage);
            }

            // Tile view draws its images from LargeImageList. SmallImageList is given the same
            // list so other views show the same images.
            allArrows.SmallImageList = imageArrowlist;
            allArrows.LargeImageList = imageArrowlist;

            // Setting SelectedIndex doesn't raise the event when the value is already 0, so the
            // handler is called directly to load the first button.
            tabControl1.SelectedIndex = activePage;
            tabControl1_SelectedIndexChanged(tabControl1, null);
            // Checking preview unchecks the designer default (show buttons), which runs
            // rdbShowButtons_CheckedChanged and clears mShowButtons on all four panels.
            rdbPreview.Checked = true;

            //add buttons to showpages
            foreach (TabPage page in tabControl1.TabPages) MakeOledBtns(page);
        }

        /// <summary>
        /// sender.mButton is the panel's 1-based selected button. mButtonNr keeps the 0-based index
        /// that the table and the text handlers use, so button 3 is stored as 2.
        /// </summary>
        private void oledPanel_ButtonChanged(OLEDPanel sender){
            mButtonNr = sender.mButton - 1;
            mButton = this.mTable.mPages[tabControl1.SelectedIndex].mButtons[sender.mButton - 1];
            // Looks up the coupled partner of the same page and index. It is null when the button
            // has none.
            mCoupledButton = this.mTable.getCoupledButton(tabControl1.SelectedIndex, sender.mButton - 1);
            // The title shows 1-based numbers for both values. Tab index 1 with button 3 shows
            // page 2, button 3.
            this.grbButton.Text = string.Format(frmMain.RsmText.GetString("PageAndButton"),
                (tabControl1.SelectedIndex + 1), sender.mButton);
            // Key numbers run 8 per page, and sender.mButton is 1-based, so page index 1, button 3
            // maps to key 1 * 8 + 3 - 1 = 10.
            this.mSwitch = this.mInterface.GetButtonForKey((tabControl1.SelectedIndex * 8) + sender.mButton - 1);
            // With no switch on this key, the text, icon and arrow controls keep showing the
            // previously selected button.
            if (this.mSwitch == null)
                return;

            // The button editor is locked only when neither the short nor the long function is
            // usable (function 0 or load -1).
            if (((this.mSwitch.getSFnc() == 0) || (this.mSwitch.getSFncSet().Load == -1)) &&
                ((this.mSwitch.getLFnc() == 0) || (this.mSwitch.getLFncSet().Load == -1))){
                // The lists are painted black when locked. Enabling again leaves their colour as
                // it is, and the designer already sets both to black.
                grbButton.Enabled = false;
                allArrows.BackColor = Color.Black;
                lsvIcons.BackColor = Color.Black;
            }
            else{
                grbButton.Enabled = true;
            }

            // The preview panel gets page and button numbers before SetButton and SetSwitch, so it
            // has its position before it draws.
            buttonPanel1.mButtonNr = mButtonNr;
            buttonPanel1.mPageNr = tabControl1.SelectedIndex;
            buttonPanel1.SetButton(mButton);
            buttonPanel1.SetSwitch(mSwitch);
            // mCodeEvent stays set while the controls are filled from the model, so their change
            // handlers don't write the same values back into the button.
            this.mCodeEvent = true;
            FillText();
            SelectIcon();
            SelectArrow();
            this.mCodeEvent = false;
        }

        /// <summary>
        /// After a new icon is saved, the button takes it and the combo jumps to its category.
        /// </summary>
        private void btnNewIcon_Click(object sender, EventArgs e){
            // The drawing dialog is modal. Nothing below runs until it closes, and nothing changes
            // unless it returns OK.
            var dlg = new FormDrawImage(frmMain);
            dlg.ShowDialog();
            if (dlg.DialogResult == DialogResult.OK){
                // The list is rebuilt first so the new icon exists as an item. SelectImage(true)
                // then switches the combo to its category, which rebuilds the list again when the
                // category changes, and selects it.
                FillImageList();
                mButton.mImageName = dlg.GetName();
                SelectImage(true);
                RefreshPreviews();
            }
        }

        private void btnEditIcon_Click(object sender, EventArgs e){
            if (lsvIcons.SelectedItems.Count == 0) return;
            // Each item's Tag holds the OLEDIcon it was built from in FillImageList.
            OLEDIcon selected = (OLEDIcon) lsvIcons.SelectedItems[0].Tag;
            var dlg = new FormDrawImage(frmMain, selected, true);
            dlg.ShowDialog();
            if (dlg.DialogResult == DialogResult.OK){
                FillImageList();
                mButton.mImageName = dlg.GetName();
                SelectImage(true);
                RefreshPreviews();
            }
        }

        /// <summary>
        /// The new Bitmaps give the copy its own images, so the drawing dialog doesn't change the
        /// source icon. An off image is copied only when the source has one.
        /// </summary>
        private void btnCopyIcon_Click(object sender, EventArgs e){
            if (lsvIcons.SelectedItems.Count == 0) return;
            OLEDIcon selected = (OLEDIcon) lsvIcons.SelectedItems[0].Tag;
            OLEDIcon toEdit;
            if (selected.mOffImage == null)
                toEdit = new OLEDIcon("", new Bitmap(selected.mOnImage), null, false, 0);
            else
                toEdit = new OLEDIcon("", new Bitmap(selected.mOnImage), new Bitmap(selected.mOffImage), false, 0);
            var dlg = new FormDrawImage(frmMain, toEdit, false);
            dlg.ShowDialog();
            // Unlike New and Edit, a copy only refreshes the list. The current button keeps its
            // image.
            if (dlg.DialogResult == DialogResult.OK){
                FillImageList();
            }
        }

        /// <summary>
        /// The icon is removed from the library before its files. A failed file delete is
        /// swallowed, so the library removal stands. Categories not listed in the switch look for
        /// their files in the base folder.
        /// </summary>
        private void btnDeleteIcon_Click(object sender, EventArgs e){
            if (lsvIcons.SelectedItems.Count == 0) return;
            OLEDIcon selected = (OLEDIcon) lsvIcons.SelectedItems[0].Tag;
            if (MessageBox.Show(
                    string.Format(frmMain.RsmText.GetString("msbText62"), selected.mName),
                    "CYLADEX " + frmMain.RsmPro.GetString("Domotic_System"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes){
                // The library is keyed by icon name.
                OLEDLibrary.mOledIcons.Remove(selected.mName);
                string folder = Application.StartupPath + "\\OLED Icons\\";
                switch (selected.mIcon){
                    case (int) IconType.Audio:
                        folder += "\\Cyladex\\audio";
                        break;
                    case (int) IconType.Devices:
                        folder += "\\Cyladex\\devices";
                        break;
                    case (int) IconType.Sensors:
                        folder += "\\Cyladex\\sensors";
                        break;
                    case (int) IconType.Lights:
                        folder += "\\Cyladex\\lights";
                        break;
                    case (int) IconType.Moods:
                        folder += "\\Cyladex\\moods";
                        break;
                    case (int) IconType.Motors:
                        folder += "\\Cyladex\\motors";
                        break;
                    case (int) IconType.User:
                        folder += "\\User";
                        break;
                }

                try{
                    // The "-on" file is always deleted. The "-off" file is deleted only when the
                    // icon has an off image in memory.
                    System.IO.File.Delete(folder + "\\" + selected.mName + "-on.gif");

                    if (selected.mOffImage != null)
                        System.IO.File.Delete(folder + "\\" + selected.mName + "-off.gif");
                }
                catch (Exception){
                }

                // The list is rebuilt so the removed icon is no longer offered.
                FillImageList();
                // CheckTable runs on the edited clone after the library loses an icon.
                mTable.CheckTable();
                RefreshPreviews();
            }
        }

        /// <summary>
        /// The toolbar state is updated before the mCodeEvent guard so it follows every selection,
        /// including code-driven ones. An empty selection leaves the button's image unchanged.
        /// </summary>
        private void lsvIcons_SelectedIndexChanged(object sender, EventArgs e){
            CheckButtonsEnabled();
            if (this.mCodeEvent) return;
            if ((this.lsvIcons.SelectedItems.Count == 0)){
                return;
            }

            // Writes through setImage, while the drawing dialogs' results are stored directly in
            // mImageName.
            mButton.setImage(((OLEDIcon) lsvIcons.SelectedItems[0].Tag).mName);
            RefreshPreviews();
        }

        /// <summary>
        /// A coupled button gets the counterpart of the chosen arrow. Clearing the selection clears
        /// both arrows.
        /// </summary>
        private void lsvArrows_SelectedIndexChanged(object sender, EventArgs e){
            if (this.mCodeEvent) return;
            if (allArrows.SelectedItems.Count > 0){
                // The chosen arrow's name goes to this button. The coupled button, if there is
                // one, gets that arrow's mCounterPart.
                mButton.ArrowName = ((OLEDArrow) allArrows.SelectedItems[0].Tag).mName;
                if (mCoupledButton != null)
                    mCoupledButton.ArrowName = ((OLEDArrow) allArrows.SelectedItems[0].Tag).mCounterPart;
            }
            else{
                mButton.ArrowName = "";
                if (mCoupledButton != null) mCoupledButton.ArrowName = "";
            }

            RefreshPreviews();
        }

        private void cmbIcon_SelectedIndexChanged(object sender, EventArgs e){
            // The stored value is the CmbObject's category code, not its position in the combo.
            // Choosing "Motors" sets mIcon to 6.
            mIcon = ((CmbObject) this.cmbIcon.SelectedItem).Index;

            // This handler doesn't check mCodeEvent. It also runs when code changes the combo, and
            // SelectImage(false) selects the button's icon only when it belongs to the new
            // category.
            FillImageList();
            SelectImage(false);
            CheckButtonsEnabled();
        }

        private void textBox1_TextChanged(object sender, EventArgs e){
            if (mCodeEvent) return;
            // Clear empties the whole list, so the second line goes too. With no lines left,
            // FillText then disables textBox2.
            if (textBox1.Text == ""){
                mButton.mText.Clear();
                if (GetTextCoupled()){
                    OLEDButton coupledButton = this.mTable.getCoupledButton(tabControl1.SelectedIndex, mButtonNr);

                    coupledButton.mText.Clear();
                }
            }
            else{
                string text = textBox1.Text;
                // A shared text is split at 8 characters: the first 8 stay on this button and the
                // rest go to the coupled one. "LIVINGROOM" stores "LIVINGRO" here and "OM" on the
                // partner.
                if (GetTextCoupled()){
                    OLEDButton coupledButton = this.mTable.getCoupledButton(tabControl1.SelectedIndex, mButtonNr);
                    string part2 = "";
                    if (text.Length > 8){
                        part2 = text.Substring(8);
                        text = text.Substring(0, 8);
                    }

                    // Text of 8 characters or fewer still writes an empty part to the coupled
                    // button, so an older second half is overwritten.
                    if (coupledButton.mText.Count == 0) coupledButton.mText.Add(part2);
                    else coupledButton.mText[0] = part2;
                }

                if (mButton.mText.Count == 0) mButton.mText.Add(text);
                else mButton.mText[0] = text;
            }

            // FillText rewrites the box, which moves the caret, so the caret position is saved and
            // restored around it.
            int editPosition = textBox1.SelectionStart;
            // mCodeEvent is false here, so FillText sets it itself and this handler doesn't
            // re-enter. FillText rebuilds the box from both buttons and cuts it to MaxLength.
            FillText();
            textBox1.SelectionStart = editPosition;
            RefreshPreviews();
        }

        private void textBox2_TextChanged(object sender, EventArgs e){
            if (this.mCodeEvent) return;
            if (textBox2.Text == ""){
                this.mButton.mText.RemoveAt(1);
                if (GetTextCoupled()){
                    OLEDButton coupledButton = this.mTable.getCoupledButton(tabControl1.SelectedIndex, mButtonNr);
                    // The coupled button's second line is removed only if it has one.
                    if (coupledButton.mText.Count > 1)
                        coupledButton.mText.RemoveAt(1);
                }
            }
            else{
                // Only reached with at least one line stored, because FillText keeps textBox2
                // disabled when mText is empty. A second line added here therefore lands at index
                // 1.
                string text = textBox2.Text;
                if (GetTextCoupled()){
                    OLEDButton coupledButton = this.mTable.getCoupledButton(tabControl1.SelectedIndex, mButtonNr);
                    string part2 = "";
                    if (text.Length > 8){
                        part2 = text.Substring(8);
                        text = text.Substring(0, 8);
                    }

                    // Index 0 is padded with an empty string so part2 lands at index 1.
                    if (coupledButton.mText.Count == 0) coupledButton.mText.Add("");
                    if (coupledButton.mText.Count == 1) coupledButton.mText.Add(part2);
                    else coupledButton.mText[1] = part2;
                }

                // With one stored line, Add places the text at index 1. With two or more, index 1
                // is overwritten.
                if (mButton.mText.Count < 2) mButton.mText.Add(text);
                else mButton.mText[1] = text;
            }

            int editPosition = this.textBox2.SelectionStart;
            this.textBox2.SelectionStart = editPosition;
            RefreshPreviews();
        }

        /// <summary>
        /// Each panel keeps its own selected button, so switching tabs reloads whichever button
        /// that page last had selected.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e){
            switch (tabControl1.SelectedIndex){
                case 0:
                    oledPanel_ButtonChanged(this.oledPanel1);

                    break;
                case 1:
                    oledPanel_ButtonChanged(this.oledPanel2);
                    break;
                case 2:
                    oledPanel_ButtonChanged(this.oledPanel3);

                    break;
                case 3:
                    oledPanel_ButtonChanged(this.oledPanel4);
                    break;
            }
        }

        /// <summary>
        /// Re-centres the preview and resizes the page-name boxes when the first box overruns its
        /// tab or falls more than 30 pixels short. All four use tabPage1's measurements.
        /// </summary>
        private void grbPreview_SizeChanged(object sender, EventArgs e){
            grbPreview.Padding = new Padding(
                (grbPreview.Size.Width / 2 - buttonPanel1.Width / 2),
                grbPreview.Padding.Top,
                grbPreview.Padding.Right,
                grbPreview.Padding.Bottom
            );
            // With a tab 300 wide, a box at Left 80 and Right 320 overruns. The new width is 300 -
            // 80 - 25 = 195, which puts Right at 275, inside the 270 to 300 window, so later
            // resizes leave it alone.
            if (txbPageName1.Right > this.tabPage1.Width || txbPageName1.Right < this.tabPage1.Width - 30){
                txbPageName1.Width = tabPage1.Width - txbPageName1.Left - 25;
                txbPageName2.Width = tabPage1.Width - txbPageName1.Left - 25;
                txbPageName3.Width = tabPage1.Width - txbPageName1.Left - 25;
                txbPageName4.Width = tabPage1.Width - txbPageName1.Left - 25;
            }
        }

        private void lsvIcons_SizeChanged(object sender, EventArgs e){
        }

        /// <summary>
        /// Hands the edited clone to the interface, replacing its table.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e){
            // The interface now holds the clone itself, including the pages the panels point at.
            this.mInterface.mOledTable = mTable;
            Close();
        }

        private void btnZones_Click(object sender, EventArgs e){
            // The zone dialog is given the interface itself, not the mTable clone.
            FormLCD dlg = new FormLCD(mInterface, mSensors, mAudio);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Tag holds the page index 0 to 3, set in the designer. A blank name isn't stored in the
        /// table, but the tab header still shows it.
        /// </summary>
        private void txbPageName_TextChanged(object sender, EventArgs e){
            if (mCodeEvent) return;
            TextBox txb = (TextBox) sender;
            // The designer stores Tag as an int from 0 to 3, so the unboxing cast matches the page
            // index.
            int tag = (int) txb.Tag;
            if (txb.Text.Trim() != "")
                //rename page
                this.mTable.mPages[tag].mName = txb.Text.Trim();
            // The header is updated even for a blank name, so the tab can show empty text while
            // the table keeps the old name.
            tabControl1.TabPages[tag].Text = txb.Text.Trim();
        }

        /// <summary>
        /// Only the panel on the selected tab is repainted here.
        /// </summary>
        private void rdbShowButtons_CheckedChanged(object sender, EventArgs e){
            // Only rdbShowButtons is wired. The two radios share panel2, so checking either one
            // changes this radio and runs this handler.
            oledPanel1.mShowButtons = rdbShowButtons.Checked;
            if (oledPanel1.mIndex == tabControl1.SelectedIndex) oledPanel1.Refresh();
            oledPanel2.mShowButtons = rdbShowButtons.Checked;
            if (oledPanel2.mIndex == tabControl1.SelectedIndex) oledPanel2.Refresh();
            oledPanel3.mShowButtons = rdbShowButtons.Checked;
            if (oledPanel3.mIndex == tabControl1.SelectedIndex) oledPanel3.Refresh();
            oledPanel4.mShowButtons = rdbShowButtons.Checked;
            if (oledPanel4.mIndex == tabControl1.SelectedIndex) oledPanel4.Refresh();
        }

        #region Images

        /// <summary>
        /// The image index equals the item count at insertion, so each item points at the image
        /// added in the same pass. Only icons of the current category (mIcon) are listed.
        /// </summary>
        private void FillImageList(){
            lsvIcons.Items.Clear();
            // A new ImageList is built on every fill. At 22 by 28 the on images are scaled to that
            // size.
            ImageList imageList = new ImageList();
            imageList.ImageSize = new Size(22, 28);
            lsvIcons.SmallImageList = imageList;
            lsvIcons.LargeImageList = imageList;
            // Items follow the library's Values order. The list is emptied first, so a category
            // with no icons leaves it blank.
            foreach (OLEDIcon icon in OLEDLibrary.mOledIcons.Values){
                if (icon.mIcon == mIcon){
                    imageList.Images.Add(icon.mOnImage);
                    ListViewItem item = new ListViewItem("");
                    item.Tag = icon;
                    item.ImageIndex = lsvIcons.Items.Count;
                    lsvIcons.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// With changeIcon set, the category combo is switched to the icon's category first.
        /// Otherwise the icon is only selected when it already belongs to the shown category.
        /// </summary>
        private void SelectImage(bool changeIcon){
            // An empty name clears the selection. The category combo is left as it is.
            if ((this.mButton.mImageName == null) || (this.mButton.mImageName == "")){
                lsvIcons.SelectedItems.Clear();
            }
            else{
                // The image name is used as the key into the icon library.
                int btnIcon = OLEDLibrary.mOledIcons[this.mButton.mImageName].mIcon;
                int cmbIcon = -1;
                if (this.cmbIcon.SelectedItem != null) cmbIcon = ((CmbObject) this.cmbIcon.SelectedItem).Index;
                if (changeIcon){
                    SelectIcon(btnIcon);
                }
                else{
                    if (btnIcon != cmbIcon){
                        return;
                    }
                }

                // The outer loop runs over the rebuilt list, after any category change made by
                // SelectIcon(btnIcon) above.
                foreach (ListViewItem lvi in lsvIcons.Items){
                    if (((OLEDIcon) lvi.Tag).mName.Equals(this.mButton.mImageName)){
                        // Raises mCodeEvent for the selection change unless a caller already holds
                        // it, so lsvIcons_SelectedIndexChanged doesn't reassign the button's
                        // image.
                        if (!mCodeEvent){
                            mCodeEvent = true;
                            lsvIcons.SelectedItems.Clear();
                            lvi.Selected = true;
                            mCodeEvent = false;
                        }
                        else{
                            lsvIcons.SelectedItems.Clear();
                            lvi.Selected = true;
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// When no combo entry has the given code, the combo is left unchanged. A change of entry
        /// raises cmbIcon_SelectedIndexChanged and rebuilds the list.
        /// </summary>
        private void SelectIcon(int btnIcon){
            foreach (CmbObject obj in cmbIcon.Items){
                if (obj.Index == btnIcon){
                    cmbIcon.SelectedItem = obj;
                    break;
                }
            }
        }

        /// <summary>
        /// Copy needs only a selection. Edit and delete are limited to the user category (mIcon 0).
        /// </summary>
        private void CheckButtonsEnabled(){
            // tsbNew isn't touched here, so a new icon can be drawn with or without a selection.
            if (lsvIcons.SelectedItems.Count == 0){
                tsbEdit.Enabled = false;
                tsbCopy.Enabled = false;
                tsbDelete.Enabled = false;
            }
            else{
                tsbCopy.Enabled = true;
                if (mIcon == 0){
                    tsbEdit.Enabled = true;
                    tsbDelete.Enabled = true;
                }
                else{
                    tsbEdit.Enabled = false;
                    tsbDelete.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Sets the text in the textboxes
        /// </summary>
        /// <remarks>Set mCodeEvent to true is called outside this function</remarks>
        private void FillText(){
            // Restores mCodeEvent only if this call set it, so a caller that already holds the
            // flag keeps it held when this returns.
            bool setCode = true;
            if (mCodeEvent) setCode = false;
            else mCodeEvent = true;
            // Both boxes are emptied while the flag is held, so their handlers return before the
            // model changes.
            textBox1.Text = "";
            textBox2.Text = "";
            // Both groups are re-enabled on every call. The cases below may disable them again for
            // the current button.
            grbIcons.Enabled = true;
            grbText.Enabled = true;
            // When set, textBox2 shows a fixed sample reading and is disabled. The stored second
            // line isn't put back into the box.
            bool disable1 = false;

            // The switch is on the short-press function. The Scenario case, though, tests the
            // long-press action.
            switch (mSwitch.getSFnc()){
                case (int) Functions.Dim:
                case (int) Functions.DimSoft:
                    disable1 = true;
                    textBox2.Text = "50%";
                    break;
                case (int) Functions.Motor:
                    // The motor is looked up in the workspace's device table by the short
                    // function's address. If none is found, or HashFeedback is false, the second
                    // line stays editable.
                    TTMotorBase motorBase = (TTMotorBase) WorkspaceContext.Current.DoipTableManager.DoipTable.GetDevice(mSwitch.getSFncSet().GetTTAdres());

                    if (motorBase != null && motorBase.HashFeedback()){
                        disable1 = true;
                        textBox2.Text = "50%";
                    }

                    break;
                case (int) Functions.Scenario:
                    // The sample "100%" is shown for long-press Toggle, Stop or Preset. Other
                    // scenario actions leave the second line editable.
                    if (((mSwitch.getLFncSet().Act == (int) ScenarioAction.Toggle) ||
                         (mSwitch.getLFncSet().Act == (int) ScenarioAction.Stop)) ||
                        (mSwitch.getLFncSet().Act == (int) ScenarioAction.Preset)){
                        disable1 = true;
                        textBox2.Text = "100%";
                    }

                    break;
                case (int) Functions.Ventilation:
                    disable1 = true;
                    // The sample text comes from the resource manager, not from a literal.
                    textBox2.Text = frmMain.RsmPS.GetString("DimFanFull");
                    break;
                case (int) Functions.Transparent:
                    switch (mSwitch.getSFncSet().Load){
                        case (int) LoadTransparentSensor.SoilMoisture:
                        case (int) LoadTransparentSensor.WindSpeed:
                        case (int) LoadTransparentSensor.RainSensor:
                        case (int) LoadTransparentSensor.TemperatureOutside2:
                        case (int) LoadTransparentSensor.RainLevel:
                        case (int) LoadTransparentSensor.RainLevel2:
                            // Coupled sensors of these loads lose their text and image and return
                            // early, leaving both text boxes and the icon group disabled.
                            if (mButton.IsCoupled != OLEDButton.COUPLE_NONE){
                                mButton.mText.Clear();
                                mButton.mImageName = null;
                                textBox1.Enabled = false;
                                textBox2.Enabled = false;
                                grbIcons.Enabled = false;
                                if (setCode) mCodeEvent = false;
                                return;
                            }

                            break;
                        case (int) LoadTransparentSensor.Temperature:
                        case (int) LoadTransparentSensor.TemperatureFloor:
                        case (int) LoadTransparentSensor.LightSensor:
                        case (int) LoadTransparentSensor.LightSensor2:
                        case (int) LoadTransparentSensor.CO2:
                        case (int) LoadTransparentSensor.Humidity:
                            if (mButton.IsCoupled != OLEDButton.COUPLE_NONE){
                                mButton.mImageName = null;
                                grbIcons.Enabled = false;
                            }

                            break;
                        case (int) LoadTransparentSensor.Audio:
                        case (int) LoadTransparentSensor.Audio2:
                            // Audio sensors keep their icon when coupled below. Other couplings
                            // drop the image and disable the icon group.
                            if (mButton.IsCoupled != OLEDButton.COUPLE_NONE && mButton.IsCoupled != OLEDButton.COUPLE_BELOW){
                                mButton.mImageName = null;
                                grbIcons.Enabled = false;
                            }

                            break;
                    }

                    break;
                case (int) Functions.HVAC:
                    switch (mSwitch.getSFncSet().Act){
                        case (int) HVACAction.AdjustSetpoint:
                        case (int) HVACAction.AdjustSetpointF:
                        case (int) HVACAction.SetSetpointSilvera:
                            disable1 = true;
                            // A coupled setpoint button loses its image and shows no sample. An
                            // uncoupled one shows the fixed "21.0°C" sample.
                            if (this.mButton.IsCoupled != OLEDButton.COUPLE_NONE){
                                this.mButton.mImageName = null;
                                grbIcons.Enabled = false;
                                textBox2.Text = "";
                            }
                            else{
                                textBox2.Text = "21.0°C";
                            }

                            break;
                        default:
                            break;
                    }

                    break;
                case (int) Functions.Audio:
                    switch (mSwitch.getSFncSet().Act){
                        case (int) AudioAction.VolumeUp:
                        case (int) AudioAction.VolumeDown:
                            if (mButton.IsCoupled != OLEDButton.COUPLE_NONE){
                                mButton.mImageName = null;
                                grbIcons.Enabled = false;
                                // For a coupled volume button the arrow follows the action rather
                                // than the arrow list.
                                if (mSwitch.getSFncSet().Act == (byte) AudioAction.VolumeDown) mButton.ArrowName =
                                    "Volume-down";
                                else mButton.ArrowName = "Volume-up";
                            }

                            break;
                        case (int) AudioAction.PlayAlarmSound:
                        case (int) AudioAction.AlarmClockState:
                            if (mButton.IsCoupled != OLEDButton.COUPLE_NONE){
                                mButton.mImageName = null;
                                grbIcons.Enabled = false;
                                // With grbText disabled, both text boxes stay unusable whatever
                                // their own Enabled is set to below.
                                grbText.Enabled = false;
                            }

                            break;
                        default:
                            break;
                    }

                    break;
                case (int) Functions.Weather:
                    switch (mSwitch.getSFncSet().Load){
                        case (int) LoadWeather.H275:
                        case (int) LoadWeather.TemperatureOutside:
                        case (int) LoadWeather.Windsterkte:
                        case (int) LoadWeather.Wind:
                        case (int) LoadWeather.Rain:
                            disable1 = true;
                            // These weather loads always show the "AUTO" sample, coupled or not.
                            textBox2.Text = "AUTO";
                            break;
                        case (int) LoadWeather.DroogState:
                        case (int) LoadWeather.RaindropCountTicker:
                            // The coupled case drops the image but leaves the second line
                            // editable. The uncoupled case shows "AUTO" and locks it.
                            if (mButton.IsCoupled != OLEDButton.COUPLE_NONE){
                                mButton.mImageName = null;
                                grbIcons.Enabled = false;
                            }
                            else{
                                disable1 = true;
                                textBox2.Text = "AUTO";
                            }

                            break;
                        default:
                            break;
                    }

                    break;
            }

            // Every path that reaches here enables the first box, including those where grbText
            // stays disabled.
            textBox1.Enabled = true;

            // The second box is enabled only when a first line exists, so a second line can't be
            // typed before the first.
            if (mButton.mText.Count > 0){
                FillTextBox(textBox1, 0);
                if (!disable1) textBox2.Enabled = true;
            }
            else{
                textBox1.Text = "";
                textBox2.Enabled = false;
            }

            // When disable1 is false and there is no second line, the box is emptied. Together
            // with the branch above, a single stored line gives an editable, empty textBox2.
            if (!disable1){
                if (mButton.mText.Count > 1){
                    FillTextBox(textBox2, 1);
                }
                else textBox2.Text = "";
            }
            else textBox2.Enabled = false;

            if (setCode) mCodeEvent = false;
        }

        /// <summary>
        /// Shows one text line. For a coupled pair it joins this button's part with the coupled
        /// part and allows 16 characters instead of 8.
        /// </summary>
        private void FillTextBox(TextBox textBox, int index){
            bool coupled = false;
            int length = 8;
            if (GetTextCoupled()){
                coupled = true;
                length = 16;
            }

            // MaxLength limits typing to 8 characters, or 16 for a shared text, matching the split
            // in the text handlers.
            textBox.MaxLength = length;
            string text = mButton.mText[index];
            if (coupled){
                var coupledButton = mTable.getCoupledButton(tabControl1.SelectedIndex, mButtonNr);
                // The partner's part is appended only if it has a line at the same index.
                // "LIVINGRO" plus "OM" shows "LIVINGROOM".
                if (coupledButton.mText.Count > index) text += coupledButton.mText[index];
            }

            // Stored parts longer than the limit are cut, so two 8-character parts exactly fill 16
            // characters.
            if (text.Length > length) text = text.Substring(0, length);
            textBox.Text = text;
        }

        /// <summary>
        /// Reads the coupling of the current tab and button, as set by oledPanel_ButtonChanged.
        /// </summary>
        public bool GetTextCoupled() => GetTextCoupled(tabControl1.SelectedIndex, mButtonNr);

        /// <summary>
        /// The coupling value that means "text shared" depends on orientation: COUPLE_RIGHT when
        /// vertical, COUPLE_BELOW when horizontal.
        /// </summary>
        public bool GetTextCoupled(int pagnr, int buttonnr){
            // Only this button's own IsCoupled is checked. Its partner, whose coupling value is
            // different, returns false.
            if (this.mTable.getVertical()){
                if (this.mTable.mPages[pagnr].mButtons[buttonnr].IsCoupled == OLEDButton.COUPLE_RIGHT)
                    return true;
            }
            else{
                if (this.mTable.mPages[pagnr].mButtons[buttonnr].IsCoupled == OLEDButton.COUPLE_BELOW)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// With no image set, the combo falls back to its first entry.
        /// </summary>
        private void SelectIcon(){
            // With no image, the category falls back to Lights, the first combo entry, which may
            // rebuild the icon list.
            if ((this.mButton.mImageName == null) || (this.mButton.mImageName == "")){
                this.cmbIcon.SelectedIndex = 0;
                lsvIcons.SelectedItems.Clear();
            }
            else{
                int icon = OLEDLibrary.mOledIcons[this.mButton.mImageName].mIcon;
                foreach (CmbObject obj in this.cmbIcon.Items){
                    if (obj.Index == icon){
                        this.cmbIcon.SelectedItem = obj;
                        break;
                    }
                }

                // The caller holds mCodeEvent, so this selection doesn't run
                // lsvIcons_SelectedIndexChanged's write back to the button.
                lsvIcons.SelectedItems.Clear();
                foreach (ListViewItem lvi in lsvIcons.Items){
                    if (((OLEDIcon) lvi.Tag).mName.Equals(mButton.mImageName)){
                        lvi.Selected = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Arrows are offered only for coupled masters (COUPLE_RIGHT or COUPLE_BELOW) whose
        /// function and action are listed below. Everything else hides the list. The function comes from the long press
        /// when the short press has none.
        /// </summary>
        private void SelectArrow(){
            bool select = false;
            if (mButton.IsCoupled == OLEDButton.COUPLE_RIGHT || mButton.IsCoupled == OLEDButton.COUPLE_BELOW){
                TTFncSet fnc = mSwitch.getSFncSet();
                // When the short press has no function, the long-press set decides. Motor actions
                // are then read from that set.
                if (fnc.mFnc == 0) fnc = mSwitch.getLFncSet();
                switch (fnc.mFnc){
                    case (int) Functions.Scenario:
                        // Simplified, this selects when the long action is Toggle or Stop, or the
                        // short action is Toggle or Stop.
                        if (!((mSwitch.getLFncSet().Act != (int) ScenarioAction.Toggle)
                              && (mSwitch.getSFncSet().Act != (int) ScenarioAction.Toggle)
                              && (mSwitch.getLFncSet().Act != (int) ScenarioAction.Stop))
                            || (mSwitch.getSFncSet().Act == (int) ScenarioAction.Stop))
                            select = true;
                        break;
                    case (int) Functions.Ventilation:
                        // Same pattern as Scenario, with StopOrToggle and Close: either press set
                        // to either action offers arrows.
                        if (!((mSwitch.getLFncSet().Act != (int) ValveAction.StopOrToggle)
                              && (mSwitch.getSFncSet().Act != (int) ValveAction.StopOrToggle)
                              && (mSwitch.getLFncSet().Act != (int) ValveAction.Close))
                            || (mSwitch.getSFncSet().Act == (int) ValveAction.Close))
                            select = true;
                        break;
                    case (int) Functions.Dim:
                        // A Dim button offers arrows only through its long function. Its long
                        // action must be On or Off.
                        if (mSwitch.getLFnc() == 2){
                            switch (mSwitch.getLFncSet().Act){
                                case (int) DimAction.On:
                                case (int) DimAction.Off:
                                    select = true;
                                    break;
                            }
                        }

                        break;
                    case (int) Functions.Motor:
                        switch (fnc.Act){
                            case (int) MotorAction.MoveRandomHeight:
                            case (int) MotorAction.MoveSmallHeight:
                            case (int) MotorAction.MoveCriticalHeight:
                            case (int) MotorAction.MoveHeight:
                                select = true;
                                break;
                        }

                        break;
                }
            }

            // Hiding the list leaves the button's ArrowName as it is.
            if (!select){
                allArrows.Visible = false;
            }
            else{
                // Clearing the selection raises lsvArrows_SelectedIndexChanged. Because the caller
                // holds mCodeEvent, that handler returns before it blanks the arrow names.
                allArrows.SelectedItems.Clear();
                allArrows.Visible = true;
                if ((mButton.ArrowName != null) && (mButton.ArrowName != ""))
                foreach (ListViewItem item in allArrows.Items){
                    if (((OLEDArrow) item.Tag).mName == mButton.ArrowName){
                        item.Selected = true;

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Composes a page image, 64x256 when vertical and 256x64 when horizontal. The keys of
        /// buttons are 1-based button numbers, and x/y give the origin subtracted from each
        /// rectangle.
        /// </summary>
        internal Image getPreviewImage(int index, SortedList<int, Rectangle> buttons, int x, int y){
            OLEDPage page = mTable.mPages[index];
            Bitmap image;
            // 8 * 8 by 32 * 8 gives 64 by 256, the portrait form of the 256 by 64 landscape image.
            if (page.getVertical())
                image = new Bitmap(8 * 8, 32 * 8);
            else
                image = new Bitmap(256, 64);
            Graphics graphics = Graphics.FromImage(image);
            for (int j = 0; j < buttons.Count; j++){
                // A new ButtonPanel renders each button off screen. For page 1, key 3 uses
                // mButtons[2] and the switch for key 1 * 8 + 3 - 1 = 10.
                ButtonPanel buttonPanel = new ButtonPanel(this, buttons.Keys[j] - 1, index);
                buttonPanel.SetButton(page.mButtons[buttons.Keys[j] - 1]);
                buttonPanel.SetSwitch(mInterface.GetButtonForKey((index * 8) + buttons.Keys[j] - 1));
                Bitmap buttonImage = buttonPanel.GetImage();
                // Each button is drawn at its rectangle minus the origin. A rectangle at (130, 40)
                // with x 100 and y 20 lands at (30, 20).
                graphics.DrawImage(buttonImage,
                    new Point(buttons.Values[j].X - x, buttons.Values[j].Y - y));
            }

            return image;
        }


        /// <summary>
        /// The OLED page repaints only in preview mode. The single-button preview always repaints.
        /// </summary>
        private void RefreshPreviews(){
            buttonPanel1.Refresh();
            // In show-buttons mode the page panel isn't repainted here.
            if (rdbPreview.Checked)
                switch (tabControl1.SelectedIndex){
                    case 0:
                        oledPanel1.Refresh();
                        break;
                    case 1:
                        oledPanel2.Refresh();
                        break;
                    case 2:
                        oledPanel3.Refresh();
                        break;
                    case 3:
                        oledPanel4.Refresh();
                        break;
                }
        }

        /// <summary>
        /// Maps an overlay button ID (1 to 8) to a point inside the OLED panel and lets the panel
        /// pick the button there.
        /// </summary>
        void oledBtn_Click(object sender, System.Windows.Forms.MouseEventArgs e){
            int x = 0;
            int y = 0;

            // The overlay IDs are the 1-based strings set in MakeOledBtns, so parsing yields 1 to
            // 8.
            int btnId = int.Parse(((OLED.TransparantButton) sender).ID);
            Console.WriteLine("pressed OLED btn " + btnId.ToString());

            if (mTable.getVertical()){
                // Vertical: odd IDs sit in the left column (x 123), even IDs in the right (x 153).
                // IDs 1-2, 3-4, 5-6 and 7-8 form rows 0 to 3, and y = row * 64 + 115, so ID 4
                // gives (153, 179).
                x = (btnId % 2 != 0) ? 123 : 153;

                btnId = btnId < 5 ? (btnId < 3 ? 0 : 1) : btnId < 7 ? 2 : 3;
                y = btnId * 64 + 115;
            }
            else{
                // Horizontal: IDs 1 to 4 use y 174 and IDs 5 to 8 use y 204. The column is ID - 1
                // or ID - 5, and x = column * 64 + 146, so ID 6 gives (210, 204).
                y = btnId <= 4 ? 174 : 204;
                btnId = btnId <= 4 ? btnId - 1 : btnId - 5;
                x = btnId * 64 + 146;
            }

            OLEDPanel oledPanel = null;
            // Each tab holds one OLEDPanel. The exact type match skips the label panel and the
            // overlay buttons.
            foreach (Control control in tabControl1.TabPages[tabControl1.SelectedIndex].Controls)
                if (control.GetType() == typeof(OLEDPanel))
                    oledPanel = (OLEDPanel) control;
            oledPanel.FindBtnAtLocation(new Point(x, y));
        }

        /// <summary>
        /// Places eight 50x50 transparent click targets over the tab's OLED panel, with 1-based
        /// string IDs that oledBtn_Click parses.
        /// </summary>
        private void MakeOledBtns(TabPage tabPage){
            // The overlay index lines up with oledBtn_Click. For example, vertical btnNr 3 sits at
            // (199, 183), and its ID 4 maps to (153, 179) in the right column of row 1.
            for (int btnNr = 0; btnNr < 8; btnNr++){
                var okButton = new OLED.TransparantButton();

                okButton.Width = 50;
                okButton.Height = 50;

                if (mTable.getVertical()){
                    //vertical
                    var xLoc = btnNr % 2 == 0 ? 37 : 199;
                    // Vertical: even indices go in the left column at x 37 and odd ones in the
                    // right at x 199. The pairs 0-1, 2-3, 4-5 and 6-7 take y 110, 183, 255 and
                    // 327.
                    var yLoc = (btnNr < 4 ? (btnNr < 2 ? 110 : 183) : (btnNr < 6 ? 255 : 327));
                    okButton.Location = new Point(xLoc, yLoc);
                }
                else{
                    // Horizontal x steps by 82 from 95 and wraps back by 328 past 400: btnNr 4
                    // gives 423, which wraps to 95, and btnNr 7 gives 669, which wraps to 341.
                    // Indices 0 to 3 sit at y 104 and 4 to 7 at y 287.
                    var xLoc = (btnNr * 82) + 95;
                    xLoc = xLoc < 400 ? xLoc : xLoc - 328;
                    // Horizontal btnNr 5 lands at (177, 287), and its ID 6 maps in oledBtn_Click
                    // to column 1 at y 204.
                    var yLoc = (btnNr < 4 ? 104 : 287);
                    okButton.Location = new Point(xLoc, yLoc);
                }

                okButton.BackColor = Color.Transparent;
                okButton.ID = (btnNr + 1).ToString() ?? "";
                okButton.MouseClick += oledBtn_Click;
                // The targets are children of the tab page, not of the OLED panel, so their
                // locations are in tab coordinates.
                tabPage.Controls.Add(okButton);
                // Brought to the front so the targets stay above the OLED panel and get the
                // clicks.
                okButton.BringToFront();
            }
        }

        #region Dispose

        protected override void Dispose(bool disposing){
            if (disposing && (components != null)){
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer code

        /// <summary>
        /// Builds and lays out the controls and wires the handlers. rdbShowButtons is checked
        /// before its CheckedChanged handler is attached, so that initial check runs no code. Each
        /// page-name box gets its page index in Tag. The constructor overrides some settings here,
        /// such as the icon list's view.
        /// </summary>
        private void InitializeComponent(){
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOLED));
            lsvIcons = new System.Windows.Forms.ListView();
            cmbIcon = new System.Windows.Forms.ComboBox();
            pnlLeft = new System.Windows.Forms.Panel();
            grbOLED = new System.Windows.Forms.GroupBox();
            tabControl1 = new System.Windows.Forms.TabControl();
            tabPage1 = new System.Windows.Forms.TabPage();
            oledPanel1 = new be.cyladex.prosoft.oled.OLEDPanel();
            pnlPage1 = new System.Windows.Forms.Panel();
            txbPageName1 = new System.Windows.Forms.TextBox();
            lblPageName1 = new System.Windows.Forms.Label();
            tabPage2 = new System.Windows.Forms.TabPage();
            oledPanel2 = new be.cyladex.prosoft.oled.OLEDPanel();
            pnlPage2 = new System.Windows.Forms.Panel();
            txbPageName2 = new System.Windows.Forms.TextBox();
            lblPageName2 = new System.Windows.Forms.Label();
            tabPage3 = new System.Windows.Forms.TabPage();
            oledPanel3 = new be.cyladex.prosoft.oled.OLEDPanel();
            pnlPage3 = new System.Windows.Forms.Panel();
            txbPageName3 = new System.Windows.Forms.TextBox();
            lblPageName3 = new System.Windows.Forms.Label();
            tabPage4 = new System.Windows.Forms.TabPage();
            oledPanel4 = new be.cyladex.prosoft.oled.OLEDPanel();
            pnlPage4 = new System.Windows.Forms.Panel();
            txbPageName4 = new System.Windows.Forms.TextBox();
            lblPageName4 = new System.Windows.Forms.Label();
            panel2 = new System.Windows.Forms.Panel();
            rdbPreview = new System.Windows.Forms.RadioButton();
            rdbShowButtons = new System.Windows.Forms.RadioButton();
            textBox2 = new System.Windows.Forms.TextBox();
            textBox1 = new System.Windows.Forms.TextBox();
            lblText2 = new System.Windows.Forms.Label();
            lblText1 = new System.Windows.Forms.Label();
            grbPreview = new System.Windows.Forms.GroupBox();
            buttonPanel1 = new be.cyladex.prosoft.oled.ButtonPanel();
            flpBottomLeft = new System.Windows.Forms.FlowLayoutPanel();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            pnlCenter = new System.Windows.Forms.Panel();
            grbButton = new System.Windows.Forms.GroupBox();
            grbIcons = new System.Windows.Forms.GroupBox();
            pnlIconsList = new System.Windows.Forms.Panel();
            pnlIconsButtons = new System.Windows.Forms.Panel();
            toolStrip1 = new System.Windows.Forms.ToolStrip();
            tsbNew = new System.Windows.Forms.ToolStripButton();
            tsbEdit = new System.Windows.Forms.ToolStripButton();
            tsbCopy = new System.Windows.Forms.ToolStripButton();
            tsbDelete = new System.Windows.Forms.ToolStripButton();
            pnlIconsIcon = new System.Windows.Forms.Panel();
            grbText = new System.Windows.Forms.GroupBox();
            allArrows = new System.Windows.Forms.ListView();
            panel1 = new System.Windows.Forms.Panel();
            pnlBottom = new System.Windows.Forms.Panel();
            flpBottomRight = new System.Windows.Forms.FlowLayoutPanel();
            btnZones = new System.Windows.Forms.Button();
            pnlLeft.SuspendLayout();
            grbOLED.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            pnlPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            pnlPage2.SuspendLayout();
            tabPage3.SuspendLayout();
            pnlPage3.SuspendLayout();
            tabPage4.SuspendLayout();
            pnlPage4.SuspendLayout();
            panel2.SuspendLayout();
            grbPreview.SuspendLayout();
            flpBottomLeft.SuspendLayout();
            pnlCenter.SuspendLayout();
            grbButton.SuspendLayout();
            grbIcons.SuspendLayout();
            pnlIconsList.SuspendLayout();
            pnlIconsButtons.SuspendLayout();
            toolStrip1.SuspendLayout();
            pnlIconsIcon.SuspendLayout();
            grbText.SuspendLayout();
            panel1.SuspendLayout();
            pnlBottom.SuspendLayout();
            flpBottomRight.SuspendLayout();
            SuspendLayout();
            // 
            // lsvIcons
            // 
            lsvIcons.BackColor = System.Drawing.Color.Black;
            lsvIcons.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(lsvIcons, "lsvIcons");
            lsvIcons.ForeColor = System.Drawing.Color.White;
            lsvIcons.MultiSelect = false;
            lsvIcons.Name = "lsvIcons";
            lsvIcons.ShowGroups = false;
            lsvIcons.UseCompatibleStateImageBehavior = false;
            lsvIcons.View = System.Windows.Forms.View.SmallIcon;
            lsvIcons.SelectedIndexChanged += lsvIcons_SelectedIndexChanged;
            lsvIcons.SizeChanged += lsvIcons_SizeChanged;
            // 
            // cmbIcon
            // 
            resources.ApplyResources(cmbIcon, "cmbIcon");
            cmbIcon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbIcon.FormattingEnabled = true;
            cmbIcon.Name = "cmbIcon";
            cmbIcon.SelectedIndexChanged += cmbIcon_SelectedIndexChanged;
            // 
            // pnlLeft
            // 
            resources.ApplyResources(pnlLeft, "pnlLeft");
            pnlLeft.Controls.Add(grbOLED);
            pnlLeft.Name = "pnlLeft";
            // 
            // grbOLED
            // 
            resources.ApplyResources(grbOLED, "grbOLED");
            grbOLED.Controls.Add(tabControl1);
            grbOLED.Controls.Add(panel2);
            grbOLED.Name = "grbOLED";
            grbOLED.TabStop = false;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Controls.Add(tabPage3);
            tabControl1.Controls.Add(tabPage4);
            resources.ApplyResources(tabControl1, "tabControl1");
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.SelectedIndexChanged += tabControl1_SelectedIndexChanged;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(oledPanel1);
            tabPage1.Controls.Add(pnlPage1);
            resources.ApplyResources(tabPage1, "tabPage1");
            tabPage1.Name = "tabPage1";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // oledPanel1
            // 
            resources.ApplyResources(oledPanel1, "oledPanel1");
            oledPanel1.Name = "oledPanel1";
            // 
            // pnlPage1
            // 
            resources.ApplyResources(pnlPage1, "pnlPage1");
            pnlPage1.Controls.Add(txbPageName1);
            pnlPage1.Controls.Add(lblPageName1);
            pnlPage1.Name = "pnlPage1";
            // 
            // txbPageName1
            // 
            resources.ApplyResources(txbPageName1, "txbPageName1");
            txbPageName1.Name = "txbPageName1";
            txbPageName1.Tag = 0;
            txbPageName1.TextChanged += txbPageName_TextChanged;
            // 
            // lblPageName1
            // 
            resources.ApplyResources(lblPageName1, "lblPageName1");
            lblPageName1.Name = "lblPageName1";
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(oledPanel2);
            tabPage2.Controls.Add(pnlPage2);
            resources.ApplyResources(tabPage2, "tabPage2");
            tabPage2.Name = "tabPage2";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // oledPanel2
            // 
            resources.ApplyResources(oledPanel2, "oledPanel2");
            oledPanel2.Name = "oledPanel2";
            // 
            // pnlPage2
            // 
            resources.ApplyResources(pnlPage2, "pnlPage2");
            pnlPage2.Controls.Add(txbPageName2);
            pnlPage2.Controls.Add(lblPageName2);
            pnlPage2.Name = "pnlPage2";
            // 
            // txbPageName2
            // 
            resources.ApplyResources(txbPageName2, "txbPageName2");
            txbPageName2.Name = "txbPageName2";
            txbPageName2.Tag = 1;
            txbPageName2.TextChanged += txbPageName_TextChanged;
            // 
            // lblPageName2
            // 
            resources.ApplyResources(lblPageName2, "lblPageName2");
            lblPageName2.Name = "lblPageName2";
            // 
            // tabPage3
            // 
            tabPage3.Controls.Add(oledPanel3);
            tabPage3.Controls.Add(pnlPage3);
            resources.ApplyResources(tabPage3, "tabPage3");
            tabPage3.Name = "tabPage3";
            tabPage3.UseVisualStyleBackColor = true;
            // 
            // oledPanel3
            // 
            resources.ApplyResources(oledPanel3, "oledPanel3");
            oledPanel3.Name = "oledPanel3";
            // 
            // pnlPage3
            // 
            resources.ApplyResources(pnlPage3, "pnlPage3");
            pnlPage3.Controls.Add(txbPageName3);
            pnlPage3.Controls.Add(lblPageName3);
            pnlPage3.Name = "pnlPage3";
            // 
            // txbPageName3
            // 
            resources.ApplyResources(txbPageName3, "txbPageName3");
            txbPageName3.Name = "txbPageName3";
            txbPageName3.Tag = 2;
            txbPageName3.TextChanged += txbPageName_TextChanged;
            // 
            // lblPageName3
            // 
            resources.ApplyResources(lblPageName3, "lblPageName3");
            lblPageName3.Name = "lblPageName3";
            // 
            // tabPage4
            // 
            tabPage4.Controls.Add(oledPanel4);
            tabPage4.Controls.Add(pnlPage4);
            resources.ApplyResources(tabPage4, "tabPage4");
            tabPage4.Name = "tabPage4";
            tabPage4.UseVisualStyleBackColor = true;
            // 
            // oledPanel4
            // 
            resources.ApplyResources(oledPanel4, "oledPanel4");
            oledPanel4.Name = "oledPanel4";
            // 
            // pnlPage4
            // 
            resources.ApplyResources(pnlPage4, "pnlPage4");
            pnlPage4.Controls.Add(txbPageName4);
            pnlPage4.Controls.Add(lblPageName4);
            pnlPage4.Name = "pnlPage4";
            // 
            // txbPageName4
            // 
            resources.ApplyResources(txbPageName4, "txbPageName4");
            txbPageName4.Name = "txbPageName4";
            txbPageName4.Tag = 3;
            txbPageName4.TextChanged += txbPageName_TextChanged;
            // 
            // lblPageName4
            // 
            resources.ApplyResources(lblPageName4, "lblPageName4");
            lblPageName4.Name = "lblPageName4";
            // 
            // panel2
            // 
            resources.ApplyResources(panel2, "panel2");
            panel2.Controls.Add(rdbPreview);
            panel2.Controls.Add(rdbShowButtons);
            panel2.Name = "panel2";
            // 
            // rdbPreview
            // 
            resources.ApplyResources(rdbPreview, "rdbPreview");
            rdbPreview.Name = "rdbPreview";
            rdbPreview.UseVisualStyleBackColor = true;
            // 
            // rdbShowButtons
            // 
            resources.ApplyResources(rdbShowButtons, "rdbShowButtons");
            rdbShowButtons.Checked = true;
            rdbShowButtons.Name = "rdbShowButtons";
            rdbShowButtons.TabStop = true;
            rdbShowButtons.UseVisualStyleBackColor = true;
            rdbShowButtons.CheckedChanged += rdbShowButtons_CheckedChanged;
            // 
            // textBox2
            // 
            resources.ApplyResources(textBox2, "textBox2");
            textBox2.Name = "textBox2";
            textBox2.TextChanged += textBox2_TextChanged;
            // 
            // textBox1
            // 
            resources.ApplyResources(textBox1, "textBox1");
            textBox1.Name = "textBox1";
            textBox1.TextChanged += textBox1_TextChanged;
            // 
            // lblText2
            // 
            resources.ApplyResources(lblText2, "lblText2");
            lblText2.Name = "lblText2";
            // 
            // lblText1
            // 
            resources.ApplyResources(lblText1, "lblText1");
            lblText1.Name = "lblText1";
            // 
            // grbPreview
            // 
            resources.ApplyResources(grbPreview, "grbPreview");
            grbPreview.Controls.Add(buttonPanel1);
            grbPreview.Name = "grbPreview";
            grbPreview.TabStop = false;
            grbPreview.SizeChanged += grbPreview_SizeChanged;
            // 
            // buttonPanel1
            // 
            resources.ApplyResources(buttonPanel1, "buttonPanel1");
            buttonPanel1.Name = "buttonPanel1";
            // 
            // flpBottomLeft
            // 
            resources.ApplyResources(flpBottomLeft, "flpBottomLeft");
            flpBottomLeft.Controls.Add(btnOK);
            flpBottomLeft.Controls.Add(btnCancel);
            flpBottomLeft.Name = "flpBottomLeft";
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // pnlCenter
            // 
            resources.ApplyResources(pnlCenter, "pnlCenter");
            pnlCenter.Controls.Add(grbButton);
            pnlCenter.Name = "pnlCenter";
            // 
            // grbButton
            // 
            resources.ApplyResources(grbButton, "grbButton");
            grbButton.Controls.Add(grbIcons);
            grbButton.Controls.Add(grbPreview);
            grbButton.Controls.Add(grbText);
            grbButton.Name = "grbButton";
            grbButton.TabStop = false;
            // 
            // grbIcons
            // 
            resources.ApplyResources(grbIcons, "grbIcons");
            grbIcons.Controls.Add(pnlIconsList);
            grbIcons.Controls.Add(pnlIconsButtons);
            grbIcons.Controls.Add(pnlIconsIcon);
            grbIcons.Name = "grbIcons";
            grbIcons.TabStop = false;
            // 
            // pnlIconsList
            // 
            resources.ApplyResources(pnlIconsList, "pnlIconsList");
            pnlIconsList.Controls.Add(lsvIcons);
            pnlIconsList.Name = "pnlIconsList";
            // 
            // pnlIconsButtons
            // 
            resources.ApplyResources(pnlIconsButtons, "pnlIconsButtons");
            pnlIconsButtons.Controls.Add(toolStrip1);
            pnlIconsButtons.Name = "pnlIconsButtons";
            // 
            // toolStrip1
            // 
            toolStrip1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(toolStrip1, "toolStrip1");
            toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { tsbNew, tsbEdit, tsbCopy, tsbDelete });
            toolStrip1.Name = "toolStrip1";
            toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // tsbNew
            // 
            tsbNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(tsbNew, "tsbNew");
            tsbNew.Name = "tsbNew";
            tsbNew.Click += btnNewIcon_Click;
            // 
            // tsbEdit
            // 
            tsbEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(tsbEdit, "tsbEdit");
            tsbEdit.Name = "tsbEdit";
            tsbEdit.Click += btnEditIcon_Click;
            // 
            // tsbCopy
            // 
            tsbCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(tsbCopy, "tsbCopy");
            tsbCopy.Name = "tsbCopy";
            tsbCopy.Click += btnCopyIcon_Click;
            // 
            // tsbDelete
            // 
            tsbDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(tsbDelete, "tsbDelete");
            tsbDelete.Name = "tsbDelete";
            tsbDelete.Click += btnDeleteIcon_Click;
            // 
            // pnlIconsIcon
            // 
            resources.ApplyResources(pnlIconsIcon, "pnlIconsIcon");
            pnlIconsIcon.Controls.Add(cmbIcon);
            pnlIconsIcon.Name = "pnlIconsIcon";
            // 
            // grbText
            // 
            resources.ApplyResources(grbText, "grbText");
            grbText.Controls.Add(allArrows);
            grbText.Controls.Add(panel1);
            grbText.Cursor = System.Windows.Forms.Cursors.Default;
            grbText.Name = "grbText";
            grbText.TabStop = false;
            // 
            // allArrows
            // 
            allArrows.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(allArrows, "allArrows");
            allArrows.Name = "allArrows";
            allArrows.TileSize = new System.Drawing.Size(25, 25);
            allArrows.UseCompatibleStateImageBehavior = false;
            allArrows.View = System.Windows.Forms.View.Tile;
            allArrows.SelectedIndexChanged += lsvArrows_SelectedIndexChanged;
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Controls.Add(textBox1);
            panel1.Controls.Add(textBox2);
            panel1.Controls.Add(lblText2);
            panel1.Controls.Add(lblText1);
            panel1.Name = "panel1";
            // 
            // pnlBottom
            // 
            resources.ApplyResources(pnlBottom, "pnlBottom");
            pnlBottom.Controls.Add(flpBottomLeft);
            pnlBottom.Controls.Add(flpBottomRight);
            pnlBottom.Name = "pnlBottom";
            // 
            // flpBottomRight
            // 
            resources.ApplyResources(flpBottomRight, "flpBottomRight");
            flpBottomRight.Controls.Add(btnZones);
            flpBottomRight.Name = "flpBottomRight";
            // 
            // btnZones
            // 
            resources.ApplyResources(btnZones, "btnZones");
            btnZones.Name = "btnZones";
            btnZones.UseVisualStyleBackColor = true;
            btnZones.Click += btnZones_Click;
            // 
            // FormOLED
            // 
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(pnlCenter);
            Controls.Add(pnlLeft);
            Controls.Add(pnlBottom);
            DoubleBuffered = true;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormOLED";
            ShowIcon = false;
            ShowInTaskbar = false;
            pnlLeft.ResumeLayout(false);
            pnlLeft.PerformLayout();
            grbOLED.ResumeLayout(false);
            grbOLED.PerformLayout();
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            pnlPage1.ResumeLayout(false);
            pnlPage1.PerformLayout();
            tabPage2.ResumeLayout(false);
            tabPage2.PerformLayout();
            pnlPage2.ResumeLayout(false);
            pnlPage2.PerformLayout();
            tabPage3.ResumeLayout(false);
            tabPage3.PerformLayout();
            pnlPage3.ResumeLayout(false);
            pnlPage3.PerformLayout();
            tabPage4.ResumeLayout(false);
            tabPage4.PerformLayout();
            pnlPage4.ResumeLayout(false);
            pnlPage4.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            grbPreview.ResumeLayout(false);
            grbPreview.PerformLayout();
            flpBottomLeft.ResumeLayout(false);
            flpBottomLeft.PerformLayout();
            pnlCenter.ResumeLayout(false);
            pnlCenter.PerformLayout();
            grbButton.ResumeLayout(false);
            grbButton.PerformLayout();
            grbIcons.ResumeLayout(false);
            grbIcons.PerformLayout();
            pnlIconsList.ResumeLayout(false);
            pnlIconsButtons.ResumeLayout(false);
            pnlIconsButtons.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            pnlIconsIcon.ResumeLayout(false);
            grbText.ResumeLayout(false);
            grbText.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            pnlBottom.ResumeLayout(false);
            pnlBottom.PerformLayout();
            flpBottomRight.ResumeLayout(false);
            flpBottomRight.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
