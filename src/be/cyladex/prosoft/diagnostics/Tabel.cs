/*
 * Holds the diagnostics lookup tables: devices keyed by TTAdres and bus interfaces keyed by
 * BusAdres, both kept in key order by SortedList. It also holds five bus flags. Lookups return
 * null for an unknown address instead of throwing.
 */
using System;
using System.Collections.Generic;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.prosoft.diagnostics
{
    class Tabel
    {
        SortedList<TTAdres, TTDiagDevice> mDevices;
        SortedList<be.cyladex.nbtfile.doip.BusAdres, be.cyladex.nbtfile.classes.TTInterface> mInterfaces;

        internal bool[] mBussen;

        internal Tabel()
        {
            mDevices = new SortedList<TTAdres, TTDiagDevice>();
            mInterfaces = new SortedList<be.cyladex.nbtfile.doip.BusAdres, be.cyladex.nbtfile.classes.TTInterface>();
            mBussen = new bool[5];
            for (int i = 0; i < 5; i++) mBussen[i] = false;
            // Only the last bus flag starts set; Clear resets all five to false.
            mBussen[4] = true;
        }

        internal void AddDevice(TTDiagDevice dev)
        {
            try
            {
                // A duplicate address makes SortedList.Add throw. The exception is swallowed, so
                // the first device registered for an address is kept.
                mDevices.Add(dev.Address, dev);
            }
            catch (Exception eJ)
            { 
            }
        }

        internal TTDiagDevice GetDevice(byte cen, byte fnc, short ld)
        {
            TTAdres adr = new TTAdres(cen, fnc, ld);
            if (!mDevices.ContainsKey(adr)) return null;
            else return mDevices[adr];
        }

        internal TTDiagDevice GetDevice(TTAdres adr)
        {
            if (!mDevices.ContainsKey(adr)) return null;
            else return mDevices[adr];
        }

        internal void AddInterface(be.cyladex.nbtfile.classes.TTInterface interf)
        {
            // Unlike AddDevice, this throws to the caller on a duplicate interface address.
            mInterfaces.Add(interf.mAdres, interf);
        }

        internal be.cyladex.nbtfile.classes.TTInterface GetInterface(byte cen, byte bus, byte nr)
        {
            be.cyladex.nbtfile.doip.BusAdres adr = new be.cyladex.nbtfile.doip.BusAdres((int)cen, (int)bus, (int)nr);
            if (!mInterfaces.ContainsKey(adr)) return null;
            else return mInterfaces[adr];
        }

        internal be.cyladex.nbtfile.classes.TTInterface GetInterface(be.cyladex.nbtfile.doip.BusAdres adr)
        {
            if (!mInterfaces.ContainsKey(adr)) return null;
            else return mInterfaces[adr];
        }

        internal IList<TTDiagDevice> GetDevices()
        {
            // Returns the list's live, read-only value view in key order, not a copy.
            return mDevices.Values;
        }

        internal IList<be.cyladex.nbtfile.classes.TTInterface> GetInterfaces()
        {
            return mInterfaces.Values;
        }

        internal void Clear()
        {
            // Interfaces are kept; only the bus flags and the devices are reset.
            mBussen = new bool[5];
            for (int i = 0; i < 5; i++) mBussen[i] = false;
            mDevices.Clear();
        }
    }
}
