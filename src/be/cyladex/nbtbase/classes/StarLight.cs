/*
 * Holds a star light's bus address and its dimmer number; only code in the same assembly can
 * create one, and both values can be changed afterwards.
 */
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtbase.classes
{
    public class StarLight
    {
        private short dimmerNr;
        private BusAdres adres;

        internal StarLight(BusAdres busAdres, short nr)
        {
            Adres = busAdres;
            DimmerNr = nr;
        }

        public BusAdres Adres { get => adres; set => adres = value; }
        public short DimmerNr { get => dimmerNr; set => dimmerNr = value; }
    }
}
