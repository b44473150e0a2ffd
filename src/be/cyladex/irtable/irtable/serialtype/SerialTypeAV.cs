/*
 * Builds the shared behaviour of amplifier, source and other devices. Two factory overloads choose
 * the subclass from a device-type string. Helpers list each source's code descriptions and map
 * source actions to those same code names through GetSerialCode. WriteSetup joins protocol, device
 * type, a virtual communication block, the subclass's count fields and the receive settings into
 * one semicolon line. GetRS232SetupCode builds the byte form, which subclasses extend, and
 * ConvertToIrCookie returns a converted clone.
 */
using System.Collections.Generic;
using System.Text;
using System.Resources;
using be.cyladex.resources.Resources;
using be.cyladex.nbtbase.constants;

using System.IO;

namespace be.cyladex.irtable.irtable.serialtype
{
    /// <summary>
    /// Base for AV device types (amplifier, source, other). Subclasses supply the device type and
    /// count fields for the setup line.
    /// </summary>
    public abstract class SerialTypeAV : SerialType
    {
        /// <summary>
        /// Subclasses decide which of the three counts they keep; the amplifier, for example,
        /// ignores otherCount and rebuilds its zone and source lists.
        /// </summary>
        public abstract void SetCounts(byte ampCount, byte sourceCount, byte otherCount);

        public override SerialFunctionType SerialFunctionType
        {
            get
            {
                return SerialFunctionType.AV;
            }
        }

        /// <summary>
        /// The default of 0 polling codes applies unless a subclass overrides it; the amplifier
        /// returns its zone count.
        /// </summary>
        public virtual int GetCodeCountForPollingCode()
        {
            return 0;
        }

        public SerialTypeAV(string name, CarrierType type) : base(name, type) { }

        /// <summary>
        /// Builds the subclass that matches devtype "AMP", "SRC" or "OTH". Any other value returns
        /// null. Each subclass takes only the counts it uses.
        /// </summary>
        public static SerialTypeAV CreateSerialTypeAV(string name, string protocolAsString, byte serial, byte baud, byte links, byte alloff, byte resend, byte zncount, byte srccount, byte othercount, byte sourcecontrol, byte querry, byte recmess, bool cyladex, string devtype, byte recstart, byte recstop)
        {
            // The match is exact and case-sensitive, so "amp" or " AMP" also return null, and
            // callers must handle that.
            switch (devtype)
            {
                case ("AMP"):
                    // Only the amplifier receives links, alloff, zone count and source control;
                    // othercount is dropped on this path.
                    return new SerialTypeAmplifier(name, protocolAsString, serial, baud, links, alloff, resend, zncount, srccount, sourcecontrol, querry, recmess, cyladex, recstart, recstop);
                case ("SRC"):
                    // A source keeps only its source count; zone, link, all-off and other counts
                    // are not passed on.
                    return new SerialTypeSource(name, protocolAsString, serial,  baud, resend, srccount, querry, recmess, cyladex, recstart, recstop);
                case ("OTH"):
                    return new SerialTypeOther(name, protocolAsString, serial, baud, resend, othercount, querry, recmess, cyladex, recstart, recstop);
            }
            return null;
        }

        /// <summary>
        /// This overload has no "OTH" case, so "OTH" also returns null here.
        /// </summary>
        public static SerialTypeAV CreateSerialTypeAV(string name, string protocolAsString, string devtype, string portNr, byte driver, byte option, byte zonecnt, byte srccnt, byte srcCntrl, byte querycnt,byte rcvcodecnt, bool cyladex, byte[] strRecstart, byte[] strRecstop)
        {
            // This overload is for port-based setups: the port number is a string, and the receive
            // start and stop values arrive as byte arrays instead of single bytes.
            switch (devtype)
            {
                case ("AMP"):
                    return new SerialTypeAmplifier(name, protocolAsString, portNr, driver, option, zonecnt, srccnt, srcCntrl, querycnt, rcvcodecnt, cyladex, strRecstart, strRecstop);
                case ("SRC"):
                    return new SerialTypeSource(name, protocolAsString, portNr, driver, option, srccnt,  querycnt,rcvcodecnt, cyladex, strRecstart, strRecstop);
            }
            return null;
        }

       

        public SerialTypeAV(string name, string protocolAsString, byte serial, byte baud, byte resend,  byte querry, byte recmess, bool cyladex, byte recstart, byte recstop)
            : base(name, protocolAsString, serial, baud, resend, querry, recmess, cyladex, recstart, recstop) { }

        public SerialTypeAV(string modelname, string protocolasstring, string portNr, byte driver, byte option, byte querycnt, byte rcvcodecnt, bool cyladex, byte[] strRecstart, byte[] strRecstop)
            : base(modelname, protocolasstring, portNr, driver, option, querycnt, rcvcodecnt, cyladex, strRecstart, strRecstop) { }

