/*
 * Holds a code's brand, type, name, frequency string, display name, mAantal and raw bytes exactly
 * as passed to its constructor, with no logic. The byte array reference is stored, not copied.
 */
namespace be.cyladex.irtable.old
{
    internal class OldIrCode
    {
        public int mAantal;
        public string mBrand;
        public string mType;
        public string mName;
        public string mFreq;
        public string mDispname;

        public byte[] mCode;

        public OldIrCode(int aantal, string brand, string type, string name, string freq, string dispname, byte[] code)
        {
            mAantal = aantal;
            mBrand = brand;
            mType = type;
            mName = name;
            mFreq = freq;
            mDispname = dispname;

            mCode = code;
        }
    }
}
