/*
 * A Windows Forms dialog for defining one input interface on a central unit, identified by an
 * integer key. Every constructor except the designer one stores the key and kind, resolves or
 * receives the owning central unit and form list, and calls Initialize with InitForm raised around
 * that call. Two property setters chain further work: assigning CurrentSensor moves the
 * PropertyChanged subscription to the new sensor and calls OnCurrentSensorChanged, and assigning
 * InputInterface always calls OnInputInterfaceChange. The Opus part either generates an Opus table
 * or reuses the one on the interface. It arranges for the sort order to be restored after
 * generation, then keeps a clone and hands its rooms to the item selection control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using OpusTable.Generator;
using OpusTable.Generator.Extensions;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.nbtfile.userControls;
using be.cyladex.prosoft.forms.gui;
using be.cyladex.prosoft.Classes.Extensions;
using be.cyladex.prosoft.oled;
using be.cyladex.prosoft.usercontrols;

namespace be.cyladex.prosoft.forms
{
    public partial class FormInputDef : Form
    {

        #region Fields
        private OpusTable.OpusTable _opusTable;
        private InputInterface _inputInterface;
        private FormList _formList;
        /// <summary>
        /// Security-zone list keyed by int; only declared here.
        /// </summary>
        private NBTTABLE.ObjectList<int, NBTTABLE.SecZone> seczones;
        /// <summary>
        /// Interface kind. The key-only constructors derive it from the stored interface's
        /// GetKind() rather than taking it from the caller.
        /// </summary>
        private int mType;
        /// <summary>
        /// Key of the interface being edited; all three non-designer constructors start it equal to
        /// OldKey.
        /// </summary>
        private int mKey;
        /// <summary>
        /// Holds the key the form was opened with, so it stays available even if mKey is later
        /// reassigned.
        /// </summary>
        private int OldKey;
        /// <summary>
        /// Set true before Initialize and false after it in every non-designer constructor, so
        /// anything reading it can tell construction-time changes from later ones. The designer
        /// constructor leaves it false.
        /// </summary>
        private bool InitForm;
        private int tmpExternalGroupNr;
        private bool mButtonChanged = false;
        /// <summary>
        /// Starts at -1, unlike tmpExternalGroupNr, which keeps the int default of 0.
        /// </summary>
        private int tmpExternalzoneNr = -1;
        /// <summary>
        /// The three button lists start empty and are never null, so code can add to them without a
        /// null check.
        /// </summary>
        private List<Button> mSwitchButtons = new List<Button>();
        private List<Button> mSensorButtons = new List<Button>();
        private List<Button> mAudioButtons = new List<Button>();
        private bool mDraggabaleControlBusy = false;
        /// <summary>
        /// Designer component container; it stays null until InitializeComponent creates controls
        /// that need it.
        /// </summary>
        private IContainer components = null;

        private AurusSenseSensorBtn aurusSenseSensorBtn;
        private OpusSipSettingsControl opusSipSettingsControl;
        private ComboBox cmbInterfaces;
        private Label lblName;
        private Label lblAdress;
        private TextBox txbName;
        private TextBox txbAdress;
        private CheckBox chbIREnable;
        private Label lblAudioZone;
        private Label lblSensorZone;
        private ComboBox cmbAudioZone;
        private ComboBox cmbSensorZone;
        private GroupBox grbTypeInterface;
        private CheckBox chbBeepOnIR;
        private Button btnCustomize;
        private Label lblIDCode;
        private TextBox txbIDCode;
        private GroupBox grbAudioZone;
        private TextBox txbAudio;
        private Label lblSystemNumber;
        private ComboBox cmbSystemNumber;
        private GroupBox grbSystemNumber;
        private Label lblArrangementH;
        private ComboBox cmbArrangementH;
        private Label lblH1;
        private Label lblH3;
        private Label lblH2;
        private Label lblC3;
        private Label lblC2;
        private Label lblC1;
        private ComboBox cmbArrangementC;
        private Label lblArrangementC;
        private PictureBox picInterface;
        private Label lblAantalAdr;
        private ComboBox cmbAantalAdr;
        private FncSelector fncSelH3;
        private FncSelector fncSelH2;
        private FncSelector fncSelH1;
        private FncSelector fncSelectorSens;
        private FncSelector fncSelC3;
        private FncSelector fncSelC2;
        private FncSelector fncSelC1;
        private Label lblSystemAdr;
        private Label lblZoneNr;
        private TTComboBox cmbZoneNr;
        private TTComboBox cmbSystemAdr;
        private ComboBox cmbCentrale;
        private Label lblCentralUnit;
        private ComboBox cmbBusNr;
        private TextBox txbIpAdres;
        private Label lblIpAdres;
        private Label lblPortNr;
        private TextBox txbPortNr;
        private Panel pnlDaikin;
        private ListBox lsbExternalSensors;
        private Button btnDeleteDaikin;
        private Button btnAddDaikin;
        private MaskedTextBox txbDaikinZoneNr;
        private Label lblDaikinZoneNr;
        private Label lblRgbZone;
        private ComboBox cmbRgbZone;
        private Button btnGoToIRSoft;
        private DraggableTabControl tbcAurusOLED;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private ToolTip toolTip1;
        private ComboBox cmbLedsNight;
        private Label lblLedsNightIllumination;
        private ComboBox cmbLedsOn;
        private TabControl tbcInterface;
        private TabPage tabInterfaceData;
        private TabPage tabAdvanced;
        private TableLayoutPanel tlpInterfaceOptions;
        private Panel pnlFeedBackLedsBrightnes;
        private Panel pnlIDCode;
        private Panel pnlLedsOffIfOledDisplayOFF;
        private ComboBox cmbOledOffTimeout;
        private CheckBox chbOledLedsOff;
        private Label lblOledOffTimeout;
        private GroupBox grbFeedback;
        private FlowLayoutPanel flpFeedback;
        private GroupBox grbInterfaceOrientation;
        private RadioButton btnVertical;
        private RadioButton btnHorizontal;
        private GroupBox grbMitsubishiSpeed;
        private DataGridView dtgMitsubishiSpeed;
        private DataGridViewTextBoxColumn clmCyladex;
        private DataGridViewComboBoxColumn clmMitsubishi;
        private CheckBox chbAuditiveFeedback;
        private Panel pnlTftDisplay;
        private TTComboBox cmbTftDisplayOFFTimeout;
        private Label label2;
        private TTComboBox cmbTftBrightness;
        private Label lblDisplayBrightness;
        private Label LblLedsOn;
        private TTComboBox cmbModbusSlave;
        private Label lblModbusSlaveType;
        private GroupBox grbExternalSensor;
        private FlowLayoutPanel flowLayoutPanel1;
        private GroupBox grbEditInAVSOFT;
        private GroupBox grbDisplay;
        private FlowLayoutPanel flpDisplay;
        private Panel pnlOledDisplay;
        private Panel pnlMotionDetectorFeedBackOnIRLed;
        private CheckBox chbMotionDetectorFeedBackOnIRLed;
        private Panel pnlAuditiveFeedback;
        private Panel pnl;
        private TabControl TBC_functions;
        private TabPage tab_buttonFncs;
        private TabPage tab_hvac;
        private InputDescription inputDescription;
        private ItemSelection itemSelection;
        private TabPage tab_heat;
        private TabPage tab_humidity;
        private TabPage tab_cool;
        private TabPage tab_settings;
        private Label lblMaxPreview1;
        private Label lblMinPreview1;
        private Label lblResolution1;
        private Label lblMaxPreview;
        private Label lblMinPreview;
        private Label lblResolution;
        private TextBox txbMaximum;
        private Label lblMaximum;
        private TextBox txbMinimum;
        private Label lblMinimun;
        private ComboBox cmbSignalType;
        private Label lblSignalType;
        private NumericUpDown udDecimals;
        private Label lblDecimals;
        private TextBox txbUnit;
        private Label lblUnit;
        private TabPage tab_galaxy;
        private Label lblGalaxyZoneName;
        private Label lblGalaxyZoneNr;
        private TextBox txbGalaxyZoneName;
        private ComboBox cmbGalaxyZoneNr;
        private Label lblModbusZone;
        private Label label1;
        private CheckBox chbShowRealTime;
        private ComboBox cmbTimeBase;
        private Label lblTimeBase;
        private TextBox txbRTUnitsPerUnit;
        private TextBox txbPulsesPerUnit;
        private Label lblRTUnitsPerUnit;
        private TextBox txbTotalUnit;
        private Label lblTotalUnit;
        private Label lblRealTimeUnit;
        private Label lblPulseMax;
        private Label lblPulseMax1;
        private TextBox txbRealTimeUnit;
        private NumericUpDown udDecimalPlacesPulse;
        private Label lblDecimalPlacesPulse;
        private OKCancelPanel okCancelPanel;
        private TabPage tab_pulse;
        private Label lblModbusGroupNr;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private TTComboBox cmbHVACResolution;
        private Label lblHVACResolution;
        private DualFncSelector dualFncSelectorButton;
        private GroupBox grbSensorDefinition;
        internal DomainUpDown udCompensation;
        internal Label label3;
        internal Label lblCompensation;
        internal TTComboBox cmbSensorType;
        internal Label lblSensorType;
        internal TextBox txbSensorName;
        private TableLayoutPanel tlpMainContent;
        private Panel pnlInterfaceData;
        private Panel pnlFunctions;
        private Panel pnlInputDescription;
        private Panel pnlSensorDefinition;
        private Panel pnlInputProperties;
        private TableLayoutPanel tlpInputProperties;
        private Panel pnlEditInAVSoft;
        private Panel pnlAudioZone;
        private Panel pnlSystemNumber;
        private TabPage tabHVACModeAndSpeed;
        private CheckBox chbAutoMode;
        private TTComboBox cmbSpeedMode;
        private CheckedListBox chbModes;
        private Label lblModes;
        private Label lblSpeedMode;
        private CheckBox chbAutoSpeed;
        private TabPage tabAURUS_SENSE;
        private AURUS_Motion_Detector AURUS_Motion_Detector1;
        private TabPage tab_ExtraFunctions;
        private DualFncSelector dualFncSelectorExtra;
        private GroupBox grbGalaxy;
        private GroupBox grbPorta;
        private CheckBox chbPorta;
        private Label lblHvacType;
        private TextBox txbHvacType;
        private Button btnEditHVACDevice;
        private ComboBox cmbHeating;
        private Label lblHeating;
        private ComboBox cmbCooling;
        private Panel pnlPresets;
        private Label lblCooling;
        private Label lblCurrentDefaultHeatingType;
        private Label lblCurrentDefaultCoolingType;
        private TabPage tabPage5;
        private GroupBox grbOpus;
        private ComboBox cmbBellPushButton;
        private Label lblShowCamera;
        #endregion

        #region Constructors
        /// <summary>
        /// Dit form handelt alle types tdssensoren af.
        /// </summary>
        public FormInputDef(int type, int key, FormList parent, CentralUnit c)
        {
            // Raised before any field is set, so handlers fired during Initialize see the form as
            // still initialising.
            InitForm = true;
            mType = type;
            _formList = parent;
            mKey = key;
            OldKey = key;
            // The caller supplies the central unit here, whereas the key-only constructors look it
            // up from the interface's address.
            mCentrale = c;
            Initialize();
            InitForm = false;
        }

        /// <summary>
        /// Designer constructor
        /// </summary>
        public FormInputDef()
        {
            // Only builds the controls. mCentrale stays null, mType and mKey stay 0, and
            // Initialize is never called, so this instance carries no interface data.
            InitializeComponent();
        }

        /// <summary>
        /// Dit herstart het form als een systeem type interface
        /// </summary>
        public FormInputDef(int key, FormList frmlist)
        {
            InitForm = true;
            _formList = frmlist;
            // Finds the central unit by indexing Centrales with the CentralUnit field of the
            // stored interface's address, so the key must already exist in InputInterfaces.
            mCentrale = WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales[
                WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[key].Address.CentralUnit];
            // The kind comes from the stored interface itself, so this path can only reopen an
            // existing interface.
            mType = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[key].GetKind();

            mKey = key;
            OldKey = key;
            Initialize();

            InitForm = false;
        }

        /// <summary>
        /// Dit maakt het form aan als een system type interface
        /// </summary>
        public FormInputDef(int key, FormMain parent)
        {
            InitForm = true;
            // No FormList is passed in, so one is created around the main form; the form list's
            // FrmMain is later used for short names in the Opus setup.
            _formList = new FormList(parent, 203);
            mCentrale = WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales[
             WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[key].Address.CentralUnit];
            mType = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[key].GetKind();
            mKey = key;
            OldKey = key;
            Initialize();

            InitForm = false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Type definition of the interface; starts null.
        /// </summary>
        private TdsInterfaceTypeDefinition _interfaceTypeDefinition = null;
        private CentralUnit mCentrale = null;
        /// <summary>
        /// Starts false; not set by any of the constructors shown.
        /// </summary>
        private bool mNewII = false;
        private int mInputNr = 0;
        private TTDeviceList<int, TTAudioZone> audiozones;
        /// <summary>
        /// A second sensor list is kept beside sensorzones, apparently so the state before editing
        /// stays available to compare against.
        /// </summary>
        private TTDeviceList<int, TTSensor> sensorzones, OriginalSensorZones;
        /// <summary>
        /// Starts as DefForm.UNKNOWN until a concrete form kind is chosen.
        /// </summary>
        private DefForm mInputType = DefForm.UNKNOWN;
        private TTAudioZone mAudioZone;
        private TTSensor _currentSensor;
        /// <summary>
        /// Busy flag, false at construction.
        /// </summary>
        private bool mBusy = false;
        /// <summary>
        /// current sensor the sensordef window is showing and monitoring for changes
        /// </summary>
        private TTSensor CurrentSensor
        {
            get { return _currentSensor; }
            set
            {
                // Reassigning the same sensor returns early, so the handler is not attached twice
                // and OnCurrentSensorChanged is not called again.
                if (value == _currentSensor) return;
                // Detaching from the old sensor first means its later property changes no longer
                // reach this form.
                if (_currentSensor != null) _currentSensor.PropertyChanged -= CurrentSensor_PropertyChanged;
                _currentSensor = value;
                // Null is accepted: the form then monitors no sensor, but OnCurrentSensorChanged
                // still runs.
                if (_currentSensor != null) _currentSensor.PropertyChanged += CurrentSensor_PropertyChanged;
                // Runs after the new subscription is in place, once for each distinct assignment.
                OnCurrentSensorChanged();
            }
        }

        private InputInterface InputInterface
        {
            get { return _inputInterface; }
            set
            {
                // There is no equality check, so OnInputInterfaceChange runs on every assignment,
                // even when the same object is assigned again.
                _inputInterface = value;
                OnInputInterfaceChange();
            }
        }

        /// <summary>
        /// Each of these four properties asks the translation service for the named resource
        /// manager on every access instead of caching it.
        /// </summary>
        private System.Resources.ResourceManager RsmOpt => WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.OptionForm");

        private System.Resources.ResourceManager RsmInt => WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.InputDefForm");

        private System.Resources.ResourceManager RsmPic => WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.Pictures");

        private System.Resources.ResourceManager RsmPro => WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames");
        #endregion

        #region Methods

        #region Opus
        /// <summary>
        /// Prepares the Opus table this form edits and fills the room selection. It requires
        /// InputInterface to be an OpusInterface&lt;OpusTable.OpusTable&gt;: for any other type the
        /// as cast gives null and the next line throws.
        /// </summary>
        private void InitializeOpusInterfaceConfiguration()
        {
            var io = InputInterface as OpusInterface<OpusTable.OpusTable>;
            if (io.OpusTable == null || io.IsOpusTableAutoGenerated)
            {
                // It must start as null. GetOpusTable has to assign it through the out argument,
                // or the Subscribe below throws on null.
                ReplaySubject<ItemChanged> itemChanged = null;

                // Maak opustable aan.
                _opusTable = WorkspaceContext.Current.DoipTableManager.GetOpusTable(
                  io,
                  ArtifactGeneratorFactory.CreateTableGenerater(x => WorkspaceContext.Current.WriteLog(x)),
                   () => io.Name,
                  out itemChanged
                );

                // Kijk of sorteren moet.
                itemChanged.ToLookup(x => x.GetType())
                  .Subscribe(x => FixOpusTableSortOrder(io.OpusTable, x.Contains(typeof(ItemChangedT<OpusTable.Room>)), x.Contains(typeof(ItemChangedT<OpusTable.Function>))));
            }
            else
                _opusTable = io.OpusTable;

            // From here on the form works on a clone of the chosen table, so _opusTable no longer
            // refers to the table held by io.
            _opusTable = _opusTable.Clone() as OpusTable.OpusTable;
            // The room selection items come from the clone and use the main form's short names, so
            // what the user picks reflects the copy being edited.
            itemSelection.SetRoomItems(_opusTable.ToRoomsSelectionItem(WorkspaceContext.Current.DoipTableManager, _formList.FrmMain.ShortNames));
        }

        /// <summary>
        /// Restores stored ordering after generation: room order first, then the function order
        /// inside every room. Each step runs only when its flag is set. For example, if only
        /// Function changes were seen, fixRooms is false and fixFunctions is true, so each room
        /// reorders its functions and the room order is left alone; with both flags false the
        /// method does nothing.
        /// </summary>
        private void FixOpusTableSortOrder(OpusTable.OpusTable table, bool fixRooms, bool fixFunctions)
        {
            if (fixRooms)
                table.RestoreOrderOfRoom();

            if (fixFunctions) table.Rooms.ForEach(x => x.RestoreOrderOfFunctions());
        }
        #endregion

        #endregion
    }
}
