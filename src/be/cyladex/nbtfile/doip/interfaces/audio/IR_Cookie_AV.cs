/*
 * Describes the IR cookie AV interface, kind 60, with eight zones, eight sources and eight other
 * items. Its binary data comes from the first device on output 0 of the IR table.
 * GetInterfaceDataBinary loads that device's serial type, adds any missing volume START and STOP
 * codes, and builds the binary with IrCookieBinaryCreator. It also stores the checksum of the
 * result, which GetOptionLine then writes next to the device brand and type. Both methods return
 * null when there is no table or device, or when anything throws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Text;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.convertors;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.interfaces.helper;

namespace be.cyladex.nbtfile.doip.interfaces.audio
{
    public class IR_Cookie_AV : AVSoftInterface
    {
        public static int InterfAudZoneCount = 8;
        /// <summary>
        /// Set only by GetInterfaceDataBinary. Until a binary has been built, GetOptionLine writes
        /// the int default of 0.
        /// </summary>
        private int mFletcherSum;

        public IR_Cookie_AV(bool fillDefaults) : base(60, fillDefaults)
        {
        }

        protected override void InitializeCounts()
        {
            mAudZoneCount = IR_Cookie_AV.InterfAudZoneCount;
            mAudSourceCount = 8;
            mOtherCount = 8;
        }

        protected override string GetInterfaceDefaultName(ResourceManager RsmInt)
        {
            return RsmInt.GetString("TDS14065AV");
        }

        /// <summary>
        /// Produces o;brand;type;sum; for the first device of output 0. The sum comes from the most
        /// recent binary build, so the binary should be built first. Any exception gives null, the
        /// same as when no device exists.
        /// </summary>
        protected override string GetOptionLine()
        {
            try
            {
                if (mIRtable == null || mIRtable.mOutputs[0].mDevices.Count == 0)
                    return null;

                TTSerialDevice device = mIRtable.mOutputs[0].mDevices[0];
                return "o;" + device.mBrand + ";" + device.mType + ";" + mFletcherSum + ";";
            }
            catch (Exception oEx)
            {
                return null;
            }
        }
        protected override void ProcesOptionLineFromNbt(DoipTable table, string[] sets, int version, bool fixAudioZoneLoad = false)
        {

        }

        public override Image GetImage(ResourceManager RsmPic)
        {
            return (Image)RsmPic.GetObject("TDS14065");
        }

        protected override string GetOutputPrintName(int outputIndex)
        {
            return "Flasher";
        }

        public override int GetTDS()
        {
            return 14065;
        }

        #region BINARY

        /// <summary>
        /// Builds the binary for the first device of output 0 and stores the TTHash.CalcFletcher
        /// result of those bytes for GetOptionLine. Any exception, including a failed serial type
        /// lookup, gives null and leaves the previous sum unchanged.
        /// </summary>
        protected override List<byte> GetInterfaceDataBinary(DoipTable tabel)
        {
            try
            {
                if (mIRtable == null || mIRtable.mOutputs[0].mDevices.Count == 0)
                    return null;

                TTSerialDevice device = mIRtable.mOutputs[0].mDevices[0];
                SerialType serialType = SerialLibrary.GetSerialType(device.mBrand, device.mType);
                List<byte> bytes = IrCookieBinaryCreator.GetIrCookieBinary(GetSerialCodesForBinary(serialType), new AvActionConvertor());
                mFletcherSum = TTHash.CalcFletcher(bytes);
                return bytes;
            }
            catch (Exception oEx)
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps every code of the serial type in order. Before each VOLUME UP or VOLUME DOWN it
        /// inserts whichever START and STOP codes the type lacks. Example: POWER, VOLUME UP becomes
        /// POWER, VOLUME UP START, VOLUME UP STOP, VOLUME UP when neither exists. A START or STOP
        /// code the type already has comes through the loop itself, so no duplicate is made.
        /// </summary>
        private List<SerialCode> GetSerialCodesForBinary(SerialType serialType)
        {
            List<SerialCode> serialCodes = new List<SerialCode>();

            foreach (SerialCode code in serialType.mSerialCodes)
            {
                if (code.mName.Equals("VOLUME UP")) serialCodes.AddRange(GetExtraVolumeCodes(code, "UP", serialType));
                else if (code.mName.Equals("VOLUME DOWN")) serialCodes.AddRange(GetExtraVolumeCodes(code, "DOWN", serialType));
                serialCodes.Add(code);
            }

            return serialCodes;
        }

        private List<SerialCode> GetExtraVolumeCodes(SerialCode sc, String direction, SerialType serialType)
        {
            List<SerialCode> serialCodes = new List<SerialCode>();

            // Looked up with the same zone or source number as the volume code. A new code is made
            // only when the lookup returns null.
            SerialCode volumeStartSerialCode = serialType.GetSerialCode("VOLUME " + direction + " START", sc.mZoneSourceNr);
            if (volumeStartSerialCode == null)
            {
                // The new START code copies every part of the volume code as a LIRC SND part with
                // the same sequence number. Being a RepeatingIrCode, it gets binary option 1.
                volumeStartSerialCode = new RepeatingIrCode("VOLUME " + direction + " START", "", "AMP", sc.mZoneSourceNr + "");
                foreach (SerialCodePart part in sc.GetSerialCodePartList())
                    volumeStartSerialCode.AddSerialCodePart(SerialOutputType.LIRC, "SND", part.mVolgNr, part.GetCodeBytes());

                serialCodes.Add(volumeStartSerialCode);
            }

            SerialCode volumeStopSerialCode = serialType.GetSerialCode("VOLUME " + direction + " STOP", sc.mZoneSourceNr);
            if (volumeStopSerialCode == null)
            {
                // The new STOP code has a single LIRC WAIT part with sequence number 1 and the two
                // fixed bytes shown.
                volumeStopSerialCode = new SerialCode("VOLUME " + direction + " STOP", "", "AMP", sc.mZoneSourceNr + "");
                volumeStopSerialCode.AddSerialCodePart(SerialOutputType.LIRC, "WAIT", 1, new byte[] { 0xB4, 0x002 });
                serialCodes.Add(volumeStopSerialCode);
            }

            return serialCodes;
        }

        /// <summary>
        /// Differs from SerialCode only in its binary option. GetIrCookieBinary writes that option
        /// into the per-code index byte.
        /// </summary>
        private class RepeatingIrCode : SerialCode
        {
            public RepeatingIrCode(string name, string dispname, string devtype, string znnr)
                : base(name, dispname, devtype, znnr)
            {

            }

            public override byte GetBinaryOption()
            {
                return 1;
            }
        }

        #endregion
    }
}
