using System;
using System.Collections.Generic;
using System.IO;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.irtable.irtable
{
    /// <summary>
    /// The library of serial device types (brand, then type), read from and written to .irdb text
    /// files: per type a SETUP line (SerialType.WriteSetup), its COMMENT lines, then one line per
    /// code part (SerialType.WriteCodes). Fields are separated by SerialType.SEPARATOR.
    /// </summary>
    public class SerialLibrary
    {
        public static SortedList<string, SerialBrand> mSerialBrands = new SortedList<string, SerialBrand>();

        private const string SETUP = "SETUP";
        private const string COMMENT = "COMMENT";

        public event Serial_Code_Written_Handler Code_Written;
        public event SaveIRDB_Completed_Handler SaveIRDB_Completed;
        public event ImportIrdbError_Handler ImportIrdbError;

        /// <summary>
        /// Reads a library file into mSerialBrands. A type whose brand and name are new is added;
        /// one equal to the library's is skipped; one that differs is left out and returned, per
        /// brand, for the caller to settle. cyladex marks the types read as shipped (read-only).
        /// </summary>
        public SortedList<string, SerialBrand> ReadIrdbFile(StreamReader sr, bool cyladex)
        {
            SortedList<string, SerialBrand> duplicates = new SortedList<string, SerialBrand>();
            string brandName = null;
            SerialType type = null;
            using (sr)
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0) continue;
                    string[] parts = line.Split(SerialType.SEPARATOR[0]);
                    if (parts[0] == SETUP)
                    {
                        AddReadType(brandName, type, duplicates);
                        brandName = parts[(int)SwitchSourceLineParts.brand];
                        type = CreateSerialType(parts, cyladex);
                        // the layout of these files is the one of PROT_UNI_1
                        if (type != null) type.mDataFileEncoding = SerialType.PROT_UNI_1;
                    }
                    else if (type == null)
                        continue;
                    else if (parts[0] == COMMENT)
                        type.mComments.Add(line.Substring(COMMENT.Length + 1));
                    else
                        AddCode(type, parts);
                }
            }
            AddReadType(brandName, type, duplicates);
            return duplicates;
        }

        private static void AddReadType(string brandName, SerialType type, SortedList<string, SerialBrand> duplicates)
        {
            if (type == null) return;
            if (!mSerialBrands.ContainsKey(brandName))
                mSerialBrands.Add(brandName, new SerialBrand(brandName));
            SerialBrand brand = mSerialBrands[brandName];
            if (!brand.mTypes.ContainsKey(type.mName))
                brand.mTypes.Add(type.mName, type);
            else if (!brand.mTypes[type.mName].Equals(type))
            {
                if (!duplicates.ContainsKey(brandName))
                    duplicates.Add(brandName, new SerialBrand(brandName));
                duplicates[brandName].mTypes[type.mName] = type;
            }
        }

        private static byte GetByte(string[] parts, SwitchSourceLineParts part)
        {
            if ((int)part >= parts.Length || parts[(int)part].Trim() == "") return 0;
            return byte.Parse(parts[(int)part]);
        }

        private static SerialType CreateSerialType(string[] parts, bool cyladex)
        {
            string name = parts[(int)SwitchSourceLineParts.type];
            string protocol = parts[(int)SwitchSourceLineParts.protocol];
            string devtype = parts[(int)SwitchSourceLineParts.devtype];
            if (devtype == "HVAC")
                return new SerialTypeHVAC(parts, cyladex);

            byte queries = GetByte(parts, SwitchSourceLineParts.queryCount);
            byte rcvCodes = GetByte(parts, SwitchSourceLineParts.rcvCodeCount);
            byte recStart = GetByte(parts, SwitchSourceLineParts.recStart);
            byte recStop = GetByte(parts, SwitchSourceLineParts.recStop);
            byte zones = GetByte(parts, SwitchSourceLineParts.zoneCount);
            byte sources = GetByte(parts, SwitchSourceLineParts.sourceCount);
            byte sourceControl = GetByte(parts, SwitchSourceLineParts.sourceControl);
            bool ip = protocol == "IPASCII" || protocol == "IPHEX" || protocol == "DEDICATED";
            if (ip && devtype != "OTH")
            {
                SerialTypeAV ipType = SerialTypeAV.CreateSerialTypeAV(name, protocol, devtype, parts[(int)SwitchSourceLineParts.ipPort],
                    GetByte(parts, SwitchSourceLineParts.ipDriver), GetByte(parts, SwitchSourceLineParts.ipOption),
                    zones, sources, sourceControl, queries, rcvCodes, cyladex, new byte[] { recStart }, new byte[] { recStop });
                if (ipType == null) return null;
                // an IP line carries no baud rate or resend count: they keep the values of a new
                // type, so a type read back equals the one written
                ipType.mBaudRate = SerialType.BAUD_19200;
                ipType.mResendCycles = 1;
                return ipType;
            }

            SerialTypeAV av = SerialTypeAV.CreateSerialTypeAV(name, protocol, GetByte(parts, SwitchSourceLineParts.communication),
                GetByte(parts, SwitchSourceLineParts.baud), GetByte(parts, SwitchSourceLineParts.links),
                GetByte(parts, SwitchSourceLineParts.alloff), GetByte(parts, SwitchSourceLineParts.resend),
                zones, sources, GetByte(parts, SwitchSourceLineParts.otherCount), sourceControl, queries, rcvCodes,
                cyladex, devtype, recStart, recStop);
            if (ip && av != null)
            {
                av.IPPortNr = parts[(int)SwitchSourceLineParts.ipPort];
                av.mDriver = (DedicatedDriver)GetByte(parts, SwitchSourceLineParts.ipDriver);
                av.mOption = GetByte(parts, SwitchSourceLineParts.ipOption);
            }
            return av;
        }

        /// <summary>
        /// Code line: name;display name;protocol;device type;direction;part number;zone or source;
        /// then for IR: length;bytes (TDS14042 bytes nibble-swapped), for RS232 and IP:
        /// encoding;p1..p5;length;bytes.
        /// </summary>
        private static void AddCode(SerialType type, string[] parts)
        {
            if (type.CarrierType == CarrierType.RS232 || type.CarrierType == CarrierType.IP)
            {
                type.AddRS232Code(parts[0], parts[1], parts[3], parts[4], parts[5], parts[6], parts[7],
                    parts[8], parts[9], parts[10], parts[11], parts[12], parts[13], GetBytes(parts, 14, false));
            }
            else
            {
                byte[] bytes = GetBytes(parts, 8, type.SerialOutputType == SerialOutputType.IR_TDS14042);
                type.AddIRCode(type.SerialOutputType, parts[0], parts[1], parts[3], parts[4], parts[6], bytes, parts[5]);
            }
        }

        private static byte[] GetBytes(string[] parts, int start, bool swapNibbles)
        {
            List<byte> bytes = new List<byte>();
            for (int i = start; i < parts.Length; i++)
            {
                if (parts[i].Trim() == "") continue;
                int val = int.Parse(parts[i]);
                if (swapNibbles) val = ((val << 4) & 0xF0) + ((val >> 4) & 0x0F);
                bytes.Add((byte)val);
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Writes the user's own (not shipped) types to filename, or to the custom library in the
        /// program data folder when filename is empty.
        /// </summary>
        public void SaveIRDB(string filename, bool giveFeedback)
        {
            SortedList<string, List<string>> types = new SortedList<string, List<string>>();
            foreach (SerialBrand brand in mSerialBrands.Values)
                types.Add(brand.mName, new List<string>(brand.mTypes.Keys));
            SaveIRDB(filename, giveFeedback, types, false);
        }

        /// <summary>
        /// Writes the listed brand/type pairs that are in the library; shipped types only when
        /// includeCyladex is set.
        /// </summary>
        public void SaveIRDB(string filename, bool giveFeedback, SortedList<string, List<string>> types, bool includeCyladex)
        {
            if (filename == "")
            {
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CYLADEX", "PROSOFT");
                Directory.CreateDirectory(dir);
                filename = Path.Combine(dir, "custom3.6.irdb");
            }
            using (StreamWriter w = new StreamWriter(filename, false))
            {
                int counter = 0;
                foreach (SerialBrand brand in mSerialBrands.Values)
                {
                    if (!types.ContainsKey(brand.mName)) continue;
                    foreach (SerialType type in brand.mTypes.Values)
                    {
                        if (!types[brand.mName].Contains(type.mName) || (type.mCyladex && !includeCyladex)) continue;
                        type.WriteSetup(w, brand.mName, type.mName);
                        foreach (string comment in type.mComments)
                            w.WriteLine(COMMENT + SerialType.SEPARATOR + comment);
                        counter = type.WriteCodes(w, giveFeedback, counter);
                        if (giveFeedback && Code_Written != null) Code_Written();
                    }
                }
            }
            if (SaveIRDB_Completed != null) SaveIRDB_Completed();
        }

        /// <summary>
        /// Adds the types of another library file; each type that clashes with a different one
        /// of the same brand and name is reported and not imported.
        /// </summary>
        public void ImmportOldIrdb(string filename)
        {
            SortedList<string, SerialBrand> duplicates = ReadIrdbFile(new StreamReader(filename), false);
            foreach (SerialBrand brand in duplicates.Values)
                foreach (string type in brand.mTypes.Keys)
                    if (ImportIrdbError != null) ImportIrdbError(brand.mName, type);
        }

        public static SerialType GetSerialType(string brand, string type)
        {
            if (brand == null || type == null || !mSerialBrands.ContainsKey(brand)) return null;
            SerialType serialType;
            mSerialBrands[brand].mTypes.TryGetValue(type, out serialType);
            return serialType;
        }

        public static SerialType GetSerialTypeForDevice(TTSerialDevice device)
        {
            if (device == null) return null;
            return GetSerialType(device.mBrand, device.mType);
        }

        /// <summary>
        /// The amplifier actions and the code names they send; with controlsSources the
        /// amplifier's own source commands are added.
        /// </summary>
        public static Dictionary<Actions, string> GetAmplifierActions(bool controlsSources)
        {
            Dictionary<Actions, string> actions = new Dictionary<Actions, string>();
            actions.Add(Actions.ZONE_ON, "SYSTEM ON");
            actions.Add(Actions.ZONE_OFF, "SYSTEM OFF");
            actions.Add(Actions.ZONE_SOURCE_1, "SELECT SRC1");
            actions.Add(Actions.ZONE_SOURCE_2, "SELECT SRC2");
            actions.Add(Actions.ZONE_SOURCE_3, "SELECT SRC3");
            actions.Add(Actions.ZONE_SOURCE_4, "SELECT SRC4");
            actions.Add(Actions.ZONE_SOURCE_5, "SELECT SRC5");
            actions.Add(Actions.ZONE_SOURCE_6, "SELECT SRC6");
            actions.Add(Actions.ZONE_SOURCE_7, "SELECT SRC7");
            actions.Add(Actions.ZONE_SOURCE_8, "SELECT SRC8");
            actions.Add(Actions.ZONE_VOLUME_UP, "VOLUME UP");
            actions.Add(Actions.ZONE_VOLUME_DOWN, "VOLUME DOWN");
            actions.Add(Actions.ZONE_VOLUME_MUTE, "MUTE");
            if (controlsSources)
            {
                actions.Add(Actions.ZONE_SOURCE_PLAY, "PLAY");
                actions.Add(Actions.ZONE_SOURCE_STOP, "STOP");
                actions.Add(Actions.ZONE_SOURCE_PP, "PRESET +");
                actions.Add(Actions.ZONE_SOURCE_PM, "PRESET -");
            }
            return actions;
        }
    }
}
