/*
 * Abstract screen device that adds a power value. One constructor builds the TTAdres from central
 * unit, function code and load, and the other takes a ready address.
 */
using be.cyladex.nbtbase.classes;

namespace be.cyladex.nbtfile.doip {
    public abstract class TTOutput : TTScreenDevice {
        /// <summary>
        /// Public so subclasses such as TTDimmer read it directly when cloning and printing.
        /// </summary>
        public int mPower = 0;

        public TTOutput(string name, int icon, int room, byte centrale, byte fnc, short load, int power)
            : base(name, new TTAdres(centrale, fnc, load), room, icon) {
            mPower = power;
        }

        public TTOutput(string name, TTAdres address, int room, int icon, int power)
            : base(name, address, room, icon) {
            mPower = power;
        }
    }
}
