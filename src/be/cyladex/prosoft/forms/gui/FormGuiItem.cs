/*
 * Edits one GuiButton inside a modal dialog by working on a clone of it. The constructor fills
 * every control from the button, and each handler then writes control changes straight back into
 * the clone. The shared flag mAdjusting tells handlers to ignore changes that the code makes to
 * controls itself, and mNudTextAdjusting does the same for the text of the popup position boxes.
 * SetPopUpProperties works out again which popup controls are enabled whenever the function or the
 * default-open choice changes. OK checks for a duplicate function on GuiTable.GP tables, copies
 * the position back and passes the clone together with the original to FrmMain.AddGuiItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;

using be.cyladex.guitable.guitable;
using be.cyladex.prosoft.Classes;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.nbtfile.userControls;
#pragma warning disable 108, 114

namespace be.cyladex.prosoft.forms.gui
{
    /// <summary>
    /// Used to edit structures of individual IGui. (GuiButtons/GuiLabels/ ...)
    /// </summary>
    public class FormGuiItem : Form
    {
        //instance users/guit
        private GuiButton mGuiItem;
        /// <summary>
        /// The button as passed in, never edited here. It is the reference for the duplicate check,
        /// for the icon comparison in btnOK_Click and for AddGuiItem.
        /// </summary>
        private GuiButton orgGuiItem;
        /// <summary>
        /// The owning main form. It supplies the active GUI and its pages, image lists and resource
        /// texts, and it receives the finished clone.
        /// </summary>
        private FormMain FrmMain;
        /// <summary>
        /// Source of the localized captions for the function type and icon lists and for the URL
        /// example text.
        /// </summary>
        readonly ResourceManager RsmGui;

        //Properties
        private DoipGuiTable mGuiTable;

        //Controls
        private GroupBox grbSizeLoc;
        private NumericUpDown nudWidth;
        private Label lblYPos;
        private Label lblXPos;
        private Label lblHeigth;
        private Label lblWidth;
        private NumericUpDown nudYPos;
        private NumericUpDown nudXPos;
        private NumericUpDown nudHeight;
        private GroupBox grbText;
        private Label lblTextLoc;
        private Label lblText;
        private ComboBox cmbTextLoc;
        private TextBox txbText;
        private GroupBox grbImage;
        private Button btnOK;
        private Button btnCancel;
        private RadioButton rdbScaledImage;
        private RadioButton rdbFixedImage;
        private GroupBox grbAppearance;
        private GroupBox grbFunction;
        private NumericUpDown nudImageHeight;
        private NumericUpDown nudImageWidth;
        private Label lblImageHeight;
        private Label lblImageWidth;
        private FncSelector fncSelector1;
        private CheckBox chbReadOnly;
        private ComboBox cmbPages;
        private TextBox txbUrl;
        private RadioButton rdbNoImage;
        private GroupBox grbPopUpProperties;
        private CheckBox chbDefaultOpen;
        private DomainUpDown nudPopUpYpos;
        private DomainUpDown nudPopUpXpos;
        private NumericUpDown nudPopUpHeight;
        private NumericUpDown nudPopUpWidth;
        private Label lblPopUpYpos;
        private Label lblPopUpXpos;
        private Label lblPopUpHeight;
        private Label lblPopUpWidth;
        private Button btnChooseImage;
        private Label lblFunctionType;
        private ComboBox cmbFunctionType;
        private TabControl tbcFunctionTypes;
        private TabPage tabProsoft;
        private TabPage tabURL;
        private TabPage tabGoToPage;
        private Label lblGoToGUIPage;
        private Label lblExample;
        private Label lblExample2;
        private CheckBox chbAllDefaultOpen;
        private TextBox txbCamera;
        private Label lblCamera;
        private RadioButton rdbCamera;
        private GroupBox grbIcon;
        private ComboBox cmbIcon;
        private Label lblIcon;
        private RadioButton rdbNormalImage;
        private Panel panel1;
        private TabPage tabVideoPhone;
        private Label lblImageAngle;
        private DomainUpDown nudAngle;
        private PassWordProtectSelector passWordProtectSelector1;

        //De-initialize variables that are used by the adjusting duals
        private bool mAdjusting = false;
        /// <summary>
        /// Set by btnOK_Click when validation fails. FormGuiItem_FormClosing reads it and clears
        /// it, so it blocks exactly one close.
        /// </summary>
        private bool mCloseError = false;
        /// <summary>
        /// Guards the popup X/Y DomainUpDown text handlers, so that text the code writes itself is
        /// not parsed back into a selection.
        /// </summary>
        private bool mNudTextAdjusting = false;

        /// <summary>
        /// Read only in Dispose, which skips it while it is null.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// breedte and hoogte bound the size, position and popup controls and set how many popup
        /// position items exist. Step order matters: clone first, then controls, table-type
        /// visibility, maxima, item lists, values loaded under mAdjusting, function lists, handlers
        /// and finally the popup enable rules.
        /// </summary>
        public FormGuiItem(GuiButton gi, int breedte, int hoogte, FormMain parent, DoipGuiTable table)
        {
            
            // The base name is looked up in the assembly that defines ProsoftNames, not in this
            // form's assembly.
            RsmGui = new ResourceManager("be.cyladex.resources.Resources.GuiRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            orgGuiItem = gi;
            // All edits go to a clone. The original is left untouched until OK, where AddGuiItem
            // receives both, so Cancel discards every change.
            mGuiItem = gi.Clone();

            mGuiTable = table;
            FrmMain = parent;

            // Every control field is null until this runs, so no control may be touched before it.
            InitializeComponent();



            //Changing activity etc. dependining on what the DoipTableType is.
            if (mGuiTable.TDS == GuiTable.GP)
            {
                grbPopUpProperties.Visible = false;
                grbSizeLoc.Visible = false;
                lblTextLoc.Visible = false;
                cmbTextLoc.Enabled = false;
                cmbTextLoc.Visible = false;
                rdbFixedImage.Enabled = false;
                rdbFixedImage.Visible = false;
                rdbNoImage.Enabled = false;
                rdbNoImage.Visible = false;
                rdbScaledImage.Enabled = false;
                rdbScaledImage.Visible = false;
                nudImageHeight.Enabled = false;
                nudImageHeight.Visible = false;
                nudImageWidth.Enabled = false;
                nudImageWidth.Visible = false;
                lblImageHeight.Visible = false;
                lblImageWidth.Visible = false;
                lblImageAngle.Visible = false;
                btnChooseImage.Visible = false;
                grbIcon.Visible = false;
                grbText.Enabled = !mGuiTable.AutoGenerated;
                fncSelector1.Enabled = !mGuiTable.AutoGenerated;
            }
            else if (mGuiTable.TDS == GuiTable.MFP)
            {
                // On GuiTable.MFP tables only the all-default-open box and the angle controls are
                // hidden. On any other table type only the angle controls are hidden.
                chbAllDefaultOpen.Visible = false;
                lblImageAngle.Visible = false;
                nudAngle.Visible = false;
            }
            else
            {
                //15 100
                lblImageAngle.Visible = false;
                nudAngle.Visible = false;
            }
            // Camera controls are hidden for every table type.
            rdbCamera.Visible = false;
            lblCamera.Visible = false;
            txbCamera.Visible = false;

            //setting at first all NUD's to the right max (to not fire changed events continueously)
            this.nudXPos.Maximum = breedte;
            this.nudYPos.Maximum = hoogte;
            this.nudHeight.Maximum = hoogte;
            this.nudWidth.Maximum = breedte;
            // The popup size maxima use the same breedte and hoogte. A stored popup size above
            // them is replaced by the maximum in SetPopUpWidth and SetPopUpHeight, and that
            // maximum is written back into the clone's display rect.
            this.nudPopUpHeight.Maximum = hoogte;
            this.nudPopUpWidth.Maximum = breedte;

            //Setting the nud for the Xpos and Ypos

            for (int i = breedte; i >= 0; i--)
                nudPopUpXpos.Items.Add(new CmbObject(i, i.ToString() ?? ""));
            // AUTO must come last, after the values in descending order. The index rule Count - x
            // - 2 in SetPopUpX relies on this order. Example: breedte 3 gives items 3, 2, 1, 0,
            // AUTO.
            nudPopUpXpos.Items.Add(new CmbObject(-1, "AUTO"));

            // The same descending list plus a trailing AUTO is built for Y, bounded by hoogte.
            for (int i = hoogte; i >= 0; i--)
                nudPopUpYpos.Items.Add(new CmbObject(i, i.ToString() ?? ""));
            nudPopUpYpos.Items.Add(new CmbObject(-1, "AUTO"));

            // This gives 361 items, from 360° down to 0°. Each item's Index holds its whole-degree
            // value, and SetAngle and the loop below match on that Index.
            for (int i = 360; i >= 0; i--)
                nudAngle.Items.Add(new CmbObject(i, i.ToString() + "°"));

            

            //
            // Getting the properties out of the GuiItem and filling the controls with the right values
            //

            mAdjusting = true;
            //de-activating mAdjusting thus nudWidth_ValueChanged etc. don't get fired when initializing controls.
            SetWidth(gi.Width);
            // Size and position are read from gi, which at this point still equals the clone.
            // Out-of-range values fall back to each control's maximum.
            SetHeight(gi.Height);
            SetX(gi.Left);
            SetY(gi.Top);
            // The popup rect comes from gi's display rect. Assigning the size fires
            // nudPopUpHeight/Width_ValueChanged, which has no mAdjusting check and writes the
            // value straight back into the clone.
            SetPopUpHeight(gi.GetDisplayRect().Height);
            SetPopUpWidth(gi.GetDisplayRect().Width);
            SetPopUpX(gi.GetDisplayRect().X);
            SetPopUpY(gi.GetDisplayRect().Y);
            SetAngle(0);

            // Image mode is chosen from the stored flags. mShowImage false gives No image. A
            // scaled image gives Scaled. An unscaled image that is present gives Fixed with its
            // size controls. An unscaled image with no Image leaves only Normal checked.
            if (mGuiItem.mShowImage)
            {
                // rdbNormalImage and rdbNoImage both sit in grbImage, so checking one clears the
                // other. rdbScaledImage and rdbFixedImage sit in panel1 and form a pair of their
                // own.
                rdbNormalImage.Checked = true;
                //Scaled image selected.
                if (mGuiItem.mScaleImage) rdbScaledImage.Checked = true;
                else if (mGuiItem.Image != null)
                {
                    rdbFixedImage.Checked = true;
                    // Image maximums are tied to the button size first. The values are clamped by
                    // hand, since assigning one over the maximum would throw.
                    nudImageHeight.Maximum = nudHeight.Value;
                    nudImageWidth.Maximum = nudWidth.Value;

                    if (mGuiItem.Image.Width > nudImageWidth.Maximum) nudImageWidth.Value = nudImageWidth.Maximum;
                    else nudImageWidth.Value = mGuiItem.Image.Width;
                    if (mGuiItem.Image.Height > nudImageHeight.Maximum) nudImageHeight.Value = nudImageHeight.Maximum;
                    else nudImageHeight.Value = mGuiItem.Image.Height;

                    // The image size controls are enabled only in the fixed-image case. In scaled
                    // mode they stay as the designer left them.
                    lblImageHeight.Enabled = true;
                    lblImageWidth.Enabled = true;
                    lblImageAngle.Enabled = true;
                    nudImageHeight.Enabled = true;
                    nudImageWidth.Enabled = true;

                }
            }
            else rdbNoImage.Checked = true;

            // mAngle is stored in radians. It is converted to whole degrees and moved into 0..359,
            // so -π/2 becomes -90 and then 270. This overrides the SetAngle(0) placeholder above.
            int angle = (int) Math.Round(180*mGuiItem.mAngle/(float)Math.PI);
            angle = angle >= 0 ? angle : 360 + angle;
            // An angle with no matching item leaves the 0° selection from SetAngle in place.
            // Example: an mAngle of 3π rounds to 540, and no item has that Index.
            foreach (CmbObject i in nudAngle.Items)
            {
                if (i.Index == angle)
                {
                    nudAngle.SelectedItem = i;
                    break;
                }
            }
            //End of trick to not fire changed events continously

            mAdjusting = false; //we need to activate mAdjusting so the nudWidth events etc. get fired.

            // This must run after mAdjusting is cleared, because SetTextLoc returns at once while
            // the flag is set.
            SetTextLoc(mGuiItem.mTextLoc);

            // The clone is shown inside grbImage as a live preview at a fixed spot, which
            // overwrites its Left/Top. The real position is read back from nudXPos/nudYPos in
            // btnOK_Click.
            mGuiItem.Left = 260;
            mGuiItem.Top = 20;
            // The clone becomes a child of grbImage, so every change a handler makes to it shows
            // at once in the dialog.
            grbImage.Controls.Add(mGuiItem);
            // Keeps the preview drawn above the radio buttons and panel that share grbImage.
            mGuiItem.BringToFront();

            //Update
            cmbFunctionType.Items.Add(new CmbObject((int)Functions.PROSOFTFNC, RsmGui.GetString("PROSOFT_FNC")));

            if (mGuiTable.IsFloorPlanBased())
            {
                // The pincode selector is shown only on tables that are not floor-plan based.
                passWordProtectSelector1.Visible = false;
                // On floor-plan tables, a doorphone button is offered only the video doorphone
                // type. Graph and external program are offered only for TDS_3_GENERIC_15105.
                if ((mGuiItem.mFncSet.mFnc == (byte)Functions.GUI) && (mGuiItem.mFncSet.Act == (byte)Actions.IP_VIDEO_DOORPHONE))
                {
                    // Clearing removes the PROSOFTFNC entry added just above, so a doorphone
                    // button can offer no other function type.
                    cmbFunctionType.Items.Clear();
                    cmbFunctionType.Items.Add(new CmbObject((int)Functions.IP_VIDEO_DOORPHONE, RsmGui.GetString("VIDEO_DOORPHONE")));
                }
                else
                {
                    cmbFunctionType.Items.Add(new CmbObject((int)Functions.CAM1, RsmGui.GetString("URL_FNC")));
                    if (mGuiTable.TDS == GuiTable.FTP)
                    {
                        cmbFunctionType.Items.Add(new CmbObject((int)Functions.GRAFIEK1, RsmGui.GetString("GRAPH")));
                        cmbFunctionType.Items.Add(new CmbObject((int)Functions.EXT_PROGRAM1, RsmGui.GetString("EXT_PROGRAM_FNC")));
                    }
                    cmbFunctionType.Items.Add(new CmbObject((int)Functions.GUIGOTOPAGE, RsmGui.GetString("GOTO_FNC")));
                }


                //icons
                cmbIcon.Items.Add(new CmbObject(1, RsmGui.GetString("Lights")));
                cmbIcon.Items.Add(new CmbObject(2, RsmGui.GetString("Devices")));
                cmbIcon.Items.Add(new CmbObject(3, RsmGui.GetString("Moods")));
                cmbIcon.Items.Add(new CmbObject(4, RsmGui.GetString("Motors")));
                cmbIcon.Items.Add(new CmbObject(5, RsmGui.GetString("Sensors")));
                cmbIcon.Items.Add(new CmbObject(6, RsmGui.GetString("Audio")));
                cmbIcon.Items.Add(new CmbObject(7, RsmGui.GetString("Url")));
                // "All" has index 0 and is listed last. GoTo buttons are saved with this icon 0.
                cmbIcon.Items.Add(new CmbObject(0, RsmGui.GetString("All")));

                // The selection is made under mAdjusting, so cmbIcon_SelectedIndexChanged does not
                // write the icon back. A stored mIcon that matches no entry leaves nothing
                // selected. Tables that are not floor-plan based get an empty icon list.
                foreach (CmbObject co in cmbIcon.Items)
                {
                    if (co.Index == mGuiItem.mIcon)
                    {
                        mAdjusting = true;
                        cmbIcon.SelectedItem = co;
                        mAdjusting = false;
                        break;
                    }
                }
            }

            this.fncSelector1.setParentFnc(1000);
            // The selector is given the current workspace's DoipTable. fncSelector1_TableChanged
            // calls this again whenever the selector reports a table change.
            this.fncSelector1.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);

            // The selector receives the clone, not orgGuiItem, together with the user list of the
            // current table.
            passWordProtectSelector1.Init(WorkspaceContext.Current.DoipTableManager.DoipTable.users, mGuiItem, "Protect this function with pincode");

            // While this flag is set, selecting the stored type below only swaps in its tab page.
            // cmbFunctionType_SelectedIndexChanged then returns before it resets the function, the
            // URL or the target page.
            mAdjusting = true;
            if (mGuiItem.mFncSet.IsMotorFunctionSet)
            {
                this.fncSelector1.setParentOpt((byte)FunctionGroup.Motor);
                // Index 0 is the first entry in the list. Outside the doorphone case, that is the
                // Prosoft entry added before the floor-plan block.
                cmbFunctionType.SelectedIndex = 0;
                // A motor function set cannot change its function type in this dialog.
                cmbFunctionType.Enabled = false;
            }
            else
            {
                // Only Functions.GUI with the GRAFIEK or GUI_GOTO action changes the selector's
                // parent option. Other Functions.GUI actions leave it as it was.
                if (mGuiItem.mFncSet.mFnc == (byte)Functions.GUI)
                {
                    if (mGuiItem.mFncSet.Act == (byte)Actions.GRAFIEK)
                        this.fncSelector1.setParentOpt((int)Functions.GRAFIEK1);
                    else if (mGuiItem.mFncSet.Act == (byte)Actions.GUI_GOTO)//101
                        this.fncSelector1.setParentOpt((int)Functions.GUIGOTOPAGE);
                }
                else
                    this.fncSelector1.setParentOpt((int)Functions.PROSOFTFNC);

                // When the stored type is not in the list, nothing is selected, no tab swap
                // happens and all designer tab pages stay. Example: a button of type CAM1 on a
                // table that is not floor-plan based. URL1 is never added to this list.
                int functionType = GetGuiFunctionType();
                foreach (CmbObject co in cmbFunctionType.Items)
                {
                    if (co.Index == functionType)
                    {
                        cmbFunctionType.SelectedItem = co;
                        break;
                    }
                }

            }
            mAdjusting = false;



            // The selector handlers are attached only now. The setParentOpt and setTables calls
            // above therefore cannot reach fncSelector1_Changed.
            fncSelector1.Changed += new FncSelectorHandler(fncSelector1_Changed);
            fncSelector1.TableChanged += new FncSelectorHandler(fncSelector1_TableChanged);
            fncSelector1.New_Button_Clicked += new FncSelectorHandler(fncSelector_New_Button_Clicked);
            fncSelector1.Edit_Button_Clicked += new FncSelectorHandler(fncSelector_Edit_Button_Clicked);

            // The page list must be filled before the GoTo case below searches it for the stored
            // target page.
            fillcmbPages();
            switch (mGuiItem.mFncSet.mFnc)
            {
                case (byte)Functions.GUI:
                    switch (mGuiItem.mFncSet.Act)
                    {
                        case (byte)Actions.GRAFIEK: //Graph
                            mAdjusting = true;
                            fncSelector1.setFncSet(mGuiItem.mFncSet, -1);
                            mAdjusting = false;
                            break;
                        case (byte)Actions.CAM://IpCam
                        case (byte)Actions.EXT_PROGRAM://Programma
                        case (byte)Actions.URL://Url
                            // These three actions share one text box for mTarget. Setting Text
                            // runs txbUrl_TextChanged, which stores the same string again.
                            txbUrl.Text = mGuiItem.mTarget;
                            break;
                        case (byte)Actions.IP_VIDEO_DOORPHONE://videodoorphone
                            break;
                        case (byte)Actions.GUI_GOTO://GoTo
                            try
                            {
                                // Pages are matched by GetIndex, not by reference. Selecting one
                                // runs cmbPages_SelectedIndexChanged, which makes the list's page
                                // object the new mPageTarget. A page whose comparison throws is
                                // skipped.
                                foreach (GuiPage i in cmbPages.Items)
                                {
                                    try
                                    {
                                        if (i.GetIndex() == mGuiItem.mPageTarget.GetIndex())
                                        {
                                            cmbPages.SelectedItem = i;
                                            break;
                                        }
                                    }
                                    catch (Exception) { }
                                }
                            }
                            catch (Exception)
                            {
                                // A target page that is no longer present simply leaves nothing
                                // selected.
                                cmbPages.SelectedIndex = -1;//If the page to which you go is deleted.
                            }
                            break;
                    }
                    break;
                // Every function other than Functions.GUI is loaded into the selector under
                // mAdjusting, so fncSelector1_Changed does not overwrite mFncSet.
                default:
                    mAdjusting = true;
                    fncSelector1.setFncSet(mGuiItem.mFncSet, -1);
                    mAdjusting = false;
                    break;
            }

            // CheckedChanged fires only when the value actually changes. A stored false therefore
            // runs no handler, while a stored true runs the full chbDefaultOpen_CheckedChanged
            // logic.
            chbReadOnly.Checked = mGuiItem.mReadOnly;
            chbDefaultOpen.Checked = mGuiItem.mDefaultOpen;
            chbAllDefaultOpen.Checked = mGuiItem.mAllDefaultOpen;
            // This runs unconditionally, so the popup enable rules hold even when no checkbox
            // event fired above.
            SetPopUpProperties();


        }

        /// <summary>
        /// Maps the stored function and action to the cmbFunctionType entry. Every non-Api
        /// function, and any Api action not listed here, counts as Prosoft.
        /// </summary>
        private int GetGuiFunctionType()
        {
            // Example: Functions.GUI with action GUI_GOTO maps to GUIGOTOPAGE. Functions.GUI with
            // an action not in this list maps to PROSOFTFNC.
            if (mGuiItem.mFncSet.mFnc == (byte)Functions.GUI)
            {
                switch (mGuiItem.mFncSet.Act)
                {
                    case (byte)Actions.GRAFIEK:
                        return (int)Functions.GRAFIEK1;
                    case (byte)Actions.EXT_PROGRAM:
                        return (int)Functions.EXT_PROGRAM1;
                    case (byte)Actions.CAM:
                        return (int)Functions.CAM1;
                    case (byte)Actions.URL:
                        return (int)Functions.URL1;
                    case (byte)Actions.IP_VIDEO_DOORPHONE:
                        return (int)Functions.IP_VIDEO_DOORPHONE;
                    case (byte)Actions.GUI_GOTO:
                        return (int)Functions.GUIGOTOPAGE;
                    default:
                        return (int)Functions.PROSOFTFNC;
                }
            }
            else
            {
                return (int)Functions.PROSOFTFNC;
            }

        }

        /// <summary>
        /// Any rejected value lands on the maximum, including one below the minimum of 1. This is
        /// the same for all the Set* helpers below.
        /// </summary>
        private void SetWidth(int w)
        {
            try
            {
                // NumericUpDown throws ArgumentOutOfRangeException outside Minimum..Maximum. In
                // the constructor mAdjusting is set, so nudWidth_ValueChanged returns without
                // resizing the image.
                nudWidth.Value = w;
            }
            catch (Exception)
            {
                nudWidth.Value = nudWidth.Maximum;
            }
        }
        private void SetHeight(int h)
        {
            try
            {
                nudHeight.Value = h;
            }
            catch (Exception)
            {
                nudHeight.Value = nudHeight.Maximum;
            }
        }
        private void SetX(int x)
        {
            try
            {
                // nudXPos and nudYPos have no change handler. Their values reach the clone only in
                // btnOK_Click.
                nudXPos.Value = x;
            }
            catch (Exception)
            {
                nudXPos.Value = nudXPos.Maximum;
            }
        }

        private void SetY(int y)
        {
            try
            {
                nudYPos.Value = y;
            }
            catch (Exception)
            {
                nudYPos.Value = nudYPos.Maximum;
            }
        }

        private void SetPopUpWidth(int w)
        {
            try
            {
                // nudPopUpWidth_ValueChanged runs on either path, so even the fallback maximum
                // lands in the clone's display rect width.
                nudPopUpWidth.Value = w;
            }
            catch (Exception)
            {
                nudPopUpWidth.Value = nudPopUpWidth.Maximum;
            }
        }
        private void SetPopUpHeight(int h)
        {
            try
            {
                nudPopUpHeight.Value = h;
            }
            catch (Exception)
            {
                nudPopUpHeight.Value = nudPopUpHeight.Maximum;
            }
        }
        private void SetPopUpX(int x)
        {
            try
            {
                // Selecting an item rewrites the DomainUpDown text. The flag keeps
                // nudPopUpXpos_TextChanged from parsing that text back in.
                mNudTextAdjusting = true;
                // Items run from breedte down to 0, then AUTO, so Count is breedte + 2 and value x
                // sits at index breedte - x. Example: breedte 800 gives Count 802, and x = 100
                // lands on index 700, whose item is 100. x = -1 lands on Count - 1, the AUTO item.
                // An x above breedte or below -1 gives an index out of range, and the catch below
                // selects AUTO.
                nudPopUpXpos.SelectedIndex = nudPopUpXpos.Items.Count - x - 2;
                // Only the TextChanged handler checks this flag. nudPopUpXpos_ValueChanged already
                // ran during the selection and copied the chosen value into the display rect X.
                // When AUTO is chosen, it also forced Y to AUTO.
                mNudTextAdjusting = false;
            }
            catch (Exception)
            {
                mNudTextAdjusting = true;
                nudPopUpXpos.SelectedIndex = nudPopUpXpos.Items.Count - 1;
                mNudTextAdjusting = false;
            }
        }

        private void SetPopUpY(int y)
        {
            try
            {
                mNudTextAdjusting = true;
                // Same index rule as SetPopUpX, using hoogte: value y sits at index hoogte - y,
                // and -1 maps to the trailing AUTO item.
                nudPopUpYpos.SelectedIndex = nudPopUpYpos.Items.Count - y - 2;
                mNudTextAdjusting = false;
            }
            catch (Exception)
            {
                mNudTextAdjusting = true;
                nudPopUpYpos.SelectedIndex = nudPopUpYpos.Items.Count - 1;
                mNudTextAdjusting = false;
            }
        }
        private void SetAngle(int angle)
        {
            try
            {
                // Values above 359 wrap, for example 725 becomes 5, and negatives become 0.
                if (angle > 359) angle %= 360;
                if (angle < 0) angle = 0;
                // Selecting an item fires nudAngle_SelectedItemChanged. During construction that
                // handler returns at once because mAdjusting is set.
                foreach (CmbObject i in nudAngle.Items)
                {
                    if (i.Index == angle)
                    {
                        nudAngle.SelectedItem = i;
                        break;
                    }
                }
            }
            catch (Exception) { }

        }
        /// <summary>
        /// Clearing first lets the list be rebuilt without duplicates. The items are the GuiPage
        /// objects themselves, and the GoTo lookup and cmbPages_SelectedIndexChanged both rely on
        /// that.
        /// </summary>
        private void fillcmbPages()
        {
            cmbPages.Items.Clear();
            foreach (var page in FrmMain.GetActiveGui().mPages)
            {
                cmbPages.Items.Add(page);
            }
        }

        private void SetTextLoc(int loc)
        {
            // loc 0 means no caption. The text box is then emptied and disabled, otherwise it
            // shows ButtonText.
            if (mAdjusting) return;
            // Setting cmbTextLoc.SelectedIndex below runs cmbTextLoc_SelectedIndexChanged, which
            // calls back into this method. The flag makes that inner call return at once. loc must
            // lie within the six designer items, 0 to 5.
            mAdjusting = true;
            mGuiItem.mTextLoc = loc;
            cmbTextLoc.SelectedIndex = loc;
            if (loc == 0) //No text
            {
                lblText.Enabled = false;
                txbText.Enabled = false;
                txbText.Text = "";
            }
            else
            {
                lblText.Enabled = true;
                txbText.Enabled = true;
                // Edits in txbText reach ButtonText only in txbText_Leave, so the box is refilled
                // from the clone each time the location changes.
                txbText.Text = mGuiItem.ButtonText;
            }
            mAdjusting = false;
        }

        /// <summary>
        /// Used only for scaled images. FixedWidth true means the user changed the width and the
        /// height follows. False means the reverse. Callers hold mAdjusting, so the assignments
        /// here do not re-enter the size handlers.
        /// </summary>
        private void AdjustSize(bool FixedWidth)
        {
            if (FixedWidth)
            {

                try
                {
                    Size si = mGuiItem.GetImageSize();
                    int w = si.Width;
                    int h = si.Height;

                    // Keeps the image aspect ratio. Example: a 200x100 image with width set to 150
                    // gives height 75. A result past the height maximum throws, and the catch
                    // restores the last width.
                    nudHeight.Value = (int) Math.Round(((double) nudWidth.Value*h/w), 0);

                    // The clone is resized only after the computed height has been accepted by
                    // nudHeight, so a rejected ratio never reaches the button.
                    mGuiItem.Height = (int) nudHeight.Value;
                    mGuiItem.Width = (int) nudWidth.Value;

                }
                catch (ArgumentOutOfRangeException)
                {
                    // Restoring from mGuiItem.Width works because the clone still holds the width
                    // from before this change.
                    nudWidth.Value = mGuiItem.Width; //when value is out of range. set back to old settings.
                }

            }
            else
            {

                try
                {
                    Size si = mGuiItem.GetImageSize();
                    int w = si.Width;
                    int h = si.Height;

                    // Same ratio kept from the height side: a 200x100 image with height 60 gives
                    // width 120.
                    nudWidth.Value = (int) Math.Round(((double) nudHeight.Value*w/h), 0);

                    mGuiItem.Width = (int) nudWidth.Value;
                    mGuiItem.Height = (int) nudHeight.Value;

                    

                }
                catch (ArgumentOutOfRangeException)
                {
                    nudHeight.Value = mGuiItem.Height; //when value is out of range. set back to old settings.
                }

            }
            // The image size maxima follow the new button size, so a fixed image cannot be set
            // larger than the button later.
            nudImageHeight.Maximum = nudHeight.Value;
            nudImageWidth.Maximum = nudHeight.Value;
            mGuiItem.RefreshImage();
        }

        /// <summary>
        /// Recomputes which popup controls are enabled from SupportsPopup, table type, default-open
        /// state and the function set. It is called at the end of the constructor, after a function
        /// change and after a default-open change.
        /// </summary>
        private void SetPopUpProperties()
        {
            bool enableProperties = false;
            int funcType = mGuiItem.mFncSet.mFnc;

            bool manualSize = false;
            // Popups that the button itself supports start with a zero minimum size. manualSize
            // records this case for the MFP rule below.
            if (mGuiItem.SupportsPopup(mGuiTable))
            {
                manualSize = true;
                enableProperties = true;
                nudPopUpHeight.Minimum = 0;
                nudPopUpWidth.Minimum = 0;
                // For floor-plan tables the popup size is checked by FrmMain, then shown from the
                // item's display rect.
                if (mGuiTable.IsFloorPlanBased())
                {
                    // The size check may change the clone's display rect, so the controls are
                    // reloaded from it afterwards. Those assignments go through the popup size
                    // handlers and write the values back.
                    FrmMain.CheckGuiButtonPopUpSize(mGuiItem);
                    nudPopUpHeight.Value = mGuiItem.GetDisplayRect().Height;
                    nudPopUpWidth.Value = mGuiItem.GetDisplayRect().Width;
                }
            }
            else if (funcType == (byte)Functions.GUI)
            {
                // For Functions.GUI buttons without their own popup support, only these four
                // actions enable the popup group. Any other action, such as GUI_GOTO, disables the
                // group.
                switch (mGuiItem.mFncSet.Act)
                {
                    case (byte)Actions.CAM://IpCam
                    case (byte)Actions.EXT_PROGRAM://Programma
                    case (byte)Actions.URL://Url
                    case (byte)Actions.GRAFIEK://graph
                        enableProperties = true;
                        break;
                }
            }

            if (enableProperties)
            {
                grbPopUpProperties.Enabled = true;
                // For TDS_GUI2_15100, position is editable only while the popup is default-open.
                // Size is editable then only for Api functions. When not default-open, size is
                // editable only for buttons where SupportsPopup was false.
                if (mGuiTable.TDS == GuiTable.MFP)
                {
                    if (mGuiItem.mDefaultOpen)
                    {
                        nudPopUpXpos.Enabled = true;
                        nudPopUpYpos.Enabled = true;
                        if (mGuiItem.mFncSet.mFnc != (byte)Functions.GUI)
                        {
                            nudPopUpHeight.Enabled = false;
                            nudPopUpWidth.Enabled = false;
                        }
                        else
                        {
                            nudPopUpHeight.Enabled = true;
                            nudPopUpWidth.Enabled = true;
                        }
                    }
                    else
                    {
                        nudPopUpXpos.Enabled = false;
                        nudPopUpYpos.Enabled = false;
                        nudPopUpHeight.Enabled = !manualSize;
                        nudPopUpWidth.Enabled = !manualSize;
                    }
                }
                else
                {
                    nudPopUpXpos.Enabled = true;
                    nudPopUpYpos.Enabled = true;
                    // Example: Functions.GUI with action URL gets editable size from 0. Action
                    // GRAFIEK gets editable size with a floor of 480x320. Action
                    // IP_VIDEO_DOORPHONE falls to the else branch with its size locked.
                    if (((mGuiItem.mFncSet.mFnc == (byte)Functions.GUI) && (mGuiItem.mFncSet.Act != (byte)Actions.IP_VIDEO_DOORPHONE)) || (mGuiItem.mFncSet.mFnc == (int)Functions.IP_VIDEO_DOORPHONE))
                    {
                        if (mGuiItem.mFncSet.Act == (byte)Actions.GRAFIEK)
                        {
                            // The stored rect is raised first so it already meets the 480x320
                            // floor. Raising Minimum above a control's Value also moves that Value
                            // up to the new minimum.
                            if (mGuiItem.GetDisplayRect().Height < 320) mGuiItem.SetDisplayRectHeight(320);
                            if (mGuiItem.GetDisplayRect().Width < 480) mGuiItem.SetDisplayRectWidth(480);
                            nudPopUpHeight.Minimum = 320;
                            nudPopUpWidth.Minimum = 480;
                        }
                        else
                        {
                            nudPopUpHeight.Minimum = 0;
                            nudPopUpWidth.Minimum = 0;
                        }
                        nudPopUpHeight.Enabled = true;
                        nudPopUpWidth.Enabled = true;
                    }
                    else
                    {
                        nudPopUpHeight.Enabled = false;
                        nudPopUpWidth.Enabled = false;
                    }
                }
            }
            else
                grbPopUpProperties.Enabled = false;
        }

        /// <summary>
        /// Order matters: flush pending edits, validate, fix the icon and position, then hand both
        /// buttons to FrmMain and close.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Moving focus here fires Leave on the caption box and the angle box, so their pending
            // edits reach mGuiItem before it is saved.
            btnOK.Focus(); //triggers events for eventual statements that relate to txtBox that are loosing focus.
            this.DialogResult = DialogResult.OK;

            //special condition 15101 = 10 10 but first page is the prosoft guests page (auto)
            if (mGuiTable.TDS == GuiTable.GP && !mGuiTable.AutoGenerated)
            {
                if (mGuiItem.mFncSet.mFnc != (byte)Functions.GUI)
                {

                    if (ActivePageContainsGuiButton(mGuiItem))
                    {
                        MessageBox.Show(FrmMain.RsmText.GetString("msbText42"), "CYLADEX " + FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // DialogResult is already set, so the form starts to close.
                        // FormGuiItem_FormClosing sees this flag, cancels once and clears it,
                        // which keeps the dialog open for correction.
                        mCloseError = true; // will trigger at formClosing Event to cancel closing operation
                        return;
                    }
                }
            }
            if (mGuiItem.mFncSet.mFnc == (byte)Functions.GUI)
            {
                if (mGuiItem.mFncSet.Act == (byte)Actions.GUI_GOTO)
                    mGuiItem.mIcon = 0;
            }
            // Position comes back from the controls here, because the preview placement changed
            // Left/Top on the clone.
            mGuiItem.Left = (int)nudXPos.Value;
            mGuiItem.Top = (int)nudYPos.Value;

            // Listeners go onto the clone, because the clone is the object handed to AddGuiItem.
            FrmMain.addEventListeners(mGuiItem);
            // The rect is passed back through SetDisplayRect with the same X, Y, Width and Height,
            // so that setter runs once before saving.
            mGuiItem.SetDisplayRect(new Rectangle(mGuiItem.GetDisplayRect().X, mGuiItem.GetDisplayRect().Y, mGuiItem.GetDisplayRect().Width, mGuiItem.GetDisplayRect().Height));
            FrmMain.AddGuiItem(mGuiItem, orgGuiItem);

            if (mGuiTable.TDS == GuiTable.GP && mGuiTable.AutoGenerated)
                FrmMain.SetActiveGuiButton(mGuiItem);

            // The page is refilled only when the icon differs from the untouched original.
            // Example: Lights (1) changed to Moods (3) triggers fillGUIPage.
            if (mGuiItem.mIcon != orgGuiItem.mIcon)
                FrmMain.fillGUIPage();

            this.Close(); // not disposed as well, as Cancel: under Mono a dialog disposed in its loop leaves it only on a quit message, which a DoEvents can take

        }

        /// <summary>
        /// Looks for another button on the selected page with the same icon, Centrale, mFnc and
        /// Load. Buttons whose function is Api are skipped, and so is the button being edited,
        /// which is compared through orgGuiItem.
        /// </summary>
        public bool ActivePageContainsGuiButton(GuiButton gi)
        {
            // The page searched is the one selected in FrmMain, fetched through GetPageForRoomNr
            // with mSelectedPageNr.
            GuiPage page = FrmMain.GetActiveGui().GetPageForRoomNr(FrmMain.mSelectedPageNr);
            foreach (GuiButton gb in page.mItems)
            {
                // The clone is not on the page but the original is, so comparing against
                // orgGuiItem keeps the edited button from matching itself. Example: another button
                // with icon 3 and the same Centrale, mFnc and Load returns true.
                if (!gb.Equals(orgGuiItem)) // you can check with your own
                {
                    if (gb.mFncSet.mFnc != (byte)Functions.GUI && gb.mIcon == gi.mIcon)// ignoring prosoft functions & url functions
                    {
                        if (gb.mFncSet.Centrale == gi.mFncSet.Centrale && gb.mFncSet.mFnc == gi.mFncSet.mFnc && gb.mFncSet.Load == gi.mFncSet.Load)
                        // if an other guiButton exists with the same function, return true
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private void cmbTextLoc_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetTextLoc(cmbTextLoc.SelectedIndex);

            //makes image outside of button unvisible. //ex. text on left, image appears 10pix outside button.
            mAdjusting = true;
            // Only TDS_GUI2_15100 copies the item's current size back to the controls. mAdjusting
            // keeps that copy from rescaling the image.
            if (mGuiTable.TDS == GuiTable.MFP)
            {
                // Text placement can change the clone's size, so on MFP tables the size controls
                // are updated to match it.
                nudHeight.Value = mGuiItem.Height;
                nudWidth.Value = mGuiItem.Width;
            }
            mAdjusting = false;
        }

        /// <summary>
        /// Only this handler copies the caption, so typing alone does not change ButtonText.
        /// </summary>
        private void txbText_Leave(object sender, EventArgs e)
        {
            mGuiItem.ButtonText = txbText.Text;
        }

        /// <summary>
        /// Without an image, the width goes straight to the clone. With a scaled image, AdjustSize
        /// keeps the ratio. With a fixed image, the button is kept at least as wide as the image.
        /// Example: image width 64 and an entered 50 is raised back to 64, and the re-fired event
        /// returns under mAdjusting.
        /// </summary>
        private void nudWidth_ValueChanged(object sender, EventArgs e)
        {
            if (mAdjusting) return;
            mAdjusting = true;
            if (!mGuiItem.mShowImage)
            {
                mGuiItem.Width = (int)nudWidth.Value;
                mAdjusting = false;
            }
            else
            {
                if (rdbScaledImage.Checked)
                {
                    AdjustSize(true);
                }
                else
                {
                    // With a fixed-size image, the button cannot be narrower than the image. Image
                    // maximums follow the new button size.
                    if (nudWidth.Value < nudImageWidth.Value)
                        nudWidth.Value = nudImageWidth.Value;
                    mGuiItem.Width = (int)nudWidth.Value;
                    nudImageHeight.Maximum = nudHeight.Value;
                    nudImageWidth.Maximum = nudWidth.Value;
                }

                mAdjusting = false;
            }
        }

        /// <summary>
        /// Mirror of nudWidth_ValueChanged for the height. Example: a fixed image 40 high with an
        /// entered 30 is raised back to 40.
        /// </summary>
        private void nudHeight_ValueChanged(object sender, EventArgs e)
        {
            if (mAdjusting) return;
            mAdjusting = true;
            if (!mGuiItem.mShowImage)
            {
                mGuiItem.Height = (int)nudHeight.Value;
                mAdjusting = false;
            }
            else
            {
                if (rdbScaledImage.Checked)
                {
                    AdjustSize(false);
                }
                else
                {

                    // With a fixed-size image, the button cannot be lower than the image.
                    if (nudHeight.Value < nudImageHeight.Value)
                    {
                        nudHeight.Value = nudImageHeight.Value;
                    }

                    mGuiItem.Height = (int)nudHeight.Value;
                    nudImageHeight.Maximum = nudHeight.Value;
                    nudImageWidth.Maximum = nudWidth.Value;
                }

                mAdjusting = false;
            }

        }

        /// <summary>
        /// Returns when there is no image, so the value 1 written by rdbNoImage_CheckedChanged and
        /// rdbScaledImage_CheckedChanged has no effect here.
        /// </summary>
        private void nudImageWidth_ValueChanged(object sender, EventArgs e)
        {
            if (mAdjusting || mGuiItem.Image == null) return;
            mAdjusting = true;

            int w = 0, h = 0, hs = 0;
            // Image aspect ratio again. Example: a 200x100 image at width 80 gives height 40. If
            // the image size cannot be read, w, h and hs stay 0.
            try { Size si = mGuiItem.GetImageSize(); w = si.Width; h = si.Height; hs = (int) Math.Round(nudImageWidth.Value * h / w); } catch (Exception) { }

            try
            {
                // The derived height is checked against its maximum, which is the button height,
                // before the clone's image is resized. A height that is too large throws before
                // SetImage runs.
                nudImageHeight.Value = hs;
                mGuiItem.SetImage((int)nudImageWidth.Value, hs);

            }
            catch (ArgumentOutOfRangeException)
            {
                nudImageWidth.Value = w;
            }

            mAdjusting = false;
        }

        private void nudImageHeight_ValueChanged(object sender, EventArgs e)
        {
            if (mAdjusting || mGuiItem.Image == null) return;
            mAdjusting = true;

            // Unlike the width handler, this reads the image size outside any try block.
            Size si = mGuiItem.GetImageSize();
            int w = si.Width, h = si.Height;
            // Example: a 200x100 image at height 30 gives width 60.
            int ws = (int) Math.Round(nudImageHeight.Value * w / h);

            try
            {
                nudImageWidth.Value = ws;
                mGuiItem.SetImage(ws, (int)nudImageHeight.Value);

            }
            catch (ArgumentOutOfRangeException)
            {
                nudImageHeight.Value = h;
            }

            mAdjusting = false;
        }

        private void chbReadOnly_CheckedChanged(object sender, EventArgs e)
        {
            mGuiItem.mReadOnly = chbReadOnly.Checked;
        }

        /// <summary>
        /// Returns under mAdjusting, so the constructor and cmbFunctionType_SelectedIndexChanged
        /// can load a function set without it being read straight back.
        /// </summary>
        private void fncSelector1_Changed(FncSelector sender)
        {
            if (mAdjusting) return;
            mGuiItem.mFncSet = fncSelector1.GetTTFncSet();
            // A button without a caption takes the name of its selected function as its text.
            if (mGuiItem.mTextLoc == 0)
                mGuiItem.Text = WorkspaceContext.Current.DoipTableManager.DoipTable.GetName(mGuiItem.mFncSet.mFnc, mGuiItem.mFncSet.Load, mGuiItem.mFncSet.Centrale);
            // Popup support depends on the function, so the enable rules are worked out again
            // after every selector change.
            SetPopUpProperties();
        }

        private void fncSelector1_TableChanged(FncSelector sender)
        {
            fncSelector1.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
        }


        /// <summary>
        /// The currently selected function number goes to the handler with a new FormList owned by
        /// FrmMain.
        /// </summary>
        private void fncSelector_New_Button_Clicked(FncSelector sender)
        {
            FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, new FormList(this.FrmMain, 0), sender.GetTTFncSet().mFnc, null);
        }

        private void fncSelector_Edit_Button_Clicked(FncSelector sender)
        {
            TTFncSet fncSet = sender.GetTTFncSet();
            // The handler receives the selected set's mFnc, Load and Centrale to find the entry to
            // edit.
            FunctionSelectorButtonHandler.TryHandle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, new FormList(this.FrmMain, 0), fncSet.mFnc, fncSet.Load, fncSet.Centrale);
        }

        private void cmbFunctionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every entry added to this list is a CmbObject whose Index holds a Functions value,
            // so the cast holds for every entry.
            int record = ((CmbObject)cmbFunctionType.SelectedItem).Index;
            //Fnc
            tbcFunctionTypes.TabPages.Clear();
            switch (record)
            {
                case (int)Functions.PROSOFTFNC:
                    // A motor function set is routed to the motor group rather than to the Prosoft
                    // list.
                    if (mGuiItem.mFncSet.IsMotorFunctionSet) // means mFnc=4 so scenarios
                        this.fncSelector1.setParentOpt((byte)FunctionGroup.GroupMotor);
                    else
                        this.fncSelector1.setParentOpt(record);

                    this.fncSelector1.setFncSet(mGuiItem.mFncSet, -1);
                    chbReadOnly.Visible = true;
                    chbReadOnly.Checked = mGuiItem.mReadOnly;
                    tbcFunctionTypes.TabPages.Add(tabProsoft);
                    break;
                case (int)Functions.GRAFIEK1:
                    this.fncSelector1.setParentOpt(record);
                    this.fncSelector1.setFncSet(mGuiItem.mFncSet, -1);
                    chbReadOnly.Visible = false;
                    tbcFunctionTypes.TabPages.Add(tabProsoft);
                    break;
                case (int)Functions.URL1:
                    lblExample.Text = RsmGui.GetString("Example") + "  http://192.168.0.90/axis-cgi/jpg/image.cgi?resolution=320x240";
                    lblExample2.Visible = false;                    
                    tbcFunctionTypes.TabPages.Add(tabURL);
                    break;
                case (int)Functions.CAM1:
                    lblExample.Text = "";
                    lblExample2.Visible = true;
                    tbcFunctionTypes.TabPages.Add(tabURL);
                    // These writes run before the mAdjusting check, so they happen during loading
                    // as well. For a stored CAM button they write the values it already has.
                    mGuiItem.mFncSet.mFnc = (byte)Functions.GUI; //ipcam url
                    mGuiItem.mFncSet.Act = (byte)Actions.CAM;
                    break;
                case (int)Functions.EXT_PROGRAM1:
                    lblExample.Text = "";
                    lblExample2.Visible = false;
                    tbcFunctionTypes.TabPages.Add(tabURL);
                    mGuiItem.mFncSet.mFnc = (byte)Functions.GUI; //program
                    mGuiItem.mFncSet.Act = (byte)Actions.EXT_PROGRAM;
                    break;
                case (int)Functions.GUIGOTOPAGE:
                    tbcFunctionTypes.TabPages.Add(tabGoToPage);
                    mGuiItem.mFncSet.mFnc = (byte)Functions.GUI; //goto
                    mGuiItem.mFncSet.Act = (byte)Actions.GUI_GOTO;
                    break;
                // No tab page is added and no settings change here. The reset below still applies
                // on a user change.
                case (int)Functions.IP_VIDEO_DOORPHONE:
                    break;
            }

            // The tab page must follow the selection even while loading, so that check comes
            // after. The reset below runs only on a user change. Running it during loading would
            // wipe the stored target page, URL and function.
            if (mAdjusting) return; //do this check after changing the tabcontrols.
            mAdjusting = true;

            // A user change replaces the function through SetFnc and reloads the selector from the
            // result.
            mGuiItem.SetFnc(record);
            fncSelector1.setFncSet(mGuiItem.mFncSet, -1);
            // Clearing txbUrl also empties mTarget through txbUrl_TextChanged. Setting cmbPages to
            // -1 leaves mPageTarget as it was, because that handler skips -1.
            this.cmbPages.SelectedIndex = -1;
            this.txbUrl.Text = "";
            SetPopUpProperties();
            mAdjusting = false;
        }

        /// <summary>
        /// The target is updated on every keystroke, with no flag check, so text the code writes
        /// itself is also stored.
        /// </summary>
        private void txbUrl_TextChanged(object sender, EventArgs e)
        {
            mGuiItem.mTarget = txbUrl.Text;
        }

        private void cmbPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // -1 is skipped, so clearing the list selection keeps the previous target page.
            if (cmbPages.SelectedIndex != -1)
                mGuiItem.mPageTarget = (GuiPage)cmbPages.SelectedItem;
        }

        private void chbDefaultOpen_CheckedChanged(object sender, EventArgs e)
        {
            mGuiItem.mDefaultOpen = chbDefaultOpen.Checked;
            // Clearing default-open also clears all-default-open, and all-default-open can only be
            // set while default-open is on.
            if (!chbDefaultOpen.Checked) chbAllDefaultOpen.Checked = false;
            chbAllDefaultOpen.Enabled = mGuiItem.mDefaultOpen;
            // On GuiTable.FTP tables the popup position stays editable whether or not the popup
            // opens by default.
            if (mGuiTable.TDS == GuiTable.FTP)
            {
                this.nudPopUpXpos.Enabled = true;
                this.nudPopUpYpos.Enabled = true;
            }
            else
            {
                // On other tables the position is editable only while all-default-open is checked.
                // That box was just cleared if default-open is off.
                this.nudPopUpXpos.Enabled = chbAllDefaultOpen.Checked;
                this.nudPopUpYpos.Enabled = chbAllDefaultOpen.Checked;
                // Setting X to AUTO also forces Y to AUTO through nudPopUpXpos_ValueChanged.
                if (!chbDefaultOpen.Checked)
                    nudPopUpXpos.Text = "AUTO";

            }

            // Popup size is editable only for Functions.GUI. SetPopUpProperties below may still
            // change this.
            if (mGuiItem.mFncSet.mFnc != (byte)Functions.GUI)
            {
                nudPopUpHeight.Enabled = false;
                nudPopUpWidth.Enabled = false;
            }
            else
            {
                nudPopUpHeight.Enabled = true;
                nudPopUpWidth.Enabled = true;
            }

            // Runs last, so its enable rules override the ones set above.
            SetPopUpProperties();
        }

        private void chbAllDefaultOpen_CheckedChanged(object sender, EventArgs e)
        {
            mGuiItem.mAllDefaultOpen = chbAllDefaultOpen.Checked;
        }

        /// <summary>
        /// Fires on every selection change, including ones the code makes. It has no mAdjusting
        /// check, so loading also writes the display rect.
        /// </summary>
        private void nudPopUpXpos_ValueChanged(object sender, EventArgs e)
        {
            if (nudPopUpXpos.SelectedItem == null) return;
            // X and Y of the display rect are kept both -1 (AUTO) or both real. Choosing AUTO here
            // forces Y to AUTO too. Leaving AUTO on one axis while the other is still -1 puts the
            // other at 0.
            if (((CmbObject)nudPopUpXpos.SelectedItem).Index == -1)
            {
                nudPopUpYpos.Text = "AUTO";
                mGuiItem.SetDisplayRectY(-1);
            }
            mGuiItem.SetDisplayRectX(((CmbObject)nudPopUpXpos.SelectedItem).Index);

            // Example: with both axes on AUTO, choosing X 100 sets X to 100 while Y is still -1.
            // Y's text becomes "0", which its TextChanged handler turns into item 0 and its
            // ValueChanged handler into Y = 0.
            if (mGuiItem.GetDisplayRect().Y == -1 && mGuiItem.GetDisplayRect().X != -1) //When X and Y change from -1 to value not -1.
                nudPopUpYpos.Text = "0";
        }

        private void nudPopUpYpos_ValueChanged(object sender, EventArgs e)
        {
            if (nudPopUpYpos.SelectedItem == null) return;
            // Mirror of the X handler: AUTO on Y forces X to AUTO, and a real Y while X is -1 sets
            // X to 0.
            if (((CmbObject)nudPopUpYpos.SelectedItem).Index == -1)
            {
                nudPopUpXpos.Text = "AUTO";
                mGuiItem.SetDisplayRectX(-1);

            }
            mGuiItem.SetDisplayRectY(((CmbObject)nudPopUpYpos.SelectedItem).Index);

            if (mGuiItem.GetDisplayRect().X == -1 && mGuiItem.GetDisplayRect().Y != -1) //When X and Y change from -1 to value not -1.
                nudPopUpXpos.Text = "0";
        }

        private void nudPopUpXpos_TextChanged(object sender, EventArgs e)
        {
            if (mNudTextAdjusting) return;
            // Typing "250" leaves val at 250 and selects index Count - 252, the item 250. The
            // selection then reaches the display rect through nudPopUpXpos_ValueChanged.
            int val = 0;
            try
            {
                // While the popup is on AUTO, the letters A, U, T and O are blanked, so typing a
                // digit after the word still parses. Example: "AUTO5" becomes "    5", and
                // int.Parse accepts the surrounding spaces, giving 5. The flag stops this Text
                // assignment from re-entering the handler.
                if (mGuiItem.GetDisplayRect().Y == -1)
                {
                    mNudTextAdjusting = true;
                    nudPopUpXpos.Text = nudPopUpXpos.Text.Replace('A', ' ').Replace('U', ' ')
                        .Replace('T', ' ')
                        .Replace('O', ' ');
                    mNudTextAdjusting = false;
                }


                if (nudPopUpXpos.Text.Trim().Equals("AUTO"))
                    val = -1;
                else val = int.Parse(nudPopUpXpos.Text);
            }
            catch (Exception) { val = -1; }
            // The selection below rewrites the box text, so the flag keeps this handler from
            // parsing its own output.
            mNudTextAdjusting = true;
            // Text that does not parse gives -1 and selects AUTO. A number outside 0..breedte
            // gives a bad index, and the catch selects index 0, the largest value.
            try { nudPopUpXpos.SelectedIndex = nudPopUpXpos.Items.Count - val - 2; }
            catch (Exception) { nudPopUpXpos.SelectedIndex = 0; }
            mNudTextAdjusting = false;
        }

        private void nudPopUpYpos_TextChanged(object sender, EventArgs e)
        {
            if (mNudTextAdjusting) return;
            int val = 0;
            try
            {
                if (mGuiItem.GetDisplayRect().Y == -1)
                {
                    mNudTextAdjusting = true;
                    nudPopUpYpos.Text = nudPopUpYpos.Text.Replace('A', ' ').Replace('U', ' ')
                        .Replace('T', ' ')
                        .Replace('O', ' ');
                    mNudTextAdjusting = false;
                }

                if (nudPopUpYpos.Text.Trim().Equals("AUTO"))
                    val = -1;
                else
                    val = int.Parse(nudPopUpYpos.Text);
            }
            catch (Exception) { val = -1; }
            mNudTextAdjusting = true;
            // Same mapping as for X. On a bad index, index 0 selects the largest value, hoogte.
            try { nudPopUpYpos.SelectedIndex = nudPopUpYpos.Items.Count - val - 2; }
            catch (Exception) { nudPopUpYpos.SelectedIndex = 0; }
            mNudTextAdjusting = false;


        }

        /// <summary>
        /// No flag check here, so every assignment by the constructor or SetPopUpProperties also
        /// updates the clone's display rect width.
        /// </summary>
        private void nudPopUpWidth_ValueChanged(object sender, EventArgs e)
        {

            mGuiItem.SetDisplayRectWidth((int)nudPopUpWidth.Value);
        }

        private void nudPopUpHeight_ValueChanged(object sender, EventArgs e)
        {
            mGuiItem.SetDisplayRectHeight((int)nudPopUpHeight.Value);


        }

        /// <summary>
        /// Cancels just one close attempt, the one started by the failed OK, and clears the flag so
        /// the next close goes through.
        /// </summary>
        private void FormGuiItem_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (mCloseError)
            {
                mCloseError = false;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Has no mAdjusting check, so it also runs when the constructor checks No image for a
        /// button without an image.
        /// </summary>
        private void rdbNoImage_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbNoImage.Checked)
            {
                mGuiItem.SetShowImage(false);
                // The image is cleared before the two assignments below, so nudImageWidth and
                // nudImageHeight's handlers return at once because Image is null.
                mGuiItem.Image = null;
                panel1.Enabled = false;
                // 1 is the minimum of both image size controls.
                nudImageWidth.Value = 1;
                nudImageHeight.Value = 1;
            }
        }

        /// <summary>
        /// Under mAdjusting the constructor can check this button without opening the image
        /// chooser. Unchecking it disables the image options panel.
        /// </summary>
        private void rdbNormalImage_CheckedChanged(object sender, EventArgs e)
        {
            if (mAdjusting) return;
            if (rdbNormalImage.Checked)
            {
                panel1.Enabled = true;
                // Choosing a normal image opens the image chooser at once.
                btnChooseImage_Click(sender, e);
            }
            else
            {
                panel1.Enabled = false;
            }
        }

        /// <summary>
        /// Scaled mode drops the fixed image size. The size controls are reset to their minimum of
        /// 1 and disabled.
        /// </summary>
        private void rdbScaledImage_CheckedChanged(object sender, EventArgs e)
        {
            if (mAdjusting || !rdbScaledImage.Checked) return;

            mAdjusting = true;
            mGuiItem.SetShowImage(true);
            mGuiItem.SetScale(true);

            lblImageHeight.Enabled = false;
            lblImageWidth.Enabled = false;
            lblImageAngle.Enabled = false;
            nudImageHeight.Enabled = false;
            nudImageWidth.Enabled = false;

            nudImageWidth.Value = 1;
            nudImageHeight.Value = 1;

            // The size controls are reloaded from the clone under mAdjusting, so AdjustSize is not
            // triggered by this sync.
            nudWidth.Value = mGuiItem.Width;
            nudHeight.Value = mGuiItem.Height;

            mAdjusting = false;
        }

        /// <summary>
        /// The clone's image flags are set before mAdjusting, so the change takes effect even if
        /// the value updates below fail.
        /// </summary>
        private void rdbFixedImage_CheckedChanged(object sender, EventArgs e)
        {
            if (mAdjusting || !rdbFixedImage.Checked) return;

            mGuiItem.SetShowImage(true);
            mGuiItem.SetScale(false);

            lblImageHeight.Enabled = true;
            lblImageWidth.Enabled = true;
            lblImageAngle.Enabled = true;
            nudImageHeight.Enabled = true;
            nudImageWidth.Enabled = true;

            mAdjusting = true;
            // Maximums are set before the values, and a value that does not fit is left as it was.
            nudImageHeight.Maximum = nudHeight.Value;
            nudImageWidth.Maximum = nudWidth.Value;

            try
            {
                // With no Image this throws, and the catch leaves both values as they were.
                nudImageWidth.Value = mGuiItem.Image.Width;
                nudImageHeight.Value = mGuiItem.Image.Height;
            }
            catch (Exception) { }
            mAdjusting = false;
        }

        /// <summary>
        /// Also called from rdbNormalImage_CheckedChanged. Cancelling FormImage, or choosing the
        /// same Image object, changes nothing here.
        /// </summary>
        private void btnChooseImage_Click(object sender, EventArgs e)
        {
            // FormImage edits mGuiItem directly. The snapshot taken before the dialog is the only
            // way to tell whether a new image was chosen.
            GuiButton gic = mGuiItem.Clone();
            // FormImage receives FrmMain's icon lists, the clone itself and the table type.
            FormImage fi = new FormImage(FrmMain.mGuiIcons, mGuiItem, FrmMain.mImg64, mGuiTable.TDS);
            fi.ShowDialog();
            // Image objects are compared as objects, so choosing a new Image object counts as a
            // change even with identical pixels.
            if (mGuiItem.Image != null && !mGuiItem.Image.Equals(gic.Image))
            {
                if (mGuiItem.mScaleImage) rdbScaledImage.Checked = true;
                else rdbFixedImage.Checked = true;
                // The button is resized to the image's pixel size under mAdjusting, so the size
                // handlers do not rescale it a second time.
                mAdjusting = true;
                // The button takes the image's pixel size. Height is set first, then width, both
                // under mAdjusting.
                nudHeight.Value = mGuiItem.Image.Height;
                nudWidth.Value = mGuiItem.Image.Width;
                mAdjusting = false;
                // After a new image is chosen, both image modes become selectable again.
                rdbScaledImage.Enabled = true;
                rdbFixedImage.Enabled = true;
            }
        }

        private void rdbCamera_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Stores the chosen CmbObject's Index, which runs 0 to 7, as the clone's icon.
        /// </summary>
        private void cmbIcon_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mAdjusting) return;
            mGuiItem.mIcon = ((CmbObject)cmbIcon.SelectedItem).Index;
        }

        /// <summary>
        /// Handles text typed into the angle box that matches no item. Text that matches an item is
        /// handled by nudAngle_SelectedItemChanged.
        /// </summary>
        private void nudAngle_Leave(object sender, EventArgs e)
        {
            if (nudAngle.SelectedItem == null)
            {
                int angle;
                try
                {
                    string text = nudAngle.Text.Trim();
                    // 176 is the code of the degree sign appended to every item, so both "120" and
                    // "120°" are accepted. Any value above 359 wraps, so 725 becomes 5. Negative
                    // or unparsable input becomes 0.
                    if (text[text.Length-1] == 176) angle = int.Parse(text.Substring(0, text.Length - 1));
                    else angle = int.Parse(text);
                    if (angle > 359) angle %= 360;
                    if (angle < 0) angle = 0;
                }
                catch (Exception)
                {
                    angle = 0;
                }
                // The box text is normalised to the "N°" form of the items.
                nudAngle.Text = angle.ToString() + "°";
                // Degrees to radians. Example: 90 becomes π/2, about 1.5708.
                mGuiItem.mAngle = angle / 180f * (float)Math.PI;
                System.Console.WriteLine(angle);
                // Horizontal extent of a Width x Height box turned by the angle; mScale shrinks
                // the drawing to fit that extent back into Width. Example: Width 100, Height 50,
                // total angle 45° gives hp = 100·0.707 + 50·0.707 ≈ 106.1 and a scale of about
                // 0.943. At 0° the scale is 1.
                double hp = Math.Abs(mGuiItem.Width * Math.Abs(Math.Cos(
                    mGuiItem.mAngle + mGuiItem.mAngleWhileRotating)) + mGuiItem.Height * Math.Abs(
                    Math.Sin(mGuiItem.mAngle + mGuiItem.mAngleWhileRotating)));
                mGuiItem.mScale = mGuiItem.Width / (float)hp;
            }
        }

        /// <summary>
        /// Reads the angle from the box text, not from the item's Index, then updates the clone's
        /// angle and the scale that fits the rotated button back into its width.
        /// </summary>
        private void nudAngle_SelectedItemChanged(object sender, EventArgs e)
        {
            if (mAdjusting)
                return;
            int  angle = 0;
            bool parse = false;
            // Three formats are tried in turn: a bare number "120", number plus sign "120°", and
            // number, space, sign "120 °".
            try
            {
                angle = int.Parse(nudAngle.Text);
                parse = true;
            }
            catch (Exception)
            {
            }
            if (!parse)
            {
                try
                {
                    angle = int.Parse(nudAngle.Text.Substring(0, nudAngle.Text.Length - 1));
                    parse = true;
                }
                catch (Exception)
                {
                }
            }
            if (!parse) // format is "120 °" with s space between number and °.
            {
                angle = int.Parse(nudAngle.Text.Substring(0, nudAngle.Text.IndexOf(' ')));
        
                parse = true;
            }
            // Same conversion as in nudAngle_Leave. Example: 270 gives about 4.712 radians.
            mGuiItem.mAngle = angle / 180f * (float)Math.PI;
            // Same scale as in nudAngle_Leave. Example: Width 100, Height 50 at 90° gives p ≈ 50
            // and mScale ≈ 2.
            double p = Math.Abs(mGuiItem.Width * Math.Abs(Math.Cos(
                mGuiItem.mAngle + mGuiItem.mAngleWhileRotating)) + mGuiItem.Height * Math.Abs(
                Math.Sin(mGuiItem.mAngle + mGuiItem.mAngleWhileRotating)));
            mGuiItem.mScale = mGuiItem.Width / (float)p;
            mGuiItem.Invalidate(); //Can't call invalidate with mAdjusting = true;
        }

        /// <summary>
        /// Disposes the components container when it exists, then the form and its child controls
        /// through the base class.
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
        /// Builds and lays out the controls from the form's resources and attaches the handlers
        /// above. The size and image size controls get a minimum of 1. btnOK carries
        /// DialogResult.Cancel here, and btnOK_Click sets the form's result to OK itself.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGuiItem));
            this.grbSizeLoc = new System.Windows.Forms.GroupBox();
            this.nudAngle = new System.Windows.Forms.DomainUpDown();
            this.lblImageAngle = new System.Windows.Forms.Label();
            this.nudYPos = new System.Windows.Forms.NumericUpDown();
            this.nudXPos = new System.Windows.Forms.NumericUpDown();
            this.nudHeight = new System.Windows.Forms.NumericUpDown();
            this.nudWidth = new System.Windows.Forms.NumericUpDown();
            this.lblYPos = new System.Windows.Forms.Label();
            this.lblXPos = new System.Windows.Forms.Label();
            this.lblHeigth = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.grbText = new System.Windows.Forms.GroupBox();
            this.lblTextLoc = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.cmbTextLoc = new System.Windows.Forms.ComboBox();
            this.txbText = new System.Windows.Forms.TextBox();
            this.grbImage = new System.Windows.Forms.GroupBox();
            this.rdbNormalImage = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rdbScaledImage = new System.Windows.Forms.RadioButton();
            this.rdbFixedImage = new System.Windows.Forms.RadioButton();
            this.lblImageWidth = new System.Windows.Forms.Label();
            this.lblImageHeight = new System.Windows.Forms.Label();
            this.nudImageWidth = new System.Windows.Forms.NumericUpDown();
            this.btnChooseImage = new System.Windows.Forms.Button();
            this.nudImageHeight = new System.Windows.Forms.NumericUpDown();
            this.txbCamera = new System.Windows.Forms.TextBox();
            this.lblCamera = new System.Windows.Forms.Label();
            this.rdbCamera = new System.Windows.Forms.RadioButton();
            this.rdbNoImage = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grbAppearance = new System.Windows.Forms.GroupBox();
            this.grbPopUpProperties = new System.Windows.Forms.GroupBox();
            this.chbAllDefaultOpen = new System.Windows.Forms.CheckBox();
            this.nudPopUpYpos = new System.Windows.Forms.DomainUpDown();
            this.nudPopUpXpos = new System.Windows.Forms.DomainUpDown();
            this.nudPopUpHeight = new System.Windows.Forms.NumericUpDown();
            this.nudPopUpWidth = new System.Windows.Forms.NumericUpDown();
            this.lblPopUpYpos = new System.Windows.Forms.Label();
            this.lblPopUpXpos = new System.Windows.Forms.Label();
            this.lblPopUpHeight = new System.Windows.Forms.Label();
            this.lblPopUpWidth = new System.Windows.Forms.Label();
            this.chbDefaultOpen = new System.Windows.Forms.CheckBox();
            this.grbFunction = new System.Windows.Forms.GroupBox();
            this.grbIcon = new System.Windows.Forms.GroupBox();
            this.cmbIcon = new System.Windows.Forms.ComboBox();
            this.lblIcon = new System.Windows.Forms.Label();
            this.tbcFunctionTypes = new System.Windows.Forms.TabControl();
            this.tabProsoft = new System.Windows.Forms.TabPage();
            this.chbReadOnly = new System.Windows.Forms.CheckBox();
            this.tabGoToPage = new System.Windows.Forms.TabPage();
            this.lblGoToGUIPage = new System.Windows.Forms.Label();
            this.cmbPages = new System.Windows.Forms.ComboBox();
            this.tabURL = new System.Windows.Forms.TabPage();
            this.lblExample2 = new System.Windows.Forms.Label();
            this.lblExample = new System.Windows.Forms.Label();
            this.txbUrl = new System.Windows.Forms.TextBox();
            this.tabVideoPhone = new System.Windows.Forms.TabPage();
            this.lblFunctionType = new System.Windows.Forms.Label();
            this.cmbFunctionType = new System.Windows.Forms.ComboBox();
            this.passWordProtectSelector1 = new be.cyladex.nbtfile.userControls.PassWordProtectSelector();
            this.fncSelector1 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.grbSizeLoc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudYPos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXPos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWidth)).BeginInit();
            this.grbText.SuspendLayout();
            this.grbImage.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudImageWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudImageHeight)).BeginInit();
            this.grbAppearance.SuspendLayout();
            this.grbPopUpProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPopUpHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPopUpWidth)).BeginInit();
            this.grbFunction.SuspendLayout();
            this.grbIcon.SuspendLayout();
            this.tbcFunctionTypes.SuspendLayout();
            this.tabProsoft.SuspendLayout();
            this.tabGoToPage.SuspendLayout();
            this.tabURL.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbSizeLoc
            // 
            this.grbSizeLoc.Controls.Add(this.nudAngle);
            this.grbSizeLoc.Controls.Add(this.lblImageAngle);
            this.grbSizeLoc.Controls.Add(this.nudYPos);
            this.grbSizeLoc.Controls.Add(this.nudXPos);
            this.grbSizeLoc.Controls.Add(this.nudHeight);
            this.grbSizeLoc.Controls.Add(this.nudWidth);
            this.grbSizeLoc.Controls.Add(this.lblYPos);
            this.grbSizeLoc.Controls.Add(this.lblXPos);
            this.grbSizeLoc.Controls.Add(this.lblHeigth);
            this.grbSizeLoc.Controls.Add(this.lblWidth);
            resources.ApplyResources(this.grbSizeLoc, "grbSizeLoc");
            this.grbSizeLoc.Name = "grbSizeLoc";
            this.grbSizeLoc.TabStop = false;
            // 
            // nudAngle
            // 
            resources.ApplyResources(this.nudAngle, "nudAngle");
            this.nudAngle.Name = "nudAngle";
            this.nudAngle.SelectedItemChanged += new System.EventHandler(this.nudAngle_SelectedItemChanged);
            this.nudAngle.Leave += new System.EventHandler(this.nudAngle_Leave);
            // 
            // lblImageAngle
            // 
            resources.ApplyResources(this.lblImageAngle, "lblImageAngle");
            this.lblImageAngle.Name = "lblImageAngle";
            // 
            // nudYPos
            // 
            resources.ApplyResources(this.nudYPos, "nudYPos");
            this.nudYPos.Name = "nudYPos";
            // 
            // nudXPos
            // 
            resources.ApplyResources(this.nudXPos, "nudXPos");
            this.nudXPos.Name = "nudXPos";
            // 
            // nudHeight
            // 
            resources.ApplyResources(this.nudHeight, "nudHeight");
            this.nudHeight.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudHeight.Name = "nudHeight";
            this.nudHeight.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudHeight.ValueChanged += new System.EventHandler(this.nudHeight_ValueChanged);
            // 
            // nudWidth
            // 
            resources.ApplyResources(this.nudWidth, "nudWidth");
            this.nudWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudWidth.Name = "nudWidth";
            this.nudWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudWidth.ValueChanged += new System.EventHandler(this.nudWidth_ValueChanged);
            // 
            // lblYPos
            // 
            resources.ApplyResources(this.lblYPos, "lblYPos");
            this.lblYPos.Name = "lblYPos";
            // 
            // lblXPos
            // 
            resources.ApplyResources(this.lblXPos, "lblXPos");
            this.lblXPos.Name = "lblXPos";
            // 
            // lblHeigth
            // 
            resources.ApplyResources(this.lblHeigth, "lblHeigth");
            this.lblHeigth.Name = "lblHeigth";
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            // 
            // grbText
            // 
            this.grbText.Controls.Add(this.lblTextLoc);
            this.grbText.Controls.Add(this.lblText);
            this.grbText.Controls.Add(this.cmbTextLoc);
            this.grbText.Controls.Add(this.txbText);
            resources.ApplyResources(this.grbText, "grbText");
            this.grbText.Name = "grbText";
            this.grbText.TabStop = false;
            // 
            // lblTextLoc
            // 
            resources.ApplyResources(this.lblTextLoc, "lblTextLoc");
            this.lblTextLoc.Name = "lblTextLoc";
            // 
            // lblText
            // 
            resources.ApplyResources(this.lblText, "lblText");
            this.lblText.Name = "lblText";
            // 
            // cmbTextLoc
            // 
            this.cmbTextLoc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTextLoc.FormattingEnabled = true;
            this.cmbTextLoc.Items.AddRange(new object[] {
            resources.GetString("cmbTextLoc.Items"),
            resources.GetString("cmbTextLoc.Items1"),
            resources.GetString("cmbTextLoc.Items2"),
            resources.GetString("cmbTextLoc.Items3"),
            resources.GetString("cmbTextLoc.Items4"),
            resources.GetString("cmbTextLoc.Items5")});
            resources.ApplyResources(this.cmbTextLoc, "cmbTextLoc");
            this.cmbTextLoc.Name = "cmbTextLoc";
            this.cmbTextLoc.SelectedIndexChanged += new System.EventHandler(this.cmbTextLoc_SelectedIndexChanged);
            // 
            // txbText
            // 
            resources.ApplyResources(this.txbText, "txbText");
            this.txbText.Name = "txbText";
            this.txbText.Leave += new System.EventHandler(this.txbText_Leave);
            // 
            // grbImage
            // 
            this.grbImage.Controls.Add(this.rdbNormalImage);
            this.grbImage.Controls.Add(this.panel1);
            this.grbImage.Controls.Add(this.txbCamera);
            this.grbImage.Controls.Add(this.lblCamera);
            this.grbImage.Controls.Add(this.rdbCamera);
            this.grbImage.Controls.Add(this.rdbNoImage);
            resources.ApplyResources(this.grbImage, "grbImage");
            this.grbImage.Name = "grbImage";
            this.grbImage.TabStop = false;
            // 
            // rdbNormalImage
            // 
            resources.ApplyResources(this.rdbNormalImage, "rdbNormalImage");
            this.rdbNormalImage.Name = "rdbNormalImage";
            this.rdbNormalImage.TabStop = true;
            this.rdbNormalImage.UseVisualStyleBackColor = true;
            this.rdbNormalImage.CheckedChanged += new System.EventHandler(this.rdbNormalImage_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rdbScaledImage);
            this.panel1.Controls.Add(this.rdbFixedImage);
            this.panel1.Controls.Add(this.lblImageWidth);
            this.panel1.Controls.Add(this.lblImageHeight);
            this.panel1.Controls.Add(this.nudImageWidth);
            this.panel1.Controls.Add(this.btnChooseImage);
            this.panel1.Controls.Add(this.nudImageHeight);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rdbScaledImage
            // 
            resources.ApplyResources(this.rdbScaledImage, "rdbScaledImage");
            this.rdbScaledImage.Name = "rdbScaledImage";
            this.rdbScaledImage.UseVisualStyleBackColor = true;
            this.rdbScaledImage.CheckedChanged += new System.EventHandler(this.rdbScaledImage_CheckedChanged);
            // 
            // rdbFixedImage
            // 
            resources.ApplyResources(this.rdbFixedImage, "rdbFixedImage");
            this.rdbFixedImage.Name = "rdbFixedImage";
            this.rdbFixedImage.UseVisualStyleBackColor = true;
            this.rdbFixedImage.CheckedChanged += new System.EventHandler(this.rdbFixedImage_CheckedChanged);
            // 
            // lblImageWidth
            // 
            resources.ApplyResources(this.lblImageWidth, "lblImageWidth");
            this.lblImageWidth.Name = "lblImageWidth";
            // 
            // lblImageHeight
            // 
            resources.ApplyResources(this.lblImageHeight, "lblImageHeight");
            this.lblImageHeight.Name = "lblImageHeight";
            // 
            // nudImageWidth
            // 
            resources.ApplyResources(this.nudImageWidth, "nudImageWidth");
            this.nudImageWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudImageWidth.Name = "nudImageWidth";
            this.nudImageWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudImageWidth.ValueChanged += new System.EventHandler(this.nudImageWidth_ValueChanged);
            // 
            // btnChooseImage
            // 
            resources.ApplyResources(this.btnChooseImage, "btnChooseImage");
            this.btnChooseImage.Name = "btnChooseImage";
            this.btnChooseImage.UseVisualStyleBackColor = true;
            this.btnChooseImage.Click += new System.EventHandler(this.btnChooseImage_Click);
            // 
            // nudImageHeight
            // 
            resources.ApplyResources(this.nudImageHeight, "nudImageHeight");
            this.nudImageHeight.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudImageHeight.Name = "nudImageHeight";
            this.nudImageHeight.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudImageHeight.ValueChanged += new System.EventHandler(this.nudImageHeight_ValueChanged);
            // 
            // txbCamera
            // 
            resources.ApplyResources(this.txbCamera, "txbCamera");
            this.txbCamera.Name = "txbCamera";
            // 
            // lblCamera
            // 
            resources.ApplyResources(this.lblCamera, "lblCamera");
            this.lblCamera.Name = "lblCamera";
            // 
            // rdbCamera
            // 
            resources.ApplyResources(this.rdbCamera, "rdbCamera");
            this.rdbCamera.Name = "rdbCamera";
            this.rdbCamera.TabStop = true;
            this.rdbCamera.UseVisualStyleBackColor = true;
            this.rdbCamera.CheckedChanged += new System.EventHandler(this.rdbCamera_CheckedChanged);
            // 
            // rdbNoImage
            // 
            resources.ApplyResources(this.rdbNoImage, "rdbNoImage");
            this.rdbNoImage.Name = "rdbNoImage";
            this.rdbNoImage.UseVisualStyleBackColor = true;
            this.rdbNoImage.CheckedChanged += new System.EventHandler(this.rdbNoImage_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grbAppearance
            // 
            this.grbAppearance.Controls.Add(this.grbImage);
            this.grbAppearance.Controls.Add(this.grbText);
            this.grbAppearance.Controls.Add(this.grbSizeLoc);
            resources.ApplyResources(this.grbAppearance, "grbAppearance");
            this.grbAppearance.Name = "grbAppearance";
            this.grbAppearance.TabStop = false;
            // 
            // grbPopUpProperties
            // 
            this.grbPopUpProperties.Controls.Add(this.chbAllDefaultOpen);
            this.grbPopUpProperties.Controls.Add(this.nudPopUpYpos);
            this.grbPopUpProperties.Controls.Add(this.nudPopUpXpos);
            this.grbPopUpProperties.Controls.Add(this.nudPopUpHeight);
            this.grbPopUpProperties.Controls.Add(this.nudPopUpWidth);
            this.grbPopUpProperties.Controls.Add(this.lblPopUpYpos);
            this.grbPopUpProperties.Controls.Add(this.lblPopUpXpos);
            this.grbPopUpProperties.Controls.Add(this.lblPopUpHeight);
            this.grbPopUpProperties.Controls.Add(this.lblPopUpWidth);
            this.grbPopUpProperties.Controls.Add(this.chbDefaultOpen);
            resources.ApplyResources(this.grbPopUpProperties, "grbPopUpProperties");
            this.grbPopUpProperties.Name = "grbPopUpProperties";
            this.grbPopUpProperties.TabStop = false;
            // 
            // chbAllDefaultOpen
            // 
            resources.ApplyResources(this.chbAllDefaultOpen, "chbAllDefaultOpen");
            this.chbAllDefaultOpen.Name = "chbAllDefaultOpen";
            this.chbAllDefaultOpen.UseVisualStyleBackColor = true;
            this.chbAllDefaultOpen.CheckedChanged += new System.EventHandler(this.chbAllDefaultOpen_CheckedChanged);
            // 
            // nudPopUpYpos
            // 
            resources.ApplyResources(this.nudPopUpYpos, "nudPopUpYpos");
            this.nudPopUpYpos.Name = "nudPopUpYpos";
            this.nudPopUpYpos.SelectedItemChanged += new System.EventHandler(this.nudPopUpYpos_ValueChanged);
            this.nudPopUpYpos.TextChanged += new System.EventHandler(this.nudPopUpYpos_TextChanged);
            // 
            // nudPopUpXpos
            // 
            resources.ApplyResources(this.nudPopUpXpos, "nudPopUpXpos");
            this.nudPopUpXpos.Name = "nudPopUpXpos";
            this.nudPopUpXpos.SelectedItemChanged += new System.EventHandler(this.nudPopUpXpos_ValueChanged);
            this.nudPopUpXpos.TextChanged += new System.EventHandler(this.nudPopUpXpos_TextChanged);
            // 
            // nudPopUpHeight
            // 
            resources.ApplyResources(this.nudPopUpHeight, "nudPopUpHeight");
            this.nudPopUpHeight.Name = "nudPopUpHeight";
            this.nudPopUpHeight.ValueChanged += new System.EventHandler(this.nudPopUpHeight_ValueChanged);
            // 
            // nudPopUpWidth
            // 
            resources.ApplyResources(this.nudPopUpWidth, "nudPopUpWidth");
            this.nudPopUpWidth.Name = "nudPopUpWidth";
            this.nudPopUpWidth.ValueChanged += new System.EventHandler(this.nudPopUpWidth_ValueChanged);
            // 
            // lblPopUpYpos
            // 
            resources.ApplyResources(this.lblPopUpYpos, "lblPopUpYpos");
            this.lblPopUpYpos.Name = "lblPopUpYpos";
            // 
            // lblPopUpXpos
            // 
            resources.ApplyResources(this.lblPopUpXpos, "lblPopUpXpos");
            this.lblPopUpXpos.Name = "lblPopUpXpos";
            // 
            // lblPopUpHeight
            // 
            resources.ApplyResources(this.lblPopUpHeight, "lblPopUpHeight");
            this.lblPopUpHeight.Name = "lblPopUpHeight";
            // 
            // lblPopUpWidth
            // 
            resources.ApplyResources(this.lblPopUpWidth, "lblPopUpWidth");
            this.lblPopUpWidth.Name = "lblPopUpWidth";
            // 
            // chbDefaultOpen
            // 
            resources.ApplyResources(this.chbDefaultOpen, "chbDefaultOpen");
            this.chbDefaultOpen.Name = "chbDefaultOpen";
            this.chbDefaultOpen.UseVisualStyleBackColor = true;
            this.chbDefaultOpen.CheckedChanged += new System.EventHandler(this.chbDefaultOpen_CheckedChanged);
            // 
            // grbFunction
            // 
            this.grbFunction.Controls.Add(this.passWordProtectSelector1);
            this.grbFunction.Controls.Add(this.grbIcon);
            this.grbFunction.Controls.Add(this.grbPopUpProperties);
            this.grbFunction.Controls.Add(this.tbcFunctionTypes);
            this.grbFunction.Controls.Add(this.lblFunctionType);
            this.grbFunction.Controls.Add(this.cmbFunctionType);
            resources.ApplyResources(this.grbFunction, "grbFunction");
            this.grbFunction.Name = "grbFunction";
            this.grbFunction.TabStop = false;
            // 
            // grbIcon
            // 
            this.grbIcon.Controls.Add(this.cmbIcon);
            this.grbIcon.Controls.Add(this.lblIcon);
            resources.ApplyResources(this.grbIcon, "grbIcon");
            this.grbIcon.Name = "grbIcon";
            this.grbIcon.TabStop = false;
            // 
            // cmbIcon
            // 
            this.cmbIcon.FormattingEnabled = true;
            resources.ApplyResources(this.cmbIcon, "cmbIcon");
            this.cmbIcon.Name = "cmbIcon";
            this.cmbIcon.SelectedIndexChanged += new System.EventHandler(this.cmbIcon_SelectedIndexChanged);
            // 
            // lblIcon
            // 
            resources.ApplyResources(this.lblIcon, "lblIcon");
            this.lblIcon.Name = "lblIcon";
            // 
            // tbcFunctionTypes
            // 
            this.tbcFunctionTypes.Controls.Add(this.tabProsoft);
            this.tbcFunctionTypes.Controls.Add(this.tabGoToPage);
            this.tbcFunctionTypes.Controls.Add(this.tabURL);
            this.tbcFunctionTypes.Controls.Add(this.tabVideoPhone);
            resources.ApplyResources(this.tbcFunctionTypes, "tbcFunctionTypes");
            this.tbcFunctionTypes.Name = "tbcFunctionTypes";
            this.tbcFunctionTypes.SelectedIndex = 0;
            // 
            // fncSelector1
            // 
            this.fncSelector1.ColorVisible = false;
            this.fncSelector1.DelayVisible = false;
            this.fncSelector1.FadeEnabled = false;
            this.fncSelector1.LayOut = "normal";
            this.fncSelector1.LevelVisible = false;
            resources.ApplyResources(this.fncSelector1, "fncSelector1");
            this.fncSelector1.Name = "fncSelector1";
            // 
            // tabProsoft
            // 
            this.tabProsoft.Controls.Add(this.chbReadOnly);
            this.tabProsoft.Controls.Add(this.fncSelector1);
            resources.ApplyResources(this.tabProsoft, "tabProsoft");
            this.tabProsoft.Name = "tabProsoft";
            this.tabProsoft.UseVisualStyleBackColor = true;
            // 
            // chbReadOnly
            // 
            resources.ApplyResources(this.chbReadOnly, "chbReadOnly");
            this.chbReadOnly.Name = "chbReadOnly";
            this.chbReadOnly.UseVisualStyleBackColor = true;
            this.chbReadOnly.CheckedChanged += new System.EventHandler(this.chbReadOnly_CheckedChanged);
            // 
            // tabGoToPage
            // 
            this.tabGoToPage.Controls.Add(this.lblGoToGUIPage);
            this.tabGoToPage.Controls.Add(this.cmbPages);
            resources.ApplyResources(this.tabGoToPage, "tabGoToPage");
            this.tabGoToPage.Name = "tabGoToPage";
            this.tabGoToPage.UseVisualStyleBackColor = true;
            // 
            // lblGoToGUIPage
            // 
            resources.ApplyResources(this.lblGoToGUIPage, "lblGoToGUIPage");
            this.lblGoToGUIPage.Name = "lblGoToGUIPage";
            // 
            // cmbPages
            // 
            this.cmbPages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPages.FormattingEnabled = true;
            resources.ApplyResources(this.cmbPages, "cmbPages");
            this.cmbPages.Name = "cmbPages";
            this.cmbPages.SelectedIndexChanged += new System.EventHandler(this.cmbPages_SelectedIndexChanged);
            // 
            // tabURL
            // 
            this.tabURL.Controls.Add(this.lblExample2);
            this.tabURL.Controls.Add(this.lblExample);
            this.tabURL.Controls.Add(this.txbUrl);
            resources.ApplyResources(this.tabURL, "tabURL");
            this.tabURL.Name = "tabURL";
            this.tabURL.UseVisualStyleBackColor = true;
            // 
            // lblExample2
            // 
            resources.ApplyResources(this.lblExample2, "lblExample2");
            this.lblExample2.Name = "lblExample2";
            // 
            // lblExample
            // 
            resources.ApplyResources(this.lblExample, "lblExample");
            this.lblExample.Name = "lblExample";
            // 
            // txbUrl
            // 
            resources.ApplyResources(this.txbUrl, "txbUrl");
            this.txbUrl.Name = "txbUrl";
            this.txbUrl.TextChanged += new System.EventHandler(this.txbUrl_TextChanged);
            // 
            // tabVideoPhone
            // 
            resources.ApplyResources(this.tabVideoPhone, "tabVideoPhone");
            this.tabVideoPhone.Name = "tabVideoPhone";
            this.tabVideoPhone.UseVisualStyleBackColor = true;
            // 
            // lblFunctionType
            // 
            resources.ApplyResources(this.lblFunctionType, "lblFunctionType");
            this.lblFunctionType.Name = "lblFunctionType";
            // 
            // cmbFunctionType
            // 
            this.cmbFunctionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFunctionType.FormattingEnabled = true;
            resources.ApplyResources(this.cmbFunctionType, "cmbFunctionType");
            this.cmbFunctionType.Name = "cmbFunctionType";
            this.cmbFunctionType.SelectedIndexChanged += new System.EventHandler(this.cmbFunctionType_SelectedIndexChanged);
            // 
            // passWordProtectSelector1
            // 
            resources.ApplyResources(this.passWordProtectSelector1, "passWordProtectSelector1");
            this.passWordProtectSelector1.Name = "passWordProtectSelector1";
            // 
            // FormGuiItem
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grbFunction);
            this.Controls.Add(this.grbAppearance);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGuiItem";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormGuiItem_FormClosing);
            this.grbSizeLoc.ResumeLayout(false);
            this.grbSizeLoc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudYPos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXPos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWidth)).EndInit();
            this.grbText.ResumeLayout(false);
            this.grbText.PerformLayout();
            this.grbImage.ResumeLayout(false);
            this.grbImage.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudImageWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudImageHeight)).EndInit();
            this.grbAppearance.ResumeLayout(false);
            this.grbPopUpProperties.ResumeLayout(false);
            this.grbPopUpProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPopUpHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPopUpWidth)).EndInit();
            this.grbFunction.ResumeLayout(false);
            this.grbFunction.PerformLayout();
            this.grbIcon.ResumeLayout(false);
            this.grbIcon.PerformLayout();
            this.tbcFunctionTypes.ResumeLayout(false);
            this.tabProsoft.ResumeLayout(false);
            this.tabProsoft.PerformLayout();
            this.tabGoToPage.ResumeLayout(false);
            this.tabGoToPage.PerformLayout();
            this.tabURL.ResumeLayout(false);
            this.tabURL.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
