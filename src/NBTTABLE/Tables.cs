/*
 * Holds a full configuration: input and output modules keyed by integer addresses, numbered
 * function tables, rooms, centrales and various settings. Everything is stored through .NET
 * runtime serialization except four resource managers. The constructor builds empty tables and
 * label arrays. A loaded object needs InitNonSerialized before any method that reads resources or
 * the optional tables. BusRelais, BusDimmer and BusMotor resolve an output number to a module
 * through its group and latch, and GetRoomNr and GetIconNr build on them to find a room and icon
 * for labels and tests. Capacity checks rest on CountPhysicalInterfaces, and the delete methods
 * cascade into DeleteReference, which unbinds function references stored elsewhere in the tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Resources;
using System.Windows.Forms;

using System.Runtime.Serialization;
using be.cyladex.nbtfile.doip;
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;
using be.cyladex.resources.Resources;
using Belvevik;
using NBTTABLE;

namespace NBTTABLE
{
    /// <summary>
    /// The OptionalField fields can be missing in older serialized files; InitNonSerialized
    /// restores their defaults after loading.
    /// </summary>
    [Serializable]
    public class Tables
    {
        /// <summary>
        /// Input modules, keyed by the integer form of their bus address. InitTabel and
        /// GetNextIOAdress use BusAdres.GetHashCode as the key, and InterfaceFree(int) reads the
        /// same key as a packed centrale and bus address.
        /// </summary>
        public ObjectList<int, IInterface> iinterfaces;
        public ObjectList<int, AudioZone> audiozones;
        public ObjectList<int, TransFnc> transfncs;
        public ObjectList<int, TimedFnc> timedfncs;
        public ObjectList<int, IfElseFnc> ifelsefncs;
        public ObjectList<int, FanFnc> fanfncs;
        public ObjectList<int, MotorFnc> motorfncs;
        public FunctionList<int, LocalMood> localmoods;
        /// <summary>
        /// Runtime serialization runs no constructor and no field initializer on load, so for an
        /// older file this field stays null until InitNonSerialized fills it. The initializer only
        /// matters for objects made through the constructor, and the same holds for every
        /// initialized OptionalField below.
        /// </summary>
        [OptionalField]
        public FunctionList<int, RGBDimmer> rgbDimmers = new FunctionList<int, RGBDimmer>();
        public FunctionList<int, LocalMood> timedlmoods;
        public FunctionList<int, GeneralMood> generalmoods;
        public ObjectList<int, Sensor> sensors;
        public ObjectList<int, Condition> conditions;
        public ObjectList<int, Message> messages;
        /// <summary>
        /// Output modules, under the same key scheme as iinterfaces. BusRelais, BusDimmer and
        /// BusMotor search groups 2, 3 and 4 here, and GetLatch places a module within the output
        /// numbers of its group.
        /// </summary>
        public ObjectList<int, OInterface> ointerfaces;
        public ObjectList<int, ProcesFnc> procesfncs;
        public FunctionList<int, Flag> flags;
        public ObjectList<int, SecZone> seczones;
        public ObjectList<int, Room> rooms;
        /// <summary>
        /// Entries share the key of the input module they belong to; DeleteIInterface removes the
        /// entry when a module of kind 29, 32 or 33 with that key is deleted.
        /// </summary>
        public SortedList<int, Servus> servussen;
        public Tuner tvs;
        public Tuner radios;
        public Camera cameras;
        public GlbVar glbVar;
        public List<byte> SrvAdr;
        /// <summary>
        /// None of the four resource managers is serialized, so after loading they are null until
        /// InitNonSerialized recreates them. InitTabel reads RmTableTxt and DeleteResult reads Rsm
        /// and RsmPro, so both fail on a loaded object before that call.
        /// </summary>
        [NonSerialized]
        internal ResourceManager RmPSTxt;
        [NonSerialized]
        internal ResourceManager RmTableTxt;
        [NonSerialized]
        internal ResourceManager Rsm;
        [NonSerialized]
        internal ResourceManager RsmPro;
        /// <summary>
        /// Keyed by centrale number; InterfaceFree(int) indexes it with the number decoded from
        /// bits 12 to 15 of an address, and the constructor registers entry 1.
        /// </summary>
        [OptionalField]
        public SortedList<int, Centrale> centrales;
        public int baudrate;
        public int taal;
        public int res1;
        public int res2;
        public int res3;
        public int active;
        public int type;
        internal string initstr;
        internal string telnr;
        internal string callbacknr;
        [OptionalField]
        public List<ClsCard> cards = new List<ClsCard>();
        public int[] PrcTo256;
        public int[] TBS;
        public int mSystem;
        /// <summary>
        /// LoadType, RegimeName, Services and Menus are not marked NonSerialized, so the translated
        /// strings stored with the object come back on load rather than being rebuilt from the
        /// resources.
        /// </summary>
        private string[] LoadType;
        private string[] RegimeName;
        internal string[] Services;
        internal string[] Menus;
        [OptionalField]
        public SortedList<int, Clock> clocks = new SortedList<int, Clock>();
        [OptionalField]
        public List<GuiTable> guis = new List<GuiTable>();
        [OptionalField]
        public List<GuiLicense> guilics = new List<GuiLicense>();
        [OptionalField]
        public string mIPaddress = "";
        [OptionalField]
        public int mPortNr = 55955;
        [OptionalField]
        public bool mUSBCom = true;

        public Tables(int System)
        {
            // mSystem picks the preset layout in InitTabel, where only the value 3 gets the larger
            // set of modules.
            mSystem = System;
            iinterfaces = new ObjectList<int, IInterface>();
            audiozones = new ObjectList<int, AudioZone>();
            transfncs = new ObjectList<int, TransFnc>();
            timedfncs = new ObjectList<int, TimedFnc>();
            ifelsefncs = new ObjectList<int, IfElseFnc>();
            fanfncs = new ObjectList<int, FanFnc>();
            motorfncs = new ObjectList<int, MotorFnc>();
            localmoods = new FunctionList<int, LocalMood>();
            rgbDimmers = new FunctionList<int, RGBDimmer>();
            timedlmoods = new FunctionList<int, LocalMood>();
            generalmoods = new FunctionList<int, GeneralMood>();
            sensors = new ObjectList<int, Sensor>();
            ointerfaces = new ObjectList<int, OInterface>();
            initstr = null;
            telnr = null;
            callbacknr = null;
            conditions = new ObjectList<int, Condition>();
            messages = new ObjectList<int, Message>();
            procesfncs = new ObjectList<int, ProcesFnc>();
            flags = new FunctionList<int, Flag>();
            seczones = new ObjectList<int, SecZone>();
            rooms = new ObjectList<int, Room>();
            servussen = new SortedList<int, Servus>();
            tvs = new Tuner(0);
            radios = new Tuner(1);
            cameras = new Camera();
            glbVar = new GlbVar();
            // All four managers load from the assembly that defines ProsoftNames.
            // InitNonSerialized repeats these four lines, so a changed resource name must be
            // changed in both places.
            RmPSTxt = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            RmTableTxt = new ResourceManager("be.cyladex.resources.Resources.NBTTable", typeof(ProsoftNames).Assembly);
            Rsm = new ResourceManager("be.cyladex.resources.Resources.ListForm", typeof(ProsoftNames).Assembly);
            RsmPro = new ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(ProsoftNames).Assembly);
            // Position matters: GetIconNr returns an index into this array and GetIconName reads
            // LoadType at that index, so an icon number outside 0 to 8 throws
            // IndexOutOfRangeException there.
            LoadType = new string[]{RsmPro.GetString("ICON_None"), 
									RsmPro.GetString("ICON_Device"), 
									RsmPro.GetString("ICON_Light"), 
									RsmPro.GetString("ICON_Heat"), 
									RsmPro.GetString("ICON_MotorP"), 
									RsmPro.GetString("ICON_MotorD"), 
									RsmPro.GetString("ICON_Motor"), 
									RsmPro.GetString("ICON_Mood"),
									RsmPro.GetString("ICON_Control")};
            Services = new string[]{RmPSTxt.GetString("RESETTIMER"),
									RmPSTxt.GetString("CONTROLTIMER")};
            Menus = new string[]{
									"MENU",
									"UP",
									"DOWN"};
            RegimeName = new string[]{
									RmPSTxt.GetString("R_AUTO"),
									RmPSTxt.GetString("R_WORKDAY"),
									RmPSTxt.GetString("R_WEEKEND"),
									RmPSTxt.GetString("R_SIMULATION"),
									RmPSTxt.GetString("R_MANUAL"),
									RmPSTxt.GetString("R_CUSTOM")};

            // Maps a percentage 0 to 100 to a byte value 0 to 255; e.g. 50 gives 127.
            PrcTo256 = new int[]{	0, 2, 5, 7, 10, 12, 15,
                            17, 20, 22, 25, 28, 30, 33,
                            35, 38, 40, 43, 45, 48, 51,
                            53, 56, 58, 61, 63, 66, 68,
                            71, 73, 76, 79, 81, 84, 86,
                            89, 91, 94, 96, 99, 102, 104,
                            107, 109, 112, 114, 117, 119, 122,
                            124, 127, 130, 132, 135, 137, 140,
                            142, 145, 147, 150, 153, 155, 158,
                            160, 163, 165, 168, 170, 173, 175,
                            178, 181, 183, 186, 188, 191, 193,
                            196, 198, 201, 204, 206, 209, 211,
                            214, 216, 219, 221, 224, 226, 229,
                            232, 234, 237, 239, 242, 244, 247,
                            249, 252, 255

                            	};
            TBS = new int[]{1, 2, 4, 5, 8, 14, 20, 29, 59, 117, 234, 586, 1172, 1759, 3516, 7031, 10};
            // Registering centrale 1 lets InterfaceFree(int) decode addresses on centrale 1; any
            // other centrale number must be added to this list before addresses on it are checked.
            centrales = new SortedList<int, Centrale>();
            centrales.Add(1, new Centrale(1, 3));
            // generalmoods has just been created empty, so CheckTable returns without doing
            // anything at this point.
            CheckTable();
        }

        /// <summary>
        /// Recreates resource managers after deserialization and fills optional fields missing from
        /// older files; a port of 0 becomes 55956.
        /// </summary>
        public void InitNonSerialized()
        {
            RmPSTxt = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            RmTableTxt = new ResourceManager("be.cyladex.resources.Resources.NBTTable", typeof(ProsoftNames).Assembly);
            Rsm = new ResourceManager("be.cyladex.resources.Resources.ListForm", typeof(ProsoftNames).Assembly);
            RsmPro = new ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(ProsoftNames).Assembly);
            // Values already read from the file are kept; only fields that came back null or zero
            // get fresh defaults.
            if (clocks == null)
                clocks = new SortedList<int, Clock>();
            if (cards == null)
                cards = new List<ClsCard>();
            if (guis == null)
                guis = new List<GuiTable>();
            if (guilics == null)
                guilics = new List<GuiLicense>();
            if (mIPaddress == null)
                mIPaddress = "";
            if (mPortNr == 0)
                mPortNr = 55956;
            if (rgbDimmers == null)
                rgbDimmers = new FunctionList<int, RGBDimmer>();
        }

        /// <summary>
        /// Widens general mood relay and dimmer arrays to 505 entries, filling new slots with 3.
        /// Only the first mood's relay count is tested: below 250 all moods are widened, otherwise
        /// none.
        /// </summary>
        public void CheckTable()
        {
            if (generalmoods.Count > 0)
            {
                int i = generalmoods.Values[0].GetRelCount();
                if (i < 250)
                {
                    foreach (GeneralMood global in generalmoods.Values)
                    {
                        // Both new arrays have 505 slots, indexes 0 to 504, one more than
                        // GetMaxRelais and GetMaxDimmer return.
                        int[] relais = new int[505];
                        int[] orelais = global.GetRelais();
                        int[] dimmers = new int[505];
                        int[] odimmers = global.GetDimmers();
                        int i2 = 0;
                        // The (short) casts leave lengths up to 505 unchanged. A source array must
                        // be at most 505 long, since a longer one runs past the end of relais and
                        // throws IndexOutOfRangeException.
                        for (i2 = 0; i2 < (short)orelais.Length; i2++)
                        {
                            relais[i2] = (orelais[i2]);
                        }
                        // i2 carries over from the copy loop, so only slots past the old length
                        // get 3; e.g. 250 old values leave slots 250 to 504 set to 3.
                        for (; i2 < (short)relais.Length; i2++)
                        {
                            relais[i2] = (3);
                        }
                        // i2 restarts at 0 for the dimmer copy, and the fill loop after it again
                        // continues from where the copy stopped.
                        for (i2 = 0; i2 < (short)odimmers.Length; i2++)
                        {
                            dimmers[i2] = (odimmers[i2]);
                        }
                        for (; i2 < (short)dimmers.Length; i2++)
                        {
                            dimmers[i2] = (3);
                        }
                        global.SetRelais(relais);
                        global.SetDimmers(dimmers);
                    }
                }
            }
        }

        /// <summary>
        /// These fixed limits bound the numbers handed out by GetNextFunctionAdress,
        /// GetNextSensorZone and SensorFree; changing one changes which numbers can be assigned.
        /// </summary>
        public int GetMaxClocks()
        {
            return 500;
        }

        public int GetMaxTrans()
        {
            return 250;
        }

        public int GetMaxTimed()
        {
            return 250;
        }

        public int GetMaxFan()
        {
            return 250;
        }

        public int GetMaxIfElse()
        {
            return 500;
        }

        public int GetMaxMotor()
        {
            return 504;
        }

        public int GetMaxMotFncs()
        {
            return 250;
        }

        public int GetMaxLMD()
        {
            return 500;
        }

        public int GetMaxRGB()
        {
            return 168;
        }

        public int GetMaxTLM()
        {
            return 50;
        }

        public int GetMaxGMD()
        {
            return 50;
        }

        public int GetMaxRelais()
        {
            return 504;
        }

        public int GetMaxDimmer()
        {
            return 504;
        }

        public int GetMaxProces()
        {
            return 250;
        }

        public int GetMaxSensor()
        {
            return 50;
        }

        public int GetMaxAudio()
        {
            return 50;
        }

        public int GetMaxMessage()
        {
            return 500;
        }

        public int GetMaxFlag()
        {
            return 500;
        }

        public int GetMaxCond()
        {
            return 500;
        }

        public void InitTabel()
        {
            // System 3 gets a preset of four output and six input modules on centrale 1, bus 0,
            // each keyed by the hash of its bus address. Any other system gets only the remote
            // master input, keyed from address (1, 0, 0) but holding (1, 0, 100).
            if (mSystem == 3)
            {
                ointerfaces.Add(new BusAdres(1, 0, 100).GetHashCode(), new OInterface(RmTableTxt.GetString("MICROS_O1"), 101, 0, new BusAdres(1, 0, 100)));
                ointerfaces.Add(new BusAdres(1, 0, 101).GetHashCode(), new OInterface(RmTableTxt.GetString("MICROS_O2"), 102, 1, new BusAdres(1, 0, 101)));
                ointerfaces.Add(new BusAdres(1, 0, 102).GetHashCode(), new OInterface(RmTableTxt.GetString("MICROS_O3"), 103, 2, new BusAdres(1, 0, 102)));

                // The key is built from address 105 while the module itself holds address 107.
                ointerfaces.Add(new BusAdres(1, 0, 105).GetHashCode(), new OInterface(RmTableTxt.GetString("MICROS_D"), 252, 0, new BusAdres(1, 0, 107)));

                iinterfaces.Add(new BusAdres(1, 0, 0).GetHashCode(), new IInterface(RmTableTxt.GetString("REMOTE_MASTER"), 1, new BusAdres(1, 0, 0), -1));

                iinterfaces.Add(new BusAdres(1, 0, 1).GetHashCode(), new IInterface(RmTableTxt.GetString("MICROS_I1"), 17, new BusAdres(1, 0, 1), 0));
                iinterfaces.Add(new BusAdres(1, 0, 2).GetHashCode(), new IInterface(RmTableTxt.GetString("MICROS_I2"), 18, new BusAdres(1, 0, 2), 1));
                iinterfaces.Add(new BusAdres(1, 0, 3).GetHashCode(), new IInterface(RmTableTxt.GetString("MICROS_I3"), 19, new BusAdres(1, 0, 3), 2));
                iinterfaces.Add(new BusAdres(1, 0, 4).GetHashCode(), new IInterface(RmTableTxt.GetString("MICROS_I4"), 20, new BusAdres(1, 0, 4), 3));
                iinterfaces.Add(new BusAdres(1, 0, 5).GetHashCode(), new IInterface(RmTableTxt.GetString("MICROS_IA"), 21, new BusAdres(1, 0, 5), 0));
            }
            else
                iinterfaces.Add(new BusAdres(1, 0, 0).GetHashCode(), new IInterface(RmTableTxt.GetString("REMOTE_MASTER"), 1, new BusAdres(1, 0, 100), -1));
            // Rooms 0 to 4 are fixed here, so RoomFree returns 5 right after this call. Room 0 is
            // the one GetRoomName shows as "» " instead of a name.
            rooms.Add(0, new Room(RmTableTxt.GetString("None")));
            rooms.Add(1, new Room(RmTableTxt.GetString("Kitchen")));
            rooms.Add(2, new Room(RmTableTxt.GetString("Living")));
            rooms.Add(3, new Room(RmTableTxt.GetString("Bedroom")));
            rooms.Add(4, new Room(RmTableTxt.GetString("Garden")));
        }

        private string RelaisName(int Ld)
        {
            int key = BusRelais(Ld);
            if (key == -1)
                return "";
            if (!ointerfaces.ContainsKey(key))
                return "";
            // For a kind 249 module, an output with mOption set gets no name.
            if ((ointerfaces[key].GetKind() == 249) && ointerfaces[key].GetOutput((Ld - 1) % 8).mOption)
                return "";
            return ointerfaces[key].GetOutput((Ld - 1) % 8).GetName();
        }

        private string DimmerName(int Ld)
        {
            int key = BusDimmer(Ld);
            if (key == -1)
                return "";
            if (!ointerfaces.ContainsKey(key))
                return "";
            return ointerfaces[key].GetOutput((Ld - 1) % 8).GetName();
        }

        private string MotorName(int Ld)
        {
            int key = BusMotor(Ld);
            if (key == -1)
                return "";
            if (!ointerfaces.ContainsKey(key))
                return "";
            return ointerfaces[key].GetOutput((Ld - 1) % 4).GetName();
        }

        /// <summary>
        /// Finds the key of the relay module (group 2) whose latch holds output Ld; each latch
        /// covers eight outputs, so Ld 9 to 16 are in latch 1. Returns -1 for Ld 0 or -1 or when no
        /// module matches.
        /// </summary>
        public int BusRelais(int Ld)
        {
            int bus = -1;
            if ((Ld == 0) || (Ld == -1))
                return bus;
            // Modules are tested in the order ointerfaces.Values yields them and the first relay
            // module on the matching latch wins. A key taken from Keys is always present, so
            // callers can index ointerfaces with any result other than -1.
            for (int i = 0; i < ointerfaces.Count; i++)
            {
                if ((ointerfaces.Values[i].GetGroup() == 2))
                    if (ointerfaces.Values[i].GetLatch() == ((Ld - 1) / 8)) return (ointerfaces.Keys[i]);
            }
            return (-1);
        }

        /// <summary>
        /// Same as BusRelais for dimmer modules (group 3), eight outputs per latch; only Ld 0 is
        /// rejected.
        /// </summary>
        public int BusDimmer(int Ld)
        {
            int bus = -1;
            // Ld -1 is not rejected here. C# integer division truncates toward zero, so (-1 - 1) /
            // 8 is 0 and Ld -1 maps to the dimmer module on latch 0.
            if (Ld == 0)
                return bus;
            for (int i = 0; i < ointerfaces.Count; i++)
            {
                if ((ointerfaces.Values[i].GetGroup() == 3))
                    if (ointerfaces.Values[i].GetLatch() == ((Ld - 1) / 8))
                        return (ointerfaces.Keys[i]);
            }
            return (-1);
        }

        /// <summary>
        /// Motor modules (group 4) hold four outputs per latch, so Ld 5 to 8 are in latch 1.
        /// </summary>
        public int BusMotor(int Ld)
        {
            int bus = -1;
            if (Ld == 0)
                return bus;
            // Example: Ld 7 gives (7 - 1) / 4 = 1, so the motor module on latch 1 is returned, and
            // callers then pick its output (7 - 1) % 4 = 2.
            for (int i = 0; i < ointerfaces.Count; i++)
            {
                if ((ointerfaces.Values[i].GetGroup() == 4))
                    if (ointerfaces.Values[i].GetLatch() == (((Ld - 1) / 4)))
                        return (ointerfaces.Keys[i]);
            }
            return (-1);
        }

        /// <summary>
        /// Builds the icon label; option adds " - " separators. Room -1 gives an empty string, icon
        /// 0 gives " » ".
        /// </summary>
        public string GetIconName(int Fnc, int Ld, bool option)
        {
            int iRoom;
            string Icon = "";

            // GetRoomNr returns -1 for function types without a room, which leaves Icon empty;
            // room 0 still produces text.
            iRoom = GetRoomNr(Fnc, Ld);

            if (iRoom >= 0)
            {
                // GetIconNr is evaluated up to three times below, each time repeating the module
                // or table lookup, and with icon 0 the label is " » " whether or not option is
                // set.
                if (GetIconNr(Fnc, Ld) == 0)
                    Icon += " » ";
                else
                {
                    // Trace with option true: room 3 and icon 2 give " - " plus the trimmed
                    // LoadType[2], and the step below then appends " - ". Room 0 and icon 2 give
                    // the trimmed label followed by " - ", with no leading separator.
                    if ((iRoom != 0) & option)
                        Icon += " - ";
                    Icon += LoadType[GetIconNr(Fnc, Ld)].Trim();
                }
                // TrimEnd with an empty char array trims white space, so the appended " - " does
                // not follow a stray trailing space.
                if ((GetIconNr(Fnc, Ld) != 0) & option)
                    Icon = Icon.TrimEnd(new Char[] {}) + " - ";
            }
            return Icon;
        }

        public string GetRoomName(int Fnc, int Ld, bool option)
        {
            int iRoom;
            string roomName = "";
            // Icon is read once and only decides whether separators are added; the room number
            // alone decides the text.
            int Icon = GetIconNr(Fnc, Ld);

            iRoom = GetRoomNr(Fnc, Ld);

            if (iRoom >= 0)
            {
                // Room 0 shows "» "; with a non-zero icon and option set, the TrimEnd below turns
                // it into "» - ".
                if (iRoom == 0)
                    roomName += "» ";
                else
                {
                    if ((Icon != 0) & option)
                        roomName += " - ";

                    // Trace: room 2 with a non-zero icon and option true gives " - " plus the
                    // stored room name plus " - ". With option false it gives the bare name.
                    roomName += rooms.GetName(iRoom);
                }
                if ((Icon != 0) & option)
                    roomName = roomName.TrimEnd(new Char[] {}) + " - ";
            }
            return roomName;
        }

        /// <summary>
        /// Returns the room of the output or function; -1 means the function type has no room here.
        /// An unnamed relay or dimmer output stays in room 0.
        /// </summary>
        public int GetRoomNr(int Fnc, int Ld)
        {
            int iRoom = 0;
            int key;

            // Ld -1 gives room 0, not -1, so GetRoomName shows the room 0 marker for it rather
            // than an empty string.
            if (Ld == -1)
                return iRoom;
            switch (Fnc)
            {
                case 1:
                    // The output index is (Ld - 1) % 8; for example, Ld 10 reads output 1 of the
                    // relay module on latch 1. An output whose trimmed name is empty keeps room 0
                    // even if a room is stored for it.
                    if ((key = BusRelais(Ld)) != -1)
                    {
                        if (!ointerfaces[key].GetOutput((Ld - 1) % 8).GetName().Trim().Equals(""))
                        {
                            iRoom = ointerfaces[key].GetOutput((Ld - 1) % 8).GetRoom();
                        }
                    }
                    break;

                case 2:
                    if ((key = BusDimmer(Ld)) != -1)
                    {
                        if (!ointerfaces[key].GetOutput((Ld - 1) % 8).GetName().Trim().Equals(""))
                            iRoom = ointerfaces[key].GetOutput((Ld - 1) % 8).GetRoom();
                    }
                    break;
                case 6:
                case 55:
                    // When the power binding uses function code 103, the room stays 0. Otherwise
                    // the room follows the direction output, while GetIconNr reads the power
                    // output instead.
                    if (motorfncs.ContainsKey(Ld))
                    {
                        if (motorfncs[Ld].GetPower().GetFnc() == 103)
                        {
                        }
                        else
                        {
                            try
                            {
                                // Name must be non-null here: a null Name makes Equals throw
                                // NullReferenceException, which the catch below also turns into
                                // room 0.
                                if (!motorfncs[Ld].Name.Equals(""))
                                {
                                    // The motor's room comes from the relay of its direction
                                    // output; a missing relay key makes the indexer throw, which
                                    // is caught and gives room 0.
                                    int relaisKey = BusRelais(motorfncs[Ld].GetDirection().GetLd());
                                    int latch = (motorfncs[Ld].GetDirection().GetLd() - 1) % 8;
                                    iRoom = ( ointerfaces[relaisKey].GetOutput(latch).GetRoom());
                                }
                            }
                            catch (Exception)
                            {
                                return 0;
                            }
                        }
                    }
                    else
                    {
                        // Motor numbers without a motor function map to module outputs of kind 201
                        // or 202, four per latch.
                        foreach (var oInterface in ointerfaces.Values)
                        {
                            // The first module of kind 201 or 202 whose latch matches ends the
                            // search. With no such module, the room stays 0.
                            if (oInterface.GetKind() == 202 || oInterface.GetKind() == 201)
                            {
                                if (oInterface.GetLatch() == (Ld - 1) / 4)
                                {
                                    iRoom = oInterface.GetOutput((Ld - 1) % 4).GetRoom();
                                    break;
                                }
                            }
                        }
                    }
                    break;
                case 103:
                    // BusMotor returns -1 when no motor module matches, and indexing ointerfaces
                    // with -1 throws; the catch turns that into room 0.
                    try
                    {
                        iRoom = ointerfaces[BusMotor(Ld)].GetOutput((Ld - 1) % 4).GetRoom();
                    }
                    catch (Exception)
                    {
                        return 0;
                    }
                    break;
                case 8:
                    // For mood and dimmer codes, Ld is passed straight to the table as its
                    // function number rather than decoded as an output number.
                    iRoom = localmoods.GetRoom(Ld);
                    break;
                case 217:
                case 1006:
                case 1007:
                case 1008:
                    // Codes 217 and 1006 to 1008 all read the same rgbDimmers entry, the number
                    // range GetNextFunctionAdress hands out under code 217.
                    iRoom = rgbDimmers.GetRoom(Ld);
                    break;
                case 10:
                    iRoom = generalmoods.GetRoom(Ld);
                    break;
                case 9:
                    iRoom = timedlmoods.GetRoom(Ld);
                    break;
                default:
                    // Only flags, code 15, have a room here, and only while ServusOn finds an
                    // input module of kind 29, 32 or 33. Every other code gives -1, which empties
                    // the labels from GetIconName and GetRoomName and makes the default branch of
                    // FunctionTest fail.
                    if (ServusOn())
                    {
                        if (Fnc == 15)
                            iRoom = flags.GetRoom(Ld);
                        else
                            iRoom = -1;
                    }
                    else
                        iRoom = -1;
                    break;
            }
            return iRoom;
        }

        /// <summary>
        /// Returns the icon index into LoadType; 0 is used when the output is unnamed, unknown or
        /// unresolved.
        /// </summary>
        public int GetIconNr(int Fnc, int Ld)
        {
            int rIcon = 0;
            int key;

            // Ld -1 gives icon 0, which GetIconName shows as " » ".
            if (Ld == -1)
                return rIcon;
            switch (Fnc)
            {
                case 1:
                    if ((key = BusRelais(Ld)) != -1)
                    {
                        // As in GetRoomNr, an output with an empty or white-space name keeps icon
                        // 0.
                        if (!ointerfaces[key].GetOutput((Ld - 1) % 8).GetName().Trim().Equals("")) rIcon = ointerfaces[key].GetOutput((Ld - 1) % 8).GetIcon();
                    }
                    break;

                case 2:
                    if ((key = BusDimmer(Ld)) != -1)
                    {
                        if (!ointerfaces[key].GetOutput((Ld - 1) % 8).GetName().Trim().Equals("")) rIcon = ointerfaces[key].GetOutput((Ld - 1) % 8).GetIcon();
                    }
                    break;

                case 6:
                case 55:
                    if (motorfncs.Keys.Contains(Ld))
                    {
                        int binding = 0;
                        // Power bound to code 103 leaves binding at 0. Otherwise the icon comes
                        // from the relay output that carries the motor's power binding, and a
                        // missing relay key makes the indexer throw, which returns 0.
                        if (motorfncs[Ld].GetPower().GetFnc() == 103)
                        {
                        }
                        else
                        {
                            try
                            {
                                binding = ointerfaces[BusRelais(motorfncs[Ld].GetPower().GetLd())].GetOutput((motorfncs[Ld].GetPower().GetLd()-1)%8).GetIcon();
                            }
                            catch (Exception)
                            {
                                return 0;
                            }
                            
                        }
                        // Icons 4 and 5 are shown as the generic motor icon 6.
                        if (binding == 5 || binding == 4)
                            binding = 6;
                        rIcon = binding;
                    }
                    else
                    {
                        // Same fallback as GetRoomNr: the first module of kind 201 or 202 on latch
                        // (Ld - 1) / 4 supplies the icon. For example, Ld 6 reads output 1 of the
                        // latch 1 module.
                        foreach (var oInterface in ointerfaces.Values)
                        {
                            if (oInterface.GetKind() == 202 || oInterface.GetKind() == 201)
                            {
                                if (oInterface.GetLatch() == (Ld - 1)/4)
                                {
                                    rIcon = oInterface.GetOutput((Ld - 1) % 4).GetIcon();
                                    break;
                                }
                            }
                        }
                    }
                    break;

                case 103:
                    try
                    {
                        // BusMotor returning -1 makes the indexer throw, and the catch returns
                        // icon 0.
                        rIcon = ointerfaces[BusMotor(Ld)].GetOutput((Ld - 1) % 4).GetIcon();
                    }
                    catch (Exception)
                    {
                        return 0;
                    }
                    break;

                case 8:
                    // Local moods, RGB dimmers, general moods and timed local moods each report
                    // the icon stored in their own table for function number Ld.
                    rIcon = localmoods.GetIcon(Ld);
                    break;
                case 217:
                case 1006:
                case 1007:
                case 1008:
                    rIcon = rgbDimmers.GetIcon(Ld);
                    break;
                case 10:
                    rIcon = generalmoods.GetIcon(Ld);
                    break;
                case 9:
                    rIcon = timedlmoods.GetIcon(Ld);
                    break;

                default:
                    // Mirrors the default branch of GetRoomNr, except that unknown codes give icon
                    // 0 rather than -1.
                    if (ServusOn())
                    {
                        if (Fnc == 15)
                            rIcon = flags.GetIcon(Ld);
                        else
                            rIcon = 0;
                    }
                    else
                        rIcon = 0;
                    break;
            }
            return rIcon;
        }

        public bool ServusOn()
        {
            bool servus = false;

            // Scans the input modules and stops at the first of kind 29, 32 or 33, the same kinds
            // whose deletion clears servussen in DeleteIInterface. With no input modules it
            // returns false.
            for (int i = 0; i < iinterfaces.Count; i++)
            {
                if ((iinterfaces.Values[i].getKind() == 29) || (iinterfaces.Values[i].getKind() == 32) || iinterfaces.Values[i].getKind() == 33)
                {
                    servus = true;
                    break;
                }
            }
            return servus;
        }

        internal bool HasCardReader()
        {
            // Returns true as soon as any input module is of kind 25 or 35, and false for an empty
            // table.
            for (int i = 0; i < iinterfaces.Count; i++)
                if (iinterfaces.Values[i].getKind() == 25 || iinterfaces.Values[i].getKind() == 35) return true;

            return false;
        }

        public void RecalculateClocks()
        {
            // clocks is a SortedList, so RecalToPast runs on each clock in ascending clock number
            // order.
            for (int i = 0; i < clocks.Count; i++)
                clocks.Values[i].RecalToPast();
        }

        /// <summary>
        /// False when the centrale already has 124 physical modules on buses 1 to 4, or, for
        /// outputs, when outputs reach 504, counting four per motor module and eight per other
        /// module.
        /// </summary>
        public bool InterfaceFree(Centrale c, bool output)
        {
            int modules = 0;
            // Buses 1 to 4 are summed even for a centrale without extension, for which
            // GetNextIOAdress only searches buses 1 and 2.
            for (int b = 1; b < 5; b++)
                modules += CountPhysicalInterfaces(c, b);
            if (modules >= 124)
                return false;
            if (output)
            {
                int outputs = 0;
                // The output total covers every module in ointerfaces on all centrales, not only
                // c. For example, 63 modules outside group 4 give 504 outputs and block any
                // further output module.
                foreach (var oInterface in ointerfaces.Values)
                {
                    if (oInterface.GetGroup() == 4) outputs += 4;
                    else outputs += 8;
                }
                if (outputs >= 504) return false;
            }
            return true;
        }

        /// <summary>
        /// The address packs the centrale in bits 12 to 15 and the bus in bits 8 to 11; e.g. 0x1203
        /// is centrale 1, bus 2. A bus holds at most 31 physical modules. The centrales indexer
        /// throws if the centrale is unknown.
        /// </summary>
        public bool InterfaceFree(int adr)
        {
            int centraleNr = (adr & 0xF000) >> 12;

            Centrale c = centrales[centraleNr];

            int bus = (adr & 0x0F00) >> 8;

            // The bus limit is tested before the key, so a bus with 31 counted modules gives false
            // even for an address nobody uses.
            if (CountPhysicalInterfaces(c, bus) >= 31)
                return false;

            // adr is looked up directly as a key in both tables, so the address counts as taken if
            // either an input or an output module uses it.
            if ((iinterfaces.ContainsKey(adr)) ||
                (ointerfaces.ContainsKey(adr)))
                return false;
            return true;
        }

        public bool NextInterfaceFree(int adr)
        {
            // Applies the same rules to the key one above adr. For example, 0x1203 tests 0x1204 on
            // the same centrale and bus, while 0x12FF moves to 0x1300, which decodes as bus 3.
            return InterfaceFree(adr + 1);
        }

        public bool SensorFree(Centrale c)
        {
            if (InterfaceFree(c, false))
            {
                // Allows the count to equal the maximum, so one more sensor may still be added.
                if (sensors.Count <= GetMaxSensor())
                    return true;
            }
            return false;
        }

        public int GetNextSensorZone()
        {
            // Zone numbers start at 1, so 0 is never returned; -1 means all numbers up to
            // GetMaxSensor are taken.
            for (int i = 1; i <= GetMaxSensor(); i++)
                if (sensors.ContainsKey(i) == false) return i;
            return -1;
        }

        public bool AudioFree(Centrale c)
        {
            if (InterfaceFree(c, false))
            {
                int namedZones = 0;
                for (int j = 0; j < audiozones.Count; j++)
                    if (!audiozones.Values[j].Name.Equals(""))
                        namedZones++;
                // Counts only named audio zones, and allows a count equal to 50.
                if (namedZones <= 50)
                    return true;
            }
            return false;
        }

        public int GetNextAudioZone()
        {
            // Uses the literal 50, the value GetMaxAudio returns. Every existing audio zone number
            // counts here, named or not, unlike in AudioFree.
            for (int i = 1; i <= 50; i++)
                if (audiozones.ContainsKey(i) == false) return i;
            return -1;
        }

        /// <summary>
        /// Returns the first free address on the centrale: inputs use 1 to 99, outputs 101 to 199.
        /// Buses 1 and 2 are searched, or 1 to 4 with an extension. Returns null when all are full.
        /// </summary>
        public BusAdres GetNextIOAdress(Centrale c, bool output)
        {
            int firstAdres = 1;
            int lastAdres = 99;
            if (output)
            {
                // Inputs take 1 to 99 and outputs 101 to 199, so addresses handed out for the two
                // kinds do not overlap.
                firstAdres = 101;
                lastAdres = 199;
            }
            int busCount = 2;
            // Only a centrale whose mExtension differs from Centrale.NO_EXT gets buses 3 and 4
            // searched.
            if (c.mExtension != Centrale.NO_EXT)
                busCount = 4;
            for (int bus = 1; bus <= busCount; bus++)
            {
                // A bus with 31 counted modules is skipped entirely, and the search restarts at
                // firstAdres on the next bus.
                if (CountPhysicalInterfaces(c, bus) < 31)
                {
                    for (int adres = firstAdres; adres <= lastAdres; adres++)
                    {
                        // The candidate's hash code is the table key, the same form InitTabel
                        // uses. Trace: inputs already at 1 and 2 on bus 1 make the result (c.mNr,
                        // 1, 3).
                        BusAdres busadres = new BusAdres(c.mNr, bus, adres);
                        if (output)
                        {
                            if (!ointerfaces.ContainsKey(busadres.GetHashCode()))
                                return busadres;
                        }
                        else
                        {
                            if (!iinterfaces.ContainsKey(busadres.GetHashCode()))
                                return busadres;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Counts modules on one centrale and bus. Kinds 23, 28, 31, 39, 41 and 44 are not counted;
        /// consecutive modules of kind 14 or 24 count once per run; kind 42 counts only when
        /// mOption is set. Every output module counts.
        /// </summary>
        private int CountPhysicalInterfaces(Centrale c, int bus)
        {
            int previousKind = 0;
            int count = 0;
            // Only input modules on centrale c and this bus are considered, in the order
            // iinterfaces.Values yields them. That order decides which modules of kinds 14 and 24
            // count as one run.
            foreach (IInterface interfac in this.iinterfaces.Values)
            {
                if ((interfac.mAdres.CentralUnit == c.mNr) && (interfac.mAdres.Autobus == bus))
                {
                    switch (interfac.getKind())
                    {
                        case 23:
                        case 28:
                        case 31:
                        case 39:
                        case 41:
                        case 44:
                            break;
                        case 14:
                        case 24:
                            // previousKind holds the previous module's kind, so a run of equal kinds 14 or
                            // 24 is counted once.
                            if (previousKind != interfac.getKind()) count++;
                            break;
                        case 42:
                            if (interfac.mOption == 0) break;
                            count++;
                            break;
                        default:
                            count++;
                            break;
                    }
                    // previousKind is updated for every matching module, including uncounted
                    // kinds. So kinds 14, 23, 14 count 2, while 14, 14, 24, 14 count 3.
                    previousKind = interfac.getKind();
                }
            }
            foreach (OInterface ointerfac in this.ointerfaces.Values)
            {
                if ((ointerfac.mAdres.CentralUnit == c.mNr) && (ointerfac.mAdres.Autobus == bus))
                    count++;
            }
            return count;
        }

        public int RoomFree()
        {
            // Searches room numbers 0 to 49, so room 0 itself is returned when it is missing; -1
            // means all 50 are in use.
            for (int i = 0; i < 50; i++)
            {
                if (!rooms.ContainsKey(i))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the lowest unused number from 1 to the type's maximum, or -1 when all are used
        /// or the type is unknown, since max stays 0.
        /// </summary>
        public int GetNextFunctionAdress(int type)
        {
            IList<int> lmKey = new List<int>();
            int max = 0;
            switch (type)
            {
                case 9: //Tlm
                    lmKey = timedlmoods.Keys;
                    max = GetMaxTLM();
                    break;

                case 8: //lmd
                    lmKey = localmoods.Keys;
                    max = GetMaxLMD();
                    break;

                case 217:
                    lmKey = rgbDimmers.Keys;
                    max = GetMaxRGB();
                    break;
                case 11: // trans
                    lmKey = transfncs.Keys;
                    max = GetMaxTrans();
                    break;

                // Codes 5 and 12 share timedfncs, so both draw numbers from one range and the same
                // GetMaxTimed limit.
                case 5:  //Timed
                case 12:
                    lmKey = timedfncs.Keys;
                    max = GetMaxTimed();
                    break;

                case 6:  //motor
                    // Motor numbers also exclude the four outputs of each motor module, e.g. latch
                    // 2 takes 9 to 12. This search stops below max, so max itself is never
                    // returned.
                    lmKey = new List<int>();
                    // The motor keys are copied into a fresh list because module output numbers
                    // are added to it below; motorfncs itself is not touched.
                    foreach (int motorId in motorfncs.Keys)
                        lmKey.Add(motorId);
                    max = GetMaxMotFncs();
                    foreach (var motor in ointerfaces.Values)
                    {
                        if (motor.GetGroup() == 4)
                        {
                            for (int i = 0; i < 4; i++)
                                lmKey.Add(motor.GetLatch() * 4 + i + 1);
                        }
                    }
                    // Trace: motor functions 1 and 2 plus one group 4 module on latch 0 exclude 1
                    // to 4, so 5 is returned.
                    for (int j = 1; j < max; j++)
                        if (!lmKey.Contains(j))
                        {
                            return j;
                        }
                    return -1;
                case 7:  //fan
                    lmKey = fanfncs.Keys;
                    max = GetMaxFan();
                    break;
                case 4:  //ifelse
                    lmKey = ifelsefncs.Keys;
                    max = GetMaxIfElse();
                    break;
                case 3: // proces
                    lmKey = procesfncs.Keys;
                    max = GetMaxProces();
                    break;

                case 15: // flag
                    lmKey = flags.Keys;
                    max = GetMaxFlag();
                    break;

                case 54: // message
                    lmKey = messages.Keys;
                    max = GetMaxMessage();
                    break;

                case 10: //gmd
                    lmKey = generalmoods.Keys;
                    max = GetMaxGMD();
                    break;
                case 60: //condition
                    lmKey = conditions.Keys;
                    max = GetMaxCond();
                    break;
                case 69: //clock
                    lmKey = clocks.Keys;
                    max = GetMaxClocks();
                    break;
            }
            // The search starts at 1, so number 0 is never handed out. For example, flags 1, 2 and
            // 4 in use give 3.
            for (int i = 1; i <= max; i++)
                if (!lmKey.Contains(i)) 
                {
                    return i;
                }
            return -1;
        }

        public void DeleteOInterface(int key)
        {
            // key must exist: the indexer throws KeyNotFoundException before anything is removed.
            // Deleting kind 250 at key K removes K + 1 and then K.
            int kind = ointerfaces[key].GetKind();
            switch (kind)
            {
                case 250:
                    // Kinds 250 and 249 are paired on adjacent keys: 250 also removes key + 1, 249
                    // also removes key - 1.
                    if (ointerfaces.ContainsKey(key + 1)) ointerfaces.Remove(key + 1);
                    break;
                case 249:
                    if (ointerfaces.ContainsKey(key - 1)) ointerfaces.Remove(key - 1);
                    break;
            }
            if (ointerfaces.ContainsKey(key))
                ointerfaces.Remove(key);
        }

        public void DeleteIInterface(int key)
        {
            // key must be present, since the indexer throws for an unknown key before any removal
            // or reference clearing.
            int kind = iinterfaces[key].getKind();
            // remRef stays true unless a branch handles removal itself. The tail then clears code
            // 100 references and removes key exactly once.
            bool remRef = true;
            int aantal;
            switch (kind)
            {
                case 30:
                case 38:
                case 40:
                case 43:
                    if (kind == 40)
                    {
                        // Kinds 40 and 41 are paired modules: 40 checks itself and key + 1, 41
                        // checks itself and key - 1, and audio zones bound to either are removed
                        // before the partner key goes.
                        for (int b = 0; b <= 1; b++)
                            for (int swI = 0; swI <= 1; swI++)
                                if (iinterfaces[key + b].getSw(swI).getSFnc() == 31) 
                                    audiozones.Remove(iinterfaces[key + b].getSw(swI).getSFncSet().GetLd());
                    }
                    // For kinds 30, 38, 40 and 43 the partner at key + 1 is removed here, and the
                    // module at key by the tail below.
                    iinterfaces.Remove(key + 1);
                    break;
                case 31:
                case 39:
                case 41:
                case 44:
                    if (kind == 41)
                    {
                        for (int b = 0; b <= 1; b++)
                            for (int swI = 0; swI <= 1; swI++)
                                if (iinterfaces[key - b].getSw(swI).getSFnc() == 31)
                                    audiozones.Remove(iinterfaces[key - b].getSw(swI).getSFncSet().GetLd());
                    }
                    // The mirrored kinds 31, 39, 41 and 44 drop their partner at key - 1, and the
                    // tail removes key.
                    iinterfaces.Remove(key - 1);
                    break;
                case 11:
                case 12:
                case 42:
                case 247:
                    // Kinds 11, 12 and 247 set aantal to 1 below, so only the module at key and
                    // the sensors bound to its switches are removed.
                    aantal = 0;
                    if (kind == 42)
                    {
                        int i = 0;
                        // Walks back from the key until a module with a non-zero mOption is found;
                        // that option gives how many consecutive modules form the group. If none
                        // is found before a missing key, the indexer throws KeyNotFoundException.
                        while (aantal == 0)
                        {
                            // Trace: a module at key with mOption 2 gives aantal 2, so keys key
                            // and key + 1 are removed below. If it has mOption 0 and the module at
                            // key - 1 has 3, aantal is 3 and key to key + 2 go.
                            aantal = iinterfaces[key - i].mOption;
                            i++;
                        }
                    }
                    else
                        aantal = 1;

                    // Removes aantal consecutive keys starting at key, clearing sensors bound to
                    // any of their eight switches first; remRef is cleared because the keys are
                    // already removed here.
                    for (int b = 0; b < aantal; b++)
                    {
                        // Each of the eight switches is checked, and a switch whose getSFnc is 20
                        // names a sensor by number through getSFncSet().GetLd(); that sensor is
                        // removed from sensors.
                        for (int swI = 0; swI < 8; swI++)
                            if (iinterfaces[key + b].getSw(swI).getSFnc() == 20)
                            {
                                sensors.Remove(iinterfaces[key + b].getSw(swI).getSFncSet().GetLd());
                                DeleteReference(20, iinterfaces[key + b].getSw(swI).getSFncSet().GetLd());
                            }
                        iinterfaces.Remove(key + b);
                    }
                    remRef = false;
                    break;
                case 29:
                case 32:
                case 33:
                    if (servussen.ContainsKey(key))
                        servussen.Remove(key);
                    // The servus entry shares the module's key. Code 100 references are cleared
                    // here and again by the tail, since remRef stays true for these kinds.
                    DeleteReference(100, key);
                    break;
                case 14:
                case 15:
                case 36:
                    // Each of the eight switches whose getSFnc is 31 has the audio zone numbered
                    // by getSFncSet().GetLd() removed.
                    for (int swI = 0; swI < 8; swI++)
                        if (iinterfaces[key].getSw(swI).getSFnc() == 31) 
                        {
                            audiozones.Remove(iinterfaces[key].getSw(swI).getSFncSet().GetLd());
                            DeleteReference(31, iinterfaces[key].getSw(swI).getSFncSet().GetLd());
                        }
                    break;
                case 22:
                case 27:
                    for (int swI = 0; swI < 8; swI++)
                        if (iinterfaces[key].getSw(swI).getSFnc() == 31)
                        {
                            audiozones.Remove(iinterfaces[key].getSw(swI).getSFncSet().GetLd());
                            DeleteReference(31, iinterfaces[key].getSw(swI).getSFncSet().GetLd());
                        }
                    // Removes up to four following modules of kind 23 or 28 that belong to this
                    // module; the loop stops at the first other kind or missing key.
                    for (int b = 1; b < 5; b++)
                    {
                        try
                        {
                            // Trace: kind 22 at K, kind 23 at K + 1 and K + 2, and another kind at
                            // K + 3 remove K + 1 and K + 2 here; the tail then removes K.
                            if ((iinterfaces[key + b].getKind() == 23) || (iinterfaces[key + b].getKind() == 28))
                            {
                                DeleteReference(100, key + b);
                                iinterfaces.Remove(key + b);
                            }
                            else
                                break;
                        }
                        catch (KeyNotFoundException)
                        {
                            break;
                        }
                    }
                    break;
                case 23:
                case 28:
                    // When key + 1 is missing or of another kind, the loop stops at once, remRef
                    // stays true, and the tail deletes key as usual.
                    for (int b = 1; b < 5; b++)
                    {
                        try
                        {
                            if (iinterfaces[key + b].getKind() == kind)
                            {
                                // Moves each later module of the same kind one key down before
                                // removing its old key, so a run of these modules stays
                                // contiguous; remRef is cleared so the deleted key itself is not
                                // removed afterwards.
                                iinterfaces[key + b - 1] = iinterfaces[key + b];                              
                                DeleteReference(100, key + b);
                                iinterfaces.Remove(key + b);
                                remRef = false;
                            }
                            else
                                break;
                        }
                        catch (KeyNotFoundException)
                        {
                            break;
                        }
                    }
                    break;
                case 13:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 24:
                case 25:
                case 26:
                case 34:
                case 35:
                case 37:
                    // These kinds need no extra work: the tail clears their code 100 references
                    // and removes them.
                    break;					
            }
            // Removes references to the module and then the module itself, unless a branch above
            // has already handled removal.
            if (remRef)
            {
                DeleteReference(100, key); iinterfaces.Remove(key);
            }
        }

        public void DeleteFunction(int fnc, int key)
        {
            // A code not listed here removes nothing, yet still reaches DeleteReference, which
            // clears bindings to that code and key.
            switch (fnc)
            {
                case 10: //gmd
                    // Each confirmed case needs key to exist, because Name is read through the
                    // indexer before the dialog opens; a missing key throws KeyNotFoundException.
                    if (DeleteResult(generalmoods[key].Name)) generalmoods.Remove(key); else return;
                    break;
                case 217:
                    // Code 217 removes the RGB dimmer without asking for confirmation, then falls
                    // through to the reference clearing.
                    rgbDimmers.Remove(key);
                    break;
                case 8: //lmd
                    if (DeleteResult(localmoods[key].Name)) localmoods.Remove(key); else return;
                    break;
                case 5: // timed
                case 12: // timed
                    if (DeleteResult(timedfncs[key].Name)) timedfncs.Remove(key); else return;
                    break;
                case 9: // tlm
                    if (DeleteResult(timedlmoods[key].Name)) timedlmoods.Remove(key); else return;
                    break;
                case 6: // motor
                    if (DeleteResult(motorfncs[key].Name)) motorfncs.Remove(key); else return;
                    break;
                case 4: // if else
                    if (DeleteResult(ifelsefncs[key].Name)) ifelsefncs.Remove(key); else return;
                    break;
                case 11: // trans
                    if (DeleteResult(transfncs[key].Name)) transfncs.Remove(key); else return;
                    break;
                case 60: // condition
                    if (DeleteResult(conditions[key].Name)) conditions.Remove(key); else return;
                    break;
                case 54: // message
                    if (DeleteResult(messages[key].Name)) messages.Remove(key); else return;
                    break;
                case 15: // flag
                    if (DeleteResult(flags[key].Name)) flags.Remove(key); else return;
                    break;
                case 3: // proces
                    if (DeleteResult(procesfncs[key].Name)) procesfncs.Remove(key); else return;
                    break;
                case 7: // fan
                    if (DeleteResult(fanfncs[key].Name)) fanfncs.Remove(key); else return;
                    break;
            }
            // References are cleared only when the function was removed; a cancelled dialog
            // returns above and keeps its bindings.
            DeleteReference(fnc, key);
        }

        /// <summary>
        /// Asks the user to confirm; only OK returns true.
        /// </summary>
        private bool DeleteResult(string name)
        {
            // MessageBox.Show blocks until the user answers. Rsm and RsmPro must be non-null here,
            // so a loaded object needs InitNonSerialized first.
            DialogResult dlgResult = MessageBox.Show(Rsm.GetString("DELETE") + " " + name + "?", "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            if (dlgResult == DialogResult.OK) return true;
            return false;
        }

        /// <summary>
        /// Clears bindings to function fnc number ld in input switches, general mood extras and
        /// local and timed mood outputs. Code 100 instead unbinds messages from a deleted LCD touch
        /// panel; 20, 31 and 105 clear nothing.
        /// </summary>
        private void DeleteReference(int fnc, int ld)
        {
            switch (fnc)
            {
                case 100:
                    // The iinterfaces indexer throws if ld has already been removed, so callers
                    // must call this before removing the key.
                    if ((iinterfaces[ld].IsLCDTP()) )
                    {
                        for (int i = 0; i < messages.Count; i++)
                        {
                            if (messages.Values[i].GetTp() == ld)
                                messages.Values[i].SetTp(0);
                        }
                    }
                    break;
                case 20:
                    break;
                case 31:
                    break;
                case 105:
                    break;
                default:
                    // Every input module has eight switches, each with two function sets read
                    // through getSFncSet and getLFncSet. Both sets are checked, so a matching
                    // binding is cleared wherever it sits.
                    for (int i = 0; i < iinterfaces.Count; i++)
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            DeleteIfEqualFunction(iinterfaces.Values[i].getSw(j).getSFncSet(), fnc, ld);
                            DeleteIfEqualFunction(iinterfaces.Values[i].getSw(j).getLFncSet(), fnc, ld);
                        }
                    }

                    // General moods have five extra slots, and local and timed moods ten outputs
                    // each. Only the exact code passed in is matched, so a timed function deleted
                    // as code 5 leaves bindings stored under code 12 with the same number.
                    for (int i = 0; i < generalmoods.Count; i++)
                        for (int j = 0; j < 5; j++)
                            DeleteIfEqualFunction(generalmoods.Values[i].GetExtFncs(j), fnc, ld);

                    for (int i = 0; i < localmoods.Count; i++)
                        for (int j = 0; j < 10; j++)
                        {
                            DeleteIfEqualFunction(localmoods.Values[i].GetOutput(j), fnc, ld);
                        }
                    
                    for (int i = 0; i < timedlmoods.Count; i++)
                        for (int j = 0; j < 10; j++)
                            DeleteIfEqualFunction(timedlmoods.Values[i].GetOutput(j), fnc, ld);
                    break;
            }
        }

        private void DeleteIfEqualFunction(FncSet fncSet, int fnc, int ld)
        {
            // A match resets both function and number to 0, which callers treat as an empty
            // binding.
            if ((fncSet.GetFnc() == fnc) && (fncSet.GetLd() == ld))
            {
                fncSet.SetLd(0);
                fncSet.SetFnc(0);
            }
        }

        private bool EqualFunction(FncSet fncSet, int fnc, int ld)
        {
            if ((fncSet.GetFnc() == fnc) && (fncSet.GetLd() == ld))
                return true;
            return false;
        }

        public bool FunctionExist(int fnc, int ld)
        {
            return false;
        }

        /// <summary>
        /// Tests whether a function matches an icon and room for fixed codes and audio and sensor
        /// zones; other codes map the output icon to a test icon and need a room above 0.
        /// </summary>
        internal bool FunctionTest(int fnc, int ld, int TestIcon, int TestRoom)
        {
            int Icon = 0;
            int Room = 0;

            switch (fnc)
            {
                case 31:
                    Icon = 7;
                    // Audio (code 31) uses icon 7 and matches any room whose audio zone equals ld;
                    // the first such room equal to TestRoom returns true.
                    foreach (int iRoom in rooms.Keys)
                        if (rooms[iRoom].GetAudioZone() == ld)
                            if (TestIcon == Icon && TestRoom == iRoom) return true;
                    break;

                // Codes 155, 153, 156 and 157 ignore ld: they use fixed icon 3 with room 1, 2 or
                // 3.
                case 155:
                    Icon = 3;
                    Room = 1;
                    if (TestIcon == Icon && TestRoom == Room) return true;
                    break;

                case 153:
                case 156:
                    Icon = 3;
                    Room = 2;
                    if (TestIcon == Icon && TestRoom == Room) return true;
                    break;

                case 157:
                    Icon = 3;
                    Room = 3;
                    if (TestIcon == Icon && TestRoom == Room) return true;
                    break;

                case 20:
                    Icon = 2;
                    // Sensor zone ld matches a room when any of that room's five sensor zone slots
                    // holds it; the non-short-circuit | operator evaluates all five.
                    foreach (int iRoom in rooms.Keys)
                        if ((rooms[iRoom].GetSensorZone(0) == ld) |
                            (rooms[iRoom].GetSensorZone(1) == ld) |
                            (rooms[iRoom].GetSensorZone(2) == ld) |
                            (rooms[iRoom].GetSensorZone(3) == ld) |
                            (rooms[iRoom].GetSensorZone(4) == ld))
                            if (TestIcon == Icon && TestRoom == iRoom) return true;
                    break;

                default:
                    // Output icons map to test icons as follows: 2 to 0, 1 to 4, 7 to 5, and 8 or
                    // 6 to 1. Any other icon, or a room of 0 or -1, leaves Icon at -1 and the test
                    // fails. For example, a named relay with icon 2 in room 4 matches TestIcon 0
                    // and TestRoom 4.
                    int kleur = GetIconNr(fnc, ld);
                    Room = GetRoomNr(fnc, ld);
                    Icon = -1;
                    if (Room > 0)
                    {
                        if (kleur == 2)	//"Para_Illumination"
                            Icon = 0;
                        else if (kleur == 1)//"Para_Device"
                            Icon = 4;
                        else if (kleur == 7)
                            Icon = 5;
                        else if (kleur == 8)
                            Icon = 1;
                        else if (kleur == 6)
                            Icon = 1;
                    }
                    if (Icon >= 0)
                        if (TestIcon == Icon && TestRoom == Room) return true;
                    break;
            }
            return false;
        }

        internal int FindLastFunction(int fnc)
        {
            try
            {
                return 0;
            }
            catch (ArgumentOutOfRangeException)
            {
                return 0;
            }
        }
    }
}
