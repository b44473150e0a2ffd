/*
 * Edits one shutter motor's settings across five tabs: options, advanced, sun, wind and limit
 * switches. The constructor sets the picker ranges and fills the two arrow lists. It also hooks
 * the handlers that push control changes into whatever model is bound later. setMotorModel then
 * takes in a TTMotorModel and a DoipTable: it detaches events from the previous model, refills the
 * level lists from what the new model supports, and drops every binding before binding the
 * controls again. After that, edits reach the model through bindings and Changed handlers, and the
 * model's text and position events relabel the sun and wind lists. A limit-switch change also
 * reprograms inputs in the DoipTable.
 */
namespace be.cyladex.prosoft.usercontrols
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Resources;
	using System.Windows.Forms;

	using be.cyladex.nbtfile.classes;
	using be.cyladex.nbtfile.doip;
	using be.cyladex.nbtfile.doip.viewModels;
	using be.cyladex.nbtfile.userControls;
	using be.cyladex.nbtfile.usercontrols;
	using be.cyladex.nbtbase.classes;
	using be.cyladex.nbtbase.constants;
	using be.cyladex.nbtbase.usercontrols;
	using be.cyladex.resources.Resources;

	/// <summary>
	/// Settings panel for one shutter output. A TTMotorModel is bound to the controls on five tabs
	/// through setMotorModel. Until that call, mMotorModel is null.
	/// </summary>
	public class MotorDefinition : FncSelectorContainer
	{
		private ResourceManager RsmOutp;
		/// <summary>
		/// Set only in setMotorModel. The limit-switch handlers look inputs up in it, and the
		/// TableChanged handler hands it back to the sun and wind selectors.
		/// </summary>
		private DoipTable mDoipTable;
		/// <summary>
		/// Replaced on each setMotorModel call. The selector Changed handlers and the motor-type
		/// handler return early while it is null.
		/// </summary>
		private TTMotorModel mMotorModel;
		/// <summary>
		/// Their Index is 0 and 100 and only their Name changes. setMotorModel sets it from the
		/// model's zero and hundred texts, and so do the model event handlers, which then make the
		/// wind list refresh its texts.
		/// </summary>
		readonly CmbObject mWindPositionZero    = new CmbObject(0, "0%");
		readonly CmbObject mWindPositionHundred = new CmbObject(100, "100%");

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabOptions;
		private TableLayoutPanel tableLayoutPanel1;
		private Panel panel1;
		private be.cyladex.nbtbase.usercontrols.TTComboBox cmbMotorType;
		private TabPage tabAdvanced;
		private TabPage tabSunSensor;
		private TabPage tabWindSensor;
		private GroupBox groupBox1;
		private FncSelector fncSelectorSun;
		private Panel panel3;
		private TableLayoutPanel tableLayoutPanel2;
		private Panel panel17;
		private Panel panel16;
		private System.Windows.Forms.Label lblCorrectionHundred;
		private Panel panel15;
		private Panel panel14;
		private System.Windows.Forms.Label lblCorrectionZero;
		private Panel panel13;
		private Panel panel12;
		private System.Windows.Forms.Label lblPositionIndication;
		private Panel panel10;
		private CheckBox chbAutomaticallyAdjustRunTimes;
		private Panel panel8;
		private TableLayoutPanel tableLayoutPanel3;
		private Panel panel2;
		private Panel panel11;
		private GroupBox groupBox2;
		private FncSelector fncSelectorWind;
		private Panel panel5;
		private System.Windows.Forms.TextBox txbHundredText;
		private System.Windows.Forms.Label lblHundred;
		private System.Windows.Forms.TextBox txbZeroText;
		private System.Windows.Forms.Label lblZero;
		private ImageItemCombobox cmbPercentUpArrow;
		private ImageItemCombobox cmbPercentDownArrow;
		private TabPage TabLimitSwitches;
		private TableLayoutPanel tableLayoutPanel4;
		private Panel panel18;
		private DateTimePicker dtpHoldTimeWind;
		private Panel panel9;
		private System.Windows.Forms.Label lblMinimumHoldTimeWind;
		private Panel panel7;
		private TTComboBox cmbMotorPositionWind;
		private Panel panel6;
		private System.Windows.Forms.Label lblMotorPositionWind;
		private Panel panel22;
		private Panel panel25;
		private System.Windows.Forms.TextBox txbDescription;
		private System.Windows.Forms.Label lblPulseTime;
		private Panel panel28;
		private Panel panel23;
		private Panel panel20;
		private Panel panel19;
		private System.Windows.Forms.Label lblMotorPositionSun;
		private Panel panel31;
		private System.Windows.Forms.Label lblMinimumHoldTimeSun;
		private Panel panel21;
		private System.Windows.Forms.Label lblRuntimeUp;
		private Panel panel30;
		private GoodDomainUpDownCounter dudMotorPositionSun;
		private System.Windows.Forms.Label lblRuntimeDown;
		private System.Windows.Forms.CheckBox chbInvertDirection;
		private Panel panel4;
		private System.Windows.Forms.Label lblActionDelay;
		private TableLayoutPanel tableLayoutPanel5;
		private Panel panel24;
		private Panel panel26;
		private System.Windows.Forms.Label lblLimitSwitchZero;
		private System.Windows.Forms.Label lblLimitSwitchHundred;
		private be.cyladex.nbtfile.usercontrols.FncSelector fncSelectorLimitSwitchZero;
		private be.cyladex.nbtfile.usercontrols.FncSelector fncSelectorLimitSwitchHundred;
		private System.Windows.Forms.DateTimePicker dtpRunTimeUp;
		private System.Windows.Forms.DateTimePicker dtpRunTimeDown;
		private System.Windows.Forms.DateTimePicker dtpActionDelay;
		private System.Windows.Forms.DateTimePicker dtpHoldTimeSun;
		private System.Windows.Forms.Label lblRuntimeSingleRelay;
		private TTNumericUpDown nudPulseTime;
		private System.Windows.Forms.Label lblLimitUpDown;
		private DateTimePicker dtpCorrectionHundred;
		private DateTimePicker dtpCorrectionZero;
		private ComboBox cmbPositionIndication;
		private ToolTip toolTip1;
		private Panel panel27;
		private Panel panel29;
		private System.Windows.Forms.Label lblLimitUpDownAnd;
		private GoodDomainUpDownCounter dudUpLevel;
		private GoodDomainUpDownCounter dudDownLevel;
		/// <summary>
		/// Owns toolTip1, which the designer creates with this container, and is disposed with it
		/// in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public MotorDefinition()
		{
			// InitializeComponent runs first because every line below reads or changes controls it
			// creates.
			InitializeComponent();
			RsmOutp = new ResourceManager("be.cyladex.resources.Resources.OutputDefForm", typeof(ProsoftNames).Assembly);
			// The pickers hold durations as offsets from MinDate. The designer sets MinDate to
			// midnight, so run times reach at most 4 min 10 s, which is 250 s.
			dtpRunTimeUp.MaxDate    = dtpRunTimeUp.MinDate + new TimeSpan(0, 4, 10);
			dtpRunTimeDown.MaxDate  = dtpRunTimeDown.MinDate + new TimeSpan(0, 4, 10);
			// Action delay and both hold times are capped at 59 min 59 s past MinDate.
			dtpActionDelay.MaxDate  = dtpActionDelay.MinDate + new TimeSpan(0, 59, 59);
			dtpHoldTimeSun.MaxDate  = dtpHoldTimeSun.MinDate + new TimeSpan(0, 59, 59);
			dtpHoldTimeWind.MaxDate = dtpHoldTimeWind.MinDate + new TimeSpan(0, 59, 59);
			// This must run after the MaxDate line above, which reads the original MinDate. The
			// wind hold time then ranges from 15:00 to 59:59. In the other order, MaxDate would
			// land at 1:14:59.
			dtpHoldTimeWind.MinDate = dtpHoldTimeWind.MinDate + new TimeSpan(0, 15, 0);

			// Each combobox needs its own item objects. The first argument is the arrow key, so
			// the display order differs from the key order.
			FillImageCombobox(cmbPercentDownArrow);
			FillImageCombobox(cmbPercentUpArrow);
			// Mono's validation does not write an OnPropertyChanged binding back, so a picked wind
			// position is written here; a list being cleared writes nothing.
			cmbMotorPositionWind.SelectedKeyChanged += (s, e) => { if (cmbMotorPositionWind.SelectedItem != null) cmbMotorPositionWind.DataBindings[nameof(cmbMotorPositionWind.SelectedItem)]?.WriteValue(); };
			// Nor is a limit level stepped with the arrows written back, so each step is written here.
			dudDownLevel.SelectedItemChanged += (s, e) => dudDownLevel.DataBindings[nameof(dudDownLevel.SelectedItem)]?.WriteValue();
			dudUpLevel.SelectedItemChanged   += (s, e) => dudUpLevel.DataBindings[nameof(dudUpLevel.SelectedItem)]?.WriteValue();
			// Nor does Mono refresh a box when the model reports a change, so while the run times are
			// linked the other box is read again once this one is written.
			dtpRunTimeUp.ValueChanged   += (s, e) => { dtpRunTimeUp.DataBindings[nameof(dtpRunTimeUp.Value)]?.WriteValue(); dtpRunTimeDown.DataBindings[nameof(dtpRunTimeDown.Value)]?.ReadValue(); };
			dtpRunTimeDown.ValueChanged += (s, e) => { dtpRunTimeDown.DataBindings[nameof(dtpRunTimeDown.Value)]?.WriteValue(); dtpRunTimeUp.DataBindings[nameof(dtpRunTimeUp.Value)]?.ReadValue(); };

			// The second argument gives each selector its own parent index (0 to 3) under the
			// shutter function.
			SetFunctionSelectorProperties(fncSelectorSun,                0);
			SetFunctionSelectorProperties(fncSelectorWind,               1);
			SetFunctionSelectorProperties(fncSelectorLimitSwitchZero,    2);
			SetFunctionSelectorProperties(fncSelectorLimitSwitchHundred, 3);

			// Unlike New, Edit and TableChanged, each selector gets its own Changed handler,
			// because each one writes a different function set into the model.
			fncSelectorSun.Changed                += fncSelectorSun_Changed;
			fncSelectorWind.Changed               += fncSelectorWind_Changed;
			fncSelectorLimitSwitchZero.Changed    += fncSelectorLimitSwitchZero_Changed;
			fncSelectorLimitSwitchHundred.Changed += fncSelectorLimitSwitchHundred_Changed;
			// This is a provisional cap until a model is bound; the MaxCorrection binding then
			// replaces it.
			SetInitialCorrectionMax();
			Load += MotorDefinition_Load;
		}
		/// <summary>
		/// Adds twelve arrow entries. Each entry's name matches the key its image is loaded with
		/// from the Pictures resources. The keys cover 1 to 12, each once.
		/// </summary>
		private void FillImageCombobox(ImageItemCombobox combobox)
		{
			// A resource manager is built on each call, and the constructor makes two calls, one
			// per combobox.
			ResourceManager rsmPicture = new ResourceManager("be.cyladex.resources.Resources.Pictures", typeof(ProsoftNames).Assembly);

			combobox.Items.Add(new ImageComboboxObject(1, "motor_up"               , (Image) rsmPicture.GetObject("motor_up")));
			combobox.Items.Add(new ImageComboboxObject(2, "motor_down"             , (Image) rsmPicture.GetObject("motor_down")));
			combobox.Items.Add(new ImageComboboxObject(5, "motor_open-h"           , (Image) rsmPicture.GetObject("motor_open-h")));
			combobox.Items.Add(new ImageComboboxObject(6, "motor_close-h"          , (Image) rsmPicture.GetObject("motor_close-h")));
			combobox.Items.Add(new ImageComboboxObject(3, "motor_left"             , (Image) rsmPicture.GetObject("motor_left")));
			combobox.Items.Add(new ImageComboboxObject(4, "motor_right"            , (Image) rsmPicture.GetObject("motor_right")));
			combobox.Items.Add(new ImageComboboxObject(9, "motor_plus"             , (Image) rsmPicture.GetObject("motor_plus")));
			combobox.Items.Add(new ImageComboboxObject(10, "motor_min"             , (Image) rsmPicture.GetObject("motor_min")));
			combobox.Items.Add(new ImageComboboxObject(11, "motor_clockwise"       , (Image) rsmPicture.GetObject("motor_clockwise")));
			combobox.Items.Add(new ImageComboboxObject(12, "motor_counterclockwise", (Image) rsmPicture.GetObject("motor_counterclockwise")));
			combobox.Items.Add(new ImageComboboxObject(7, "motor_open-v"           , (Image) rsmPicture.GetObject("motor_open-v")));
			combobox.Items.Add(new ImageComboboxObject(8, "motor_close-v"          , (Image) rsmPicture.GetObject("motor_close-v")));
		}
		/// <summary>
		/// The list is never cleared. Levels the model cannot go to are removed, and missing
		/// supported ones are inserted, so calling this again only adjusts it. The up and down
		/// positions then get the model's texts instead of a percentage.
		/// </summary>
		private void FillMotorPositionSunLevels()
		{
			// Each of the 101 candidate levels, 0 to 100, is checked against the model. For
			// example, a supported level 37 that is missing from the list is inserted with 37 as
			// the position, and an unsupported level 37 that is present is removed.
			for (int i = 0; i <= 100; i++)
			{
				FillMotorPostionLevelInList(dudMotorPositionSun.Items, new CmbObject(i, i + " %"));
			}
			// Labels the up and down levels with the model's zero and hundred texts instead of
			// their percentage.
			dudMotorPositionSun.SetTextForLevel(mMotorModel.PositionUp.Index, mMotorModel.MotorTypeZeroText);
			dudMotorPositionSun.SetTextForLevel(mMotorModel.PositionDown.Index, mMotorModel.MotorTypeHundredText);
		}
		/// <summary>
		/// The list is rebuilt from scratch and covers 0 % up to and including the up position's
		/// index.
		/// </summary>
		private void FillMotorPositionWindLevels()
		{
			// Unlike the sun list, this one is cleared first, so levels above a lowered up
			// position disappear.
			cmbMotorPositionWind.Items.Clear();
			// The bound is inclusive. With the up position at 10, levels 0 to 10 are offered: 11
			// candidates before unsupported ones are dropped.
			for (int i = 0; i <= mMotorModel.PositionUp.Index; i++)
			{
				FillMotorPostionLevelInList(cmbMotorPositionWind.Items, new CmbObject(i, i + " %"));
			}
		}
		/// <summary>
		/// The up range is 0 to 49 and the down range is 51 to 100. Level 50 is in neither, so up
		/// and down can never be the same level.
		/// </summary>
		private void FillMotorPositionUpLevels()
		{
			// The loop stops below 50, giving 0 to 49.
			for (int i = 0; i < 50; i++)
			{
				FillMotorPostionLevelInList(dudUpLevel.Items, new CmbObject(i, i + " %"));
			}
		}
		private void FillMotorPositionDownLevels()
		{
			// Starts at 51 and includes 100, giving 50 candidates.
			for (int i = 51; i <= 100; i++)
			{
				FillMotorPostionLevelInList(dudDownLevel.Items, new CmbObject(i, i + " %"));
			}
		}
		/// <summary>
		/// Brings one level in the list in line with SupportsLvlGoToPostion. A level that is
		/// already present is never inserted twice. Removing a level that is absent does nothing.
		/// </summary>
		private void FillMotorPostionLevelInList(IList list, CmbObject cmbObject)
		{
			// Finds an existing item by its level value. Null means the level is not in the list
			// yet.
			CmbObject item = TTMotorModel.GetCmbObjectFromList(list, cmbObject.Index);
			if (mMotorModel.SupportsLvlGoToPostion(cmbObject.Index))
			{
				// The level value is also passed as the insertion position.
				if (item == null) TTMotorModel.InsertCmbObjectInList(list, cmbObject, cmbObject.Index);
			}
			else
			{
				// The item found above is removed by reference.
				if (item != null) list.Remove(item);
			}
		}
		private void FillMotorTypes()
		{
			// Cleared first, so a model with a different SupportsSlattedTypes does not keep the
			// previous model's types.
			cmbMotorType.ClearItems();
			List<MotorType> types = MotorType.GetMotorTypes(mMotorModel.SupportsSlattedTypes);
			foreach (MotorType type in types) cmbMotorType.AddItem(type);
		}
		private void SetFunctionSelectorProperties(FncSelector fncSelector, int index)
		{
			// Every selector is registered under the MOTOR function, and only the parent index set
			// next tells them apart.
			fncSelector.setParentFnc((int) Functions.MOTOR);
			fncSelector.setParentIndex(index);
			// All four selectors share these three handlers.
			fncSelector.New_Button_Clicked  += fncSelector_New_Button_Clicked;
			fncSelector.Edit_Button_Clicked += fncSelector_Edit_Button_Clicked;
			fncSelector.TableChanged        += fncSelector_TableChanged;
		}
		/// <summary>
		/// Can be called again with another model. Handlers are removed from the previous model
		/// first, so its events no longer rewrite this panel.
		/// </summary>
		internal void setMotorModel(TTMotorModel motorModel, DoipTable tabel)
		{
			// Null only on the first call.
			if (mMotorModel != null)
			{
				mMotorModel.OnMotorHundredTextChanged -= mMotorModel_OnMotorHundredTextChanged;
				mMotorModel.OnMotorZeroTextChanged    -= mMotorModel_OnMotorZeroTextChanged;
				mMotorModel.OnUpDownPositionChanged   -= mMotorModel_OnUpDownPositionChanged;
			}

			// PositionSun is saved before the lists are refilled. Filling the sun list can change
			// its selection, and the selection handler writes PositionSun into the new model. The
			// saved value is restored below.
			int level = motorModel.PositionSun;
			// Both fields are set before the Fill calls, because those calls read mMotorModel.
			mDoipTable     = tabel;
			mMotorModel    = motorModel;
			// The motor types are added before SelectedKey is set below, so the key can match an
			// item.
			FillMotorTypes();
			FillMotorPositionSunLevels();
			FillMotorPositionWindLevels();
			FillMotorPositionUpLevels();
			FillMotorPositionDownLevels();

			motorModel.PositionSun = level;
			// Setting the index raises the sun selection handler. An index of 0 is bounced to 1,
			// and any other index is written back into the model.
			dudMotorPositionSun.SelectedIndex = mMotorModel.PositionSun;

			// Attached only after the lists are filled, and only to the new model, so the handlers
			// relabel the lists of the model now shown.
			mMotorModel.OnMotorHundredTextChanged += mMotorModel_OnMotorHundredTextChanged;
			mMotorModel.OnMotorZeroTextChanged    += mMotorModel_OnMotorZeroTextChanged;
			mMotorModel.OnUpDownPositionChanged   += mMotorModel_OnUpDownPositionChanged;

			// The sun and wind selectors receive the model's own function sets. Changes come back
			// through the Changed handlers.
			fncSelectorSun.setTables(tabel);
			fncSelectorSun.setFncSet(mMotorModel.FunctionSetSun);
			fncSelectorWind.setTables(tabel);
			fncSelectorWind.setFncSet(mMotorModel.FunctionSetWind);
			fncSelectorLimitSwitchZero.setTables(tabel);
			// The limit-switch sets are cloned, so edits in the selector reach the model only in
			// the Changed handler. That handler needs the model's old address to still be in
			// place.
			fncSelectorLimitSwitchZero.setFncSet(mMotorModel.FunctionSetLimitSwitchZero.Clone());
			fncSelectorLimitSwitchHundred.setTables(tabel);
			fncSelectorLimitSwitchHundred.setFncSet(mMotorModel.FunctionSetLimitSwitchHundred.Clone());

			// If this changes the selection, cmbMotorType_SelectedIndexChanged stores a clone of
			// the chosen type into the model, which mMotorModel already holds.
			cmbMotorType.SelectedKey = motorModel.MotorType.Index;

			// The wind list was refilled above, so these names are set directly here. The model
			// events set them again whenever the texts or positions change.
			mWindPositionZero.Name    = mMotorModel.TextForZeroPercent;
			mWindPositionHundred.Name = mMotorModel.TextForHundredPercent;
			dudMotorPositionSun.SetTextForLevel(mMotorModel.PositionUp.Index, mMotorModel.MotorTypeZeroText);
			dudMotorPositionSun.SetTextForLevel(mMotorModel.PositionDown.Index, mMotorModel.MotorTypeHundredText);

			// All bindings are dropped before new ones are added. Adding a second binding to the
			// same property throws, and the old model would stay bound.
			ClearDataBindings(lblZero);
			ClearDataBindings(lblHundred);
			ClearDataBindings(dtpRunTimeUp);
			ClearDataBindings(dtpRunTimeDown);
			ClearDataBindings(lblRuntimeDown);
			ClearDataBindings(lblRuntimeUp);
			ClearDataBindings(lblRuntimeSingleRelay);
			ClearDataBindings(nudPulseTime);
			ClearDataBindings(lblPulseTime);

			ClearDataBindings(txbZeroText);
			ClearDataBindings(txbHundredText);
			ClearDataBindings(cmbPercentDownArrow);
			ClearDataBindings(cmbPercentUpArrow);
			ClearDataBindings(txbDescription);
			ClearDataBindings(chbAutomaticallyAdjustRunTimes);
			ClearDataBindings(chbInvertDirection);
			ClearDataBindings(cmbPositionIndication);
			ClearDataBindings(dtpCorrectionZero);
			ClearDataBindings(dtpCorrectionHundred);
			ClearDataBindings(lblCorrectionZero);
			ClearDataBindings(lblCorrectionHundred);

			ClearDataBindings(lblLimitUpDown);
			ClearDataBindings(lblLimitUpDownAnd);
			ClearDataBindings(dudDownLevel);
			ClearDataBindings(dudUpLevel);
			ClearDataBindings(dudMotorPositionSun);
			ClearDataBindings(dtpActionDelay);
			ClearDataBindings(dtpHoldTimeSun);
			ClearDataBindings(lblMotorPositionSun);
			ClearDataBindings(lblActionDelay);
			ClearDataBindings(lblMinimumHoldTimeSun);
			ClearDataBindings(dtpHoldTimeWind);
			ClearDataBindings(cmbMotorPositionWind);
			ClearDataBindings(lblMinimumHoldTimeWind);
			ClearDataBindings(lblMotorPositionWind);
			ClearDataBindings(fncSelectorSun);
			ClearDataBindings(fncSelectorWind);

			// OnPropertyChanged pushes each change to the model at once, instead of waiting for
			// the control to validate.
			dtpRunTimeUp.DataBindings.Add(nameof(dtpRunTimeUp.Value), motorModel, nameof(motorModel.RunTimeUp), false, DataSourceUpdateMode.OnPropertyChanged);
			dtpRunTimeDown.DataBindings.Add(nameof(dtpRunTimeDown.Value), motorModel, nameof(motorModel.RunTimeDown), false, DataSourceUpdateMode.OnPropertyChanged);
			// The up label, the up picker and the two arrow lists show only when the model
			// supports a double run time, while the single-relay label follows
			// SupportsSingleRuntime. The down picker has no Visible binding, so it stays shown in
			// both cases.
			lblRuntimeUp.DataBindings.Add(nameof(lblRuntimeUp.Visible), mMotorModel, nameof(mMotorModel.SupportsDoubleRuntime));
			lblRuntimeDown.DataBindings.Add(nameof(lblRuntimeDown.Visible), mMotorModel, nameof(mMotorModel.SupportsDoubleRuntime));
			dtpRunTimeUp.DataBindings.Add(nameof(dtpRunTimeUp.Visible), mMotorModel, nameof(mMotorModel.SupportsDoubleRuntime));
			lblRuntimeSingleRelay.DataBindings.Add(nameof(lblRuntimeSingleRelay.Visible), mMotorModel, nameof(mMotorModel.SupportsSingleRuntime));
			// The designer limits this box to 0 through 12.5, with one decimal and steps of 0.1.
			// The decimal arrays carry scale 1 in their flags word, so 125 reads as 12.5.
			nudPulseTime.DataBindings.Add(nameof(nudPulseTime.Value), motorModel, nameof(motorModel.TotalSlatTime));
			nudPulseTime.DataBindings.Add(nameof(nudPulseTime.Visible), motorModel, nameof(motorModel.MotorTypeHasSlats));
			lblPulseTime.DataBindings.Add(nameof(lblPulseTime.Visible), motorModel, nameof(motorModel.MotorTypeHasSlats));
			// These labels display the model's texts for what the up and down positions equal in
			// percent.
			lblZero.DataBindings.Add(nameof(lblZero.Text), motorModel, nameof(motorModel.PostionUpPercentEquals));
			lblHundred.DataBindings.Add(nameof(lblHundred.Text), motorModel, nameof(motorModel.PostionDownPercentEquals));
			txbZeroText.DataBindings.Add(nameof(txbZeroText.Text), motorModel, nameof(motorModel.MotorTypeZeroText));
			txbHundredText.DataBindings.Add(nameof(txbHundredText.Text), motorModel, nameof(motorModel.MotorTypeHundredText));
			// The down arrow writes on each change. The up arrow uses the default mode and writes
			// when the control validates.
			cmbPercentDownArrow.DataBindings.Add(nameof(cmbPercentDownArrow.SelectedItem), motorModel, nameof(motorModel.ArrowToZero), false, DataSourceUpdateMode.OnPropertyChanged);
			cmbPercentUpArrow.DataBindings.Add(nameof(cmbPercentUpArrow.SelectedItem), motorModel, nameof(motorModel.ArrowToHundred));
			cmbPercentDownArrow.DataBindings.Add(nameof(cmbPercentDownArrow.Visible), motorModel, nameof(motorModel.SupportsDoubleRuntime));
			cmbPercentUpArrow.DataBindings.Add(nameof(cmbPercentUpArrow.Visible), motorModel, nameof(motorModel.SupportsDoubleRuntime));
			txbDescription.DataBindings.Add(nameof(txbDescription.Text), motorModel, nameof(motorModel.MotorTypeDescription));
			chbAutomaticallyAdjustRunTimes.DataBindings.Add(nameof(chbAutomaticallyAdjustRunTimes.Visible), motorModel, nameof(motorModel.CanAutoAdjustRuntimes));
			chbAutomaticallyAdjustRunTimes.DataBindings.Add(nameof(chbAutomaticallyAdjustRunTimes.Checked), motorModel, nameof(motorModel.AutoAdjustRunTimes));
			chbInvertDirection.DataBindings.Add(nameof(chbInvertDirection.Visible), mMotorModel, nameof(mMotorModel.CanInvertDirection));
			chbInvertDirection.DataBindings.Add(nameof(chbInvertDirection.Checked), motorModel, nameof(motorModel.InvertDirection));
			// The data source is set before SelectedItem is bound, so the bound item can be found
			// in the list.
			cmbPositionIndication.DataSource = mMotorModel.ValidLevelIndications;
			cmbPositionIndication.DataBindings.Add(nameof(cmbPositionIndication.SelectedItem), motorModel, nameof(motorModel.LevelIndication), false, DataSourceUpdateMode.OnPropertyChanged);
			// The eight controls bound to CorrectionsVisible here are also set by hand in
			// cmbPositionIndication_SelectedIndexChanged, so a control added to one list belongs
			// in the other.
			dtpCorrectionZero.DataBindings.Add(nameof(dtpCorrectionZero.Visible), motorModel, nameof(motorModel.CorrectionsVisible));
			dtpCorrectionHundred.DataBindings.Add(nameof(dtpCorrectionHundred.Visible), motorModel, nameof(motorModel.CorrectionsVisible));
			lblCorrectionZero.DataBindings.Add(nameof(lblCorrectionZero.Visible), motorModel, nameof(motorModel.CorrectionsVisible));
			lblCorrectionHundred.DataBindings.Add(nameof(lblCorrectionHundred.Visible), motorModel, nameof(motorModel.CorrectionsVisible));
			dtpCorrectionZero.DataBindings.Add(nameof(dtpCorrectionZero.Value), motorModel, nameof(motorModel.CorrectionZero));
			dtpCorrectionHundred.DataBindings.Add(nameof(dtpCorrectionHundred.Value), motorModel, nameof(motorModel.CorrectionHundred));
			// MaxDate follows the model from here on and replaces the 4 min 10 s cap set in the
			// constructor.
			dtpCorrectionZero.DataBindings.Add(nameof(dtpCorrectionZero.MaxDate), motorModel, nameof(motorModel.MaxCorrection));
			dtpCorrectionHundred.DataBindings.Add(nameof(dtpCorrectionHundred.MaxDate), motorModel, nameof(motorModel.MaxCorrection));
			lblLimitUpDown.DataBindings.Add(nameof(lblLimitUpDown.Text), motorModel, nameof(motorModel.LimitUpDownText));
			lblLimitUpDown.DataBindings.Add(nameof(lblLimitUpDown.Visible), motorModel, nameof(motorModel.CorrectionsVisible));
			lblLimitUpDownAnd.DataBindings.Add(nameof(lblLimitUpDownAnd.Visible), motorModel, nameof(motorModel.CorrectionsVisible));
			dudDownLevel.DataBindings.Add(nameof(dudDownLevel.Visible), motorModel, nameof(motorModel.CorrectionsVisible));
			dudUpLevel.DataBindings.Add(nameof(dudUpLevel.Visible), motorModel, nameof(motorModel.CorrectionsVisible));
			// These two bind the item object rather than its index, unlike the sun list below.
			dudDownLevel.DataBindings.Add(nameof(dudDownLevel.SelectedItem), motorModel, nameof(motorModel.PositionDown));
			dudUpLevel.DataBindings.Add(nameof(dudUpLevel.SelectedItem), motorModel, nameof(motorModel.PositionUp));
			// This binding is by index, so the index matches the percentage only while no level
			// below it has been removed from the list.
			dudMotorPositionSun.DataBindings.Add(nameof(dudMotorPositionSun.SelectedIndex), motorModel, nameof(motorModel.PositionSun));
			// Every sun-tab control shows only with HasSunProtection, and every wind-tab control
			// below shows only with HasWindProtection. The two function selectors follow
			// ProtectionEnabled instead.
			dudMotorPositionSun.DataBindings.Add(nameof(dudMotorPositionSun.Visible), motorModel, nameof(motorModel.HasSunProtection));
			dtpActionDelay.DataBindings.Add(nameof(dtpActionDelay.Value), motorModel, nameof(motorModel.ActionDelay));
			dtpActionDelay.DataBindings.Add(nameof(dtpActionDelay.Visible), motorModel, nameof(motorModel.HasSunProtection));
			dtpHoldTimeSun.DataBindings.Add(nameof(dtpHoldTimeSun.Value), motorModel, nameof(motorModel.MinimumHoldTimeSun));
			dtpHoldTimeSun.DataBindings.Add(nameof(dtpHoldTimeSun.Visible), motorModel, nameof(motorModel.HasSunProtection));
			lblMotorPositionSun.DataBindings.Add(nameof(lblMotorPositionSun.Visible), motorModel, nameof(motorModel.HasSunProtection));
			lblActionDelay.DataBindings.Add(nameof(lblActionDelay.Visible), motorModel, nameof(motorModel.HasSunProtection));
			lblMinimumHoldTimeSun.DataBindings.Add(nameof(lblMinimumHoldTimeSun.Visible), motorModel, nameof(motorModel.HasSunProtection));
			// The constructor's SelectedKeyChanged handler also writes this binding by hand.
			cmbMotorPositionWind.DataBindings.Add(nameof(cmbMotorPositionWind.SelectedItem), motorModel, nameof(motorModel.PositionWind), false, DataSourceUpdateMode.OnPropertyChanged);
			cmbMotorPositionWind.DataBindings.Add(nameof(cmbMotorPositionWind.Visible), motorModel, nameof(motorModel.HasWindProtection));
			dtpHoldTimeWind.DataBindings.Add(nameof(dtpHoldTimeWind.Value), motorModel, nameof(motorModel.MinimumHoldTimeWind));
			dtpHoldTimeWind.DataBindings.Add(nameof(dtpHoldTimeWind.Visible), motorModel, nameof(motorModel.HasWindProtection));
			lblMotorPositionWind.DataBindings.Add(nameof(lblMotorPositionWind.Visible), motorModel, nameof(motorModel.HasWindProtection));
			lblMinimumHoldTimeWind.DataBindings.Add(nameof(lblMinimumHoldTimeWind.Visible), motorModel, nameof(motorModel.HasWindProtection));
			// Both selectors are enabled only while ProtectionEnabled is true, and either
			// limit-switch handler sets it to true.
			fncSelectorSun.DataBindings.Add(nameof(fncSelectorSun.Enabled), motorModel, nameof(motorModel.ProtectionEnabled));
			fncSelectorWind.DataBindings.Add(nameof(fncSelectorWind.Enabled), motorModel, nameof(motorModel.ProtectionEnabled));
		}
		private void ClearDataBindings(Control control)
		{
			// Mono's Clear leaves a removed binding on the control's events, where it would write the
			// next motor's values into the old motor, so it is told never to write first.
			foreach (Binding binding in control.DataBindings) binding.DataSourceUpdateMode = DataSourceUpdateMode.Never;
			// A control with no bindings passes through both lines unchanged.
			control.DataBindings.Clear();
		}
		/// <summary>
		/// Only the sun and wind selectors get the table again; the limit-switch selectors keep the
		/// table given in setMotorModel.
		/// </summary>
		protected override void fncSelector_TableChanged(FncSelector sender)
		{
			fncSelectorSun.setTables(mDoipTable);
			fncSelectorWind.setTables(mDoipTable);
		}
		/// <summary>
		/// Stores the selector's set as returned, without the clone the limit-switch handlers make.
		/// </summary>
		void fncSelectorSun_Changed(FncSelector sender)
		{
			// The selector can raise Changed before a model is bound.
			if (mMotorModel == null) return;
			mMotorModel.FunctionSetSun = sender.GetTTFncSet();
		}
		void fncSelectorWind_Changed(FncSelector sender)
		{
			if (mMotorModel == null) return;
			mMotorModel.FunctionSetWind = sender.GetTTFncSet();
		}
		/// <summary>
		/// Runs on every change of the 100 % limit switch. It reprograms the inputs, stores a
		/// clone, refits the sun and wind lists and turns protection on.
		/// </summary>
		private void fncSelectorLimitSwitchHundred_Changed(FncSelector sender)
		{
			if (mMotorModel == null) return;
			// The old input address is read from the model before the next line overwrites it.
			// Reversing the two lines would clear the new input instead of the old one.
			PreViewSetLimitSwitchFunction(sender.GetTTFncSet().GetTTAdres(), mMotorModel.FunctionSetLimitSwitchHundred.GetTTAdres(), Levels.LVL100);
			mMotorModel.FunctionSetLimitSwitchHundred = sender.GetTTFncSet().Clone();
			// Which levels are reachable can depend on the limit switches, so the sun and wind
			// lists are adjusted again.
			FillMotorPositionSunLevels();
			FillMotorPositionWindLevels();
			// Through the ProtectionEnabled binding, this also enables the sun and wind selectors.
			mMotorModel.ProtectionEnabled = true;
		}

		/// <summary>
		/// Mirrors the 100 % handler, with the 0 % set and LVL0.
		/// </summary>
		private void fncSelectorLimitSwitchZero_Changed(FncSelector sender)
		{
			if (mMotorModel == null) return;
			PreViewSetLimitSwitchFunction(sender.GetTTFncSet().GetTTAdres(), mMotorModel.FunctionSetLimitSwitchZero.GetTTAdres(), Levels.LVL0);
			mMotorModel.FunctionSetLimitSwitchZero = sender.GetTTFncSet().Clone();
			FillMotorPositionSunLevels();
			FillMotorPositionWindLevels();
			mMotorModel.ProtectionEnabled = true;
		}
		/// <summary>
		/// The input that held this limit switch loses its function and becomes non-bistable. The
		/// new input is given a motor level update to lvl for this motor and becomes bistable. Only
		/// digital inputs are touched; a missing button is skipped. The old input is cleared first,
		/// so reselecting the same input leaves it configured.
		/// </summary>
		private void PreViewSetLimitSwitchFunction(TTAdres newButtonAddress, TTAdres oldButtonAddress, Levels lvl)
		{
			TTButton oldButton = mDoipTable.GetButton(oldButtonAddress);
			if (oldButton != null && oldButton.IsDigitalInput)
			{
				// An empty TTFncSet takes the old input's function away.
				oldButton.SetSFncSet(new TTFncSet());
				oldButton.IsBistable = false;
			}
			TTButton newButton = mDoipTable.GetButton(newButtonAddress);
			if (newButton != null && newButton.IsDigitalInput)
			{
				// The new set targets this motor by its mNr and Centrale, with the
				// MOTOR_LIMIT_SWITCH action, lvl as its level and a last argument of 0.
				newButton.SetSFncSet(new TTFncSet((byte) Functions.MOTOR, mMotorModel.MotorAddress.mNr, mMotorModel.MotorAddress.Centrale, (byte) Actions.MOTOR_LIMIT_SWITCH, (byte) lvl, 0));
				newButton.IsBistable = true;
			}
		}

		/// <summary>
		/// Also runs when setMotorModel sets SelectedKey. It returns early before any model is
		/// bound.
		/// </summary>
		private void cmbMotorType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (mMotorModel == null) return;
			// A clone is stored, so the model never shares the instance held by the combobox item.
			mMotorModel.MotorType = (MotorType) cmbMotorType.SelectedItem.Clone();
		}
		private void MotorDefinition_Load(object sender, EventArgs e)
		{
			// Selecting each tab once creates that page's controls, so their bindings are live
			// before the user opens the page. The first tab is then shown again.
			for (int i = 0; i < tabControl1.TabCount; i++) tabControl1.SelectedTab = tabControl1.TabPages[i];
			tabControl1.SelectedTab = tabControl1.TabPages[0];
		}
		private void cmbPositionIndication_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Focus goes to the label and back to the combobox, with layout suspended around the
			// two moves.
			SuspendLayout();
			lblPositionIndication.Focus();
			cmbPositionIndication.Focus();
			ResumeLayout();
			// Mono's validation does not write an OnPropertyChanged binding back, so the pick is
			// written here.
			cmbPositionIndication.DataBindings[nameof(cmbPositionIndication.SelectedItem)]?.WriteValue();
			// Nor does Mono refresh the Visible bindings on CorrectionsVisible, so they are set here too.
			if (mMotorModel != null)
				foreach (Control c in new Control[] { dtpCorrectionZero, dtpCorrectionHundred, lblCorrectionZero, lblCorrectionHundred, lblLimitUpDown, lblLimitUpDownAnd, dudDownLevel, dudUpLevel })
					c.Visible = mMotorModel.CorrectionsVisible;
		}
		/// <summary>
		/// Makes the same focus move as the position indication, here between lblZero and the
		/// down-arrow combobox. No value is written by hand.
		/// </summary>
		private void cmbPercentDownArrow_SelectedIndexChanged(object sender, EventArgs e)
		{
			SuspendLayout();
			lblZero.Focus();
			cmbPercentDownArrow.Focus();
			ResumeLayout();
		}
		/// <summary>
		/// Uses the same 4 min 10 s ceiling as the run times.
		/// </summary>
		private void SetInitialCorrectionMax()
		{
			dtpCorrectionZero.MaxDate    = dtpCorrectionZero.MinDate + new TimeSpan(0, 4, 10);
			dtpCorrectionHundred.MaxDate = dtpCorrectionHundred.MinDate + new TimeSpan(0, 4, 10);
		}
		/// <summary>
		/// The up position's label in the sun list shows the zero text, so it is refreshed when
		/// that text changes.
		/// </summary>
		void mMotorModel_OnMotorZeroTextChanged(object sender, EventArgs e)
		{
			mWindPositionZero.Name = mMotorModel.TextForZeroPercent;
			cmbMotorPositionWind.RefreshTexts();
			dudMotorPositionSun.SetTextForLevel(mMotorModel.PositionUp.Index, mMotorModel.MotorTypeZeroText);
		}
		/// <summary>
		/// Same as the zero handler, for the hundred text and the down position.
		/// </summary>
		void mMotorModel_OnMotorHundredTextChanged(object sender, EventArgs e)
		{
			mWindPositionHundred.Name = mMotorModel.TextForHundredPercent;
			cmbMotorPositionWind.RefreshTexts();
			dudMotorPositionSun.SetTextForLevel(mMotorModel.PositionDown.Index, mMotorModel.MotorTypeHundredText);
		}
		/// <summary>
		/// Runs when the up or down position moves, so both wind names and both sun labels are set
		/// again.
		/// </summary>
		void mMotorModel_OnUpDownPositionChanged(object sender, EventArgs e)
		{
			mWindPositionHundred.Name = mMotorModel.TextForHundredPercent;
			mWindPositionZero.Name    = mMotorModel.TextForZeroPercent;
			cmbMotorPositionWind.RefreshTexts();
			// Every sun item goes back to its plain percentage first. Otherwise the old up and
			// down levels would keep their custom texts after the positions move.
			foreach (CmbObject item in dudMotorPositionSun.Items) item.Name = item.Index + "%";
			// For example, if up moves from 10 to 5, the reset gives item 10 its percentage back
			// and this line puts the zero text on item 5.
			dudMotorPositionSun.SetTextForLevel(mMotorModel.PositionUp.Index, mMotorModel.MotorTypeZeroText);
			dudMotorPositionSun.SetTextForLevel(mMotorModel.PositionDown.Index, mMotorModel.MotorTypeHundredText);
		}
		private void txbZeroText_Leave(object sender, EventArgs e)
		{
		}
		private void txbHundredText_Leave(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Raised whenever the selection changes, including by the SelectedIndex set in
		/// setMotorModel.
		/// </summary>
		private void dudMotorPositionSun_SelectedItemChanged(object sender, EventArgs e)
		{
			// 0 % is not accepted as a sun position and is bounced to 1 %. Setting SelectedIndex
			// raises this handler again, which then stores 1.
			if (dudMotorPositionSun.SelectedIndex == 0)
			{
				dudMotorPositionSun.SelectedIndex = 1;
			}
			else mMotorModel.PositionSun = dudMotorPositionSun.SelectedIndex;
		}
		/// <summary>
		/// components holds toolTip1. It is disposed only on an explicit dispose, and then the base
		/// class finishes.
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
		/// Builds the tab pages in the order options, advanced, sun, wind and limit switches, which
		/// the Load handler walks. All seven time pickers start with MinDate, MaxDate and Value
		/// equal, a zero range that the constructor and SetInitialCorrectionMax widen. The
		/// pulse-time box starts at 0.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MotorDefinition));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabOptions = new System.Windows.Forms.TabPage();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.cmbPercentUpArrow = new be.cyladex.nbtbase.usercontrols.ImageItemCombobox();
			this.txbHundredText = new System.Windows.Forms.TextBox();
			this.lblHundred = new System.Windows.Forms.Label();
			this.panel25 = new System.Windows.Forms.Panel();
			this.txbDescription = new System.Windows.Forms.TextBox();
			this.panel11 = new System.Windows.Forms.Panel();
			this.cmbPercentDownArrow = new be.cyladex.nbtbase.usercontrols.ImageItemCombobox();
			this.txbZeroText = new System.Windows.Forms.TextBox();
			this.lblZero = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cmbMotorType = new be.cyladex.nbtbase.usercontrols.TTComboBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.lblRuntimeSingleRelay = new System.Windows.Forms.Label();
			this.lblRuntimeDown = new System.Windows.Forms.Label();
			this.dtpRunTimeDown = new System.Windows.Forms.DateTimePicker();
			this.panel28 = new System.Windows.Forms.Panel();
			this.lblPulseTime = new System.Windows.Forms.Label();
			this.nudPulseTime = new be.cyladex.nbtbase.usercontrols.TTNumericUpDown();
			this.panel30 = new System.Windows.Forms.Panel();
			this.lblRuntimeUp = new System.Windows.Forms.Label();
			this.dtpRunTimeUp = new System.Windows.Forms.DateTimePicker();
			this.tabAdvanced = new System.Windows.Forms.TabPage();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.panel17 = new System.Windows.Forms.Panel();
			this.dtpCorrectionHundred = new System.Windows.Forms.DateTimePicker();
			this.panel16 = new System.Windows.Forms.Panel();
			this.lblCorrectionHundred = new System.Windows.Forms.Label();
			this.panel15 = new System.Windows.Forms.Panel();
			this.dtpCorrectionZero = new System.Windows.Forms.DateTimePicker();
			this.panel14 = new System.Windows.Forms.Panel();
			this.lblCorrectionZero = new System.Windows.Forms.Label();
			this.panel13 = new System.Windows.Forms.Panel();
			this.cmbPositionIndication = new System.Windows.Forms.ComboBox();
			this.panel12 = new System.Windows.Forms.Panel();
			this.lblPositionIndication = new System.Windows.Forms.Label();
			this.panel10 = new System.Windows.Forms.Panel();
			this.chbAutomaticallyAdjustRunTimes = new System.Windows.Forms.CheckBox();
			this.panel8 = new System.Windows.Forms.Panel();
			this.chbInvertDirection = new System.Windows.Forms.CheckBox();
			this.panel27 = new System.Windows.Forms.Panel();
			this.lblLimitUpDown = new System.Windows.Forms.Label();
			this.panel29 = new System.Windows.Forms.Panel();
			this.lblLimitUpDownAnd = new System.Windows.Forms.Label();
			this.dudUpLevel = new be.cyladex.nbtbase.usercontrols.GoodDomainUpDownCounter();
			this.dudDownLevel = new be.cyladex.nbtbase.usercontrols.GoodDomainUpDownCounter();
			this.tabSunSensor = new System.Windows.Forms.TabPage();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.dtpActionDelay = new System.Windows.Forms.DateTimePicker();
			this.panel23 = new System.Windows.Forms.Panel();
			this.lblActionDelay = new System.Windows.Forms.Label();
			this.panel20 = new System.Windows.Forms.Panel();
			this.dudMotorPositionSun = new be.cyladex.nbtbase.usercontrols.GoodDomainUpDownCounter();
			this.panel19 = new System.Windows.Forms.Panel();
			this.lblMotorPositionSun = new System.Windows.Forms.Label();
			this.panel31 = new System.Windows.Forms.Panel();
			this.lblMinimumHoldTimeSun = new System.Windows.Forms.Label();
			this.panel21 = new System.Windows.Forms.Panel();
			this.dtpHoldTimeSun = new System.Windows.Forms.DateTimePicker();
			this.panel2 = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.fncSelectorSun = new be.cyladex.nbtfile.usercontrols.FncSelector();
			this.tabWindSensor = new System.Windows.Forms.TabPage();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this.panel18 = new System.Windows.Forms.Panel();
			this.dtpHoldTimeWind = new System.Windows.Forms.DateTimePicker();
			this.panel9 = new System.Windows.Forms.Panel();
			this.lblMinimumHoldTimeWind = new System.Windows.Forms.Label();
			this.panel7 = new System.Windows.Forms.Panel();
			this.cmbMotorPositionWind = new be.cyladex.nbtbase.usercontrols.TTComboBox();
			this.panel6 = new System.Windows.Forms.Panel();
			this.lblMotorPositionWind = new System.Windows.Forms.Label();
			this.panel22 = new System.Windows.Forms.Panel();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.fncSelectorWind = new be.cyladex.nbtfile.usercontrols.FncSelector();
			this.TabLimitSwitches = new System.Windows.Forms.TabPage();
			this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
			this.panel24 = new System.Windows.Forms.Panel();
			this.lblLimitSwitchZero = new System.Windows.Forms.Label();
			this.panel26 = new System.Windows.Forms.Panel();
			this.lblLimitSwitchHundred = new System.Windows.Forms.Label();
			this.fncSelectorLimitSwitchZero = new be.cyladex.nbtfile.usercontrols.FncSelector();
			this.fncSelectorLimitSwitchHundred = new be.cyladex.nbtfile.usercontrols.FncSelector();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tabControl1.SuspendLayout();
			this.tabOptions.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel25.SuspendLayout();
			this.panel11.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel28.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPulseTime)).BeginInit();
			this.panel30.SuspendLayout();
			this.tabAdvanced.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.panel17.SuspendLayout();
			this.panel16.SuspendLayout();
			this.panel15.SuspendLayout();
			this.panel14.SuspendLayout();
			this.panel13.SuspendLayout();
			this.panel12.SuspendLayout();
			this.panel10.SuspendLayout();
			this.panel8.SuspendLayout();
			this.panel27.SuspendLayout();
			this.panel29.SuspendLayout();
			this.tabSunSensor.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel23.SuspendLayout();
			this.panel20.SuspendLayout();
			this.panel19.SuspendLayout();
			this.panel31.SuspendLayout();
			this.panel21.SuspendLayout();
			this.panel2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabWindSensor.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			this.panel18.SuspendLayout();
			this.panel9.SuspendLayout();
			this.panel7.SuspendLayout();
			this.panel6.SuspendLayout();
			this.panel22.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.TabLimitSwitches.SuspendLayout();
			this.tableLayoutPanel5.SuspendLayout();
			this.panel24.SuspendLayout();
			this.panel26.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabOptions);
			this.tabControl1.Controls.Add(this.tabAdvanced);
			this.tabControl1.Controls.Add(this.tabSunSensor);
			this.tabControl1.Controls.Add(this.tabWindSensor);
			this.tabControl1.Controls.Add(this.TabLimitSwitches);
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			// 
			// tabOptions
			// 
			this.tabOptions.Controls.Add(this.tableLayoutPanel1);
			resources.ApplyResources(this.tabOptions, "tabOptions");
			this.tabOptions.Name = "tabOptions";
			this.tabOptions.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.panel5, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.panel25, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel11, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.panel28, 0, 6);
			this.tableLayoutPanel1.Controls.Add(this.panel30, 0, 5);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// panel5
			// 
			resources.ApplyResources(this.panel5, "panel5");
			this.panel5.Controls.Add(this.cmbPercentUpArrow);
			this.panel5.Controls.Add(this.txbHundredText);
			this.panel5.Controls.Add(this.lblHundred);
			this.panel5.Name = "panel5";
			// 
			// cmbPercentUpArrow
			// 
			this.cmbPercentUpArrow.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbPercentUpArrow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbPercentUpArrow, "cmbPercentUpArrow");
			this.cmbPercentUpArrow.FormattingEnabled = true;
			this.cmbPercentUpArrow.Name = "cmbPercentUpArrow";
			// 
			// txbHundredText
			// 
			resources.ApplyResources(this.txbHundredText, "txbHundredText");
			this.txbHundredText.Name = "txbHundredText";
			// 
			// lblHundred
			// 
			resources.ApplyResources(this.lblHundred, "lblHundred");
			this.lblHundred.Name = "lblHundred";
			// 
			// panel25
			// 
			resources.ApplyResources(this.panel25, "panel25");
			this.panel25.Controls.Add(this.txbDescription);
			this.panel25.Name = "panel25";
			this.tableLayoutPanel1.SetRowSpan(this.panel25, 3);
			// 
			// txbDescription
			// 
			this.txbDescription.BackColor = System.Drawing.SystemColors.ControlLightLight;
			resources.ApplyResources(this.txbDescription, "txbDescription");
			this.txbDescription.Name = "txbDescription";
			// 
			// panel11
			// 
			resources.ApplyResources(this.panel11, "panel11");
			this.panel11.Controls.Add(this.cmbPercentDownArrow);
			this.panel11.Controls.Add(this.txbZeroText);
			this.panel11.Controls.Add(this.lblZero);
			this.panel11.Name = "panel11";
			// 
			// cmbPercentDownArrow
			// 
			this.cmbPercentDownArrow.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbPercentDownArrow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPercentDownArrow.FormattingEnabled = true;
			resources.ApplyResources(this.cmbPercentDownArrow, "cmbPercentDownArrow");
			this.cmbPercentDownArrow.Name = "cmbPercentDownArrow";
			this.cmbPercentDownArrow.SelectedIndexChanged += new System.EventHandler(this.cmbPercentDownArrow_SelectedIndexChanged);
			// 
			// txbZeroText
			// 
			resources.ApplyResources(this.txbZeroText, "txbZeroText");
			this.txbZeroText.Name = "txbZeroText";
			// 
			// lblZero
			// 
			resources.ApplyResources(this.lblZero, "lblZero");
			this.lblZero.Name = "lblZero";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.cmbMotorType);
			this.panel1.Name = "panel1";
			// 
			// cmbMotorType
			// 
			this.cmbMotorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMotorType.FormattingEnabled = true;
			resources.ApplyResources(this.cmbMotorType, "cmbMotorType");
			this.cmbMotorType.Name = "cmbMotorType";
			this.cmbMotorType.SelectedItem = null;
			this.cmbMotorType.SelectedKey = -1;
			this.cmbMotorType.SelectedIndexChanged += new System.EventHandler(this.cmbMotorType_SelectedIndexChanged);
			// 
			// panel3
			// 
			resources.ApplyResources(this.panel3, "panel3");
			this.tableLayoutPanel1.SetColumnSpan(this.panel3, 2);
			this.panel3.Controls.Add(this.lblRuntimeSingleRelay);
			this.panel3.Controls.Add(this.lblRuntimeDown);
			this.panel3.Controls.Add(this.dtpRunTimeDown);
			this.panel3.Name = "panel3";
			// 
			// lblRuntimeSingleRelay
			// 
			resources.ApplyResources(this.lblRuntimeSingleRelay, "lblRuntimeSingleRelay");
			this.lblRuntimeSingleRelay.Name = "lblRuntimeSingleRelay";
			// 
			// lblRuntimeDown
			// 
			resources.ApplyResources(this.lblRuntimeDown, "lblRuntimeDown");
			this.lblRuntimeDown.Name = "lblRuntimeDown";
			// 
			// dtpRunTimeDown
			// 
			resources.ApplyResources(this.dtpRunTimeDown, "dtpRunTimeDown");
			this.dtpRunTimeDown.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpRunTimeDown.MaxDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpRunTimeDown.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpRunTimeDown.Name = "dtpRunTimeDown";
			this.dtpRunTimeDown.ShowUpDown = true;
			this.toolTip1.SetToolTip(this.dtpRunTimeDown, resources.GetString("dtpRunTimeDown.ToolTip"));
			this.dtpRunTimeDown.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			// 
			// panel28
			// 
			resources.ApplyResources(this.panel28, "panel28");
			this.tableLayoutPanel1.SetColumnSpan(this.panel28, 2);
			this.panel28.Controls.Add(this.lblPulseTime);
			this.panel28.Controls.Add(this.nudPulseTime);
			this.panel28.Name = "panel28";
			// 
			// lblPulseTime
			// 
			resources.ApplyResources(this.lblPulseTime, "lblPulseTime");
			this.lblPulseTime.Name = "lblPulseTime";
			// 
			// nudPulseTime
			// 
			resources.ApplyResources(this.nudPulseTime, "nudPulseTime");
			this.nudPulseTime.DecimalPlaces = 1;
			this.nudPulseTime.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.nudPulseTime.Maximum = new decimal(new int[] {
            125,
            0,
            0,
            65536});
			this.nudPulseTime.Name = "nudPulseTime";
			this.toolTip1.SetToolTip(this.nudPulseTime, resources.GetString("nudPulseTime.ToolTip"));
			this.nudPulseTime.Unit = "Sec";
			this.nudPulseTime.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			// 
			// panel30
			// 
			resources.ApplyResources(this.panel30, "panel30");
			this.tableLayoutPanel1.SetColumnSpan(this.panel30, 2);
			this.panel30.Controls.Add(this.lblRuntimeUp);
			this.panel30.Controls.Add(this.dtpRunTimeUp);
			this.panel30.Name = "panel30";
			// 
			// lblRuntimeUp
			// 
			resources.ApplyResources(this.lblRuntimeUp, "lblRuntimeUp");
			this.lblRuntimeUp.Name = "lblRuntimeUp";
			// 
			// dtpRunTimeUp
			// 
			resources.ApplyResources(this.dtpRunTimeUp, "dtpRunTimeUp");
			this.dtpRunTimeUp.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpRunTimeUp.MaxDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpRunTimeUp.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpRunTimeUp.Name = "dtpRunTimeUp";
			this.dtpRunTimeUp.ShowUpDown = true;
			this.toolTip1.SetToolTip(this.dtpRunTimeUp, resources.GetString("dtpRunTimeUp.ToolTip"));
			this.dtpRunTimeUp.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			// 
			// tabAdvanced
			// 
			this.tabAdvanced.Controls.Add(this.tableLayoutPanel2);
			resources.ApplyResources(this.tabAdvanced, "tabAdvanced");
			this.tabAdvanced.Name = "tabAdvanced";
			this.tabAdvanced.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.panel17, 1, 4);
			this.tableLayoutPanel2.Controls.Add(this.panel16, 0, 4);
			this.tableLayoutPanel2.Controls.Add(this.panel15, 1, 3);
			this.tableLayoutPanel2.Controls.Add(this.panel14, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.panel13, 1, 2);
			this.tableLayoutPanel2.Controls.Add(this.panel12, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.panel10, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.panel8, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.panel27, 0, 5);
			this.tableLayoutPanel2.Controls.Add(this.panel29, 1, 5);
			this.tableLayoutPanel2.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// panel17
			// 
			resources.ApplyResources(this.panel17, "panel17");
			this.panel17.Controls.Add(this.dtpCorrectionHundred);
			this.panel17.Name = "panel17";
			// 
			// dtpCorrectionHundred
			// 
			resources.ApplyResources(this.dtpCorrectionHundred, "dtpCorrectionHundred");
			this.dtpCorrectionHundred.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpCorrectionHundred.MaxDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpCorrectionHundred.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpCorrectionHundred.Name = "dtpCorrectionHundred";
			this.dtpCorrectionHundred.ShowUpDown = true;
			this.toolTip1.SetToolTip(this.dtpCorrectionHundred, resources.GetString("dtpCorrectionHundred.ToolTip"));
			this.dtpCorrectionHundred.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			// 
			// panel16
			// 
			resources.ApplyResources(this.panel16, "panel16");
			this.panel16.Controls.Add(this.lblCorrectionHundred);
			this.panel16.Name = "panel16";
			// 
			// lblCorrectionHundred
			// 
			resources.ApplyResources(this.lblCorrectionHundred, "lblCorrectionHundred");
			this.lblCorrectionHundred.Name = "lblCorrectionHundred";
			// 
			// panel15
			// 
			resources.ApplyResources(this.panel15, "panel15");
			this.panel15.Controls.Add(this.dtpCorrectionZero);
			this.panel15.Name = "panel15";
			// 
			// dtpCorrectionZero
			// 
			resources.ApplyResources(this.dtpCorrectionZero, "dtpCorrectionZero");
			this.dtpCorrectionZero.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpCorrectionZero.MaxDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpCorrectionZero.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpCorrectionZero.Name = "dtpCorrectionZero";
			this.dtpCorrectionZero.ShowUpDown = true;
			this.toolTip1.SetToolTip(this.dtpCorrectionZero, resources.GetString("dtpCorrectionZero.ToolTip"));
			this.dtpCorrectionZero.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			// 
			// panel14
			// 
			resources.ApplyResources(this.panel14, "panel14");
			this.panel14.Controls.Add(this.lblCorrectionZero);
			this.panel14.Name = "panel14";
			// 
			// lblCorrectionZero
			// 
			resources.ApplyResources(this.lblCorrectionZero, "lblCorrectionZero");
			this.lblCorrectionZero.Name = "lblCorrectionZero";
			// 
			// panel13
			// 
			resources.ApplyResources(this.panel13, "panel13");
			this.panel13.Controls.Add(this.cmbPositionIndication);
			this.panel13.Name = "panel13";
			// 
			// cmbPositionIndication
			// 
			this.cmbPositionIndication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPositionIndication.FormattingEnabled = true;
			resources.ApplyResources(this.cmbPositionIndication, "cmbPositionIndication");
			this.cmbPositionIndication.Name = "cmbPositionIndication";
			this.toolTip1.SetToolTip(this.cmbPositionIndication, resources.GetString("cmbPositionIndication.ToolTip"));
			this.cmbPositionIndication.SelectedIndexChanged += new System.EventHandler(this.cmbPositionIndication_SelectedIndexChanged);
			// 
			// panel12
			// 
			resources.ApplyResources(this.panel12, "panel12");
			this.panel12.Controls.Add(this.lblPositionIndication);
			this.panel12.Name = "panel12";
			// 
			// lblPositionIndication
			// 
			resources.ApplyResources(this.lblPositionIndication, "lblPositionIndication");
			this.lblPositionIndication.Name = "lblPositionIndication";
			// 
			// panel10
			// 
			resources.ApplyResources(this.panel10, "panel10");
			this.tableLayoutPanel2.SetColumnSpan(this.panel10, 2);
			this.panel10.Controls.Add(this.chbAutomaticallyAdjustRunTimes);
			this.panel10.Name = "panel10";
			// 
			// chbAutomaticallyAdjustRunTimes
			// 
			resources.ApplyResources(this.chbAutomaticallyAdjustRunTimes, "chbAutomaticallyAdjustRunTimes");
			this.chbAutomaticallyAdjustRunTimes.Name = "chbAutomaticallyAdjustRunTimes";
			this.toolTip1.SetToolTip(this.chbAutomaticallyAdjustRunTimes, resources.GetString("chbAutomaticallyAdjustRunTimes.ToolTip"));
			this.chbAutomaticallyAdjustRunTimes.UseVisualStyleBackColor = true;
			// 
			// panel8
			// 
			resources.ApplyResources(this.panel8, "panel8");
			this.tableLayoutPanel2.SetColumnSpan(this.panel8, 2);
			this.panel8.Controls.Add(this.chbInvertDirection);
			this.panel8.Name = "panel8";
			// 
			// chbInvertDirection
			// 
			resources.ApplyResources(this.chbInvertDirection, "chbInvertDirection");
			this.chbInvertDirection.Name = "chbInvertDirection";
			this.toolTip1.SetToolTip(this.chbInvertDirection, resources.GetString("chbInvertDirection.ToolTip"));
			this.chbInvertDirection.UseVisualStyleBackColor = true;
			// 
			// panel27
			// 
			resources.ApplyResources(this.panel27, "panel27");
			this.panel27.Controls.Add(this.lblLimitUpDown);
			this.panel27.Name = "panel27";
			// 
			// lblLimitUpDown
			// 
			resources.ApplyResources(this.lblLimitUpDown, "lblLimitUpDown");
			this.lblLimitUpDown.Name = "lblLimitUpDown";
			// 
			// panel29
			// 
			resources.ApplyResources(this.panel29, "panel29");
			this.panel29.Controls.Add(this.lblLimitUpDownAnd);
			this.panel29.Controls.Add(this.dudUpLevel);
			this.panel29.Controls.Add(this.dudDownLevel);
			this.panel29.Name = "panel29";
			// 
			// lblLimitUpDownAnd
			// 
			resources.ApplyResources(this.lblLimitUpDownAnd, "lblLimitUpDownAnd");
			this.lblLimitUpDownAnd.Name = "lblLimitUpDownAnd";
			// 
			// dudUpLevel
			// 
			this.dudUpLevel.LinkEnteredTextWithIndex = true;
			this.dudUpLevel.LinkEnteredTextWithItem = false;
			resources.ApplyResources(this.dudUpLevel, "dudUpLevel");
			this.dudUpLevel.Name = "dudUpLevel";
			this.toolTip1.SetToolTip(this.dudUpLevel, resources.GetString("dudUpLevel.ToolTip"));
			// 
			// dudDownLevel
			// 
			this.dudDownLevel.LinkEnteredTextWithIndex = false;
			this.dudDownLevel.LinkEnteredTextWithItem = true;
			resources.ApplyResources(this.dudDownLevel, "dudDownLevel");
			this.dudDownLevel.Name = "dudDownLevel";
			this.toolTip1.SetToolTip(this.dudDownLevel, resources.GetString("dudDownLevel.ToolTip"));
			// 
			// tabSunSensor
			// 
			this.tabSunSensor.Controls.Add(this.tableLayoutPanel3);
			resources.ApplyResources(this.tabSunSensor, "tabSunSensor");
			this.tabSunSensor.Name = "tabSunSensor";
			this.tabSunSensor.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
			this.tableLayoutPanel3.Controls.Add(this.panel4, 1, 2);
			this.tableLayoutPanel3.Controls.Add(this.panel23, 0, 2);
			this.tableLayoutPanel3.Controls.Add(this.panel20, 1, 1);
			this.tableLayoutPanel3.Controls.Add(this.panel19, 0, 1);
			this.tableLayoutPanel3.Controls.Add(this.panel31, 0, 3);
			this.tableLayoutPanel3.Controls.Add(this.panel21, 1, 3);
			this.tableLayoutPanel3.Controls.Add(this.panel2, 0, 0);
			this.tableLayoutPanel3.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// panel4
			// 
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.Controls.Add(this.dtpActionDelay);
			this.panel4.Name = "panel4";
			// 
			// dtpActionDelay
			// 
			resources.ApplyResources(this.dtpActionDelay, "dtpActionDelay");
			this.dtpActionDelay.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpActionDelay.MaxDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpActionDelay.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpActionDelay.Name = "dtpActionDelay";
			this.dtpActionDelay.ShowUpDown = true;
			this.toolTip1.SetToolTip(this.dtpActionDelay, resources.GetString("dtpActionDelay.ToolTip"));
			this.dtpActionDelay.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			// 
			// panel23
			// 
			resources.ApplyResources(this.panel23, "panel23");
			this.panel23.Controls.Add(this.lblActionDelay);
			this.panel23.Name = "panel23";
			// 
			// lblActionDelay
			// 
			resources.ApplyResources(this.lblActionDelay, "lblActionDelay");
			this.lblActionDelay.Name = "lblActionDelay";
			// 
			// panel20
			// 
			resources.ApplyResources(this.panel20, "panel20");
			this.panel20.Controls.Add(this.dudMotorPositionSun);
			this.panel20.Name = "panel20";
			// 
			// dudMotorPositionSun
			// 
			resources.ApplyResources(this.dudMotorPositionSun, "dudMotorPositionSun");
			this.dudMotorPositionSun.LinkEnteredTextWithIndex = true;
			this.dudMotorPositionSun.LinkEnteredTextWithItem = false;
			this.dudMotorPositionSun.Name = "dudMotorPositionSun";
			this.toolTip1.SetToolTip(this.dudMotorPositionSun, resources.GetString("dudMotorPositionSun.ToolTip"));
			this.dudMotorPositionSun.SelectedItemChanged += new System.EventHandler(this.dudMotorPositionSun_SelectedItemChanged);
			// 
			// panel19
			// 
			resources.ApplyResources(this.panel19, "panel19");
			this.panel19.Controls.Add(this.lblMotorPositionSun);
			this.panel19.Name = "panel19";
			// 
			// lblMotorPositionSun
			// 
			resources.ApplyResources(this.lblMotorPositionSun, "lblMotorPositionSun");
			this.lblMotorPositionSun.Name = "lblMotorPositionSun";
			// 
			// panel31
			// 
			resources.ApplyResources(this.panel31, "panel31");
			this.panel31.Controls.Add(this.lblMinimumHoldTimeSun);
			this.panel31.Name = "panel31";
			// 
			// lblMinimumHoldTimeSun
			// 
			resources.ApplyResources(this.lblMinimumHoldTimeSun, "lblMinimumHoldTimeSun");
			this.lblMinimumHoldTimeSun.Name = "lblMinimumHoldTimeSun";
			// 
			// panel21
			// 
			resources.ApplyResources(this.panel21, "panel21");
			this.panel21.Controls.Add(this.dtpHoldTimeSun);
			this.panel21.Name = "panel21";
			// 
			// dtpHoldTimeSun
			// 
			resources.ApplyResources(this.dtpHoldTimeSun, "dtpHoldTimeSun");
			this.dtpHoldTimeSun.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpHoldTimeSun.MaxDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpHoldTimeSun.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpHoldTimeSun.Name = "dtpHoldTimeSun";
			this.dtpHoldTimeSun.ShowUpDown = true;
			this.toolTip1.SetToolTip(this.dtpHoldTimeSun, resources.GetString("dtpHoldTimeSun.ToolTip"));
			this.dtpHoldTimeSun.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.tableLayoutPanel3.SetColumnSpan(this.panel2, 2);
			this.panel2.Controls.Add(this.groupBox1);
			this.panel2.Name = "panel2";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.fncSelectorSun);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// fncSelectorSun
			// 
			this.fncSelectorSun.ColorVisible = false;
			this.fncSelectorSun.DelayVisible = false;
			this.fncSelectorSun.FadeEnabled = false;
			this.fncSelectorSun.FncSelectorMode = be.cyladex.nbtfile.usercontrols.FncSelectorMode.Horizontal_Full;
			this.fncSelectorSun.LayOut = "DualLineCondition";
			this.fncSelectorSun.LevelVisible = false;
			resources.ApplyResources(this.fncSelectorSun, "fncSelectorSun");
			this.fncSelectorSun.Name = "fncSelectorSun";
			// 
			// tabWindSensor
			// 
			this.tabWindSensor.Controls.Add(this.tableLayoutPanel4);
			resources.ApplyResources(this.tabWindSensor, "tabWindSensor");
			this.tabWindSensor.Name = "tabWindSensor";
			this.tabWindSensor.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel4
			// 
			resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
			this.tableLayoutPanel4.Controls.Add(this.panel18, 1, 2);
			this.tableLayoutPanel4.Controls.Add(this.panel9, 0, 2);
			this.tableLayoutPanel4.Controls.Add(this.panel7, 1, 1);
			this.tableLayoutPanel4.Controls.Add(this.panel6, 0, 1);
			this.tableLayoutPanel4.Controls.Add(this.panel22, 0, 0);
			this.tableLayoutPanel4.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			// 
			// panel18
			// 
			resources.ApplyResources(this.panel18, "panel18");
			this.panel18.Controls.Add(this.dtpHoldTimeWind);
			this.panel18.Name = "panel18";
			// 
			// dtpHoldTimeWind
			// 
			resources.ApplyResources(this.dtpHoldTimeWind, "dtpHoldTimeWind");
			this.dtpHoldTimeWind.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpHoldTimeWind.MaxDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpHoldTimeWind.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtpHoldTimeWind.Name = "dtpHoldTimeWind";
			this.dtpHoldTimeWind.ShowUpDown = true;
			this.toolTip1.SetToolTip(this.dtpHoldTimeWind, resources.GetString("dtpHoldTimeWind.ToolTip"));
			this.dtpHoldTimeWind.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			// 
			// panel9
			// 
			resources.ApplyResources(this.panel9, "panel9");
			this.panel9.Controls.Add(this.lblMinimumHoldTimeWind);
			this.panel9.Name = "panel9";
			// 
			// lblMinimumHoldTimeWind
			// 
			resources.ApplyResources(this.lblMinimumHoldTimeWind, "lblMinimumHoldTimeWind");
			this.lblMinimumHoldTimeWind.Name = "lblMinimumHoldTimeWind";
			// 
			// panel7
			// 
			resources.ApplyResources(this.panel7, "panel7");
			this.panel7.Controls.Add(this.cmbMotorPositionWind);
			this.panel7.Name = "panel7";
			// 
			// cmbMotorPositionWind
			// 
			resources.ApplyResources(this.cmbMotorPositionWind, "cmbMotorPositionWind");
			this.cmbMotorPositionWind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMotorPositionWind.FormattingEnabled = true;
			this.cmbMotorPositionWind.Name = "cmbMotorPositionWind";
			this.cmbMotorPositionWind.SelectedItem = null;
			this.cmbMotorPositionWind.SelectedKey = -1;
			this.toolTip1.SetToolTip(this.cmbMotorPositionWind, resources.GetString("cmbMotorPositionWind.ToolTip"));
			// 
			// panel6
			// 
			resources.ApplyResources(this.panel6, "panel6");
			this.panel6.Controls.Add(this.lblMotorPositionWind);
			this.panel6.Name = "panel6";
			// 
			// lblMotorPositionWind
			// 
			resources.ApplyResources(this.lblMotorPositionWind, "lblMotorPositionWind");
			this.lblMotorPositionWind.Name = "lblMotorPositionWind";
			// 
			// panel22
			// 
			resources.ApplyResources(this.panel22, "panel22");
			this.tableLayoutPanel4.SetColumnSpan(this.panel22, 2);
			this.panel22.Controls.Add(this.groupBox2);
			this.panel22.Name = "panel22";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.fncSelectorWind);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// fncSelectorWind
			// 
			this.fncSelectorWind.ColorVisible = false;
			this.fncSelectorWind.DelayVisible = false;
			this.fncSelectorWind.FadeEnabled = false;
			this.fncSelectorWind.FncSelectorMode = be.cyladex.nbtfile.usercontrols.FncSelectorMode.Horizontal_Full;
			this.fncSelectorWind.LayOut = "DualLineCondition";
			this.fncSelectorWind.LevelVisible = false;
			resources.ApplyResources(this.fncSelectorWind, "fncSelectorWind");
			this.fncSelectorWind.Name = "fncSelectorWind";
			// 
			// TabLimitSwitches
			// 
			this.TabLimitSwitches.Controls.Add(this.tableLayoutPanel5);
			resources.ApplyResources(this.TabLimitSwitches, "TabLimitSwitches");
			this.TabLimitSwitches.Name = "TabLimitSwitches";
			this.TabLimitSwitches.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel5
			// 
			resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
			this.tableLayoutPanel5.Controls.Add(this.panel24, 0, 0);
			this.tableLayoutPanel5.Controls.Add(this.panel26, 0, 1);
			this.tableLayoutPanel5.Controls.Add(this.fncSelectorLimitSwitchZero, 1, 0);
			this.tableLayoutPanel5.Controls.Add(this.fncSelectorLimitSwitchHundred, 1, 1);
			this.tableLayoutPanel5.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanel5.Name = "tableLayoutPanel5";
			// 
			// panel24
			// 
			resources.ApplyResources(this.panel24, "panel24");
			this.panel24.Controls.Add(this.lblLimitSwitchZero);
			this.panel24.Name = "panel24";
			// 
			// lblLimitSwitchZero
			// 
			resources.ApplyResources(this.lblLimitSwitchZero, "lblLimitSwitchZero");
			this.lblLimitSwitchZero.Name = "lblLimitSwitchZero";
			// 
			// panel26
			// 
			resources.ApplyResources(this.panel26, "panel26");
			this.panel26.Controls.Add(this.lblLimitSwitchHundred);
			this.panel26.Name = "panel26";
			// 
			// lblLimitSwitchHundred
			// 
			resources.ApplyResources(this.lblLimitSwitchHundred, "lblLimitSwitchHundred");
			this.lblLimitSwitchHundred.Name = "lblLimitSwitchHundred";
			// 
			// fncSelectorLimitSwitchZero
			// 
			this.fncSelectorLimitSwitchZero.ColorVisible = false;
			this.fncSelectorLimitSwitchZero.DelayVisible = false;
			this.fncSelectorLimitSwitchZero.FadeEnabled = false;
			this.fncSelectorLimitSwitchZero.FncSelectorMode = be.cyladex.nbtfile.usercontrols.FncSelectorMode.Horizontal_Full;
			this.fncSelectorLimitSwitchZero.LayOut = "LoadOnly";
			this.fncSelectorLimitSwitchZero.LevelVisible = false;
			resources.ApplyResources(this.fncSelectorLimitSwitchZero, "fncSelectorLimitSwitchZero");
			this.fncSelectorLimitSwitchZero.Name = "fncSelectorLimitSwitchZero";
			// 
			// fncSelectorLimitSwitchHundred
			// 
			this.fncSelectorLimitSwitchHundred.ColorVisible = false;
			this.fncSelectorLimitSwitchHundred.DelayVisible = false;
			this.fncSelectorLimitSwitchHundred.FadeEnabled = false;
			this.fncSelectorLimitSwitchHundred.FncSelectorMode = be.cyladex.nbtfile.usercontrols.FncSelectorMode.Horizontal_Full;
			this.fncSelectorLimitSwitchHundred.LayOut = "LoadOnly";
			this.fncSelectorLimitSwitchHundred.LevelVisible = false;
			resources.ApplyResources(this.fncSelectorLimitSwitchHundred, "fncSelectorLimitSwitchHundred");
			this.fncSelectorLimitSwitchHundred.Name = "fncSelectorLimitSwitchHundred";
			// 
			// toolTip1
			// 
			this.toolTip1.AutoPopDelay = 10000;
			this.toolTip1.InitialDelay = 500;
			this.toolTip1.ReshowDelay = 100;
			// 
			// MotorDefinition
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Name = "MotorDefinition";
			this.tabControl1.ResumeLayout(false);
			this.tabOptions.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panel5.ResumeLayout(false);
			this.panel5.PerformLayout();
			this.panel25.ResumeLayout(false);
			this.panel25.PerformLayout();
			this.panel11.ResumeLayout(false);
			this.panel11.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.panel28.ResumeLayout(false);
			this.panel28.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPulseTime)).EndInit();
			this.panel30.ResumeLayout(false);
			this.panel30.PerformLayout();
			this.tabAdvanced.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.panel17.ResumeLayout(false);
			this.panel16.ResumeLayout(false);
			this.panel16.PerformLayout();
			this.panel15.ResumeLayout(false);
			this.panel14.ResumeLayout(false);
			this.panel14.PerformLayout();
			this.panel13.ResumeLayout(false);
			this.panel12.ResumeLayout(false);
			this.panel12.PerformLayout();
			this.panel10.ResumeLayout(false);
			this.panel10.PerformLayout();
			this.panel8.ResumeLayout(false);
			this.panel8.PerformLayout();
			this.panel27.ResumeLayout(false);
			this.panel27.PerformLayout();
			this.panel29.ResumeLayout(false);
			this.tabSunSensor.ResumeLayout(false);
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.panel4.ResumeLayout(false);
			this.panel23.ResumeLayout(false);
			this.panel23.PerformLayout();
			this.panel20.ResumeLayout(false);
			this.panel19.ResumeLayout(false);
			this.panel19.PerformLayout();
			this.panel31.ResumeLayout(false);
			this.panel31.PerformLayout();
			this.panel21.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.tabWindSensor.ResumeLayout(false);
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			this.panel18.ResumeLayout(false);
			this.panel9.ResumeLayout(false);
			this.panel9.PerformLayout();
			this.panel7.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			this.panel6.PerformLayout();
			this.panel22.ResumeLayout(false);
			this.panel22.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.TabLimitSwitches.ResumeLayout(false);
			this.tableLayoutPanel5.ResumeLayout(false);
			this.tableLayoutPanel5.PerformLayout();
			this.panel24.ResumeLayout(false);
			this.panel24.PerformLayout();
			this.panel26.ResumeLayout(false);
			this.panel26.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
