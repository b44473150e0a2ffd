/*
 * Edits one clock entry through a working copy, mClock, which is either built new when the key is
 * -1 or cloned from the workspace's clocks collection. Init creates the controls, wires the
 * function selector, fills the clock-table and repeat combo boxes, and loads the clock's values
 * into the controls. The init flag stays true until Init ends, so
 * chbAllowUserChanges_CheckedChanged ignores changes made during setup. After that, each control
 * handler writes straight into mClock. Only btnOK_Click writes mClock back into the clocks
 * collection under mKey, after validating it and checking for conflicts, and then closes the form.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using be.cyladex.resources.Resources;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.prosoft.Classes;


namespace be.cyladex.prosoft.forms
{
    public partial class FormClock : Form
    {
        /// <summary>
        /// Stays true until the last step of Init. Until then chbAllowUserChanges_CheckedChanged
        /// returns early, so setup cannot overwrite mClock.AllowUserChanges or mClock.Name.
        /// </summary>
        bool init = true;
        /// <summary>
        /// Holds -1 on entry for a new clock. After makeTempClock it is always the key used to
        /// store mClock in the clocks collection; for a new clock that key is the hash code of
        /// mClock.mAdres.
        /// </summary>
        int mKey;
        FormMain FrmMain;
        TTClockLine mClock;
        /// <summary>
        /// Stays null for a new clock. CheckClock compares against it so that the entry being
        /// edited is not counted as a competing clock.
        /// </summary>
        TTClockLine mOrgClock = null;

        private ResourceManager rsmClock;
        private FncSelector fncSelector1;
        private Label lblClockTable;
        private TTComboBox cmbClockTable;
        private GroupBox grbClockSettings;
        private Label lblReference;
        private DateTimePicker dateTimePicker1;
        private ComboBox cmbRepeat;
        private NumericUpDown numericUpDown1;
        private Label lblRepeat;
        private DateTimePicker dateTimePicker2;
        private OKCancelPanel okCancelPanel1;
        private CheckBox chbSaturday;
        private CheckBox chbFriday;
        private TableLayoutPanel pnlDays;
        private Label lblExecuteOn;
        private CheckBox chbSunday;
        private CheckBox chbThursday;
        private Panel pnlRepeat;
        private CheckBox chbMonday;
        private CheckBox chbTuesday;
        private CheckBox chbWednesday;
        private Panel pnlExecuteOn;
        private CheckBox chbAllowUserChanges;
        private TextBox txbClockName;
        private Label lblClockName;

        #region Init
        /// <summary>
        /// Does not call Init, so no controls are created and mClock stays null.
        /// </summary>
        public FormClock() : base() { } // for designer only

        /// <summary>
        /// Every runtime constructor passes its arguments to Init. temp gives a new clock its start
        /// date and time, and adr preselects its output.
        /// </summary>
        public FormClock(int key, int table, FormMain parent) : base()
        {
            Init(key, table, parent, null, null);
        }

        public FormClock(int key, int table, FormMain parent, TTAdres adr) : base()
        {
            Init(key, table, parent, null, adr);
        }

        public FormClock(int key, int table, FormMain formMain, System.DateTime temp) : base() 
        {
            Init(key, table, formMain, temp, null);
        }

        public FormClock(int key, int table, FormMain parent, System.DateTime temp, TTAdres adr) : base()
        {
            Init(key, table, parent, temp, adr);
        }

        /// <summary>
        /// The order matters: mKey and FrmMain are read by makeTempClock, and rsmClock must exist
        /// before makeTempClock because it may throw using a resource text. mClock must exist
        /// before the combo boxes, the selector and the pickers are filled from it.
        /// </summary>
        private void Init(int key, int table, FormMain formMain, System.DateTime? temp, TTAdres adr)
        {
            mKey = key;
            FrmMain = formMain;

            // Must run before any control is touched, because it is what creates them.
            InitializeComponent();
            fncSelector1.DelayVisible = false;
            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
            okCancelPanel1.OKButton.Click += new EventHandler(btnOK_Click);
            rsmClock = new ResourceManager("be.cyladex.resources.Resources.ClockForm", typeof(ProsoftNames).Assembly);
            fncSelector1.setParentFnc(69);
            fncSelector1.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
            fncSelector1.Changed += new FncSelectorHandler(fncSelector1_Changed);
            fncSelector1.TableChanged += new FncSelectorHandler(fncSelector1_TableChanged);
            fncSelector1.New_Button_Clicked += new FncSelectorHandler(fncSelector1_New_Button_Clicked);
            fncSelector1.Edit_Button_Clicked += new FncSelectorHandler(fncSelector1_Edit_Button_Clicked);

            // Every weekday checkbox and the label share one tooltip. A literal backslash-n in the
            // resource text is turned into a real line break.
            toolTip1.SetToolTip(chbMonday, rsmClock.GetString("ExecuteOnWorkDays").Replace("\\n", "\n"));
            toolTip1.SetToolTip(chbTuesday, rsmClock.GetString("ExecuteOnWorkDays").Replace("\\n", "\n"));
            toolTip1.SetToolTip(chbWednesday, rsmClock.GetString("ExecuteOnWorkDays").Replace("\\n", "\n"));
            toolTip1.SetToolTip(chbThursday, rsmClock.GetString("ExecuteOnWorkDays").Replace("\\n", "\n"));
            toolTip1.SetToolTip(chbFriday, rsmClock.GetString("ExecuteOnWorkDays").Replace("\\n", "\n"));
            toolTip1.SetToolTip(chbSaturday, rsmClock.GetString("ExecuteOnWorkDays").Replace("\\n", "\n"));
            toolTip1.SetToolTip(chbSunday, rsmClock.GetString("ExecuteOnWorkDays").Replace("\\n", "\n"));
            toolTip1.SetToolTip(lblExecuteOn, rsmClock.GetString("ExecuteOnWorkDays").Replace("\\n", "\n"));

            // Throws when no free clock address is left. The exception leaves the constructor, so
            // no form is shown.
            makeTempClock(table, temp, adr);
            // For an address whose mFnc is 20, only the work-day and weekend tables (keys 1 and 2)
            // are offered, and the selector gets parent option 1.
            if (adr != null && adr.mFnc == 20)
            {
                fncSelector1.setParentOpt(1);
                FillCmbClockTable(1);
            }
            else
                FillCmbClockTable(0);

            FillCmbRepeat();
            fncSelector1.setFncSet(mClock.mOutput, -1);

            // Runs while init is still true. If it changes the checkbox, the CheckedChanged
            // handler returns at once, so mClock.Name keeps its stored value.
            setAllowUserChanges();
            EnableClockNameVisuals(mClock.AllowUserChanges);

            // The spinner's Minimum is 1, and NumericUpDown.Value throws
            // ArgumentOutOfRangeException for values outside its range. This line therefore needs
            // repCount to be at least 1.
            numericUpDown1.Value = (decimal)mClock.repCount;
            // Moves today back to the Monday of the current week. Example: a Wednesday on day 17
            // has DayOfWeek 3, so it moves by -3+1 = -2 to Monday the 15th. Sunday is 0 in
            // DayOfWeek, so it gets its own -6 step.
            System.DateTime today = System.DateTime.Now.Date;
            if (today.DayOfWeek == System.DayOfWeek.Sunday)
                today = today.AddDays(-6);
            else
                today = today.AddDays((-1 * (int)today.DayOfWeek + 1));
            // Subtracts Day-1 from that Monday to reach the first of its month. Example: Monday
            // the 15th minus 14 days gives the 1st. If the Monday falls in the previous month, the
            // earliest date allowed is the first of the previous month.
            dateTimePicker1.MinDate = today.AddDays(-1 * (today.Day - 1));
            dateTimePicker1.MaxDate = new System.DateTime(2099, 12, 31, 23, 59, 59);
            // The time picker is limited to today, from 00:00:00 to 23:59:59. Only its hour and
            // minute are ever read.
            dateTimePicker2.MinDate = System.DateTime.Now.Date;
            dateTimePicker2.MaxDate = dateTimePicker2.MinDate.Add(new TimeSpan(23, 59, 59));

            // A stored date outside MinDate..MaxDate makes the Value setter throw. The fallback
            // shows today and calls the handler directly: the handler is wired to Leave, not
            // ValueChanged, so setting Value alone would not change mClock.Date.
            try
            {
                dateTimePicker1.Value = mClock.Date.Date;
            }
            catch (ArgumentOutOfRangeException)
            {
                dateTimePicker1.Value = new System.DateTime(System.DateTime.Now.Year,
                                                              System.DateTime.Now.Month,
                                                              System.DateTime.Now.Day);

                dateTimePicker1_ValueChanged(this, new EventArgs());
            }
            // Builds today's date with the clock's hour and minute and zero seconds, which always
            // falls inside the range set above.
            dateTimePicker2.Value = new System.DateTime(System.DateTime.Now.Year,
                                                          System.DateTime.Now.Month,
                                                          System.DateTime.Now.Day,
                                                          mClock.Date.Hour,
                                                          mClock.Date.Minute,
                                                          0);

            // The day-name array is indexed the same way as DayOfWeek, with Sunday at 0. That is
            // why Sunday is given 0 below and the other days 1 to 6.
            string[] daynames = TTScreenSaver.GetDayNames();
            // The CheckedChanged handlers are attached only here. Any Checked values set earlier
            // through SetCheckBox therefore never reached SetExecuteOnDay.
            InitChbDay(chbMonday, 1, daynames);
            InitChbDay(chbTuesday, 2, daynames);
            InitChbDay(chbWednesday, 3, daynames);
            InitChbDay(chbThursday, 4, daynames);
            InitChbDay(chbFriday, 5, daynames);
            InitChbDay(chbSaturday, 6, daynames);
            InitChbDay(chbSunday, 0, daynames);
            // From now on, a change to chbAllowUserChanges updates mClock.
            init = false;
        }

        private void InitChbDay(CheckBox chbDay, int dayOfweek, string[] daynames)
        {
            chbDay.Text = daynames[dayOfweek];
            // The day number kept in Tag is cast back to int by chbDay_CheckedChanged.
            chbDay.Tag = dayOfweek;
            chbDay.CheckedChanged += new EventHandler(chbDay_CheckedChanged);
        }

        /// <summary>
        /// For a new clock, asks the function table for the next free address on the active
        /// central. An address of -1 stops construction with the NO_MORE_CLOCKS message. Otherwise
        /// the clock gets its days from the global work/weekend settings. An existing clock is
        /// cloned, and its days are checked again against those settings.
        /// </summary>
        private void makeTempClock(int Table, System.DateTime? dt, TTAdres adr)
        {
            if (mKey == -1) //new
            {
                short newadr = (short)WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdress(69, FrmMain.ActiveCentrale.Nr);
                if (newadr == -1)
                    throw new Exception(rsmClock.GetString("NO_MORE_CLOCKS"));
                if (dt.HasValue)
                    mClock = new TTClockLine(Table, dt.Value, FrmMain.ActiveCentrale.Nr, newadr);
                else
                    mClock = new TTClockLine(Table, FrmMain.ActiveCentrale.Nr, newadr);

                if (adr != null)
                    mClock.mOutput = new TTFncSet(adr.mFnc, adr.mNr, adr.Centrale, 0, 255, 0);

                mClock.SetDays(WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.GetWorkWeekendDays());
                // This hash becomes the storage key that btnOK_Click uses with Add.
                mKey = mClock.mAdres.GetHashCode();
            }
            else
            {
                mOrgClock = WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[mKey];
                mClock = (TTClockLine)mOrgClock.Clone();
                mClock.CheckDays(WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.GetWorkWeekendDays());
            }
        }

        private void FillCmbClockTable(int view)
        {
            // View 1 offers only keys 1 and 2. Any other view offers keys 0 to 4. In both cases
            // the entry matching mClock.ClockList is then selected by key.
            if (view == 1)
            {
                cmbClockTable.AddItem(new CmbObject(1, rsmClock.GetString("LST_WORKD")));
                cmbClockTable.AddItem(new CmbObject(2, rsmClock.GetString("LST_WKEND")));
            }
            else
            {
                cmbClockTable.AddItem(new CmbObject(0, rsmClock.GetString("LST_CONT")));
                cmbClockTable.AddItem(new CmbObject(1, rsmClock.GetString("LST_WORKD")));
                cmbClockTable.AddItem(new CmbObject(2, rsmClock.GetString("LST_WKEND")));
                cmbClockTable.AddItem(new CmbObject(3, rsmClock.GetString("LST_SIMU")));
                cmbClockTable.AddItem(new CmbObject(4, rsmClock.GetString("LST_SPEC")));
            }
            cmbClockTable.SelectedKey = mClock.ClockList;
        }

        private void FillCmbRepeat()
        {
            // The item keys are not in display order: the year entry has key 8 but comes before
            // keys 6 and 7. The selection is therefore found by matching Index against
            // repInterval, not by position.
            cmbRepeat.Items.Add(new CmbObject(0, rsmClock.GetString("RP_ONCE")));
            cmbRepeat.Items.Add(new CmbObject(1, rsmClock.GetString("RP_MIN")));
            cmbRepeat.Items.Add(new CmbObject(2, rsmClock.GetString("RP_HOUR")));
            cmbRepeat.Items.Add(new CmbObject(3, rsmClock.GetString("RP_DAY")));
            cmbRepeat.Items.Add(new CmbObject(4, rsmClock.GetString("RP_WEEK")));
            cmbRepeat.Items.Add(new CmbObject(5, rsmClock.GetString("RP_MONTH")));
            cmbRepeat.Items.Add(new CmbObject(8, rsmClock.GetString("RP_YEAR")));
            cmbRepeat.Items.Add(new CmbObject(6, rsmClock.GetString("RP_WORKD")));
            cmbRepeat.Items.Add(new CmbObject(7, rsmClock.GetString("RP_WKEND")));
            for (int i = 0; i < cmbRepeat.Items.Count; i++)
                if (((CmbObject)cmbRepeat.Items[i]).Index == mClock.repInterval)
                {
                    cmbRepeat.SelectedIndex = i;
                    break;
                }
            SelectRepeatInterval();
        }

        /// <summary>
        /// Selects the repeat entry whose key equals mClock.repInterval. If no key matches, the
        /// current selection is kept.
        /// </summary>
        private void SelectRepeatInterval()
        {
            for (int i = 0; i < cmbRepeat.Items.Count; i++)
                if (((CmbObject)cmbRepeat.Items[i]).Index == mClock.repInterval)
                {
                    cmbRepeat.SelectedIndex = i;
                    break;
                }
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// The thermostat status depends on the output, so the lock on the user-changes checkbox is
        /// worked out again. After init, a change to Checked here runs
        /// chbAllowUserChanges_CheckedChanged, which can reset mClock.Name.
        /// </summary>
        private void fncSelector1_Changed(object sender)
        {
            mClock.mOutput = fncSelector1.GetTTFncSet();
            setAllowUserChanges();
        }

        void fncSelector1_TableChanged(object sender)
        {
            fncSelector1.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
        }

        void fncSelector1_New_Button_Clicked(FncSelector sender)
        {
            FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, new FormList(FrmMain, 0), sender.GetTTFncSet().mFnc, null);
        }

        void fncSelector1_Edit_Button_Clicked(FncSelector sender)
        {
            TTFncSet fs = sender.GetTTFncSet();
            FunctionSelectorButtonHandler.TryHandle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, new FormList(FrmMain, 0), fs.mFnc, fs.Load, fs.Centrale);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Moving focus makes the date and time pickers raise Leave, and DoEvents lets those
            // handlers run. This copies their values into mClock before it is validated.
            okCancelPanel1.OKButton.Focus();
            Application.DoEvents();

            // A Load of -1 means no output has been chosen yet.
            if (mClock.mOutput.Load == -1)
            {
                TTMessageBox.Show(rsmClock.GetString("SELECT_FUNC"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if(!CheckClock())
                return;
            // The conflict check uses the date after the pickers have written back to mClock.
            TTClockLine conflictClock = FrmMain.GetConflictinClockForClock(mClock, mClock.Date);
            if (conflictClock != null)
            {
                TTMessageBox.Show(String.Format(rsmClock.GetString("msb_Text2"), conflictClock.MakeNodeText(WorkspaceContext.Current.DoipTableManager.DoipTable, true)));
                return;
            }
            // The name is taken from the text box only here. EnableClockNameVisuals empties that
            // box when names are disabled, so such clocks are saved with an empty Name.
            mClock.Name = txbClockName.Text;
            mClock.CheckDays(WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.GetWorkWeekendDays());
            mClock.RecalToPast();
            // Replaces the entry when the key is already present, and adds it otherwise, as for a
            // new clock.
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.clocks.ContainsKey(mKey))
                WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[mKey] = mClock;
            else
                WorkspaceContext.Current.DoipTableManager.DoipTable.clocks.Add(mKey, mClock);
            // Marks the main form's data as unsaved.
            FrmMain.SetSaved(false);
            this.Close();
            Dispose();
        }

        private void cmbClockTable_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // doSet is true only when the table really changes. Switching to list 1 or 2 then
            // resets the days from the global settings, while selecting the same list again keeps
            // the days that were set by hand.
            bool doSet = false;
            if (mClock.ClockList != cmbClockTable.SelectedKey)
                doSet = true;
            mClock.ClockList = cmbClockTable.SelectedKey;

            // Lists 1 and 2 work by weekday and show the day checkboxes. Every other list shows
            // the repeat interval and count instead.
            if (mClock.ClockList == 2 || mClock.ClockList == 1)
            {
                if (doSet)
                    mClock.SetDays(WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.GetWorkWeekendDays());
                pnlDays.Visible = true;
                pnlRepeat.Visible = false;
                SetCheckBox(chbMonday, 1);
                SetCheckBox(chbTuesday, 2);
                SetCheckBox(chbWednesday, 3);
                SetCheckBox(chbThursday, 4);
                SetCheckBox(chbFriday, 5);
                SetCheckBox(chbSaturday, 6);
                SetCheckBox(chbSunday, 0);
            }
            else
            {
                pnlDays.Visible = false;
                pnlRepeat.Visible = true;
                SelectRepeatInterval();
                numericUpDown1.Value = (decimal)mClock.repCount;
            }
            UpdateLayOut();
        }

        /// <summary>
        /// A day whose global clock table differs from the clock's list is disabled and shown as
        /// indeterminate. Example: with the clock on list 1 and Saturday mapped to list 2, Saturday
        /// is greyed out.
        /// </summary>
        private void SetCheckBox(CheckBox chbDay, int dayofweek)
        {
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.getClockTable(dayofweek) != mClock.ClockList)
            {
                chbDay.Enabled = false;
                chbDay.CheckState = CheckState.Indeterminate;
            }
            else
            {
                chbDay.Enabled = true;
                chbDay.Checked = mClock.GetExecuteOnDay(dayofweek);
            }
        }

        void chbDay_CheckedChanged(object sender, System.EventArgs e)
        {
            CheckBox chb = (CheckBox)sender;
            mClock.SetExecuteOnDay((int)chb.Tag, chb.Checked);
        }

        /// <summary>
        /// Takes only the date from the picker and keeps the clock's hour and minute. It runs on
        /// Leave, and also directly from Init.
        /// </summary>
        private void dateTimePicker1_ValueChanged(object sender, System.EventArgs e)
        {
            mClock.Date = new System.DateTime(dateTimePicker1.Value.Year,
                                                dateTimePicker1.Value.Month,
                                                dateTimePicker1.Value.Day,
                                                mClock.Date.Hour,
                                                mClock.Date.Minute,
                                                0);
        }

        /// <summary>
        /// Takes only the hour and minute from the picker and keeps the clock's date. It runs on
        /// Leave of the time picker.
        /// </summary>
        private void dateTimePicker2_ValueChanged(object sender, System.EventArgs e)
        {
            mClock.Date = new System.DateTime(mClock.Date.Year,
                                                mClock.Date.Month,
                                                mClock.Date.Day,
                                                dateTimePicker2.Value.Hour,
                                                dateTimePicker2.Value.Minute,
                                                0);
        }

        private void cmbRepeat_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Stores the item's key, not its position, then updates the layout so the count
            // spinner is shown or hidden.
            mClock.repInterval = ((CmbObject)cmbRepeat.SelectedItem).Index;
            UpdateLayOut();
        }

        private void numericUpDown1_ValueChanged(object sender, System.EventArgs e)
        {
            // The spinner has no decimal places, so the cast to int loses nothing.
            mClock.repCount = (int)numericUpDown1.Value;
        }

        private void setAllowUserChanges()
        {
            // A thermostat clock always has user changes checked, and the box is locked.
            if (mClock.IsThermoStatClock(WorkspaceContext.Current.DoipTableManager.DoipTable))
            {
                chbAllowUserChanges.Checked = true;
                chbAllowUserChanges.Enabled = false;
            }
            else
            {
                chbAllowUserChanges.Checked = mClock.AllowUserChanges;
                chbAllowUserChanges.Enabled = true;
            }
        }
        #endregion

        #region functions
        private void UpdateLayOut()
        {
            // Lists 1 and 2 show only the time. Every other list shows the date and the repeat
            // choice. The count appears only when the interval key is not 0, which is the
            // once-only entry, and the label changes with it.
            switch (mClock.ClockList)
            {
                case 2:
                case 1:
                    dateTimePicker1.Visible = false;
                    numericUpDown1.Visible = false;
                    cmbRepeat.Visible = false;
                    lblRepeat.Visible = false;
                    lblReference.Text = rsmClock.GetString("TIME");
                    break;
                default:
                    dateTimePicker1.Visible = true;
                    cmbRepeat.Visible = true;
                    lblRepeat.Visible = true;
                    if (mClock.repInterval != 0)
                    {
                        numericUpDown1.Visible = true;
                        lblReference.Text = rsmClock.GetString("REF_DATE_TIME");
                    }
                    else
                    {
                        numericUpDown1.Visible = false;
                        lblReference.Text = rsmClock.GetString("DATE_TIME");
                    }
                    break;
            }
        }

        /* verify if mClock is correct, informs user otherwise */
        private bool CheckClock()
        {
            // A clock that is not a thermostat clock fails only when user changes are on and the
            // name is blank. Thermostat clocks are limited per weekday instead, as the loops below
            // check.
            bool isThermostatClock = mClock.IsThermoStatClock(WorkspaceContext.Current.DoipTableManager.DoipTable);
            if (!isThermostatClock)
            {
                if (mClock.AllowUserChanges)
                {
                    if (txbClockName.Text.Trim().Length == 0)
                    {
                        TTMessageBox.Show(rsmClock.GetString("msb_Text3"));
                        return false;
                    }
                }
                return true;
            }
            TTAdres adres = fncSelector1.GetTTFncSet().GetTTAdres();
            /* check if too many thermo clocks for this sensor/scenario at one time */
            int[] clockAmount = new int[7];
            // Counts, per weekday, the other clocks that have the same output address and the
            // table chosen in the combo box, use a preset action, and run on that day together
            // with mClock.
            foreach (TTClockLine CL in WorkspaceContext.Current.DoipTableManager.DoipTable.clocks.Values)
                if (CL != mOrgClock)
                    if (CL.mOutput.GetTTAdres().Equals(adres))
                        if (CL.ClockList == cmbClockTable.SelectedKey)
                            if (IsSensorPresetAction(CL.mOutput) == true)
                                for (int i = 0; i < 7; i++)
                                    if (CL.GetExecuteOnDay(i))
                                        if (mClock.GetExecuteOnDay(i))
                                            clockAmount[i]++;
            string[] daynames = TTScreenSaver.GetDayNames();
            string conflicting = "";
            for (int i = 0; i < 7; i++)
            {
                // Example: if eight matching clocks already run on Monday and mClock runs on
                // Monday too, Monday is added to the message and saving is refused.
                if (clockAmount[i] > 7) // > because we did not add our current clock to the list
                {
                    if (conflicting.Length > 0)
                        conflicting += ", ";
                    conflicting += daynames[i];
                }
            }

            if (conflicting.Length > 0)
            {
                TTMessageBox.Show(String.Format(rsmClock.GetString("msb_Text1"), conflicting));
                return false;
           }
            return true;
        }
        
        /// <summary>
        /// Returns true only for action codes 25, 26 and 93. CheckClock uses it to decide which
        /// clocks count towards the per-day limit.
        /// </summary>
        private bool IsSensorPresetAction (TTFncSet fs)
        {
            byte act = fs.Act;
            switch (act)
            {
                case 25:
                case 26:
                case 93:
                    return true;
                default:
                    return false;
            }
        }
        #endregion

        #region Layout
        private void chbAllowUserChanges_CheckedChanged(object sender, EventArgs e)
        {
            // Changes made during Init must not overwrite the stored flag or name.
            if (init)
                return;

            mClock.AllowUserChanges = chbAllowUserChanges.Checked;

            // Turning user changes on replaces the clock's name with the output's display string,
            // which discards a name typed earlier.
            if (mClock.AllowUserChanges == true)
                mClock.Name = WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(mClock.mOutput);

            EnableClockNameVisuals(mClock.AllowUserChanges);
        }

        /// <summary>
        /// For thermostat clocks, both name controls are disabled and the box is cleared, whatever
        /// enable says. Otherwise the enabled state follows the checkbox, while enable decides
        /// whether the box is cleared or filled from mClock.Name.
        /// </summary>
        private void EnableClockNameVisuals(bool enable)
        {
            if (mClock.IsThermoStatClock(WorkspaceContext.Current.DoipTableManager.DoipTable))
            {
                lblClockName.Enabled = false;
                txbClockName.Enabled = false;
                enable = false;
            }
            else
            {
                lblClockName.Enabled = chbAllowUserChanges.Checked;
                txbClockName.Enabled = chbAllowUserChanges.Checked;
            }

            if (!enable)
                txbClockName.Text = "";
            else
                txbClockName.Text = mClock.Name;
        }

        /// <summary>
        /// Can be called after construction to stop the user choosing a different output.
        /// </summary>
        public void DisableFunctionSelection()
        {
            fncSelector1.SetFunctionEnabled(false);
        }
        #endregion
    }
}
