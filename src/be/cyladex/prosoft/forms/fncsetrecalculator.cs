/*
 * Rewrites the load number and central number of a function set so it fits a different central. A
 * caller creates the object with the target central, fills the lookup tables it needs, then passes
 * each FncSet or TTFncSet through a Recal overload. The function code decides what happens to the
 * load: it is swapped through one table, has the central packed into its upper bits, is looked up
 * only if the motor table has it, or is left alone. Both overloads change and return the object
 * they are given, or return a new empty one when a lookup fails.
 */
using be.cyladex.nbtbase.classes;
using System;
using System.Collections.Generic;

namespace be.cyladex.prosoft.forms
{
    public class FncSetRecalCulator
    {
        /// <summary>
        /// Target central number. It is written into the central field and, for some function
        /// codes, packed into the upper bits of the load.
        /// </summary>
        private int mCentrale;

        /// <summary>
        /// Each table maps an old load number to a new one for one group of function codes. All
        /// start null, so the caller must assign every table whose codes will reach Recal; an unset
        /// table or a missing key sends Recal to its catch block.
        /// </summary>
        public SortedList<int, int> lmds = null;
        public SortedList<int, int> gmds = null;
        public SortedList<int, int> tlms = null;
        public SortedList<int, int> cons = null;
        public SortedList<int, int> fans = null;
        public SortedList<int, int> flags = null;
        public SortedList<int, int> ifs = null;
        public SortedList<int, int> mess = null;
        /// <summary>
        /// Used by codes 6, 17 and 55. This is the only lookup guarded by ContainsKey, so an
        /// unknown key there leaves the load as it was.
        /// </summary>
        public SortedList<int, int> motfncs = null;
        public SortedList<int, int> pros = null;
        public SortedList<int, int> times = null;
        public SortedList<int, int> trans = null;
        public SortedList<int, int> steps = null;
        public SortedList<int, int> rgbs = null;

        public FncSetRecalCulator(int Cen)
        {
            mCentrale = Cen;
        }

        public FncSet Recal(FncSet fs)
        {
            try
            {
                // Codes not listed, and 0, 30, 61 and 189, fall through with the object unchanged.
                switch (fs.GetFnc())
                {
                    case 8:
                        fs.SetLd(lmds[fs.GetLd()]);
                        break;

                    case 10:
                        fs.SetLd(gmds[fs.GetLd()]);
                        fs.mCen = mCentrale;
                        break;

                    case 9:
                        fs.SetLd(tlms[fs.GetLd()]);
                        break;

                    case 118:
                        fs.SetLd(steps[fs.GetLd()]);
                        break;

                    case 60:
                        fs.SetLd(cons[fs.GetLd()]);
                        break;

                    case 7:
                        fs.SetLd(fans[fs.GetLd()]);
                        break;

                    case 15:
                        fs.SetLd(flags[fs.GetLd()]);
                        break;

                    case 4:
                        fs.SetLd(ifs[fs.GetLd()]);
                        break;

                    case 54:
                        fs.SetLd(mess[fs.GetLd()]);
                        break;

                    case 51:
                        // Keeps the low 12 bits and puts the central above them: load 0x0A5 with
                        // central 3 gives 0x30A5.
                        fs.SetLd((fs.GetLd() & 0xFFF) | (mCentrale << 12));
                        fs.mCen = mCentrale;
                        break;

                    case 6:
                    case 17:
                    case 55:
                        if (motfncs.ContainsKey(fs.GetLd()))
                        {
                            fs.SetLd(motfncs[fs.GetLd()]);
                        }
                        fs.mCen = mCentrale;
                        break;

                    case 3:
                        fs.SetLd(pros[fs.GetLd()]);
                        break;

                    case 5:
                    case 12:
                        fs.SetLd(times[fs.GetLd()]);
                        break;

                    case 11:
                        fs.SetLd(trans[fs.GetLd()]);
                        break;

                    case 1:
                    case 2:
                    case 16:
                    case 18:
                    case 19:
                        fs.mCen = mCentrale;
                        break;

                    case 31:
                    case 66:
                        fs.mCen = mCentrale;
                        // Keeps the low 8 bits and puts the central from bit 8 up: load 0x1234
                        // with central 2 gives 0x0234.
                        fs.SetLd((fs.GetLd() & 0xFF) | (mCentrale << 8));
                        break;

                    case 20:
                    case 28:
                    case 65:
                        fs.mCen = mCentrale;
                        // Keeps the low 8 bits but places the central from bit 12 up, leaving bits
                        // 8 to 11 zero: load 0x1234 with central 2 gives 0x2034.
                        fs.SetLd((fs.GetLd() & 0xFF) | (mCentrale << 12));
                        break;

                    case 0:
                    case 30:
                    case 61:
                    case 189:
                        break;

                    case 217:
                        fs.mCen = mCentrale;
                        break;
                }
            }
            catch (Exception)
            {
                // A null table or a missing key lands here, and the caller receives a new default
                // FncSet in place of the one passed in.
                fs = new FncSet();
            }

            return fs;
        }

