/*
 * Maps numeric command codes to serial code parts for an IP output, using the same brand and type
 * lookup as Flasher. The lookup finds the device's brand in SerialLibrary.mSerialBrands, then its
 * type in that brand's mTypes, then a named command. Amplifier codes always read the first device,
 * while source and other codes pick the device by index. The output type is fixed to IP rather
 * than supplied. Unknown brands, unknown types and unmapped codes return null.
 */
using be.cyladex.irtable.irtable.serialtype;

namespace be.cyladex.irtable.irtable
{
    public class IPOutput : SerialOutput
    {
        /// <summary>
        /// Only the index is stored in the inherited mIndex. No output type is taken, because the
        /// SerialOutputType property returns IP.
        /// </summary>
        public IPOutput(int index)
        {
            this.mIndex = index;
        }

        #region ampcodes stuff

        /// <summary>
        /// The device here is always mDevices[0]; zoneIndexTovDevice and volgnr are what reach the
        /// type. Example: code 1 with zoneIndexTovDevice 4 asks the type of mDevices[0] for "SYSTEM
        /// ON" in zone 4.
        /// </summary>
        public override SerialCodePart GetAmpCode(int zoneIndexTovOutput, int zoneIndexTovDevice, int code, int volgnr)
        {
            // The brand must be known to the library, or null is returned before the indexer below
            // is reached.
            if (!SerialLibrary.mSerialBrands.ContainsKey(mDevices[0].mBrand))
                return null;

            SerialBrand sbrand = SerialLibrary.mSerialBrands[mDevices[0].mBrand];

            // Same guard for the type within that brand.
            if (!sbrand.mTypes.ContainsKey(mDevices[0].mType))
                return null;

            // The cast needs the registered type to be a SerialTypeAV. Any other type makes it
            // throw InvalidCastException, which is not caught here.
            SerialTypeAV stype = (SerialTypeAV)sbrand.mTypes[mDevices[0].mType];

            // The mapping matches Flasher's for codes 1 to 23 and 26 to 39. There is no case for
            // 200, so it returns null here instead of mapping to "STRING"; codes 24 and 25 also
            // fall to the default.
            switch (code)
            {
                case 2: return (stype.GetSerialCodePartAMP("SYSTEM OFF", zoneIndexTovDevice, volgnr));
                case 1: return (stype.GetSerialCodePartAMP("SYSTEM ON", zoneIndexTovDevice, volgnr));
                case 6: return (stype.GetSerialCodePartAMP("SELECT SRC1", zoneIndexTovDevice, volgnr));
                case 7: return (stype.GetSerialCodePartAMP("SELECT SRC2", zoneIndexTovDevice, volgnr));
                case 8: return (stype.GetSerialCodePartAMP("SELECT SRC3", zoneIndexTovDevice, volgnr));
                case 9: return (stype.GetSerialCodePartAMP("SELECT SRC4", zoneIndexTovDevice, volgnr));
                case 10: return (stype.GetSerialCodePartAMP("SELECT SRC5", zoneIndexTovDevice, volgnr));
                case 11: return (stype.GetSerialCodePartAMP("SELECT SRC6", zoneIndexTovDevice, volgnr));
                case 12: return (stype.GetSerialCodePartAMP("SELECT SRC7", zoneIndexTovDevice, volgnr));
                case 13: return (stype.GetSerialCodePartAMP("SELECT SRC8", zoneIndexTovDevice, volgnr));
                // Single-step volume (3 up, 4 down) and the start/stop pairs (15 and 16 up, 17 and
                // 18 down) are separate command names on the device type.
                case 17: return (stype.GetSerialCodePartAMP("VOLUME DOWN START", zoneIndexTovDevice, volgnr));
                case 4: return (stype.GetSerialCodePartAMP("VOLUME DOWN", zoneIndexTovDevice, volgnr));
                case 18: return (stype.GetSerialCodePartAMP("VOLUME DOWN STOP", zoneIndexTovDevice, volgnr));
                case 5: return (stype.GetSerialCodePartAMP("MUTE", zoneIndexTovDevice, volgnr));
                case 15: return (stype.GetSerialCodePartAMP("VOLUME UP START", zoneIndexTovDevice, volgnr));
                case 3: return (stype.GetSerialCodePartAMP("VOLUME UP", zoneIndexTovDevice, volgnr));
                case 16: return (stype.GetSerialCodePartAMP("VOLUME UP STOP", zoneIndexTovDevice, volgnr));
                case 14: return (stype.GetSerialCodePartAMP("ALL ZONES OFF", zoneIndexTovDevice, volgnr));
                case 19: return (stype.GetSerialCodePartAMP("QUERY1", zoneIndexTovDevice, volgnr));
                case 20: return (stype.GetSerialCodePartAMP("QUERY2", zoneIndexTovDevice, volgnr));
                case 21: return (stype.GetSerialCodePartAMP("QUERY3", zoneIndexTovDevice, volgnr));
                case 22: return (stype.GetSerialCodePartAMP("QUERY4", zoneIndexTovDevice, volgnr));
                case 23: return (stype.GetSerialCodePartAMP("QUERY5", zoneIndexTovDevice, volgnr));
                // Transport and presets: 26 is play and 27 is stop, 28 and 29 are preset up and
                // down, and 30 to 39 are presets 0 to 9 (code minus 30).
                case 26: return (stype.GetSerialCodePartAMP("PLAY", zoneIndexTovDevice, volgnr));
                case 27: return (stype.GetSerialCodePartAMP("STOP", zoneIndexTovDevice, volgnr));
                case 28: return (stype.GetSerialCodePartAMP("PRESET +", zoneIndexTovDevice, volgnr));
                case 29: return (stype.GetSerialCodePartAMP("PRESET -", zoneIndexTovDevice, volgnr));
                case 30: return (stype.GetSerialCodePartAMP("PRESET 0", zoneIndexTovDevice, volgnr));
                case 31: return (stype.GetSerialCodePartAMP("PRESET 1", zoneIndexTovDevice, volgnr));
                case 32: return (stype.GetSerialCodePartAMP("PRESET 2", zoneIndexTovDevice, volgnr));
                case 33: return (stype.GetSerialCodePartAMP("PRESET 3", zoneIndexTovDevice, volgnr));
                case 34: return (stype.GetSerialCodePartAMP("PRESET 4", zoneIndexTovDevice, volgnr));
                case 35: return (stype.GetSerialCodePartAMP("PRESET 5", zoneIndexTovDevice, volgnr));
                case 36: return (stype.GetSerialCodePartAMP("PRESET 6", zoneIndexTovDevice, volgnr));
                case 37: return (stype.GetSerialCodePartAMP("PRESET 7", zoneIndexTovDevice, volgnr));
                case 38: return (stype.GetSerialCodePartAMP("PRESET 8", zoneIndexTovDevice, volgnr));
                case 39: return (stype.GetSerialCodePartAMP("PRESET 9", zoneIndexTovDevice, volgnr));
                default: break;
            }

            // Reached for codes 24, 25 and 200, and for any value not listed above.
            return null;

        }



