/*
 * Screen device on central unit 0 with function 14. Its number selects a regime when the regime
 * flag is set, and a clock table otherwise. All texts come from three resource managers and are
 * looked up by number: short keys give the name and the display string, while the screen variants
 * give the bytes shown on screen, encoded as UTF-16. Numbers without a case give an empty string.
 * Clone rebuilds the device from the flag and the number, so the name is computed again and a
 * changed Name is not copied.
 */
using be.cyladex.nbtbase.classes;
using System.Collections.Generic;
using System.Resources;
using System.Text;

namespace be.cyladex.nbtfile.doip
{
    public class TTClockDev : TTScreenDevice
    {
        private bool mRegime;

        private ResourceManager RmPSTxt;

        private ResourceManager rsmClock;

        private ResourceManager rsmServus;

        /// <summary>
        /// The base gets room 0 and icon 13. Name is set last because GetDisplayString reads the
        /// resource managers; setting it before they are created would throw
        /// NullReferenceException.
        /// </summary>
        public TTClockDev(bool regime, short action)
            : base("clock", new TTAdres((byte)0, (byte)14, action), 0, 13)
        {
            mRegime = regime;
            RmPSTxt = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            rsmClock = new ResourceManager("be.cyladex.resources.Resources.ClockForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            rsmServus = new ResourceManager("be.cyladex.resources.Resources.Servus", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            Name = GetDisplayString(false, false, null);
        }

        public override object Clone()
        {
            return new TTClockDev(mRegime, mAdres.mNr);
        }

        internal override string GetDisplayString(bool addfunction, bool addNumber, DoipTable tabel)
        {
            if (mRegime)
            {
                return getRegimeName(false);
            }
            return getClockTableName(false);
        }

        /// <summary>
        /// With screen true, only numbers 0 to 5 have a text. With screen false, short.MaxValue,
        /// 121, 122 and 51 are also covered. For example, number 2 with screen false returns
        /// R_WEEKEND from the first resource set. Any other number falls through to "".
        /// </summary>
        private string getRegimeName(bool screen)
        {
            if (screen)
            {
                switch (mAdres.mNr)
                {
                    case 0:
                        return rsmServus.GetString("AUTOMATIC_TFT");
                    case 1:
                        return rsmServus.GetString("WORKDAY_TFT");
                    case 2:
                        return rsmServus.GetString("WEEKEND_TFT");
                    case 3:
                        return rsmServus.GetString("PRES_SIMULATION_TFT");
                    case 4:
                        return rsmServus.GetString("NONE_TFT");
                    case 5:
                        return rsmServus.GetString("CUSTOM_TFT");
                }
            }
            else
            {
                switch (mAdres.mNr)
                {
                    case 0:
                        return RmPSTxt.GetString("R_AUTO");
                    case 1:
                        return RmPSTxt.GetString("R_WORKDAY");
                    case 2:
                        return RmPSTxt.GetString("R_WEEKEND");
                    case 3:
                        return RmPSTxt.GetString("R_SIMULATION");
                    case 4:
                        return RmPSTxt.GetString("R_MANUAL");
                    case 5:
                        return RmPSTxt.GetString("R_CUSTOM");
                    case short.MaxValue:
                        return rsmClock.GetString("Clock_Actions");
                    case 121:
                        return RmPSTxt.GetString("R_NEXT");
                    case 122:
                        return RmPSTxt.GetString("R_PREV");
                    case 51:
                        return RmPSTxt.GetString("R_SHOW_CLOCK");
                }
            }
            return "";
        }

        /// <summary>
        /// Numbers 0 to 4 and short.MaxValue are covered in both modes. short.MaxValue gives the
        /// same REGIMES text either way, and the other numbers use the _SHORT keys only when screen
        /// is false.
        /// </summary>
        private string getClockTableName(bool screen)
        {
            if (screen)
            {
                switch (mAdres.mNr)
                {
                    case short.MaxValue:
                        return rsmServus.GetString("REGIMES");
                    case 0:
                        return rsmClock.GetString("LST_CONT");
                    case 1:
                        return rsmClock.GetString("LST_WORKD");
                    case 2:
                        return rsmClock.GetString("LST_WKEND");
                    case 3:
                        return rsmClock.GetString("LST_SIMU");
                    case 4:
                        return rsmClock.GetString("LST_SPEC");
                }
            }
            else
            {
                switch (mAdres.mNr)
                {
                    case short.MaxValue:
                        return rsmServus.GetString("REGIMES");
                    case 0:
                        return rsmClock.GetString("LST_CONT_SHORT");
                    case 1:
                        return rsmClock.GetString("LST_WORKD_SHORT");
                    case 2:
                        return rsmClock.GetString("LST_WKEND_SHORT");
                    case 3:
                        return rsmClock.GetString("LST_SIMU_SHORT");
                    case 4:
                        return rsmClock.GetString("LST_SPEC_SHORT");
                }
            }
            return "";
        }

        /// <summary>
        /// Only regime devices allow coupled OLED buttons, and only for a short function; act is
        /// not used.
        /// </summary>
        public override bool CanUseCoupledOledButtons(be.cyladex.nbtbase.constants.Actions act, bool shortFunction)
        {
            if (mRegime)
            {
                return shortFunction;
            }
            return false;
        }

        /// <summary>
        /// Picks the long screen text. Encoding.Unicode gives two bytes per character, so an
        /// unmatched number produces an empty byte sequence.
        /// </summary>
        protected override IEnumerable<byte> GetScreenNameBytes()
        {
            string s = "";
            if (mRegime)
            {
                s = getRegimeName(screen: true);
            }
            else
            {
                s = getClockTableName(screen: true);
            }
            return Encoding.Unicode.GetBytes(s);
        }
    }
}
