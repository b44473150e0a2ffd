/*
 * Turns numeric command codes into serial code parts for an RS232 output. Each getter looks up a
 * device's brand in SerialLibrary.mSerialBrands and then the device's type in that brand's mTypes,
 * returning null if either key is missing. A switch then maps the number to a command name and
 * asks the type for the matching part. Amplifier and source lookups cast the type to SerialTypeAV
 * and also pass a zone or source index on the device. Other codes use the plain GetSerialCodePart
 * with only the sequence number. Any code outside a switch's cases yields null, so callers must
 * handle null in every path.
 */
using be.cyladex.irtable.irtable.serialtype;

namespace be.cyladex.irtable.irtable
{
    public class RS232 : SerialOutput
    {
        /// <summary>
        /// Only mIndex is set here, to 0; the device list is used as it already stands.
        /// </summary>
        public RS232()
        {
            mIndex = 0;
        }

        #region implemented abstract members of SerialOutput

        /// <summary>
        /// Fixed for this class, so the output kind can be read without checking its runtime type.
        /// </summary>
        public override SerialOutputType SerialOutputType
        {
            get { return SerialOutputType.RS232; }
        }

        /// <summary>
        /// The device is always mDevices[0]; zoneIndexTovOutput takes no part in the lookup. Only
        /// zoneIndexTovDevice and volgnr reach the type.
        /// </summary>
        public override SerialCodePart GetAmpCode(int zoneIndexTovOutput, int zoneIndexTovDevice, int code, int volgnr)
        {
            // A device whose brand is not in the library gives null rather than an exception, as
            // does an unknown type two lines below.
            if (!SerialLibrary.mSerialBrands.ContainsKey(mDevices[0].mBrand)) return null;
            var brand = SerialLibrary.mSerialBrands[mDevices[0].mBrand];
            if (!brand.mTypes.ContainsKey(mDevices[0].mType)) return null;
            // The cast throws InvalidCastException when the stored type is not a SerialTypeAV,
            // since GetSerialCodePartAMP is only reached through that class.
            var type = (SerialTypeAV)brand.mTypes[mDevices[0].mType];
            switch (code)
            {
                case 2: return type.GetSerialCodePartAMP("SYSTEM OFF",zoneIndexTovDevice,volgnr);
                case 1: return type.GetSerialCodePartAMP("SYSTEM ON", zoneIndexTovDevice, volgnr);
                // Source selection runs from code 6 to 13, so source n is code n + 5; for example,
                // code 9 gives "SELECT SRC4".
                case 6: return type.GetSerialCodePartAMP("SELECT SRC1", zoneIndexTovDevice, volgnr);
                case 7: return type.GetSerialCodePartAMP("SELECT SRC2", zoneIndexTovDevice, volgnr);
                case 8: return type.GetSerialCodePartAMP("SELECT SRC3", zoneIndexTovDevice, volgnr);
                case 9: return type.GetSerialCodePartAMP("SELECT SRC4", zoneIndexTovDevice, volgnr);
                case 10: return type.GetSerialCodePartAMP("SELECT SRC5", zoneIndexTovDevice, volgnr);
                case 11: return type.GetSerialCodePartAMP("SELECT SRC6", zoneIndexTovDevice, volgnr);
                case 12: return type.GetSerialCodePartAMP("SELECT SRC7", zoneIndexTovDevice, volgnr);
                case 13: return type.GetSerialCodePartAMP("SELECT SRC8", zoneIndexTovDevice, volgnr);
                // Volume comes in start, step and stop forms: down is 17, 4 and 18, and up is 15,
                // 3 and 16.
                case 17: return type.GetSerialCodePartAMP("VOLUME DOWN START", zoneIndexTovDevice, volgnr);
                case 4: return type.GetSerialCodePartAMP("VOLUME DOWN", zoneIndexTovDevice, volgnr);
                case 18: return type.GetSerialCodePartAMP("VOLUME DOWN STOP", zoneIndexTovDevice, volgnr);
                case 5: return type.GetSerialCodePartAMP("MUTE", zoneIndexTovDevice, volgnr);
                case 15: return type.GetSerialCodePartAMP("VOLUME UP START", zoneIndexTovDevice, volgnr);
                case 3: return type.GetSerialCodePartAMP("VOLUME UP", zoneIndexTovDevice, volgnr);
                case 16: return type.GetSerialCodePartAMP("VOLUME UP STOP", zoneIndexTovDevice, volgnr);
                case 14: return type.GetSerialCodePartAMP("ALL ZONES OFF", zoneIndexTovDevice, volgnr);
                // QUERY1 to QUERY5 are codes 19 to 23. Codes 24 and 25 have no case and fall
                // through to default.
                case 19: return type.GetSerialCodePartAMP("QUERY1", zoneIndexTovDevice, volgnr);
                case 20: return type.GetSerialCodePartAMP("QUERY2", zoneIndexTovDevice, volgnr);
                case 21: return type.GetSerialCodePartAMP("QUERY3", zoneIndexTovDevice, volgnr);
                case 22: return type.GetSerialCodePartAMP("QUERY4", zoneIndexTovDevice, volgnr);
                case 23: return type.GetSerialCodePartAMP("QUERY5", zoneIndexTovDevice, volgnr);
                // PLAY is 26 and STOP is 27. Preset + and - are 28 and 29, and preset digits 0 to
                // 9 are codes 30 to 39, so digit = code − 30 (code 33 gives "PRESET 3").
                case 26: return type.GetSerialCodePartAMP("PLAY", zoneIndexTovDevice, volgnr);
                case 27: return type.GetSerialCodePartAMP("STOP", zoneIndexTovDevice, volgnr);
                case 28: return type.GetSerialCodePartAMP("PRESET +", zoneIndexTovDevice, volgnr);
                case 29: return type.GetSerialCodePartAMP("PRESET -", zoneIndexTovDevice, volgnr);
                case 30: return type.GetSerialCodePartAMP("PRESET 0", zoneIndexTovDevice, volgnr);
                case 31: return type.GetSerialCodePartAMP("PRESET 1", zoneIndexTovDevice, volgnr);
                case 32: return type.GetSerialCodePartAMP("PRESET 2", zoneIndexTovDevice, volgnr);
                case 33: return type.GetSerialCodePartAMP("PRESET 3", zoneIndexTovDevice, volgnr);
                case 34: return type.GetSerialCodePartAMP("PRESET 4", zoneIndexTovDevice, volgnr);
                case 35: return type.GetSerialCodePartAMP("PRESET 5", zoneIndexTovDevice, volgnr);
                case 36: return type.GetSerialCodePartAMP("PRESET 6", zoneIndexTovDevice, volgnr);
                case 37: return type.GetSerialCodePartAMP("PRESET 7", zoneIndexTovDevice, volgnr);
                case 38: return type.GetSerialCodePartAMP("PRESET 8", zoneIndexTovDevice, volgnr);
                case 39: return type.GetSerialCodePartAMP("PRESET 9", zoneIndexTovDevice, volgnr);
                default: return null;
            }
        }