        /// <summary>
        /// Applies the same mapping as the FncSet overload to the Load and Centrale fields. Table
        /// results are cast to short and the central to byte, so only their low 16 and 8 bits are
        /// kept.
        /// </summary>
        public TTFncSet Recal(TTFncSet fs)
        {
            try
            {
                switch (fs.mFnc)
                {
                    case 8:
                        fs.Load = (short)lmds[fs.Load];
                        break;

                    case 10:
                        fs.Load = (short)gmds[fs.Load];
                        fs.Centrale = (byte)mCentrale;
                        break;

                    case 9:
                        fs.Load = (short)tlms[fs.Load];
                        break;

                    case 118:
                        fs.Load = (short)steps[fs.Load];
                        break;

                    case 60:
                        fs.Load = (short)cons[fs.Load];
                        break;

                    case 7:
                        fs.Load = (short)fans[fs.Load];
                        break;

                    case 15:
                        fs.Load = (short)flags[fs.Load];
                        break;

                    case 4:
                        fs.Load = (short)ifs[fs.Load];
                        break;

                    case 54:
                        fs.Load = (short)mess[fs.Load];
                        break;

                    case 51:
                        // The shifted value is cast to short. With central 8 the result has bit 15
                        // set, so Load becomes negative.
                        fs.Load = (short)((fs.Load & 0xFFF) | (mCentrale << 12));
                        fs.Centrale = (byte)mCentrale;
                        break;

                    case 6:
                    case 17:
                    case 55:
                        if (motfncs.ContainsKey(fs.Load))
                        {
                            fs.Load = (short)motfncs[fs.Load];
                        }
                        fs.Centrale = (byte)mCentrale;
                        break;

                    case 3:
                        fs.Load = (short)pros[fs.Load];
                        break;

                    case 5:
                    case 12:
                        fs.Load = (short)times[fs.Load];
                        break;

                    case 11:
                        fs.Load = (short)trans[fs.Load];
                        break;

                    case 1:
                    case 2:
                    case 16:
                    case 18:
                    case 19:
                        fs.Centrale = (byte)mCentrale;
                        break;

                    case 31:
                    case 66:
                        fs.Centrale = (byte)mCentrale;
                        fs.Load = (short)((fs.Load & 0xFF) | (mCentrale << 8));
                        break;

                    case 20:
                    case 28:
                    case 65:
                        fs.Centrale = (byte)mCentrale;
                        fs.Load = (short)((fs.Load & 0xFF) | (mCentrale << 12));
                        break;

                    case 0:
                    case 30:
                    case 61:
                    case 189:
                        break;

                    case 217:
                        fs.Centrale = (byte)mCentrale;
                        break;
                }
            }
            catch (Exception)
            {
                // As in the FncSet overload, any failed lookup returns a new default TTFncSet.
                fs = new TTFncSet();
            }

            return fs;
        }
    }
}
