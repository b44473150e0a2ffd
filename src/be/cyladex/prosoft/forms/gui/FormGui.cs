/*
 * Edits one GUI table in a dialog: its name, type code (TDS), target resolution, skin, fullscreen
 * and audio flags, connection settings and its ordered list of pages. A constructor either takes
 * the object returned by Clone from an existing table or builds a new one, then InitForm loads
 * every control from mGuiTabel while mInit is true. After that, each control handler writes its
 * change straight into mGuiTabel and refreshes the preview and the image-size label. The page
 * handlers edit mPages and then rebuild lsbPages through fillPageList. btnOK_Click checks the IP
 * settings and that the name is unique, then adds or replaces the table in the workspace and
 * closes the form.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using be.cyladex.guitable.guitable;
using be.cyladex.guitable.usercontrols;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtbase.classes;
using be.cyladex.resources.Resources;
 
#endregion

namespace be.cyladex.prosoft.forms.gui
{
    public class FormGui : Form
    {
        /// <summary>
        /// The table being edited. All handlers read and write this one object, and btnOK_Click
        /// stores this same reference in the workspace.
        /// </summary>
        private DoipGuiTable mGuiTabel;
        private ResourceManager RsmGui;
        private FormMain FrmMain;
        /// <summary>
        /// Key used to write the table back into guis on OK. The value -1 makes OK call AddGUI
        /// instead.
        /// </summary>
        private int mIndex = -1;
        private string mComText;
        private ColorDialog colorDialog1;
        private Button btnNew;
        private Button btnDelete;
        private Label lblPageName;
        private TextBox txbPageName;
        private Label lblPageImage;
        private GroupBox grbGuiPages;
        private Label lblGuiName;
        private TextBox txbGuiName;
        private Label lblGuiTarget;
        private Button btnDown;
        private Button btnUp;
        private ComboBox cmbGuiTarget;
        private GroupBox grbPageSettings;
        private Button btnImage;
        private Label lblPageBackColor;
        private Button btnColor;
        private Panel pnlColorPreview;
        private ListBox lsbPages;
        private OpenFileDialog openFileDialog1;
        private string mSelectImg = "";
        private CheckBox chbFullscreen;
        private GroupBox groupBox1;
        private CheckBox chbAudioFeedback;
        private NumericUpDown nudHeight;
        private NumericUpDown nudWidth;
        private Label lblHeight;
        private Label lblWidth;
        /// <summary>
        /// While true, the handlers that check it return without writing to mGuiTabel. InitForm
        /// sets it, and the target and type handlers set it briefly around their own programmatic
        /// updates.
        /// </summary>
        private bool mInit = false;
        private Button btnClearImage;
        private Label lblSkin;
        private ComboBox cmbSkin;
        private Label lblGuiType;

        /// <summary>
        /// Items are keyed by TDS code through AddItem, and SelectedKey reads or selects by that
        /// code.
        /// </summary>
        private TTComboBox cmbGuiType;

        private GuiPreview guiPreview1;
        private TableLayoutPanel tableLayoutPanel1;
        private ConnectionSetter connectionSetter1;
        private GroupBox grbGeneral;
        private OKCancelPanel okCancelPanel1;
        private IContainer components = null;

        /// <summary>
        /// Opens an existing table. index is the key under which OK stores the edited object back
        /// into guis.
        /// </summary>
        public FormGui(DoipGuiTable gt, FormMain parent, int index)
        {
            // The dialog edits the object returned by Clone. On OK that object is written into
            // guis[mIndex].
            mGuiTabel = (DoipGuiTable)gt.Clone();
            FrmMain = parent;

            mIndex = index;
            InitForm();
            // An existing table opens with its first page selected and OK enabled.
            if (lsbPages.Items.Count > 0)
            {
                lsbPages.SelectedItem = lsbPages.Items[0];
                okCancelPanel1.OKButton.Enabled = true;
            }
            
        }
        /// <summary>
        /// mIndex stays -1, so OK adds this table instead of replacing an existing entry.
        /// </summary>
        public FormGui(FormMain parent, int tds)
        {
            FrmMain = parent;
            mGuiTabel = new DoipGuiTable();
            // The TDS is set before InitForm so that cmbGuiType selects it and FillcmbSkin offers
            // the skins for that type.
            mGuiTabel.TDS = tds;
            // The first page takes index 1, so btnNew_Click starts numbering further pages from 2.
            GuiPage widget = new GuiPage("Favorites", 1);
            // A 15105 panel starts with skin 2 and a black first page, matching what btnNew gives
            // skin-2 pages.
            if (tds == 15105)
            {
                mGuiTabel.mSkin = 2;
                widget.mBackColor = Color.Black;
            }
            mGuiTabel.mPages.Add(widget);
            InitForm();
        }

        public void InitForm()
        {
            // mInit is set before the designer code and the population steps so that the handlers
            // that check it ignore the events these assignments raise, and nothing in mGuiTabel is
            // overwritten while it is being shown.
            mInit = true;
            InitializeComponent();
            // With this line, Enter performs a click on OK, and that click runs btnOK_Click
            // through the handler added two lines below.
            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
                okCancelPanel1.OKButton.Click += btnOK_Click;
            // OK starts disabled. Setting txbGuiName.Text a few lines below raises TextChanged,
            // which enables it again when the name is non-empty, so this line must stay before
            // that assignment.
            okCancelPanel1.OKButton.Enabled = false;
            mComText = groupBox1.Text;
			 // Keeps the designer caption as the base text. UpdateImgSize rebuilds the label from
			 // this base each time, so the size suffix is replaced rather than appended again.
			 mSelectImg = lblPageImage.Text;
            // Source of the localized strings used across the form. It must exist before
            // FillcmbSkin and UpdateImgSize run, because both call GetString.
            RsmGui = new ResourceManager("be.cyladex.resources.Resources.GuiRes",
                                         typeof(ProsoftNames).Assembly);
            txbGuiName.Text = mGuiTabel.GetName();
            
            // The foreach below compares each preset with the stored description using
            // GuiDescription.Equals and stops at the first match.
            cmbGuiTarget.Items.Add(new GuiDescription(1024, 600, 10));
            cmbGuiTarget.Items.Add(new GuiDescription(1366, 768, 15));
            cmbGuiTarget.Items.Add(new GuiDescription(1366, 768, 19));
            cmbGuiTarget.Items.Add(new GuiDescription(800, 600));
            cmbGuiTarget.Items.Add(new GuiDescription(1024, 768));
            cmbGuiTarget.Items.Add(new GuiDescription(1152, 864));
            cmbGuiTarget.Items.Add(new GuiDescription(1400, 1050));
            cmbGuiTarget.Items.Add(new GuiDescription(1600, 1200));
            // This string must remain the last item. The fallback below selects it by position,
            // and every consumer tells it apart from presets by its type.
            cmbGuiTarget.Items.Add(RsmGui.GetString("CustomResolution"));
            foreach (object s in cmbGuiTarget.Items)
            {
                // The type test skips the last item, which is a string rather than a
                // GuiDescription.
                if (s.GetType() == typeof (GuiDescription))
                {
                    GuiDescription item = (GuiDescription) s;
                    if (item.Equals(mGuiTabel.mGuiDescription))
                    {
                        cmbGuiTarget.SelectedItem = item;
                        break;
                    }
                }
            }
            // No preset matched, so the last entry (the custom resolution string) is selected and
            // the stored size goes into the boxes. NumericUpDown throws if the value falls outside
            // 600..2000.
            if (cmbGuiTarget.SelectedItem == null)
            {
                cmbGuiTarget.SelectedItem =
                    cmbGuiTarget.Items[cmbGuiTarget.Items.Count - 1];
                lblWidth.Enabled = true;
                lblHeight.Enabled = true;
                nudHeight.Enabled = true;
                nudWidth.Enabled = true;
                nudWidth.Value = mGuiTabel.mGuiDescription.mWidth;
                nudHeight.Value = mGuiTabel.mGuiDescription.mHeight;
            }
            // The keys are the same TDS codes that are stored in mGuiTabel.TDS and compared
            // against 15100, 15105 and 15111 elsewhere in the form.
            cmbGuiType.AddItem(15100,"TDS15100: GUI");
            cmbGuiType.AddItem(15105, "TDS15105: GUI+");
            cmbGuiType.AddItem(15111, "TDS15111: Control tower");
            cmbGuiType.SelectedKey = mGuiTabel.TDS;
            // Runs after the type is selected, because the skin list depends on mGuiTabel.TDS.
            FillcmbSkin();
            // Both check boxes start checked in the designer, so a stored false raises
            // CheckedChanged here.
            chbFullscreen.Checked = mGuiTabel.mFullscreen;
            chbAudioFeedback.Checked = mGuiTabel.mAudio;
            GuiConnectionSetting setting = mGuiTabel.GetIPInfo();
            // With UseLocationIP, the address comes from the active central unit and the port is
            // one above its port, e.g. 5000 gives 5001.
            if (setting.UseLocationIP)
            {
                int port = FrmMain.ActiveCentrale.PortNr + 1;
                string ip = FrmMain.ActiveCentrale.IpAdres;
                setting = new GuiConnectionSetting(true, ip, port);
            }
            connectionSetter1.SetIPInfo(setting);
            // Must run after cmbGuiTarget has a selection, otherwise the size label is left
            // unchanged.
            UpdateImgSize();
            // The preview gets the stored size, skin and control-tower mode before the page list
            // selects a page and sets the background.
            guiPreview1.SetFullScreen(mGuiTabel.mFullscreen);
            guiPreview1.SetGuiSize(mGuiTabel.mGuiDescription.mWidth,
                mGuiTabel.mGuiDescription.mHeight);
            guiPreview1.SetSkin(mGuiTabel.mSkin);
            guiPreview1.SetControlTower(mGuiTabel.TDS == 15111);
            fillPageList();
            // Assumes at least one page: setting index 0 on an empty ListBox throws.
            lsbPages.SelectedIndex = 0;
            mInit = false;
        }

        /// <summary>
        /// Rebuilds the skin choices for the current TDS. 15100 offers only Classic (1) and 15111
        /// only Satin Black (2). Other types offer both and select the one equal to mSkin.
        /// </summary>
        private void FillcmbSkin()
        {
            // Outside init, any selection made below raises cmbSkin_SelectedIndexChanged, which
            // copies the chosen skin into mSkin. During init that handler returns early, which is
            // why the 15111 branch sets mSkin itself.
            cmbSkin.Items.Clear();
            if (mGuiTabel.TDS == 15100)
            {
                cmbSkin.Items.Add(new CmbObject(1, RsmGui.GetString("SkinClassic")));
                cmbSkin.SelectedIndex = 0;
            }
            else if (mGuiTabel.TDS == 15111)
            {
                cmbSkin.Items.Add(new CmbObject(2, RsmGui.GetString("SkinSatinBlack")));
                cmbSkin.SelectedIndex = 0;
                // Forced here because during init the skin handler does not run.
                mGuiTabel.mSkin = 2;
            }
            else
            {
                cmbSkin.Items.Add(new CmbObject(1, RsmGui.GetString("SkinClassic")));
                cmbSkin.Items.Add(new CmbObject(2, RsmGui.GetString("SkinSatinBlack")));
                // If mSkin is neither 1 nor 2, nothing is selected and SelectedItem stays null,
                // which the skin handler ignores.
                foreach (CmbObject item in cmbSkin.Items)
                {
                    if (item.Index == mGuiTabel.mSkin)
                    {
                        cmbSkin.SelectedItem = item;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Reloads lsbPages from mPages in list order. With no DisplayMember set, the ListBox shows
        /// each GuiPage through its string conversion. Clearing and reselecting raise
        /// lsbPages_SelectedIndexChanged, which refreshes the page controls. Callers that want
        /// another page selected must set it after this call.
        /// </summary>
        private void fillPageList()
        {
            lsbPages.Items.Clear();
            foreach (GuiPage widget in mGuiTabel.mPages)
                lsbPages.Items.Add(widget);
            if (lsbPages.Items.Count > 0)
                lsbPages.SelectedItem = lsbPages.Items[0];
            else lsbPages.SelectedItem = null;
        }
       

        /// <summary>
        /// Shows the usable background-image size as the resolution minus a skin frame. Skin 1 at
        /// 1024x600, not fullscreen, gives 957 x 548. Skin 2 on 15111 at 1366x768 in fullscreen
        /// gives 1066 x 699. Unknown skins subtract nothing. If no resolution is selected, the
        /// exception is swallowed and the label keeps its old text.
        /// </summary>
        private void UpdateImgSize()
        {
            try
            {
                int decBreedte = 0;
                int decHoogte = 0;
                switch (mGuiTabel.mSkin)
                {
                    case 1:
                        decBreedte = 67;
                        decHoogte = 52;
                        if (mGuiTabel.mFullscreen) decHoogte = 76;
                        break;
                    case 2:
                        decHoogte = 45;
                        if (mGuiTabel.mFullscreen) decHoogte = 69;
                        if (mGuiTabel.TDS == 15111)
                            decBreedte = 300;
                        break;
                }
                int breedte, hoogte;
                // A preset supplies its own size. The custom string falls back to the numeric
                // boxes.
                if (cmbGuiTarget.SelectedItem.GetType() == typeof(GuiDescription))
                {
                    GuiDescription item = (GuiDescription)cmbGuiTarget.SelectedItem;
                    breedte = item.mWidth - decBreedte;
                    hoogte = item.mHeight - decHoogte;
                }
                else
                {
                    // For example, skin 2 on 15105 with a custom 1280 x 1000, not fullscreen,
                    // gives 1280 x 955.
                    breedte = (int)nudWidth.Value - decBreedte;
                    hoogte = (int)nudHeight.Value - decHoogte;
                }
                lblPageImage.Text = mSelectImg +
                     " (" + RsmGui.GetString("Size") + "= " + breedte + " x " + hoogte + " )";
            }
            catch (Exception)
            {
            }

        }

       
        /// <summary>
        /// Commits the edited name to mGuiTabel when focus leaves the box.
        /// </summary>
        private void txbGuiName_Leave(object sender, EventArgs e)
        {
            // An empty name is refused. A name SetName rejects is also reverted.
            if (txbGuiName.Text.Equals(""))
                txbGuiName.Text = mGuiTabel.GetName();
            else
            {
                if (mGuiTabel.SetName(txbGuiName.Text))
                {
                    lblGuiTarget.Enabled = true;
                    cmbGuiTarget.Enabled = true;
                    grbGuiPages.Enabled = true;
                }
                else txbGuiName.Text = mGuiTabel.GetName();
            }
        }

        #region Pages

        /// <summary>
        /// Runs on every keystroke and on the assignment in InitForm, so clearing the box disables
        /// OK at once.
        /// </summary>
        private void txbGuiName_TextChanged(object sender, EventArgs e)
        {
            bool enable = false;
            // Everything except the page-settings group, including OK, depends only on the name
            // being non-empty.
            if (txbGuiName.Text.Length > 0)
                enable = true;
            lblGuiType.Enabled = enable;
            cmbGuiType.Enabled = enable;
            lblGuiTarget.Enabled = enable;
            cmbGuiTarget.Enabled = enable;
            chbAudioFeedback.Enabled = enable;
            chbFullscreen.Enabled = enable;
            cmbSkin.Enabled = enable;
            lblSkin.Enabled = enable;
            groupBox1.Enabled = enable;
            grbGuiPages.Enabled = enable;
            okCancelPanel1.OKButton.Enabled =enable;
        }

        /// <summary>
        /// Keeps the page settings, the preview and the move and delete buttons in step with the
        /// selected page. btnDelete_Click also calls it directly.
        /// </summary>
        private void lsbPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lsbPages.SelectedItem == null)
            {
                grbPageSettings.Enabled = false;
                btnDelete.Enabled = false;
                btnDown.Enabled = false;
                btnUp.Enabled = false;
                txbPageName.Text = "";
                guiPreview1.SetBackgroundImage(null);
                guiPreview1.SetBackgroundColor(Color.White);
                pnlColorPreview.BackColor = Color.White;
            }
            else
            {
                GuiPage widget = (GuiPage) lsbPages.SelectedItem;
                grbPageSettings.Enabled = true;
                // Delete is offered only with more than one page, so a table always keeps at least
                // one.
                if (lsbPages.Items.Count > 1) btnDelete.Enabled = true;
                else btnDelete.Enabled = false;
                txbPageName.Text = widget.mName;
                guiPreview1.SetBackgroundImage(widget.GetImage());
                guiPreview1.SetBackgroundColor(widget.mBackColor);
                pnlColorPreview.BackColor = widget.mBackColor;
                // With a single page, index 0 is also the last index, so both Up and Down end up
                // disabled.
                if (lsbPages.SelectedIndex == 0)
                    btnUp.Enabled = false;
                else btnUp.Enabled = true;
                if (lsbPages.SelectedIndex == lsbPages.Items.Count - 1)
                    btnDown.Enabled = false;
                else btnDown.Enabled = true;
            }
        }

        /// <summary>
        /// Also runs when focus moves to OK, so a name typed just before pressing OK is kept.
        /// </summary>
        private void txbPageName_Leave(object sender, EventArgs e)
        {
            if (lsbPages.SelectedItem == null)
                return;
            GuiPage widget = (GuiPage) lsbPages.SelectedItem;
            // An empty name is refused and the previous one is restored.
            if (txbPageName.Text.Equals(""))
                txbPageName.Text = widget.mName;
            else widget.mName = txbPageName.Text;
            // Rebuilt so the ListBox shows the new name. The page is reselected because
            // fillPageList selects the first one.
            fillPageList();
            lsbPages.SelectedItem = widget;
        }

        private void btnImage_Click(object sender, EventArgs e)
        {

            string strFiles = RsmGui.GetString("IMAGE_FILES");
            // The filter is a description and its pattern list separated by a vertical bar. The
            // description is localized and the patterns are fixed.
            openFileDialog1.Filter = strFiles +" (*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG";
            // Clears the designer default so the dialog opens with an empty file name.
            openFileDialog1.FileName = "";

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The page-settings group is disabled when nothing is selected, so a page is
                // always selected here.
                GuiPage widget = (GuiPage) lsbPages.SelectedItem;
                widget.SetImage(openFileDialog1.FileName);
                guiPreview1.SetBackgroundImage(widget.GetImage());
            }
        }

        /// <summary>
        /// Wired to btnClearImage in InitializeComponent. Passing null to SetImage removes the page
        /// background image, and the background colour stays as it is.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            GuiPage widget = (GuiPage)lsbPages.SelectedItem;
            widget.SetImage(null);
            guiPreview1.SetBackgroundImage(null);
        }

        /// <summary>
        /// Also reached by double-clicking pnlColorPreview. The colour goes into the selected page,
        /// the swatch and the preview together.
        /// </summary>
        private void btnColor_Click(object sender, EventArgs e)
        {
            GuiPage widget = (GuiPage) lsbPages.SelectedItem;
            colorDialog1.Color = widget.mBackColor;
            // The dialog result is ignored. On cancel, Color keeps the value preset above, so the
            // page colour is written back unchanged.
            colorDialog1.ShowDialog();
            Color color = colorDialog1.Color;
            widget.mBackColor = color;
            pnlColorPreview.BackColor = color;
            guiPreview1.SetBackgroundColor(color);
        }

        private void pnlColorPreview_DoubleClick(object sender, EventArgs e)
        {
           
            btnColor_Click(sender, e);
        }

        #endregion

        #region OK, new, delete, up, down

        /// <summary>
        /// Checks run in this order: valid IP settings, then a name unused by other tables, then a
        /// name that is not blank. Only when all three pass is the table stored, the IP settings
        /// applied, SetSaved(false) called on the main form, and the form closed.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Focus moves to the OK button first so that a pending Leave on txbGuiName or
            // txbPageName commits its text before the name and IP checks below read it.
            okCancelPanel1.OKButton.Focus();
            if (!connectionSetter1.HasValidIpInfo())
            {
                TTMessageBox.Show(RsmGui.GetString("msbText3"), MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            else
            {
                bool naamBestaatAL = false;
                // guis is read by its Values here and written by key below, with mIndex as that
                // key.
                foreach (DoipGuiTable dgt in WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Values)
                {
                    // The table's own stored entry is skipped by key, so re-saving under an
                    // unchanged name is not reported as a duplicate.
                    if (dgt.mKey != mGuiTabel.mKey && dgt.GetName() == mGuiTabel.GetName())
                    {
                        naamBestaatAL = true;
                        break;
                    }
                }
                if (naamBestaatAL)
                {
                    MessageBox.Show(RsmGui.GetString("msbText12"), "CYLADEX " + FrmMain.RsmPro.GetString("Domotic_System"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txbGuiName.Focus();
                }
                else
                    if (!mGuiTabel.GetName().Trim().Equals(""))
                    {
                        if (mIndex == -1)
                            WorkspaceContext.Current.DoipTableManager.DoipTable.AddGUI(mGuiTabel);
                        else
                            WorkspaceContext.Current.DoipTableManager.DoipTable.guis[mIndex] = mGuiTabel;
                        // Runs after the table is stored; it acts on the same mGuiTabel reference
                        // held in the workspace.
                        mGuiTabel.SetIpInfo(connectionSetter1.GetIPInfo());
                        FrmMain.SetSaved(false);
                        Close();
                        // Dispose follows Close.
                        Dispose();
                    }
            }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // Picks the lowest unused page index starting at 1, e.g. existing 1, 2, 4 gives 3. The
            // display name uses count+1 and can repeat an existing name.
            int index = 1;
            List<int> indexen = new List<int>();
            foreach (GuiPage widget in mGuiTabel.mPages)
            {
                indexen.Add(widget.GetIndex());
            }
            while (indexen.Contains(index))
                index++;
            GuiPage widget2 = new GuiPage(
                RsmGui.GetString("PAGE") + " " + (mGuiTabel.mPages.Count + 1), index);
            // Pages added under skin 2 start black, matching the first page that the 15105
            // constructor creates.
            if (mGuiTabel.mSkin == 2) widget2.mBackColor = Color.Black;
            mGuiTabel.mPages.Add(widget2);
            fillPageList();
            lsbPages.SelectedItem = widget2;
            okCancelPanel1.OKButton.Enabled = true;
            // Focus goes to the new page's name with its text selected. Leaving the box then
            // commits any rename through txbPageName_Leave.
            txbPageName.Focus();
            txbPageName.SelectAll();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Delete is enabled only when a page is selected and there is more than one, so the
            // cast yields a page.
            GuiPage widget = (GuiPage) lsbPages.SelectedItem;
            string text = string.Format(RsmGui.GetString("DELETE_PAGE"), widget.mName);
            // The page name is inserted into the localized DELETE_PAGE text through string.Format.
            if (MessageBox.Show(text, "CYLADEX " + FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                mGuiTabel.mPages.Remove(widget);
            // The list is rebuilt whether or not the deletion was confirmed.
            fillPageList();
            if (!(mGuiTabel.mPages.Count > 1))
                btnDelete.Enabled = false;

            // Called explicitly because fillPageList may leave the selected index at 0 unchanged,
            // and then no event refreshes the buttons.
            lsbPages_SelectedIndexChanged(sender, e);
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            GuiPage widget = (GuiPage) lsbPages.SelectedItem;
            // Up is disabled at index 0, so index - 1 is never negative. Index 2 moves to 1.
            int index = mGuiTabel.mPages.IndexOf(widget);
            mGuiTabel.mPages.Remove(widget);
            mGuiTabel.mPages.Insert(index - 1, widget);
            fillPageList();
            // Reselecting after fillPageList keeps the moved page selected, and its selection
            // event recomputes Up and Down for the new position.
            lsbPages.SelectedItem = widget;
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            GuiPage widget = (GuiPage)lsbPages.SelectedItem;
            // After Remove the list is one shorter, so index + 1 lands after the former next item:
            // [A,B,C] moving A gives [B,A,C]. Down is disabled on the last page.
            int index = mGuiTabel.mPages.IndexOf(widget);
            mGuiTabel.mPages.Remove(widget);
            mGuiTabel.mPages.Insert(index + 1, widget);
            fillPageList();
            lsbPages.SelectedItem = widget;
        }
    

       
        #endregion

        /// <summary>
        /// The fullscreen flag changes the skin frame height in UpdateImgSize. Skin 1 subtracts 76
        /// instead of 52, so 1024x600 shows 957 x 524.
        /// </summary>
        private void chbFullscreen_CheckedChanged(object sender, EventArgs e)
        {
            
            mGuiTabel.mFullscreen = chbFullscreen.Checked;
            UpdateImgSize();
            guiPreview1.SetFullScreen(chbFullscreen.Checked);

        }
      

        /// <summary>
        /// Only the audio flag on mGuiTabel changes. Nothing in the preview depends on it.
        /// </summary>
        private void chbAudioFeedback_CheckedChanged(object sender, EventArgs e)
        {
            if (mInit) return;
            mGuiTabel.mAudio = chbAudioFeedback.Checked;
            
        }
        /// <summary>
        /// Switches between a preset size and a custom size, and enables the width and height boxes
        /// only for custom.
        /// </summary>
        private void cmbGuiTarget_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInit)
                return;
            // SelectedIndex -1 skips both branches, but the preview and the label are still
            // refreshed from the current description.
            if (!(cmbGuiTarget.SelectedIndex == -1) &&
                cmbGuiTarget.SelectedItem.GetType() == typeof(GuiDescription))
            {
                GuiDescription item = (GuiDescription)cmbGuiTarget.SelectedItem;
                mGuiTabel.mGuiDescription = item;
                lblWidth.Enabled = false;
                lblHeight.Enabled = false;
                nudHeight.Enabled = false;
                nudWidth.Enabled = false;
                // mInit suppresses the nudWidth/nudHeight handlers, so copying the preset into the
                // boxes does not write back into mGuiDescription.
                mInit = true;
                nudHeight.Value = item.mHeight;
                nudWidth.Value = item.mWidth;
                mInit = false;
            }
            else if (!(cmbGuiTarget.SelectedIndex == -1))
            {
                lblWidth.Enabled = true;
                lblHeight.Enabled = true;
                nudHeight.Enabled = true;
                nudWidth.Enabled = true;
                // Custom size: the boxes are loaded with mInit false, so their handlers write the
                // same values back into mGuiDescription.
                mGuiTabel.mGuiDescription = new GuiDescription(mGuiTabel.mGuiDescription.mWidth,
                    mGuiTabel.mGuiDescription.mHeight);
                nudWidth.Value = mGuiTabel.mGuiDescription.mWidth;
                nudHeight.Value = mGuiTabel.mGuiDescription.mHeight;
                mGuiTabel.mGuiDescription.SetMaiorType(0);
            }
            // Reached in both cases, so the preview always shows the resulting size.
            guiPreview1.SetGuiSize(mGuiTabel.mGuiDescription.mWidth,
                mGuiTabel.mGuiDescription.mHeight);
            UpdateImgSize();
        }

        /// <summary>
        /// The box is enabled only for a custom size. A new width goes straight into the
        /// description, e.g. 1280 with skin 1 gives an image width of 1213.
        /// </summary>
        private void nudWidth_ValueChanged(object sender, EventArgs e)
        {
            if (mInit) return;
            mGuiTabel.mGuiDescription.mWidth = (int)nudWidth.Value;
            guiPreview1.SetGuiSize(mGuiTabel.mGuiDescription.mWidth,
                mGuiTabel.mGuiDescription.mHeight);
            UpdateImgSize();
        }

        /// <summary>
        /// The counterpart of the width handler. A new height such as 900 with skin 2, not
        /// fullscreen, gives an image height of 855.
        /// </summary>
        private void nudHeight_ValueChanged(object sender, EventArgs e)
        {
            if (mInit) return;
            mGuiTabel.mGuiDescription.mHeight = (int)nudHeight.Value;
            guiPreview1.SetGuiSize(mGuiTabel.mGuiDescription.mWidth,
                mGuiTabel.mGuiDescription.mHeight);
            UpdateImgSize();
        }

        /// <summary>
        /// Applies the chosen skin to the table, re-checks the affected buttons on every page, then
        /// refreshes the image-size label and the preview skin.
        /// </summary>
        private void cmbSkin_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInit) return;
            // Null when the skin list was just cleared.
            if (cmbSkin.SelectedItem != null)
            {
                mGuiTabel.mSkin = ((CmbObject)cmbSkin.SelectedItem).Index;
                foreach (GuiPage page in mGuiTabel.mPages)
                {
                    foreach (GuiButton item in page.mItems)
                    {
                        // For the listed function codes the button's popup size is re-checked
                        // against the new skin.
                        if (item.mFncSet.mFnc != 216)

                        switch (item.mFncSet.mFnc)
                        {
                            case 2:
                            case 20:
                            case 31:
                            case 217:
                                // Gets the new skin number together with the button, so the popup
                                // size is checked against the skin just chosen.
                                FrmMain.CheckGuiButtonPopUpSize(mGuiTabel.mSkin, item);
                                break;
                        }
                    }
                }
                UpdateImgSize();
                guiPreview1.SetSkin(mGuiTabel.mSkin);
            }
        }

        /// <summary>
        /// Changes the table type only after the LIC_NEEDED question is answered Yes, plus the
        /// control-tower question when it applies.
        /// </summary>
        private void cmbGuiType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Evaluated before the mInit check, so it also applies when SelectedKey is set during
            // initial load. A control-tower table gets no new pages.
            btnNew.Enabled = !(cmbGuiType.SelectedKey == 15111);
            if (mInit) return;

            if (TTMessageBox.Show(RsmGui.GetString("LIC_NEEDED"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Information)
                == DialogResult.Yes)
            {
                bool change = true;
                if (cmbGuiType.SelectedKey == 15111)
                {
                    // Converting to a control tower with several pages needs a second
                    // confirmation. The extra pages are not removed here.
                    if (mGuiTabel.mPages.Count > 1)
                    {
                        if (TTMessageBox.Show(RsmGui.GetString("ChangeToControlTower"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Information)
                == DialogResult.No) change = false;
                    }
               
            }
                // The TDS is taken from the selected item's Index while the check above uses
                // SelectedKey. FillcmbSkin then restricts the skins to the new type.
                if (change)
                {
                    mGuiTabel.TDS = cmbGuiType.SelectedItem.Index;

                    guiPreview1.SetControlTower(mGuiTabel.TDS == 15111);
                    FillcmbSkin();
                    // Reloading the list selects the first page again and refreshes the page
                    // buttons.
                    fillPageList();
                    return;
                }
            }
            // Declined or cancelled: the combo is put back to the stored TDS under mInit, so this
            // handler does not prompt again.
            mInit = true;
            cmbGuiType.SelectedKey = mGuiTabel.TDS;
            mInit = false;
        }

        /// <summary>
        /// With disposing true, the components container is released before the base Form disposes
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. It creates the controls, applies localized sizes and texts from
        /// FormGui's resources and wires every handler. The width and height boxes are limited to
        /// 600..2000 and default to 1024 x 768, both check boxes start checked, and cmbGuiType
        /// starts with key -1. InitForm calls this with mInit already true.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormGui));
            this.colorDialog1 = new ColorDialog();
            this.btnNew = new Button();
            this.btnDelete = new Button();
            this.lblPageName = new Label();
            this.txbPageName = new TextBox();
            this.lblPageImage = new Label();
            this.grbGuiPages = new GroupBox();
            this.lsbPages = new ListBox();
            this.grbPageSettings = new GroupBox();
            this.btnClearImage = new Button();
            this.btnColor = new Button();
            this.pnlColorPreview = new Panel();
            this.lblPageBackColor = new Label();
            this.btnImage = new Button();
            this.btnDown = new Button();
            this.btnUp = new Button();
            this.lblGuiName = new Label();
            this.txbGuiName = new TextBox();
            this.lblGuiTarget = new Label();
            this.cmbGuiTarget = new ComboBox();
            this.openFileDialog1 = new OpenFileDialog();
            this.chbFullscreen = new CheckBox();
            this.groupBox1 = new GroupBox();
            this.chbAudioFeedback = new CheckBox();
            this.nudHeight = new NumericUpDown();
            this.nudWidth = new NumericUpDown();
            this.lblHeight = new Label();
            this.lblWidth = new Label();
            this.lblSkin = new Label();
            this.cmbSkin = new ComboBox();
            this.lblGuiType = new Label();
            this.cmbGuiType = new TTComboBox();
            this.connectionSetter1 = new ConnectionSetter();
            this.grbGeneral = new GroupBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.guiPreview1 = new GuiPreview();
            this.okCancelPanel1 = new OKCancelPanel();
            this.grbGuiPages.SuspendLayout();
            this.grbPageSettings.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)this.nudHeight).BeginInit();
            ((ISupportInitialize)this.nudWidth).BeginInit();
            this.grbGeneral.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += this.btnNew_Click;
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += this.btnDelete_Click;
            // 
            // lblPageName
            // 
            resources.ApplyResources(this.lblPageName, "lblPageName");
            this.lblPageName.Name = "lblPageName";
            // 
            // txbPageName
            // 
            resources.ApplyResources(this.txbPageName, "txbPageName");
            this.txbPageName.Name = "txbPageName";
            this.txbPageName.Leave += this.txbPageName_Leave;
            // 
            // lblPageImage
            // 
            resources.ApplyResources(this.lblPageImage, "lblPageImage");
            this.lblPageImage.Name = "lblPageImage";
            // 
            // grbGuiPages
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.grbGuiPages, 2);
            this.grbGuiPages.Controls.Add(this.lsbPages);
            this.grbGuiPages.Controls.Add(this.grbPageSettings);
            this.grbGuiPages.Controls.Add(this.btnDown);
            this.grbGuiPages.Controls.Add(this.btnUp);
            this.grbGuiPages.Controls.Add(this.btnDelete);
            this.grbGuiPages.Controls.Add(this.btnNew);
            resources.ApplyResources(this.grbGuiPages, "grbGuiPages");
            this.grbGuiPages.Name = "grbGuiPages";
            this.grbGuiPages.TabStop = false;
            // 
            // lsbPages
            // 
            this.lsbPages.FormattingEnabled = true;
            resources.ApplyResources(this.lsbPages, "lsbPages");
            this.lsbPages.Name = "lsbPages";
            this.lsbPages.SelectedIndexChanged += this.lsbPages_SelectedIndexChanged;
            // 
            // grbPageSettings
            // 
            this.grbPageSettings.Controls.Add(this.guiPreview1);
            this.grbPageSettings.Controls.Add(this.btnClearImage);
            this.grbPageSettings.Controls.Add(this.btnColor);
            this.grbPageSettings.Controls.Add(this.pnlColorPreview);
            this.grbPageSettings.Controls.Add(this.lblPageBackColor);
            this.grbPageSettings.Controls.Add(this.btnImage);
            this.grbPageSettings.Controls.Add(this.lblPageImage);
            this.grbPageSettings.Controls.Add(this.txbPageName);
            this.grbPageSettings.Controls.Add(this.lblPageName);
            resources.ApplyResources(this.grbPageSettings, "grbPageSettings");
            this.grbPageSettings.Name = "grbPageSettings";
            this.grbPageSettings.TabStop = false;
            // 
            // btnClearImage
            // 
            resources.ApplyResources(this.btnClearImage, "btnClearImage");
            this.btnClearImage.Name = "btnClearImage";
            this.btnClearImage.UseVisualStyleBackColor = true;
            this.btnClearImage.Click += this.button1_Click;
            // 
            // btnColor
            // 
            resources.ApplyResources(this.btnColor, "btnColor");
            this.btnColor.Name = "btnColor";
            this.btnColor.UseVisualStyleBackColor = true;
            this.btnColor.Click += this.btnColor_Click;
            // 
            // pnlColorPreview
            // 
            this.pnlColorPreview.BackColor = Color.White;
            this.pnlColorPreview.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.pnlColorPreview, "pnlColorPreview");
            this.pnlColorPreview.Name = "pnlColorPreview";
            this.pnlColorPreview.DoubleClick += this.pnlColorPreview_DoubleClick;
            // 
            // lblPageBackColor
            // 
            resources.ApplyResources(this.lblPageBackColor, "lblPageBackColor");
            this.lblPageBackColor.Name = "lblPageBackColor";
            // 
            // btnImage
            // 
            resources.ApplyResources(this.btnImage, "btnImage");
            this.btnImage.Name = "btnImage";
            this.btnImage.UseVisualStyleBackColor = true;
            this.btnImage.Click += this.btnImage_Click;
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += this.btnDown_Click;
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += this.btnUp_Click;
            // 
            // lblGuiName
            // 
            resources.ApplyResources(this.lblGuiName, "lblGuiName");
            this.lblGuiName.Name = "lblGuiName";
            // 
            // txbGuiName
            // 
            resources.ApplyResources(this.txbGuiName, "txbGuiName");
            this.txbGuiName.Name = "txbGuiName";
            this.txbGuiName.TextChanged += this.txbGuiName_TextChanged;
            this.txbGuiName.Leave += this.txbGuiName_Leave;
            // 
            // lblGuiTarget
            // 
            resources.ApplyResources(this.lblGuiTarget, "lblGuiTarget");
            this.lblGuiTarget.Name = "lblGuiTarget";
            // 
            // cmbGuiTarget
            // 
            this.cmbGuiTarget.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbGuiTarget, "cmbGuiTarget");
            this.cmbGuiTarget.FormattingEnabled = true;
            this.cmbGuiTarget.Name = "cmbGuiTarget";
            this.cmbGuiTarget.SelectedIndexChanged += this.cmbGuiTarget_SelectedIndexChanged;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // chbFullscreen
            // 
            resources.ApplyResources(this.chbFullscreen, "chbFullscreen");
            this.chbFullscreen.Checked = true;
            this.chbFullscreen.CheckState = CheckState.Checked;
            this.chbFullscreen.Name = "chbFullscreen";
            this.chbFullscreen.UseVisualStyleBackColor = true;
            this.chbFullscreen.CheckedChanged += this.chbFullscreen_CheckedChanged;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.connectionSetter1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chbAudioFeedback
            // 
            resources.ApplyResources(this.chbAudioFeedback, "chbAudioFeedback");
            this.chbAudioFeedback.Checked = true;
            this.chbAudioFeedback.CheckState = CheckState.Checked;
            this.chbAudioFeedback.Name = "chbAudioFeedback";
            this.chbAudioFeedback.UseVisualStyleBackColor = true;
            this.chbAudioFeedback.CheckedChanged += this.chbAudioFeedback_CheckedChanged;
            // 
            // nudHeight
            // 
            resources.ApplyResources(this.nudHeight, "nudHeight");
            this.nudHeight.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.nudHeight.Minimum = new decimal(new int[] { 600, 0, 0, 0 });
            this.nudHeight.Name = "nudHeight";
            this.nudHeight.Value = new decimal(new int[] { 768, 0, 0, 0 });
            this.nudHeight.ValueChanged += this.nudHeight_ValueChanged;
            // 
            // nudWidth
            // 
            resources.ApplyResources(this.nudWidth, "nudWidth");
            this.nudWidth.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.nudWidth.Minimum = new decimal(new int[] { 600, 0, 0, 0 });
            this.nudWidth.Name = "nudWidth";
            this.nudWidth.Value = new decimal(new int[] { 1024, 0, 0, 0 });
            this.nudWidth.ValueChanged += this.nudWidth_ValueChanged;
            // 
            // lblHeight
            // 
            resources.ApplyResources(this.lblHeight, "lblHeight");
            this.lblHeight.Name = "lblHeight";
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            // 
            // lblSkin
            // 
            resources.ApplyResources(this.lblSkin, "lblSkin");
            this.lblSkin.Name = "lblSkin";
            // 
            // cmbSkin
            // 
            this.cmbSkin.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbSkin, "cmbSkin");
            this.cmbSkin.FormattingEnabled = true;
            this.cmbSkin.Name = "cmbSkin";
            this.cmbSkin.SelectedIndexChanged += this.cmbSkin_SelectedIndexChanged;
            // 
            // lblGuiType
            // 
            resources.ApplyResources(this.lblGuiType, "lblGuiType");
            this.lblGuiType.Name = "lblGuiType";
            // 
            // cmbGuiType
            // 
            this.cmbGuiType.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbGuiType, "cmbGuiType");
            this.cmbGuiType.FormattingEnabled = true;
            this.cmbGuiType.Name = "cmbGuiType";
            this.cmbGuiType.SelectedItem = null;
            this.cmbGuiType.SelectedKey = -1;
            this.cmbGuiType.SelectedIndexChanged += this.cmbGuiType_SelectedIndexChanged;
            // 
            // connectionSetter1
            // 
            resources.ApplyResources(this.connectionSetter1, "connectionSetter1");
            this.connectionSetter1.MinimumSize = new Size(240, 85);
            this.connectionSetter1.Name = "connectionSetter1";
            // 
            // grbGeneral
            // 
            resources.ApplyResources(this.grbGeneral, "grbGeneral");
            this.grbGeneral.Controls.Add(this.lblSkin);
            this.grbGeneral.Controls.Add(this.chbAudioFeedback);
            this.grbGeneral.Controls.Add(this.lblGuiName);
            this.grbGeneral.Controls.Add(this.cmbSkin);
            this.grbGeneral.Controls.Add(this.chbFullscreen);
            this.grbGeneral.Controls.Add(this.lblGuiType);
            this.grbGeneral.Controls.Add(this.cmbGuiType);
            this.grbGeneral.Controls.Add(this.lblWidth);
            this.grbGeneral.Controls.Add(this.txbGuiName);
            this.grbGeneral.Controls.Add(this.nudWidth);
            this.grbGeneral.Controls.Add(this.lblHeight);
            this.grbGeneral.Controls.Add(this.lblGuiTarget);
            this.grbGeneral.Controls.Add(this.cmbGuiTarget);
            this.grbGeneral.Controls.Add(this.nudHeight);
            this.grbGeneral.Name = "grbGeneral";
            this.grbGeneral.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.grbGeneral, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.grbGuiPages, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // guiPreview1
            // 
            this.guiPreview1.BackColor = Color.White;
            resources.ApplyResources(this.guiPreview1, "guiPreview1");
            this.guiPreview1.Name = "guiPreview1";
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.Name = "okCancelPanel1";
            // 
            // FormGui
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.okCancelPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGui";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.grbGuiPages.ResumeLayout(false);
            this.grbPageSettings.ResumeLayout(false);
            this.grbPageSettings.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            ((ISupportInitialize)this.nudHeight).EndInit();
            ((ISupportInitialize)this.nudWidth).EndInit();
            this.grbGeneral.ResumeLayout(false);
            this.grbGeneral.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
