/*
 * Turns numeric command codes into serial code parts for the devices attached to this output. Each
 * lookup takes a device from the inherited mDevices by index, finds its brand in the static
 * SerialLibrary.mSerialBrands, then finds its type in that brand's mTypes, and asks the type for a
 * named command. Amplifier and source codes need the type to be a SerialTypeAV and pass it a zone
 * or source index on the device. Other codes use the plain lookup by name. A missing brand, a
 * missing type or an unmapped code yields null.
 */
using be.cyladex.irtable.irtable.serialtype;

namespace be.cyladex.irtable.irtable
{
    public class Flasher : SerialOutput
    {
        /// <summary>
        /// Set by the constructor and returned unchanged by the SerialOutputType property; nothing
        /// in this class reassigns it.
        /// </summary>
        SerialOutputType mOutputType;

        /// <summary>
        /// Stores the index in the inherited mIndex. No devices are added here, so a Get call only
        /// works for indexes that mDevices already holds when it is called.
        /// </summary>
        public Flasher(int index, SerialOutputType type)
        {
            this.mIndex = index;
            this.mOutputType = type;
        }

        #region ampcodes stuff

        /// <summary>
        /// zoneIndexTovOutput picks the device on this output, and zoneIndexTovDevice is the zone
        /// number passed to the device type; volgnr is passed through untouched. Example:
        /// zoneIndexTovOutput 1, zoneIndexTovDevice 3 and code 8 use mDevices[1] and ask its type
        /// for "SELECT SRC3" in zone 3.
        /// </summary>
        public override SerialCodePart GetAmpCode(int zoneIndexTovOutput, int zoneIndexTovDevice, int code, int volgnr)
        {
            // The brand check comes first, so the indexer below is only reached for a brand the
            // library knows.
            if (!SerialLibrary.mSerialBrands.ContainsKey(this.mDevices[zoneIndexTovOutput].mBrand))
                return null;

            SerialBrand sbrand = SerialLibrary.mSerialBrands[this.mDevices[zoneIndexTovOutput].mBrand];

            // Same guard for the device type within the brand: a known brand without this type
            // also gives null.
            if (!sbrand.mTypes.ContainsKey(this.mDevices[zoneIndexTovOutput].mType))
                return null;

            // The cast needs the registered type to be a SerialTypeAV. Any other type makes it
            // throw InvalidCastException, which is not caught here.
            SerialTypeAV stype = (SerialTypeAV)sbrand.mTypes[this.mDevices[zoneIndexTovOutput].mType];

            // Cases are matched by value, not by order. Codes 1 and 2 are on and off, and 3 to 5
            // are volume up, volume down and mute. Codes 6 to 13 select sources 1 to 8 (code minus
            // 5), and 14 turns all zones off. Codes 15 to 18 start and stop volume changes, 19 to
            // 23 are queries, and 26 to 39 are transport and preset commands.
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
                // Volume has a single-step command (3 up, 4 down) and a separate start/stop pair
                // (15 and 16 up, 17 and 18 down); each maps to its own command name.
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
                // Code 200 lies outside the 1 to 39 range and maps to the "STRING" command.
                case 200: return (stype.GetSerialCodePartAMP("STRING", zoneIndexTovDevice, volgnr));
                // Codes 24 and 25 break out of the switch and reach the null return at the end,
                // the same result as any unlisted code.
                case 24: break;
                case 25: break;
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

            return null;

        }



        #endregion

        #region srccodes stuff

        /// <summary>
        /// Works like GetAmpCode, but for source devices: sourceIndexTovOutput picks the device,
        /// and sourceIndexTovDevice goes to the type's source lookup. Code 1 is play and 2 is stop,
        /// and 3 and 4 are preset up and down. Codes 5 to 14 are presets 0 to 9 (code minus 5), and
        /// 15 to 24 are extras 1 to 10 (code minus 14). Example: code 9 gives "PRESET 4".
        /// </summary>
        public override SerialCodePart GetSrcCode(int sourceIndexTovOutput, int sourceIndexTovDevice, int code, int volgnr)
        {
            if (!SerialLibrary.mSerialBrands.ContainsKey(mDevices[sourceIndexTovOutput].mBrand))
                return null;

            SerialBrand sbrand = SerialLibrary.mSerialBrands[mDevices[sourceIndexTovOutput].mBrand];

            if (!sbrand.mTypes.ContainsKey(mDevices[sourceIndexTovOutput].mType))
                return null;

            // Same SerialTypeAV cast as for amplifier codes; source commands are fetched with
            // GetSerialCodePartSRC instead of the AMP variant.
            SerialTypeAV stype = (SerialTypeAV)sbrand.mTypes[mDevices[sourceIndexTovOutput].mType];

            // This switch has no default, so any code outside 1 to 24 falls through to the null
            // return.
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
            }

            return null;
        }

        #endregion

        #region othercodes stuff

        /// <summary>
        /// Looks up generic numbered commands: code n from 1 to 40 becomes the name "CODE n", so
        /// code 12 asks the type for "CODE 12". No zone or source index is passed.
        /// </summary>
        public override SerialCodePart GetOtherCode(int IndexTovOutput, int code, int volgnr)
        {
            if (!SerialLibrary.mSerialBrands.ContainsKey(this.mDevices[IndexTovOutput].mBrand))
                return null;

            SerialBrand sbrand = SerialLibrary.mSerialBrands[this.mDevices[IndexTovOutput].mBrand];

            if (!sbrand.mTypes.ContainsKey(this.mDevices[IndexTovOutput].mType))
                return null;

            // There is no cast here. GetSerialCodePart is called on the type as stored, so this
            // path serves any serial type registered for the brand, not only SerialTypeAV.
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

            // Reached for code 0, for negative codes and for anything above 40.
            return null;
        }

        #endregion

        /// <summary>
        /// Returns the type given to the constructor, whereas IPOutput always returns IP.
        /// </summary>
        public override SerialOutputType SerialOutputType
        {
            get { return this.mOutputType; }
        }
    }
}