        /// <summary>
        /// IndexTovOutput chooses the device in mDevices. There is no cast here, so any SerialType
        /// works, and no zone index is passed.
        /// </summary>
        public override SerialCodePart GetOtherCode(int IndexTovOutput, int code, int volgnr)
        {
            if (!SerialLibrary.mSerialBrands.ContainsKey(mDevices[IndexTovOutput].mBrand)) return null;
            var brand = SerialLibrary.mSerialBrands[mDevices[IndexTovOutput].mBrand];
            if (!brand.mTypes.ContainsKey(mDevices[IndexTovOutput].mType)) return null;
            var type = brand.mTypes[mDevices[IndexTovOutput].mType];
            switch (code)
            {
                // Code n maps to the name "CODE n" for n from 1 to 40; for example, code 12 gives
                // "CODE 12". Zero, negative values and values above 40 hit default and give null.
                case 1: return type.GetSerialCodePart("CODE 1",volgnr);
                case 2: return type.GetSerialCodePart("CODE 2", volgnr);
                case 3: return type.GetSerialCodePart("CODE 3", volgnr);
                case 4: return type.GetSerialCodePart("CODE 4", volgnr);
                case 5: return type.GetSerialCodePart("CODE 5", volgnr);
                case 6: return type.GetSerialCodePart("CODE 6", volgnr);
                case 7: return type.GetSerialCodePart("CODE 7", volgnr);
                case 8: return type.GetSerialCodePart("CODE 8", volgnr);
                case 9: return type.GetSerialCodePart("CODE 9", volgnr);
                case 10: return type.GetSerialCodePart("CODE 10", volgnr);
                case 11: return type.GetSerialCodePart("CODE 11", volgnr);
                case 12: return type.GetSerialCodePart("CODE 12", volgnr);
                case 13: return type.GetSerialCodePart("CODE 13", volgnr);
                case 14: return type.GetSerialCodePart("CODE 14", volgnr);
                case 15: return type.GetSerialCodePart("CODE 15", volgnr);
                case 16: return type.GetSerialCodePart("CODE 16", volgnr);
                case 17: return type.GetSerialCodePart("CODE 17", volgnr);
                case 18: return type.GetSerialCodePart("CODE 18", volgnr);
                case 19: return type.GetSerialCodePart("CODE 19", volgnr);
                case 20: return type.GetSerialCodePart("CODE 20", volgnr);
                case 21: return type.GetSerialCodePart("CODE 21", volgnr);
                case 22: return type.GetSerialCodePart("CODE 22", volgnr);
                case 23: return type.GetSerialCodePart("CODE 23", volgnr);
                case 24: return type.GetSerialCodePart("CODE 24", volgnr);
                case 25: return type.GetSerialCodePart("CODE 25", volgnr);
                case 26: return type.GetSerialCodePart("CODE 26", volgnr);
                case 27: return type.GetSerialCodePart("CODE 27", volgnr);
                case 28: return type.GetSerialCodePart("CODE 28", volgnr);
                case 29: return type.GetSerialCodePart("CODE 29", volgnr);
                case 30: return type.GetSerialCodePart("CODE 30", volgnr);
                case 31: return type.GetSerialCodePart("CODE 31", volgnr);
                case 32: return type.GetSerialCodePart("CODE 32", volgnr);
                case 33: return type.GetSerialCodePart("CODE 33", volgnr);
                case 34: return type.GetSerialCodePart("CODE 34", volgnr);
                case 35: return type.GetSerialCodePart("CODE 35", volgnr);
                case 36: return type.GetSerialCodePart("CODE 36", volgnr);
                case 37: return type.GetSerialCodePart("CODE 37", volgnr);
                case 38: return type.GetSerialCodePart("CODE 38", volgnr);
                case 39: return type.GetSerialCodePart("CODE 39", volgnr);
                case 40: return type.GetSerialCodePart("CODE 40", volgnr);
                default: return null;
            }
        }

