/*
 * Holds a name and three byte colour components, which stay zero until assigned.
 */
namespace Cyladex.SmartLogic
{    
    public class RGBFunctie
    {
        public byte mRood;
        public byte mGroen;
        public byte mBlauw;
        public string mName;

        public RGBFunctie(string name)
        {
            mName = name;
        }
    }
}
