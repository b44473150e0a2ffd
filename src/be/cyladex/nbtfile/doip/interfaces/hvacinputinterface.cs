/*
 * Describes HVAC gateway interfaces as input interfaces whose "inputs" are sensor slots linked to
 * external climate zones, plus an audio-zone kind and the TDS12252 kind. Kind picks the slot
 * count, and for the Modbus gateway the numeric Option selects the brand. That brand code then
 * drives the brand name, the group and zone ranges, the first group number and the system-number
 * offset written to the binary table. The options are read from and written to an "o;..." line in
 * matching field order, so the parser and GetOptionLine must change together. For the Modbus
 * gateway, GetInterfaceDataBinary serializes the sensor-to-slot map into a fixed byte table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.nbtbase.exceptions;
using be.cyladex.print.print;

namespace be.cyladex.nbtfile.doip.interfaces
{
    public class HVACInputInterface : InputInterface
    {
        internal HVACInputInterface(int kind, bool fillDefaults) : base(kind, fillDefaults)
        {
        }

        protected override void InitializeCounts()
        {
            // The number of sensor slots per gateway matches the zone span in GetGroupZoneBounds:
            // Daikin 0..127 gives 128 and Mitsubishi 1..50 gives 50. Kinds not listed leave their
            // counts unchanged.
            switch (Kind)
            {
                case Interfaces.DaikinHVAC:
                    mSensCount = 128;
                    break;
                case Interfaces.MitsubishiHVAC:
                    mSensCount = 50;
                    break;
                case Interfaces.ModbusHVAC:
                    mSensCount = 64;
                    break;
            }
        }

        protected override void SetStartOffsets_Internal(InputStartOffsets offsets)
        {
            SensStart = offsets.SensorStart;
        }

        public override void setOptions(int temp)
        {
            switch (Kind)
            {
                case Interfaces.AudioZone:
                case Interfaces.ModbusHVAC:
                    // These two kinds keep the raw option value. getOptions returns only its low
                    // byte.
                    Option = temp;
                    break;
                default:
                    base.setOptions(temp);
                    break;
            }
        }

        public override Byte getOptions()
        {
            switch (Kind)
            {
                case Interfaces.AudioZone:
                case Interfaces.ModbusHVAC:
                    return (byte)Option;
                default:
                    return base.getOptions();
            }
        }

        protected override void ProcesOptionLineFromNbt(DoipTable table, String[] sets, int version, bool fixAudioZoneLoad = false)
        {
            switch (Kind)
            {
                case Interfaces.AudioZone:
                case Interfaces.ModbusHVAC:
                    // sets[1] holds the option, in the format written by GetOptionLine. A
                    // non-numeric field makes Int32.Parse throw.
                    setOptions(Int32.Parse(sets[1]));
                    break;
                case Interfaces.TDS12252:
                    // TDS12252 reads its fields in the order option, IP address, port, matching
                    // its branch in GetOptionLine.
                    Option = Int32.Parse(sets[1]);
                    Address.IpAddress = sets[2];
                    Address.IpPort = Int32.Parse(sets[3]);
                    break;
                default:
                    base.ProcesOptionLineFromNbt(table, sets, version, fixAudioZoneLoad);
                    break;
            }
        }

        public override bool IsExternalHvacInterface()
        {
            switch (Kind)
            {
                case Interfaces.DaikinHVAC:
                case Interfaces.MitsubishiHVAC:
                case Interfaces.ModbusHVAC:
                case Interfaces.TDS12252:
                    return true;
                default:
                    return false;
            }
        }

        protected override String GetOptionLine()
        {
            switch (Kind)
            {
                case Interfaces.AudioZone:
                case Interfaces.ModbusHVAC:
                    return "o;" + getOptions().ToString();
                case Interfaces.TDS12252:
                    return "o;" + Option.ToString() + ";" + Address.IpAddress + ";" + Address.IpPort.ToString();
            }
            // Other kinds write only address and port, with no option field.
            return "o;" + Address.IpAddress + ";" + Address.IpPort.ToString();
        }

        public override int GetFirstGroupNr()
        {
            if (Kind != Interfaces.ModbusHVAC)
                return 0;

            // Brand code 11 numbers its groups from 0, as in GetGroupZoneBounds. Every other
            // Modbus brand starts at 1.
            if (Option == 11)
                return 0;
            return 1;
        }

        public static String GetModbusSlaveName(int type)
        {
            String prefix = "";
            switch (type)
            {
                case 1: prefix = "TDS20061DA:"; break; //DAIKIN
                case 8: prefix = "TDS20061HI:"; break; //Hitachi
                case 5: prefix = "TDS20061ME:"; break; //Mitsubishi Electric
                case 9: prefix = "TDS20061PA:"; break; //Panasonic
                case 2: prefix = "TDS20061SY:"; break; //Sanyo
                case 3: prefix = "TDS20061TO:"; break; //Toshiba
                case 10: prefix = "TDS20062GR:"; break; //Gree
                case 7: prefix = "TDS20062LG:"; break; //LG
                case 6: prefix = "TDS20062MH:"; break; //Mitsubishi heavy
                case 11: prefix = "TDS20062SS:"; break;//Samsung
                case 4: prefix = "TDS20063FU:"; break; //Fujitsu
            }
            // Joins the model prefix, a space and the brand, so type 7 gives "TDS20062LG: LG". An
            // unknown type yields a single space.
            return prefix + " " + GetHVACBrandName(type);
        }

        public string GetHVACBrandName()
        {
            if (Kind == Interfaces.DaikinHVAC)
                return "Daikin";
            else if (Kind == Interfaces.MitsubishiHVAC)
                return "Mitsubishi electric";
            else if (Kind == Interfaces.ModbusHVAC)
            {
                // For the Modbus gateway, Option holds the brand code, so it names the brand of
                // the connected system.
                return GetHVACBrandName(Option);
            }
            return "";
        }

        static String GetHVACBrandName(int brand)
        {
            switch (brand)
            {
                case 1: return "Daikin";
                case 2: return "Sanyo";
                case 3: return "Toshiba";
                case 4: return "Fujitsu";
                case 5: return "Mitsubishi Electric";
                case 6: return "Mitsubishi Heavy";
                case 7: return "LG";
                case 8: return "Hitachi";
                case 9: return "Panasonic";
                case 10: return "Gree";
                case 11: return "Samsung";
                default: return "";
            }
        }

        internal override bool IsPhysicalBusLoad()
        {
            switch (Kind)
            {
                case Interfaces.DaikinHVAC:
                case Interfaces.MitsubishiHVAC:
                    return false;
                case Interfaces.AudioZone:
                    // An audio zone with option 0 does not count as a load on the bus. Any other
                    // option falls through to the base rule.
                    if (Option == 0)
                        return false;
                    break;
            }

            return base.IsPhysicalBusLoad();
        }

        public override Image GetImage(ResourceManager RsmPic)
        {
            Image img = null;
            switch (Kind)
            {
                case Interfaces.AudioZone:
                    img = (Image)RsmPic.GetObject("TDS14060");
                    break;
                case Interfaces.ModbusHVAC:
                    img = (Image)RsmPic.GetObject("TDS14061");
                    break;
            }
            // Only the audio-zone and Modbus kinds have pictures; the others get null.
            return img;
        }

        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page)
        {
            switch (Kind)
            {
                case Interfaces.AudioZone:
                    // All eight audio slots are printed, so empty slots still leave their blank
                    // lines.
                    for (int i = 0; i < 8; ++i)
                        PrintSensButton(element, i, tabel);
                    break;
                case Interfaces.DaikinHVAC:
                case Interfaces.MitsubishiHVAC:
                case Interfaces.ModbusHVAC:
                    // Prints one line per assigned sensor, in slot order over all slots the
                    // gateway can hold.
                    for (int i = 0; i < mSensCount; ++i)
                        if (Sensors.ContainsValue(i))
                            PrintSensButton(element, i, tabel);
                    break;
            }
        }

        void PrintSensButton(PrintElement element, int index, DoipTable tabel)
        {
            ResourceManager rsm = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            element.AddBlankLine(6);
            // Looks up the sensor key by reverse search on the slot value, as in the printed
            // sensor layout; an unassigned slot prints only spacing.
            if (Sensors.ContainsValue(index))
            {
                int key = Sensors.Keys[Sensors.IndexOfValue(index)];
                String sensorzonewago = TTSensor.getZoneAdres(key, tabel);
                element.AddData(rsm.GetString("IDS_Sensorzone") + " " + sensorzonewago + ":",
                    tabel.Sensors[key].Name, 3, 10);
            }
            element.AddBlankLine();
        }

        protected override List<byte> GetInterfaceDataBinary(DoipTable tabel)
        {
            try
            {
                // Only the Modbus gateway produces a binary table. Other kinds return null.
                List<byte> data = null;
                switch (Kind)
                {
                    case Interfaces.ModbusHVAC:
                        data = GetModbusTableBytes(tabel);
                        break;
                }
                return data;
            }
            catch (TTException ex)
            {
                throw ex;
            }
        }

        List<byte> GetModbusTableBytes(DoipTable tabel)
        {
            byte[] bounds = GetGroupZoneBounds();
            // A group range that starts at 0 (brand 11) makes each stored system number one-based
            // below; other brands store it unchanged.
            int offset = bounds[0];

            try
            {
                List<byte> b = new List<byte>();

                // Header: a constant 1, the brand option, then the global temperature value, one
                // byte each.
                b.Add((byte)1);
                b.Add((byte)Option);
                b.Add((byte)tabel.GlbVar.getVriesTempTDS());

                ulong bits = 0;
                byte[] externdata = new byte[128];
                // Each sensor sets the bit for its slot and fills two bytes at slot*2: system
                // number, then external zone number. Slots must lie in 0..63, since the array
                // holds 64 pairs. Example: slot 3 with system 2 and zone 5 under brand 1 sets bit
                // 3 and writes bytes 6 and 7 as 2 and 5.
                foreach (KeyValuePair<int, int> pair in Sensors)
                {
                    bits |= 1UL << pair.Value;
                    if (offset == 0)
                        externdata[pair.Value * 2] = (Byte)(tabel.Sensors[pair.Key].mSystemNr + 1);
                    else
                        externdata[pair.Value * 2] = (Byte)tabel.Sensors[pair.Key].mSystemNr;
                    externdata[pair.Value * 2 + 1] = (Byte)tabel.Sensors[pair.Key].mExternalZoneNr;
                }
                byte[] aansluiting = BitConverter.GetBytes(bits);
                // On a little-endian machine, reversing the BitConverter output gives a big-endian
                // mask, so slot 0 lands in the lowest bit of the last mask byte. The table totals
                // 3 + 8 + 128 = 139 bytes.
                Array.Reverse(aansluiting);
                b.AddRange(aansluiting);
                b.AddRange(externdata);
                return b;
            }
            catch(TTException)
            {
                // Only TTException is turned into this generic error; other exceptions pass
                // through unchanged.
                throw new Exception("Failed to create Modbus binary");
            }
        }

        public byte[] GetGroupZoneBounds()
        {
            // Defaults apply to unlisted brand codes and other kinds: groups 1..247, zones 1..32.
            // The result is ordered groupStart, groupEnd, zoneStart, zoneEnd.
            byte groupStart = 1;
            byte groupEnd = 247;
            byte zoneStart = 1;
            byte zoneEnd = 32;

            switch (Kind)
            {
                case Interfaces.ModbusHVAC:
                    switch (Option)
                    {
                        // Example: brand 1 allows groups 1..4 and zones 0..15.
                        case 1:
                            groupEnd = 4;
                            zoneStart = 0;
                            zoneEnd = 15;
                            break;
                        case 10:
                            groupEnd = 1;
                            zoneStart = 1;
                            zoneEnd = 16;
                            break;
                        case 2:
                        case 3:
                        case 4:
                        case 8:
                        case 9:
                            groupEnd = 14;
                            zoneEnd = 99;
                            break;
                        case 7:
                            groupEnd = 1;
                            zoneEnd = 255;
                            zoneStart = 0;
                            break;
                        case 5:
                        case 6:
                            groupEnd = 1;
                            zoneEnd = 50;
                            break;
                        case 11:
                            groupStart = 0;
                            groupEnd = 1;
                            zoneStart = 0;
                            zoneEnd = 15;
                            break;
                    }
                    break;
                case Interfaces.DaikinHVAC:
                    groupStart = 0;
                    groupEnd = 0;
                    zoneStart = 0;
                    zoneEnd = 127;
                    break;
                case Interfaces.MitsubishiHVAC:
                    groupStart = 0;
                    groupEnd = 0;
                    zoneStart = 1;
                    zoneEnd = 50;
                    break;
            }
            return new byte[] { groupStart, groupEnd, zoneStart, zoneEnd };
        }

        public override bool IsIPInterface()
        {
            switch (Kind)
            {
                // The Modbus gateway is an external HVAC interface but not an IP one; only these
                // three kinds are.
                case Interfaces.DaikinHVAC:
                case Interfaces.MitsubishiHVAC:
                case Interfaces.TDS12252:
                    return true;
                default:
                    return false;
            }
        }

        public override List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType)
        {
            // Every slot offers only the external climate function, whatever the input number or
            // type.
            return new List<ConfigurableInputFunctions>{ConfigurableInputFunctions.external_IC };
        }

        public override int GetTDS()
        {
            switch (Kind)
            {
                case Interfaces.ModbusHVAC: return 14061;
                // Three kinds share TDS 15200; AudioZone and unlisted kinds get 0.
                case Interfaces.DaikinHVAC:
                case Interfaces.MitsubishiHVAC:
                case Interfaces.TDS12252:
                    return 15200;
            }

            return 0;
        }

        protected override string GetInterfaceDefaultName(ResourceManager RsmInt)
        {
            // Mitsubishi shares TDS 15200 with other kinds, so it gets its own resource string;
            // every other kind uses the base default name.
            if (Kind == Interfaces.MitsubishiHVAC)
                return RsmInt.GetString("TDS15200Mitsubishi");

            return base.GetInterfaceDefaultName(RsmInt);
        }
    }
}