        /// <summary>
        /// The base has no source codes, so any action gives null unless a subclass overrides this.
        /// </summary>
        public virtual SerialCode GetSourceCodeForAction(Actions prosoftaction, int sourceNr, bool zeroBased)
        {
            return null;
        }

        /// <summary>
        /// Each source, numbered from 1, gets PLAY, STOP, PRESET + and -, PRESET 0 to 9, and EXTRA
        /// 1 to 10. That is 24 descriptions per source.
        /// </summary>
        protected List<CodeCollection> GetSourceCodeCollectionList(int sourceCount)
        {
            // A new ResourceManager is created on each call. It reads the "IRSoftRes" resources
            // from the namespace and assembly of ProsoftNames, and "Source_nr" is used as a format
            // string taking the source number.
            ResourceManager resourceManager = new ResourceManager(typeof(ProsoftNames).Namespace + ".IRSoftRes", typeof(ProsoftNames).Assembly);
            List<CodeCollection> ChannelList = new List<CodeCollection>();
            // Sources are numbered from 1. A count of 0 gives an empty list; a count of 3 gives 3
            // collections and 72 descriptions in total.
            for (int i = 1; i <= sourceCount; i++)
            {
                CodeCollection col = new CodeCollection(string.Format(resourceManager.GetString("Source_nr"), i), i);
                col.AddCodeDescription("PLAY", "SRC");
                col.AddCodeDescription("STOP", "SRC");
                col.AddCodeDescription("PRESET +", "SRC");
                col.AddCodeDescription("PRESET -", "SRC");
                // Yields PRESET 0 through PRESET 9, ten entries, matching ZONE_SOURCE_0 to
                // ZONE_SOURCE_9 in GetCodeForSourceAction.
                for (int j = 0; j < 10; j++) col.AddCodeDescription("PRESET " + j, "SRC");
                for (int j = 1; j <= 10; j++) col.AddCodeDescription("EXTRA " + j, "SRC");
                ChannelList.Add(col);
            }
            return ChannelList;
        }


        /// <summary>
        /// Maps source actions to code names. ZONE_SOURCE_n here means PRESET n, not input
        /// selection as in the amplifier. Unmapped actions return null.
        /// </summary>
        protected SerialCode GetCodeForSourceAction(Actions prosoftaction, int zonenr, bool zeroBased)
        {
            // Each name must match a description added in GetSourceCodeCollectionList letter for
            // letter, or GetSerialCode finds nothing. Here zonenr carries the source number, and
            // zeroBased is passed on unchanged.
            switch (prosoftaction)
            {
                case (Actions.ZONE_SOURCE_PLAY):
                    return GetSerialCode("PLAY", zonenr, zeroBased);
          
                case (Actions.ZONE_SOURCE_STOP):
                    return GetSerialCode("STOP", zonenr, zeroBased);
          
                case (Actions.ZONE_SOURCE_PP):
                    return GetSerialCode("PRESET +", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_PM):
                    return GetSerialCode("PRESET -", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_0):
                    return GetSerialCode("PRESET 0", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_1):
                    return GetSerialCode("PRESET 1", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_2):
                    return GetSerialCode("PRESET 2", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_3):
                    return GetSerialCode("PRESET 3", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_4):
                    return GetSerialCode("PRESET 4", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_5):
                    return GetSerialCode("PRESET 5", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_6):
                    return GetSerialCode("PRESET 6", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_7):
                    return GetSerialCode("PRESET 7", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_8):
                    return GetSerialCode("PRESET 8", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_9):
                    return GetSerialCode("PRESET 9", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_FUNCTION_1):
                    return GetSerialCode("EXTRA 1", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_FUNCTION_2):
                    return GetSerialCode("EXTRA 2", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_FUNCTION_3):
                    return GetSerialCode("EXTRA 3", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_FUNCTION_4):
                    return GetSerialCode("EXTRA 4", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_FUNCTION_5):
                    return GetSerialCode("EXTRA 5", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_FUNCTION_6):
                    return GetSerialCode("EXTRA 6", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_FUNCTION_7):
                    return GetSerialCode("EXTRA 7", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_FUNCTION_8):
                    return GetSerialCode("EXTRA 8", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_FUNCTION_9):
                    return GetSerialCode("EXTRA 9", zonenr, zeroBased);

                case (Actions.ZONE_SOURCE_FUNCTION_10):
                    return GetSerialCode("EXTRA 10", zonenr, zeroBased);

            }
            return null;
        }

        protected abstract string GetDeviceType();
        protected abstract string GetSetupStringCounts();

