/*
 * Holds the main window's state and the switch that turns the diagnostics view on and off. Most
 * fields are controls, menu items and shared resources; the logic here lives in ActiveFunctionType
 * and ChangeTechGuiVisible. Turning diagnostics on takes the active central unit's port from
 * mConnector, attaches this form's report handlers, subscribes message types 134 and 5, and starts
 * a DeviceUpdater on that port before showing pnlDiagnostics and calling InitDiagnostics. Turning
 * it off undoes this: it stops the updater, detaches handlers, unsubscribes, stops the interface
 * tester thread, clears the diagnostic panels and disposes the diagnostic devices.
 * ActiveFunctionType copies each change into the current updater so both hold the same value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading;
using System.Windows.Forms;
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.Messages;
using be.cyladex.communication.socket;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.screentables;
using be.cyladex.prosoft.diagnostics;
using be.cyladex.prosoft.connections;
using be.cyladex.prosoft.forms.gui;
using be.cyladex.prosoft.usercontrols;
using be.cyladex.prosoft.cardsoft;


namespace be.cyladex.prosoft.forms
{
    public partial class FormMain : Form, INotifyPropertyChanged
    {
        /// <summary>
        /// Diagnostics table used by the teardown in ChangeTechGuiVisible, which disposes every
        /// device returned by GetDevices, clears the table and sets this field to null.
        /// </summary>
        private Tabel dTabel;
        private TTRadioButton btnRelais;
        private TTRadioButton btnDimmer;
        private TTRadioButton btnMotor;
        private TTRadioButton btnDigInp;
        private TTRadioButton btnAnaInp;
        private TTRadioButton btnOther;
        private TTRadioButton btnInterfaces;
        private TTRadioButton btnMonitor;
        private TTRadioButton btnAudioZones;
        private System.Windows.Forms.RadioButton btnSearchInterfaces;
        private System.Windows.Forms.RadioButton btnStopSearch;
        private System.Windows.Forms.ComboBox cmbBussen;
        private System.Windows.Forms.ComboBox cmbInOuts;
        private GroupBox grbSearch;
        private SplitContainer spcDiagnosticsV;
        private SplitContainer spcDiagnosticsH;
        private ItemPanel pnlItems;
        private System.Windows.Forms.Panel pnlInterfaces;
        private System.Windows.Forms.Panel pnlLogs;
        private System.Windows.Forms.Panel pnlLogBtns;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.ListBox lsbLogs;
        /// <summary>
        /// Updater bound to mPort, created and started anew each time the diagnostics view is
        /// turned on. The teardown stops it but does not set the field to null, so
        /// ActiveFunctionType keeps writing CurrentFunction to the last instance.
        /// </summary>
        private DeviceUpdater mDevUpdater;
        /// <summary>
        /// Port of the active central unit, taken from mConnector when diagnostics start. The
        /// teardown uses it to detach handlers and unsubscribe, and skips all of that while it is
        /// null.
        /// </summary>
        private ITdsConnectionService mPort;
        private InterfaceMemoryProgressReportMessage lastMessage;
        private FormUpgrade currentUpgradeForm;
        private System.Windows.Forms.Label lblDiagnostics;
        private System.Windows.Forms.Label lblBussen;
        private System.Windows.Forms.Label lblInOuts;
        /// <summary>
        /// Backing value of ActiveFunctionType; it starts at 0, the teardown resets it to 0, and a
        /// function log is only sent on teardown while it is non-zero.
        /// </summary>
        private int _activeFunctionType = 0;
        /// <summary>
        /// Interface tester run on IntThread; the teardown sets its mStopRunning flag to end that
        /// thread.
        /// </summary>
        private InterfaceTester mITester;

        /// <summary>
        /// Thread running the interface tester; the teardown interrupts it and waits at most 5000
        /// ms for it to end.
        /// </summary>
        private Thread IntThread;
        private DataGridView dtgDiagnostics;
        private System.Windows.Forms.Panel pnlCenter;
        private System.Windows.Forms.Panel pnlLeft;
        private System.Windows.Forms.Panel pnlRight;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlTopTop;

        /// <summary>
        /// Diagnostic devices sorted by address. SortedList rejects a second entry with the same
        /// key, so each address appears at most once. The teardown disposes every value but leaves
        /// the list itself in place.
        /// </summary>
        SortedList<TTAdres, TTDiagDevice> filteredDiagDevices;
        bool mIconChanging = false;
        bool mRoomChanging = false;
        /// <summary>
        /// Set while the teardown branch of ChangeTechGuiVisible runs; any call to that method made
        /// meanwhile returns at once.
        /// </summary>
        bool mTechGuiChanging = false;
        int mLeftPage = 0;
        int mNumberPages = 0;

        /// <summary>
        /// Public image lists created together with the form; they start empty.
        /// </summary>
        public ImageList mImg64 = new ImageList();
        public ImageList mImg32 = new ImageList();

        private List<InAccessiblePanel> RechtHoeken;

        private Point mClickPos = new Point(0, 0);
        private Size mOriginalSize;
        private Image mOriginalImage;
        private Cursor mRotateCursor;
        private ScreenVisualiser mVisualiser;

        #region Rotation values
        private double rota2;
        private double rotb2;
        private double rotc2;
        private double rota;
        private double rotb;
        private double rotcos;
        private double rotm;
        private double rotwhalf;
        private double rothhalf;
        private double rotangle;
        #endregion

        private OpenFileDialog DlgOpen;
        private Dictionary<ConnectionStatus, string> _connectionStatusLabels;

        /// <summary>
        /// These shared objects start as null and stay null until assigned, so code reading them
        /// must run after that assignment.
        /// </summary>
        public ShortNames ShortNames = null;
        public ClsGlb Glb = null;
        public System.Resources.ResourceManager RsmPic = null;
        public System.Resources.ResourceManager RsmText = null;
        public System.Resources.ResourceManager RsmPro = null;
        public System.Resources.ResourceManager RsmGui = null;
        public System.Resources.ResourceManager RsmSsh = null;
        public System.Resources.ResourceManager RsmPS = null;
        public System.Resources.ResourceManager RmIR = null;
        public System.Resources.ResourceManager RsmList = null;

        private int mSystem = -1;
        /// <summary>
        /// Connection lookup per central unit; ChangeTechGuiVisible calls GetConnectionForKey on it
        /// without a null check, so it must be set before that method runs.
        /// </summary>
        public CentraleConnector mConnector;

        private CredentialChangingDialog mCcd;

        private CentralUnit _activeCentral;
        public SortedList<int, be.cyladex.guitable.guitable.GuiRoom> guirooms;

        #region Rooms

        private GuiDragButton FrmDrag;
        public FormCom mFrmSsh = null;
        public FormProduction mFrmProd = null;

        #endregion

        #region GUI creation
        public be.cyladex.guitable.guitable.RasteredImagePanel pnlGUI;
        private Thread GuiThread;
        private Thread OLEDThread;
        private TreeNode nodeNotUsed;
        private TreeNode nodeNoOutputs;
        private TreeNode nodeRoomNotUsed;
        #endregion

        #region print screen
        private SaveFileDialog DlgSave;
        private PrintDocument DocPrint;

        #endregion

        private ToolStrip tstMode;
        public ToolStripButton tsbProsoft;
        public ToolStripButton tsbTimesoft;
        public ToolStripButton tsbCardsoft;
        public ToolStripButton tsbAVsoft;
        private ToolStripContainer toolStripContainer2;
        private ToolStripContainer toolStripContainer1;
        private SplitContainer spcTimesoft;
        private PictureBox picLogo;
        private TreeView trvList;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem mICROSToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem printToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem roomsToolStripMenuItem;
        private ToolStripMenuItem outputsToolStripMenuItem;
        private ToolStripMenuItem inputsOtherToolStripMenuItem;
        private ToolStripMenuItem tsmEditIrdb;
        private ToolStripMenuItem functionsToolStripMenuItem;
        private ToolStripMenuItem hUGEPROJECTToolStripMenuItem;
        private ToolStripMenuItem extraToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem hierarchiclistToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStrip tstProsoft;
        private ToolStrip tstVoice;
        private ToolStripButton DeleteVoiceConfig;
        private ToolStripButton ExportVoiceConfig;
        private ToolStripButton Rooms;
        private ToolStripButton Outputs;
        private ToolStripButton Inputs;
        private ToolStripButton tsbFunctions;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton Options;
        private ToolStripButton tsbDiagnostics1;
        private ToolStripButton HierarchicList;
        private ToolStrip tstTimesoft;
        private ToolStripButton EditClockToolStripButton;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton toolStripButton1;
        private TreeView trvClocks;
        private ToolStripButton newContClocktoolStripButton;
        private ToolStripButton newWorkClocktoolStripButton;
        private ToolStripButton newWkndClocktoolStripButton;
        private ToolStripButton newPresClocktoolStripButton;
        private ToolStripButton newSpecClocktoolStripButton;
        private ToolStripButton DeleteClockToolStripButton;
        private System.Windows.Forms.Panel pnlCardSoft;
        private ToolStrip tstCardSoft;
        private TableLayoutPanel tableLayoutPanel1;
        private TIMESOFT_Day_Panel pnlTuesDay;
        private TIMESOFT_Day_Panel pnlWednesDay;
        private TIMESOFT_Day_Panel pnlThursDay;
        private TIMESOFT_Day_Panel pnlFriDay;
        private TIMESOFT_Day_Panel pnlSaturDay;
        private TIMESOFT_Day_Panel pnlSunday;
        private ToolStripContainer ClokListtoolStripContainer;
        private ToolStrip RegimesToolStrip;
        private ToolStripButton tsbShowCont;
        private ToolStripButton tsbShowWorkday;
        private ToolStripButton tsbShowWeekend;
        private ToolStripButton tsbShowPresence;
        private ToolStripButton tsbShowSpecial;
        private TIMESOFT_Day_Panel pnlMonday;
        private TableLayoutPanel tlpWeek;
        private TableLayoutPanel tableLayoutPanel2;
        private ContextMenuStrip cmsSelectClock;
        private DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Button btnNextWeek;
        private ToolTip toolTip1;
        private ToolStrip tstGeneral;
        private ToolStrip tstCentralUnit;
        private ToolStripButton newToolStripButton;
        private ToolStripButton openToolStripButton;
        private ToolStripButton saveToolStripButton;
        private ToolStripButton printToolStripButton;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripButton Transmit;
        private ToolStripMenuItem editClocksToolStripMenuItem;
        private ToolStripMenuItem addContiniousClockToolStripMenuItem;
        private ToolStripMenuItem addWorkdayClockToolStripMenuItem;
        private ToolStripMenuItem addWeekendClockToolStripMenuItem;
        private ToolStripMenuItem addPresSimulationClockToolStripMenuItem;
        private ToolStripMenuItem addSpecialClockToolStripMenuItem;
        private ToolStripMenuItem addContiniousClockToolStripMenuItem1;
        private ToolStripMenuItem addWorkdayClockToolStripMenuItem1;
        private ToolStripMenuItem addWeekendClockToolStripMenuItem1;
        private ToolStripMenuItem addPresSimulationClockToolStripMenuItem1;
        private ToolStripMenuItem addSpecialClockToolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem editClockToolStripMenuItem;
        private ToolStripMenuItem deleteClockToolStripMenuItem;
        private ToolStripMenuItem editCardsToolStripMenuItem;
        private ToolStripMenuItem newCardToolStripMenuItem;
        private ToolStripMenuItem deleteCardToolStripMenuItem;
        private ToolStripMenuItem importCardsToolStripMenuItem;
        private ToolStripMenuItem importIrdbToolStripMenuItem;
        private System.Windows.Forms.Button btnPrevWeek;
        private TableLayoutPanel tlpTimeSoftDate;
        private System.Windows.Forms.Label lblMonday;
        private System.Windows.Forms.Label lblTuesday;
        private System.Windows.Forms.Label lblWednesday;
        private System.Windows.Forms.Label lblSunday;
        private System.Windows.Forms.Label lblSaturday;
        private System.Windows.Forms.Label lblFriday;
        private System.Windows.Forms.Label lblThursday;
        private SplitContainer spcGuisoft;
        private ToolStripButton tsbGuisoft;
        private ToolStripMenuItem editGuiToolStripMenuItem1;
        private ToolStripMenuItem DeleteGuiToolStripMenuItem;
        private ToolStrip tstGuisoft;
        private ToolStripButton GuiPropertiestoolStripButton;
        private SplitContainer spcGuiRooms;
        private System.Windows.Forms.ComboBox cmbRooms;
        private System.Windows.Forms.RadioButton rdbLight;
        private System.Windows.Forms.RadioButton rdbAll;
        private System.Windows.Forms.RadioButton rdbCamera;
        private System.Windows.Forms.RadioButton rdbAudio;
        private System.Windows.Forms.RadioButton rdbSensors;
        private System.Windows.Forms.RadioButton rdbMood;
        private System.Windows.Forms.RadioButton rdbMotor;
        private System.Windows.Forms.RadioButton rdbDevice;
        private ToolStripButton NewGuitoolStripButton;
        public ToolStripComboBox ListGuitoolStripComboBox;
        private ToolStripComboBox ListCentralUnits;
        private ToolStripButton DeleteGuitoolStripButton;
        private ListView lsvGuiRoomItems;
        private ImageList GuiItems16;
        private TabControl tbcGUIItemTabs;
        private TabPage tabFunctions;
        private TabPage tabControls;
        private ListView lsvGuiIcons;
        private ContextMenuStrip cmsGuiItem;
        private ToolStripMenuItem tsmEditGuiItem;
        private ToolStripMenuItem tsmDeleteGuiItem;
        private SplitContainer splitContainer1;
        private ToolStripMenuItem EditGuiToolStripMenuItem;
        private System.Windows.Forms.Panel pnlGuiScreen;
        private System.Windows.Forms.Button btnRight;
        private System.Windows.Forms.Button btnLeft;
        private ToolStripMenuItem selectActiveGUIToolStripMenuItem;
        private ToolStripMenuItem newGUIToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem LicensestoolStripMenuItem;
        private VScrollBar vScrollBar1;
        private HScrollBar hScrollBar1;
        private ToolStripMenuItem copyGuiItemToolStripMenuItem;
        private SplitContainer splitContainer2;
        private System.Windows.Forms.ComboBox cmbIcons;
        private SplitContainer splitContainer3;
        private System.Windows.Forms.ComboBox cmbIconsLib;
        private System.Windows.Forms.Label lblSelectRoom;
        private System.Windows.Forms.Label lblSelectIcon;
        private System.Windows.Forms.Label lblIconLib;
        private ToolStripMenuItem changeImageToolStripMenuItem;
        private ToolStripButton CopytoolStripButton2;
        private ToolStripMenuItem tsmCentralUnits;
        private ToolStripMenuItem dOIPToolStripMenuItem;
        private System.Windows.Forms.Panel pnlDiagnostics;
        private ToolStripMenuItem technicalGUIToolStripMenuItem;
        private ToolStripMenuItem documentationToolStripMenuItem;
        private ToolStripMenuItem technicalHandbookToolStripMenuItem;
        private ToolStripMenuItem dataSheetsToolStripMenuItem;
        private ToolStripMenuItem releaseNotesToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem ExportLibrariestoolStripMenuItem;
        private ToolStripMenuItem ImportLibrariestoolStripMenuItem;
        private System.Windows.Forms.Panel pnlGuiWithIconsRooms;
        private System.Windows.Forms.Panel pnlGuiIcons;
        private ToolStrip tstGuiRaster;
        private ToolStripButton tsbShowRaster;
        private ToolStripNumericUpDown tsnInterval;
        private ToolStripLabel tslInterval;
        private ToolStripLabel tslOffsetX;
        private ToolStripLabel tslOffsetY;
        private ToolStripNumericUpDown tsnOffsetX;
        private ToolStripNumericUpDown tsnOffsetY;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem releaseNotesToolStripMenuItem1;
        private ToolStripButton tsbMonitor;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem monitorToolStripMenuItem;
        private ToolStripMenuItem importGUIImagesgifToolStripMenuItem;
        private ToolStripMenuItem lightsToolStripMenuItem;
        private ToolStripMenuItem devicesToolStripMenuItem;
        private ToolStripMenuItem moodsToolStripMenuItem;
        private ToolStripMenuItem motorsToolStripMenuItem;
        private ToolStripMenuItem sensorToolStripMenuItem;
        private ToolStripMenuItem audioToolStripMenuItem;
        private ToolStripMenuItem cameraURLToolStripMenuItem;
        private ToolStripMenuItem usersToolStripMenuItem;
        private ToolStripMenuItem iPCamerasToolStripMenuItem;
        private ToolStrip toolStrip1;
        private ImageToolStripButton tsbAllClocks;
        private ImageToolStripButton tsbThermostat;
        private ImageToolStripButton tsbNonThermostat;
        private System.Windows.Forms.Panel panel1;
        private TableLayoutPanel tlpViewTimesoft;
        private be.cyladex.prosoft.avsoft.FrmAVSOFT pnlAVsoft;
        private GroupBox grbViewTimesoft;
        private GroupBox grbClockList;
        private System.Windows.Forms.Panel panel2;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem showAllClocksToolStripMenuItem;
        private ToolStripMenuItem showThermostatClocksToolStripMenuItem;
        private ToolStripMenuItem showAllnoneThermostatClocksToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripMenuItem showContiniousClocksToolStripMenuItem;
        private ToolStripMenuItem showWorkdayClocksToolStripMenuItem;
        private ToolStripMenuItem showWeekendClocksToolStripMenuItem;
        private ToolStripMenuItem showPrescenceSimulationTableToolStripMenuItem;
        private ToolStripMenuItem showSpecialClockTableToolStripMenuItem;
        private ContextMenuStrip cmsThermostatClocks;
        private TableLayoutPanel tlpThermostatZone;
        private System.Windows.Forms.Button btnPreviousZone;
        private System.Windows.Forms.Button btnNextZone;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbThermostatZone;
        private UsersOverviewVisual usersOverviewVisual1;
        private ToolStripButton tsbUsers;
        private ToolStripMenuItem pICOSToolStripMenuItem;
        private ContextMenuStrip cmsDeleteUnusedFunction;
        private ToolStripMenuItem deleteFunctionToolStripMenuItem;
        private ToolStripMenuItem communicationToolStripMenuItem1;
        private ToolStripMenuItem transmitToolStripMenuItem;
        private ToolStripMenuItem receiveToolStripMenuItem;
        private ToolStripMenuItem productionToolStripMenuItem;
        private ToolStripMenuItem createGUIFilesforActiveGUIToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem cloudToolStripMenuItem;
        private ToolStripButton tsbDaliSoft;
        private ToolStripButton tsbVoiceAssistance;
        private UcDaliAddressing ucDaliAddressing1;
        private ToolStripMenuItem openLocationToolstrip;
        private TableLayoutPanel tblMainPanel;
        private TableLayoutPanel tblTopToolStripPanel;
        private FlowLayoutPanel flpModuleToolStripContainer;
        private System.Windows.Forms.Panel pnlMain;
        private LogoutControl logOutControl;
        private LoginControl logInControl;
        private OfflineControl offlineControl;
        private System.Windows.Forms.Panel pnlLogin;
        private ToolStripMenuItem openAsTemplate;
        private ConfigureVoiceAssistance ucVoiceAssistance;

        /// <summary>
        /// Setting the current value again does nothing. A new value is also written to the
        /// updater's CurrentFunction, cast to byte; with no updater yet, only the field changes.
        /// </summary>
        private int ActiveFunctionType
        {
            get
            {
                return _activeFunctionType;
            }
            set
            {
                // Early return keeps repeated writes away from the updater; setting 3 twice in a
                // row updates CurrentFunction once.
                if (_activeFunctionType == value)
                    return;
                _activeFunctionType = value;
                if (mDevUpdater != null)
                    mDevUpdater.CurrentFunction = (byte)_activeFunctionType;
            }
        }

        /// <summary>
        /// Toggles the diagnostics view. It activates only when the menu item is unchecked and the
        /// active central's connection has a port; in every other case, including an unchecked item
        /// with no port, it runs the teardown branch, which unchecks both the menu item and the
        /// diagnostics toolbar button.
        /// </summary>
        private void ChangeTechGuiVisible()
        {
            // Returns during a running teardown, which can be re-entered through
            // Application.DoEvents in the branch below.
            if (mTechGuiChanging)
                return;
            // The connection is looked up by ActiveCentrale.Nr, so ActiveCentrale must be set and
            // the connector must return a connection for that key before this runs.
            if (!technicalGUIToolStripMenuItem.Checked &&
                mConnector.GetConnectionForKey(ActiveCentrale.Nr)
                    .TdsPort != null)
            {
                int central_index = ActiveCentrale.Nr - 1;

                // The port is stored in mPort so the teardown can later detach from the same
                // object it subscribed to.
                mPort = mConnector.GetConnectionForKey(ActiveCentrale.Nr).TdsPort;
                // Each handler is attached only when the port's matching Has...Listener check for
                // this form returns false.
                if (!mPort.HasExtReportListener(this))
                {
                    mPort.ExtReport += new ExtReportEventHandler(mPort_ExtReport);
                }
                if (!mPort.HasUpgradeReportListener(this))
                {
                    mPort.UpgradeReport += new TDSPortReportEventHandler(mPort_UpgradeReport);
                }
                if (!mPort.HasLogReportListener(this))
                {
                    mPort.LogReport += new LogReportEventHandler(mPort_LogReport);
                }
                // Action 1 is sent here for message types 134 and 5, and the teardown sends Action
                // 0 for the same two types; both lists must change together.
                mPort.SendSubscribeInterfaceMessage(new SubscribeInterfaceMessage() { Action = 1, MessageType = 134 });
                mPort.SendSubscribeInterfaceMessage(new SubscribeInterfaceMessage() { Action = 1, MessageType = 5 });
                // The teardown detaches this handler together with the unsubscribe messages,
                // inside the same mPort null check.
                mPort.InterfaceMemoryProgressReport += new InterfaceMemoryProgressEventHandler(mPort_InterfaceMemoryProgressReport);
                // A new updater replaces the field on each activation and is started before
                // InitDiagnostics, so it is already running when the diagnostics panels are built.
                mDevUpdater = new DeviceUpdater(mPort);
                mDevUpdater.Start();


                // The wait cursor covers InitDiagnostics, which runs on the UI thread. The menu
                // item and toolbar button are checked before it, so the next call takes the
                // teardown branch.
                this.Cursor = Cursors.WaitCursor;
                technicalGUIToolStripMenuItem.Checked = true;
                tsbDiagnostics1.Checked = true;
                pnlDiagnostics.Visible = true;
                pnlDiagnostics.BringToFront();
                InitDiagnostics();
                this.Cursor = Cursors.Default;
            }
            else
            {
                // Unchecking first means the next call takes the activation branch again as long
                // as a port is available.
                technicalGUIToolStripMenuItem.Checked = false;
                tsbDiagnostics1.Checked = false;
                if (pnlDiagnostics != null)
                    pnlDiagnostics.Visible = false;
                this.Cursor = Cursors.WaitCursor;
                // DoEvents lets the hidden panel repaint before the blocking teardown, but it also
                // dispatches queued clicks. A click that calls back into this method while the
                // teardown runs is ignored through mTechGuiChanging.
                mTechGuiChanging = true;
                Application.DoEvents();
                // Layout of the vertical split stays suspended during the clearing below and is
                // resumed after both try blocks, so it is not laid out again after each removed
                // control.
                if (spcDiagnosticsV != null)
                    spcDiagnosticsV.SuspendLayout();
                try
                {
                    // The updater is stopped before the port handlers are detached; it is checked
                    // again at the end of the teardown.
                    if (mDevUpdater != null && mDevUpdater.IsAlive())
                    {
                        mDevUpdater.stop();
                    }
                    try
                    {
                        if (mPort != null)
                        {
                            // The function log is sent with the current function before
                            // ActiveFunctionType is reset to 0 further down; in the other order
                            // the check would always see 0 and nothing would be sent.
                            if (ActiveFunctionType != 0)
                                mPort.SendFunctionLog(ActiveFunctionType, 0);
                            // A new delegate is built for removal; .NET delegates compare equal by
                            // target and method, so this detaches the handler added for this form
                            // earlier.
                            if (mPort.HasExtReportListener(this))
                                mPort.ExtReport -= new ExtReportEventHandler(mPort_ExtReport);
                            if (mPort.HasIntReportListener(this))
                                mPort.InterfaceReport -= mPort_IntReport;
                            if (mPort.HasLogReportListener(this))
                                mPort.LogReport -= mPort_LogReport;
                            if (mPort.HasUpgradeReportListener(this))
                                mPort.UpgradeReport -= mPort_UpgradeReport;

                            // Undoes the Action 1 subscriptions made on activation, for the same
                            // message types 134 and 5.
                            mPort.SendSubscribeInterfaceMessage(new SubscribeInterfaceMessage()
                            {
                                Action = 0,
                                MessageType = 134
                            });

                            mPort.SendSubscribeInterfaceMessage(new SubscribeInterfaceMessage()
                            {
                                Action = 0,
                                MessageType = 5
                            });
                            mPort.InterfaceMemoryProgressReport -= 
                                mPort_InterfaceMemoryProgressReport;
                        }
                    }
                    catch (Exception ex) { }
                    // Reset after the port is released; because mDevUpdater is still set, the
                    // setter also writes 0 to its CurrentFunction.
                    ActiveFunctionType = 0;
                    //Interface-Tester
                    if (mITester != null && IntThread != null && IntThread.IsAlive)
                    {
                        // The flag lets the tester loop end on its own. Interrupt raises a
                        // ThreadInterruptedException if the thread is blocked in a sleep, wait or
                        // join. Join(5000) then blocks the UI thread for at most five seconds and
                        // continues whether or not the thread has ended.
                        mITester.mStopRunning = true;
                        IntThread.Interrupt();
                        IntThread.Join(5000);
                    }
                    // The null checks from here on let the teardown run even when the diagnostics
                    // controls and collections were never created.
                    if (btnSearchInterfaces != null)
                        btnSearchInterfaces.Checked = false;
                    // Controls.Clear only removes child controls and does not dispose them; the
                    // diagnostic devices are disposed explicitly in the loops below.
                    if (pnlItems != null)
                        pnlItems.Controls.Clear();
                    if (spcDiagnosticsV != null)
                    {
                        spcDiagnosticsV.Panel1.Controls.Clear();
                        spcDiagnosticsV.Panel2.Controls.Clear();
                    }
                    if (spcDiagnosticsH != null)
                    {
                        spcDiagnosticsH.Panel1.Controls.Clear();
                        spcDiagnosticsH.Panel2.Controls.Clear();
                    }
                    // Every device in the filtered list is disposed, but the list keeps its
                    // entries until it is replaced.
                    if (filteredDiagDevices != null)
                    {
                        foreach (TTDiagDevice DiagDev in filteredDiagDevices.Values)
                            DiagDev.Dispose();
                    }
                    if (dTabel != null)
                    {
                        // Devices are disposed before the table is cleared and dropped; with
                        // dTabel set to null, a later teardown skips this block.
                        IList<TTDiagDevice> TTDiagDevices = dTabel.GetDevices();
                        foreach (TTDiagDevice DiagDev in TTDiagDevices)
                            DiagDev.Dispose();
                        dTabel.Clear();
                        dTabel = null;
                    }
                    // If the updater is still alive after stop(), its work is removed and Join
                    // waits with no timeout, so the UI thread blocks until the updater thread
                    // ends.
                    if (mDevUpdater != null && mDevUpdater.IsAlive())
                    {
                        mDevUpdater.RemoveAll();
                        mDevUpdater.Join();
                    }
                }
                catch (Exception ex) { }
                // Both try blocks catch every Exception, so this flag, the suspended layout and
                // the cursor are always restored here.
                mTechGuiChanging = false;
                if (spcDiagnosticsV != null)
                    spcDiagnosticsV.ResumeLayout();
                this.Cursor = Cursors.Default;
            }
        }
    }
}
