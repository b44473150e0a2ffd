/*
 * Holds one project as public collections keyed by int, one per kind of interface, room, device
 * and function, plus single tables for users, energy management, tuners, cameras and short names.
 * The constructor leaves every list empty, fills PrcTo256 and adds the default central unit before
 * CheckTable runs. Only Centrales, GlbVar and NbtMetaData are properties with change events.
 * Replacing any of them raises PropertyChanged, and Centrales also raises PreviewPropertyChanged
 * first. Changes inside GlbVar or NbtMetaData reach listeners as PropertyChanged with a prefixed
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.energy;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.Mitsubishi;
using be.cyladex.nbtfile.users;
using be.cyladex.nbtfile.doip.metadata;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.motors;
using NBTTABLE;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// The installation's data model: every interface, function, central unit and setting of one project.
    /// Successor of NBTTABLE.Tables; nbtLezer.ConvertToDoipTabel fills it from a legacy table and
    /// IniReader/IniWriter read and write it as a .nbt project.
    /// </summary>
    public partial class DoipTable : INotifyPropertyChanged, INotifyPreviewPropertyChanged
    {
        public enum ICON { TCC2 }
        public enum TABLE { ITEM }
        /// <summary>
        /// REGIME takes the numeric value of the CLKFNC function number.
        /// </summary>
        public enum ITEM { REGIME = (int)nbtbase.constants.Functions.CLKFNC }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<PreviewPropertyChangedEventArgs> PreviewPropertyChanged;

        public int mSystem;
        public int mOldCentral;
        public int mOldCentralBus;
        public int baudrate;
        public int taal;
        public int res1;
        public int res2;
        public int res3;
        public int active;
        public int type;
        public List<byte> SrvAdr = new List<byte>();
        /// <summary>
        /// The constructor fills it with 101 entries, one per whole percentage.
        /// </summary>
        public int[] PrcTo256;

        public TTSortedList<int, InputInterface> InputInterfaces = new TTSortedList<int, InputInterface>();
        public TTSortedList<int, OutputInterface> ointerfaces = new TTSortedList<int, OutputInterface>();
        public TTSortedList<int, Room> rooms = new TTSortedList<int, Room>();
        public TTSortedList<int, TTRoomGroup> roomGroups = new TTSortedList<int, TTRoomGroup>();
        /// <summary>
        /// Private, and reached through Centrales, so that swapping the whole list raises the
        /// preview and change events.
        /// </summary>
        private TTSortedList<int, CentralUnit> mCentrales = new TTSortedList<int, CentralUnit>();

        public TTDeviceList<int, TTSensor> Sensors = new TTDeviceList<int, TTSensor>();
        public TTDeviceList<int, TTAudioZone> audiozones = new TTDeviceList<int, TTAudioZone>();
        public TTDeviceList<int, TTAudioSource> Audsources = new TTDeviceList<int, TTAudioSource>();
        public TTDeviceList<int, TTOtherDevice> otherdevices = new TTDeviceList<int, TTOtherDevice>();
        public TTDeviceList<int, TTTransFnc> transfncs = new TTDeviceList<int, TTTransFnc>();
        public TTDeviceList<int, TTTimedFnc> timedfncs = new TTDeviceList<int, TTTimedFnc>();
        public TTDeviceList<int, TTIfElseFnc> ifelsefncs = new TTDeviceList<int, TTIfElseFnc>();
        public TTDeviceList<int, TTFanFnc> fanfncs = new TTDeviceList<int, TTFanFnc>();
        public TTDeviceList<int, TTMotorFnc> motorfncs = new TTDeviceList<int, TTMotorFnc>();
        public TTDeviceList<int, TTLocalMood> localmoods = new TTDeviceList<int, TTLocalMood>();
        /// <summary>
        /// timedlmoods and stepfuncties hold the same TTLocalMood type as localmoods but are
        /// separate lists.
        /// </summary>
        public TTDeviceList<int, TTLocalMood> timedlmoods = new TTDeviceList<int, TTLocalMood>();
        public TTDeviceList<int, TTLocalMood> stepfuncties = new TTDeviceList<int, TTLocalMood>();
        public TTDeviceList<int, TTGeneralMood> generalmoods = new TTDeviceList<int, TTGeneralMood>();
        public TTDeviceList<int, TTRGBDimmerBase> rgbDimmers = new TTDeviceList<int, TTRGBDimmerBase>();
        public TTDeviceList<int, TTCDimmerBase> tcDimmers = new TTDeviceList<int, TTCDimmerBase>();
        public TTDeviceList<int, TTDimGroup> dimmerGroups = new TTDeviceList<int, TTDimGroup>();
        public TTDeviceList<int, TTCLCFunction> clcFunctions = new TTDeviceList<int, TTCLCFunction>();
        public TTDeviceList<int, TTDaylightSinusCurveFunction> daylightCurves = new TTDeviceList<int, TTDaylightSinusCurveFunction>();
        public TTDeviceList<int, TTMotorGroup> motorGroups = new TTDeviceList<int, TTMotorGroup>();
        public TTDeviceList<int, TTRgbDimmerGroup> rgbGroups = new TTDeviceList<int, TTRgbDimmerGroup>();
        public TTDeviceList<int, TTTCDimmerGroup> twGroups = new TTDeviceList<int, TTTCDimmerGroup>();
        public TTDeviceList<int, TTCondition> conditions = new TTDeviceList<int, TTCondition>();
        public TTDeviceList<int, TTMessage> messages = new TTDeviceList<int, TTMessage>();
        public TTDeviceList<int, TTProcesFnc> procesfncs = new TTDeviceList<int, TTProcesFnc>();
        public TTDeviceList<int, TTFlag> flags = new TTDeviceList<int, TTFlag>();
        public TTDeviceList<int, TTCalculation> calculations = new TTDeviceList<int, TTCalculation>();
        public TTDeviceList<int, TTVentilation> ventfncs = new TTDeviceList<int, TTVentilation>();
        public TTDeviceList<int, TTFanCoil> fanCoilFunctions = new TTDeviceList<int, TTFanCoil>();
        public TTDeviceList<int, TTMotionDetector> motionDetectors = new TTDeviceList<int, TTMotionDetector>();
        public TTDeviceList<int, TTVideoDoorPhone> videoDoorPhones = new TTDeviceList<int, TTVideoDoorPhone>();
        public TTDeviceList<int, TTAstroClock> AstroClocks = new TTDeviceList<int, TTAstroClock>();

        public SortedList<int, TTClockLine> clocks = new SortedList<int, TTClockLine>();
        public SortedList<int, DoipGuiTable> guis = new SortedList<int, DoipGuiTable>();
        public SortedList<int, Servus> servussen = new SortedList<int, Servus>();
        public ObjectList<int, SecZone> seczones = new ObjectList<int, SecZone>();
        public List<TTCard> cards = new List<TTCard>();
        public List<GuiLicense> guilics = new List<GuiLicense>();
        public List<TTLicense> licenties = new List<TTLicense>();
        public List<TTServiceSubScription> RequiredServiceSubScriptions = new List<TTServiceSubScription>();

        private TTGlobalVar mGlbVar = new TTGlobalVar();
        private NbtMetaData mNbtMetaData = new NbtMetaData();
        public UserTable users = new UserTable();
        public EnergyManagement mEnergyManagement = new EnergyManagement();
        public MitsubishiSpeedTable mitsubishiSpeeds = new MitsubishiSpeedTable();
        public NBTTABLE.Tuner tvs = new NBTTABLE.Tuner(0);
        public NBTTABLE.Tuner radios = new NBTTABLE.Tuner(1);
        public Camera cameras = new Camera();
        public ShortNames mShortNames = new ShortNames();

        /// <summary>A table for the given system kind, with every list empty and one default central unit (number 1) of that kind's type.</summary>
        public DoipTable(int system)
        {
            mSystem = system;
            // Maps a percentage 0 to 100 to a byte value 0 to 255: the same values as NBTTABLE.Tables' table
            // (50 gives 127).
            PrcTo256 = Enumerable.Range(0, 101).Select(percent => percent * 255 / 100).ToArray();
            // The default central unit is stored under key 1, built with number 1, this table's
            // system kind and the name "Central 1".
            mCentrales.Add(1, new CentralUnit(1, system, "Central 1"));
            // CheckTable runs last, once the default central unit is in place.
            CheckTable();
        }

        /// <summary>The central units, by number. Setting a new list raises PreviewPropertyChanged("Centrales") with the old and new lists.</summary>
        public TTSortedList<int, CentralUnit> Centrales
        {
            get { return mCentrales; }
            set
            {
                // Assigning the list already held does nothing, so no events fire.
                if (ReferenceEquals(mCentrales, value)) return;
                TTSortedList<int, CentralUnit> old = mCentrales;
                // The preview fires before the field changes, so a handler that reads Centrales
                // still gets the old list. The event arguments carry both the old and the new
                // list.
                PreviewPropertyChanged?.Invoke(this, new PreviewPropertyChangedEventArgs("Centrales", old, value));
                mCentrales = value;
                // PropertyChanged follows only after the new list is stored.
                OnPropertyChanged("Centrales");
            }
        }

        /// <summary>The global settings; a change inside them is passed on as "GlbVar.&lt;name&gt;".</summary>
        public TTGlobalVar GlbVar
        {
            get { return mGlbVar; }
            set
            {
                // Detaching from the old instance first stops a replaced GlbVar from forwarding
                // its changes. It also keeps the handler attached only once when the same instance
                // is assigned again. null is accepted and then forwards nothing.
                if (mGlbVar != null) mGlbVar.PropertyChanged -= GlbVar_PropertyChanged;
                mGlbVar = value;
                if (mGlbVar != null) mGlbVar.PropertyChanged += GlbVar_PropertyChanged;
                // Raised on every assignment, even of the same instance.
                OnPropertyChanged("GlbVar");
            }
        }

        public NbtMetaData NbtMetaData
        {
            get { return mNbtMetaData; }
            set
            {
                // Uses the same detach, store and attach order as GlbVar.
                if (mNbtMetaData != null) mNbtMetaData.PropertyChanged -= NbtMetaData_PropertyChanged;
                mNbtMetaData = value;
                if (mNbtMetaData != null) mNbtMetaData.PropertyChanged += NbtMetaData_PropertyChanged;
                OnPropertyChanged("NbtMetaData");
            }
        }

        /// <summary>Read once under this name; the same list as Audsources.</summary>
        public TTDeviceList<int, TTAudioSource> audiosources
        {
            // Has no setter; the name is only another read path to Audsources.
            get { return Audsources; }
        }

        private void GlbVar_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("GlbVar." + e.PropertyName);
        }

        private void NbtMetaData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change inside the metadata named X reaches listeners as "NbtMetaData.X", the same
            // way GlbVar changes are passed on.
            OnPropertyChanged("NbtMetaData." + e.PropertyName);
        }

        protected void OnPropertyChanged(string name)
        {
            // With no subscribers, nothing happens.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