        #endregion

        #region srccodes stuff

        /// <summary>
        /// Unlike GetAmpCode in this class, this method picks the device by sourceIndexTovOutput
        /// and passes sourceIndexTovDevice to the source lookup. Code 1 is play and 2 is stop, and
        /// 3 and 4 are preset up and down. Codes 5 to 14 are presets 0 to 9 (code minus 5), and 15
        /// to 24 are extras 1 to 10 (code minus 14). Example: code 20 gives "EXTRA 6".
        /// </summary>
        public override SerialCodePart GetSrcCode(int sourceIndexTovOutput, int sourceIndexTovDevice, int code, int volgnr)
        {
            // An unknown brand returns null before the indexer below is reached.
            if (!SerialLibrary.mSerialBrands.ContainsKey(this.mDevices[sourceIndexTovOutput].mBrand))
                return null;

            SerialBrand sbrand = SerialLibrary.mSerialBrands[this.mDevices[sourceIndexTovOutput].mBrand];

            if (!sbrand.mTypes.ContainsKey(this.mDevices[sourceIndexTovOutput].mType))
                return null;

            // Same SerialTypeAV cast as for amplifier codes, with the same InvalidCastException if
            // the type is something else.
            SerialTypeAV stype = (SerialTypeAV)sbrand.mTypes[this.mDevices[sourceIndexTovOutput].mType];

            switch (code)
            {
                case 3: return (stype.GetSerialCodePartSRC("PRESET +", sourceIndexTovDevice, volgnr));
                case 4: return (stype.GetSerialCodePartSRC("PRESET -", sourceIndexTovDevice, volgnr));
                case 5: return (stype.GetSerialCodePartSRC("PRESET 0", sourceIndexTovDevice, volgnr));
                case 6: return (stype.GetSerialCodePartSRC("PRESET 1", sourceIndexTovDevice, volgnr));
                case 7: return (stype.GetSerialCodePartSRC("PRESET 2", sourceIndexTovDevice, volgnr));
                case 8: return (stype.GetSerialCodePartSRC("PRESET 3", sourceIndexTovDevice, volgnr));
                case 9: return (stype.GetSerialCodePartSRC("PRESET 4", sourceIndexTovDevice, volgnr));
                case 10: return (stype.GetSerialCodePartSRC("PRESET 5", sourceIndexTovDevice, volgnr));
                case 11: return (stype.GetSerialCodePartSRC("PRESET 6", sourceIndexTovDevice, volgnr));
                case 12: return (stype.GetSerialCodePartSRC("PRESET 7", sourceIndexTovDevice, volgnr));
                case 13: return (stype.GetSerialCodePartSRC("PRESET 8", sourceIndexTovDevice, volgnr));
                case 14: return (stype.GetSerialCodePartSRC("PRESET 9", sourceIndexTovDevice, volgnr));
                case 1: return (stype.GetSerialCodePartSRC("PLAY", sourceIndexTovDevice, volgnr));
                case 2: return (stype.GetSerialCodePartSRC("STOP", sourceIndexTovDevice, volgnr));
                case 15: return (stype.GetSerialCodePartSRC("EXTRA 1", sourceIndexTovDevice, volgnr));
                case 16: return (stype.GetSerialCodePartSRC("EXTRA 2", sourceIndexTovDevice, volgnr));
                case 17: return (stype.GetSerialCodePartSRC("EXTRA 3", sourceIndexTovDevice, volgnr));
                case 18: return (stype.GetSerialCodePartSRC("EXTRA 4", sourceIndexTovDevice, volgnr));
                case 19: return (stype.GetSerialCodePartSRC("EXTRA 5", sourceIndexTovDevice, volgnr));
                case 20: return (stype.GetSerialCodePartSRC("EXTRA 6", sourceIndexTovDevice, volgnr));
                case 21: return (stype.GetSerialCodePartSRC("EXTRA 7", sourceIndexTovDevice, volgnr));
                case 22: return (stype.GetSerialCodePartSRC("EXTRA 8", sourceIndexTovDevice, volgnr));
                case 23: return (stype.GetSerialCodePartSRC("EXTRA 9", sourceIndexTovDevice, volgnr));
                case 24: return (stype.GetSerialCodePartSRC("EXTRA 10", sourceIndexTovDevice, volgnr));
                // Code 25 maps to a source query here; Flasher's source lookup has no case for it
                // and returns null.
                case 25: return (stype.GetSerialCodePartSRC("QUERY1", sourceIndexTovDevice, volgnr));

            }

            // This switch has no default, so codes outside 1 to 25 end here.
            return null;
        }