        /// <summary>
        /// Example for a carrier other than IP or IR, using the base communication block:
        /// "SETUP;brand;type;protocol;AMP;;;;;;12;4;baud;0;0;resend;0;" followed by the counts,
        /// query count, receive-code count, start byte and stop byte.
        /// </summary>
        public override void WriteSetup(StreamWriter w, string brandName, string typeName)
        {
            // Fields are separated by semicolons, with fixed empty fields and a constant 12 before
            // the communication block. The communication and count parts add their own internal
            // separators, so field positions depend on those strings.
            w.WriteLine("SETUP;" + brandName + ";" + typeName + ";" + mProtocolAsString + ";" + GetDeviceType() + ";;;;;;12;" + GetSetupStringCommunication() + ";" + GetSetupStringCounts() + ";" + (byte)GetQueryCount() + ";" + (byte)GetSerialRcvCodesCount() + ";" +  mRecByteStart + ";" + mRecByteStop);
        }

        /// <summary>
        /// Only IP and IR have their own case. Every other carrier, including IR_455_TDS14042 and
        /// the RS232 kinds, falls through to the block with the leading 4 unless a subclass
        /// overrides this method.
        /// </summary>
        protected virtual string GetSetupStringCommunication()
        {
            switch (CarrierType)
            {
                case CarrierType.IP:
                    // IP writes port, driver and option where serial carriers write baud rate and
                    // link fields. The leading 0, 5 or 4 marks IP, IR or serial.
                    return 0 + ";" + IPPortNr + ";" + ((byte)mDriver) + ";" + mOption + ";" + 0 + ";" + 0;
                // The IR block keeps the serial layout, baud rate and resend cycles, with the two
                // link fields written as 0.
                case CarrierType.IR:
                    return 5 + ";" + mBaudRate + ";" + 0 + ";" + 0 + ";" + mResendCycles + ";" + 0;                    
            }
            return 4 + ";" + mBaudRate + ";" + 0 + ";" + 0 + ";" + mResendCycles + ";" + 0 ;
        }

        /// <summary>
        /// Thin wrapper that fixes the device tag to "SRC", so source parts are looked up by source
        /// number.
        /// </summary>
        public SerialCodePart GetSerialCodePartSRC(string codeName, int srcNr, int partNr)
        {
            return GetSerialCodePart(codeName, srcNr, partNr, "SRC");
        }

        /// <summary>
        /// Same lookup with the "AMP" tag, numbered by zone.
        /// </summary>
        public SerialCodePart GetSerialCodePartAMP(string codeName, int zoneNr, int partNr)
        {
            return GetSerialCodePart(codeName, zoneNr, partNr, "AMP");
        }

        /// <summary>
        /// Only IR_TDS14042 outputs are converted. Any other output returns a plain clone with
        /// codes unchanged.
        /// </summary>
        public SerialTypeAV ConvertToIrCookie()
        {
            // Clone is virtual, so the copy keeps the runtime subclass and the cast back to
            // SerialTypeAV holds.
            SerialTypeAV cookie = (SerialTypeAV)this.Clone();
            if (cookie.SerialOutputType != SerialOutputType.IR_TDS14042) return cookie;
            else
            {
                // The clone's codes are replaced with converted copies of this object's codes.
                // Device number is 38, or 255 for the 455 carrier.
                cookie.CarrierType = CarrierType.IR;
                // The clone's codes are removed first, so the converted copies added below do not
                // sit beside the unconverted ones.
                cookie.ClearCodes();
                byte devNr = 38;
                // The carrier is read from this object, not the clone, because the clone was
                // already switched to IR. Reading it from the clone would always give 38.
                if (CarrierType == CarrierType.IR_455_TDS14042) devNr = 255;
                // Each original code produces one converted code, and this object's own code list
                // is left unchanged.
                foreach (SerialCode code in this.mSerialCodes) cookie.mSerialCodes.Add(code.ConvertToIrCookie(devNr));
                return cookie;
            }
        }

        public virtual ByteCode GetRS232SetupCode()
        {
            // Bytes 2, 3, 6 and 7 stay at their initial value here; subclasses such as the
            // amplifier fill them.
            ByteCode code = new ByteCode();
            // Byte 0 is 4, the same marker the setup line writes for serial carriers.
            code.Code[0] = 4;
            code.Code[1] = mBaudRate;
            code.Code[4] = mResendCycles;
            code.Code[5] = 0;

            // Both counts are cast to byte, so they must fit in 0 to 255 to be stored as is.
            code.Code[8] = (byte)GetQueryCount();
            code.Code[9] = (byte)GetSerialRcvCodesCount();

            // Bytes 10 and 11 hold the receive start and stop bytes, the same values that end the
            // setup line.
            code.Code[10] = mRecByteStart;
            code.Code[11] = mRecByteStop;
            return code;
        }
    }
}
