/*
 * Pairs a display name with the fan speeds a ventilation unit supports; ToString returns the name,
 * and GetSupportedSpeeds gives the speeds as the enum's integer value.
 */
using be.cyladex.nbtbase.constants;

namespace Cyladex.SmartLogic
{
    public class Ventilation
    {
        private string mName;
        private FanSupportedSpeeds mFanspeed;
        public int mLevel;

        public Ventilation(string name, FanSupportedSpeeds fanspeed)
        {
            mName = name;
            mFanspeed = fanspeed;
        }

        public int GetSupportedSpeeds()
        {
            return (int)mFanspeed;
        }

        public override string ToString()
        {
            return mName;
        }
    }
}
