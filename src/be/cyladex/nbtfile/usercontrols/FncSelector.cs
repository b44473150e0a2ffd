/*
 * A Windows Forms user control lets the user pick a function, a load, an action, fade-in and
 * fade-out times, a level or a colour, and a delay, and arranges its child controls by a named
 * layout. The constructor builds the controls, applies the layout string "normal" (which matches
 * no constant and so takes the default case), disables most inputs and fixes the delay picker's
 * range. The LayOut setter places controls at absolute pixel positions. FadeEnabled, DelayVisible,
 * LevelVisible and ColorVisible then show or hide parts of that arrangement and read the layout
 * already stored. GetView turns the parent function, index and option numbers into a Views value,
 * which the colour preview text uses.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using System.Drawing;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Extensions;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.Properties;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtfile.usercontrols
{
    public partial class FncSelector : UserControl
    {
        #region layout constants
        /// <summary>
        /// The LayOut setter matches these names exactly and case-sensitively; any other string,
        /// including "normal", falls into the default layout.
        /// </summary>
        public const string LAYOUT_LOADONLY = "LoadOnly";
        public const string LAYOUT_LOADONLY_FILL = "LoadOnlyFill";
        public const string LAYOUT_SERVICE = "Service";
        public const string LAYOUT_SINGLE_LINE = "SingleLine";
        public const string LAYOUT_GMD = "GMD";
        public const string LAYOUT_CONDITION = "Condition";
        public const string LAYOUT_SENSOR_LVL = "SensorLevel";
        public const string LAYOUT_DEFAULT = "Normal";
        public const string LAYOUT_FNC_AND_LOAD = "FunctionAndLoad";
        public const string LAYOUT_CONDITION_LIKE = "Condition_Like";
        public const string LAYOUT_DUAL_LINE_CONDITION = "DualLineCondition";
        #endregion

        private TTLineSeparatedComboBox cmbFunction;
        private ImageComboBox cmbLoad;
        private ComboBox cmbAction;
        private ComboBox cmbFadeIn;
        private Label lblFadeIn;
        private Label lblFadeOut;
        private ComboBox cmbFadeOut;
        private Button btnNew;
        private Button btnEdit;
        private ComboBox cmbLevel;
        /// <summary>
        /// Backing field for FadeEnabled; writing it directly skips the visibility changes the
        /// property makes.
        /// </summary>
        public bool mFadeEnabled;
        /// <summary>
        /// Backing field for DelayVisible; the LayOut setter reads it to size the single-line and
        /// GMD layouts, so its value at the time LayOut is set affects the width.
        /// </summary>
        public bool mDelayVisible;
        private string mLayout;

        private DoipTable tabel;
        private TTFncSet mFncset;
        /// <summary>
        /// mParentFnc, mParentIndex and mParentOpt are the inputs GetView switches on; an
        /// mParentFnc of 6 also makes DelayVisible use a minutes-and-seconds format.
        /// </summary>
        int mParentFnc;
        int mParentFncKey;
        int mParentIndex;
        int mParentOpt;
        BusAdres mParentBusAdres;
        bool mNewFncSet;
        private DateTimePicker dateTimePicker1;
        private ToolTip toolTip1;
        private IContainer components;

        public event FncSelectorHandler Changed;
        public event FncSelectorHandler TableChanged;
        public event FncSelectorHandler New_Button_Clicked;
        public event FncSelectorHandler Edit_Button_Clicked;
        public event FncSelectorHandler InterfaceNeedsToBeAddedEvent;
        /// <summary>
        /// Only the function combo is affected; the load, action and fade controls keep their own
        /// enabled state.
        /// </summary>
        public void SetFunctionEnabled(bool enabled)
        {
            cmbFunction.Enabled = enabled;
        }

        public FncSelectorMode FncSelectorMode { get; set; }

        /// <summary>
        /// Static, so one manager is shared by every FncSelector instance.
        /// </summary>
        public static IDoipTableManager DoipTableManager
        {
            get; set;
        }

        private Button btnColor;
        #region ColorPicker
        private PictureBox picColorPrev;
        #endregion
        private Button btnCondition;

        bool mMoreClicked = false;
        bool mMoreActive = false;

        bool LastActionWasSort = false;

        /// <summary>
        /// Apply the layout first and then the enabled and visible flags, so these flags override
        /// what the layout setter left.
        /// </summary>
        public FncSelector()
        {
            InitializeComponent();

            #region ColorPicker
            this.picColorPrev.Paint += new System.Windows.Forms.PaintEventHandler(this.PicColorPrev_Paint);
            #endregion

            // Lowercase "normal" matches no layout constant, so the default 476x82 arrangement is
            // applied, and FadeEnabled's "normal" branch will match later.
            LayOut = "normal";

            cmbFunction.Enabled = true;
            cmbLoad.Enabled = false;
            btnNew.Enabled = false;
            btnEdit.Enabled = false;
            cmbAction.Enabled = false;
            FadeEnabled = false;
            cmbFadeIn.Enabled = false;
            cmbFadeOut.Enabled = false;
            cmbFadeIn.Visible = false;
            cmbFadeOut.Visible = false;
            lblFadeIn.Visible = false;
            lblFadeOut.Visible = false;
            cmbLevel.Enabled = false;
            dateTimePicker1.Enabled = false;
            dateTimePicker1.Visible = false;
            // The designer sets MinDate and MaxDate to the same instant; setting MinDate before
            // MaxDate here widens the range to 00:00–12:00 on a fixed day, so only the time part
            // carries meaning.
            dateTimePicker1.MinDate = new DateTime(2000, 1, 1, 0, 0, 0);
            dateTimePicker1.MaxDate = new DateTime(2000, 1, 1, 12, 0, 0);

            tabel = null;
            // mFncset is never null after construction; the paint handler and GetTCDisplayString
            // dereference it without checking.
            mFncset = new TTFncSet();
            mParentFnc = 0;

            lblFadeIn.Text = RsmPSTxt.GetString("FadeIn");
            lblFadeOut.Text = RsmPSTxt.GetString("FadeOut");
        }

        public bool lvlbusy = false;
        public object mFunction = null;

        public bool mEventStarted = false;

        #region ColorPicker
        /// <summary>
        /// Builds the preview text from optional parts. Example: kelvin 2700, colour temperature
        /// on, not on the daylight curve, brightness 50, Act 0 and a view other than eON give "2700
        /// (k) - 50% ". Brightness 254 with Act 2 skips the percentage, appends "ON " to a null
        /// string (which C# treats as empty) and then "/ OFF", giving "ON / OFF". If no condition
        /// matches, the result is null.
        /// </summary>
        private string GetTCDisplayString()
        {
            short kelvin = mFncset.GetKelvinForTc();
            byte brightness = mFncset.GetBrightnessForTc();
            Brush brush = mFncset.Load == -1 ? Brushes.DarkGray : Brushes.Black;
            string str = null;
            bool lIsTemperatureColorEnabled = mFncset.GetIsTemperatureColorEnabled();
            bool lIsMarkedForDayLightCurve = mFncset.GetIsMarkedForDayLightCurve();

            if (kelvin > 0 & lIsTemperatureColorEnabled & !lIsMarkedForDayLightCurve) str = kelvin.ToString() + " (k) ";
            // brightness is a byte, so the lower bound always holds and only values up to 100 are
            // shown as a percentage.
            if (brightness >= 0 && brightness <= 100)
            {
                if (str != null) str += "- ";
                str += brightness.ToString() + "% ";
            }
            if (brightness == 254 && mFncset.Act == 2) str += RsmPSTxt.GetString("ON") + " ";
            if (((GetView() == Views.eON) || (mFncset.Act == 41)) || (mFncset.Act == 2)) str += "/ " + RsmPSTxt.GetString("OFF");

            return str;
        }
        /// <summary>
        /// Draws text only when the function is 220 or 42 and the function set has Data; the text
        /// starts at (3,3) and is grey when Load is -1.
        /// </summary>
        private void PicColorPrev_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if ((mFncset.mFnc != 220) && (mFncset.mFnc != 42)) return;
            if (mFncset.Data == null) return;

            Brush textBrush = mFncset.Load == -1 ? Brushes.DarkGray : Brushes.Black;
            e.Graphics.DrawString(GetTCDisplayString(), Font, textBrush, 3, 3);
        }
        #endregion
        /// <summary>
        /// components holds the tooltip created in InitializeComponent, so disposing it releases
        /// the tooltip too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built setup; sizes and text come from the form's resources and are then
        /// overridden by LayOut. cmbLevel's Leave event is routed to cmbLevel_TextChanged, so that
        /// handler runs when focus leaves the box rather than on each keystroke.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FncSelector));
            this.cmbFunction = new TTLineSeparatedComboBox();
            this.cmbAction = new System.Windows.Forms.ComboBox();
            this.cmbFadeIn = new System.Windows.Forms.ComboBox();
            this.cmbFadeOut = new System.Windows.Forms.ComboBox();
            this.cmbLevel = new System.Windows.Forms.ComboBox();
            this.lblFadeIn = new System.Windows.Forms.Label();
            this.lblFadeOut = new System.Windows.Forms.Label();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnColor = new System.Windows.Forms.Button();
            this.picColorPrev = new System.Windows.Forms.PictureBox();
            this.btnCondition = new System.Windows.Forms.Button();
            this.cmbLoad = new be.cyladex.nbtfile.usercontrols.ImageComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.picColorPrev)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbFunction
            // 
            this.cmbFunction.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmbFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFunction.FormattingEnabled = true;
            resources.ApplyResources(this.cmbFunction, "cmbFunction");
            this.cmbFunction.Name = "cmbFunction";
            this.cmbFunction.SelectedItem = null;
            this.cmbFunction.SelectedKey = -1;
            this.cmbFunction.SelectedIndexChanged += new System.EventHandler(this.cmbFunction_SelectedIndexChanged);
            // 
            // cmbAction
            // 
            this.cmbAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAction.FormattingEnabled = true;
            resources.ApplyResources(this.cmbAction, "cmbAction");
            this.cmbAction.Name = "cmbAction";
            this.cmbAction.SelectedIndexChanged += new System.EventHandler(this.cmbAction_SelectedIndexChanged);
            // 
            // cmbFadeIn
            // 
            this.cmbFadeIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFadeIn.FormattingEnabled = true;
            resources.ApplyResources(this.cmbFadeIn, "cmbFadeIn");
            this.cmbFadeIn.Name = "cmbFadeIn";
            this.cmbFadeIn.SelectedIndexChanged += new System.EventHandler(this.cmbFadeIn_SelectedIndexChanged);
            // 
            // cmbFadeOut
            // 
            this.cmbFadeOut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFadeOut.FormattingEnabled = true;
            resources.ApplyResources(this.cmbFadeOut, "cmbFadeOut");
            this.cmbFadeOut.Name = "cmbFadeOut";
            this.cmbFadeOut.SelectedIndexChanged += new System.EventHandler(this.cmbFadeOut_SelectedIndexChanged);
            // 
            // cmbLevel
            // 
            this.cmbLevel.DropDownWidth = 75;
            this.cmbLevel.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLevel, "cmbLevel");
            this.cmbLevel.Name = "cmbLevel";
            this.cmbLevel.SelectedIndexChanged += new System.EventHandler(this.cmbLevel_SelectedIndexChanged);
            this.cmbLevel.Leave += new System.EventHandler(this.cmbLevel_TextChanged);
            // 
            // lblFadeIn
            // 
            resources.ApplyResources(this.lblFadeIn, "lblFadeIn");
            this.lblFadeIn.Name = "lblFadeIn";
            // 
            // lblFadeOut
            // 
            resources.ApplyResources(this.lblFadeOut, "lblFadeOut");
            this.lblFadeOut.Name = "lblFadeOut";
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.toolTip1.SetToolTip(this.btnNew, resources.GetString("btnNew.ToolTip"));
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.toolTip1.SetToolTip(this.btnEdit, resources.GetString("btnEdit.ToolTip"));
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // dateTimePicker1
            // 
            resources.ApplyResources(this.dateTimePicker1, "dateTimePicker1");
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker1.MaxDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePicker1.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.ShowUpDown = true;
            this.dateTimePicker1.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePicker1.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
            this.dateTimePicker1.Leave += new System.EventHandler(this.dateTimePicker1_Leave);
            // 
            // btnColor
            // 
            resources.ApplyResources(this.btnColor, "btnColor");
            this.btnColor.Name = "btnColor";
            this.toolTip1.SetToolTip(this.btnColor, resources.GetString("btnColor.ToolTip"));
            this.btnColor.Click += new System.EventHandler(this.btnSelectColor_Click);
            // 
            // picColorPrev
            // 
            resources.ApplyResources(this.picColorPrev, "picColorPrev");
            this.picColorPrev.Name = "picColorPrev";
            this.picColorPrev.TabStop = false;
            this.picColorPrev.Click += new System.EventHandler(this.picColorPrev_Click);
            // 
            // btnCondition
            // 
            resources.ApplyResources(this.btnCondition, "btnCondition");
            this.btnCondition.Name = "btnCondition";
            this.btnCondition.Tag = "0";
            this.btnCondition.Click += new System.EventHandler(this.btnCondition_Click);
            // 
            // cmbLoad
            // 
            this.cmbLoad.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbLoad.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLoad.DropDownWidth = 288;
            this.cmbLoad.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLoad, "cmbLoad");
            this.cmbLoad.Name = "cmbLoad";
            this.cmbLoad.SelectedIndexChanged += new System.EventHandler(this.cmbLoad_SelectedIndexChanged);
            this.cmbLoad.SelectionChangeCommitted += new System.EventHandler(this.cmbLoad_SelectionChangeCommitted);
            this.cmbLoad.DropDownClosed += new System.EventHandler(this.cmbLoad_DropDownClosed);
            this.cmbLoad.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FncSelector_KeyDown);
            // 
            // FncSelector
            // 
            this.Controls.Add(this.btnCondition);
            this.Controls.Add(this.picColorPrev);
            this.Controls.Add(this.btnColor);
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.lblFadeOut);
            this.Controls.Add(this.lblFadeIn);
            this.Controls.Add(this.cmbLevel);
            this.Controls.Add(this.cmbFadeOut);
            this.Controls.Add(this.cmbFadeIn);
            this.Controls.Add(this.cmbFunction);
            this.Controls.Add(this.cmbAction);
            this.Controls.Add(this.cmbLoad);
            this.Name = "FncSelector";
            resources.ApplyResources(this, "$this");
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FncSelector_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.picColorPrev)).EndInit();
            this.ResumeLayout(false);

        }
        #region LAYOUT
        /// <summary>
        /// Zet de dimensies van de selector afhankelijk van de gegeven layout.
        /// </summary>
        public string LayOut
        {
            get
            {
                return mLayout;
            }
            set
            {
                // Stored before the switch so that FadeEnabled and DelayVisible, which compare
                // LayOut, see the new value.
                mLayout = value;
                switch (mLayout)
                {
                    // Shows only the load combo on one 292x23 row; every other input is hidden.
                    case LAYOUT_LOADONLY:
                        cmbFadeIn.Visible = false;
                        cmbFadeOut.Visible = false;
                        cmbFunction.Visible = false;
                        cmbLevel.Visible = false;
                        cmbAction.Visible = false;
                        dateTimePicker1.Visible = false;
                        btnEdit.Visible = false;
                        btnNew.Visible = false;
                        btnCondition.Visible = false;

                        this.cmbLoad.Visible = true;
                        this.cmbLoad.Enabled = true;
                        this.cmbLoad.DropDownWidth = 300;
                        this.cmbLoad.Left = 5;
                        this.cmbLoad.Top = 1;
                        this.cmbLoad.Width = 282;

                        this.Height = 23;
                        this.Width = 292;
                        break;
                    // Docks the load combo to fill the control; the control's own size is left to
                    // its container.
                    case LAYOUT_LOADONLY_FILL:
                        this.cmbFadeIn.Visible = false;
                        this.cmbFadeOut.Visible = false;
                        this.cmbFunction.Visible = false;
                        this.cmbLevel.Visible = false;
                        this.cmbAction.Visible = false;
                        this.dateTimePicker1.Visible = false;
                        this.btnEdit.Visible = false;
                        this.btnNew.Visible = false;
                        this.btnCondition.Visible = false;

                        this.cmbLoad.Visible = true;
                        this.cmbLoad.Enabled = true;

                        this.cmbLoad.Left = 0;
                        this.cmbLoad.Top = 0;
                        this.cmbLoad.Margin = new Padding(0);
                        this.cmbLoad.Dock = DockStyle.Fill;
                        break;
                    // Load combo at x 5–287 and level combo at x 290–365 on one row, inside a
                    // width of 368.
                    case LAYOUT_SENSOR_LVL:
                        this.cmbFadeIn.Visible = false;
                        this.cmbFadeOut.Visible = false;
                        this.cmbFunction.Visible = false;
                        this.cmbLevel.Visible = true;
                        this.cmbAction.Visible = false;
                        this.dateTimePicker1.Visible = false;
                        this.btnEdit.Visible = false;
                        this.btnNew.Visible = false;
                        this.btnCondition.Visible = false;

                        this.cmbLoad.Visible = true;
                        this.cmbLoad.Enabled = true;
                        this.cmbLoad.DropDownWidth = 300;

                        SetControlLocationAndSize(cmbLoad, 5, 1, 282, 21);
                        SetControlLocationAndSize(cmbLevel, 290, 1, 75, 21);

                        this.Height = 23;
                        this.Width = 368;
                        break;
                    // Two rows: function at top 4 and load at top 30, with the New and Edit
                    // buttons to their right. Only this layout hides btnColor explicitly.
                    case LAYOUT_SERVICE:
                        this.cmbFadeIn.Visible = false;
                        this.cmbFadeOut.Visible = false;
                        this.cmbFunction.Visible = true;
                        this.cmbLoad.Visible = true;
                        this.cmbLevel.Visible = false;
                        this.cmbAction.Visible = false;
                        this.dateTimePicker1.Visible = false;
                        this.btnNew.Visible = true;
                        this.btnEdit.Visible = true;
                        this.btnCondition.Visible = false;

                        this.btnColor.Visible = false;
                        this.Height = 55;
                        this.Width = 229;

                        SetControlLocationAndSize(cmbFunction, 4, 4, 194, 21);
                        SetControlLocationAndSize(cmbLoad, 4, 30, 194, 21);
                        SetControlLocationAndSize(btnNew, 200, 4, 26, 21);
                        SetControlLocationAndSize(btnEdit, 200, 30, 26, 21);
                        break;

                    // cmbLevel and picColorPrev share the same rectangle at x 661; LevelVisible
                    // and ColorVisible keep only one of them showing. Width with delay: picker
                    // right 821+45=866, plus 15 gives 881. Without delay: button right 789+26=815,
                    // plus 15 gives 830.
                    case LAYOUT_SINGLE_LINE:
                        this.btnCondition.Visible = false;

                        SetSingleLineCommons();

                        SetControlLocationAndSize(cmbLevel, 661, 5, 125, 21);
                        SetControlLocationAndSize(picColorPrev, 661, 5, 125, 21);
                        SetControlLocationAndSize(btnColor, 789, 5, 26, 21);
                        SetControlLocationAndSize(dateTimePicker1, 821, 5, 45, 21);

                        this.Height = 31;
                        if (mDelayVisible) this.Width = dateTimePicker1.Right + 15;
                        else this.Width = btnColor.Right + 15;
                        break;

                    // Width follows the load combo: 130+288=418, plus 5 gives 423.
                    case LAYOUT_FNC_AND_LOAD:
                        SetSingleLineCommons();
                        this.btnNew.Visible = false;
                        this.btnEdit.Visible = false;
                        cmbLevel.Visible = false;
                        cmbAction.Visible = false;

                        this.Width = cmbLoad.Right + 5;
                        this.Height = 31;

                        btnCondition.Visible = false;
                        break;
                    // Function sits alone on the top row; load, buttons and the action/fade area
                    // share the second row at top 30. cmbAction covers the same span as the fade
                    // labels and combos, so FadeEnabled decides which of them shows.
                    case LAYOUT_GMD:
                        this.Height = 31;
                        if (mDelayVisible) this.Width = 716;
                        else this.Width = 616;

                        btnCondition.Visible = false;
                        SetControlLocationAndSize(cmbFunction, 5, 5, 120, 21);
                        SetControlLocationAndSize(cmbLoad, 5, 30, 288, 21);
                        SetControlLocationAndSize(btnNew, 295, 30, 26, 21);
                        SetControlLocationAndSize(btnEdit, 320, 30, 26, 21);
                        SetControlLocationAndSize(lblFadeIn, 352, 34, 42, 13);
                        SetControlLocationAndSize(cmbFadeIn, 394, 30, 55, 21);
                        SetControlLocationAndSize(lblFadeOut, 454, 34, 22, 13);
                        this.lblFadeOut.Text = "Out:";
                        SetControlLocationAndSize(cmbFadeOut, 476, 30, 55, 21);
                        SetControlLocationAndSize(cmbAction, 352, 30, 179, 21);
                        SetControlLocationAndSize(cmbLevel, 536, 30, 75, 21);
                        SetControlLocationAndSize(dateTimePicker1, 615, 30, 45, 21);
                        break;
                    // btnCondition at x 668 fits between the action area, which ends at 656, and
                    // the level combo, which starts at 712.
                    case LAYOUT_CONDITION:
                        this.Height = 31;
                        this.Width = 790;
                        btnCondition.Visible = true;
                        btnCondition.Left = 668;
                        btnCondition.Top = 5;
                        SetSingleLineCommons();
                        SetControlLocationAndSize(cmbLevel, 712, 5, 75, 21);
                        dateTimePicker1.Visible = false;
                        break;
                    // Same geometry as LAYOUT_CONDITION, but the condition button is hidden.
                    case LAYOUT_CONDITION_LIKE:
                        this.Height = 31;
                        this.Width = 790;
                        btnCondition.Visible = false;
                        SetSingleLineCommons();
                        SetControlLocationAndSize(cmbLevel, 712, 5, 75, 21);
                        dateTimePicker1.Visible = false;
                        break;
                    // Like the default layout with cmbAction narrowed to 302 so the condition
                    // button fits at x 313 on the action row; there is no fade-out placement here.
                    case LAYOUT_DUAL_LINE_CONDITION:
                        this.Height = 58;
                        this.Width = 476;

                        SetControlLocationAndSize(cmbFunction, 5, 5, 120, 21);
                        this.cmbFunction.DropDownWidth = 250;
                        SetControlLocationAndSize(cmbLoad, 130, 5, 288, 21);
                        SetControlLocationAndSize(btnNew, 420, 5, 26, 21);
                        SetControlLocationAndSize(btnEdit, 445, 5, 26, 21);
                        SetControlLocationAndSize(lblFadeIn, 5, 61, 119, 13);
                        SetControlLocationAndSize(cmbFadeIn, 130, 58, 73, 21);
                        SetControlLocationAndSize(cmbAction, 5, 31, 302, 21);
                        SetControlLocationAndSize(btnCondition, 313, 30, 32, 21);
                        SetControlLocationAndSize(cmbLevel, 351, 31, 120, 21);
                        SetControlLocationAndSize(picColorPrev, 351, 31, 91, 21);
                        SetControlLocationAndSize(btnColor, 445, 31, 26, 21);
                        SetControlLocationAndSize(dateTimePicker1, 5, 104, 80, 21);
                        dateTimePicker1.Visible = false;
                        this.btnCondition.Visible = true;
                        cmbLoad.Enabled = true;
                        break;
                    // Three rows: function/load/buttons at top 5, action with level or colour at
                    // top 31, and fade controls at top 58.
                    case LAYOUT_DEFAULT:
                    default:
                        this.Height = 82;
                        this.Width = 476;

                        SetControlLocationAndSize(cmbFunction, 5, 5, 120, 21);
                        this.cmbFunction.DropDownWidth = 250;
                        SetControlLocationAndSize(cmbLoad, 130, 5, 288, 21);
                        SetControlLocationAndSize(btnNew, 420, 5, 26, 21);
                        SetControlLocationAndSize(btnEdit, 445, 5, 26, 21);
                        SetControlLocationAndSize(lblFadeIn, 5, 61, 119, 13);
                        SetControlLocationAndSize(cmbFadeIn, 130, 58, 73, 21);
                        SetControlLocationAndSize(lblFadeOut, 209, 61, 57, 13);
                        SetControlLocationAndSize(cmbFadeOut, 272, 58, 73, 21);
                        SetControlLocationAndSize(cmbAction, 5, 31, 340, 21);
                        SetControlLocationAndSize(cmbLevel, 351, 31, 120, 21);
                        SetControlLocationAndSize(picColorPrev, 351, 31, 91, 21);
                        SetControlLocationAndSize(btnColor, 445, 31, 26, 21);
                        SetControlLocationAndSize(dateTimePicker1, 5, 104, 80, 21);
                        dateTimePicker1.Visible = false;
                        this.btnCondition.Visible = false;
                        cmbLoad.Enabled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// In the shared single-row part, the fade block (lblFadeIn at 477 to cmbFadeOut ending at
        /// 601+55=656) and cmbAction (477+179=656) cover the same span, so FadeEnabled toggles
        /// between them.
        /// </summary>
        private void SetSingleLineCommons()
        {
            SetControlLocationAndSize(cmbFunction, 5, 5, 120, 21);
            this.cmbFunction.DropDownWidth = 250;
            SetControlLocationAndSize(cmbLoad, 130, 5, 288, 21);
            SetControlLocationAndSize(btnNew, 420, 5, 26, 21);
            SetControlLocationAndSize(btnEdit, 445, 5, 26, 21);
            SetControlLocationAndSize(lblFadeIn, 477, 9, 42, 13);
            SetControlLocationAndSize(cmbFadeIn, 519, 5, 55, 21);
            SetControlLocationAndSize(lblFadeOut, 579, 9, 22, 13);
            SetControlLocationAndSize(cmbFadeOut, 601, 5, 55, 21);
            SetControlLocationAndSize(cmbAction, 477, 5, 179, 21);
        }

        /// <summary>
        /// A null control is ignored, so callers can pass optional controls without checks.
        /// </summary>
        private void SetControlLocationAndSize(Control c, int left, int top, int width, int height)
        {
            if (c == null) return;

            c.Left = left;
            c.Top = top;
            c.Width = width;
            c.Height = height;
        }
        #region FADE
        /// <summary>
        /// Three cases: the service layout always hides action and fade; the lowercase "normal"
        /// layout toggles only the fade controls, because action and fade sit on separate rows
        /// there; every other layout swaps action and fade, which share one span.
        /// </summary>
        public bool FadeEnabled
        {
            get
            {
                return mFadeEnabled;
            }
            set
            {
                mFadeEnabled = value;
                if (LayOut == LAYOUT_SERVICE)
                {
                    cmbAction.Visible = false;
                    cmbAction.Enabled = false;
                    cmbFadeIn.Visible = false;
                    cmbFadeIn.Enabled = false;
                    cmbFadeOut.Visible = false;
                    cmbFadeOut.Enabled = false;

                    lblFadeIn.Visible = false;
                    lblFadeOut.Visible = false;
                    return;
                }
                // The match is case-sensitive, so LAYOUT_DEFAULT ("Normal") takes the else branch
                // below, not this one.
                if (LayOut == "normal")
                {
                    if (mFadeEnabled)
                    {
                        cmbFadeIn.Visible = true;
                        cmbFadeIn.Enabled = true;
                        cmbFadeOut.Visible = true;
                        cmbFadeOut.Enabled = true;

                        lblFadeIn.Visible = true;
                        lblFadeOut.Visible = true;
                    }
                    else
                        {
                        cmbFadeIn.Visible = false;
                        cmbFadeIn.Enabled = false;
                        cmbFadeOut.Visible = false;
                        cmbFadeOut.Enabled = false;

                        lblFadeIn.Visible = false;
                        lblFadeOut.Visible = false;
                    }
                }
                else
                {
                    if (mFadeEnabled)
                    {
                        cmbAction.Visible = false;
                        cmbAction.Enabled = false;
                        cmbFadeIn.Visible = true;
                        cmbFadeIn.Enabled = true;
                        cmbFadeOut.Visible = true;
                        cmbFadeOut.Enabled = true;

                        lblFadeIn.Visible = true;
                        lblFadeOut.Visible = true;
                    }
                    else
                    {
                        // The action combo is shown again but left disabled; something outside
                        // this setter has to enable it.
                        cmbAction.Visible = true;
                        cmbAction.Enabled = false;
                        cmbFadeIn.Visible = false;
                        cmbFadeIn.Enabled = false;
                        cmbFadeOut.Visible = false;
                        cmbFadeOut.Enabled = false;

                        lblFadeIn.Visible = false;
                        lblFadeOut.Visible = false;
                    }
                }
            }
        }
        #endregion FADE

        #region DELAY
        /// <summary>
        /// Het delay tijdsinterval gedeelte van de control. Standaard verborgen.
        /// </summary>
        public bool DelayVisible
        {
            get { return mDelayVisible; }
            // Showing the picker sets its width to 95, overriding the layout's 45. In the
            // single-line layout the control's width then becomes 821+95+15=931.
            set
            {
                mDelayVisible = value;
                if (mDelayVisible)
                {
                    dateTimePicker1.Visible = true;

                    dateTimePicker1.Width = 95;
                    if (LayOut == LAYOUT_SINGLE_LINE)
                    {
                        this.Width = dateTimePicker1.Right + 15;
                    }

                    // For parent function 6 the picker shows minutes and seconds, and MaxDate
                    // becomes MinDate plus 4:10, which is 00:00–04:10 with the constructor's
                    // MinDate. This is applied only when DelayVisible is set to true.
                    if (mParentFnc == 6)
                    { //mm:ss's
                        dateTimePicker1.CustomFormat = "mm'm 'ss's '";
                        dateTimePicker1.MaxDate = dateTimePicker1.MinDate + new TimeSpan(0, 4, 10);
                        this.Width = dateTimePicker1.Right + 15;
                    }
                }
                else
                {
                    dateTimePicker1.Visible = false;
                    if (LayOut == LAYOUT_SINGLE_LINE) this.Width = btnColor.Right + 15;
                }
            }
        }
        #endregion DELAY

        #region LEVEL
        /// <summary>
        /// Toon/ verberg LEVEL.
        /// </summary>
        public bool LevelVisible
        {
            get { return cmbLevel.Visible; }
            // Setting true first hides the colour controls. The nested ColorVisible(false) call
            // does not call back, because each setter only calls the other when its value is true.
            set
            {
                if (value) this.ColorVisible = false;
                cmbLevel.Visible = value;
            }
        }
        #endregion
        #region COLOR
        /// <summary>
        /// Toon/ verberg COLOR.
        /// </summary>
        public bool ColorVisible
        {
            get { return picColorPrev.Visible; }
            set
            {
                // Mirror of LevelVisible: setting true first hides the level combo, and the
                // preview and the colour button always change together.
                if (value) this.LevelVisible = false;
                picColorPrev.Visible = value;
                btnColor.Visible = value;
            }
        }
        #endregion
        #endregion

        #region GetView
        /// <summary>
        /// Returns the Views value 0 when no case matches, for example an unlisted function, or
        /// function 3 with index 2. Example: function 202 with index 0 gives eKNoPick and any other
        /// index gives eGMD. Function 8 gives eON when the option is non-zero, otherwise
        /// eOLEDoptbyte0.
        /// </summary>
        public Views GetView()
        {
            Views view = 0;
            switch (mParentFnc)
            {
                case 202:
                    if (mParentIndex == 0) view = Views.eKNoPick;
                    else view = Views.eGMD;
                    break;
                case 100:
                    view = Views.eGMD;
                    break;
                case 8:
                    if (mParentOpt != 0) view = Views.eON;
                    else view = Views.eOLEDoptbyte0;
                    break;
                case 23:
                    view = Views.eKNoPick;
                    break;
                case 3:
                    if (mParentIndex == 1) view = Views.eON;
                    else if (mParentIndex == 0) view = Views.eKNoPick;
                    break;
                case 60:
                    view = Views.eKNoPick;
                    break;
                case 11:
                    view = Views.eLESLine;
                    break;
                case 4:
                case 12:
                    if (mParentIndex == 1 || mParentIndex == 2) view = Views.eON;
                    else if (mParentIndex == 0 || mParentIndex == 3) view = Views.eKNoPick;
                    break;
                case 25:
                    if (mParentIndex == 1 || mParentIndex == 2) view = Views.eON;
                    else if (mParentIndex == 0 || mParentIndex == 3) view = Views.eKNoPick;
                    break;
                case 6:
                    view = Views.eLESLine;
                    break;
                case 103:
                    view = Views.eKNoPick;
                    break;
                case 9:
                    view = Views.eON;
                    break;
                case 19:
                case 22:
                    view = Views.eOLEDoptbyte0;
                    break;
                case 118:
                    view = Views.eON;
                    break;
                case 5:
                case 7:
                    if (mParentIndex == 0) view = Views.eON;
                    else view = Views.eLESLine;
                    break;
            }
            return view;
        }
        #endregion
    }
}
