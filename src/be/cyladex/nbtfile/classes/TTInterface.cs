/*
 * Holds one interface: a BusAdres built from the central, bus and address numbers, plus its TDS
 * value, index and name, all as public fields.
 */
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.classes
{
    public class TTInterface
    {             
        public int mTDS = 0;
        public int mIndex = 0;
        public string mName;
        public BusAdres mAdres;

        public TTInterface(int cen, int bus, int adr, int tds, int index, string name)
        {
            mAdres = new BusAdres(cen,  bus,  adr);
            mTDS = tds;
            mIndex = index;
            mName = name;
        }
    }
}