        #endregion

        #region othercodes stuff

        /// <summary>
        /// Same numbered lookup as in Flasher: code n from 1 to 40 becomes "CODE n" on the device
        /// chosen by IndexTovOutput. For example, code 40 gives "CODE 40".
        /// </summary>
        public override SerialCodePart GetOtherCode(int IndexTovOutput, int code, int volgnr)
        {
            if (!SerialLibrary.mSerialBrands.ContainsKey(this.mDevices[IndexTovOutput].mBrand))
                return null;

            SerialBrand sbrand = SerialLibrary.mSerialBrands[this.mDevices[IndexTovOutput].mBrand];

            if (!sbrand.mTypes.ContainsKey(this.mDevices[IndexTovOutput].mType))
                return null;

            // Unlike the amplifier and source lookups, no cast is needed, so any serial type
            // registered for the brand can serve these codes.
            var sType = sbrand.mTypes[this.mDevices[IndexTovOutput].mType];

            switch (code)
            {
                case 1: return (sType.GetSerialCodePart("CODE 1", volgnr));
                case 2: return (sType.GetSerialCodePart("CODE 2", volgnr));
                case 3: return (sType.GetSerialCodePart("CODE 3", volgnr));
                case 4: return (sType.GetSerialCodePart("CODE 4", volgnr));
                case 5: return (sType.GetSerialCodePart("CODE 5", volgnr));
                case 6: return (sType.GetSerialCodePart("CODE 6", volgnr));
                case 7: return (sType.GetSerialCodePart("CODE 7", volgnr));
                case 8: return (sType.GetSerialCodePart("CODE 8", volgnr));
                case 9: return (sType.GetSerialCodePart("CODE 9", volgnr));
                case 10: return (sType.GetSerialCodePart("CODE 10", volgnr));
                case 11: return (sType.GetSerialCodePart("CODE 11", volgnr));
                case 12: return (sType.GetSerialCodePart("CODE 12", volgnr));
                case 13: return (sType.GetSerialCodePart("CODE 13", volgnr));
                case 14: return (sType.GetSerialCodePart("CODE 14", volgnr));
                case 15: return (sType.GetSerialCodePart("CODE 15", volgnr));
                case 16: return (sType.GetSerialCodePart("CODE 16", volgnr));
                case 17: return (sType.GetSerialCodePart("CODE 17", volgnr));
                case 18: return (sType.GetSerialCodePart("CODE 18", volgnr));
                case 19: return (sType.GetSerialCodePart("CODE 19", volgnr));
                case 20: return (sType.GetSerialCodePart("CODE 20", volgnr));
                case 21: return (sType.GetSerialCodePart("CODE 21", volgnr));
                case 22: return (sType.GetSerialCodePart("CODE 22", volgnr));
                case 23: return (sType.GetSerialCodePart("CODE 23", volgnr));
                case 24: return (sType.GetSerialCodePart("CODE 24", volgnr));
                case 25: return (sType.GetSerialCodePart("CODE 25", volgnr));
                case 26: return (sType.GetSerialCodePart("CODE 26", volgnr));
                case 27: return (sType.GetSerialCodePart("CODE 27", volgnr));
                case 28: return (sType.GetSerialCodePart("CODE 28", volgnr));
                case 29: return (sType.GetSerialCodePart("CODE 29", volgnr));
                case 30: return (sType.GetSerialCodePart("CODE 30", volgnr));
                case 31: return (sType.GetSerialCodePart("CODE 31", volgnr));
                case 32: return (sType.GetSerialCodePart("CODE 32", volgnr));
                case 33: return (sType.GetSerialCodePart("CODE 33", volgnr));
                case 34: return (sType.GetSerialCodePart("CODE 34", volgnr));
                case 35: return (sType.GetSerialCodePart("CODE 35", volgnr));
                case 36: return (sType.GetSerialCodePart("CODE 36", volgnr));
                case 37: return (sType.GetSerialCodePart("CODE 37", volgnr));
                case 38: return (sType.GetSerialCodePart("CODE 38", volgnr));
                case 39: return (sType.GetSerialCodePart("CODE 39", volgnr));
                case 40: return (sType.GetSerialCodePart("CODE 40", volgnr));
                default: break;
            }

            // Reached for codes below 1 or above 40.
            return null;
        }


        #endregion

        /// <summary>
        /// Always returns SerialOutputType.IP, whatever index the output was built with.
        /// </summary>
        public override SerialOutputType SerialOutputType
        {
            get { return be.cyladex.irtable.irtable.SerialOutputType.IP; }
        }


    }
}
