/*
 * Sorted list of devices keyed by int. Clone deep-copies each device through its own Clone and
 * keeps the keys. GetDeviceWithKey returns default, which is null for these reference types, for a
 * missing key instead of throwing.
 */
using be.cyladex.nbtbase.classes;
using System;

namespace be.cyladex.nbtfile.doip
{
    public class TTDeviceList<TKey, TValue> : TTSortedList<int, TValue> where TValue : TTDevice, ICloneable
    {
        public TTDeviceList()
        {
        }

        public virtual TTDeviceList<int, TValue> Clone()
        {
            TTDeviceList<int, TValue> tTDeviceList = new TTDeviceList<int, TValue>();
            for (int i = 0; i < base.Count; i++)
            {
                tTDeviceList.Add(base.Keys[i], (TValue)((TTDevice)base.Values[i]).Clone());
            }
            return tTDeviceList;
        }

        public TValue GetDeviceWithKey(int number)
        {
            if (ContainsKey(number))
            {
                return base[number];
            }
            return default(TValue);
        }
    }
}
