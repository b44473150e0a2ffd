/*
 * Holds three code strings given to the constructor: license code, PC code and activation code.
 */
namespace Cyladex.SmartLogic
{
    public class License
    {
        public string mLicCode;
        public string mActCode;
        public string mPcCode;

        public License(string lic, string pc, string act)
        {
            mLicCode = lic;
            mPcCode = pc;
            mActCode = act;
        }
    }
}
