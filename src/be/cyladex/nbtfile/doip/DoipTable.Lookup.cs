using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using be.cyladex.nbtbase.Attributes;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip.Extensions;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.doip.service;
using be.cyladex.nbtfile.exceptions;
using be.cyladex.resources.Resources;
using NBTTABLE;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Display and lookup: finding the device behind an address (central unit, function, load) and
    /// the texts the lists, trees, prints and GUI files show for it.
    /// </summary>
    public partial class DoipTable
    {
        #region lookup

        public TTDevice GetDevice(TTAdres adres)
        {
            if (adres == null)
                return null;
            return GetDevice(adres.Centrale, adres.mFnc, adres.mNr);
        }

        /// <summary>
        /// The device with this address, or null. A cen of -1 matches any central unit; devices of
        /// the whole project (central unit 0) match every cen. The load may also be the key the
        /// device is stored under (motor functions, sensors, audio zones, ...).
        /// </summary>
        public TTDevice GetDevice(int cen, int fnc, int ld)
        {
            switch (fnc)
            {
                case (int)Functions.REL:
                    return FindOutput(cen, ld, ii => ii.mRelays.Values);
                case (int)Functions.DIM:
                    return FindOutput(cen, ld, ii => ii.mDimmers.Values);
                case (int)Functions.MOTOR:
                case (int)Functions.MTRUPDOWN:
                    // A motor function goes before a module motor with the same number.
                    return (TTDevice)FindMotorFunction(cen, ld) ?? FindOutput(cen, ld, ii => ii.mMotors.Values);
                case (int)Functions.BUSMOTOR:
                    return (TTDevice)FindOutput(cen, ld, ii => ii.mMotors.Values) ?? FindMotorFunction(cen, ld);
                case (int)Functions.PROCES: return FindDevice(procesfncs, cen, ld);
                case (int)Functions.IFELSE: return FindDevice(ifelsefncs, cen, ld);
                case (int)Functions.TIMED: return FindDevice(timedfncs, cen, ld);
                case (int)Functions.FAN: return FindDevice(fanfncs, cen, ld);
                case (int)Functions.LMD: return FindDevice(localmoods, cen, ld);
                case (int)Functions.TLM: return FindDevice(timedlmoods, cen, ld);
                case (int)Functions.GMD: return FindDevice(generalmoods, cen, ld);
                case (int)Functions.TRANS: return FindDevice(transfncs, cen, ld);
                case (int)Functions.MOTION: return FindDevice(motionDetectors, cen, ld);
                case (int)Functions.DIM_GROUP: return FindDevice(dimmerGroups, cen, ld);
                case (int)Functions.FLAG: return FindDevice(flags, cen, ld);
                case (int)Functions.VENTILATION: return FindDevice(ventfncs, cen, ld);
                case (int)Functions.SENSOR:
                case (int)Functions.SENSEXT:
                    return FindDevice(Sensors, cen, ld);
                case (int)Functions.FAN_COIL: return FindDevice(fanCoilFunctions, cen, ld);
                case (int)Functions.CALCULATION: return FindDevice(calculations, cen, ld);
                case (int)Functions.CLC: return FindDevice(clcFunctions, cen, ld);
                case (int)Functions.CTC: return FindDevice(daylightCurves, cen, ld);
                case (int)Functions.ASTRO_CLOCK: return FindDevice(AstroClocks, cen, ld);
                case (int)Functions.AUDZONE: return FindDevice(audiozones, cen, ld);
                case (int)Functions.MOTORGROUP: return FindDevice(motorGroups, cen, ld);
                case (int)Functions.RGBGROUP: return FindDevice(rgbGroups, cen, ld);
                case (int)Functions.TWGROUP: return FindDevice(twGroups, cen, ld);
                case (int)Functions.TPDISP: return FindDevice(messages, cen, ld);
                case (int)Functions.COND: return FindDevice(conditions, cen, ld);
                case (int)Functions.STEP: return FindDevice(stepfuncties, cen, ld);
                case (int)Functions.AUDSOURCE: return FindDevice(Audsources, cen, ld);
                case (int)Functions.OTHERSERIALDEV: return FindDevice(otherdevices, cen, ld);
                case (int)Functions.RGB: return FindDevice(rgbDimmers, cen, ld);
                case (int)Functions.TW: return FindDevice(tcDimmers, cen, ld);
                case (int)Functions.IP_VIDEO_DOORPHONE: return FindDevice(videoDoorPhones, cen, ld);
                // Pseudo devices: made for the address, not stored in the table.
                case (int)Functions.REGIME:
                    return new TTClockDev(false, (short)ld);
                case (int)Functions.CLKFNC:
                    return new TTClockDev(true, (short)ld);
                case (int)Functions.LCD:
                case (int)Functions.GUI:
                    return new TTDisplayDev((byte)Math.Max(cen, 0), (byte)fnc, (short)ld);
                case (int)Functions.TPBEEP:
                    InputInterface buzzerInterface = InputInterfaces.Values.FirstOrDefault(ii =>
                        ii.Address != null && (cen < 0 || ii.Address.CentralUnit == cen) && ii.Address.GetHashCodeNC() == ld);
                    return buzzerInterface == null ? null : new TTBuzzer(buzzerInterface);
                case (int)Functions.SERVICE:
                    return ServiceDevice.GetServiceDevice((short)ld);
                default:
                    // Other outputs (fans, ...) carry their own address.
                    return ointerfaces.Values.SelectMany(ii => ii.GetAllOutputs())
                        .FirstOrDefault(o => o.Fnc == fnc && o.Load == ld && IsCentralUnitMatch(o, cen));
            }
        }

        /// <summary>
        /// As GetDevice, but an address that cannot be looked up (a load out of range, an interface
        /// without an address) gives null instead of an exception.
        /// </summary>
        public TTDevice TryGetDevice(int cen, int fnc, int ld)
        {
            try
            {
                return GetDevice(cen, fnc, ld);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The device at this address if it can be shown on a screen, else null.</summary>
        public TTScreenDevice GetScreenDevice(TTAdres adres)
        {
            return GetDevice(adres) as TTScreenDevice;
        }

        /// <summary>
        /// Lists of the table's functions as one list of devices, keyed as in the table; null for a
        /// function the table keeps no list of.
        /// </summary>
        public TTDeviceList<int, TTDevice> GetFunctionList(int fnc)
        {
            switch (fnc)
            {
                case (int)Functions.PROCES: return ToDeviceList(procesfncs);
                case (int)Functions.IFELSE: return ToDeviceList(ifelsefncs);
                case (int)Functions.TIMED: return ToDeviceList(timedfncs);
                case (int)Functions.MOTOR: return ToDeviceList(motorfncs);
                case (int)Functions.FAN: return ToDeviceList(fanfncs);
                case (int)Functions.LMD: return ToDeviceList(localmoods);
                case (int)Functions.TLM: return ToDeviceList(timedlmoods);
                case (int)Functions.GMD: return ToDeviceList(generalmoods);
                case (int)Functions.TRANS: return ToDeviceList(transfncs);
                case (int)Functions.MOTION: return ToDeviceList(motionDetectors);
                case (int)Functions.DIM_GROUP: return ToDeviceList(dimmerGroups);
                case (int)Functions.FLAG: return ToDeviceList(flags);
                case (int)Functions.VENTILATION: return ToDeviceList(ventfncs);
                case (int)Functions.SENSOR: return ToDeviceList(Sensors);
                case (int)Functions.FAN_COIL: return ToDeviceList(fanCoilFunctions);
                case (int)Functions.CALCULATION: return ToDeviceList(calculations);
                case (int)Functions.CLC: return ToDeviceList(clcFunctions);
                case (int)Functions.CTC: return ToDeviceList(daylightCurves);
                case (int)Functions.ASTRO_CLOCK: return ToDeviceList(AstroClocks);
                case (int)Functions.AUDZONE: return ToDeviceList(audiozones);
                case (int)Functions.MOTORGROUP: return ToDeviceList(motorGroups);
                case (int)Functions.RGBGROUP: return ToDeviceList(rgbGroups);
                case (int)Functions.TWGROUP: return ToDeviceList(twGroups);
                case (int)Functions.TPDISP: return ToDeviceList(messages);
                case (int)Functions.COND: return ToDeviceList(conditions);
                case (int)Functions.STEP: return ToDeviceList(stepfuncties);
                case (int)Functions.AUDSOURCE: return ToDeviceList(Audsources);
                case (int)Functions.OTHERSERIALDEV: return ToDeviceList(otherdevices);
                case (int)Functions.RGB: return ToDeviceList(rgbDimmers);
                case (int)Functions.TW: return ToDeviceList(tcDimmers);
                case (int)Functions.IP_VIDEO_DOORPHONE: return ToDeviceList(videoDoorPhones);
                case (int)Functions.SERVICE: return ToDeviceList(GetServices());
                default: return null;
            }
        }

        /// <summary>
        /// The function a project file line names by its kind and number. Kinds are either the
        /// function codes (older files) or the FUNCTION_* codes. byLoad: the number is the load, so
        /// lists keyed by address are searched by load first; otherwise the number is tried as key
        /// first.
        /// </summary>
        public object GetFunctionWithNumber(Functions type, int number, bool byLoad)
        {
            switch (type)
            {
                case Functions.FUNCTION_ENERGY_MANAGEMENT:
                    return mEnergyManagement;
                case Functions.PROCES:
                case Functions.FUNCTION_PROCESS:
                    return FindNumbered(procesfncs, number, byLoad);
                case Functions.IFELSE:
                case Functions.FUNCTION_COMPARISON:
                    return FindNumbered(ifelsefncs, number, byLoad);
                case Functions.TIMED:
                case Functions.FUNCTION_TIMED_FUNCTION:
                    return FindNumbered(timedfncs, number, byLoad);
                case Functions.MOTOR:
                case Functions.FUNCTION_MOTOR:
                    return FindNumbered(motorfncs, number, byLoad);
                case Functions.FAN:
                case Functions.FUNCTION_FAN_VENTILATION:
                    return FindNumbered(fanfncs, number, byLoad);
                case Functions.LMD:
                case Functions.FUNCTION_LOCAL_MOOD:
                    return FindNumbered(localmoods, number, byLoad);
                case Functions.TLM:
                case Functions.FUNCTION_TIMED_LMOOD:
                    return FindNumbered(timedlmoods, number, byLoad);
                case Functions.GMD:
                case Functions.FUNCTION_GENERAL_MOOD:
                    return FindNumbered(generalmoods, number, byLoad);
                case Functions.TRANS:
                case Functions.FUNCTION_TRANSLATION:
                    return FindNumbered(transfncs, number, byLoad);
                case Functions.MOTION:
                case Functions.FUNCTION_MOTION_DETECTOR:
                    return FindNumbered(motionDetectors, number, byLoad);
                case Functions.DIM_GROUP:
                case Functions.FUNCTION_DIM_GROUP:
                    return FindNumbered(dimmerGroups, number, byLoad);
                case Functions.FLAG:
                case Functions.FUNCTION_MSG_FLAG:
                    return FindNumbered(flags, number, byLoad);
                case Functions.VENTILATION:
                case Functions.FUNCTION_VENTILATION:
                    return FindNumbered(ventfncs, number, byLoad);
                case Functions.FAN_COIL:
                case Functions.FUNCTION_FAN_COIL:
                    return FindNumbered(fanCoilFunctions, number, byLoad);
                case Functions.CALCULATION:
                case Functions.FUNCTION_CALCULATION:
                    return FindNumbered(calculations, number, byLoad);
                case Functions.CLC:
                case Functions.FUNCTION_CLC:
                    return FindNumbered(clcFunctions, number, byLoad);
                case Functions.CTC:
                case Functions.FUNCTION_DAYLIGHT_CURVE:
                    return FindNumbered(daylightCurves, number, byLoad);
                case Functions.ASTRO_CLOCK:
                case Functions.FUNCTION_ASTRO_CLOCK:
                    return FindNumbered(AstroClocks, number, byLoad);
                case Functions.MOTORGROUP:
                case Functions.FUNCTION_MOTOR_GROUP:
                    return FindNumbered(motorGroups, number, byLoad);
                case Functions.RGBGROUP:
                case Functions.FUNCTION_RGB_GROUP:
                    return FindNumbered(rgbGroups, number, byLoad);
                case Functions.TWGROUP:
                case Functions.FUNCTION_TC_GROUP:
                    return FindNumbered(twGroups, number, byLoad);
                case Functions.TPDISP:
                case Functions.FUNCTION_MSG:
                    return FindNumbered(messages, number, byLoad);
                case Functions.COND:
                case Functions.FUNCTION_CONDITION:
                    return FindNumbered(conditions, number, byLoad);
                case Functions.STEP:
                case Functions.FUNCTION_SCENARIO:
                    return FindNumbered(stepfuncties, number, byLoad);
                case Functions.RGB:
                case Functions.FUNCTION_RGB_DAC:
                    return FindNumbered(rgbDimmers, number, byLoad);
                case Functions.TW:
                case Functions.FUNCTION_TC_DAC:
                    return FindNumbered(tcDimmers, number, byLoad);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The button at this address: the central unit of its input interface and the input number
        /// (the interface's first input plus the button's key); null when there is none.
        /// </summary>
        public TTButton GetButton(TTAdres adres)
        {
            if (adres == null)
                return null;
            foreach (InputInterface ii in InputInterfaces.Values)
            {
                if (ii.Address == null || ii.Address.CentralUnit != adres.Centrale)
                    continue;
                int key = adres.mNr - ii.InpStart;
                SortedList<int, TTButton> buttons = ii.GetButtons();
                if (key >= 0 && buttons.ContainsKey(key) && buttons[key] != null)
                    return buttons[key];
            }
            return null;
        }

        /// <summary>The device the button works on: that of its short function, else of its long one.</summary>
        public TTDevice GetDeviceForButton(TTButton button)
        {
            TTFncSet fs = GetButtonFunctionSet(button);
            return fs == null ? null : TryGetDevice(fs.Centrale, fs.mFnc, fs.Load);
        }

        public byte GetActionForButton(TTButton button)
        {
            TTFncSet fs = GetButtonFunctionSet(button);
            return fs == null ? (byte)0 : fs.Act;
        }

        public byte GetLevelForButton(TTButton button)
        {
            TTFncSet fs = GetButtonFunctionSet(button);
            return fs == null ? (byte)0 : fs.Lvl;
        }

        public List<CardInputInterface> GetCardReaders()
        {
            return InputInterfaces.Values.OfType<CardInputInterface>().ToList();
        }

        /// <summary>
        /// The service pseudo devices: the no action timer, and the card log e-mail when the project
        /// has card readers. Keyed by their load.
        /// </summary>
        public TTDeviceList<int, ServiceDevice> GetServices()
        {
            TTDeviceList<int, ServiceDevice> services = new TTDeviceList<int, ServiceDevice>();
            services.Add(2, ServiceDevice.GetServiceDevice(2));
            if (GetCardReaders().Count > 0)
                services.Add(3, ServiceDevice.GetServiceDevice(3));
            return services;
        }

        /// <summary>The messages of type alarm, which must be acknowledged (ON required).</summary>
        public IEnumerable<KeyValuePair<int, TTMessage>> GetTechnicalMessages()
        {
            return messages.Where(m => m.Value.mMessageType == TTMessage.ALARM).ToList();
        }

        /// <summary>The load of the IP camera with this URL; -1 when no camera has it.</summary>
        public short GetIPCameraForUrl(string url)
        {
            foreach (TTVideoDoorPhone camera in videoDoorPhones.Values)
            {
                if (!String.IsNullOrEmpty(url) && String.Equals(camera.Url, url, StringComparison.OrdinalIgnoreCase))
                    return camera.Load;
            }
            return -1;
        }

        /// <summary>The audio source on input index of the interface at this bus address, or null.</summary>
        public TTAudioSource GetAudioSource(BusAdres address, int index)
        {
            if (address == null)
                return null;
            InputInterface owner = InputInterfaces.ContainsKey(address.GetHashCode())
                ? InputInterfaces[address.GetHashCode()]
                : InputInterfaces.Values.FirstOrDefault(ii => address.Equals(ii.Address));
            if (owner == null)
                return null;
            foreach (KeyValuePair<int, int> source in owner.mAudSources)
            {
                if (source.Value == index && Audsources.ContainsKey(source.Key))
                    return Audsources[source.Key];
            }
            return null;
        }

        #endregion

        #region names

        /// <summary>The device's own name; an input interface's or room's name for 100 and 101; "" when there is none.</summary>
        public string GetName(int fnc, int ld, int cen)
        {
            if (fnc == (int)Functions.IINTERF)
                return InputInterfaces.ContainsKey(ld) ? InputInterfaces[ld].Name : "";
            if (fnc == (int)Functions.ROOM)
                return GetRoomName(ld);
            TTDevice device = TryGetDevice(cen, fnc, ld);
            return device == null || device.Name == null ? "" : device.Name;
        }

        public string GetName(TTFncSet fs)
        {
            return GetName(fs.mFnc, fs.Load, fs.Centrale);
        }

        public string GetName(TTAdres adres)
        {
            return GetName(adres.mFnc, adres.mNr, adres.Centrale);
        }

        public string GetRoomName(int room)
        {
            return rooms.ContainsKey(room) ? rooms[room].Name : "";
        }

        /// <summary>The text of an Icons value, from the resource its ResourceLocation names.</summary>
        public string GetIconName(int icon)
        {
            foreach (FieldInfo field in typeof(Icons).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (Convert.ToInt32(field.GetValue(null)) != icon)
                    continue;
                ResourceLocationAttribute location = field.GetCustomAttributes(typeof(ResourceLocationAttribute), false)
                    .OfType<ResourceLocationAttribute>().FirstOrDefault();
                if (location == null)
                    continue;
                ResourceManager rm = new ResourceManager(location.ResourceBaseName, typeof(ProsoftNames).Assembly);
                return rm.GetString(location.ResourcePropertyName) ?? "";
            }
            return "";
        }

        /// <summary>
        /// The room as part of a display string: its name, followed by a space unless bare. A device
        /// without a room (unknown room or the dummy room 0) needs no room or icon part:
        /// IconRoomNotNeededException.
        /// </summary>
        public string GetRoomDisplayName(int room, bool bare)
        {
            if (!rooms.ContainsKey(room) || rooms[room].IsDummyRoom)
                throw new IconRoomNotNeededException();
            string name = rooms[room].Name.Trim();
            return bare || name == "" ? name : name + " ";
        }

        /// <summary>The icon as part of a display string; "" for no icon.</summary>
        public string GetIconDisplayName(int icon, bool bare)
        {
            if (icon == (int)Icons.NONE)
                return "";
            string name = GetIconName(icon).Trim();
            return bare || name == "" ? name : name + " ";
        }

        /// <summary>The room section (room group) a room belongs to; "" for anything else.</summary>
        public string GetRoomSectionName(TTObject ttObject)
        {
            Room room = ttObject as Room;
            if (room == null || !roomGroups.ContainsKey(room.mRoomGroup))
                return "";
            return roomGroups[room.mRoomGroup].Name;
        }

        public string GetInputInterfaceName(int key)
        {
            return InputInterfaces.ContainsKey(key) ? InputInterfaces[key].Name : "";
        }

        /// <summary>The menu name of the function set's action (sensor and audio menus); "" when it has none.</summary>
        public string GetOptionName(TTFncSet fs)
        {
            string name;
            if (fs != null && mShortNames.Menus.TryGetValue(fs.Act, out name) && name != null)
                return name;
            return "";
        }

        /// <summary>
        /// The icon category the OLED button shows for the function set's device; the two motor
        /// outputs show as motor, like NBTTABLE.Tables.GetIconNr.
        /// </summary>
        public int GetOledIcon(TTFncSet fs)
        {
            TTScreenDevice device = fs == null ? null : TryGetDevice(fs.Centrale, fs.mFnc, fs.Load) as TTScreenDevice;
            if (device == null)
                return (int)Icons.NONE;
            if (device.Icon == (int)Icons.MTRPWR || device.Icon == (int)Icons.MTRDIR)
                return (int)Icons.MOTOR;
            return device.Icon;
        }

        /// <summary>The icon of the device; 0 when it has none or is unnamed.</summary>
        public int GetIconNr(int fnc, int ld, int cen)
        {
            TTScreenDevice device = TryGetDevice(cen, fnc, ld) as TTScreenDevice;
            if (device == null || device.Name.Trim() == "")
                return 0;
            if ((fnc == (int)Functions.MOTOR || fnc == (int)Functions.MTRUPDOWN)
                && (device.Icon == (int)Icons.MTRPWR || device.Icon == (int)Icons.MTRDIR))
                return (int)Icons.MOTOR;
            return device.Icon;
        }

        /// <summary>The room of the device; 0 when unnamed or not found, -1 when the device has no room.</summary>
        public int GetRoomNr(int fnc, int ld, int cen)
        {
            TTDevice device = TryGetDevice(cen, fnc, ld);
            if (device == null)
                return 0;
            TTScreenDevice screenDevice = device as TTScreenDevice;
            if (screenDevice == null)
                return -1;
            return screenDevice.Name.Trim() == "" ? 0 : screenDevice.Room;
        }

        /// <summary>A demo installation is one whose customer name is "DEMO" (as the Opus table generator reads it).</summary>
        public bool GetDemo()
        {
            return GlbVar != null && GlbVar.nameKl == "DEMO";
        }

        #endregion

        #region display strings

        /// <summary>
        /// Room, icon (in the order of the sort setting) and name of a device, without function or
        /// number; the address and name of an input interface for 100; a room's name for 101.
        /// </summary>
        public string MakeString(int fnc, int ld, int cen)
        {
            return MakeString(fnc, ld, false, cen);
        }

        /// <summary>As MakeString(fnc, ld, cen); option puts " - " between room, icon and name.</summary>
        public string MakeString(int fnc, int ld, bool option, int cen)
        {
            if (fnc == (int)Functions.IINTERF)
                return InputInterfaces.ContainsKey(ld) ? InputInterfaces[ld].ToString(Centrales.Count > 1) : "";
            if (fnc == (int)Functions.ROOM)
                return GetRoomName(ld);
            TTDevice device = TryGetDevice(cen, fnc, ld);
            if (device == null)
                return "";
            List<string> parts = new List<string>();
            TTScreenDevice screenDevice = device as TTScreenDevice;
            if (screenDevice != null)
            {
                try
                {
                    string room = GetRoomDisplayName(screenDevice.Room, true);
                    string icon = GetIconDisplayName(screenDevice.Icon, true);
                    if (ClsGlb.sortorder == 2)
                        parts.AddRange(new[] { icon, room });
                    else
                        parts.AddRange(new[] { room, icon });
                }
                catch (IconRoomNotNeededException)
                {
                }
            }
            parts.Add(device.Name == null ? "" : device.Name.Trim());
            return String.Join(option ? " - " : " ", parts.Where(p => p != "").ToArray());
        }

        /// <summary>The function's short name and zero-padded number before MakeString, e.g. "REL 05 Hall Light Ceiling".</summary>
        public string MakeString(int fnc, int ld, string shortName, int cen)
        {
            string text = (shortName ?? "") + " " + ld.ToString().PadLeft(2, '0');
            return (text + " " + MakeString(fnc, ld, cen)).Trim();
        }

        public string MakeString(SortItem item, bool option)
        {
            return MakeString(item.GetFnc(), item.GetLd(), option, item.mCen);
        }

        /// <summary>The device's display string with its number, without the function; "" for no device.</summary>
        public string GetDisplayString(TTDevice device)
        {
            return GetDisplayString(device, false, true);
        }

        public string GetDisplayString(TTDevice device, bool addfunction, bool addNumber)
        {
            if (device == null)
                return "";
            return device.GetDisplayString(addfunction, addNumber, this);
        }

        /// <summary>
        /// The display string of the device at this address, with its number and without the
        /// function; an input interface (100) or room (101) as MakeString gives them.
        /// </summary>
        public string GetDisplayString(int cen, int fnc, int ld)
        {
            if (fnc == (int)Functions.IINTERF || fnc == (int)Functions.ROOM)
                return MakeString(fnc, ld, cen);
            return GetDisplayString(TryGetDevice(cen, fnc, ld));
        }

        /// <summary>As GetDisplayString(cen, fnc, ld), after the function's short name.</summary>
        public string GetDisplayString(int cen, int fnc, string shortName, int ld)
        {
            return ((shortName ?? "") + " " + GetDisplayString(cen, fnc, ld)).Trim();
        }

        public string GetDisplayString(TTFncSet fs)
        {
            if (fs == null)
                return "";
            return GetDisplayString(fs.Centrale, fs.mFnc, fs.Load);
        }

        #endregion

        #region helpers

        private static bool IsCentralUnitMatch(TTDevice device, int cen)
        {
            return cen < 0 || device.Centrale == cen || device.Centrale == 0;
        }

        /// <summary>
        /// By key first (the load itself for lists keyed by number, or a whole key), then by load on
        /// the central unit; for central unit 0 (the one connected) any central unit will do.
        /// </summary>
        private static T FindDevice<T>(TTDeviceList<int, T> list, int cen, int ld) where T : TTDevice, ICloneable
        {
            T byKey;
            if (list.TryGetValue(ld, out byKey) && byKey != null && (byKey.Load != ld || IsCentralUnitMatch(byKey, cen)))
                return byKey;
            T found = list.Values.FirstOrDefault(d => d.Load == ld && IsCentralUnitMatch(d, cen));
            if (found == null && cen == 0)
                found = list.Values.FirstOrDefault(d => d.Load == ld);
            return found;
        }

        private static T FindNumbered<T>(TTDeviceList<int, T> list, int number, bool byLoad) where T : TTDevice, ICloneable
        {
            T byKey;
            bool hasKey = list.TryGetValue(number, out byKey);
            T byNumber = list.Values.FirstOrDefault(d => d.Load == number);
            if (byLoad)
                return byNumber ?? (hasKey ? byKey : null);
            return hasKey ? byKey : byNumber;
        }

        /// <summary>Motor functions are keyed by central unit (bits 16 and up) and number.</summary>
        private TTMotorFnc FindMotorFunction(int cen, int ld)
        {
            if (cen > 0 && motorfncs.ContainsKey(cen << 16 | (ld & 0xFFFF)))
                return motorfncs[cen << 16 | (ld & 0xFFFF)];
            return FindDevice(motorfncs, cen, ld);
        }

        /// <summary>
        /// The output with this load on the central unit, taken from each output interface by
        /// outputs; for central unit 0 (the one connected) any central unit will do.
        /// </summary>
        private TTOutput FindOutput<T>(int cen, int ld, Func<OutputInterface, IEnumerable<T>> outputs) where T : TTOutput
        {
            List<T> candidates = ointerfaces.Values.SelectMany(oi => outputs(oi))
                .Where(o => o != null && o.Load == ld).ToList();
            T found = candidates.FirstOrDefault(o => IsCentralUnitMatch(o, cen));
            if (found == null && cen == 0)
                found = candidates.FirstOrDefault();
            return found;
        }

        private static TTDeviceList<int, TTDevice> ToDeviceList<T>(TTDeviceList<int, T> list) where T : TTDevice, ICloneable
        {
            TTDeviceList<int, TTDevice> devices = new TTDeviceList<int, TTDevice>();
            foreach (KeyValuePair<int, T> kvp in list)
                devices.Add(kvp.Key, kvp.Value);
            return devices;
        }

        private static TTFncSet GetButtonFunctionSet(TTButton button)
        {
            if (button == null)
                return null;
            if (button.getSFncSet() != null && button.getSFncSet().HasDevice())
                return button.getSFncSet();
            if (button.getLFncSet() != null && button.getLFncSet().HasDevice())
                return button.getLFncSet();
            return null;
        }

        #endregion
    }
}
