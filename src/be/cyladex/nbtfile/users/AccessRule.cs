/*
 * An access rule links a reader key to an access flag and two function sets, a condition and a
 * function. It can be cloned, ordered, serialised to and read from NBT lines, printed, and
 * searched for a device. Keys 0 and 1 are special values meaning no reader and all readers. Any
 * other key is reader-specific and is normally a BusAdres hash code. On reading, InitFromNbt
 * handles the "+" line and ProcesLineFromNbt rebuilds a set from a "-" line tagged "c" or "f", the
 * same tags that WriteToNbt passes to each set.
 */
using System;
using System.Reflection;
using System.Text;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;
using System.Resources;
using be.cyladex.print.print;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip.interfaces;

namespace be.cyladex.nbtfile.users
{
    public class AccessRule : NbtObject, IComparable, ICloneable, IDeviceSearchable
    {
        public TTFncSet Condition;
        public TTFncSet Function;

        public int ReaderKey { get; internal set; }
        /// <summary>
        /// For keys NONE and ALL the getter ignores the stored flag and returns false or true.
        /// Setting the flag to false replaces both sets with new empty ones, which discards any
        /// condition or function.
        /// </summary>
        public bool UserHasAccess 
        {
            get 
            {
                switch (ReaderKey) 
                {
                    case READER_NONE : return false;
                    case READER_ALL : return true;
                }
                return mUserHasAccess;
            }
            set 
            {
                if (mUserHasAccess == value)
                    return;
                mUserHasAccess = value;
                if (!mUserHasAccess) 
                {
                    Condition = new TTFncSet();
                    Function = new TTFncSet();
                }
            }
        }

