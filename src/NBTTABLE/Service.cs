/*
 * Holds an alarm function set and the mNoactiondla integer, and converts them to a TTService.
 */
using System;

using System.Runtime.Serialization.Formatters.Binary;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;

namespace NBTTABLE
{
    [Serializable]
    public class Service
    {
        private FncSet mAlarm;
        private Int32 mNoactiondla;

        public Service(FncSet a, Int32 n)
        {
            this.mAlarm = a;
            this.mNoactiondla = n;
        }

        public FncSet GetAlarm()
        {
            return mAlarm;
        }

        public Int32 GetNoActionDla()
        {
            return mNoactiondla;
        }

        public void SetAlarm(FncSet fs)
        {
            mAlarm = fs;
        }

        public void SetNoActionDla(Int32 noact)
        {
            mNoactiondla = noact;
        }

        internal TTService ConvertToTTService(DoipTable tabel)
        {
            // The alarm set goes through GConvertor.ConvertFncSet with the given table; the
            // integer is passed unchanged.
            return new TTService(GConvertor.ConvertFncSet(mAlarm, tabel),this.mNoactiondla);
        }
    }
}
