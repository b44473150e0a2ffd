/*
 * Models an input interface whose audio zones, sources and other devices are driven through serial
 * devices listed in the interface's IR table. It covers the TDS15240IP and TDS14041AV kinds. The
 * Kind value chooses counts, image, TDS number, print headings and whether an IP option line is
 * written. WriteAudZones writes each assigned zone, source and other device, and tags each with
 * the output index, brand and type of the first serial device that claims its address. Printing
 * walks the same outputs and devices to list each device with the zones, sources or other device
 * it serves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.classes;
using be.cyladex.print.print;

namespace be.cyladex.nbtfile.doip.interfaces.audio
{
    public class AVSoftInterface : InputInterface
    {
        /// <summary>
        /// Shared by every instance and read each time InitializeCounts runs, so changing it
        /// affects only interfaces whose counts are set afterwards.
        /// </summary>
        public static int InterfAudZoneCount = 24;

        public int OldAudioZoneStart { get; set; }
        public int OldAudioSourceStart { get; set; }
        public int OldAudioOtherStart { get; set; }

        internal AVSoftInterface(int kind, bool fillDefaults)
            : base(kind, fillDefaults)
        {
        }

        /// <summary>
        /// Both kinds get the shared zone count and 16 sources; only TDS14041AV sets mOtherCount,
        /// and other kinds keep whatever value it already has.
        /// </summary>
        protected override void InitializeCounts()
        {
            mAudZoneCount = InterfAudZoneCount;
            mAudSourceCount = 16;

            if (Kind == Interfaces.TDS14041AV)
                mOtherCount = 5;
        }

        /// <summary>
        /// Records the given starts in the Old properties only; no other start offset is assigned
        /// here.
        /// </summary>
        protected override void SetStartOffsets_Internal(InputStartOffsets offsets)
        {
            OldAudioZoneStart = offsets.AudZoneStart;
            OldAudioSourceStart = offsets.AudSourceStart;
            OldAudioOtherStart = offsets.OtherStart;
        }

        /// <summary>
        /// Takes the serial type of the first device on the first output and copies its IP port
        /// into the address. Any failure, such as no outputs, no devices or an unknown type, is
        /// caught and leaves the port as it was.
        /// </summary>
        internal void CheckIpPortNumber()
        {
            try
            {
                if (mIRtable != null)
                {
                    Address.SetIpPort(
                        SerialLibrary.GetSerialTypeForDevice(mIRtable.mOutputs[0].mDevices[0]).
                            IPPortNr);
                }
            }
            catch (Exception)
            {
            }
        }

        public override bool IsAVSoftInterface()
        {
            return true;
        }

        /// <summary>
        /// Every serial device goes into the backup list; for the IP kind each device is also added
        /// to the central unit list.
        /// </summary>
        internal override void AddSerialDevicesToList(SortedList<string, List<string>> backupList,
                                                      SortedList<string, List<string>> centralUnitList)
        {
            if (mIRtable != null)
            {
                foreach (SerialOutput so in mIRtable.mOutputs)
                {
                    foreach (TTSerialDevice device in so.mDevices)
                    {
                        AddSerialDeviceToList(device, backupList);
                        if (Kind == Interfaces.TDS15240IP)
                            AddSerialDeviceToList(device, centralUnitList);
                    }
                }
            }
        }

        public override bool IsIPInterface()
        {
            if (Kind == Interfaces.TDS15240IP)
                return true;
            return false;
        }

        /// <summary>
        /// Requires mIRtable to be set whenever any zone, source or other device is assigned, and
        /// each assigned key must exist in the matching table collection, or the indexers throw.
        /// For each item the outputs are searched in order and the first device that lists the
        /// address wins; with no match the record carries output index -1 and a single space as
        /// brand and type.
        /// </summary>
        internal override void WriteAudZones(NbtStreamWriter stwr, DoipTable tabel)
        {
            foreach (int dist in mAudZones.Keys)
            {
                bool deviceIsFound = false;
                int serialOutputIndex = -1;
                string brand = " ";
                string type = " ";
                foreach (SerialOutput serialOutput in mIRtable.mOutputs)
                {
                    foreach (TTSerialDevice dev in serialOutput.mDevices)
                    {
                        if (dev.mZones.Contains(dist))
                        {
                            serialOutputIndex = mIRtable.mOutputs.IndexOf(serialOutput);
                            brand = dev.mBrand;
                            type = dev.mType;
                            deviceIsFound = true;
                            break;
                        }
                    }
                    if (deviceIsFound)
                        break;
                }

                // Collects one "value;available;central;" triplet per zone input.
                string usedOnInputs = "";

                TTAudioZone Zone = tabel.audiozones[dist];
                // A connected input (Nr above 0) writes the source's load and centrale found via
                // the source lookup key. An unconnected one writes its raw Nr and CentralNr, for
                // example "0;False;0;". An input whose lookup throws, such as a missing source
                // key, is left out, so the line can hold fewer triplets than the zone has inputs.
                foreach (var input in Zone.mInputs)
                {
                    try
                    {
                        if (input.Nr > 0)
                        {
                            TTAudioSource source =
                                tabel.Audsources[TTAudioSource.GenerateLookUpKey(
                                    (byte) input.CentralNr, input.Nr)];
                            usedOnInputs +=
                                source.Load + ";" + input.Available + ";" + source.Centrale + ";";
                        }
                        else
                            usedOnInputs += input.Nr + ";" + input.Available + ";"
                                            + input.CentralNr + ";";
                    }
                    catch (Exception)
                    {
                    }
                }


                stwr.WriteData("+", mAudZones[dist], 0x1F, Zone.Load, Zone.Name, Zone.mKind, Zone.mParam,
                               brand, type, serialOutputIndex, Zone.Centrale);
                // The option line follows its zone record directly, giving one "+" record and one
                // "o;" line per zone.
                stwr.WriteLine("o;" + usedOnInputs);
            }
            foreach (int adrSource in mAudSources.Keys)
            {
                bool deviceIsFound = false;
                int serialOutputIndex = -1;
                string brand = " ";
                string type = " ";
                foreach (SerialOutput serialOutput in mIRtable.mOutputs)
                {
                    foreach (TTSerialDevice dev in serialOutput.mDevices)
                    {
                        if (dev.mSources.Contains(adrSource))
                        {
                            serialOutputIndex = mIRtable.mOutputs.IndexOf(serialOutput);
                            brand = dev.mBrand;
                            type = dev.mType;
                            deviceIsFound = true;
                            break;
                        }
                    }
                    if (deviceIsFound)
                        break;
                }

                TTAudioSource TTaudsource = tabel.Audsources[adrSource];
                stwr.WriteData("+", mAudSources[adrSource], 0x77, TTaudsource.Load, TTaudsource.Name, brand,
                               type, serialOutputIndex, TTaudsource.mControlled, TTaudsource.mInternal, TTaudsource.mNrOnDev, TTaudsource.Centrale);
                // The source's option line holds "o" followed by its ten preset names, for indices
                // 0 to 9.
                List<string> data = new List<string>();
                data.Add("o");
                for (int i = 0; i < 10; i++)
                    data.Add(TTaudsource.GetPresetRealName(i));

                stwr.WriteText(data);
            }
            foreach (int adrOtherDev1 in mOtherDevs.Keys)
            {
                bool deviceIsFound = false;
                int serialOutputIndex = -1;
                string brand = " ";
                string type = " ";

                // Other devices match on the device's single mOtherDevice address rather than on a
                // list.
                foreach (SerialOutput serialOutput in mIRtable.mOutputs)
                {
                    foreach (TTSerialDevice dev in serialOutput.mDevices)
                    {
                        if (dev.mOtherDevice == adrOtherDev1)
                        {
                            serialOutputIndex = mIRtable.mOutputs.IndexOf(serialOutput);
                            brand = dev.mBrand;
                            type = dev.mType;
                            deviceIsFound = true;
                            break;
                        }
                    }
                    if (deviceIsFound)
                        break;
                }

                TTOtherDevice TTotherdevice = tabel.otherdevices[adrOtherDev1];

                stwr.WriteData("+", mOtherDevs[adrOtherDev1], 0x81, TTotherdevice.Load,
                               TTotherdevice.Name, brand, type, serialOutputIndex);
            }
        }

        /// <summary>
        /// For TDS14041AV only outputs after index 0 may carry several devices; output 0 and every
        /// output of other kinds allow one.
        /// </summary>
        public bool SupportsMultipleDevicesOnOutput(int outputIndex)
        {
            switch (Kind)
            {
                case Interfaces.TDS14041AV:
                    return outputIndex > 0;
            }
            return false;
        }

        /// <summary>
        /// The IP kind first refreshes the port from the first serial device. It then writes
        /// "o;1;UUID;port" when the address has a UUID, or "o;0;IP;port" otherwise. Non-IP kinds
        /// return null.
        /// </summary>
        protected override string GetOptionLine()
        {
            if (IsIPInterface())
            {
                CheckIpPortNumber();

                if (Address.HasUuid())
                    return "o;1;" + Address.UUID + ";" + Address.IpPort;

                return "o;0;" + Address.IpAddress + ";" + Address.IpPort;
            }
            return null;
        }

        /// <summary>
        /// Kinds other than the two handled ones get a null image.
        /// </summary>
        public override Image GetImage(ResourceManager RsmPic)
        {
            Image Img = null;
            switch (Kind)
            {
                case Interfaces.TDS15240IP:
                    Img = (Image) RsmPic.GetObject("TDS15240");
                    break;
                case Interfaces.TDS14041AV:
                    Img = (Image) RsmPic.GetObject("TDS14041");
                    break;
            }
            return Img;
        }

        /// <summary>
        /// Output 0 is headed by GetOutputPrintName; every later output is headed "Flasher n"
        /// directly, whatever the kind. Each output is followed by a blank line.
        /// </summary>
        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page)
        {
            if (mIRtable != null)
            {
                foreach (SerialOutput serialOutput in mIRtable.mOutputs)
                {
                    if (serialOutput.mIndex == 0)
                        element.AddData(GetOutputPrintName(serialOutput.mIndex), "", 4, 1);
                    else
                        element.AddData("Flasher " + serialOutput.mIndex, "", 4, 1);
                    PrintSerialOutput(serialOutput, element, tabel);

                    element.AddBlankLine();
                }
            }
        }

        /// <summary>
        /// Returns "Serial port" for TDS14041AV output 0, "Flasher n" for its later outputs, and
        /// "Ethernet" for every output of the IP kind. It returns "" without an IR table or for any
        /// other kind.
        /// </summary>
        protected virtual string GetOutputPrintName(int outputIndex)
        {
            if (mIRtable == null)
                return "";

            switch (Kind)
            {
                case Interfaces.TDS14041AV:
                    if (outputIndex == 0)
                        return "Serial port";
                    return "Flasher " + outputIndex;
                case Interfaces.TDS15240IP:
                    return "Ethernet";
            }
            return "";
        }

        protected void PrintSerialOutput(SerialOutput so, PrintElement element, DoipTable tabel)
        {
            // Only one assignment type is printed per device: zones take precedence over sources,
            // and sources over another device.
            foreach (TTSerialDevice device in so.mDevices)
            {
                element.AddBlankLine(6);

                element.AddData("Brand:", device.mBrand, "Type:", device.mType, 3, 4);

                if (device.mZones.Count > 0)
                {
                    foreach (int zoneAddr in device.mZones)
                    {
                        // The device's brand and type must exist in the serial library and resolve
                        // to an amplifier type, or the lookup or cast throws.
                        SerialTypeAmplifier amp = (SerialTypeAmplifier) SerialLibrary.mSerialBrands
                                                                            [device.mBrand].mTypes[device.mType];

                        if (tabel.audiozones.ContainsKey(zoneAddr))
                        {
                            TTAudioZone zone = tabel.audiozones[zoneAddr];
                            element.AddData("Audio zone:", zone.Name, 3, 10);
                            // Prints only as many inputs as both the zone and the amplifier have;
                            // a zone with 6 inputs on an amplifier listing 4 prints 4.
                            for (int i = 0; i < zone.mInputs.Length && i < amp.GetInputs().Count; i++)
                            {
                                string format = amp.GetInputs().Values[i];
                                // An amplifier input without a name is labeled by its one-based
                                // position, for example "Input 3".
                                if ((format == null || format == ""))
                                    format = "Input " + (i + 1);

                                string caption = "";
                                int key = TTAudioZone.GenerateLookUpKey(
                                    (byte) zone.mInputs[i].CentralNr, zone.mInputs[i].Nr);
                                // An unavailable input is reported as such even when a source is
                                // assigned to it; otherwise the caption is the source name, marked
                                // when internal, or "No source connected".
                                if (!zone.mInputs[i].Available)
                                    caption = "Input not available on this zone";
                                else if (tabel.Audsources.ContainsKey(key))
                                {
                                    caption = tabel.Audsources[key].Name;
                                    if (tabel.Audsources[key].mInternal)
                                        caption += " (internal source)";
                                }
                                else
                                    caption = "No source connected";

                                element.AddData(format + ":", caption, 5, 20);
                            }
                        }
                    }
                }
                else if (device.mSources.Count > 0)
                {
                    foreach (int sourceAddr in device.mSources)
                    {
                        if (tabel.Audsources.ContainsKey(sourceAddr))
                            element.AddData("Audio source:", tabel.Audsources[sourceAddr].Name,
                                            3, 10);
                    }
                }
                else if (device.mOtherDevice != 0)
                {
                    if (tabel.otherdevices.ContainsKey(device.mOtherDevice))
                        element.AddData("Device:", tabel.otherdevices[device.mOtherDevice].Name,
                                        3, 10);
                }
            }
        }

        /// <summary>
        /// Each known kind maps to its own fixed TDS number; any other kind returns 0.
        /// </summary>
        public override int GetTDS()
        {
            switch (Kind)
            {
                case Interfaces.TDS15240IP:
                    return 15240;
                case Interfaces.TDS14041AV:
                    return 14042;
            }
            return 0;
        }

        protected override List<byte> GetInterfaceDataBinary(DoipTable tabel)
        {
            return base.GetInterfaceDataBinary(tabel);
        }
    }
}
