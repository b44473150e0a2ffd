/*
 * Holds five output function sets that together form a condition. Each output carries a comparison
 * code (0 to 4, shown as =, >, <, >=, <=), and each is linked to the one before it by a logic code
 * in mLogic (0 OR, 1 AND). The constructor fills all five slots with empty function sets and a
 * zeroed logic array. SetOptions loads logic and comparison codes from split text, Print lists the
 * outputs up to the first unused one with their linking words, and Clone clones each slot.
 */
using System;
using System.Collections.Generic;
using be.cyladex.nbtbase.classes;
using be.cyladex.print.print;
using be.cyladex.nbtfile.usercontrols;
using System.Resources;
using be.cyladex.resources.Resources;

namespace be.cyladex.nbtfile.doip
{
    public class TTCondition : TTDevice, ICloneable, IPrintable
    {
        // Methods
        public TTCondition(string name, short nr) : base(name, new TTAdres(0, 60, nr))
        {
            this.mOutp = new TTFncSet[5];
            short index = 0;
            while (index < 5)
            {
                this.mOutp[index] = new TTFncSet();
                index = (short)(index + 1);
            }
            this.mLogic = new int[5];
        }

        public TTCondition(short nr) : this("", nr)
        {
        }

        /// <summary>
        /// Indexes of 5 or more and null slots return 0 instead of throwing.
        /// </summary>
        public byte GetCondition(int index)
        {
            if ((index < 5 && this.mOutp[index] != null))
            {
                return this.mOutp[index].Condition;
            }
            return 0;
        }

        /// <summary>
        /// Counts slots whose function code is non-zero; an unused slot between used ones is
        /// skipped, not treated as the end.
        /// </summary>
        private int GetOutputCount()
        {
            int count = 0;
            short index = 0;
            while (index < 5)
            {
                if (((this.mOutp[index] != null) && (this.mOutp[index].mFnc != 0)))
                {
                    count++;
                }
                index = (short)(index + 1);
            }
            return count;
        }

        /// <summary>
        /// sets[0] is skipped. If the remaining entries outnumber the used outputs, they are read
        /// as two halves: logic codes, then comparison codes; otherwise all are logic codes.
        /// Example: 3 used outputs and 7 entries give count 6 &gt; 3, halved to 3, so logic comes
        /// from sets[1..3] and conditions from sets[4..6]. Each entry must parse as a number or
        /// Parse throws.
        /// </summary>
        internal void SetOptions(string[] sets)
        {
            int outputCount = this.GetOutputCount();
            int count = sets.Length - 1;
            bool setConditions = false;
            if (count > outputCount)
            {
                count = count / 2;
                setConditions = true;
            }
            int index = 0;
            while (index < count)
            {
                this.setLogic(index, int.Parse(sets[index + 1]));
                if (setConditions)
                {
                    this.SetCondition(index, byte.Parse(sets[index + 1 + count]));
                }
                index++;
            }
        }

        public int GetLogic(int index)
        {
            if (index < 5)
            {
                return this.mLogic[index];
            }
            return 0;
        }

        public TTFncSet GetOutput(int index)
        {
            return this.mOutp[index];
        }
        public void SetOutput(int index, TTFncSet val)
        {
            // An output with null Data gets a one-byte array, so this method never leaves Data
            // null.
            this.mOutp[index] = val;
            if (this.mOutp[index].Data == null)
            {
                this.mOutp[index].Data = new byte[1];
            }
        }
        
        public void SetCondition(int nr, byte val)
        {
            if ((nr < 5 && this.mOutp[nr] != null))
            {
                this.mOutp[nr].Condition = val;
            }
        }

        public void setLogic(int index, int val)
        {
            if (index < 5)
            {
                this.mLogic[index] = val;
            }
        }

        public override object Clone()
        {
            // The name is copied and each slot's function set is cloned with its logic code;
            // Centrale is also taken over from this condition.
            TTCondition functionSets = new TTCondition(string.Copy(this.Name), this.mAdres.mNr);
            for (int i = 0; i < this.mOutp.Length; i++)
            {
                functionSets.mOutp[i] = (TTFncSet)this.mOutp[i].Clone();
                functionSets.mLogic[i] = this.mLogic[i];
                functionSets.Centrale = base.Centrale;
            }
            return functionSets;
        }

        /// <summary>
        /// Maps comparison codes 0 to 4 to operator text; other values give an empty string.
        /// </summary>
        public string GetCString(int val)
        {
            if (val == 0)
            {
                return "=";
            }
            if (val == 1)
            {
                return ">";
            }
            if (val == 2)
            {
                return "<";
            }
            if (val == 3)
            {
                return ">=";
            }
            if (val == 4)
            {
                return "<=";
            }
            return "";
        }

        /// <summary>
        /// Link words come from the ConditionForm resources: 0 OR, 1 AND, anything else empty.
        /// </summary>
        public string GetLString(int val)
        {
            ResourceManager s = new ResourceManager("be.cyladex.resources.Resources.ConditionForm", typeof(ProsoftNames).Assembly);
            if (val == 0)
            {
                return s.GetString("OR");
            }
            if (val == 1)
            {
                return s.GetString("AND");
            }
            return "";
        }

        /// <summary>
        /// Prints a heading, then one row per output with its short function name and the table
        /// description followed by the operator and level. After each row, the logic word of the
        /// next slot is printed when that slot is in use. The first unused slot, or the fifth row,
        /// ends the listing with a blank line, and slot 0 is always printed.
        /// </summary>
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ShortNames funFnc = new ShortNames();
            string displayString = this.GetDisplayString(true, true, tabel);
            element.AddText(displayString, 4, 1);
            element.AddBlankLine(6);
            FncSelector selector = new FncSelector();
            selector.setParentFnc(0x3c);
            selector.setTables(tabel);
            short index = 0;
            while (index < 5)
            {
                // The level string below depends on the selector's current function set, so it
                // must be set before GetLevelString.
                selector.setFncSet(this.mOutp[index], -1);
                string[] columns = new string[2];
                string conditionText = this.GetCString((int)this.GetCondition(index));
                string levelText = selector.GetLevelString();
                columns[0] = funFnc.FncShort[this.mOutp[index].mFnc];
                columns[1] = tabel.MakeString(this.mOutp[index].mFnc, this.mOutp[index].Load, this.mOutp[index].Centrale) + " " + conditionText + " " + levelText;
                element.AddText(columns, new int[] { 10, 80 }, 3);
                if ((index < 4 && this.mOutp[index + 1].mFnc != 0))
                {
                    element.AddText(this.GetLString(this.mLogic[index + 1]), 3, 0x6E);
                }
                else
                {
                    element.AddBlankLine();
                    return;
                }
                index = (short)(index + 1);
            }
        }

        public int RequiredPages
        {
            get
            {
                return 1;
            }
        }

        // Properties
        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            // Returns the internal array itself, including unused slots, so changes through it
            // affect this condition.
            return this.mOutp;
        }

        internal override bool FunctionSetsAreTogglable()
        {
            return false;
        }

        // Fields
        private int[] mLogic;
        /// <summary>
        /// Paired with mLogic by index; mLogic[i] is the word printed between outputs i-1 and i, so
        /// mLogic[0] is never printed.
        /// </summary>
        private TTFncSet[] mOutp;
    }


}
