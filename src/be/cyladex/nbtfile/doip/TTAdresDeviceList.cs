/*
 * Keeps devices in a list sorted by address, and can deep-copy itself. Clone passes every key and
 * every device through its own Clone and adds the copies to a new list, keeping the order.
 */
using System;
using System.Collections.Generic;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.nbtfile.doip
{
    public class TTAdresDeviceList<TKey, TValue> : SortedList<TTAdres, TValue> where TValue : TTDevice, ICloneable
    {
        public TTAdresDeviceList(int grootte) : base(grootte)
        {
        }

        public TTAdresDeviceList()
        {
        }

        public virtual TTAdresDeviceList<TTAdres, TValue> Clone()
        {
            var clone = new TTAdresDeviceList<TTAdres, TValue>();
            for (var i = 0; i < Count; i++)
            {
                // Add throws if two cloned keys compare as equal.
                clone.Add((TTAdres) Keys[i].Clone(), (TValue) ((TTDevice) Values[i]).Clone());
            }
            return clone;
        }
    }
}
