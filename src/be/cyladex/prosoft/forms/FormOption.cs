/*
 * Shows a tabbed options dialog for project-wide settings: owner and installer details, password
 * protection, language, timing values, heating and cooling modes with temperature and hysteresis
 * values, a colour list, a daylight colour-temperature curve, time zone and workdays, mail server,
 * card mail recipients and view sorting. The constructor prepares the clones and the curve, then
 * calls one Set method per tab. The selections those methods make fire the control handlers, which
 * write the same values back, so the clone and the controls start in step. After loading, most
 * handlers write each change into the clone as it happens. The flags mInit, EventStarted and
 * skipEmailMessage mute handlers while the form loads and while the code changes a control itself.
 * btnOK_Click copies the values kept only in controls, checks clock lines against changed
 * workdays, and then hands the clones to the project.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NBTTABLE;
using be.cyladex.communication;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.users;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.usercontrols;
using be.cyladex.resources.Resources;
using Control = System.Windows.Forms.Control;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Options dialog. It edits clones of the project's global variables and user table, and these
    /// replace the project copies only in btnOK_Click, so Cancel drops them. Some changes take
    /// effect at once and Cancel does not undo them: sort order and time zone written to ClsGlb, TV
    /// and radio lists imported into the project, and password changes sent through FrmMain.
    /// </summary>
    public class FormOption : Form
    {
        /// <summary>
        /// Owning main form. It supplies the active central, the resource strings for the restart
        /// notice and file filters, the password requests, and the call that marks the project
        /// unsaved after OK.
        /// </summary>
        public FormMain FrmMain;
        /// <summary>
        /// Taken from FrmMain.Glb in the constructor and assigned back to it in btnOK_Click. The
        /// settings this form writes are reached through static ClsGlb members, not through this
        /// reference.
        /// </summary>
        private ClsGlb clsGlb;
        /// <summary>
        /// Clone that the handlers write into. Changes made to the project's own GlbVar while the
        /// dialog is open are overwritten when btnOK_Click assigns this object in its place.
        /// </summary>
        private TTGlobalVar glbVar;
        /// <summary>
        /// Clone of the user table. The card management radio buttons are bound to it, and
        /// btnOK_Click sets its recipient text before assigning it to the project.
        /// </summary>
        private UserTable mUsers;
        /// <summary>
        /// Strings of the option form: restart notice, clock recalculation message and the MIN_ON
        /// and MAX_OFF parts of the cycle labels. GetString returns null for a missing key.
        /// </summary>
        public System.Resources.ResourceManager RsmOpt;
        /// <summary>
        /// Strings of the main form. Here it only supplies the text of the subscription hint.
        /// </summary>
        public System.Resources.ResourceManager RmsMain;

        /// <summary>
        /// Curve edited on the daylight tab. It is always a clone, either of the project's first
        /// curve or of a newly created one.
        /// </summary>
        private TTDaylightSinusCurveFunction referenceCurve;
        private TabControl tabControl;
        private TabPage tabSystems;
        private TabPage tabOption;
        private TabPage tabSensor;
        private TabPage tabSettings;
        private GroupBox grbUser1;
        private Label lblName1;
        private Label lblAddress1;
        private TextBox txbName1;
        private TextBox txbAddress1;
        private GroupBox grbUser2;
        private TextBox txbAddress2;
        private TextBox txbName2;
        private Label lblAddress2;
        private Label lblName2;
        private GroupBox grbLanguage;
        private ComboBox cmbLanguage;
        private GroupBox grbSpecials;
        private Label lblDirectLong;
        private Label lblBusLong;
        private Label lblRelDelay;
        private DomainUpDown dudDirectLong;
        private DomainUpDown dudBusLong;
        private DomainUpDown dudRelDelay;
        private GroupBox grbService;
        private Label lblAutoStart;
        private Label lblNoActAlarm;
        private Label lblNoActionTimer;
        private IntervalPicker intervalPicker1;
        private FncSelector fncSelector2;
        private FncSelector fncSelector1;
        private GroupBox grbWorkdays;
        private CheckBox chbSunday;
        private CheckBox chbSaturday;
        private CheckBox chbFriday;
        private CheckBox chbThursday;
        private CheckBox chbWednesday;
        private CheckBox chbTuesday;
        private CheckBox chbMonday;
        private GroupBox grbOthers;
        private Label lblHyslight;
        private Label lblHysHum;
        private GroupBox grbTemperature;
        private Label lblFrost;
        private Label lblDelta;
        private Label lblTemp;
        private Label lblCooling;
        private Label lblHeating;
        private DomainUpDown dudHysLight;
        private DomainUpDown dudHysHum;
        private DomainUpDown dudFrost;
        private DomainUpDown dudDelta;
        private DomainUpDown dudTemp;
        private ComboBox cmbCooling;
        private ComboBox cmbHeating;
        private Label lblCoolCyclus;
        private Label lblHeatCyclus;
        private Button btnTVSettings;
        private GroupBox grbSorting;
        private RadioButton rdbSortByIcon;
        private RadioButton rdbSortByRoom;
        private RadioButton rdbNoSorting;
        /// <summary>
        /// Raised by every language selection change. When it is still set at OK, the restart
        /// notice is shown.
        /// </summary>
        private bool mRestart = false;
        /// <summary>
        /// True from construction until the end of the constructor, and raised again briefly
        /// whenever the code resets a password checkbox itself. While it is true, the password
        /// handlers send nothing through FrmMain.
        /// </summary>
        private bool mInit = true;
        /// <summary>
        /// Raised only inside SetTabSensor around the auto mode checkbox.
        /// chbAutoModus_CheckedChanged and the SMTP server and port handlers do nothing while it is
        /// set.
        /// </summary>
        private bool EventStarted = false;
        /// <summary>
        /// Set only in the constructor, so the information message appears only when the user ticks
        /// secure mail.
        /// </summary>
        private bool skipEmailMessage = false;
        private CheckBox chbAutoModus;
        private Button btnImportTV;
        private TabPage tabRGB;
        private System.ComponentModel.IContainer components = null;
        private ListBox lsbColors;
        private Button btnRemove;
        private Button btnEdit;
        private Button btnAdd;
        private Button btnDown;
        private Button btnUp;
        private TabPage tabDateTime;
        private GroupBox grbTime;
        private ComboBox cmbTimeZone;
        private Label lblTimeZone;
        private RadioButton rdbPcTime;
        private RadioButton rdbNetTime;
        private CheckBox chbBlinkOnError;
        private TabPage tabMail;
        private TextBox txbSMTPPort;
        private Label lpbSMTPPort;
        private TextBox txbSMTPServer;
        private Label lblSMTPserver;
        private TextBox txbSenderAdres;
        private Label lblSenderAdres;
        private TextBox txbSenderName;
        private Label lblSenderName;
        private RadioButton rdbSortAlphabetical;
        private CheckBox chbEnableLogging;
        private CheckBox chbPasswordProtect;
        private GroupBox grbSecurity;
        private CheckBox chbEnableHardwarePwdReset;
        private Button btnChangePassword;
        private GroupBox grbEnery;
        private Button btnEnergyManagement;
        private Button btnCharts;
        private CheckBox chbAutoZoneON;
        private ToolTip toolTip1;
        private TabPage tabCardSoft;
        private InfoTextBox txbRecipients;
        private Label lblRecipients;
        private OKCancelPanel okCancelPanel1;
        private GroupBox groupBox1;
        private GroupBox grbManageCardsoft;
        private RadioButton rdbManageByUsersAndGroups;
        private RadioButton rdbManageByUsers;
        private RadioButton rdbManageByGroups;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel2;
        private Panel panel1;
        private Panel panel3;
        private CheckBox chkSecureMail;
        private FlowLayoutPanel pnlSubscriptionInfo;
        private Label lblSubscriptionInfo;
        private LinkLabel linkLabel1;
        private TabPage tbDayLight;
        private TableLayoutPanel tblMainLightColorSettings;
        private ConfigureCTCCurveControl configureCTCcontrol;
        private GroupBox grbHumanCentricLighting;

        public FormOption(FormMain parent)
        {
            // The main form must be set first, because clsGlb and the active central used for a
            // new curve are read through it.
            FrmMain = parent;
            clsGlb = FrmMain.Glb;
            // Read once through WorkspaceContext.Current, the same context btnOK_Click writes back
            // to.
            glbVar = WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.Clone();
            // Recipients and the management mode are edited on this clone and assigned back in
            // btnOK_Click.
            mUsers = (UserTable)WorkspaceContext.Current.DoipTableManager.DoipTable.users.Clone();
            // Both managers read from the assembly that holds ProsoftNames, so they find the
            // resource files of that assembly.
            RsmOpt = new System.Resources.ResourceManager("be.cyladex.resources.Resources.OptionForm", typeof(ProsoftNames).Assembly);
            RmsMain = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(ProsoftNames).Assembly);
            // InitializeComponent builds the controls and attaches the designer's handlers, so
            // every control touched below already exists. The curve control is not part of it and
            // is created afterwards in code.
            InitializeComponent();

            // Keeps chkSecureMail_CheckedChanged from showing its message box when a stored
            // secure-mail setup is ticked further down.
            skipEmailMessage = true;

            this.configureCTCcontrol = new be.cyladex.prosoft.usercontrols.ConfigureCTCCurveControl();
            this.configureCTCcontrol.Dock = System.Windows.Forms.DockStyle.Fill;
            this.configureCTCcontrol.Margin = new System.Windows.Forms.Padding(3);

            // The first daylight curve of the project is the one edited. When the project has
            // none, a new curve is made for the active central. Either way a clone is edited, and
            // it is added to the project only on OK.
            referenceCurve = WorkspaceContext.Current.DoipTableManager.DoipTable.daylightCurves.Select(x => x.Value).FirstOrDefault();
            // A new curve is made for the number of the main form's active central.
            if(referenceCurve == null)
                referenceCurve = (TTDaylightSinusCurveFunction)WorkspaceContext.Current.DoipTableManager.CreateDayLightCurveFunction(parent.ActiveCentrale.Nr).Clone();
            else
                referenceCurve = (TTDaylightSinusCurveFunction)referenceCurve.Clone();

            // One view model per displayed row of the curve, handed to the curve control below.
            List<CurveConfigurationItemViewModel> items = new List<CurveConfigurationItemViewModel>();

            // Filler items are not shown. Each remaining item gives one row from its start point.
            // StartTime is in minutes, so 450 becomes 07:30.
            var configurationItems = referenceCurve.ConfigurationItems.Where(x => !x.IsFiller).ToList();
            foreach (var item in configurationItems)
            items.Add(new CurveConfigurationItemViewModel
            {
                Kelvin = item.StartKelvin,
                StartTime = new TimeSpan(0, item.StartTime, 0),
                IsMaxiumKelvin = item.IsStartKelvinCoupledToMaximumKelvin,
                IsMinimumKelvin = item.IsStartKelvinCoupledToMiniumKelvin
            });

            // The last item's stop point is added as the closing row, so n items give n + 1 rows.
            // Last() throws InvalidOperationException when every item is a filler.
            var lastConfiguration = configurationItems.Last();
            items.Add(new CurveConfigurationItemViewModel
            {
                Kelvin = lastConfiguration.StopKelvin,
                StartTime = new TimeSpan(0, lastConfiguration.StopTime, 0),
                IsMaxiumKelvin = lastConfiguration.IsStopKelvinCoupledToMaximumKelvin,
                IsMinimumKelvin = lastConfiguration.IsStopKelvinCoupledToMiniumKelvin
            });

            // btnOK_Click reads these rows back through GetConfigurationItems.
            configureCTCcontrol.ConfigurationItemViewModels = items;

            // The group box sits in the daylight tab's layout table, and with Dock Fill the curve
            // control takes up all of it.
            grbHumanCentricLighting.Controls.Add(configureCTCcontrol);

            // The panel stays hidden until chkSecureMail_CheckedChanged finds no SMTP subscription
            // for the loaded installation.
            this.lblSubscriptionInfo.Text = RmsMain.GetString("msbText97");
            pnlSubscriptionInfo.Visible = false;
            // Enter presses OK and Escape presses Cancel, except in address boxes, where
            // AcceptsReturn lets Enter add a line.
            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
            // The OK and Cancel buttons belong to the panel user control, and InitializeComponent
            // attaches no handlers to them. They are attached here.
            okCancelPanel1.OKButton.Click += new EventHandler(btnOK_Click);
            okCancelPanel1.CancelButton.Click += new EventHandler(btnCancel_Click);
            // dudDirectLong and dudRelDelay are ReadOnly in the designer, and dudBusLong may be
            // disabled by SetTabOption. Their background is set to the window colour here.
            dudBusLong.BackColor = SystemColors.Window;
            dudDirectLong.BackColor = SystemColors.Window;
            dudRelDelay.BackColor = SystemColors.Window; 
            // Made visible here; its checked state is set in SetTabSensor.
            chbAutoModus.Visible = true;
    
            // Each Set call fills one tab from the clones. Selection changes made inside them run
            // the handlers, which write the same values back into the clone.
            SetTabSystems();
            SetTabOption();
            SetTabSensor();
            // Bound to the clone, so the value is kept only if OK is pressed.
            chbAutoZoneON.DataBindings.Add("Checked", glbVar, "AutoTempZoneON");
            SetTabRGB();
            SetTabSettings();
            SetTabTime();
            SetTabMail();
            SetTabCardsoft();
            // Loading the language selection fires cmbLanguage_SelectedIndexChanged, which raises
            // mRestart. It is reset here so that only a change made by the user asks for a
            // restart.
            mRestart = false;
            // mInit stays true through all the Set calls, so the password checkboxes can be loaded
            // without sending any change through FrmMain. It is cleared only here, at the end.
            mInit = false;

            // Ticking runs chkSecureMail_CheckedChanged. Through their TextChanged handlers it
            // clears sender name and sender address in the clone and sets the port to 25.
            if (glbVar.SmtpServer == "securecloud.example")
                chkSecureMail.Checked = true;

            // From here on, ticking secure mail by hand shows the information message.
            skipEmailMessage = false;
        }

        private void SetTabSystems()
        {

            // Trimmed only for display. txbName1_Leave writes the box text back untrimmed.
            txbName1.Text = glbVar.nameKl.Trim();
            // Two stored lines become one multiline text joined by CR LF, and txbAddress1_Leave
            // splits it again through Lines.
            txbAddress1.Text = glbVar.adres1Kl.Trim() + "\r\n" + glbVar.adres2Kl.Trim();
            // Lets Enter add a line in this box instead of pressing the form's AcceptButton.
            txbAddress1.AcceptsReturn = true;
            txbName2.Text = glbVar.nameIns.Trim();
            txbAddress2.Text = glbVar.adres1Ins.Trim() + "\r\n" + glbVar.adres2Ins.Trim();
            txbAddress2.AcceptsReturn = true;

            // Password settings can be changed only when FrmMain's connector reports all connected
            // and the workspace is in local mode. Otherwise the whole security group is disabled.
            grbSecurity.Enabled = (FrmMain.mConnector.AllConnected() && (WorkspaceContext.Current.ConnectionMode == ConnectionMode.Local));

            // mInit is still true, so these assignments send nothing through FrmMain.
            // chbPasswordProtect_CheckedChanged still updates the dependent controls.
            chbPasswordProtect.Checked = glbVar.mPwdProtect;
            chbEnableHardwarePwdReset.Checked = glbVar.mEnablePwdReset;
            // Called again because the checkbox handler does not run when the stored value equals
            // the designer value. Protection is unticked by default.
            CheckEnablePwdProtectControls();
        }

        private void CheckEnablePwdProtectControls()
        {
            // Hardware reset and password change are usable only while protection is ticked.
            chbEnableHardwarePwdReset.Enabled = chbPasswordProtect.Checked;
            btnChangePassword.Enabled = chbPasswordProtect.Checked;
        }

        private void SetTabOption()
        {
            // The items are added in this fixed order, and ClsGlb.Language holds the item text. A
            // renamed entry no longer matches a stored name, which then falls back to the first
            // entry.
            cmbLanguage.Items.Add("Windows default");
            cmbLanguage.Items.Add("Chinese");
            cmbLanguage.Items.Add("Deutsch");
            cmbLanguage.Items.Add("English");
            cmbLanguage.Items.Add("Español");
            cmbLanguage.Items.Add("Français");
            cmbLanguage.Items.Add("Greek");
            cmbLanguage.Items.Add("Hebrew");
            cmbLanguage.Items.Add("Hungarian");
            cmbLanguage.Items.Add("Italiano");
            cmbLanguage.Items.Add("Latvian");
            cmbLanguage.Items.Add("Nederlands");
            cmbLanguage.Items.Add("Polish");
            cmbLanguage.Items.Add("Português");
            cmbLanguage.Items.Add("Russian");
            cmbLanguage.Items.Add("Slovenian");
            cmbLanguage.Items.Add("Turkish");

            try
            {
                // A stored language name that is not in the list leaves SelectedItem null, and the
                // first entry is used instead.
                cmbLanguage.SelectedItem = ClsGlb.Language;
                // Selecting fires cmbLanguage_SelectedIndexChanged, whose restart flag the
                // constructor clears again.
                if (cmbLanguage.SelectedItem == null) cmbLanguage.SelectedIndex = 0;
            }
            catch(Exception)
            { cmbLanguage.SelectedIndex = 0; }
            
            
            // Items run from 500 ms down to 24 ms in 2 ms steps. The stored index is half the
            // milliseconds, so 500 ms is 250 and 24 ms is 12. A stored outpWait outside 12..250
            // leaves nothing selected.
            for (int i = 500; i >= 24; i -= 2)
            {
                dudRelDelay.Items.Add(new CmbObject(i/2, (i.ToString() + " mSec")));
            }

            // Linear search for the item whose Index equals the stored outpWait. Example: a stored
            // 100 matches the 200 mSec item.
            for (int i = 0; i < dudRelDelay.Items.Count; i++)
            {
                if (((CmbObject)dudRelDelay.Items[i]).Index == glbVar.outpWait)
                {
                    // Fires dudRelDelay_SelectedItemChanged, which writes the same Index back into
                    // the clone.
                    dudRelDelay.SelectedIndex = i;
                    break;
                }
            }

            // Only the first central's type decides which long-press control is used. For types 3
            // and 6 the direct long press is edited, and the bus control is disabled and only
            // mirrors it.
            if ((WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[0].Type == 3) || (WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[0].Type == 6))
            {
                // Shows the direct control, which is otherwise hidden. The bus control stays
                // visible but disabled.
                lblDirectLong.Visible = true;
                dudDirectLong.Visible = true;
                dudBusLong.Enabled = false;
                dudBusLong.BackColor = SystemColors.Window; 

                // Half-second steps are exact in float, so the loop gives nine items. The index is
                // twice the seconds: 1 s is 2 and 5 s is 10.
                for (float i = 1F; i <= 5F; i += 0.5F)
                {
                    dudDirectLong.Items.Add(new CmbObject((int)(i * 2), i.ToString() + " Sec"));    
                }

                // Same search for dlaLong. A stored value outside 2 to 10 leaves nothing selected
                // and the clone unchanged.
                for (int i = 0; i < dudDirectLong.Items.Count; i++)
                {
                    if (((CmbObject)dudDirectLong.Items[i]).Index == glbVar.dlaLong)
                    {
                        // Fires dudDirectLong_SelectedItemChanged, which also sets the text of the
                        // disabled bus control.
                        dudDirectLong.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                // Other central types hide the direct control and let the user edit the bus
                // control.
                lblDirectLong.Visible = false;
                dudDirectLong.Visible = false;
                dudBusLong.Enabled = true;

                // Here the index counts 0.4 s units: 3 is 1.2 s and 6 is 2.4 s. Any stored dlaLong
                // other than 6 shows 1.2 s.
                dudBusLong.Items.Add(new CmbObject(3, "1.2 Sec"));
                dudBusLong.Items.Add(new CmbObject(6, "2.4 Sec"));

                // Setting SelectedIndex fires dudBusLong_SelectedItemChanged, which writes 3 or 6
                // into the clone. A stored 10 therefore becomes 3 on load, not only on screen.
                if (glbVar.dlaLong == 6) dudBusLong.SelectedIndex = 1;
                else dudBusLong.SelectedIndex = 0;
            }

            // The designer already sets the same layout, so this assignment changes nothing.
            fncSelector1.LayOut = "Service";
            this.fncSelector1.setParentFnc(53);
            // Both selectors get the same parent function 53 and the project's live table, not a
            // clone. Functions made through their New buttons land in the project at once.
            fncSelector1.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
            fncSelector2.setParentFnc(53);
            fncSelector2.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);

            // Loads the stored function sets; -1 is passed as the second argument for both.
            fncSelector1.setFncSet(glbVar.outpStart, -1);
            fncSelector2.setFncSet(glbVar.service.mAlarm, -1);

            // The handlers are attached after the initial values are set, so a Changed raised
            // while loading does not reach glbVar.
            this.fncSelector1.Changed += new FncSelectorHandler(this.fncSelector1_Changed);
            this.fncSelector2.Changed += new FncSelectorHandler(this.fncSelector2_Changed);

            // One shared handler reloads both selectors when either reports a changed table.
            this.fncSelector1.TableChanged += new FncSelectorHandler(fncSelector_TableChanged);
            this.fncSelector2.TableChanged += new FncSelectorHandler(fncSelector_TableChanged);

            // New and Edit on both selectors go to the same pair of handlers, which receive the
            // selector as sender.
            this.fncSelector1.New_Button_Clicked += new FncSelectorHandler(fncSelector_New_Button_Clicked);
            this.fncSelector1.Edit_Button_Clicked += new FncSelectorHandler(fncSelector_Edit_Button_Clicked);

            this.fncSelector2.New_Button_Clicked += new FncSelectorHandler(fncSelector_New_Button_Clicked);
            this.fncSelector2.Edit_Button_Clicked += new FncSelectorHandler(fncSelector_Edit_Button_Clicked);

            // The interval is read back only in btnOK_Click.
            intervalPicker1.SetInterval(glbVar.service.mNoactiondla);
            // Both assignments fire their CheckedChanged handlers when the value differs from the
            // designer default, and the handlers copy the same value into the clone.
            chbBlinkOnError.Checked = glbVar.BlinkOnError;
            chbEnableLogging.Checked = glbVar.EnableLogging;
        }

        

        /// <summary>
        /// Both lists are sorted by Order, and the cycle formulas use the list position, so the
        /// sort decides which formula applies. Selecting the stored type fires the
        /// SelectedIndexChanged handlers, which write the type into the clone and refresh the cycle
        /// labels.
        /// </summary>
        private void FillCoolHeatControlMode()
        {
            //Riscaldamento

            cmbHeating.Items.Clear();
            // Clearing both lists lets a second call from chbAutoModus_CheckedChanged, through
            // SetTabSensor, rebuild them instead of appending duplicates.
            cmbCooling.Items.Clear();

            // Each item keeps the type object itself. cmbHeating_SelectedIndexChanged copies that
            // object into the clone, and its Id is used for the match below.
            foreach (var heating in WorkspaceContext.Current.DoipTableManager.HeatingSystemTypeService.GetHeatingSystemTypes().OrderBy(x => x.Order))
            {
                {
                    // Each item is built from the type's Value, Alias and object and the
                    // translation resource service.
                    cmbHeating.Items.Add(new ResourceCmbObjectT<HeatingSystemType>(heating.Value, heating.Alias, heating, WorkspaceContext.Current.TranslationResourceService));
                }
            }

            // Matched by Id against the project's own setting. No match leaves nothing selected,
            // and the clone keeps its value.
            var heatingObject = cmbHeating.Items.OfType<ResourceCmbObjectT<HeatingSystemType>>().FirstOrDefault(x => x.DataObject.Id == WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.verwarming.Id);
            cmbHeating.SelectedItem = heatingObject;

            //Koeling

            foreach (var cooling in WorkspaceContext.Current.DoipTableManager.CoolingSystemTypeService.GetCoolingSystemTypes().OrderBy(x => x.Order))
            {
                    // Added in ascending Order as well, so RecalCoolPWM's positions follow the
                    // same sort.
                    cmbCooling.Items.Add(new ResourceCmbObjectT<CoolingSystemType>(cooling.Value, cooling.Alias, cooling, WorkspaceContext.Current.TranslationResourceService));
            }
            // Same Id match against the project's cooling setting, not the clone's.
            var coolingObject = cmbCooling.Items.OfType<ResourceCmbObjectT<CoolingSystemType>>().FirstOrDefault(x => x.DataObject.Id == WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.koeling.Id);          
            cmbCooling.SelectedItem = coolingObject;
        }

        private void SetTabSensor()
        {

            // The lists come first. Their selection handlers compute the cycle labels from the
            // clone's analog delta, which already holds its value before dudTemp is filled.
            FillCoolHeatControlMode();

            //Temperatuur- en vochtigheidstype
            dudTemp.Items.Clear();

            // 37 half steps from 20 down to 2. Values are compared with ==, and half steps are
            // exact in float, so a stored value off this grid leaves nothing selected.
            for (float i = 20F; i >= 2F; i -= 0.5F)
            {
                dudTemp.Items.Add(new DudObject(i, 1, true));
            }

            // Selecting fires dudTemp_SelectedItemChanged, which writes the value back and
            // refreshes both cycle labels.
            for (int i = 0; i < dudTemp.Items.Count; i++)
            {
                if (((DudObject)dudTemp.Items[i]).GetFloatIndex() == glbVar.getAnalogDeltaVal())
                {
                    dudTemp.SelectedIndex = i;
                    break;
                }
            }

            // 17 items from 10 down to 2 in half steps. There is no 0 item, which is why the off
            // state below is shown through Text.
            dudDelta.Items.Clear();
            for (float i = 10F; i >= 2F; i -= 0.5F)
            {
                dudDelta.Items.Add(new DudObject(i, 1, true));
            }

            // A delta of 0 means auto mode is off. EventStarted stops chbAutoModus_CheckedChanged
            // from calling SetTabSensor again while the box is set here.
            if (glbVar.getDeltaTempVal() == 0)
            {
                EventStarted = true;
                chbAutoModus.Checked = false;
                // The list holds no 0 item, so only the text shows the 0.
                dudDelta.Text = (new DudObject(0f, 1, true).ToString());
                // Disabled while auto mode is off, so the 0 shown in the text cannot be stepped.
                dudDelta.Enabled = false;
                EventStarted = false;
            }
            else
            {
                // Checked changes only when it differs, and EventStarted keeps
                // chbAutoModus_CheckedChanged from doing anything either way.
                EventStarted = true;
                chbAutoModus.Checked = true;
                for (int i = 0; i < dudDelta.Items.Count; i++)
                {
                    if (((DudObject)dudDelta.Items[i]).GetFloatIndex() == glbVar.getDeltaTempVal())
                    {
                        // Fires dudDelta_SelectedItemChanged, which writes the same delta back
                        // into the clone.
                        dudDelta.SelectedIndex = i;
                        break;
                    }
                }
                EventStarted = false;
            }

            // Every input interface is checked. The loop does not stop at the first TD interface
            // and repeats the same three assignments for each one it finds.
            for (int i = 0; i < WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Count; i++)
            {
                // TP3korr: TD (shutter) is zelf autotemp, mag dus niet ingesteld worden
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values[i].Kind == global::be.cyladex.nbtbase.constants.Interfaces.TD)
                {
                    // With auto mode disabled the user cannot toggle it, so
                    // chbAutoModus_CheckedChanged does not run while a TD interface exists.
                    chbAutoModus.Enabled = false;
                    dudDelta.Enabled = false;
                    dudDelta.BackColor = SystemColors.Window;
                }
            }

            // 41 items from 20 down to 0, so a frost value of 0 can be selected, unlike the delta.
            dudFrost.Items.Clear();
            for (float i = 20F; i >= 0F; i -= 0.5F)
            {
                dudFrost.Items.Add(new DudObject(i, 1, true));
            }

            // Selecting fires dudFrost_SelectedItemChanged, which writes the value back.
            for (int i = 0; i < dudFrost.Items.Count; i++)
            {
                if (((DudObject)dudFrost.Items[i]).GetFloatIndex() == glbVar.getVriesTempVal())
                {
                    dudFrost.SelectedIndex = i;
                    break;
                }
            }

            dudHysLight.Items.Clear();
            dudHysHum.Items.Clear();

            // Both hysteresis lists run from 25 down to 1.
            for (int i = 25; i > 0; i--)
            {
                // Light items are CmbObjects with an int Index, and humidity items are DudObjects
                // with a float value. This is why their Leave handlers pass different flags to
                // RecalDud.
                dudHysLight.Items.Add(new CmbObject(i, i.ToString()));
                dudHysHum.Items.Add(new DudObject(i, 2, true));
            }

            for (int i = 0; i < dudHysLight.Items.Count; i++)
            {
                // A stored hysLux outside 1 to 25 leaves nothing selected and the clone unchanged.
                if (((CmbObject)dudHysLight.Items[i]).Index == glbVar.hysLux)
                {
                    dudHysLight.SelectedIndex = i;
                    break;
                }
            }

            // Same search for humidity. hysHum values outside 1 to 25 are left as they are.
            for (int i = 0; i < dudHysHum.Items.Count; i++)
            {
                // Humidity items hold a float index; it is cut to int to compare with hysHum.
                if ((int)((DudObject)dudHysHum.Items[i]).GetFloatIndex() == glbVar.hysHum)
                {
                    dudHysHum.SelectedIndex = i;
                    break;
                }
            }

        
        }

        /// <summary>
        /// Owner drawing must be set before FillColors so the entries draw as colour bars.
        /// </summary>
        private void SetTabRGB()
        {
            lsbColors.DrawMode = DrawMode.OwnerDrawFixed;
            // ItemHeight takes effect because the mode is OwnerDrawFixed. The label offset and bar
            // height in lsbColors_DrawItem come from this 20 px row.
            lsbColors.ItemHeight = 20;
            lsbColors.DrawItem += new DrawItemEventHandler(this.lsbColors_DrawItem);
            FillColors();
        }

        private void lsbColors_DrawItem(object sender, DrawItemEventArgs e)
        {
            // DrawItem can arrive with index -1, for example for an empty list. There is no colour
            // to draw then.
            if (e.Index < 0) return;
            // Items are boxed Color values added by FillColors, so the cast unboxes them.
            Color rgbColor = (Color)lsbColors.Items[e.Index];
            // Entries are labelled 1 to 9, and the tenth is labelled 0. btnAdd stops at ten
            // entries.
            int index = e.Index + 1;
            if (index == 10) index = 0;

            // Uses the list's SelectedIndex, not the draw state. lsbColors_SelectedIndexChanged
            // repaints the whole list so the highlight follows.
            if (lsbColors.SelectedIndex == e.Index)
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            else
            {
                e.Graphics.FillRectangle(Brushes.White, e.Bounds);
            }

            // The Y offset aligns the label to the bottom of the 20 px row.
            e.Graphics.DrawString(index.ToString() ?? "", lsbColors.Font, Brushes.Black, new PointF(e.Bounds.Left + 3, e.Bounds.Top + (e.Bounds.Height - lsbColors.Font.Height)));


            // The colour bar starts 20 px in, after the label, and leaves 10 px free at the right.
            Rectangle colorSquare = new Rectangle(e.Bounds.Left + 20, e.Bounds.Top, e.Bounds.Width - 30, e.Bounds.Height);
            e.Graphics.FillRectangle(new SolidBrush(rgbColor), colorSquare);
            e.Graphics.DrawRectangle(Pens.Black, colorSquare);
        }

        private void FillColors()
        {
            FillColors(0);
        }

        /// <summary>
        /// Rebuilds the list from the clone's colours and selects index, or the first entry when
        /// index is past the end. Selecting fires lsbColors_SelectedIndexChanged, which sets the
        /// edit buttons. An empty list raises no such event, so the buttons are disabled here.
        /// </summary>
        private void FillColors(int index)
        {
            lsbColors.Items.Clear();
            foreach (Color color in glbVar.mColors)
            {
                lsbColors.Items.Add(color);
            }

            // Example: with 9 colours Add stays enabled; after an add, FillColors sees 10 and
            // disables it.
            if (lsbColors.Items.Count < 10) btnAdd.Enabled = true;
            else btnAdd.Enabled = false;

            if (lsbColors.Items.Count == 0)
            {
                btnRemove.Enabled = false;
                btnEdit.Enabled = false;
                btnUp.Enabled = false;
                btnDown.Enabled = false;
            }

            // Example: FillColors(5) with three colours selects entry 0, and FillColors(2) with
            // three colours selects the last one.
            if (lsbColors.Items.Count > index) lsbColors.SelectedIndex = index;
            else if (lsbColors.Items.Count > 0) lsbColors.SelectedIndex = 0;
        }

        /// <summary>
        /// Sort codes 1, 2 and 3 match the radio buttons' Tag values; any other code shows no
        /// sorting. Without Servus the whole tab is removed.
        /// </summary>
        private void SetTabSettings()
        {
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.HasServus())
            {
                // Checking a button fires Sorting_CheckedChanged, which writes the same code back
                // to ClsGlb.sortorder. rdbNoSorting, checked in the designer, is unchecked at the
                // same time, and its handler writes nothing then.
                if (ClsGlb.sortorder == 1)
                    rdbSortByRoom.Checked = true;
                else if (ClsGlb.sortorder == 2)
                    rdbSortByIcon.Checked = true;
                else if (ClsGlb.sortorder == 3)
                    rdbSortAlphabetical.Checked = true;
                else
                    rdbNoSorting.Checked = true;
            }
            else
                tabControl.TabPages.Remove(tabSettings);
        }

        private void SetTabTime()
        {
            // Zone names are "Folder/File", built from one level of subfolders under zoneinfo in
            // the program folder. Files placed directly in zoneinfo are not listed. A missing
            // zoneinfo folder makes GetDirectories throw DirectoryNotFoundException.
            string[] alleFolderNamen = System.IO.Directory.GetDirectories(Application.StartupPath + "\\zoneinfo");
            // Folders and files are taken in the order the file system returns them, and the combo
            // box is not sorted.
            for (int j = 0; j < alleFolderNamen.Length; j++)
            {
                System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(alleFolderNamen[j]);
                var files = System.IO.Directory.GetFiles(folder.FullName);
                for (int k = 0; k < files.Length; k++)
                {

                    // Example: a file Paris in the folder Europe gives the entry Europe/Paris.
                    cmbTimeZone.Items.Add(folder.Name + "/" + System.IO.Path.GetFileName(files[k]));
                }
            }

            for (int i = 0; i < cmbTimeZone.Items.Count; i++)
            {
                // Compared with the project's setting, not the clone's. Selecting fires
                // cmbTimeZone_SelectedIndexChanged, which also writes the static ClsGlb.timezone.
                if (cmbTimeZone.Items[i].ToString().Equals(WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.getTimeZone()))
                {
                    cmbTimeZone.SelectedIndex = i;
                    break;
                }
            }

            // -1 means no entry equals the project's zone name exactly, the comparison being
            // case-sensitive.
            if (cmbTimeZone.SelectedIndex == -1)
            {
                // With no match, the clone falls back to Europe/Brussels.
                glbVar.setTimeZone("Europe/Brussels");
                // When Europe/Brussels is not in the list either, nothing is selected, and the
                // clone still keeps that name.
                for (int i = 0; i < cmbTimeZone.Items.Count; i++)
                {
                    if (cmbTimeZone.Items[i].ToString().Equals(glbVar.getTimeZone()))
                    {
                        cmbTimeZone.SelectedIndex = i;
                        break;
                    }
                }

            }
            // The drop-down shows about twenty entries before it scrolls.
            cmbTimeZone.DropDownHeight = (cmbTimeZone.ItemHeight * 20);

            // Only rdbPcTime has a handler. It also fires when rdbNetTime is checked, because the
            // pair toggles together.
            if (glbVar.PcTime)
            {
                rdbPcTime.Checked = true;
            }
            else
                rdbNetTime.Checked = true;

            // workdays index 0 is Monday through 6 for Sunday, matching the checkbox Tags. 0 means
            // not a workday, and any other value means a workday. Ticking a box fires
            // chbWorkday_CheckedChanged, which stores 1, so any non-zero value is written back as
            // 1.
            if (glbVar.workdays[0] == 0)
                chbMonday.Checked = false;
            else
                chbMonday.Checked = true;

            if (glbVar.workdays[1] == 0)
                chbTuesday.Checked = false;
            else
                chbTuesday.Checked = true;

            if (glbVar.workdays[2] == 0)
                chbWednesday.Checked = false;
            else
                chbWednesday.Checked = true;

            if (glbVar.workdays[3] == 0)
                chbThursday.Checked = false;
            else
                chbThursday.Checked = true;

            if (glbVar.workdays[4] == 0)
                chbFriday.Checked = false;
            else
                chbFriday.Checked = true;

            if (glbVar.workdays[5] == 0)
                chbSaturday.Checked = false;
            else
                chbSaturday.Checked = true;

            if (glbVar.workdays[6] == 0)
                chbSunday.Checked = false;
            else
                chbSunday.Checked = true;
        }

        /// <summary>
        /// Returns early when the workdays did not change; newDays is true when all seven match.
        /// Otherwise it builds 7-bit masks with bit i for day i. Monday to Friday as workdays gives
        /// 31 active and 96 inactive. Clock list 1 is checked against the workday masks and list 2
        /// against the non-workday masks. Lines whose CheckReplaceDays returns false are shown to
        /// the user.
        /// </summary>
        private void CheckClocks()
        {
            bool newDays = true;
            for (int i = 0; i < glbVar.workdays.Length; i++)
            {
                if (glbVar.workdays[i] != WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.workdays[i])
                {
                    newDays = false;
                    break;
                }
            }
            // Equal workdays need no clock check, and OK goes on without a message.
            if (newDays) return;

            int oldActiveDays = 0;
            int oldInactiveDays = 0;
            for (int i = 0; i < WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.workdays.Length; i++)
            {
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.workdays[i] > 0)
                    oldActiveDays |= (1 << i);
                else
                    oldInactiveDays |= (1 << i);
            }
            
            int newActiveDays = 0;
            int newInactiveDays = 0;
            for (int i = 0; i < glbVar.workdays.Length; i++)
            {
                if (glbVar.workdays[i] > 0)
                    newActiveDays |= (1 << i);
                else
                    newInactiveDays |= (1 << i);
            }

            // Only lines in clock lists 1 and 2 are checked, and lines in any other list are left
            // out.
            List<TTClockLine> clockLines = new List<TTClockLine>();
            foreach (TTClockLine clockline in WorkspaceContext.Current.DoipTableManager.DoipTable.clocks.Values)
            {
                if (clockline.ClockList == 1)
                {
                    // With seven days the masks use bits 0 to 6, at most 127, so the byte casts
                    // keep every bit. The calls run on the project's own clock lines before the
                    // clone replaces GlbVar.
                    if (!clockline.CheckReplaceDays((byte)oldActiveDays, (byte)newActiveDays))
                        clockLines.Add(clockline);
                }
                else if (clockline.ClockList == 2)
                {
                    if (!clockline.CheckReplaceDays((byte)oldInactiveDays, (byte)newInactiveDays))
                        clockLines.Add(clockline);
                }
            }

            if (clockLines.Count > 0)
            {
                // One message lists every line CheckReplaceDays refused, each as its node text on
                // its own line.
                string message = RsmOpt.GetString("ClocksRecalculate") + "\n\n";

                foreach (TTClockLine clockLine in clockLines)
                    message += clockLine.MakeNodeText(WorkspaceContext.Current.DoipTableManager.DoipTable) + "\n";

                TTMessageBox.Show(message);
            }
        }


        private void SetTabMail()
        {
            // Setting Text fires each TextChanged handler. EventStarted is false here, so all four
            // write their values back into the clone.
            txbSMTPServer.Text = glbVar.SmtpServer;
            txbSMTPPort.Text = glbVar.SmtpPort.ToString();
            txbSenderAdres.Text = glbVar.EmailSenderAdres;
            txbSenderName.Text = glbVar.EmailSenderName;

        }

        private void SetTabCardsoft()
        {
            // The recipient box is not bound. btnOK_Click reads and validates its text.
            txbRecipients.Text = mUsers.CardsoftMailRecepients;

            // OnPropertyChanged pushes each radio change into mUsers at once rather than on
            // validation. The three buttons are bound to three separate properties of the clone.
            rdbManageByGroups.DataBindings.Add("Checked", mUsers, "ManageCardSoftByGroups", false, DataSourceUpdateMode.OnPropertyChanged);
            rdbManageByUsers.DataBindings.Add("Checked", mUsers, "ManageCardSoftByUsers", false, DataSourceUpdateMode.OnPropertyChanged);
            rdbManageByUsersAndGroups.DataBindings.Add("Checked", mUsers, "ManageCardSoftByUsersAndGroups", false, DataSourceUpdateMode.OnPropertyChanged);
        
          }

        /// <summary>
        /// Heating cycle label from the heating list position and the analog delta. min = K /
        /// (2·delta), with K = 40, 60, 80 or 120 for positions 1 to 4, and max = min·(2·delta) −
        /// min. Both are divided by 4 and rounded to 2 decimals. Example: delta 2 at position 1
        /// gives min 10 and max 30, shown as 2.5 and 7.5 min. Position 0 hides the label. Positions
        /// 2 to 4 cut min and max to whole numbers before dividing; position 1 does not.
        /// </summary>
        private void RecalHeatPWM()
        {
            double min = 0;
            double max = 0;

            // A SelectedIndex of -1 or above 4 matches no case. min and max stay 0 and the label's
            // visibility is left as it was, but its text still shows 0.
            switch (cmbHeating.SelectedIndex)
            {
                case 0:
                    lblHeatCyclus.Visible = false;
                    break;
                case 1:
                    lblHeatCyclus.Visible = true;
                    // The division is not cut here. Delta 1.5 gives 40 / 3 = 13.33 and max 26.67,
                    // shown after rounding as 3.33 and 6.67.
                    min = (40 / (2 * glbVar.getAnalogDeltaVal()));
                    max = ((min * (2 * glbVar.getAnalogDeltaVal())) - min);
                    break;
                case 2:
                    lblHeatCyclus.Visible = true;
                    // Example: delta 1.5 gives 60 / 3 = 20 and max 20 · 3 − 20 = 40, shown as 5
                    // and 10 min.
                    min = (int)(60 / (2 * glbVar.getAnalogDeltaVal()));
                    max = (int)((min * (2 * glbVar.getAnalogDeltaVal())) - min);
                    break;
                case 3:
                    lblHeatCyclus.Visible = true;
                    min = (int)(80 / (2 * glbVar.getAnalogDeltaVal()));
                    max = (int)((min * (2 * glbVar.getAnalogDeltaVal())) - min);
                    break;
                case 4:
                    lblHeatCyclus.Visible = true;
                    // Example: delta 2 gives 120 / 4 = 30 and max 90, shown as 7.5 and 22.5 min.
                    min = (int)(120 / (2 * glbVar.getAnalogDeltaVal()));
                    max = (int)((min * (2 * glbVar.getAnalogDeltaVal())) - min);
                    break;

            }
            // Rounds the quarter, not the whole value. 13.333 / 4 = 3.333 becomes 3.33.
            min = Math.Round(min / 4, 2);
            max = Math.Round(max / 4, 2);
            // double.ToString follows the current culture, so 2.5 may be shown as 2,5.
            lblHeatCyclus.Text = RsmOpt.GetString("MIN_ON") + " " + min.ToString() + "min. " + RsmOpt.GetString("MAX_OFF") + " " + max.ToString() + "min.";

        }

        /// <summary>
        /// Same formula for cooling, but every position cuts min and max to whole numbers, and the
        /// quarter is shown without rounding. Example: delta 1.5 at position 1 gives min 13 and max
        /// 26, shown as 3.25 and 6.5 min.
        /// </summary>
        private void RecalCoolPWM()
        {
            float min = 0;
            float max = 0;

            switch (cmbCooling.SelectedIndex)
            {
                case 0:
                    lblCoolCyclus.Visible = false;
                    break;
                case 1:
                    lblCoolCyclus.Visible = true;
                    // Position 1 cuts here as well. Delta 2.5 gives 40 / 5 = 8 and max 8 · 5 − 8 =
                    // 32, shown as 2 and 8 min.
                    min = (int)(40 / (2 * glbVar.getAnalogDeltaVal()));
                    max = (int)((min * (2 * glbVar.getAnalogDeltaVal())) - min);
                    break;
                case 2:
                    lblCoolCyclus.Visible = true;
                    min = (int)(60 / (2 * glbVar.getAnalogDeltaVal()));
                    max = (int)((min * (2 * glbVar.getAnalogDeltaVal())) - min);
                    break;
                case 3:
                    lblCoolCyclus.Visible = true;
                    min = (int)(80 / (2 * glbVar.getAnalogDeltaVal()));
                    max = (int)((min * (2 * glbVar.getAnalogDeltaVal())) - min);
                    break;
                case 4:
                    lblCoolCyclus.Visible = true;
                    // Example: delta 2 gives 120 / 4 = 30 and max 90, shown as 7.5 and 22.5 min.
                    min = (int)(120 / (2 * glbVar.getAnalogDeltaVal()));
                    max = (int)((min * (2 * glbVar.getAnalogDeltaVal())) - min);
                    break;

            }
            // A quarter of a whole number has at most two decimals (.25, .5, .75), so no rounding
            // is needed for a short text.
            lblCoolCyclus.Text = RsmOpt.GetString("MIN_ON") + " " + (min / 4).ToString() + "min. " + RsmOpt.GetString("MAX_OFF") + " " + (max / 4).ToString() + "min.";
        }

        /// <summary>
        /// Called on Leave to turn typed text back into a list item. The text is parsed with the
        /// current culture. If it does not parse or matches no item, the item matching val, the
        /// value the clone holds, is selected. If val has no item either, nothing is selected.
        /// </summary>
        private void RecalDud(DomainUpDown dud, float val, bool dudObject)
        {
            //als dud.SelectedItem==null dan kan het zijn dat userinput
            //in de DomainUpDown werd ingegeven en dan dud.Text de aangepaste waarde bevat
            if (dud.SelectedItem == null)
            {
                // float.Parse throws on empty or non-numeric text. The catch leaves nothing
                // selected, so the fallback below runs.
                try
                {
                    float waarde = float.Parse(dud.Text);
                    if (dudObject)
                    {
                        foreach (DudObject dudObj in dud.Items)
                        {
                            // Exact equality: typed 2.3 matches no half-step item and falls back
                            // to val, while typed 2.5 selects the 2.5 item.
                            if (dudObj.GetFloatIndex() == waarde)
                            {
                                dud.SelectedItem = dudObj;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // CmbObject items are compared by parsing their ToString result, not their
                        // Index. An item text that does not parse throws and ends the search
                        // through the catch.
                        foreach (CmbObject cmbObj in dud.Items)
                        {
                            if (float.Parse(cmbObj.ToString()) == waarde)
                            {
                                dud.Text = "";
                                dud.SelectedItem = cmbObj;
                                break;
                            }
                        }
                    }
                }
                catch (Exception) { }
            }

            // Reached when nothing was typed, the text did not parse, or it matched no item.
            if (dud.SelectedItem == null)
            {
                for (int i = 0; i < dud.Items.Count; i++)
                {
                    if (dudObject)
                    {
                        // Example: dudTemp with the text abc and a clone delta of 2.5 selects the
                        // 2.5 item again, and its handler writes 2.5 back.
                        if (((DudObject)dud.Items[i]).GetFloatIndex() == val)
                        {
                            dud.SelectedIndex = i;
                            break;
                        }
                    }
                    else
                    {
                        if (((CmbObject)dud.Items[i]).Index == val)
                        {
                            dud.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
        }

        //events
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The generator completes the curve from the edited rows, and the curve is added to
            // the project before any other step of OK.
            var configurationItems = configureCTCcontrol.GetConfigurationItems();
            // The rows edited in the control are turned back into configuration items, and the
            // generator's result replaces the curve's items.
            referenceCurve.ConfigurationItems = referenceCurve.ConfigurationGenerator.AutoCompleteConfiguration(configurationItems);
            // Runs before the restart notice and before any check below, so the curve reaches the
            // project even if a later step throws.
            WorkspaceContext.Current.DoipTableManager.AddDaylightCurveFunctionToProject(referenceCurve);

            // Moving focus to OK makes the control that had focus raise Leave. Leave handlers such
            // as txbName1_Leave and the RecalDud calls then store their last edit before the clone
            // is handed over.
            okCancelPanel1.OKButton.Focus();
            if (mRestart)
                MessageBox.Show(RsmOpt.GetString("RESTART"), "CYLADEX " + FrmMain.RsmPro.GetString("Domotic_System"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);

            // An invalid sender address is stored as empty rather than blocking OK. The same holds
            // for the card mail recipients below.
            if (!EmailHelper.CheckEmailAddress(txbSenderAdres.Text, false))
                glbVar.EmailSenderAdres = "";

            // The recipients may hold several addresses separated by ';', checked through
            // CheckEmailAddresses. The sender above is checked as one address.
            if (!EmailHelper.CheckEmailAddresses(txbRecipients.Text, true))
                mUsers.CardsoftMailRecepients = "";
            else
                mUsers.CardsoftMailRecepients = txbRecipients.Text;

            // A failure while writing the ClsGlb settings is shown, and the rest of OK still runs.
            try
            {
                // Stored as the item text, which is what SetTabOption matches on the next load.
                // The list is DropDownList, and SetTabOption always selects an entry.
                ClsGlb.Language = cmbLanguage.SelectedItem.ToString();
                ClsGlb.WriteSettings();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR Writing Settings");
            }

            // CheckClocks compares the clone's workdays with the project's, so it must run before
            // the clone replaces the project copy below.
            CheckClocks();

            // Hands back the same object read in the constructor.
            FrmMain.Glb = clsGlb;

            // The interval picker has no change handler, so its value is copied only here.
            glbVar.service.mNoactiondla = intervalPicker1.GetInterval();
            // From here on the project holds the clone objects themselves. The form closes right
            // after, so no later handler reaches them.
            WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar = glbVar;
            WorkspaceContext.Current.DoipTableManager.DoipTable.users = mUsers;
            // Marks the project as having unsaved changes.
            FrmMain.SetSaved(false);
            // Closed before it is disposed: a dialog disposed first ends without giving its owner
            // back its input (Mono leaves the main window disabled).
            Close();
            Dispose();
        }

        /// <summary>
        /// Drops the clones. Changes already made straight to the project or to ClsGlb stay.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Close comes before Dispose for the same reason as in btnOK_Click.
            Close();
            Dispose();
        }

        private void txbName1_Leave(object sender, EventArgs e)
        {
            // Stored as typed, spaces included. SetTabSystems trims only for display.
            glbVar.nameKl = txbName1.Text;
        }

        private void txbAddress1_Leave(object sender, EventArgs e)
        {
            try
            {
                // Lines is empty for an empty box, so index 0 throws IndexOutOfRangeException and
                // the first line is stored empty. With one line only the second lookup throws.
                glbVar.adres1Kl = txbAddress1.Lines[0];
            }
            catch (IndexOutOfRangeException)
            {
                glbVar.adres1Kl = "";
            }

            try
            {
                // A third and later lines are dropped: A, B and C on three lines store A and B.
                glbVar.adres2Kl = txbAddress1.Lines[1];
            }
            catch (IndexOutOfRangeException)
            {
                glbVar.adres2Kl = "";
            }
        }

        private void txbName2_Leave(object sender, EventArgs e)
        {
            // Stored as typed; trimming happens only when the tab is loaded.
            glbVar.nameIns = txbName2.Text;
        }

        /// <summary>
        /// Same two-line rule as txbAddress1_Leave.
        /// </summary>
        private void txbAddress2_Leave(object sender, EventArgs e)
        {
            try
            {
                glbVar.adres1Ins = txbAddress2.Lines[0];
            }
            catch (IndexOutOfRangeException)
            {
                glbVar.adres1Ins = "";
            }

            try
            {
                glbVar.adres2Ins = txbAddress2.Lines[1];
            }
            catch (IndexOutOfRangeException)
            {
                glbVar.adres2Ins = "";
            }
        }



        /// <summary>
        /// The dependent controls follow the tick even while loading. After loading, the change is
        /// sent through FrmMain. A true result puts the tick back under mInit, and
        /// PwdUpdateCompleted records the outcome in the clone.
        /// </summary>
        private void chbPasswordProtect_CheckedChanged(object sender, EventArgs e)
        {
            CheckEnablePwdProtectControls();

            if (mInit) return;

            // The second argument is true for both password requests made in this form.
            bool ok = FrmMain.ChangePassWordProtect(chbPasswordProtect.Checked, true);
            if (ok)
            {
                this.mInit = true;
                // mInit stops this flip from sending a second request. The handler still runs and
                // updates the dependent controls.
                chbPasswordProtect.Checked = !chbPasswordProtect.Checked;
                this.mInit = false;
            }

        }

        private void btnChangePassword_Click(object sender, EventArgs e)
        {
            // Goes straight through FrmMain. Nothing in the clone changes, and Cancel does not
            // undo it.
            FrmMain.AskForPassWord();
        }

        /// <summary>
        /// A false result from FrmMain always puts the tick back to checked, whichever way it was
        /// moved.
        /// </summary>
        private void chbEnableHardwarePwdReset_CheckedChanged(object sender, EventArgs e)
        {

            // Also true while PwdUpdateCompleted or the handler below resets the box, so those
            // resets send nothing.
            if (this.mInit) return;

            bool ok = FrmMain.ChangePassWordReset(chbEnableHardwarePwdReset.Checked, true);
            if (!ok)
            {
                this.mInit = true;
                chbEnableHardwarePwdReset.Checked = true;
                mInit = false;
            }
        }

        /// <summary>
        /// Only results 0, 24, 26 and 28 count as accepted. Options 4 and 5 set and clear the
        /// hardware reset; options 2 and 1 set and clear the protection. On acceptance only the
        /// clone changes. Otherwise the checkbox is reset with mInit raised, so its handler does
        /// not send another request.
        /// </summary>
        internal void PwdUpdateCompleted(int option, int result)
        {
            // Any other result resets the checkbox. Example: result 26 accepts, and result 1
            // resets.
            bool accepted = result == 0 || result == 24 || result == 26 || result == 28;
            if (accepted)
            {
                // Options other than 1, 2, 4 and 5 change nothing in either branch.
                switch (option)
                {
                    case 4:
                        glbVar.mEnablePwdReset = true;
                        break;
                    case 5:
                        glbVar.mEnablePwdReset = false;
                        break;
                    case 2:
                        glbVar.mPwdProtect = true;
                        break;
                    case 1:
                        glbVar.mPwdProtect = false;
                        break;
                }
            }
            else
            {
                // Each reset is the opposite of what the option asked for. A refused option 2
                // unticks protection, and a refused option 5 ticks the hardware reset again.
                mInit = true;
                switch (option)
                {
                    case 4:
                        chbEnableHardwarePwdReset.Checked = false;
                        break;
                    case 5:
                        chbEnableHardwarePwdReset.Checked = true;
                        break;
                    case 2:
                        chbPasswordProtect.Checked = false;
                        break;
                    case 1:
                        chbPasswordProtect.Checked = true;
                        break;
                }
                mInit = false;

            }
        }

        private void dudRelDelay_SelectedItemChanged(object sender, EventArgs e)
        {
            // No null check, unlike most handlers here. The control is ReadOnly, so the user can
            // only step through its items.
            glbVar.outpWait = ((CmbObject)dudRelDelay.SelectedItem).Index;
        }

        private void dudBusLong_SelectedItemChanged(object sender, EventArgs e)
        {
            // SelectedItem can be null when the text was set directly; dlaLong is then left as it
            // is.
            try { glbVar.dlaLong = ((CmbObject)dudBusLong.SelectedItem).Index; }
            catch (NullReferenceException) { }
        }

        private void dudDirectLong_SelectedItemChanged(object sender, EventArgs e)
        {
            // Example: 2.5 s stores 5 and the bus control then reads 2.4 Sec, while 2 s stores 4
            // and it reads 1.2 Sec.
            glbVar.dlaLong = ((CmbObject)dudDirectLong.SelectedItem).Index;
            // A direct long press above 2 s (index over 4) shows 2.4 s in the bus control,
            // otherwise 1.2 s. Only its text is set, so dlaLong keeps the direct value.
            if (glbVar.dlaLong > 4) dudBusLong.Text = "2.4 Sec";
            else dudBusLong.Text = "1.2 Sec";

        }

        private void fncSelector1_Changed(object sender)
        {
            // Runs for every change after SetTabOption attached it. The set is read back from the
            // selector, not from the event.
            glbVar.outpStart = fncSelector1.GetTTFncSet();
        }

        private void fncSelector2_Changed(object sender)
        {
            glbVar.service.mAlarm = fncSelector2.GetTTFncSet();
        }

        /// <summary>
        /// A new or edited function in either selector changes the shared table, so both selectors
        /// reload it.
        /// </summary>
        void fncSelector_TableChanged(FncSelector sender)
        {
            // Both are reloaded from the project's live table, even when only one of them raised
            // the event.
            fncSelector1.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
            fncSelector2.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
        }

        void fncSelector_New_Button_Clicked(FncSelector sender)
        {
            // A new FormList is made for each click with FrmMain and 0, and the selector's current
            // function is passed with no load.
            FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, new FormList(FrmMain, 0),
                sender.GetTTFncSet().mFnc, null);
        }

        void fncSelector_Edit_Button_Clicked(FncSelector sender)
        {
            // The edit press gets the function, load and central of the selector's current set.
            TTFncSet afs = sender.GetTTFncSet();
            FunctionSelectorButtonHandler.TryHandle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable,  new FormList(FrmMain, 0),
                                                         afs.mFnc, afs.Load, afs.Centrale);
        }

        private void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The new selection is not compared with the stored language, so moving away and back
            // to it still shows the restart notice on OK.
            mRestart = true;
        }

        private void chbBlinkOnError_CheckedChanged(object sender, EventArgs e)
        {
            glbVar.BlinkOnError = chbBlinkOnError.Checked;
        }

        private void chbEnableLogging_CheckedChanged(object sender, EventArgs e)
        {
            glbVar.EnableLogging = chbEnableLogging.Checked;
        }

        private void cmbHeating_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The type object itself is stored, the one whose Id FillCoolHeatControlMode matches
            // on.
            glbVar.verwarming = ((ResourceCmbObjectT<HeatingSystemType>)cmbHeating.SelectedItem).DataObject;
            RecalHeatPWM();
        }

        private void cmbCooling_SelectedIndexChanged(object sender, EventArgs e)
        {
            glbVar.koeling = ((ResourceCmbObjectT<CoolingSystemType>)cmbCooling.SelectedItem).DataObject;
            RecalCoolPWM();
        }

        /// <summary>
        /// Both cycle labels depend on the analog delta, so both are refreshed.
        /// </summary>
        private void dudTemp_SelectedItemChanged(object sender, EventArgs e)
        {
            // SelectedItem is null after typed text that is no item. RecalDud on Leave then
            // selects an item.
            if (dudTemp.SelectedItem != null)
            {
                glbVar.SetAnalogDelta(((DudObject)dudTemp.SelectedItem).GetFloatIndex());
                RecalHeatPWM();
                RecalCoolPWM();
            }
        }

        private void dudDelta_SelectedItemChanged(object sender, EventArgs e)
        {
            if (dudDelta.SelectedItem == null) return;
            // Writes only the delta. The heating and cooling labels depend on the analog delta and
            // are not refreshed here.
            glbVar.SetDeltaTemp(((DudObject)dudDelta.SelectedItem).GetFloatIndex());
        }

        private void dudFrost_SelectedItemChanged(object sender, EventArgs e)
        {
            if (dudFrost.SelectedItem != null)
                glbVar.SetVriesTemp(((DudObject)dudFrost.SelectedItem).GetFloatIndex());
        }

        private void dudHysLight_SelectedItemChanged(object sender, EventArgs e)
        {
            if (dudHysLight.SelectedItem != null)
                glbVar.hysLux = ((CmbObject)dudHysLight.SelectedItem).Index;
        }

        private void dudHysHum_SelectedItemChanged(object sender, EventArgs e)
        {
            // Cut back to int in the same way as the match in SetTabSensor.
            if (dudHysHum.SelectedItem != null)
                glbVar.hysHum = (int)((DudObject)dudHysHum.SelectedItem).GetFloatIndex();
        }

        /// <summary>
        /// Toggling sets the delta to 3 or 0 and rebuilds the whole sensor tab, lists and
        /// selections included, from the clone.
        /// </summary>
        private void chbAutoModus_CheckedChanged(object sender, EventArgs e)
        {
            if (!EventStarted)
            {
                if (chbAutoModus.Checked)
                {
                    // Three degrees is the starting value. The rebuild then finds the 3 item and
                    // selects it in dudDelta.
                    glbVar.SetDeltaTemp(3f);
                    SetTabSensor();
                    // Enabled is set after the rebuild, because SetTabSensor's checked branch does
                    // not enable the control itself.
                    dudDelta.Enabled = true;
                }
                else
                {
                    // With 0 the rebuild takes the unchecked branch and shows 0 only as text.
                    glbVar.SetDeltaTemp(0);
                    SetTabSensor();
                    dudDelta.Enabled = false;
                    dudDelta.BackColor = SystemColors.Window;
                }
            }
        }

        private void dudTemp_Leave(object sender, EventArgs e)
        {
            RecalDud(dudTemp, glbVar.getAnalogDeltaVal(), true);
        }

        private void dudDelta_Leave(object sender, EventArgs e)
        {
            RecalDud(dudDelta, glbVar.getDeltaTempVal(), true);
        }

        private void dudFrost_Leave(object sender, EventArgs e)
        {
            RecalDud(dudFrost, glbVar.getVriesTempVal(), true);
        }

        private void dudHysLight_Leave(object sender, EventArgs e)
        {
            // hysLux is the fallback, and false makes RecalDud compare CmbObject items.
            RecalDud(dudHysLight, glbVar.hysLux, false);
        }

        private void dudHysHum_Leave(object sender, EventArgs e)
        {
            RecalDud(dudHysHum, glbVar.hysHum, true);
        }

        private void btnTVSettings_Click(object sender, EventArgs e)
        {
            FormTV f = new FormTV(FrmMain);
            // Shown modally, so the options form waits until it is closed.
            f.ShowDialog();
        }

        private void btnImportTV_Click(object sender, EventArgs e)
        {

            string descrFiles = "PROSOFT " + FrmMain.RsmPro.GetString("files");

            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter =
                   descrFiles + "(*.nbt)|*.nbt|" + FrmMain.RsmPro.GetString("All_files") + " (*.*)|*.*"
            };
            // Replaced by the read result. If the read throws, the table stays unused.
            DoipTable nt = new DoipTable(3);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The reader works in the workspace's work folder and is disposed in finally,
                // whether or not reading throws.
                nbtLezer mLezer = new nbtLezer(((ProsoftWorkspaceContext)((ProsoftWorkspaceContext)WorkspaceContext.Current)).WorkFolderService.WorkFolderPath);
                try
                {
                    Cursor = Cursors.WaitCursor;
                    string fileName = dialog.FileName;
                    // Only the TV and radio lists of the chosen file are copied. They go straight
                    // into the project, not the clone, so Cancel does not undo them. Read errors
                    // are ignored, and nothing is copied then.
                    nt = mLezer.readTables(fileName, true, null, WorkspaceContext.Current.DoipTableManager.CoolingSystemTypeService, WorkspaceContext.Current.DoipTableManager.HeatingSystemTypeService, WorkspaceContext.Current.DoipTableManager.TdsInterfaceService);
                    // A null result copies nothing and leaves the project's lists as they were.
                    if (nt != null)
                    {
                        WorkspaceContext.Current.DoipTableManager.DoipTable.tvs = nt.tvs;
                        WorkspaceContext.Current.DoipTableManager.DoipTable.radios = nt.radios;
                    }

                }
                catch (Exception)
                {

                }
                finally
                {
                    // The cursor is restored on every path, including a read error that the catch
                    // above ignores.
                    mLezer.Dispose();
                    Cursor = Cursors.Default;
                }
            }
        }

        private void Sorting_CheckedChanged(object sender, EventArgs e)
        {
            // Only the button that became checked writes; its Tag holds the sort code. The static
            // setting changes at once.
            if (((RadioButton)sender).Checked)
                ClsGlb.sortorder = Convert.ToInt32(((RadioButton)sender).Tag.ToString());
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            ColorDialog cPick = new ColorDialog();
            cPick.FullOpen = true;
            // The dialog opens on mid grey and shows the full custom colour part.
            cPick.Color = Color.FromArgb(127, 127, 127);
            if (cPick.ShowDialog() == DialogResult.OK)
            {
                // btnAdd is disabled at ten colours, so a click can only reach this with nine or
                // fewer.
                glbVar.mColors.Add(cPick.Color);
                // The new colour becomes the selected entry.
                FillColors(glbVar.mColors.Count - 1);
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // With no selection SelectedIndex is -1, so the indexer throws and the click does
            // nothing.
            try
            {
                ColorDialog cPick = new ColorDialog();
                cPick.FullOpen = true;
                cPick.Color = glbVar.mColors[lsbColors.SelectedIndex];
                if (cPick.ShowDialog() == DialogResult.OK)
                {
                    glbVar.mColors[lsbColors.SelectedIndex] = cPick.Color;
                    // The rebuild keeps the edited entry selected at the same position.
                    FillColors(lsbColors.SelectedIndex);
                }
            }
            catch (Exception)
            {
            }
        }
        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The button is enabled only while an entry is selected. Afterwards the first entry is
            // selected.
            glbVar.mColors.RemoveAt(lsbColors.SelectedIndex);
            // FillColors() selects entry 0, or nothing when the last colour was removed.
            FillColors();
        }

        private void lsbColors_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lsbColors.SelectedIndex == -1)
            {
                btnEdit.Enabled = false;
                btnRemove.Enabled = false;
                btnUp.Enabled = false;
                btnDown.Enabled = false;
            }
            else
            {
                btnEdit.Enabled = true;
                btnRemove.Enabled = true;
                // Up is enabled from the second entry and Down up to the one before the last. A
                // single entry gets neither.
                if (lsbColors.SelectedIndex > 0) btnUp.Enabled = true;
                else btnUp.Enabled = false;
                if (lsbColors.SelectedIndex < lsbColors.Items.Count - 1) btnDown.Enabled = true;
                else btnDown.Enabled = false;
            }

            // Repaints so the highlight follows the new selection in the owner-drawn list.
            lsbColors.Refresh();
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            try
            {
                // SelectedItem is the boxed colour. With nothing selected the unboxing throws, and
                // the catch ignores the click.
                Color rgb = (Color)lsbColors.SelectedItem;
                var inx = lsbColors.SelectedIndex;
                // btnUp is enabled only above the first entry, so inx - 1 is never negative. The
                // colour is removed, reinserted one place higher and stays selected.
                glbVar.mColors.RemoveAt(inx);
                glbVar.mColors.Insert(inx - 1, rgb);
                FillColors(inx - 1);
            }
            catch (Exception)
            {
            }
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            try
            {
                Color rgb = (Color)lsbColors.SelectedItem;

                var inx = lsbColors.SelectedIndex;
                // Removing first and then inserting at inx + 1 moves the entry one place down: [A,
                // B, C] with A selected becomes [B, A, C].
                glbVar.mColors.RemoveAt(inx);
                glbVar.mColors.Insert(inx + 1, rgb);
                FillColors(inx + 1);
            }
            catch (Exception)
            {
            }
        }

        private void cmbTimeZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also writes the static ClsGlb.timezone, which Cancel does not undo.
            glbVar.setTimeZone(cmbTimeZone.SelectedItem.ToString());
            // Both writes use the same item text, for example Europe/Paris.
            ClsGlb.timezone = cmbTimeZone.SelectedItem.ToString();
        }

        /// <summary>
        /// The Tag is the index into workdays, from 0 for Monday to 6 for Sunday.
        /// </summary>
        private void chbWorkday_CheckedChanged(object sender, EventArgs e)
        {
            int value = 0;
            if (((CheckBox)sender).Checked) value = 1;
            // Example: unticking chbFriday, with Tag 4, stores 0 in workdays[4].
            glbVar.workdays[int.Parse(((CheckBox)sender).Tag.ToString())] = value;
        }

        private void rdbPcTime_CheckedChanged(object sender, EventArgs e)
        {
            glbVar.PcTime = rdbPcTime.Checked;
        }

        private void txbSMTPServer_TextChanged(object sender, EventArgs e)
        {
            // EventStarted is false outside SetTabSensor, so this writes on every change,
            // including those from SetTabMail and chkSecureMail_CheckedChanged.
            if (!EventStarted)
                glbVar.SmtpServer = txbSMTPServer.Text;
        }

        private void txbSMTPPort_TextChanged(object sender, EventArgs e)
        {
            if (!EventStarted)
            {
                try
                {
                    // An empty or non-numeric port is stored as 25.
                    if (string.IsNullOrEmpty(txbSMTPPort.Text))
                        glbVar.SmtpPort = 25;
                    else
                        glbVar.SmtpPort = int.Parse(txbSMTPPort.Text);
                }
                catch (Exception)
                {
                    // Example: 25a, or a number too large for int, stores 25 as well.
                    glbVar.SmtpPort = 25;
                }
            }
        }

        private void txbSenderAdres_TextChanged(object sender, EventArgs e)
        {
            // Written as typed. btnOK_Click empties it when the address fails CheckEmailAddress.
            glbVar.EmailSenderAdres = txbSenderAdres.Text;
        }

        private void txbSenderName_TextChanged(object sender, EventArgs e)
        {
            glbVar.EmailSenderName = txbSenderName.Text;
        }

        private void btnEnergyManagement_Click(object sender, EventArgs e)
        {
            // Gets the project's live table, not the clone, so changes made in that dialog stay
            // when this one is cancelled.
            FormEnergy dlg = new FormEnergy(WorkspaceContext.Current.DoipTableManager.DoipTable);
            dlg.ShowDialog();
        }

        private void btnCharts_Click(object sender, EventArgs e)
        {
            // Also gets the project's live table.
            FormGrafieken dlg = new FormGrafieken(WorkspaceContext.Current.DoipTableManager.DoipTable);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Ticking puts the fixed secure server into the server box and clears the other fields.
        /// The TextChanged handlers pass this into the clone, and the port becomes 25. The
        /// subscription hint shows only when an installation is loaded and has no SMTP
        /// subscription. Unticking clears all four fields, the server included.
        /// </summary>
        private void chkSecureMail_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSecureMail.Checked)
            {
                if (!this.skipEmailMessage)
                    MessageBox.Show(
                        WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm")
                            .GetString("msbText108"), "",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);


                if (WorkspaceContext.Current.Installation != null && (WorkspaceContext.Current.Installation.ServiceSubScriptions == null || !WorkspaceContext.Current.Installation.ServiceSubScriptions.Any(x => x.Service.ServiceName == ServiceSubscriptions.Smtp.ToString())))
                    pnlSubscriptionInfo.Visible = true;
                else
                    pnlSubscriptionInfo.Visible = false;

                txbSenderName.Text = null;
                txbSenderAdres.Text = null;
                txbSMTPServer.Text = "securecloud.example";
                txbSMTPPort.Text = null;

                // The four boxes stay locked while the box is ticked, so the fixed server cannot
                // be edited.
                txbSenderName.Enabled = false;
                txbSenderAdres.Enabled = false;
                txbSMTPServer.Enabled = false;
                txbSMTPPort.Enabled = false;

            }
            else
            {
                pnlSubscriptionInfo.Visible = false;
                txbSenderName.Text = null;
                txbSenderAdres.Text = null;
                // Unticking clears the server as well, so the clone holds an empty server and port
                // 25 until the user types new values.
                txbSMTPServer.Text = null;
                txbSMTPPort.Text = null;

                txbSenderName.Enabled = true;
                txbSenderAdres.Enabled = true;
                txbSMTPServer.Enabled = true;
                txbSMTPPort.Enabled = true;

            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start hands the address to the shell, which opens it in the default browser.
            System.Diagnostics.Process.Start("https://securecloud.example/");
        }

        private void txbAddress1_TextChanged(object sender, EventArgs e)
        {

        }

        private void grbUser1_Enter(object sender, EventArgs e)
        {

        }
        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip, so disposing it releases the tooltip with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOption));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabSystems = new System.Windows.Forms.TabPage();
            this.grbSecurity = new System.Windows.Forms.GroupBox();
            this.btnChangePassword = new System.Windows.Forms.Button();
            this.chbEnableHardwarePwdReset = new System.Windows.Forms.CheckBox();
            this.chbPasswordProtect = new System.Windows.Forms.CheckBox();
            this.grbUser2 = new System.Windows.Forms.GroupBox();
            this.txbAddress2 = new System.Windows.Forms.TextBox();
            this.txbName2 = new System.Windows.Forms.TextBox();
            this.lblAddress2 = new System.Windows.Forms.Label();
            this.lblName2 = new System.Windows.Forms.Label();
            this.grbUser1 = new System.Windows.Forms.GroupBox();
            this.txbAddress1 = new System.Windows.Forms.TextBox();
            this.txbName1 = new System.Windows.Forms.TextBox();
            this.lblAddress1 = new System.Windows.Forms.Label();
            this.lblName1 = new System.Windows.Forms.Label();
            this.tabOption = new System.Windows.Forms.TabPage();
            this.grbService = new System.Windows.Forms.GroupBox();
            this.intervalPicker1 = new be.cyladex.nbtfile.usercontrols.IntervalPicker();
            this.lblNoActAlarm = new System.Windows.Forms.Label();
            this.lblNoActionTimer = new System.Windows.Forms.Label();
            this.lblAutoStart = new System.Windows.Forms.Label();
            this.fncSelector2 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector1 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.grbSpecials = new System.Windows.Forms.GroupBox();
            this.chbEnableLogging = new System.Windows.Forms.CheckBox();
            this.chbBlinkOnError = new System.Windows.Forms.CheckBox();
            this.dudDirectLong = new System.Windows.Forms.DomainUpDown();
            this.dudBusLong = new System.Windows.Forms.DomainUpDown();
            this.dudRelDelay = new System.Windows.Forms.DomainUpDown();
            this.lblDirectLong = new System.Windows.Forms.Label();
            this.lblBusLong = new System.Windows.Forms.Label();
            this.lblRelDelay = new System.Windows.Forms.Label();
            this.grbLanguage = new System.Windows.Forms.GroupBox();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.tabSensor = new System.Windows.Forms.TabPage();
            this.grbEnery = new System.Windows.Forms.GroupBox();
            this.btnCharts = new System.Windows.Forms.Button();
            this.btnEnergyManagement = new System.Windows.Forms.Button();
            this.grbOthers = new System.Windows.Forms.GroupBox();
            this.dudHysLight = new System.Windows.Forms.DomainUpDown();
            this.dudHysHum = new System.Windows.Forms.DomainUpDown();
            this.lblHyslight = new System.Windows.Forms.Label();
            this.lblHysHum = new System.Windows.Forms.Label();
            this.grbTemperature = new System.Windows.Forms.GroupBox();
            this.chbAutoZoneON = new System.Windows.Forms.CheckBox();
            this.chbAutoModus = new System.Windows.Forms.CheckBox();
            this.lblCoolCyclus = new System.Windows.Forms.Label();
            this.lblHeatCyclus = new System.Windows.Forms.Label();
            this.dudFrost = new System.Windows.Forms.DomainUpDown();
            this.dudDelta = new System.Windows.Forms.DomainUpDown();
            this.dudTemp = new System.Windows.Forms.DomainUpDown();
            this.cmbCooling = new System.Windows.Forms.ComboBox();
            this.cmbHeating = new System.Windows.Forms.ComboBox();
            this.lblFrost = new System.Windows.Forms.Label();
            this.lblDelta = new System.Windows.Forms.Label();
            this.lblTemp = new System.Windows.Forms.Label();
            this.lblCooling = new System.Windows.Forms.Label();
            this.lblHeating = new System.Windows.Forms.Label();
            this.tbDayLight = new System.Windows.Forms.TabPage();
            this.tblMainLightColorSettings = new System.Windows.Forms.TableLayoutPanel();
            this.grbHumanCentricLighting = new System.Windows.Forms.GroupBox();
            this.tabDateTime = new System.Windows.Forms.TabPage();
            this.grbTime = new System.Windows.Forms.GroupBox();
            this.rdbPcTime = new System.Windows.Forms.RadioButton();
            this.rdbNetTime = new System.Windows.Forms.RadioButton();
            this.cmbTimeZone = new System.Windows.Forms.ComboBox();
            this.lblTimeZone = new System.Windows.Forms.Label();
            this.grbWorkdays = new System.Windows.Forms.GroupBox();
            this.chbSunday = new System.Windows.Forms.CheckBox();
            this.chbSaturday = new System.Windows.Forms.CheckBox();
            this.chbFriday = new System.Windows.Forms.CheckBox();
            this.chbThursday = new System.Windows.Forms.CheckBox();
            this.chbWednesday = new System.Windows.Forms.CheckBox();
            this.chbTuesday = new System.Windows.Forms.CheckBox();
            this.chbMonday = new System.Windows.Forms.CheckBox();
            this.tabMail = new System.Windows.Forms.TabPage();
            this.pnlSubscriptionInfo = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSubscriptionInfo = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.chkSecureMail = new System.Windows.Forms.CheckBox();
            this.txbSenderName = new System.Windows.Forms.TextBox();
            this.lblSenderName = new System.Windows.Forms.Label();
            this.txbSenderAdres = new System.Windows.Forms.TextBox();
            this.lblSenderAdres = new System.Windows.Forms.Label();
            this.txbSMTPPort = new System.Windows.Forms.TextBox();
            this.lpbSMTPPort = new System.Windows.Forms.Label();
            this.txbSMTPServer = new System.Windows.Forms.TextBox();
            this.lblSMTPserver = new System.Windows.Forms.Label();
            this.tabCardSoft = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txbRecipients = new be.cyladex.nbtfile.usercontrols.InfoTextBox();
            this.lblRecipients = new System.Windows.Forms.Label();
            this.grbManageCardsoft = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rdbManageByUsers = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rdbManageByGroups = new System.Windows.Forms.RadioButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.rdbManageByUsersAndGroups = new System.Windows.Forms.RadioButton();
            this.tabSettings = new System.Windows.Forms.TabPage();
            this.btnImportTV = new System.Windows.Forms.Button();
            this.btnTVSettings = new System.Windows.Forms.Button();
            this.grbSorting = new System.Windows.Forms.GroupBox();
            this.rdbSortAlphabetical = new System.Windows.Forms.RadioButton();
            this.rdbSortByIcon = new System.Windows.Forms.RadioButton();
            this.rdbSortByRoom = new System.Windows.Forms.RadioButton();
            this.rdbNoSorting = new System.Windows.Forms.RadioButton();
            this.tabRGB = new System.Windows.Forms.TabPage();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lsbColors = new System.Windows.Forms.ListBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.okCancelPanel1 = new be.cyladex.nbtbase.usercontrols.OKCancelPanel();
            this.tabControl.SuspendLayout();
            this.tabSystems.SuspendLayout();
            this.grbSecurity.SuspendLayout();
            this.grbUser2.SuspendLayout();
            this.grbUser1.SuspendLayout();
            this.tabOption.SuspendLayout();
            this.grbService.SuspendLayout();
            this.grbSpecials.SuspendLayout();
            this.grbLanguage.SuspendLayout();
            this.tabSensor.SuspendLayout();
            this.grbEnery.SuspendLayout();
            this.grbOthers.SuspendLayout();
            this.grbTemperature.SuspendLayout();
            this.tbDayLight.SuspendLayout();
            this.tblMainLightColorSettings.SuspendLayout();
            this.tabDateTime.SuspendLayout();
            this.grbTime.SuspendLayout();
            this.grbWorkdays.SuspendLayout();
            this.tabMail.SuspendLayout();
            this.pnlSubscriptionInfo.SuspendLayout();
            this.tabCardSoft.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grbManageCardsoft.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this.grbSorting.SuspendLayout();
            this.tabRGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabSystems);
            this.tabControl.Controls.Add(this.tabOption);
            this.tabControl.Controls.Add(this.tabSensor);
            this.tabControl.Controls.Add(this.tbDayLight);
            this.tabControl.Controls.Add(this.tabDateTime);
            this.tabControl.Controls.Add(this.tabMail);
            this.tabControl.Controls.Add(this.tabCardSoft);
            this.tabControl.Controls.Add(this.tabSettings);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabSystems
            // 
            this.tabSystems.Controls.Add(this.grbSecurity);
            this.tabSystems.Controls.Add(this.grbUser2);
            this.tabSystems.Controls.Add(this.grbUser1);
            resources.ApplyResources(this.tabSystems, "tabSystems");
            this.tabSystems.Name = "tabSystems";
            this.tabSystems.UseVisualStyleBackColor = true;
            // 
            // grbSecurity
            // 
            this.grbSecurity.Controls.Add(this.btnChangePassword);
            this.grbSecurity.Controls.Add(this.chbEnableHardwarePwdReset);
            this.grbSecurity.Controls.Add(this.chbPasswordProtect);
            resources.ApplyResources(this.grbSecurity, "grbSecurity");
            this.grbSecurity.Name = "grbSecurity";
            this.grbSecurity.TabStop = false;
            // 
            // btnChangePassword
            // 
            resources.ApplyResources(this.btnChangePassword, "btnChangePassword");
            this.btnChangePassword.Name = "btnChangePassword";
            this.btnChangePassword.UseVisualStyleBackColor = true;
            this.btnChangePassword.Click += new System.EventHandler(this.btnChangePassword_Click);
            // 
            // chbEnableHardwarePwdReset
            // 
            resources.ApplyResources(this.chbEnableHardwarePwdReset, "chbEnableHardwarePwdReset");
            this.chbEnableHardwarePwdReset.Checked = true;
            this.chbEnableHardwarePwdReset.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbEnableHardwarePwdReset.Name = "chbEnableHardwarePwdReset";
            this.chbEnableHardwarePwdReset.UseVisualStyleBackColor = true;
            this.chbEnableHardwarePwdReset.CheckedChanged += new System.EventHandler(this.chbEnableHardwarePwdReset_CheckedChanged);
            // 
            // chbPasswordProtect
            // 
            resources.ApplyResources(this.chbPasswordProtect, "chbPasswordProtect");
            this.chbPasswordProtect.Name = "chbPasswordProtect";
            this.chbPasswordProtect.UseVisualStyleBackColor = true;
            this.chbPasswordProtect.CheckedChanged += new System.EventHandler(this.chbPasswordProtect_CheckedChanged);
            // 
            // grbUser2
            // 
            this.grbUser2.Controls.Add(this.txbAddress2);
            this.grbUser2.Controls.Add(this.txbName2);
            this.grbUser2.Controls.Add(this.lblAddress2);
            this.grbUser2.Controls.Add(this.lblName2);
            resources.ApplyResources(this.grbUser2, "grbUser2");
            this.grbUser2.Name = "grbUser2";
            this.grbUser2.TabStop = false;
            // 
            // txbAddress2
            // 
            resources.ApplyResources(this.txbAddress2, "txbAddress2");
            this.txbAddress2.Name = "txbAddress2";
            this.txbAddress2.Leave += new System.EventHandler(this.txbAddress2_Leave);
            // 
            // txbName2
            // 
            resources.ApplyResources(this.txbName2, "txbName2");
            this.txbName2.Name = "txbName2";
            this.txbName2.Leave += new System.EventHandler(this.txbName2_Leave);
            // 
            // lblAddress2
            // 
            resources.ApplyResources(this.lblAddress2, "lblAddress2");
            this.lblAddress2.Name = "lblAddress2";
            // 
            // lblName2
            // 
            resources.ApplyResources(this.lblName2, "lblName2");
            this.lblName2.Name = "lblName2";
            // 
            // grbUser1
            // 
            this.grbUser1.Controls.Add(this.txbAddress1);
            this.grbUser1.Controls.Add(this.txbName1);
            this.grbUser1.Controls.Add(this.lblAddress1);
            this.grbUser1.Controls.Add(this.lblName1);
            resources.ApplyResources(this.grbUser1, "grbUser1");
            this.grbUser1.Name = "grbUser1";
            this.grbUser1.TabStop = false;
            this.grbUser1.Enter += new System.EventHandler(this.grbUser1_Enter);
            // 
            // txbAddress1
            // 
            resources.ApplyResources(this.txbAddress1, "txbAddress1");
            this.txbAddress1.Name = "txbAddress1";
            this.txbAddress1.TextChanged += new System.EventHandler(this.txbAddress1_TextChanged);
            this.txbAddress1.Leave += new System.EventHandler(this.txbAddress1_Leave);
            // 
            // txbName1
            // 
            resources.ApplyResources(this.txbName1, "txbName1");
            this.txbName1.Name = "txbName1";
            this.txbName1.Leave += new System.EventHandler(this.txbName1_Leave);
            // 
            // lblAddress1
            // 
            resources.ApplyResources(this.lblAddress1, "lblAddress1");
            this.lblAddress1.Name = "lblAddress1";
            // 
            // lblName1
            // 
            resources.ApplyResources(this.lblName1, "lblName1");
            this.lblName1.Name = "lblName1";
            // 
            // tabOption
            // 
            this.tabOption.Controls.Add(this.grbService);
            this.tabOption.Controls.Add(this.grbSpecials);
            this.tabOption.Controls.Add(this.grbLanguage);
            resources.ApplyResources(this.tabOption, "tabOption");
            this.tabOption.Name = "tabOption";
            this.tabOption.UseVisualStyleBackColor = true;
            // 
            // grbService
            // 
            this.grbService.Controls.Add(this.intervalPicker1);
            this.grbService.Controls.Add(this.lblNoActAlarm);
            this.grbService.Controls.Add(this.lblNoActionTimer);
            this.grbService.Controls.Add(this.lblAutoStart);
            this.grbService.Controls.Add(this.fncSelector2);
            this.grbService.Controls.Add(this.fncSelector1);
            resources.ApplyResources(this.grbService, "grbService");
            this.grbService.Name = "grbService";
            this.grbService.TabStop = false;
            // 
            // intervalPicker1
            // 
            resources.ApplyResources(this.intervalPicker1, "intervalPicker1");
            this.intervalPicker1.Name = "intervalPicker1";
            // 
            // lblNoActAlarm
            // 
            resources.ApplyResources(this.lblNoActAlarm, "lblNoActAlarm");
            this.lblNoActAlarm.Name = "lblNoActAlarm";
            // 
            // lblNoActionTimer
            // 
            resources.ApplyResources(this.lblNoActionTimer, "lblNoActionTimer");
            this.lblNoActionTimer.Name = "lblNoActionTimer";
            // 
            // lblAutoStart
            // 
            resources.ApplyResources(this.lblAutoStart, "lblAutoStart");
            this.lblAutoStart.Name = "lblAutoStart";
            // 
            // fncSelector2
            // 
            this.fncSelector2.ColorVisible = false;
            this.fncSelector2.DelayVisible = false;
            this.fncSelector2.FadeEnabled = false;
            this.fncSelector2.FncSelectorMode = be.cyladex.nbtfile.usercontrols.FncSelectorMode.NBTTable;
            this.fncSelector2.LayOut = "Service";
            this.fncSelector2.LevelVisible = false;
            resources.ApplyResources(this.fncSelector2, "fncSelector2");
            this.fncSelector2.Name = "fncSelector2";
            // 
            // fncSelector1
            // 
            this.fncSelector1.ColorVisible = false;
            this.fncSelector1.DelayVisible = false;
            this.fncSelector1.FadeEnabled = false;
            this.fncSelector1.FncSelectorMode = be.cyladex.nbtfile.usercontrols.FncSelectorMode.NBTTable;
            this.fncSelector1.LayOut = "Service";
            this.fncSelector1.LevelVisible = false;
            resources.ApplyResources(this.fncSelector1, "fncSelector1");
            this.fncSelector1.Name = "fncSelector1";
            // 
            // grbSpecials
            // 
            this.grbSpecials.Controls.Add(this.chbEnableLogging);
            this.grbSpecials.Controls.Add(this.chbBlinkOnError);
            this.grbSpecials.Controls.Add(this.dudDirectLong);
            this.grbSpecials.Controls.Add(this.dudBusLong);
            this.grbSpecials.Controls.Add(this.dudRelDelay);
            this.grbSpecials.Controls.Add(this.lblDirectLong);
            this.grbSpecials.Controls.Add(this.lblBusLong);
            this.grbSpecials.Controls.Add(this.lblRelDelay);
            resources.ApplyResources(this.grbSpecials, "grbSpecials");
            this.grbSpecials.Name = "grbSpecials";
            this.grbSpecials.TabStop = false;
            // 
            // chbEnableLogging
            // 
            resources.ApplyResources(this.chbEnableLogging, "chbEnableLogging");
            this.chbEnableLogging.Name = "chbEnableLogging";
            this.chbEnableLogging.UseVisualStyleBackColor = true;
            this.chbEnableLogging.CheckedChanged += new System.EventHandler(this.chbEnableLogging_CheckedChanged);
            // 
            // chbBlinkOnError
            // 
            resources.ApplyResources(this.chbBlinkOnError, "chbBlinkOnError");
            this.chbBlinkOnError.Checked = true;
            this.chbBlinkOnError.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbBlinkOnError.Name = "chbBlinkOnError";
            this.chbBlinkOnError.UseVisualStyleBackColor = true;
            this.chbBlinkOnError.CheckedChanged += new System.EventHandler(this.chbBlinkOnError_CheckedChanged);
            // 
            // dudDirectLong
            // 
            resources.ApplyResources(this.dudDirectLong, "dudDirectLong");
            this.dudDirectLong.Name = "dudDirectLong";
            this.dudDirectLong.ReadOnly = true;
            this.dudDirectLong.SelectedItemChanged += new System.EventHandler(this.dudDirectLong_SelectedItemChanged);
            // 
            // dudBusLong
            // 
            resources.ApplyResources(this.dudBusLong, "dudBusLong");
            this.dudBusLong.Name = "dudBusLong";
            this.dudBusLong.SelectedItemChanged += new System.EventHandler(this.dudBusLong_SelectedItemChanged);
            // 
            // dudRelDelay
            // 
            resources.ApplyResources(this.dudRelDelay, "dudRelDelay");
            this.dudRelDelay.Name = "dudRelDelay";
            this.dudRelDelay.ReadOnly = true;
            this.dudRelDelay.SelectedItemChanged += new System.EventHandler(this.dudRelDelay_SelectedItemChanged);
            // 
            // lblDirectLong
            // 
            resources.ApplyResources(this.lblDirectLong, "lblDirectLong");
            this.lblDirectLong.Name = "lblDirectLong";
            // 
            // lblBusLong
            // 
            resources.ApplyResources(this.lblBusLong, "lblBusLong");
            this.lblBusLong.Name = "lblBusLong";
            // 
            // lblRelDelay
            // 
            resources.ApplyResources(this.lblRelDelay, "lblRelDelay");
            this.lblRelDelay.Name = "lblRelDelay";
            // 
            // grbLanguage
            // 
            this.grbLanguage.Controls.Add(this.cmbLanguage);
            resources.ApplyResources(this.grbLanguage, "grbLanguage");
            this.grbLanguage.Name = "grbLanguage";
            this.grbLanguage.TabStop = false;
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLanguage, "cmbLanguage");
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectedIndexChanged);
            // 
            // tabSensor
            // 
            this.tabSensor.Controls.Add(this.grbEnery);
            this.tabSensor.Controls.Add(this.grbOthers);
            this.tabSensor.Controls.Add(this.grbTemperature);
            resources.ApplyResources(this.tabSensor, "tabSensor");
            this.tabSensor.Name = "tabSensor";
            this.tabSensor.UseVisualStyleBackColor = true;
            // 
            // grbEnery
            // 
            this.grbEnery.Controls.Add(this.btnCharts);
            this.grbEnery.Controls.Add(this.btnEnergyManagement);
            resources.ApplyResources(this.grbEnery, "grbEnery");
            this.grbEnery.Name = "grbEnery";
            this.grbEnery.TabStop = false;
            // 
            // btnCharts
            // 
            resources.ApplyResources(this.btnCharts, "btnCharts");
            this.btnCharts.Name = "btnCharts";
            this.btnCharts.UseVisualStyleBackColor = true;
            this.btnCharts.Click += new System.EventHandler(this.btnCharts_Click);
            // 
            // btnEnergyManagement
            // 
            resources.ApplyResources(this.btnEnergyManagement, "btnEnergyManagement");
            this.btnEnergyManagement.Name = "btnEnergyManagement";
            this.btnEnergyManagement.UseVisualStyleBackColor = true;
            this.btnEnergyManagement.Click += new System.EventHandler(this.btnEnergyManagement_Click);
            // 
            // grbOthers
            // 
            this.grbOthers.Controls.Add(this.dudHysLight);
            this.grbOthers.Controls.Add(this.dudHysHum);
            this.grbOthers.Controls.Add(this.lblHyslight);
            this.grbOthers.Controls.Add(this.lblHysHum);
            resources.ApplyResources(this.grbOthers, "grbOthers");
            this.grbOthers.Name = "grbOthers";
            this.grbOthers.TabStop = false;
            // 
            // dudHysLight
            // 
            resources.ApplyResources(this.dudHysLight, "dudHysLight");
            this.dudHysLight.Name = "dudHysLight";
            this.dudHysLight.SelectedItemChanged += new System.EventHandler(this.dudHysLight_SelectedItemChanged);
            this.dudHysLight.Leave += new System.EventHandler(this.dudHysLight_Leave);
            // 
            // dudHysHum
            // 
            resources.ApplyResources(this.dudHysHum, "dudHysHum");
            this.dudHysHum.Name = "dudHysHum";
            this.dudHysHum.SelectedItemChanged += new System.EventHandler(this.dudHysHum_SelectedItemChanged);
            this.dudHysHum.Leave += new System.EventHandler(this.dudHysHum_Leave);
            // 
            // lblHyslight
            // 
            resources.ApplyResources(this.lblHyslight, "lblHyslight");
            this.lblHyslight.Name = "lblHyslight";
            // 
            // lblHysHum
            // 
            resources.ApplyResources(this.lblHysHum, "lblHysHum");
            this.lblHysHum.Name = "lblHysHum";
            // 
            // grbTemperature
            // 
            this.grbTemperature.Controls.Add(this.chbAutoZoneON);
            this.grbTemperature.Controls.Add(this.chbAutoModus);
            this.grbTemperature.Controls.Add(this.lblCoolCyclus);
            this.grbTemperature.Controls.Add(this.lblHeatCyclus);
            this.grbTemperature.Controls.Add(this.dudFrost);
            this.grbTemperature.Controls.Add(this.dudDelta);
            this.grbTemperature.Controls.Add(this.dudTemp);
            this.grbTemperature.Controls.Add(this.cmbCooling);
            this.grbTemperature.Controls.Add(this.cmbHeating);
            this.grbTemperature.Controls.Add(this.lblFrost);
            this.grbTemperature.Controls.Add(this.lblDelta);
            this.grbTemperature.Controls.Add(this.lblTemp);
            this.grbTemperature.Controls.Add(this.lblCooling);
            this.grbTemperature.Controls.Add(this.lblHeating);
            resources.ApplyResources(this.grbTemperature, "grbTemperature");
            this.grbTemperature.Name = "grbTemperature";
            this.grbTemperature.TabStop = false;
            // 
            // chbAutoZoneON
            // 
            resources.ApplyResources(this.chbAutoZoneON, "chbAutoZoneON");
            this.chbAutoZoneON.Name = "chbAutoZoneON";
            this.toolTip1.SetToolTip(this.chbAutoZoneON, resources.GetString("chbAutoZoneON.ToolTip"));
            this.chbAutoZoneON.UseVisualStyleBackColor = true;
            // 
            // chbAutoModus
            // 
            resources.ApplyResources(this.chbAutoModus, "chbAutoModus");
            this.chbAutoModus.Name = "chbAutoModus";
            this.chbAutoModus.CheckedChanged += new System.EventHandler(this.chbAutoModus_CheckedChanged);
            // 
            // lblCoolCyclus
            // 
            resources.ApplyResources(this.lblCoolCyclus, "lblCoolCyclus");
            this.lblCoolCyclus.Name = "lblCoolCyclus";
            // 
            // lblHeatCyclus
            // 
            resources.ApplyResources(this.lblHeatCyclus, "lblHeatCyclus");
            this.lblHeatCyclus.Name = "lblHeatCyclus";
            // 
            // dudFrost
            // 
            resources.ApplyResources(this.dudFrost, "dudFrost");
            this.dudFrost.Name = "dudFrost";
            this.dudFrost.SelectedItemChanged += new System.EventHandler(this.dudFrost_SelectedItemChanged);
            this.dudFrost.Leave += new System.EventHandler(this.dudFrost_Leave);
            // 
            // dudDelta
            // 
            resources.ApplyResources(this.dudDelta, "dudDelta");
            this.dudDelta.Name = "dudDelta";
            this.dudDelta.SelectedItemChanged += new System.EventHandler(this.dudDelta_SelectedItemChanged);
            this.dudDelta.Leave += new System.EventHandler(this.dudDelta_Leave);
            // 
            // dudTemp
            // 
            resources.ApplyResources(this.dudTemp, "dudTemp");
            this.dudTemp.Name = "dudTemp";
            this.dudTemp.SelectedItemChanged += new System.EventHandler(this.dudTemp_SelectedItemChanged);
            this.dudTemp.Leave += new System.EventHandler(this.dudTemp_Leave);
            // 
            // cmbCooling
            // 
            this.cmbCooling.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCooling.FormattingEnabled = true;
            resources.ApplyResources(this.cmbCooling, "cmbCooling");
            this.cmbCooling.Name = "cmbCooling";
            this.cmbCooling.SelectedIndexChanged += new System.EventHandler(this.cmbCooling_SelectedIndexChanged);
            // 
            // cmbHeating
            // 
            this.cmbHeating.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHeating.FormattingEnabled = true;
            resources.ApplyResources(this.cmbHeating, "cmbHeating");
            this.cmbHeating.Name = "cmbHeating";
            this.cmbHeating.SelectedIndexChanged += new System.EventHandler(this.cmbHeating_SelectedIndexChanged);
            // 
            // lblFrost
            // 
            resources.ApplyResources(this.lblFrost, "lblFrost");
            this.lblFrost.Name = "lblFrost";
            // 
            // lblDelta
            // 
            resources.ApplyResources(this.lblDelta, "lblDelta");
            this.lblDelta.Name = "lblDelta";
            // 
            // lblTemp
            // 
            resources.ApplyResources(this.lblTemp, "lblTemp");
            this.lblTemp.Name = "lblTemp";
            // 
            // lblCooling
            // 
            resources.ApplyResources(this.lblCooling, "lblCooling");
            this.lblCooling.Name = "lblCooling";
            // 
            // lblHeating
            // 
            resources.ApplyResources(this.lblHeating, "lblHeating");
            this.lblHeating.Name = "lblHeating";
            // 
            // tbDayLight
            // 
            this.tbDayLight.Controls.Add(this.tblMainLightColorSettings);
            resources.ApplyResources(this.tbDayLight, "tbDayLight");
            this.tbDayLight.Name = "tbDayLight";
            this.tbDayLight.UseVisualStyleBackColor = true;
            // 
            // tblMainLightColorSettings
            // 
            resources.ApplyResources(this.tblMainLightColorSettings, "tblMainLightColorSettings");
            this.tblMainLightColorSettings.Controls.Add(this.grbHumanCentricLighting, 0, 0);
            this.tblMainLightColorSettings.Name = "tblMainLightColorSettings";
            // 
            // grbHumanCentricLighting
            // 
            resources.ApplyResources(this.grbHumanCentricLighting, "grbHumanCentricLighting");
            this.grbHumanCentricLighting.Name = "grbHumanCentricLighting";
            this.grbHumanCentricLighting.TabStop = false;
            // 
            // tabDateTime
            // 
            this.tabDateTime.Controls.Add(this.grbTime);
            this.tabDateTime.Controls.Add(this.grbWorkdays);
            resources.ApplyResources(this.tabDateTime, "tabDateTime");
            this.tabDateTime.Name = "tabDateTime";
            this.tabDateTime.UseVisualStyleBackColor = true;
            // 
            // grbTime
            // 
            this.grbTime.Controls.Add(this.rdbPcTime);
            this.grbTime.Controls.Add(this.rdbNetTime);
            this.grbTime.Controls.Add(this.cmbTimeZone);
            this.grbTime.Controls.Add(this.lblTimeZone);
            resources.ApplyResources(this.grbTime, "grbTime");
            this.grbTime.Name = "grbTime";
            this.grbTime.TabStop = false;
            // 
            // rdbPcTime
            // 
            resources.ApplyResources(this.rdbPcTime, "rdbPcTime");
            this.rdbPcTime.Name = "rdbPcTime";
            this.rdbPcTime.TabStop = true;
            this.rdbPcTime.UseVisualStyleBackColor = true;
            this.rdbPcTime.CheckedChanged += new System.EventHandler(this.rdbPcTime_CheckedChanged);
            // 
            // rdbNetTime
            // 
            resources.ApplyResources(this.rdbNetTime, "rdbNetTime");
            this.rdbNetTime.Name = "rdbNetTime";
            this.rdbNetTime.TabStop = true;
            this.rdbNetTime.UseVisualStyleBackColor = true;
            // 
            // cmbTimeZone
            // 
            this.cmbTimeZone.FormattingEnabled = true;
            resources.ApplyResources(this.cmbTimeZone, "cmbTimeZone");
            this.cmbTimeZone.Name = "cmbTimeZone";
            this.cmbTimeZone.SelectedIndexChanged += new System.EventHandler(this.cmbTimeZone_SelectedIndexChanged);
            // 
            // lblTimeZone
            // 
            resources.ApplyResources(this.lblTimeZone, "lblTimeZone");
            this.lblTimeZone.Name = "lblTimeZone";
            // 
            // grbWorkdays
            // 
            this.grbWorkdays.Controls.Add(this.chbSunday);
            this.grbWorkdays.Controls.Add(this.chbSaturday);
            this.grbWorkdays.Controls.Add(this.chbFriday);
            this.grbWorkdays.Controls.Add(this.chbThursday);
            this.grbWorkdays.Controls.Add(this.chbWednesday);
            this.grbWorkdays.Controls.Add(this.chbTuesday);
            this.grbWorkdays.Controls.Add(this.chbMonday);
            resources.ApplyResources(this.grbWorkdays, "grbWorkdays");
            this.grbWorkdays.Name = "grbWorkdays";
            this.grbWorkdays.TabStop = false;
            // 
            // chbSunday
            // 
            resources.ApplyResources(this.chbSunday, "chbSunday");
            this.chbSunday.Name = "chbSunday";
            this.chbSunday.Tag = "6";
            this.chbSunday.CheckedChanged += new System.EventHandler(this.chbWorkday_CheckedChanged);
            // 
            // chbSaturday
            // 
            resources.ApplyResources(this.chbSaturday, "chbSaturday");
            this.chbSaturday.Name = "chbSaturday";
            this.chbSaturday.Tag = "5";
            this.chbSaturday.CheckedChanged += new System.EventHandler(this.chbWorkday_CheckedChanged);
            // 
            // chbFriday
            // 
            resources.ApplyResources(this.chbFriday, "chbFriday");
            this.chbFriday.Name = "chbFriday";
            this.chbFriday.Tag = "4";
            this.chbFriday.CheckedChanged += new System.EventHandler(this.chbWorkday_CheckedChanged);
            // 
            // chbThursday
            // 
            resources.ApplyResources(this.chbThursday, "chbThursday");
            this.chbThursday.Name = "chbThursday";
            this.chbThursday.Tag = "3";
            this.chbThursday.CheckedChanged += new System.EventHandler(this.chbWorkday_CheckedChanged);
            // 
            // chbWednesday
            // 
            resources.ApplyResources(this.chbWednesday, "chbWednesday");
            this.chbWednesday.Name = "chbWednesday";
            this.chbWednesday.Tag = "2";
            this.chbWednesday.CheckedChanged += new System.EventHandler(this.chbWorkday_CheckedChanged);
            // 
            // chbTuesday
            // 
            resources.ApplyResources(this.chbTuesday, "chbTuesday");
            this.chbTuesday.Name = "chbTuesday";
            this.chbTuesday.Tag = "1";
            this.chbTuesday.CheckedChanged += new System.EventHandler(this.chbWorkday_CheckedChanged);
            // 
            // chbMonday
            // 
            resources.ApplyResources(this.chbMonday, "chbMonday");
            this.chbMonday.Name = "chbMonday";
            this.chbMonday.Tag = "0";
            this.chbMonday.CheckedChanged += new System.EventHandler(this.chbWorkday_CheckedChanged);
            // 
            // tabMail
            // 
            this.tabMail.Controls.Add(this.pnlSubscriptionInfo);
            this.tabMail.Controls.Add(this.chkSecureMail);
            this.tabMail.Controls.Add(this.txbSenderName);
            this.tabMail.Controls.Add(this.lblSenderName);
            this.tabMail.Controls.Add(this.txbSenderAdres);
            this.tabMail.Controls.Add(this.lblSenderAdres);
            this.tabMail.Controls.Add(this.txbSMTPPort);
            this.tabMail.Controls.Add(this.lpbSMTPPort);
            this.tabMail.Controls.Add(this.txbSMTPServer);
            this.tabMail.Controls.Add(this.lblSMTPserver);
            resources.ApplyResources(this.tabMail, "tabMail");
            this.tabMail.Name = "tabMail";
            this.tabMail.UseVisualStyleBackColor = true;
            // 
            // pnlSubscriptionInfo
            // 
            this.pnlSubscriptionInfo.Controls.Add(this.lblSubscriptionInfo);
            this.pnlSubscriptionInfo.Controls.Add(this.linkLabel1);
            resources.ApplyResources(this.pnlSubscriptionInfo, "pnlSubscriptionInfo");
            this.pnlSubscriptionInfo.Name = "pnlSubscriptionInfo";
            // 
            // lblSubscriptionInfo
            // 
            resources.ApplyResources(this.lblSubscriptionInfo, "lblSubscriptionInfo");
            this.lblSubscriptionInfo.Name = "lblSubscriptionInfo";
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // chkSecureMail
            // 
            resources.ApplyResources(this.chkSecureMail, "chkSecureMail");
            this.chkSecureMail.Name = "chkSecureMail";
            this.chkSecureMail.UseVisualStyleBackColor = true;
            this.chkSecureMail.CheckedChanged += new System.EventHandler(this.chkSecureMail_CheckedChanged);
            // 
            // txbSenderName
            // 
            resources.ApplyResources(this.txbSenderName, "txbSenderName");
            this.txbSenderName.Name = "txbSenderName";
            this.txbSenderName.TextChanged += new System.EventHandler(this.txbSenderName_TextChanged);
            // 
            // lblSenderName
            // 
            resources.ApplyResources(this.lblSenderName, "lblSenderName");
            this.lblSenderName.Name = "lblSenderName";
            // 
            // txbSenderAdres
            // 
            resources.ApplyResources(this.txbSenderAdres, "txbSenderAdres");
            this.txbSenderAdres.Name = "txbSenderAdres";
            this.txbSenderAdres.TextChanged += new System.EventHandler(this.txbSenderAdres_TextChanged);
            // 
            // lblSenderAdres
            // 
            resources.ApplyResources(this.lblSenderAdres, "lblSenderAdres");
            this.lblSenderAdres.Name = "lblSenderAdres";
            // 
            // txbSMTPPort
            // 
            resources.ApplyResources(this.txbSMTPPort, "txbSMTPPort");
            this.txbSMTPPort.Name = "txbSMTPPort";
            this.txbSMTPPort.TextChanged += new System.EventHandler(this.txbSMTPPort_TextChanged);
            // 
            // lpbSMTPPort
            // 
            resources.ApplyResources(this.lpbSMTPPort, "lpbSMTPPort");
            this.lpbSMTPPort.Name = "lpbSMTPPort";
            // 
            // txbSMTPServer
            // 
            resources.ApplyResources(this.txbSMTPServer, "txbSMTPServer");
            this.txbSMTPServer.Name = "txbSMTPServer";
            this.txbSMTPServer.TextChanged += new System.EventHandler(this.txbSMTPServer_TextChanged);
            // 
            // lblSMTPserver
            // 
            resources.ApplyResources(this.lblSMTPserver, "lblSMTPserver");
            this.lblSMTPserver.Name = "lblSMTPserver";
            // 
            // tabCardSoft
            // 
            this.tabCardSoft.Controls.Add(this.groupBox1);
            this.tabCardSoft.Controls.Add(this.grbManageCardsoft);
            resources.ApplyResources(this.tabCardSoft, "tabCardSoft");
            this.tabCardSoft.Name = "tabCardSoft";
            this.tabCardSoft.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txbRecipients);
            this.groupBox1.Controls.Add(this.lblRecipients);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // txbRecipients
            // 
            this.txbRecipients.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.txbRecipients, "txbRecipients");
            this.txbRecipients.InfoText = "Enter recipients, seperate multiple addresses by a \';\'";
            this.txbRecipients.KeyPressedAction = null;
            this.txbRecipients.Name = "txbRecipients";
            this.txbRecipients.UsePasswordChar = false;
            // 
            // lblRecipients
            // 
            resources.ApplyResources(this.lblRecipients, "lblRecipients");
            this.lblRecipients.Name = "lblRecipients";
            // 
            // grbManageCardsoft
            // 
            this.grbManageCardsoft.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.grbManageCardsoft, "grbManageCardsoft");
            this.grbManageCardsoft.Name = "grbManageCardsoft";
            this.grbManageCardsoft.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.rdbManageByUsers);
            this.panel2.Name = "panel2";
            // 
            // rdbManageByUsers
            // 
            resources.ApplyResources(this.rdbManageByUsers, "rdbManageByUsers");
            this.rdbManageByUsers.Name = "rdbManageByUsers";
            this.rdbManageByUsers.TabStop = true;
            this.rdbManageByUsers.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.rdbManageByGroups);
            this.panel1.Name = "panel1";
            // 
            // rdbManageByGroups
            // 
            resources.ApplyResources(this.rdbManageByGroups, "rdbManageByGroups");
            this.rdbManageByGroups.Name = "rdbManageByGroups";
            this.rdbManageByGroups.TabStop = true;
            this.rdbManageByGroups.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.rdbManageByUsersAndGroups);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // rdbManageByUsersAndGroups
            // 
            resources.ApplyResources(this.rdbManageByUsersAndGroups, "rdbManageByUsersAndGroups");
            this.rdbManageByUsersAndGroups.Name = "rdbManageByUsersAndGroups";
            this.rdbManageByUsersAndGroups.TabStop = true;
            this.rdbManageByUsersAndGroups.UseMnemonic = false;
            this.rdbManageByUsersAndGroups.UseVisualStyleBackColor = true;
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this.btnImportTV);
            this.tabSettings.Controls.Add(this.btnTVSettings);
            this.tabSettings.Controls.Add(this.grbSorting);
            resources.ApplyResources(this.tabSettings, "tabSettings");
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.UseVisualStyleBackColor = true;
            // 
            // btnImportTV
            // 
            resources.ApplyResources(this.btnImportTV, "btnImportTV");
            this.btnImportTV.Name = "btnImportTV";
            this.btnImportTV.Click += new System.EventHandler(this.btnImportTV_Click);
            // 
            // btnTVSettings
            // 
            resources.ApplyResources(this.btnTVSettings, "btnTVSettings");
            this.btnTVSettings.Name = "btnTVSettings";
            this.btnTVSettings.Click += new System.EventHandler(this.btnTVSettings_Click);
            // 
            // grbSorting
            // 
            this.grbSorting.Controls.Add(this.rdbSortAlphabetical);
            this.grbSorting.Controls.Add(this.rdbSortByIcon);
            this.grbSorting.Controls.Add(this.rdbSortByRoom);
            this.grbSorting.Controls.Add(this.rdbNoSorting);
            resources.ApplyResources(this.grbSorting, "grbSorting");
            this.grbSorting.Name = "grbSorting";
            this.grbSorting.TabStop = false;
            // 
            // rdbSortAlphabetical
            // 
            resources.ApplyResources(this.rdbSortAlphabetical, "rdbSortAlphabetical");
            this.rdbSortAlphabetical.Name = "rdbSortAlphabetical";
            this.rdbSortAlphabetical.Tag = "3";
            this.rdbSortAlphabetical.CheckedChanged += new System.EventHandler(this.Sorting_CheckedChanged);
            // 
            // rdbSortByIcon
            // 
            resources.ApplyResources(this.rdbSortByIcon, "rdbSortByIcon");
            this.rdbSortByIcon.Name = "rdbSortByIcon";
            this.rdbSortByIcon.Tag = "2";
            this.rdbSortByIcon.CheckedChanged += new System.EventHandler(this.Sorting_CheckedChanged);
            // 
            // rdbSortByRoom
            // 
            resources.ApplyResources(this.rdbSortByRoom, "rdbSortByRoom");
            this.rdbSortByRoom.Name = "rdbSortByRoom";
            this.rdbSortByRoom.Tag = "1";
            this.rdbSortByRoom.CheckedChanged += new System.EventHandler(this.Sorting_CheckedChanged);
            // 
            // rdbNoSorting
            // 
            resources.ApplyResources(this.rdbNoSorting, "rdbNoSorting");
            this.rdbNoSorting.Checked = true;
            this.rdbNoSorting.Name = "rdbNoSorting";
            this.rdbNoSorting.TabStop = true;
            this.rdbNoSorting.Tag = "0";
            this.rdbNoSorting.CheckedChanged += new System.EventHandler(this.Sorting_CheckedChanged);
            // 
            // tabRGB
            // 
            this.tabRGB.Controls.Add(this.btnDown);
            this.tabRGB.Controls.Add(this.btnUp);
            this.tabRGB.Controls.Add(this.btnRemove);
            this.tabRGB.Controls.Add(this.btnEdit);
            this.tabRGB.Controls.Add(this.btnAdd);
            this.tabRGB.Controls.Add(this.lsbColors);
            resources.ApplyResources(this.tabRGB, "tabRGB");
            this.tabRGB.Name = "tabRGB";
            this.tabRGB.UseVisualStyleBackColor = true;
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lsbColors
            // 
            this.lsbColors.FormattingEnabled = true;
            resources.ApplyResources(this.lsbColors, "lsbColors");
            this.lsbColors.Name = "lsbColors";
            this.lsbColors.SelectedIndexChanged += new System.EventHandler(this.lsbColors_SelectedIndexChanged);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 15000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ShowAlways = true;
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.CancelVisible = true;
            this.okCancelPanel1.Name = "okCancelPanel1";
            this.okCancelPanel1.OKButtonText = "OK";
            // 
            // FormOption
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.okCancelPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOption";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tabControl.ResumeLayout(false);
            this.tabSystems.ResumeLayout(false);
            this.grbSecurity.ResumeLayout(false);
            this.grbSecurity.PerformLayout();
            this.grbUser2.ResumeLayout(false);
            this.grbUser2.PerformLayout();
            this.grbUser1.ResumeLayout(false);
            this.grbUser1.PerformLayout();
            this.tabOption.ResumeLayout(false);
            this.grbService.ResumeLayout(false);
            this.grbService.PerformLayout();
            this.grbSpecials.ResumeLayout(false);
            this.grbSpecials.PerformLayout();
            this.grbLanguage.ResumeLayout(false);
            this.tabSensor.ResumeLayout(false);
            this.grbEnery.ResumeLayout(false);
            this.grbOthers.ResumeLayout(false);
            this.grbOthers.PerformLayout();
            this.grbTemperature.ResumeLayout(false);
            this.grbTemperature.PerformLayout();
            this.tbDayLight.ResumeLayout(false);
            this.tblMainLightColorSettings.ResumeLayout(false);
            this.tabDateTime.ResumeLayout(false);
            this.grbTime.ResumeLayout(false);
            this.grbTime.PerformLayout();
            this.grbWorkdays.ResumeLayout(false);
            this.grbWorkdays.PerformLayout();
            this.tabMail.ResumeLayout(false);
            this.tabMail.PerformLayout();
            this.pnlSubscriptionInfo.ResumeLayout(false);
            this.pnlSubscriptionInfo.PerformLayout();
            this.tabCardSoft.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grbManageCardsoft.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tabSettings.ResumeLayout(false);
            this.grbSorting.ResumeLayout(false);
            this.grbSorting.PerformLayout();
            this.tabRGB.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
