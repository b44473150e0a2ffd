/*
 * Screen device for display and menu functions, always named "Display". Its text depends on the
 * function code: 30 reads a menu name by number, and 216 looks up an input interface by bus
 * address and falls back to the table's gui entry. Every other code gives "". Coupled OLED buttons
 * are allowed only for a fixed set of numbers, and only for a short function.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.exceptions;

namespace be.cyladex.nbtfile.doip
{
    internal class TTDisplayDev : TTScreenDevice
    {
        /// <summary>
        /// Uses central 0 and FunctionCode.DISPLAY with room 0 and icon 0. The next constructor
        /// takes an explicit address and uses icon 12.
        /// </summary>
        public TTDisplayDev(short action)
            : base("Display", new TTAdres(0, (byte)FunctionCode.DISPLAY, action), 0, 0)
        {
        }

        public TTDisplayDev(byte cen, byte fnc, short nr)
            : base("Display", new TTAdres(cen, fnc, nr), 0, 12)
        {
        }

        /// <summary>
        /// Used by Clone so that the copy keeps the room and the icon.
        /// </summary>
        private TTDisplayDev(TTAdres adr, int room, int icon)
            : base("Display", adr, room, icon)
        {
        }

        public override object Clone()
        {
            // Gives the clone its own address object, so changes to the clone leave the original alone.
            return new TTDisplayDev((TTAdres)mAdres.Clone(), Room, Icon);
        }

        internal override string GetDisplayString(bool addfunction, bool addNumber, DoipTable tabel)
        {
            // For menus, addfunction and addNumber are ignored; the number indexes
            // ShortNames.Menus directly.
            if (mAdres.mFnc == 30)
            {
                ShortNames shortNames = new ShortNames();
                return shortNames.Menus[mAdres.mNr];
            }
            if (mAdres.mFnc == 216)
            {
                // The interface key is the hash of a BusAdres built from the central unit and the
                // number, and the same key is computed for each lookup. With addNumber, the
                // interface address and a space come before its name. A null tabel throws here.
                if (tabel.InputInterfaces.ContainsKey(new BusAdres(mAdres.Centrale, mAdres.mNr).GetHashCode()))
                {
                    string text = "";
                    if (addNumber)
                    {
                        text = text + tabel.InputInterfaces[new BusAdres(mAdres.Centrale, mAdres.mNr).GetHashCode()].Address.ToString() + " ";
                    }
                    return text + tabel.InputInterfaces[new BusAdres(mAdres.Centrale, mAdres.mNr).GetHashCode()].Name;
                }
                if (tabel.guis.ContainsKey(mAdres.mNr))
                {
                    return tabel.guis[mAdres.mNr].GetName();
                }
                return "";
            }
            return "";
        }

        public override bool CanUseCoupledOledButtons(Actions act, bool shortFunction)
        {
            // Only the listed numbers return shortFunction; every other number gives false,
            // whatever act is.
            switch (mAdres.mNr)
            {
                case 12:
                case 13:
                case 16:
                case 17:
                case 21:
                case 22:
                case 30:
                case 31:
                case 32:
                case 33:
                case 50:
                case 52:
                case 53:
                case 54:
                case 55:
                case 64:
                case 88:
                case 89:
                    return shortFunction;
                default:
                    return false;
            }
        }
    }
}
