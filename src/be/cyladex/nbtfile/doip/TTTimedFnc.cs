/*
 * Describes a device addressed by the fixed value 0x05 plus a number. It carries one output
 * function set and a delay, and prints itself as a named heading followed by one row of four
 * columns.
 */
namespace be.cyladex.nbtfile.doip
{
    using be.cyladex.nbtbase.classes;
    using be.cyladex.nbtbase.constants;
    using System.Collections.Generic;

    using be.cyladex.nbtfile.interfaces;
    using be.cyladex.nbtfile.usercontrols;

    using be.cyladex.print.print;
    using be.cyladex.nbtbase.interfaces;

    using be.cyladex.nbtfile.classes;


    public class TTTimedFnc : TTScreenDevice, System.ICloneable, IPrintable
    {
        #region properties

        public int RequiredPages
        {
            get
            {
                // Always one page, because Print writes only a heading and a single row.
                return 1;        
            }
        }

        public TTFncSet mOutput;
        /// <summary>
        /// Both constructors overwrite this default of 60.
        /// </summary>
        public int mDelay = 60;

        #endregion

        #region constructor
        public TTTimedFnc(string name, short nr, TTFncSet output, int delay, int room, int icon)
            : base(name, new TTAdres(0, 0x05, nr), room, icon)
        {
            this.mOutput = output;
            mDelay = delay;
        }

        /// <summary>
        /// Starts from a new function set with level 3 and a delay of 60.
        /// </summary>
        public TTTimedFnc(string name, short nr, int room, int icon) : 
            base(name, new TTAdres(0, 0x05, nr), room, icon)
        {
            this.mOutput = new TTFncSet();
            mOutput.Lvl = 3;
            mDelay = 60;
        }

        #endregion

        #region methods

        #region ICloneable Members


        public override object Clone()
        {
            // Keeps the same address number, room and icon and the delay, and passes the output
            // set's Clone result.
            return new TTTimedFnc(string.Copy(this.Name), this.mAdres.mNr, mOutput.Clone(), mDelay, this.Room, this.Icon);
        }
        #endregion


        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            return new List<TTFncSet>() { this.mOutput };
        }

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ShortNames Sn = new ShortNames();
            string naam = this.GetDisplayString(true, true, tabel);

            element.AddText(naam, 4, 1);

            element.AddBlankLine(6);

            // A temporary FncSelector is loaded with the tables, this device and the output set,
            // only to produce the level and delay texts for the row.
            FncSelector tempFnc = new FncSelector();
            tempFnc.setTables(tabel);
            tempFnc.mFunction = this;
            tempFnc.setFncSet(mOutput);

            // Sn.FncShort is indexed by the function byte, and MakeString turns the function, load
            // and Centrale of the output into text.
            string[] strings =
                {
                    tempFnc.GetLevelString(),
                    Sn.FncShort[this.mOutput.mFnc],
                    tabel.MakeString(this.mOutput.mFnc, this.mOutput.Load, this.mOutput.Centrale),
                    tempFnc.GetDelayString()           
                };

            // One column value per string, in the same order.
            element.AddText(strings,
                                      new int[] { 10, 80, 120, 5 },
                                      3);
            element.AddBlankLine();
        }

        #endregion
    }
}