        /// <summary>
        /// True for every key except 0 and 1, including READER_MULTIPLE (2).
        /// </summary>
        public bool IsReaderSpecific 
        {
            get
            {
                switch (ReaderKey) 
                {
                    case READER_NONE: 
                    case READER_ALL:
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Uses key 1 (READER_ALL) with a stored flag of false, yet UserHasAccess reads true
        /// because the getter forces it for ALL.
        /// </summary>
        public AccessRule() :
            this(1, false, null, null)
        { }

        /// <summary>
        /// The key is the address hash code. AccessRuleList compares reader addresses by the same
        /// hash.
        /// </summary>
        public AccessRule(BusAdres adr, bool access, TTFncSet cond, TTFncSet funct) :
            this(adr.GetHashCode(), access, cond, funct)
        { }

        public const int READER_NONE = 0;
        public const int READER_ALL = 1;
        public const int READER_MULTIPLE = 2;

        private bool mUserHasAccess = false;

        /// <summary>
        /// Null sets are replaced by empty ones, so Condition and Function are never null after
        /// construction.
        /// </summary>
        public AccessRule(int reader, bool access, TTFncSet cond, TTFncSet funct) 
        {
            ReaderKey = reader;
            mUserHasAccess = access;
            if (cond != null)
                Condition = cond;
            else
                Condition = new TTFncSet();
            if (funct != null)
                Function = funct;
            else
                Function = new TTFncSet();
        }

        /// <summary>
        /// Orders only by the stored flag, not the getter. When the other rule has access and this
        /// one does not, the result is 1, so rules with access sort first. A null or non-AccessRule
        /// argument throws inside the try and yields 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            try 
            {
                AccessRule r = (AccessRule)obj;
                if (r.mUserHasAccess != mUserHasAccess)
                {
                    if (r.mUserHasAccess)
                        return 1;
                    else
                        return -1;
                }
            }
            catch (Exception) 
            { }
            return 0;
        }

        /// <summary>
        /// Copies the raw stored flag rather than the getter value, and deep-copies both sets
        /// through TTFncSet.Clone.
        /// </summary>
        public override object Clone()
        {
            AccessRule clone = new AccessRule();
            clone.mUserHasAccess = this.mUserHasAccess;
            clone.ReaderKey = this.ReaderKey;
            clone.Condition = this.Condition.Clone();
            clone.Function = this.Function.Clone();
            return clone;
        }

        /// <summary>
        /// Two rules are equal when their ReaderKey matches. The flag and sets are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is AccessRule))
                return false;
            AccessRule rule = (AccessRule)obj;
            if (rule.ReaderKey != this.ReaderKey)
                return false;
            return true;
        }

        public override void WriteToNbt(NbtStreamWriter stwr, DoipTable table)
        {
            // Writes the getter value, so a NONE rule is saved as false and an ALL rule as true,
            // whatever the stored flag.
            stwr.WriteData("+", ReaderKey, UserHasAccess);
            if (Condition != null)
                Condition.WriteToNbt(stwr, 'c');
            if (Function != null)
                Function.WriteToNbt(stwr, 'f');
        }

        /// <summary>
        /// Expects semicolon-separated fields with the key in field 1 and the flag in field 2.
        /// Parse errors are swallowed. If the flag fails to parse, the key has already been set.
        /// </summary>
        public override void InitFromNbt(string line, int version)
        {
            try
            {
                String[] prop = line.Split(';');
                ReaderKey = int.Parse(prop[1]);
                // This goes through the setter, so a false value empties both sets. This is
                // harmless only because the "-" lines that refill them are processed afterwards.
                UserHasAccess = bool.Parse(prop[2]);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Empty fields are dropped before field 1 is read as the set tag. Lines not starting with
        /// "-" and tags other than c or f are ignored.
        /// </summary>
        public override void ProcesLineFromNbt(DoipTable table, string line, int version, bool fixAudioZoneLoad = false)
        {
            if (line.StartsWith("-"))
            {
                string[] fncLine = line.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (fncLine[1].Equals("c"))
                    Condition = new TTFncSet(fncLine, true);
                else if (fncLine[1].Equals("f"))
                    Function = new TTFncSet(fncLine, true);
            }
        }

        internal void Print(PrintElement element, DoipTable table)
        {
            ResourceManager Rsm = new ResourceManager("be.cyladex.resources.Resources.CardSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            String readerName = GetReaderName(table, Rsm);
            // An unresolved reader name prints as "???".
            if (readerName == null) readerName = "???";
            element.AddData(Rsm.GetString("Reader") + ":", readerName, 3, 10);
            String access = Rsm.GetString("NO");
            if (UserHasAccess)
                access = Rsm.GetString("YES");
            element.AddData(Rsm.GetString("Access") + ":", access, 5, 20);
            // Sets without a device are not printed. Index 0 marks the condition and index 1 the
            // function.
            if (Condition.HasDevice())
                PrintFncSet(Condition, 0, element, table);
            if (Function.HasDevice())
                PrintFncSet(Function, 1, element , table);
        }

        private void PrintFncSet(TTFncSet fncSet, int index, be.cyladex.print.print.PrintElement element, be.cyladex.nbtfile.doip.DoipTable table)
        {
            FncSelector selector = new FncSelector();
            selector.setTables(table);
            selector.setParentOpt(35);
            selector.setParentFnc(202);
            selector.setParentIndex(index);
            selector.setFncSet(fncSet, -1);
            // Prints three columns: the selector's level string, the short name indexed by the
            // set's mFnc, and the table's display string for the set.
            element.AddText(new string[]{selector.GetLevelString(), new ShortNames().FncShort[fncSet.mFnc], table.GetDisplayString(fncSet)}, 
                           new int[]{20, 160, 200}, 5);
        }

        /// <summary>
        /// Special keys come from resource strings. Every other key is passed to the table to look
        /// up the input interface name.
        /// </summary>
        private string GetReaderName(DoipTable table, ResourceManager Rsm) 
        {
            switch (ReaderKey) 
            {
                case READER_NONE : 
                    return Rsm.GetString("None");
                case READER_ALL:
                    return Rsm.GetString("AllReaders");
            }
            return table.GetInputInterfaceName(ReaderKey);
        }

        /// <summary>
        /// A cen of -1 matches any central, while fnc and load must match exactly. The function set
        /// is checked before the condition set.
        /// </summary>
        public bool SearchDeviceInFunctionSets(int cen, int fnc, int ld)
        {
            if ((Function.Centrale == cen || cen == -1) && Function.mFnc == fnc && Function.Load == ld)
                return true;
            if ((Condition.Centrale == cen || cen == -1) && Condition.mFnc == fnc && Condition.Load == ld)
                return true;
            return false;
        }
    }
}
