/*
 * Models a calculation device at function code 23 on central unit 0, holding an ordered list of
 * function sets. Sets can be read or replaced by index, and the list grows with empty sets when an
 * index lies beyond its end. When loading, the header line fixes the number and name, and each
 * following "-" line appends one set. WriteToNbt and Print walk the sets in list order.
 */
using System;
using System.Collections.Generic;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.print.print;
using be.cyladex.resources.Resources;
using be.cyladex.nbtfile.classes;

namespace be.cyladex.nbtfile.doip
{
    public class TTCalculation : TTDevice, INbtWritable, IPrintable
    {
        public int RequiredPages
        {
            get { return 1; }
        }

        private readonly List<TTFncSet> mFunctionSets = new List<TTFncSet>();
        private readonly List<MathOperators> mOperators = new List<MathOperators>();

        public TTCalculation(string name, short nr) : base(name, new TTAdres(0, 23, nr))
        {
        }

        public TTCalculation()
            : this("", 0)
        {
        }

        public void SetFunctionSetAtIndex(TTFncSet functionSet, int index)
        {
            // Negative indexes are ignored. Padding stops at index, so the set lands exactly at
            // that position. With 1 set and index 3, for example, two empty sets are added and the
            // new set is appended as the fourth.
            if (index < 0) return;
            EnsureFunctionSetsLength(index);
            if (mFunctionSets.Count > index)
                mFunctionSets[index] = functionSet;
            else
                mFunctionSets.Add(functionSet);
        }

        public TTFncSet GetFunctionSetAtIndex(int index)
        {
            if (index < 0) return null;
            // Reading past the end grows the list with empty sets, so this getter changes the
            // object. With 0 sets, index 2 adds three sets and returns the third.
            EnsureFunctionSetsLength(index + 1);
            return mFunctionSets[index];
        }

        private void EnsureFunctionSetsLength(int count)
        {
            while (mFunctionSets.Count < count)
            {
                mFunctionSets.Add(new TTFncSet());
            }
        }

        public override object Clone()
        {
            // Each function set is copied through its Clone. Operators are copied element by
            // element into the clone's own list.
            var clone = new TTCalculation(String.Copy(Name), mAdres.mNr);

            foreach (var functionSet in mFunctionSets) clone.mFunctionSets.Add(functionSet.Clone());
            foreach (var c in mOperators) clone.mOperators.Add(c);

            return clone;
        }

        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            return mFunctionSets;
        }

        #region rw

        public void InitFromNbt(string line, int version)
        {
            // RemoveEmptyEntries is used, so an empty field shifts the positions. Index 2 is the
            // number and index 3 the name. The function code and central unit are forced to 23 and
            // 0 regardless of the line.
            var stringArray = line.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
            mAdres.mFnc = 23;
            mAdres.mNr = (short) int.Parse(stringArray[2]);
            mAdres.Centrale = 0;
            Name = stringArray[3];
        }

        public void ProcesLineFromNbt(DoipTable table, string line, int version, bool fixAudioZoneLoad = false)
        {
            var stringArray = line.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
            var lineKind = stringArray[0];
            // Only lines whose first field is "-" describe a function set. Any other line is
            // ignored.
            if (lineKind != "-") return;
            ProcesFunctionSetFromNbt(stringArray, version);
        }

        private void ProcesFunctionSetFromNbt(string[] sets, int version)
        {
            var fs = new TTFncSet(sets, true);
            mFunctionSets.Add(fs);
        }

        public void WriteToNbt(NbtStreamWriter stwr, DoipTable table)
        {
            // CheckName receives a fallback name of "Calculation " followed by the number, for
            // example "Calculation 5".
            var CheckedName = stwr.CheckName(Name, "Calculation " + mAdres.mNr);
            stwr.WriteData("F", 23, mAdres.mNr, CheckedName);
            // Writes the header record first, then one 'f' record per set in list order, which is
            // the order ProcesLineFromNbt rebuilds when reading.
            foreach (var f in mFunctionSets) f.WriteToNbt(stwr,'f');
        }

        #endregion

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            var shortNames = new ShortNames();
            // Prints a header and a blank line, then one row per set: the short function name at
            // column 10 and the table's display string at column 80.
            element.AddData(GetDisplayString(true, true, tabel), "", 4, 1);
            element.AddBlankLine(6);
            foreach (var ts in mFunctionSets)
                element.AddText(new[]
                {
                    shortNames.FncShort[ts.mFnc], tabel.GetDisplayString(ts.Centrale, ts.mFnc, ts.Load)
                }, new[] {10, 80}, 3);
        }
    }
}
