using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.Extensions;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.resources.Resources;
using NBTTABLE;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Allocation, checks and changes of the table: free numbers and addresses for new interfaces and
    /// functions, the limits per central unit, and the clean-up when something is deleted. Where
    /// NBTTABLE.Tables held the same method, this does what Tables does on the typed lists.
    /// </summary>
    public partial class DoipTable
    {
        /// <summary>Highest load number of a function that is numbered per central unit (12 bits).</summary>
        private const int MAX_CENTRAL_LOAD = 4095;
        /// <summary>Physical modules one bus carries.</summary>
        private const int MAX_BUS_MODULES = 31;
        /// <summary>Dimmers a PICOS central unit drives (FormOutputDef's strict limit).</summary>
        private const int MAX_PICOS_DIMMERS = 13;
        /// <summary>Kind of the GUI table of a control tower.</summary>
        private const int TDS_CONTROL_TOWER = 15111;

        //========================================================================
        #region Check

        /// <summary>
        /// Widens the relay and dimmer level tables of every general mood to 505 entries; new
        /// slots get 3 (no change), as NBTTABLE.Tables does for tables of older files.
        /// </summary>
        public void CheckTable()
        {
            foreach (TTGeneralMood mood in generalmoods.Values)
            {
                foreach (int key in mood.mRlvl.Keys.ToList())
                {
                    if (mood.GetRelCount(key) < 505)
                        mood.SetRelais(Widen(mood.GetRelais(key)), key);
                    if (mood.mDlvl.ContainsKey(key) && mood.GetDimmers(key).Length < 505)
                        mood.SetDimmers(Widen(mood.GetDimmers(key)), key);
                }
            }
        }

        private static int[] Widen(int[] old)
        {
            int[] result = new int[505];
            int i = 0;
            for (; i < old.Length && i < result.Length; i++)
                result[i] = old[i];
            for (; i < result.Length; i++)
                result[i] = 3;
            return result;
        }

        /// <summary>
        /// Fills a new table: the modules on bus 0 of a MICROS central unit (system 3), or only the
        /// remote master for the other systems, and the five default rooms.
        /// </summary>
        public void InitTabel()
        {
            ResourceManager rmTableTxt = new ResourceManager("be.cyladex.resources.Resources.NBTTable", typeof(ProsoftNames).Assembly);
            if (mSystem == 3)
                AddMicrosModules(1);
            else
                AddInputModule(rmTableTxt.GetString("REMOTE_MASTER"), 1, new BusAdres(1, 0, 0));
            rooms.Add(0, new Room(rmTableTxt.GetString("None")));
            rooms.Add(1, new Room(rmTableTxt.GetString("Kitchen")));
            rooms.Add(2, new Room(rmTableTxt.GetString("Living")));
            rooms.Add(3, new Room(rmTableTxt.GetString("Bedroom")));
            rooms.Add(4, new Room(rmTableTxt.GetString("Garden")));
        }

        /// <summary>
        /// Adds the modules a MICROS central unit has on its bus 0 that the table lacks for unit nr:
        /// those of unit 1 in a new MICROS project, and those the G3 conversion rebuilds on a MICROS
        /// unit that has none listed (a unit added later).
        /// </summary>
        public void AddMicrosModules(int nr)
        {
            ResourceManager rmTableTxt = new ResourceManager("be.cyladex.resources.Resources.NBTTable", typeof(ProsoftNames).Assembly);
            AddOutputModule(rmTableTxt.GetString("MICROS_O1"), 101, new BusAdres(nr, 0, 100), 1, 0);
            AddOutputModule(rmTableTxt.GetString("MICROS_O2"), 102, new BusAdres(nr, 0, 101), 9, 0);
            AddOutputModule(rmTableTxt.GetString("MICROS_O3"), 103, new BusAdres(nr, 0, 102), 17, 0);
            AddOutputModule(rmTableTxt.GetString("MICROS_D"), 252, new BusAdres(nr, 0, 105), 0, 1);

            AddInputModule(rmTableTxt.GetString("REMOTE_MASTER"), 1, new BusAdres(nr, 0, 0));
            AddInputModule(rmTableTxt.GetString("MICROS_I1"), 17, new BusAdres(nr, 0, 1));
            AddInputModule(rmTableTxt.GetString("MICROS_I2"), 18, new BusAdres(nr, 0, 2));
            AddInputModule(rmTableTxt.GetString("MICROS_I3"), 19, new BusAdres(nr, 0, 3));
            AddInputModule(rmTableTxt.GetString("MICROS_I4"), 20, new BusAdres(nr, 0, 4));
            AddInputModule(rmTableTxt.GetString("MICROS_IA"), 21, new BusAdres(nr, 0, 5));
        }

        private void AddOutputModule(string name, int kind, BusAdres address, int relStart, int dimStart)
        {
            if (!ointerfaces.ContainsKey(address.GetHashCode()))
                ointerfaces.Add(address.GetHashCode(), new OutputInterface(name, kind, address, relStart, dimStart, 0, 0));
        }

        private void AddInputModule(string name, int kind, BusAdres address)
        {
            if (InputInterfaces.ContainsKey(address.GetHashCode()))
                return;
            InputStartOffsets offsets = new InputStartOffsets(GetNextILatch(kind, false, null, address.CentralUnit));
            InputInterfaces.Add(address.GetHashCode(), InputInterface.CreateInputInterface(name, kind, address,
                offsets.InpStart, offsets.SensorStart, offsets.AudZoneStart, offsets.AudSourceStart, offsets.OtherStart));
        }

        public void RecalculateClocks()
        {
            for (int i = 0; i < clocks.Count; i++)
                clocks.Values[i].RecalToPast();
        }

        #endregion
        //========================================================================

        //========================================================================
        #region Limits

        public int GetMaxClocks() { return 500; }
        public int GetMaxTrans() { return 250; }
        public int GetMaxTimed() { return 250; }
        public int GetMaxFan() { return 250; }
        public int GetMaxIfElse() { return 500; }
        public int GetMaxMotor() { return 504; }
        public int GetMaxMotFncs() { return 250; }
        public int GetMaxLMD() { return 500; }
        public int GetMaxRGB() { return 168; }
        public int GetMaxTLM() { return 50; }
        public int GetMaxGMD() { return 50; }
        public int GetMaxRelais() { return 504; }
        public int GetMaxDimmer() { return 504; }
        public int GetMaxProces() { return 250; }
        public int GetMaxSensor() { return 50; }
        public int GetMaxAudio() { return 50; }
        public int GetMaxMessage() { return 500; }
        public int GetMaxFlag() { return 500; }
        public int GetMaxCond() { return 500; }

        /// <summary>
        /// OPUS interfaces sit on the IP bus (5) of a central unit, addresses 1 to 99, so each
        /// central unit takes at most 99 of them.
        /// </summary>
        public int GetMaxOpus()
        {
            return 99 * Centrales.Count;
        }

        /// <summary>
        /// Highest number of a function kind; the newer kinds numbered per central unit go up to
        /// 4095. A kind without a list has none (0), as in NBTTABLE.Tables.
        /// </summary>
        private int GetMaxForFunction(int fnc)
        {
            switch (fnc)
            {
                case 9: return GetMaxTLM();
                case 8:
                case 118: return GetMaxLMD();
                case 217: return GetMaxRGB();
                case 11: return GetMaxTrans();
                case 5:
                case 12: return GetMaxTimed();
                case 6: return GetMaxMotFncs();
                case 7: return GetMaxFan();
                case 4: return GetMaxIfElse();
                case 3: return GetMaxProces();
                case 15: return GetMaxFlag();
                case 54: return GetMaxMessage();
                case 10: return GetMaxGMD();
                case 60: return GetMaxCond();
                case 69: return GetMaxClocks();
                case 13:
                case 19:
                case 20:
                case 22:
                case 23:
                case 25:
                case 26:
                case 27:
                case 31:
                case 40:
                case 41:
                case 42:
                case 119:
                case 129:
                case 218:
                case 220: return MAX_CENTRAL_LOAD;
                default: return 0;
            }
        }

        public bool HasServus()
        {
            return InputInterfaces.Values.Any(x => x is ServusIllusInterface);
        }

        public bool HasControlTower()
        {
            return guis.Values.Any(x => x.TDS == TDS_CONTROL_TOWER);
        }

        #endregion
        //========================================================================

        //========================================================================
        #region Function numbers

        /// <summary>
        /// Lowest free number of a function kind, from 1 to its maximum; -1 when all are used. A
        /// number counts as used on every central unit.
        /// </summary>
        public int GetNextFunctionAdress(int type)
        {
            return GetNextFunctionAdress(type, -1);
        }

        /// <summary>
        /// Lowest free number of a function kind on a central unit (-1: on all of them). Motor
        /// numbers also skip the outputs of motor modules, and the search stops below the maximum,
        /// as in NBTTABLE.Tables.
        /// </summary>
        public int GetNextFunctionAdress(int type, int cen)
        {
            HashSet<int> used = GetUsedFunctionNumbers(type, cen);
            int max = GetMaxForFunction(type);
            if (type == 6) max--;
            for (int i = 1; i <= max; i++)
                if (!used.Contains(i))
                    return i;
            return -1;
        }

        /// <summary>
        /// Count free numbers of a function kind on a central unit. Consecutive gives the first
        /// unbroken run of count numbers; otherwise the count lowest free numbers. Missing numbers
        /// are -1, so the first entry is -1 when nothing fits.
        /// </summary>
        public short[] GetNextFunctionAdresses(int fnc, int cen, int count, bool consecutive)
        {
            if (count < 1) count = 1;
            short[] result = new short[count];
            for (int i = 0; i < count; i++) result[i] = -1;
            HashSet<int> used = GetUsedFunctionNumbers(fnc, cen);
            int max = GetMaxForFunction(fnc);
            if (consecutive)
            {
                int start = FindFreeRun(used, count, 1, max, 1);
                if (start != -1)
                    for (int i = 0; i < count; i++) result[i] = (short)(start + i);
            }
            else
            {
                int found = 0;
                for (int nr = 1; nr <= max && found < count; nr++)
                    if (!used.Contains(nr)) result[found++] = (short)nr;
            }
            return result;
        }

        public short[] GetNextFunctionAdresses(int fnc, int cen, int count)
        {
            return GetNextFunctionAdresses(fnc, cen, count, true);
        }

        /// <summary>
        /// Highest number in use of a function kind on a central unit (-1: all), 0 when none. Rooms
        /// start at 0, so for rooms it is the highest room number plus one.
        /// </summary>
        public int FindLastFunction(int fnc, int cen)
        {
            if (fnc == (int)Functions.ROOM)
                return rooms.Count == 0 ? 0 : rooms.Keys.Max() + 1;
            HashSet<int> used = GetUsedFunctionNumbers(fnc, cen);
            return used.Count == 0 ? 0 : used.Max();
        }

        public int FindLastFunction(int fnc)
        {
            return FindLastFunction(fnc, -1);
        }

        /// <summary>First free room number below 50; -1 when all are used.</summary>
        public int RoomFree()
        {
            for (int i = 0; i < 50; i++)
            {
                if (!rooms.ContainsKey(i))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Numbers of a function kind in use on a central unit (-1: any). Lists keyed by the plain
        /// number count on every central unit; lists keyed by the device address count on theirs.
        /// Ranges that interfaces reserve for the kind count as used too.
        /// </summary>
        private HashSet<int> GetUsedFunctionNumbers(int fnc, int cen)
        {
            HashSet<int> used = new HashSet<int>();
            switch (fnc)
            {
                case 3: AddNumbers(used, procesfncs, cen); break;
                case 4: AddNumbers(used, ifelsefncs, cen); break;
                case 5: AddNumbers(used, timedfncs, cen); break;
                case 12: AddNumbers(used, motionDetectors, cen); break;
                case 6:
                case 55:
                    AddNumbers(used, motorfncs, cen);
                    foreach (OutputInterface o in ointerfaces.Values)
                        if (cen < 0 || o.Address.CentralUnit == cen)
                            foreach (TTMotor m in o.mMotors.Values) used.Add(m.Load);
                    break;
                case 7: AddNumbers(used, fanfncs, cen); break;
                case 8: AddNumbers(used, localmoods, cen); break;
                case 9: AddNumbers(used, timedlmoods, cen); break;
                case 10: AddNumbers(used, generalmoods, cen); break;
                case 11: AddNumbers(used, transfncs, cen); break;
                case 13: AddNumbers(used, dimmerGroups, cen); break;
                case 15: AddNumbers(used, flags, cen); break;
                case 19:
                    AddNumbers(used, ventfncs, cen);
                    AddFanRanges(used, cen, false);
                    break;
                case 20:
                    foreach (KeyValuePair<int, TTSensor> kvp in Sensors)
                        if (cen < 0 || SensorCentral(kvp.Key, kvp.Value) == cen) used.Add(kvp.Value.Load & 0x0FFF);
                    foreach (InputInterface ii in InputInterfaces.Values)
                        if ((cen < 0 || ii.Address.CentralUnit == cen) && ii.SensStart > 0)
                            AddRange(used, ii.SensStart, ii.TotalSensorZoneCount);
                    break;
                case 22:
                    AddNumbers(used, fanCoilFunctions, cen);
                    AddFanRanges(used, cen, true);
                    break;
                case 23: AddNumbers(used, calculations, cen); break;
                case 25: AddNumbers(used, clcFunctions, cen); break;
                case 26: AddNumbers(used, daylightCurves, cen); break;
                case 27: AddNumbers(used, AstroClocks, cen); break;
                case 31:
                    AddNumbers(used, audiozones, cen);
                    foreach (InputInterface ii in InputInterfaces.Values)
                        if ((cen < 0 || ii.Address.CentralUnit == cen) && ii.AudZoneStart > 0)
                            AddRange(used, ii.AudZoneStart, ii.TotalAudioZoneCount);
                    break;
                case 40: AddNumbers(used, motorGroups, cen); break;
                case 41: AddNumbers(used, rgbGroups, cen); break;
                case 42: AddNumbers(used, twGroups, cen); break;
                case 54: AddNumbers(used, messages, cen); break;
                case 60: AddNumbers(used, conditions, cen); break;
                case 69: AddNumbers(used, clocks, cen); break;
                case 118: AddNumbers(used, stepfuncties, cen); break;
                case 119:
                    AddNumbers(used, Audsources, cen);
                    foreach (InputInterface ii in InputInterfaces.Values)
                        if ((cen < 0 || ii.Address.CentralUnit == cen) && ii.AudSourceStart > 0)
                            AddRange(used, ii.AudSourceStart, ii.mAudSourceCount);
                    break;
                case 129:
                    AddNumbers(used, otherdevices, cen);
                    foreach (InputInterface ii in InputInterfaces.Values)
                        if ((cen < 0 || ii.Address.CentralUnit == cen) && ii.OtherDeviceStart > 0)
                            AddRange(used, ii.OtherDeviceStart, ii.mOtherCount);
                    break;
                case 217:
                    AddNumbers(used, rgbDimmers, cen);
                    foreach (OutputInterface o in ointerfaces.Values)
                        if ((cen < 0 || o.Address.CentralUnit == cen) && o.mRgbStart > 0)
                            AddRange(used, o.mRgbStart, o.mRgbCount);
                    break;
                case 218: AddNumbers(used, videoDoorPhones, cen); break;
                case 220:
                    AddNumbers(used, tcDimmers, cen);
                    foreach (OutputInterface o in ointerfaces.Values)
                        if ((cen < 0 || o.Address.CentralUnit == cen) && o.mTcStart > 0)
                            AddRange(used, o.mTcStart, o.mTcCount);
                    break;
            }
            return used;
        }

        /// <summary>
        /// A key below 0x10000 is the plain number; a larger key is the device address (central
        /// unit in the top byte, number in the low 16 bits).
        /// </summary>
        private static void AddNumbers<T>(HashSet<int> used, IEnumerable<KeyValuePair<int, T>> list, int cen) where T : TTDevice
        {
            foreach (KeyValuePair<int, T> kvp in list)
            {
                if (kvp.Key >= 0 && kvp.Key < 0x10000)
                    used.Add(kvp.Key);
                else if (cen < 0 || ((kvp.Key >> 24) & 0xFF) == cen)
                    used.Add(kvp.Key & 0xFFFF);
            }
        }

        private static void AddRange(HashSet<int> used, int start, int count)
        {
            for (int i = 0; i < count; i++)
                used.Add(start + i);
        }

        /// <summary>Fan numbers that output interfaces reserve: fan coil modules (TDS13530) or the others.</summary>
        private void AddFanRanges(HashSet<int> used, int cen, bool fanCoil)
        {
            foreach (OutputInterface o in ointerfaces.Values)
                if ((cen < 0 || o.Address.CentralUnit == cen) && o.mFanStart > 0 &&
                    (o.Kind == Interfaces.TDS13530) == fanCoil)
                    AddRange(used, o.mFanStart, o.mFanCount);
        }

        /// <summary>Central unit of a sensor: from the key (address or number with the central unit in bits 12 to 15).</summary>
        private static int SensorCentral(int key, TTSensor sensor)
        {
            if (key >= 0x10000) return (key >> 24) & 0xFF;
            if ((key & 0xF000) != 0) return (key & 0xF000) >> 12;
            return sensor.Centrale;
        }

        /// <summary>Start of the first run of count free numbers from min to max, aligned to step; -1 when none.</summary>
        private static int FindFreeRun(HashSet<int> used, int count, int min, int max, int step)
        {
            for (int start = min; start + count - 1 <= max; start += step)
            {
                bool free = true;
                for (int i = 0; i < count && free; i++)
                    if (used.Contains(start + i)) free = false;
                if (free) return start;
            }
            return -1;
        }

        #endregion
        //========================================================================

        //========================================================================
        #region Latches

        /// <summary>
        /// Start numbers for a new input interface of this kind on a central unit, in the order of
        /// InputStartOffsets: inputs, sensor zones, audio zones, audio sources, other devices. Each
        /// is the first run free for the kind's count; -1 where the kind has none. The given
        /// interface's own ranges stay free unless addInterface is set.
        /// </summary>
        public int[] GetNextILatch(int kind, bool addInterface, InputInterface inputInterface, int cen)
        {
            InputStartOffsets counts = InputInterface.GetTotalCounts(kind);
            HashSet<int> inputs = new HashSet<int>();
            HashSet<int> sensors = GetUsedFunctionNumbers(20, cen);
            HashSet<int> zones = GetUsedFunctionNumbers(31, cen);
            HashSet<int> sources = GetUsedFunctionNumbers(119, cen);
            HashSet<int> others = GetUsedFunctionNumbers(129, cen);
            foreach (InputInterface ii in InputInterfaces.Values)
            {
                if (ii.Address.CentralUnit != cen) continue;
                if (ReferenceEquals(ii, inputInterface) && !addInterface)
                {
                    if (ii.SensStart > 0) RemoveRange(sensors, ii.SensStart, ii.TotalSensorZoneCount);
                    if (ii.AudZoneStart > 0) RemoveRange(zones, ii.AudZoneStart, ii.TotalAudioZoneCount);
                    if (ii.AudSourceStart > 0) RemoveRange(sources, ii.AudSourceStart, ii.mAudSourceCount);
                    if (ii.OtherDeviceStart > 0) RemoveRange(others, ii.OtherDeviceStart, ii.mOtherCount);
                    continue;
                }
                if (ii.InpStart > 0) AddRange(inputs, ii.InpStart, ii.TotalInputCount);
            }
            if (addInterface && inputInterface != null && !InputInterfaces.Values.Contains(inputInterface))
            {
                if (inputInterface.InpStart > 0) AddRange(inputs, inputInterface.InpStart, inputInterface.TotalInputCount);
                if (inputInterface.SensStart > 0) AddRange(sensors, inputInterface.SensStart, inputInterface.TotalSensorZoneCount);
                if (inputInterface.AudZoneStart > 0) AddRange(zones, inputInterface.AudZoneStart, inputInterface.TotalAudioZoneCount);
                if (inputInterface.AudSourceStart > 0) AddRange(sources, inputInterface.AudSourceStart, inputInterface.mAudSourceCount);
                if (inputInterface.OtherDeviceStart > 0) AddRange(others, inputInterface.OtherDeviceStart, inputInterface.mOtherCount);
            }
            return new int[]
            {
                NextStart(inputs, counts.InpStart, 1),
                NextStart(sensors, counts.SensorStart, 1),
                NextStart(zones, counts.AudZoneStart, 1),
                NextStart(sources, counts.AudSourceStart, 1),
                NextStart(others, counts.OtherStart, 1)
            };
        }

        /// <summary>
        /// Start numbers for a new output interface of this kind on a central unit: relays,
        /// dimmers, motors and fans. Relays and dimmers start on a latch of 8, motors on one of 4.
        /// A kind without outputs of a sort gets 0 there. The caller compares the starts with the
        /// limits (501 and up is full).
        /// </summary>
        public int[] GetNextOLatch(int kind, int cen)
        {
            int[] counts = OutputInterface.GetTotalCounts(kind);
            HashSet<int> relays = new HashSet<int>();
            HashSet<int> dimmers = new HashSet<int>();
            HashSet<int> motors = new HashSet<int>();
            foreach (OutputInterface o in ointerfaces.Values)
            {
                if (o.Address.CentralUnit != cen) continue;
                foreach (TTRelay r in o.mRelays.Values) relays.Add(r.Load);
                foreach (TTDimmer d in o.mDimmers.Values) dimmers.Add(d.Load);
                foreach (TTMotor m in o.mMotors.Values) motors.Add(m.Load);
                if (o.mRelStart > 0) AddRange(relays, o.mRelStart, o.mRelCount);
                if (o.mDimStart > 0) AddRange(dimmers, o.mDimStart, o.DimCount);
                if (o.mMotStart > 0) AddRange(motors, o.mMotStart, o.mMotCount);
            }
            bool fanCoil = kind == (int)Interfaces.TDS13530;
            HashSet<int> fans = GetUsedFunctionNumbers(fanCoil ? 22 : 19, cen);
            return new int[]
            {
                counts[0] > 0 ? NextStart(relays, counts[0], 8) : 0,
                counts[1] > 0 ? NextStart(dimmers, counts[1], 8) : 0,
                counts[2] > 0 ? NextStart(motors, counts[2], 4) : 0,
                counts[3] > 0 ? NextStart(fans, counts[3], 1) : 0
            };
        }

        /// <summary>First start (1, 1 + step, ...) of count free numbers below 4096; -1 for count 0 or when none fits.</summary>
        private static int NextStart(HashSet<int> used, int count, int step)
        {
            if (count <= 0) return -1;
            return FindFreeRun(used, count, 1, MAX_CENTRAL_LOAD, step);
        }

        private static void RemoveRange(HashSet<int> used, int start, int count)
        {
            for (int i = 0; i < count; i++)
                used.Remove(start + i);
        }

        #endregion
        //========================================================================

        //========================================================================
        #region Addresses

        /// <summary>
        /// False when the central unit carries 124 physical modules on its buses 1 to 4, or, for an
        /// output, when its outputs (relays, dimmers and motors) reach 504.
        /// </summary>
        public bool InterfaceFree(CentralUnit c, bool output)
        {
            int i = 0;
            for (int b = 1; b < 5; b++)
                i += CountPhysicalInterfaces(c.Nr, b);
            if (i >= 4 * MAX_BUS_MODULES)
                return false;
            if (output)
            {
                int d = 0;
                foreach (OutputInterface o in ointerfaces.Values)
                    if (o.Address.CentralUnit == c.Nr)
                        d += o.mRelays.Count + o.mDimmers.Count + o.mMotors.Count;
                if (d >= 504) return false;
            }
            return true;
        }

        /// <summary>
        /// The address (hash of a BusAdres) is free when no interface has it and, when countThis,
        /// its bus holds fewer than 31 physical modules.
        /// </summary>
        public bool InterfaceFree(int adr, bool countThis)
        {
            if (InputInterfaces.ContainsKey(adr) || ointerfaces.ContainsKey(adr))
                return false;
            if (countThis)
            {
                BusAdres ba = new BusAdres(adr);
                if (CountPhysicalInterfaces(ba.CentralUnit, ba.Autobus) >= MAX_BUS_MODULES)
                    return false;
            }
            return true;
        }

        public bool InterfaceFree(int adr)
        {
            return InterfaceFree(adr, true);
        }

        public bool NextInterfaceFree(int adr, bool countThis)
        {
            return InterfaceFree(adr + 1, countThis);
        }

        public bool NextInterfaceFree(int adr)
        {
            return InterfaceFree(adr + 1, true);
        }

        /// <summary>
        /// First free address on the central unit: inputs use 1 to 99, outputs 101 to 199, on the
        /// buses the central unit has that hold fewer than 31 physical modules; null when all are
        /// full.
        /// </summary>
        public BusAdres GetNextIOAdress(CentralUnit c, bool output)
        {
            return GetNextIOAdress(c, output, 0);
        }

        /// <summary>
        /// As GetNextIOAdress(c, output), with the extraCount addresses after it free as well (an
        /// interface puts its extra interfaces there).
        /// </summary>
        public BusAdres GetNextIOAdress(CentralUnit c, bool output, int extraCount)
        {
            int first = output ? 101 : 1;
            int last = output ? 199 : 99;
            foreach (int bus in c.GetAvailableAutobusNumbers())
            {
                if (CountPhysicalInterfaces(c.Nr, bus) >= MAX_BUS_MODULES) continue;
                for (int a = first; a + extraCount <= last; a++)
                {
                    bool free = true;
                    for (int i = 0; i <= extraCount && free; i++)
                        free = InterfaceFree(new BusAdres(c.Nr, bus, a + i).GetHashCode(), false);
                    if (free) return new BusAdres(c.Nr, bus, a);
                }
            }
            return null;
        }

        /// <summary>
        /// First free address from min on one bus of a central unit (the IP bus 5 and others too).
        /// Max is the last input address; outputs lie 100 higher. Null when none is free.
        /// </summary>
        public BusAdres GetNextIOAdress(int cen, bool output, int bus, int min, int max)
        {
            int last = output ? max + 100 : max;
            for (int a = Math.Max(min, 0); a <= last; a++)
            {
                BusAdres ba = new BusAdres(cen, bus, a);
                if (InterfaceFree(ba.GetHashCode(), false))
                    return ba;
            }
            return null;
        }

        /// <summary>Next free address after this one on its bus, in its range (1 to 99 or 101 to 199); null when none.</summary>
        public BusAdres GetNextFreeAddress(BusAdres ba)
        {
            int last = ba.AutobusAddress >= 100 ? 199 : 99;
            for (int a = ba.AutobusAddress + 1; a <= last; a++)
            {
                BusAdres next = new BusAdres(ba.CentralUnit, ba.Autobus, a);
                if (InterfaceFree(next.GetHashCode(), false))
                    return next;
            }
            return null;
        }

        /// <summary>
        /// Modules on one bus of a central unit: input interfaces that load the bus physically
        /// (not the extra ones that share a module) and every output interface.
        /// </summary>
        private int CountPhysicalInterfaces(int cen, int bus)
        {
            int count = 0;
            foreach (InputInterface ii in InputInterfaces.Values)
                if (ii.Address.CentralUnit == cen && ii.Address.Autobus == bus && ii.IsPhysicalBusLoad())
                    count++;
            foreach (OutputInterface o in ointerfaces.Values)
                if (o.Address.CentralUnit == cen && o.Address.Autobus == bus)
                    count++;
            return count;
        }

        #endregion
        //========================================================================

        //========================================================================
        #region Free checks

        /// <summary>True while a module fits on the central unit and its sensor zones in the list stay within GetMaxSensor.</summary>
        public bool SensorFree(CentralUnit c, TTDeviceList<int, TTSensor> sensors)
        {
            if (InterfaceFree(c, false))
            {
                int count = sensors.Count(x => SensorCentral(x.Key, x.Value) == c.Nr);
                // Allows the count to equal the maximum, so one more sensor may still be added.
                if (count <= GetMaxSensor())
                    return true;
            }
            return false;
        }

        /// <summary>True while a module fits on the central unit and its named audio zones in the list number at most 50.</summary>
        public bool AudioFree(CentralUnit c, TTDeviceList<int, TTAudioZone> zones)
        {
            if (InterfaceFree(c, false))
            {
                int i = zones.Values.Count(x => x.Centrale == c.Nr && !string.IsNullOrEmpty(x.Name));
                if (i <= GetMaxAudio())
                    return true;
            }
            return false;
        }

        public bool AudioFree(int cen, TTDeviceList<int, TTAudioZone> zones)
        {
            if (!Centrales.ContainsKey(cen)) return false;
            return AudioFree(Centrales[cen], zones);
        }

        /// <summary>True while the central unit has fewer general moods than GetMaxGMD.</summary>
        public bool GmdFree(int cen)
        {
            return generalmoods.Values.Count(x => x.Centrale == cen) < GetMaxGMD();
        }

        /// <summary>
        /// The direct dimmer (kind 252) sits on the board of a MICROS central unit (type 3, as
        /// InitTabel builds it); it can be added while that central unit has none.
        /// </summary>
        public bool AddDirectDimmerInterfacePossible(CentralUnit c)
        {
            return c.Type == 3 && !ointerfaces.Values.Any(o => o.Address.CentralUnit == c.Nr && o.GetKind() == 252);
        }

        /// <summary>
        /// Outputs (relays, dimmers and motors) on the central unit of this interface, the
        /// interface itself left out.
        /// </summary>
        public int OutputCount(OutputInterface outputInterface)
        {
            int count = 0;
            foreach (OutputInterface o in ointerfaces.Values)
            {
                if (ReferenceEquals(o, outputInterface)) continue;
                if (o.Address.GetHashCode() == outputInterface.Address.GetHashCode()) continue;
                if (o.Address.CentralUnit != outputInterface.Address.CentralUnit) continue;
                count += o.mRelays.Count + o.mDimmers.Count + o.mMotors.Count;
            }
            return count;
        }

        /// <summary>Dimmers of a PICOS central unit outside the interface at this address.</summary>
        public int GetPicosCorrectedDimmerCount(BusAdres address)
        {
            int key = address.GetHashCode();
            return ointerfaces.Where(x => x.Key != key && x.Value.Address.CentralUnit == address.CentralUnit)
                .Sum(x => x.Value.mDimmers.Count);
        }

        /// <summary>
        /// Whether an output interface of this kind still fits on a PICOS central unit: its
        /// dimmers with the others at most 13 and its outputs with the others below 504.
        /// </summary>
        public bool PicosOutputFree(int cen, int interfaceType)
        {
            int[] counts = OutputInterface.GetTotalCounts(interfaceType);
            int dimmers = 0;
            int outputs = 0;
            foreach (OutputInterface o in ointerfaces.Values)
            {
                if (o.Address.CentralUnit != cen) continue;
                dimmers += o.mDimmers.Count;
                outputs += o.mRelays.Count + o.mDimmers.Count + o.mMotors.Count;
            }
            if (counts[1] > 0 && dimmers + counts[1] > MAX_PICOS_DIMMERS)
                return false;
            return outputs + counts[0] + counts[1] + counts[2] < 504;
        }

        /// <summary>
        /// Whether a PICOS central unit may take the four extra dimmers (17 instead of 13): only while none of the
        /// four dimmers on its own bus (bus 0) is in use, so those four can go to a module instead.
        /// </summary>
        public bool extraOutputForPicosLooslyAllowed(int cen)
        {
            return !ointerfaces.Values.Any(o => o.Address.CentralUnit == cen && o.Address.Autobus == 0 && o.mDimmers.Count > 0);
        }

        /// <summary>
        /// Whether the outputs on bus 0 of a MICROS central unit fit a PICOS: its relay modules
        /// stay or move to the bus, but its dimmer module keeps four dimmers. 0 when at most four
        /// dimmers are on bus 0, 1 when more are (with onlyNamed, only dimmers with a name count).
        /// </summary>
        public int isPicosOutputInRange(int cen, bool onlyNamed)
        {
            int dimmers = ointerfaces.Values
                .Where(o => o.Address.CentralUnit == cen && o.Address.Autobus == 0)
                .SelectMany(o => o.mDimmers.Values)
                .Count(x => !onlyNamed || !string.IsNullOrEmpty(x.Name));
            return dimmers > 4 ? 1 : 0;
        }

        /// <summary>
        /// Another input interface on the same central unit that uses one of the sensor zones of
        /// this one (its own zones and the range it reserves); null when none does.
        /// </summary>
        public InputInterface SensorInUseByOtherInterface(InputInterface inputInterface)
        {
            HashSet<int> mine = SensorNumbers(inputInterface);
            int key = inputInterface.Address.GetHashCode();
            foreach (InputInterface ii in InputInterfaces.Values)
            {
                if (ReferenceEquals(ii, inputInterface) || ii.Address.GetHashCode() == key) continue;
                if (ii.Address.CentralUnit != inputInterface.Address.CentralUnit) continue;
                if (SensorNumbers(ii).Overlaps(mine))
                    return ii;
            }
            return null;
        }

        private HashSet<int> SensorNumbers(InputInterface ii)
        {
            HashSet<int> result = new HashSet<int>();
            foreach (int sensorKey in ii.Sensors.Keys)
                result.Add(sensorKey & 0x0FFF);
            if (ii.SensStart > 0)
                AddRange(result, ii.SensStart, ii.TotalSensorZoneCount);
            return result;
        }

        #endregion
        //========================================================================

        //========================================================================
        #region Function checks

        /// <summary>
        /// Whether the function exists on a central unit (-1: on any). Rooms, and TV presets, radio
        /// presets and cameras that have a frequency, count as well.
        /// </summary>
        public bool FunctionExist(int fnc, int ld, int cen)
        {
            switch (fnc)
            {
                case 101:
                    return rooms.ContainsKey(ld);
                case 155:
                    return ld >= 0 && ld < tvs.frequentie.Length && tvs.frequentie[ld] != 0;
                case 156:
                    return ld >= 0 && ld < radios.frequentie.Length && radios.frequentie[ld] != 0;
                case 157:
                    return ld >= 0 && ld < cameras.frequentie.Length && cameras.frequentie[ld] != 0;
            }
            if (cen >= 0)
                return TryGetDevice(cen, fnc, ld) != null;
            return Centrales.Keys.Any(c => TryGetDevice(c, fnc, ld) != null) || TryGetDevice(0, fnc, ld) != null;
        }

        /// <summary>
        /// Tests whether a function belongs in a Servus icon group and room: audio zones and sensor
        /// zones by the rooms that hold them, TV, radio and camera by fixed slots, and other
        /// functions by their icon (mapped to the group) and room.
        /// </summary>
        public bool FunctionTest(int fnc, int ld, int TestIcon, int TestRoom, int cen)
        {
            int Icon = 0;
            int Room = 0;

            switch (fnc)
            {
                case 31:
                    Icon = 7;
                    foreach (int iRoom in rooms.Keys)
                        if (rooms[iRoom].GetAudioZone() == ld)
                            if (TestIcon == Icon && TestRoom == iRoom) return true;
                    break;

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
                    foreach (int iRoom in rooms.Keys)
                        if (rooms[iRoom].GetSensorZones().Take(5).Contains(ld))
                            if (TestIcon == Icon && TestRoom == iRoom) return true;
                    break;

                default:
                    TTScreenDevice device = TryGetDevice(cen, fnc, ld) as TTScreenDevice;
                    if (device == null || string.IsNullOrEmpty(device.Name))
                        break;
                    int kleur = device.Icon;
                    Room = device.Room;
                    Icon = -1;
                    if (Room > 0)
                    {
                        if (kleur == 2)	//"Para_Illumination"
                            Icon = 0;
                        else if (kleur == 1)//"Para_Device"
                            Icon = 4;
                        else if (kleur == 7)
                            Icon = 5;
                        else if (kleur == 8 || kleur == 6)
                            Icon = 1;
                    }
                    if (Icon >= 0)
                        if (TestIcon == Icon && TestRoom == Room) return true;
                    break;
            }
            return false;
        }

        #endregion
        //========================================================================

        //========================================================================
        #region Interfaces and outputs lookup

        public InputInterface GetInputInterface(int key)
        {
            return InputInterfaces.ContainsKey(key) ? InputInterfaces[key] : null;
        }

        public InputInterface GetInputInterface(BusAdres address)
        {
            if (address == null) return null;
            return GetInputInterface(address.GetHashCode());
        }

        /// <summary>The input interface that holds the audio zone; null when none does.</summary>
        public InputInterface GetInputInterface(TTAudioZone zone)
        {
            return this.GetOwnerInterfaceOfZone(zone);
        }

        /// <summary>The input interface that holds the sensor, under its address or the key it has in Sensors; null when none does.</summary>
        public InputInterface GetInputInterface(TTSensor sensor)
        {
            List<int> keys = Sensors.Where(x => ReferenceEquals(x.Value, sensor)).Select(x => x.Key).ToList();
            keys.Add(sensor.GetHashCode());
            return InputInterfaces.Values.FirstOrDefault(ii => ii.Sensors.Keys.Any(keys.Contains));
        }

        public TTRelay GetRelay(int load, int cen)
        {
            OutputInterface o = GetInterfaceFromRelay(load, cen);
            return o == null ? null : o.mRelays.Values.First(x => x.Load == load);
        }

        public OutputInterface GetInterfaceFromRelay(int load, int cen)
        {
            return ointerfaces.Values.FirstOrDefault(o => o.Address.CentralUnit == cen && o.mRelays.Values.Any(x => x.Load == load));
        }

        /// <summary>
        /// The output interface whose fans hold this function: ceiling fans (ventilation) or fan
        /// coils; null when none does.
        /// </summary>
        public OutputInterface GetInterfaceFromMultiSpeedFan(int key, Functions fnc)
        {
            bool fanCoil = fnc == Functions.FAN_COIL || fnc == Functions.FAN_COIL_LIST;
            foreach (OutputInterface o in ointerfaces.Values)
                if (o.mFans.ContainsKey(key) && (o.mFans[key] is TTFanCoil) == fanCoil)
                    return o;
            return null;
        }

        public OutputInterface GetInterfaceFromCeilingFan(int key)
        {
            return GetInterfaceFromMultiSpeedFan(key, Functions.VENTILATION);
        }

        public OutputInterface GetInterfaceFromFanCoil(int key)
        {
            return GetInterfaceFromMultiSpeedFan(key, Functions.FAN_COIL);
        }

        public BusAdres GetBusAddressFromMultiSpeedFan(int key, Functions fnc)
        {
            OutputInterface o = GetInterfaceFromMultiSpeedFan(key, fnc);
            return o == null ? null : o.Address;
        }

        /// <summary>The relay (1), dimmer (2) or motor (6, 55, 103) with this load on a central unit; null when none.</summary>
        public TTOutput getBusOutput(int fnc, int load, int cen)
        {
            foreach (OutputInterface o in ointerfaces.Values)
            {
                if (o.Address.CentralUnit != cen) continue;
                switch (fnc)
                {
                    case 1:
                        foreach (TTRelay r in o.mRelays.Values) if (r.Load == load) return r;
                        break;
                    case 2:
                        foreach (TTDimmer d in o.mDimmers.Values) if (d.Load == load) return d;
                        break;
                    case 6:
                    case 55:
                    case 103:
                        foreach (TTMotor m in o.mMotors.Values) if (m.Load == load) return m;
                        break;
                }
            }
            return null;
        }

        /// <summary>Every relay, dimmer and motor of the output interfaces.</summary>
        public List<TTScreenDevice> getBusOutputs()
        {
            List<TTScreenDevice> result = new List<TTScreenDevice>();
            foreach (OutputInterface o in ointerfaces.Values)
            {
                result.AddRange(o.mRelays.Values);
                result.AddRange(o.mDimmers.Values);
                result.AddRange(o.mMotors.Values);
            }
            return result;
        }

        public BusAdres GetBusaddrFromRelais(int load, int cen)
        {
            OutputInterface o = GetInterfaceFromRelay(load, cen);
            return o == null ? null : o.Address;
        }

        public BusAdres GetBusaddrFromDimmer(int load, int cen)
        {
            OutputInterface o = ointerfaces.Values.FirstOrDefault(x => x.Address.CentralUnit == cen && x.mDimmers.Values.Any(d => d.Load == load));
            return o == null ? null : o.Address;
        }

        public BusAdres GetBusaddrFromMotor(int load, int cen)
        {
            OutputInterface o = ointerfaces.Values.FirstOrDefault(x => x.Address.CentralUnit == cen && x.mMotors.Values.Any(m => m.Load == load));
            return o == null ? null : o.Address;
        }

        #endregion
        //========================================================================

        //========================================================================
        #region Create

        /// <summary>
        /// A new input interface of this kind with its default functions, start numbers and the
        /// first free address on the central unit. It is not added to the table.
        /// </summary>
        public InputInterface CreateInterface(int kind, CentralUnit centrale)
        {
            InputInterface interf = CreateInterfaceWithoutAddress(kind, centrale);
            BusAdres address = interf.CreateAddress(centrale, this);
            // an IP address the interface sets itself (TDS12070, voice) stays with its new address
            if (address != null) address.IpAddress = interf.Address.IpAddress;
            interf.Address = address;
            return interf;
        }

        /// <summary>
        /// A new input interface of this kind on the central unit, with its default functions and
        /// free start numbers, whose bus address is still to be chosen.
        /// </summary>
        public InputInterface CreateInterfaceWithoutAddress(int kind, CentralUnit centrale)
        {
            InputInterface interf = InputInterface.CreateInputInterface(kind);
            BusAdres address = interf.Address.Clone();
            address.CentralUnit = centrale.Nr;
            interf.Address = address;
            interf.SetStartOffsets(new InputStartOffsets(GetNextILatch(kind, false, null, centrale.Nr)));
            return interf;
        }

        /// <summary>A new IP camera under the first free camera number; it is not added to the table.</summary>
        public TTVideoDoorPhone CreateIPCamera()
        {
            short nr = (short)GetNextFunctionAdress(218);
            return new TTVideoDoorPhone(mShortNames.FncShort[218] + " " + nr, nr);
        }

        /// <summary>Adds a GUI table; one without a key, or with a key in use, gets the first free key.</summary>
        public void AddGUI(DoipGuiTable gui)
        {
            if (gui.mKey <= 0 || guis.ContainsKey(gui.mKey))
            {
                int key = 1;
                while (guis.ContainsKey(key)) key++;
                gui.mKey = key;
            }
            guis.Add(gui.mKey, gui);
        }

        /// <summary>Adds the central unit under this number, or replaces the one there.</summary>
        public void AddCentralUnit(byte nr, CentralUnit centralUnit)
        {
            if (Centrales.ContainsKey(nr))
                Centrales[nr] = centralUnit;
            else
                Centrales.Add(nr, centralUnit);
        }

        #endregion
        //========================================================================

        //========================================================================
        #region Delete and change

        /// <summary>
        /// Deletes a central unit with its interfaces and the functions numbered on it.
        /// </summary>
        public void DeleteCentralUnit(int nr)
        {
            foreach (int key in InputInterfaces.Where(x => x.Value.Address.CentralUnit == nr).Select(x => x.Key).ToList())
                if (InputInterfaces.ContainsKey(key)) DeleteIInterface(key);
            foreach (int key in ointerfaces.Where(x => x.Value.Address.CentralUnit == nr).Select(x => x.Key).ToList())
                if (ointerfaces.ContainsKey(key)) DeleteOInterface(key);
            RemoveOfCentral(Sensors, nr);
            RemoveOfCentral(audiozones, nr);
            RemoveOfCentral(Audsources, nr);
            RemoveOfCentral(otherdevices, nr);
            RemoveOfCentral(generalmoods, nr);
            RemoveOfCentral(rgbDimmers, nr);
            RemoveOfCentral(tcDimmers, nr);
            RemoveOfCentral(clcFunctions, nr);
            RemoveOfCentral(daylightCurves, nr);
            RemoveOfCentral(motorGroups, nr);
            RemoveOfCentral(rgbGroups, nr);
            RemoveOfCentral(twGroups, nr);
            RemoveOfCentral(AstroClocks, nr);
            foreach (int key in clocks.Where(x => x.Value.Centrale == nr).Select(x => x.Key).ToList())
                clocks.Remove(key);
            if (Centrales.ContainsKey(nr))
                Centrales.Remove(nr);
        }

        /// <summary>Removes the devices keyed by their address on this central unit.</summary>
        private static void RemoveOfCentral<T>(TTSortedList<int, T> list, int cen) where T : TTDevice
        {
            foreach (int key in list.Where(x => x.Key >= 0x10000 && x.Value.Centrale == cen).Select(x => x.Key).ToList())
                list.Remove(key);
        }

        /// <summary>
        /// Deletes an output interface. Kinds 250 and 249 are paired on adjacent keys: 250 also
        /// removes key + 1, 249 also removes key - 1.
        /// </summary>
        public void DeleteOInterface(int key)
        {
            int kind = ointerfaces[key].GetKind();
            switch (kind)
            {
                case 250:
                    if (ointerfaces.ContainsKey(key + 1)) ointerfaces.Remove(key + 1);
                    break;
                case 249:
                    if (ointerfaces.ContainsKey(key - 1)) ointerfaces.Remove(key - 1);
                    break;
            }
            if (ointerfaces.ContainsKey(key))
                ointerfaces.Remove(key);
        }

        /// <summary>
        /// Deletes an input interface with its extra interfaces (the ones it added on the next
        /// addresses); deleting an extra interface deletes its main one. The sensor zones, audio
        /// zones, audio sources and other devices they hold go too, and messages no longer point
        /// at them.
        /// </summary>
        public void DeleteIInterface(int key)
        {
            key = FindMainInterfaceKey(key);
            InputInterface main = InputInterfaces[key];
            List<int> keys = new List<int> { key };
            for (int i = 1; i <= main.GetMaxExtraCount(); i++)
            {
                if (!InputInterfaces.ContainsKey(key + i) || !IsExtraInterface(main, InputInterfaces[key + i]))
                    break;
                keys.Add(key + i);
            }
            foreach (int k in keys)
            {
                InputInterface ii = InputInterfaces[k];
                ii.PrepareForDelete(this);
                DeleteInterfaceReference(k, ii);
                InputInterfaces.Remove(k);
            }
        }

        /// <summary>Key of the main interface when this key holds one of its extra interfaces; else the key itself.</summary>
        private int FindMainInterfaceKey(int key)
        {
            InputInterface ii = InputInterfaces[key];
            // Walks back over the extra interfaces of the same kind before this one.
            for (int i = 1; i <= 4; i++)
            {
                if (!InputInterfaces.ContainsKey(key - i)) break;
                InputInterface before = InputInterfaces[key - i];
                if (IsExtraInterface(before, ii))
                    return before.GetMaxExtraCount() >= i ? key - i : key;
                if (before.GetKind() != ii.GetKind()) break;
            }
            return key;
        }

        /// <summary>An extra interface has another kind than its main one and adds none of its own.</summary>
        private static bool IsExtraInterface(InputInterface main, InputInterface other)
        {
            return main.GetMaxExtraCount() > 0 && other.GetKind() != main.GetKind() && other.GetMaxExtraCount() == 0;
        }

        /// <summary>Messages no longer show on a deleted panel.</summary>
        private void DeleteInterfaceReference(int key, InputInterface ii)
        {
            int displayKey = ii.GetDisplayKey();
            foreach (TTMessage message in messages.Values)
            {
                if (message.mInterfaces.ContainsKey(key)) message.mInterfaces.Remove(key);
                if (displayKey != -1 && message.mInterfaces.ContainsKey(displayKey)) message.mInterfaces.Remove(displayKey);
            }
        }

        /// <summary>
        /// Deletes a function after the user confirms, as NBTTABLE.Tables does; the references to it
        /// in buttons, general moods and local moods are cleared unless the user cancels. True when
        /// it was deleted.
        /// </summary>
        public bool DeleteFunction(int fnc, int key)
        {
            TTDevice device = GetFunctionForKey(fnc, key);
            bool deleted = false;
            if (device != null && (fnc == 217 || DeleteResult(device.Name)))
                deleted = RemoveFunction(fnc, key);
            else if (device != null)
                return false;
            // A key below 0x10000 is the number itself, valid on every central unit.
            if (device != null && key >= 0x10000)
                DeleteReference(fnc, device.Load, device.Centrale);
            else
                DeleteReference(fnc, key, -1);
            return deleted;
        }

        /// <summary>The list that holds a function kind; null for kinds without one.</summary>
        private TTDevice GetFunctionForKey(int fnc, int key)
        {
            switch (fnc)
            {
                case 3: return procesfncs.GetDeviceWithKey(key);
                case 4: return ifelsefncs.GetDeviceWithKey(key);
                case 5: return timedfncs.GetDeviceWithKey(key);
                case 6: return motorfncs.GetDeviceWithKey(key);
                case 7: return fanfncs.GetDeviceWithKey(key);
                case 8: return localmoods.GetDeviceWithKey(key);
                case 9: return timedlmoods.GetDeviceWithKey(key);
                case 10: return generalmoods.GetDeviceWithKey(key);
                case 11: return transfncs.GetDeviceWithKey(key);
                case 12: return motionDetectors.GetDeviceWithKey(key);
                case 13: return dimmerGroups.GetDeviceWithKey(key);
                case 15: return flags.GetDeviceWithKey(key);
                case 19: return ventfncs.GetDeviceWithKey(key);
                case 22: return fanCoilFunctions.GetDeviceWithKey(key);
                case 23: return calculations.GetDeviceWithKey(key);
                case 25: return clcFunctions.GetDeviceWithKey(key);
                case 26: return daylightCurves.GetDeviceWithKey(key);
                case 27: return AstroClocks.GetDeviceWithKey(key);
                case 40: return motorGroups.GetDeviceWithKey(key);
                case 41: return rgbGroups.GetDeviceWithKey(key);
                case 42: return twGroups.GetDeviceWithKey(key);
                case 54: return messages.GetDeviceWithKey(key);
                case 60: return conditions.GetDeviceWithKey(key);
                case 118: return stepfuncties.GetDeviceWithKey(key);
                case 217: return rgbDimmers.GetDeviceWithKey(key);
                case 220: return tcDimmers.GetDeviceWithKey(key);
            }
            return null;
        }

        private bool RemoveFunction(int fnc, int key)
        {
            switch (fnc)
            {
                case 3: return procesfncs.Remove(key);
                case 4: return ifelsefncs.Remove(key);
                case 5: return timedfncs.Remove(key);
                case 6: return motorfncs.Remove(key);
                case 7: return fanfncs.Remove(key);
                case 8:
                    DeleteDimmableGroup(key);
                    return localmoods.Remove(key);
                case 9: return timedlmoods.Remove(key);
                case 10: return generalmoods.Remove(key);
                case 11: return transfncs.Remove(key);
                case 12: return motionDetectors.Remove(key);
                case 13: return dimmerGroups.Remove(key);
                case 15: return flags.Remove(key);
                case 19: return ventfncs.Remove(key);
                case 22: return fanCoilFunctions.Remove(key);
                case 23: return calculations.Remove(key);
                case 25: return clcFunctions.Remove(key);
                case 26: return daylightCurves.Remove(key);
                case 27: return AstroClocks.Remove(key);
                case 40: return motorGroups.Remove(key);
                case 41: return rgbGroups.Remove(key);
                case 42: return twGroups.Remove(key);
                case 54: return messages.Remove(key);
                case 60: return conditions.Remove(key);
                case 118: return stepfuncties.Remove(key);
                case 217: return rgbDimmers.Remove(key);
                case 220: return tcDimmers.Remove(key);
            }
            return false;
        }

        /// <summary>Asks the user to confirm; only OK returns true.</summary>
        private bool DeleteResult(string name)
        {
            ResourceManager rsm = new ResourceManager("be.cyladex.resources.Resources.ListForm", typeof(ProsoftNames).Assembly);
            ResourceManager rsmPro = new ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(ProsoftNames).Assembly);
            DialogResult dlgResult = MessageBox.Show(rsm.GetString("DELETE") + " " + name + "?", "CYLADEX " + rsmPro.GetString("Domotic_System"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            return dlgResult == DialogResult.OK;
        }

        /// <summary>
        /// Clears the function sets that point at function fnc number ld (on central unit cen, -1:
        /// any) in the buttons of the input interfaces, the extra functions of general moods and
        /// the outputs of local, timed and step moods. Sensors and audio zones keep theirs.
        /// </summary>
        private void DeleteReference(int fnc, int ld, int cen)
        {
            if (fnc == 20 || fnc == 31 || fnc == 105)
                return;
            foreach (InputInterface ii in InputInterfaces.Values)
            {
                foreach (TTButton button in ii.mButtons.Values)
                {
                    if (button == null) continue;
                    DeleteIfEqualFunction(button.kort, fnc, ld, cen);
                    DeleteIfEqualFunction(button.lang, fnc, ld, cen);
                    DeleteIfEqualFunction(button.ExtraShort, fnc, ld, cen);
                    DeleteIfEqualFunction(button.ExtraLong, fnc, ld, cen);
                }
            }
            foreach (TTGeneralMood mood in generalmoods.Values)
                foreach (TTFncSet fs in mood.mExtfncs)
                    DeleteIfEqualFunction(fs, fnc, ld, cen);
            foreach (TTLocalMood mood in localmoods.Values.Concat(timedlmoods.Values).Concat(stepfuncties.Values))
                foreach (TTFncSet fs in mood.mOutput)
                    DeleteIfEqualFunction(fs, fnc, ld, cen);
        }

        private static void DeleteIfEqualFunction(TTFncSet fncSet, int fnc, int ld, int cen)
        {
            // A match resets both function and number to 0, which callers treat as an empty
            // binding.
            if (fncSet != null && fncSet.AddresEquals(cen, fnc, ld))
            {
                fncSet.Load = 0;
                fncSet.mFnc = 0;
            }
        }

        /// <summary>
        /// Makes the dimmer group of a dimmable local mood match it: same number, name, room and
        /// icon; its dimmers are the mood's dimmer outputs and its sub groups the groups of the
        /// dimmable local moods it switches.
        /// </summary>
        public void UpdateDimmableGroup(int key)
        {
            if (!localmoods.ContainsKey(key)) return;
            TTLocalMood mood = localmoods[key];
            TTDimGroup group = new TTDimGroup(mood.Name, (short)key, mood.Room, mood.Icon);
            group.Centrale = mood.Centrale;
            foreach (TTFncSet fs in mood.mOutput)
            {
                if (fs.mFnc == (byte)Functions.DIM)
                    group.Dimmers.Add(fs.Clone());
                else if (fs.mFnc == (byte)Functions.LMD && fs.Load != key && dimmerGroups.ContainsKey(fs.Load) &&
                         !group.SubDimGroups.ContainsKey(fs.Load))
                    group.SubDimGroups.Add(fs.Load, dimmerGroups[fs.Load]);
            }
            if (dimmerGroups.ContainsKey(key))
                dimmerGroups[key] = group;
            else
                dimmerGroups.Add(key, group);
            foreach (TTDimGroup other in dimmerGroups.Values)
                if (other.SubDimGroups.ContainsKey(key))
                    other.SubDimGroups[key] = group;
        }

        /// <summary>Removes the dimmer group of a local mood, also where it is a sub group.</summary>
        public void DeleteDimmableGroup(int key)
        {
            foreach (TTDimGroup other in dimmerGroups.Values)
                if (other.SubDimGroups.ContainsKey(key))
                    other.SubDimGroups.Remove(key);
            if (dimmerGroups.ContainsKey(key))
                dimmerGroups.Remove(key);
        }

        /// <summary>
        /// Moves the input interface at oldKey to the address newKey (a BusAdres hash). Its extra
        /// interfaces move along (SetAddress), IP settings stay, and the messages and Servus entry
        /// follow it.
        /// </summary>
        public void ChangeAddresForInputInterface(int oldKey, int newKey)
        {
            if (oldKey == newKey || !InputInterfaces.ContainsKey(oldKey)) return;
            InputInterface ii = InputInterfaces[oldKey];
            // The interface may already hold the new address; it moves from the old one so its
            // extra interfaces are found at their old keys.
            BusAdres source = new BusAdres(oldKey);
            BusAdres old = ii.Address.Clone();
            old.CentralUnit = source.CentralUnit;
            old.Autobus = source.Autobus;
            old.AutobusAddress = source.AutobusAddress;
            ii.Address = old;
            BusAdres target = new BusAdres(newKey);
            BusAdres address = ii.Address.Clone();
            address.CentralUnit = target.CentralUnit;
            address.Autobus = target.Autobus;
            address.AutobusAddress = target.AutobusAddress;
            ii.SetAddress(address, this);
            InputInterfaces.Remove(oldKey);
            if (InputInterfaces.ContainsKey(newKey))
                InputInterfaces[newKey] = ii;
            else
                InputInterfaces.Add(newKey, ii);
            foreach (TTMessage message in messages.Values)
            {
                if (!message.mInterfaces.ContainsKey(oldKey) || message.mInterfaces.ContainsKey(newKey)) continue;
                LcdInfo info = message.mInterfaces[oldKey];
                message.mInterfaces.Remove(oldKey);
                info.mKey = newKey;
                message.mInterfaces.Add(newKey, info);
            }
            if (servussen.ContainsKey(oldKey) && !servussen.ContainsKey(newKey))
            {
                Servus servus = servussen[oldKey];
                servussen.Remove(oldKey);
                servussen.Add(newKey, servus);
            }
        }

        #endregion
        //========================================================================
    }
}
