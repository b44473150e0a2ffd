/*
 * Models a mood with ten output function sets, a toggle flag and a dimmable flag, plus ten delay
 * values for function type 9 only. The address function number given to the constructor drives
 * behaviour: Print lays the outputs out differently for types 9, 8 and 118, and
 * FunctionSetsAreTogglable reports false only for a type 8 mood without toggle. Clone builds a new
 * mood with cloned output sets and its own delay array.
 */
namespace be.cyladex.nbtfile.doip {
	using be.cyladex.nbtbase.classes;
	using be.cyladex.nbtbase.constants;
	using System;
	using System.Collections.Generic;
    using System.Text;
    using be.cyladex.print.print;
    using be.cyladex.resources.Resources;
    using System.Resources;

    public class TTLocalMood : TTScreenDevice, ICloneable, IPrintable {
		/// <summary>
		/// Print reads indexes 0 to 9 directly, so the array must hold at least ten sets; an entry
		/// with mFnc 0 counts as empty and is skipped when printing.
		/// </summary>
		public TTFncSet[] mOutput;
		public bool mToggle;
		private bool mDimmable;
		/// <summary>
		/// Stays null unless the function type is 9, so readers must check for null.
		/// </summary>
		public int[] mDelay = null;

		public TTLocalMood(string name, short nr, int type) : base(name, new TTAdres(0, (byte)type, nr), 0,7) {
			mOutput = new TTFncSet[10];
			for (int i = 0; i < 10; i++)
				mOutput[i] = new TTFncSet();
            if (type == 9)
                mDelay = new int[10];
            mToggle = true;
			mDimmable = false;
		}

		public bool Dimmable {
			get { return mDimmable; }
			set { mDimmable = value; }
		}

		override public Object Clone() {
			// Rebuilding through the constructor with the same type already allocates ten delays
			// for type 9; the copy below then replaces them with the source values.
			TTLocalMood mood = new TTLocalMood(String.Copy(Name), mAdres.mNr, mAdres.mFnc);
			mood.mOutput = new TTFncSet[mOutput.Length];
			for (int i = 0; i < mOutput.Length; i++)
				mood.mOutput[i] = mOutput[i].Clone();
			mood.Icon = this.Icon;
			mood.Room = this.Room;
			mood.mToggle = this.mToggle;
			mood.mDimmable = mDimmable;
            // A null or empty source array leaves what the constructor set: null for types other
            // than 9, ten zeros for type 9.
            if (mDelay != null && mDelay.Length > 0)
            {
                mood.mDelay = new int[this.mDelay.Length];
                for (int ii = 0; ii < this.mDelay.Length; ii++)
                    mood.mDelay[ii] = this.mDelay[ii];
            }
			return mood;
		}

        public int RequiredPages { get { return 1; } }
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ShortNames shrtNms = new ShortNames();
            String txt = GetDisplayString(true, true, tabel);
            element.AddText(txt, 4, 1);
            element.AddBlankLine(6);
            ResourceManager rm = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            // Type 9 rows get a fourth column with the delay text from the selector the helper
            // builds; type 8 and 118 rows show only level, short function name and description.
            if (mAdres.mFnc == 9)
            {
                if (mToggle)
                    element.AddText(rm.GetString("Repeat"), 3, 10);

                for (int ii = 0; ii < 10; ii++)
                {
                    if (mOutput[ii].mFnc != 0)
                    {
                        nbtfile.usercontrols.FncSelector fncsel = GetFunctionSelectorForPrinting(mOutput[ii], tabel, ii);
                        List<String> nw = GetFunctionSetPrintTexts(this.mOutput[ii], tabel, ii);                        
                        nw.Add((fncsel.GetDelayString()));
                        element.AddText(nw.ToArray(), new int[] { 10, 160, 200,5 }, 3);
                    }
                }
            }
            else if (mAdres.mFnc == 8)
            {
                String txt2 = "";
                if (mToggle)
                    txt2 += rm.GetString("Toggle");
                if (mDimmable)
                    txt2 += txt2 == "" ? rm.GetString("DIMMABLE") : ", " + rm.GetString("DIMMABLE");
                if (txt2 != "")
                    element.AddText(txt2, 3, 10);

                for (int ii = 0; ii < 10; ii++)
                {
                    if (mOutput[ii].mFnc != 0)
                    {
                        nbtfile.usercontrols.FncSelector fsel = new nbtfile.usercontrols.FncSelector();
                        fsel.setTables(tabel);
                        int opt = 0;
                        // The selector receives the mood's toggle state as parent option 1, or 0
                        // without toggle, before the function set is handed to it.
                        if (mToggle)
                            opt = 1;
                        fsel.setParentOpt(opt);
                        fsel.setParentFnc(mAdres.mFnc);
                        fsel.setFncSet(this.mOutput[ii],-1);
                        element.AddText(new String[] { fsel.GetLevelString(), shrtNms.FncShort[mOutput[ii].mFnc], tabel.MakeString(this.mOutput[ii].mFnc, this.mOutput[ii].Load, this.mOutput[ii].Centrale) }, new int[] { 10, 160, 200 }, 3);
                    }
                }
            }
            else if (mAdres.mFnc == 118)
            {
                // Type 118 prints a second header from the key, padded to two digits: key 7 gives
                // "07" after the short function name, followed by the table description.
                txt = shrtNms.FncShort[118] + " " + key.ToString().PadLeft(2, '0');
                txt += " " + tabel.MakeString(118, key, -1);
                element.AddText(txt, 4, 1);
                element.AddBlankLine(6);
                for (int ii = 0; ii < 10; ii++)
                {
                    if (mOutput[ii].mFnc != 0)
                    {
                        nbtfile.usercontrols.FncSelector fncsel = new nbtfile.usercontrols.FncSelector();
                        fncsel.setTables(tabel);
                        fncsel.setFncSet(this.mOutput[ii],-1);
                        element.AddText(new String[] { fncsel.GetLevelString(), shrtNms.FncShort[mOutput[ii].mFnc], tabel.MakeString(this.mOutput[ii].mFnc, this.mOutput[ii].Load, this.mOutput[ii].Centrale) }, new int[] { 10, 160, 200 }, 3);
                    }
                }

                // Here OFF_STEP follows the outputs, whereas types 9 and 8 print their toggle line
                // above them.
                if (mToggle)
                    element.AddText(rm.GetString("OFF_STEP"), 3, 10);             
            }
            element.AddBlankLine();
        }


        public override IEnumerable<TTFncSet> GetAllFunctionSets() { return mOutput; }



        public override bool CanUseCoupledOledButtons(Actions act, bool shortFunction) {           
            // The single & evaluates both operands; the result is true only for a dimmable mood
            // and a short function, and act has no effect.
            return mDimmable & shortFunction;
        }

        /// <summary>
        /// Only a type 8 mood with toggle off reports its sets as not togglable; every other type
        /// returns true whatever mToggle holds.
        /// </summary>
        override internal bool FunctionSetsAreTogglable() {
            if (mAdres.mFnc == 8 && !mToggle)
                return false;
            else
                return true;
                        
        }
    }
}
