/*
 * Describes a device addressed by the fixed value 0x0B plus a number. It carries a single output
 * function set and prints itself as a heading followed by one three-column row.
 */
namespace be.cyladex.nbtfile.doip
{
    using be.cyladex.nbtfile.usercontrols;
    using be.cyladex.nbtbase.classes;
    using be.cyladex.nbtbase.constants;
    using System.Collections.Generic;
    using be.cyladex.nbtfile.interfaces;

    using be.cyladex.print.print;
    using be.cyladex.nbtbase.interfaces;
    using be.cyladex.nbtfile.classes;

    public class TTTransFnc : TTDevice, System.ICloneable, IPrintable
    {

        #region properties

        public int RequiredPages
        {
            get
            {
                // One page is enough for the heading and the single row that Print writes.
                return 1;
            }
        }

        public TTFncSet mOutput;
        #endregion

        #region constructor
        public TTTransFnc(string name, short nr, TTFncSet output)
            : base(name, new TTAdres(0, 0x0B, nr))
        {
            this.mOutput = output;
        }

        /// <summary>
        /// When no output is given, it starts from a new default function set, and unlike
        /// TTTimedFnc it sets no level.
        /// </summary>
        public TTTransFnc(string name, short nr)
            : base(name, new TTAdres(0, 0x0B, nr))
        {
            this.mOutput = new TTFncSet();
        }

        #endregion

        #region methods

            #region ICloneable Members

        public override object Clone()
        {
            // Keeps the address number and passes the output set's Clone result.
            return new TTTransFnc(string.Copy(this.Name), this.mAdres.mNr, this.mOutput.Clone());
            
        }
        #endregion

        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            // A one-element list, so callers that enumerate function sets see only the output.
            return new List<TTFncSet>() { this.mOutput };
        }

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ShortNames Sn = new ShortNames();
            string naam = this.GetDisplayString(true, true, tabel);

            element.AddText(naam, 4, 1);

            element.AddBlankLine(6);

            // The temporary FncSelector gets the tables and the output set but no device, and it
            // is used only for the level text.
            FncSelector tempFnc = new FncSelector();
            tempFnc.setTables(tabel);
            tempFnc.setFncSet(mOutput);

            string[] strings =
                {
                    tempFnc.GetLevelString(),
                    Sn.FncShort[this.mOutput.mFnc],
                    tabel.MakeString(this.mOutput.mFnc, this.mOutput.Load, this.mOutput.Centrale)
                };

            // Three column values that match the three strings: level, short function name and
            // resolved function text.
            element.AddText(strings,
                                      new int[] { 10, 80, 120 },
                                      3);
            element.AddBlankLine();
        }

        #endregion
    }
}