        /// <summary>
        /// sourceIndexTovOutput picks the device in mDevices, and sourceIndexTovDevice is handed to
        /// the type to pick the source on that device.
        /// </summary>
        public override SerialCodePart GetSrcCode(int sourceIndexTovOutput, int sourceIndexTovDevice, int code, int volgnr)
           
        {
            if (!SerialLibrary.mSerialBrands.ContainsKey(mDevices[sourceIndexTovOutput].mBrand)) return null;
            var brand = SerialLibrary.mSerialBrands[mDevices[sourceIndexTovOutput].mBrand];
            if (!brand.mTypes.ContainsKey(mDevices[sourceIndexTovOutput].mType)) return null;
            // The same SerialTypeAV cast as in GetAmpCode, so a type of another class throws here
            // too.
            var type = (SerialTypeAV)brand.mTypes[mDevices[sourceIndexTovOutput].mType];
            switch (code)
            {
                // Preset numbering here differs from GetAmpCode. + and - are 3 and 4, and digits 0
                // to 9 are codes 5 to 14, so digit = code − 5 (code 8 gives "PRESET 3").
                case 3: return type.GetSerialCodePartSRC("PRESET +", sourceIndexTovDevice,volgnr);
                case 4: return type.GetSerialCodePartSRC("PRESET -", sourceIndexTovDevice, volgnr);
                case 5: return type.GetSerialCodePartSRC("PRESET 0", sourceIndexTovDevice, volgnr);
                case 6: return type.GetSerialCodePartSRC("PRESET 1", sourceIndexTovDevice, volgnr);
                case 7: return type.GetSerialCodePartSRC("PRESET 2", sourceIndexTovDevice, volgnr);
                case 8: return type.GetSerialCodePartSRC("PRESET 3", sourceIndexTovDevice, volgnr);
                case 9: return type.GetSerialCodePartSRC("PRESET 4", sourceIndexTovDevice, volgnr);
                case 10: return type.GetSerialCodePartSRC("PRESET 5", sourceIndexTovDevice, volgnr);
                case 11: return type.GetSerialCodePartSRC("PRESET 6", sourceIndexTovDevice, volgnr);
                case 12: return type.GetSerialCodePartSRC("PRESET 7", sourceIndexTovDevice, volgnr);
                case 13: return type.GetSerialCodePartSRC("PRESET 8", sourceIndexTovDevice, volgnr);
                case 14: return type.GetSerialCodePartSRC("PRESET 9", sourceIndexTovDevice, volgnr);
                // PLAY and STOP are codes 1 and 2 here, not 26 and 27 as in GetAmpCode.
                case 1: return type.GetSerialCodePartSRC("PLAY", sourceIndexTovDevice, volgnr);
                case 2: return type.GetSerialCodePartSRC("STOP", sourceIndexTovDevice, volgnr);
                // EXTRA n is code n + 14 for codes 15 to 24; for example, code 19 gives "EXTRA 5".
                case 15: return type.GetSerialCodePartSRC("EXTRA 1", sourceIndexTovDevice, volgnr);
                case 16: return type.GetSerialCodePartSRC("EXTRA 2", sourceIndexTovDevice, volgnr);
                case 17: return type.GetSerialCodePartSRC("EXTRA 3", sourceIndexTovDevice, volgnr);
                case 18: return type.GetSerialCodePartSRC("EXTRA 4", sourceIndexTovDevice, volgnr);
                case 19: return type.GetSerialCodePartSRC("EXTRA 5", sourceIndexTovDevice, volgnr);
                case 20: return type.GetSerialCodePartSRC("EXTRA 6", sourceIndexTovDevice, volgnr);
                case 21: return type.GetSerialCodePartSRC("EXTRA 7", sourceIndexTovDevice, volgnr);
                case 22: return type.GetSerialCodePartSRC("EXTRA 8", sourceIndexTovDevice, volgnr);
                case 23: return type.GetSerialCodePartSRC("EXTRA 9", sourceIndexTovDevice, volgnr);
                case 24: return type.GetSerialCodePartSRC("EXTRA 10", sourceIndexTovDevice, volgnr);
                // Source devices have a single query, at code 25; any higher code returns null.
                case 25: return type.GetSerialCodePartSRC("QUERY1", sourceIndexTovDevice, volgnr);
                default: return null;
            }
        }

        #endregion
    }
}
