/*
 * Edits one function of six kinds in the workspace's DoipTable, chosen by the type code passed to
 * the constructor. Initialize runs SetLayout to show only the group boxes and option rows that
 * kind uses, MakeTmpFunction to get the object to edit, and SetData to copy its fields into the
 * controls. For a new function, MakeTmpFunction reserves an address and adds a fresh object to the
 * matching table collection. For an existing one, it clones the stored entry. Selector Changed
 * events, the option combos and the name box then write edits into mFunction. OK stores mFunction
 * back under mKey and refreshes the list form; Cancel removes the entry again if it was new.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using System.Resources;
using System.Collections.Generic;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.prosoft.Classes;
using NBTTABLE;

namespace be.cyladex.prosoft.forms
{
    public partial class FormTwoFnc : Form
    {
        #region variables
        /// <summary>
        /// Type codes compared against mType in every switch here and passed to the selectors
        /// through setParentFnc. Initialize relies on mType being one of these six, since each
        /// switch handles only these values.
        /// </summary>
        private const int FRM2FNC_PROCESFNCTYPE = 3;
        private const int FRM2FNC_IFELSEFNCTYPE = 4;
        private const int FRM2FNC_TIMEDFNCTYPE = 5;
        private const int FRM2FNC_FANFNCTYPE = 7;
        private const int FRM2FNC_TRANSFNCTYPE = 11;
        private const int FRM2FNC_MOTIONDETECTORTYPE = 12;

        /// <summary>
        /// mType is one of the type codes above. mKey is -1 on entry for a new function; after
        /// MakeTmpFunction it holds the reserved or edited address, used as the table key by OK,
        /// Cancel and FillDataGrid.
        /// </summary>
        private int mType,mKey;
        /// <summary>
        /// Set only in Initialize when the constructor got key -1; Cancel reads it to decide
        /// whether the entry added by MakeTmpFunction must be removed.
        /// </summary>
        private bool mNew;
        /// <summary>
        /// The function object all handlers write into; OK stores it in the table under mKey.
        /// </summary>
        private TTDevice mFunction;
        /// <summary>
        /// Rsm supplies this form's titles, group labels, option texts and error messages; RsmPS
        /// supplies the icon names for the timed type.
        /// </summary>
        private ResourceManager Rsm,RsmPS;
		/// <summary>
		/// List form refreshed when the dialog closes; its FrmMain also supplies the active
		/// centrale number and the short-name prefixes used for new names.
		/// </summary>
		private FormList FrmList;
		/// <summary>
		/// Filled by SetLayout for the current type and used as the exception message when no free
		/// address exists, so SetLayout must run before MakeTmpFunction.
		/// </summary>
		private string Error1 = "";
        #endregion

        #region constructors
        /// <summary>
        /// Used when the caller already owns a list form; that form is refreshed on OK and Cancel.
        /// </summary>
        public FormTwoFnc(int key, FormList parent,int type)
        {
            mType = type;
            FrmList = parent;
            mKey = key;
            Initialize();
        }

        /// <summary>
        /// Used when only the main form is at hand; a FormList is built here from it, with the
        /// number passed as it stands, so FrmList is never null.
        /// </summary>
        public FormTwoFnc(int key, FormMain parent,int type)
        {
            mType = type;
            FrmList = new FormList(parent,206);
            mKey = key;
            Initialize();
        }
        #endregion

        #region initialize
        /// <summary>
        /// Shared by both constructors. The order is needed: controls must exist before wiring,
        /// SetLayout fills the combos and Error1 before MakeTmpFunction may throw, and SetData
        /// selects combo entries that SetLayout added.
        /// </summary>
        private void Initialize()
        {
            InitializeComponent();

            // Enter and Escape press the panel's buttons, so keyboard use also runs btnOK_Click
            // and btnCancel_Click and keeps the table in step.
            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
            okCancelPanel1.OKButton.Click += new EventHandler(btnOK_Click);
            okCancelPanel1.CancelButton.Click += new EventHandler(btnCancel_Click);

            // Both managers read from the assembly that holds ProsoftNames; only the base names
            // differ.
            Rsm = new ResourceManager("be.cyladex.resources.Resources.TwoFunctionForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            RsmPS = new ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

            // A key of -1 means create; any other key must already exist in the collection for
            // mType, or the lookup in MakeTmpFunction fails.
            if (mKey == -1) mNew = true;
            // If MakeTmpFunction throws, the exception leaves the constructor and no form is
            // returned.
            SetLayout();
            MakeTmpFunction();
            SetData();

            // Resets the combo backgrounds after SetData has made its selections.
            cmbIcon.BackColor = SystemColors.Window;
            cmbRoom.BackColor = SystemColors.Window;            
        }

        /// <summary>
        /// Copies mFunction into the controls for the current type. Each function set goes to the
        /// selector for its slot via setFncSet with -1 as the second argument. Only some selectors
        /// also receive mFunction itself: fncSelector1 for timed, all three for the motion
        /// detector, and fncSelector2 for fan.
        /// </summary>
        private void SetData()
        {
            txbName.Text = mFunction.Name;

            switch (mType)
            {
                case FRM2FNC_TRANSFNCTYPE:
                    fncSelector1.setFncSet(((TTTransFnc)mFunction).mOutput, -1);
                    break;

                case FRM2FNC_TIMEDFNCTYPE:
                    // Room and Icon are read through the TTScreenDevice view of the timed
                    // function. A stored value that matches no combo entry leaves that combo
                    // unselected.
                    SelectIndexInCombobox(cmbRoom, ((TTScreenDevice)((TTTimedFnc)mFunction)).Room);
                    SelectIndexInCombobox(cmbIcon, ((TTScreenDevice)((TTTimedFnc)mFunction)).Icon);
                    fncSelector1.mFunction = mFunction;
                    fncSelector1.setFncSet(((TTTimedFnc)mFunction).mOutput, -1);
                    break;

                case FRM2FNC_MOTIONDETECTORTYPE:
                    fncsLightSensor.mFunction = mFunction;
                    // Motion detector slots: the light-sensor selector gets LightCondition,
                    // selector 1 ExtraCondition and selector 2 Output, the same mapping the
                    // Changed handlers write back.
                    fncsLightSensor.setFncSet(((TTMotionDetector)mFunction).LightCondition, -1);
                    fncSelector1.mFunction = mFunction;
                    fncSelector1.setFncSet(((TTMotionDetector)mFunction).ExtraCondition, -1);
                    fncSelector2.mFunction = mFunction;
                    fncSelector2.setFncSet(((TTMotionDetector)mFunction).Output, -1);
                    break;

                case FRM2FNC_FANFNCTYPE:
                    fncSelector2.mFunction = mFunction;
                    fncSelector1.setFncSet(((TTFanFnc)mFunction).mOutplight, -1);
                    fncSelector2.setFncSet(((TTFanFnc)mFunction).mOutpfan, -1);
                    // Selecting the entry raises cmbSetting0_SelectedIndexChanged, which writes
                    // the same value back into mSetting.
                    SelectIndexInCombobox(cmbSetting0, ((TTFanFnc)mFunction).mSetting);
                    break;

                case FRM2FNC_PROCESFNCTYPE:
                    fncSelector1.setFncSet(((TTProcesFnc)mFunction).mChk, -1);
                    fncSelector2.setFncSet(((TTProcesFnc)mFunction).mOutp, -1);
                    // Both proces settings are matched against the combos' CmbObject indexes; each
                    // selection raises its handler and writes the value back unchanged.
                    SelectIndexInCombobox(cmbSetting0, ((TTProcesFnc)mFunction).GetSetting(0));
                    SelectIndexInCombobox(cmbSetting1, ((TTProcesFnc)mFunction).GetSetting(1));
                    break;

                case FRM2FNC_IFELSEFNCTYPE:
                    fncSelector1.setFncSet(((TTIfElseFnc)mFunction).mCondition, -1);
                    fncSelector2.setFncSet(((TTIfElseFnc)mFunction).mContrue, -1);
                    fncSelector3.setFncSet(((TTIfElseFnc)mFunction).mConfalse, -1);
                    break;
            }
        }

        /// <summary>
        /// Finds the item by its CmbObject.Index, not its position. For example, the timed icon
        /// list holds indexes 0, 1, 2 and 7 at positions 0 to 3, so index 7 selects position 3. If
        /// nothing matches, the selection is left as it was. Every item must be a CmbObject or the
        /// cast throws.
        /// </summary>
        private void SelectIndexInCombobox(ComboBox combobox, int index)
        {
            for (int a = 0; a < combobox.Items.Count; a++)
            {
                if (((CmbObject)combobox.Items[a]).Index == index)
                {
                    combobox.SelectedIndex = a;
                    return;
                }
            }
        }

        /// <summary>
        /// Builds the type-specific layout. It clears the four combos, binds all four selectors to
        /// the current DoipTable and hooks their events. It then tells each selector the parent
        /// type and its own slot index, and finally shows, hides and labels the group boxes for
        /// mType.
        /// </summary>
        private void SetLayout()
        {
            cmbIcon.Items.Clear();
            cmbRoom.Items.Clear();
            cmbSetting0.Items.Clear();
            cmbSetting1.Items.Clear();

            fncSelector1.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
            fncSelector2.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
            fncSelector3.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
            fncsLightSensor.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);

            // Changed handlers copy each selector's set into mFunction as soon as it changes, so
            // OK needs no extra read for most types.
            fncSelector1.Changed += new FncSelectorHandler(fncSelector1_Changed);
            fncSelector2.Changed += new FncSelectorHandler(fncSelector2_Changed);
            fncSelector3.Changed += new FncSelectorHandler(fncSelector3_Changed);
            fncsLightSensor.Changed += new FncSelectorHandler(fncsLightSensor_Changed);

            // Only the three main selectors raise TableChanged, New and Edit into this form; the
            // light-sensor selector reports Changed only.
            fncSelector1.TableChanged += new FncSelectorHandler(fncSelector_TableChanged);
            fncSelector2.TableChanged += new FncSelectorHandler(fncSelector_TableChanged);
            fncSelector3.TableChanged += new FncSelectorHandler(fncSelector_TableChanged);

            fncSelector1.New_Button_Clicked += new FncSelectorHandler(fncSelector_New_Button_Clicked);
            fncSelector2.New_Button_Clicked += new FncSelectorHandler(fncSelector_New_Button_Clicked);
            fncSelector3.New_Button_Clicked += new FncSelectorHandler(fncSelector_New_Button_Clicked);

            fncSelector1.Edit_Button_Clicked += new FncSelectorHandler(fncSelector_Edit_Button_Clicked);
            fncSelector2.Edit_Button_Clicked += new FncSelectorHandler(fncSelector_Edit_Button_Clicked);
            fncSelector3.Edit_Button_Clicked += new FncSelectorHandler(fncSelector_Edit_Button_Clicked);

            fncSelector1.setParentFnc(mType);
            fncSelector2.setParentFnc(mType);
            fncSelector3.setParentFnc(mType);
            fncsLightSensor.setParentFnc(mType);

            // Each selector gets a distinct index, 0 to 3, next to the parent type from
            // setParentFnc.
            fncSelector1.setParentIndex(0);
            fncSelector2.setParentIndex(1);
            fncSelector3.setParentIndex(2);
            fncsLightSensor.setParentIndex(3);

            // Default layouts, matching the designer; the motion detector, if/else and proces
            // cases below switch some selectors to Condition or Condition_Like.
            fncsLightSensor.LayOut = "SensorLevel";
            fncSelector1.LayOut = "SingleLine";
            fncSelector2.LayOut = "SingleLine";
            fncSelector3.LayOut = "SingleLine";

            switch (mType)
            {
                case FRM2FNC_TRANSFNCTYPE:
                case FRM2FNC_TIMEDFNCTYPE:
                    tlpLightSensor.Visible = false;
                    grbFunction1.Text = Rsm.GetString("FNC_TRANS_TIMED");
                    grbFunction2.Visible = false;
                    grbFunction3.Visible = false;
                    grbOptions.Visible = false;

                    // Trans and timed share one visible selector. Only timed shows the delay field
                    // and the room and icon boxes and fills their lists.
                    if (mType == FRM2FNC_TRANSFNCTYPE)
                    {
                        RoomIconVisible(false);
                        fncSelector1.DelayVisible = false;
                        Text = Rsm.GetString("DEF_TRANS");
                        Error1 = Rsm.GetString("ERROR1_TRANS");
                    }
                    else
                    {
                        fncSelector1.DelayVisible = true;
                        RoomIconVisible(true);
                        FillCmbRooms(WorkspaceContext.Current.DoipTableManager.DoipTable.rooms);
                        cmbIcon.Enabled = true;
                        cmbRoom.Enabled = true;
                        // The stored Icon value is the CmbObject index, so values 0, 1, 2 and 7
                        // are the only ones SetData can select here.
                        cmbIcon.Items.Add(new CmbObject(0, RsmPS.GetString("ICON_None")));
                        cmbIcon.Items.Add(new CmbObject(1, RsmPS.GetString("ICON_Device")));
                        cmbIcon.Items.Add(new CmbObject(2, RsmPS.GetString("ICON_Light")));
                        cmbIcon.Items.Add(new CmbObject(7, RsmPS.GetString("ICON_Mood")));
                        Text = Rsm.GetString("DEF_TIMED");
                        Error1 = Rsm.GetString("ERROR1_TIMED");
                    }
                    break;

                    // The light-sensor row inside grbFunction1 stays visible only for this type,
                    // since every other case hides tlpLightSensor.
                    case FRM2FNC_MOTIONDETECTORTYPE:
                        toolTip1.SetToolTip(lblLightLevel, Rsm.GetString("SmartLightTip"));
                        grbFunction1.Text = Rsm.GetString("FNC_MOTION1");
                        grbFunction2.Text = Rsm.GetString("FNC_TRANS_TIMED");
                        grbFunction2.Visible = true;
                        grbFunction3.Visible = false;
                        grbOptions.Visible = false;
                        RoomIconVisible(false);
                        Text = Rsm.GetString("DEF_MOTION");
                        Error1 = Rsm.GetString("ERROR1_MOTION");

                        fncSelector1.LayOut = "Condition";
                        fncSelector2.DelayVisible = true;
                        break;

                    // Fan uses one option row with two settings, indexes 0 and 1, stored in
                    // mSetting.
                    case FRM2FNC_FANFNCTYPE:
                        tlpLightSensor.Visible = false;

                        lblOption0.Text = Rsm.GetString("FAN_SETTING_LABEL");
                        cmbSetting0.Items.Add(new CmbObject(0, Rsm.GetString("FAN_SETTING_1")));
                        cmbSetting0.Items.Add(new CmbObject(1, Rsm.GetString("FAN_SETTING_2")));

                        RoomIconVisible(false);

                        grbFunction1.Text = Rsm.GetString("FNC_FAN1");
                        grbFunction2.Text = Rsm.GetString("FNC_FAN2");
                        grbFunction2.Visible = true;
                        grbFunction3.Visible = false;
                        fncSelector1.DelayVisible = false;
                        fncSelector2.DelayVisible = true;
                        grbOptions.Visible = true;
                        lblOption0.Visible = true; 
                        lblOption1.Visible = false;
                        cmbSetting0.Visible = true;
                        cmbSetting1.Visible = false;
                        Text = Rsm.GetString("DEF_FAN");
                        Error1 = Rsm.GetString("ERROR1_FAN");
                        break;
                    // If/else is the only type that shows all three selectors, for the condition,
                    // the true branch and the false branch.
                    case FRM2FNC_IFELSEFNCTYPE:
                        RoomIconVisible(false);
                        grbFunction1.Text =Rsm.GetString("FNC_IFELSE1");
                        grbFunction2.Text = Rsm.GetString("FNC_IFELSE2");
                        grbFunction3.Text = Rsm.GetString("FNC_IFELSE3");
                        tlpLightSensor.Visible = false;
                        grbFunction2.Visible = true;
                        grbFunction3.Visible = true;
                        grbOptions.Visible = false;
                        fncSelector1.DelayVisible = false;
                        fncSelector2.DelayVisible = false;
                        fncSelector3.DelayVisible = false;

                        fncSelector1.LayOut = "Condition";
                        fncSelector2.LayOut = "Condition_Like";
                        fncSelector3.LayOut = "Condition_Like";
                        Text = Rsm.GetString("DEF_IFELSE");
                        Error1 = Rsm.GetString("ERROR1_IFELSE");
                        break;
                    // Proces shows both option rows: cmbSetting0 with indexes 0 to 2 and
                    // cmbSetting1 with 0 and 1, matching GetSetting(0) and GetSetting(1).
                    case FRM2FNC_PROCESFNCTYPE:
                        lblOption0.Text = Rsm.GetString("PROCES_SETTING_LABEL_1");
                        lblOption1.Text = Rsm.GetString("PROCES_SETTING_LABEL_2");
                        cmbSetting0.Items.Add(new CmbObject(0, Rsm.GetString("PROCES_SETTING_1")));
                        cmbSetting0.Items.Add(new CmbObject(1, Rsm.GetString("PROCES_SETTING_2")));
                        cmbSetting0.Items.Add(new CmbObject(2, Rsm.GetString("PROCES_SETTING_3")));
                        cmbSetting1.Items.Add(new CmbObject(0, Rsm.GetString("PROCES_SETTING_4")));
                        cmbSetting1.Items.Add(new CmbObject(1, Rsm.GetString("PROCES_SETTING_5")));
                        RoomIconVisible(false);
                        grbFunction1.Text = Rsm.GetString("FNC_PROCES1");
                        grbFunction2.Text = Rsm.GetString("FNC_PROCES2");
                        tlpLightSensor.Visible = false;
                        grbFunction2.Visible = true;

                        fncSelector1.LayOut = "Condition";
                        fncSelector2.LayOut = "Condition_Like";
                        grbFunction3.Visible = false;
                        grbOptions.Visible = true;
                        lblOption0.Visible = true;
                        lblOption1.Visible = true;
                        cmbSetting0.Visible = true;
                        cmbSetting1.Visible = true;
                        Text = Rsm.GetString("DEF_PROCES");
                        Error1 = Rsm.GetString("ERROR1_PROCES");
                        break;
            }
        }

        /// <summary>
        /// A null list is treated as empty, leaving the room combo with no entries. Each entry
        /// pairs the room's key with its Name, so the selected item's Index is the room key OK
        /// writes into Room.
        /// </summary>
        private void FillCmbRooms(TTSortedList<int, Room> rooms)
        {
            if (rooms == null)
                rooms = new TTSortedList<int, Room>();

            for (int a = 0; a < rooms.Count; a++)
                cmbRoom.Items.Add(new CmbObject(rooms.Keys[a], ((TTObject)rooms.Values[a]).Name));
        }

        /// <summary>
        /// For a new function, asks the table for the next free address of this type on the active
        /// centrale and throws with Error1 when it returns -1. Otherwise it builds the object with
        /// a default name of the type's short prefix, a space and the key, for example prefix plus
        /// " 5" for key 5. The new object is added to its collection at once. For an existing
        /// function, it takes Clone() of the stored entry instead.
        /// </summary>
        private void MakeTmpFunction()
        {
            if (mNew)
            {
                mKey = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdress(mType, FrmList.FrmMain.ActiveCentrale.Nr);
                if (mKey == -1)
                    throw new Exception(Error1);

                switch (mType)
                {
                    case FRM2FNC_TRANSFNCTYPE:
                        // The key is narrowed to short for the object's address.
                        mFunction = new TTTransFnc(FrmList.FrmMain.ShortNames.FncShort[mType] + " " + mKey.ToString(), (short)mKey);
                        WorkspaceContext.Current.DoipTableManager.DoipTable.transfncs.Add(mKey, (TTTransFnc)mFunction);
                        break;

                    case FRM2FNC_MOTIONDETECTORTYPE:
                        mFunction = new TTMotionDetector(FrmList.FrmMain.ShortNames.FncShort[mType] + " " + mKey.ToString(), (short)mKey);
                        WorkspaceContext.Current.DoipTableManager.DoipTable.motionDetectors.Add(mKey, (TTMotionDetector)mFunction);
                        break;

                    case FRM2FNC_TIMEDFNCTYPE:
                        mFunction = new TTTimedFnc(FrmList.FrmMain.ShortNames.FncShort[mType] + " " + mKey.ToString(), (short)mKey, 0, 0);
                        WorkspaceContext.Current.DoipTableManager.DoipTable.timedfncs.Add(mKey, (TTTimedFnc)mFunction);
                        break;

                    case FRM2FNC_FANFNCTYPE:
                        mFunction = new TTFanFnc(FrmList.FrmMain.ShortNames.FncShort[mType] + " " + mKey.ToString(), (short)mKey);
                        WorkspaceContext.Current.DoipTableManager.DoipTable.fanfncs.Add(mKey, (TTFanFnc)mFunction);
                        break;

                    case FRM2FNC_IFELSEFNCTYPE:
                        mFunction = new TTIfElseFnc(FrmList.FrmMain.ShortNames.FncShort[mType] + " " + mKey.ToString(), (short)mKey);
                        WorkspaceContext.Current.DoipTableManager.DoipTable.ifelsefncs.Add(mKey, (TTIfElseFnc)mFunction);
                        break;

                    case FRM2FNC_PROCESFNCTYPE:
                        mFunction = new TTProcesFnc(FrmList.FrmMain.ShortNames.FncShort[mType] + " " + mKey.ToString(), (short)mKey);
                        WorkspaceContext.Current.DoipTableManager.DoipTable.procesfncs.Add(mKey, (TTProcesFnc)mFunction);
                        break;
                }
            }
            else
            {
                switch (mType)
                {
                    case FRM2FNC_TRANSFNCTYPE:
                        // The indexer requires mKey to be present in the collection; the clone is
                        // what the form edits until OK stores it back.
                        mFunction = (TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.transfncs[mKey].Clone();
                        break;

                    case FRM2FNC_MOTIONDETECTORTYPE:
                        mFunction = (TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.motionDetectors[mKey].Clone();
                        break;

                    case FRM2FNC_TIMEDFNCTYPE:
                        mFunction = (TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.timedfncs[mKey].Clone();
                        break;

                    case FRM2FNC_FANFNCTYPE:
                        mFunction = (TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.fanfncs[mKey].Clone();
                        break;

                    case FRM2FNC_IFELSEFNCTYPE:
                        mFunction = (TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.ifelsefncs[mKey].Clone();
                        break;

                    case FRM2FNC_PROCESFNCTYPE:
                        mFunction = (TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.procesfncs[mKey].Clone();
                        break;
                }
            }
        }

		/// <summary>
		/// Shows or hides the room and icon labels and combos together, and resets the combo
		/// backgrounds.
		/// </summary>
		private void RoomIconVisible(bool visible)
		{
			lblRoom.Visible = visible;
			lblIcon.Visible = visible;
			cmbRoom.Visible = visible;
			cmbIcon.Visible = visible;
			cmbRoom.BackColor = SystemColors.Window;
			cmbIcon.BackColor = SystemColors.Window;
		}

        /// <summary>
        /// Blank or whitespace-only input is rejected by putting back the stored name. Other input
        /// is stored as typed, with its spaces kept; for example " Hall " is saved with both
        /// spaces.
        /// </summary>
        private void txbName_Leave(object sender, EventArgs e)
        {
            if (txbName.Text.Trim() != "")
                mFunction.Name = txbName.Text;
            else
                txbName.Text = mFunction.Name;
        }

        /// <summary>
        /// The same combo serves fan and proces: fan stores the index in mSetting, and proces
        /// stores it as setting 0. This fires during SetData as well as on user change.
        /// </summary>
        private void cmbSetting0_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = ((CmbObject)cmbSetting0.SelectedItem).Index;
            if (mType == FRM2FNC_FANFNCTYPE)
                ((TTFanFnc)mFunction).mSetting = index;
            else
                ((TTProcesFnc)mFunction).SetSetting(0, index);
        }

        /// <summary>
        /// Only proces fills and shows cmbSetting1, so this handler assumes a TTProcesFnc.
        /// </summary>
        private void cmbSetting1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((TTProcesFnc)mFunction).SetSetting(1, ((CmbObject)cmbSetting1.SelectedItem).Index);
        }

        /// <summary>
        /// Moving focus to OK first makes the name box raise Leave, so a name typed before pressing
        /// Enter is committed. Each slot whose selector reports Load -1 is reset to an empty
        /// TTFncSet. The object is then stored under mKey, the list is refreshed at that key, and
        /// the main form is marked unsaved.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.okCancelPanel1.OKButton.Focus();
            switch (mType)
            {
                case FRM2FNC_FANFNCTYPE:
                    if (fncSelector1.GetTTFncSet().Load == -1)
                        ((TTFanFnc)mFunction).mOutplight = new TTFncSet();
                    if (fncSelector2.GetTTFncSet().Load == -1)
                        ((TTFanFnc)mFunction).mOutpfan = new TTFncSet();

                    WorkspaceContext.Current.DoipTableManager.DoipTable.fanfncs[mKey] = (TTFanFnc)mFunction;
                    break;
                case FRM2FNC_MOTIONDETECTORTYPE:
                    if (fncsLightSensor.GetTTFncSet().Load == -1)
                        ((TTMotionDetector)mFunction).LightCondition = new TTFncSet();

                    if (fncSelector1.GetTTFncSet().Load == -1)
                        ((TTMotionDetector)mFunction).ExtraCondition = new TTFncSet();

                    if (fncSelector2.GetTTFncSet().Load == -1)
                        ((TTMotionDetector)mFunction).Output = new TTFncSet();

                    WorkspaceContext.Current.DoipTableManager.DoipTable.motionDetectors[mKey] = (TTMotionDetector)mFunction;
                    break;
                case FRM2FNC_TIMEDFNCTYPE:
                    if (fncSelector1.GetTTFncSet().Load == -1)
                        ((TTTimedFnc)mFunction).mOutput = new TTFncSet();

                    // Room is written only when one is selected; the icon combo is read without
                    // that check.
                    if (cmbRoom.SelectedItem != null)
                        ((TTScreenDevice)((TTTimedFnc)mFunction)).Room = ((CmbObject)cmbRoom.SelectedItem).Index;
                    ((TTScreenDevice)((TTTimedFnc)mFunction)).Icon = ((CmbObject)cmbIcon.SelectedItem).Index;
                    WorkspaceContext.Current.DoipTableManager.DoipTable.timedfncs[mKey] = (TTTimedFnc)mFunction;
                    break;
                case FRM2FNC_IFELSEFNCTYPE:
                     // If/else also copies each selected set here, not only through the Changed
                     // handlers.
                     if (fncSelector1.GetTTFncSet().Load == -1)
                         ((TTIfElseFnc)mFunction).mCondition = new TTFncSet();
                     else
                         ((TTIfElseFnc)mFunction).mCondition =fncSelector1.GetTTFncSet();
                     if (fncSelector2.GetTTFncSet().Load == -1)
                         ((TTIfElseFnc)mFunction).mContrue = new TTFncSet();
                     else
                         ((TTIfElseFnc)mFunction).mContrue = fncSelector2.GetTTFncSet();
                     if (fncSelector3.GetTTFncSet().Load == -1)
                         ((TTIfElseFnc)mFunction).mConfalse = new TTFncSet();
                     else
                         ((TTIfElseFnc)mFunction).mConfalse = fncSelector3.GetTTFncSet();
                     WorkspaceContext.Current.DoipTableManager.DoipTable.ifelsefncs[mKey] = (TTIfElseFnc)mFunction;
                     break;
                case FRM2FNC_PROCESFNCTYPE:
                     if (fncSelector1.GetTTFncSet().Load==-1)
                         ((TTProcesFnc)mFunction).mChk = new TTFncSet();
                     if (fncSelector2.GetTTFncSet().Load==-1)
                         ((TTProcesFnc)mFunction).mOutp = new TTFncSet();
                     WorkspaceContext.Current.DoipTableManager.DoipTable.procesfncs[mKey] = (TTProcesFnc)mFunction;
                    break;
                case FRM2FNC_TRANSFNCTYPE:
                    if (fncSelector1.GetTTFncSet().Load == -1)
                        ((TTTransFnc)mFunction).mOutput = new TTFncSet();

                    WorkspaceContext.Current.DoipTableManager.DoipTable.transfncs[mKey] = (TTTransFnc)mFunction;
                    break;
            }

            FrmList.FillDataGrid(mKey);
            FrmList.FrmMain.SetSaved(false);
            this.Close();
            this.Dispose();
        }

        /// <summary>
        /// A new function was already added to its collection by MakeTmpFunction, so it is removed
        /// again. For an existing function nothing is written back here.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (mNew)
            {
                switch (mType)
                {
                    case FRM2FNC_FANFNCTYPE:
                        WorkspaceContext.Current.DoipTableManager.DoipTable.fanfncs.Remove(mKey);
                        break;
                    case FRM2FNC_MOTIONDETECTORTYPE:
                        WorkspaceContext.Current.DoipTableManager.DoipTable.motionDetectors.Remove(mKey);
                        break;
                    case FRM2FNC_TIMEDFNCTYPE:
                        WorkspaceContext.Current.DoipTableManager.DoipTable.timedfncs.Remove(mKey);
                        break;
                    case FRM2FNC_IFELSEFNCTYPE:
                         WorkspaceContext.Current.DoipTableManager.DoipTable.ifelsefncs.Remove(mKey);
                         break;
                    case FRM2FNC_PROCESFNCTYPE:
                         WorkspaceContext.Current.DoipTableManager.DoipTable.procesfncs.Remove(mKey);
                        break;
                    case FRM2FNC_TRANSFNCTYPE:
                        WorkspaceContext.Current.DoipTableManager.DoipTable.transfncs.Remove(mKey);
                        break;
                }
            }

            // Refreshed without a key, unlike OK, which passes mKey.
            FrmList.FillDataGrid();
            this.Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
            this.Dispose();
        }

        /// <summary>
        /// Only the motion detector shows this selector, so the cast assumes TTMotionDetector.
        /// </summary>
        private void fncsLightSensor_Changed(FncSelector sender)
        {
            ((TTMotionDetector)mFunction).LightCondition = fncsLightSensor.GetTTFncSet();
        }

        /// <summary>
        /// Selector 1 is the first slot of every type: output for trans and timed, extra condition
        /// for the motion detector, light output for fan, check set for proces, and condition for
        /// if/else.
        /// </summary>
        private void fncSelector1_Changed(object sender)
        {
            switch (mType)
            {
                case FRM2FNC_TRANSFNCTYPE:
                    ((TTTransFnc)mFunction).mOutput = fncSelector1.GetTTFncSet();
                    break;
                case FRM2FNC_TIMEDFNCTYPE:
                    ((TTTimedFnc)mFunction).mOutput = fncSelector1.GetTTFncSet();
                    break;
                case FRM2FNC_MOTIONDETECTORTYPE:
                    ((TTMotionDetector)mFunction).ExtraCondition = fncSelector1.GetTTFncSet();
                    break;
                case FRM2FNC_FANFNCTYPE:
                    ((TTFanFnc)mFunction).mOutplight = fncSelector1.GetTTFncSet();
                    break;
                case FRM2FNC_PROCESFNCTYPE:
                    ((TTProcesFnc)mFunction).mChk = fncSelector1.GetTTFncSet();
                    break;
                case FRM2FNC_IFELSEFNCTYPE:
                    ((TTIfElseFnc)mFunction).mCondition = fncSelector1.GetTTFncSet();
                    break;
            }
        }

        /// <summary>
        /// Trans and timed have no case because grbFunction2 is hidden for them.
        /// </summary>
        private void fncSelector2_Changed(object sender)
        {
            switch (mType)
            {
                case FRM2FNC_FANFNCTYPE:
                    ((TTFanFnc)mFunction).mOutpfan = fncSelector2.GetTTFncSet();
                    break;
                case FRM2FNC_PROCESFNCTYPE:
                    ((TTProcesFnc)mFunction).mOutp = fncSelector2.GetTTFncSet();
                    break;
                case FRM2FNC_IFELSEFNCTYPE:
                    ((TTIfElseFnc)mFunction).mContrue = fncSelector2.GetTTFncSet();
                    break;
                case FRM2FNC_MOTIONDETECTORTYPE:
                    ((TTMotionDetector)mFunction).Output = fncSelector2.GetTTFncSet();
                    break;

            }
        }

        /// <summary>
        /// Only if/else shows selector 3; it holds the false branch.
        /// </summary>
        private void fncSelector3_Changed(object sender)
        {
            switch (mType)
            {
                case FRM2FNC_IFELSEFNCTYPE:
                    ((TTIfElseFnc)mFunction).mConfalse = fncSelector3.GetTTFncSet();
                    break;
            }
        }

        /// <summary>
        /// After any selector reports a table change, all four are rebound to the current
        /// DoipTable, including the light-sensor selector, which does not raise this event itself.
        /// </summary>
        private void fncSelector_TableChanged(object sender)
        {
            fncSelector1.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
            fncSelector2.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
            fncSelector3.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
            fncsLightSensor.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
        }

        /// <summary>
        /// Passes the table, the list form and the selected set's mFnc, with null as the last
        /// argument.
        /// </summary>
        private void fncSelector_New_Button_Clicked(FncSelector sender)
        {
            FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, FrmList, sender.GetTTFncSet().mFnc, null);
        }

        /// <summary>
        /// Passes the selected set's mFnc, Load and Centrale so the handler can open the referenced
        /// entry.
        /// </summary>
        private void fncSelector_Edit_Button_Clicked(FncSelector sender)
        {
            TTFncSet info = sender.GetTTFncSet();
            FunctionSelectorButtonHandler.TryHandle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, FrmList, info.mFnc, info.Load, info.Centrale);
		}
		#endregion
	}
}
