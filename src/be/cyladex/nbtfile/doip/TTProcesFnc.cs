/*
 * Models a process function, type 3, that pairs a check function set with an output function set
 * and two small settings. The constructor splits one setting byte into two nibbles and GetSetting
 * packs them back, so Clone carries settings through that packed form. Print shows both function
 * sets and maps each setting to a resource text.
 */
namespace be.cyladex.nbtfile.doip {
	using be.cyladex.nbtbase.classes;
	using System;
	using System.Collections.Generic;
    using System.Text;
    using be.cyladex.resources.Resources;
    using be.cyladex.print.print;
    using be.cyladex.nbtfile.usercontrols;
    using System.Resources;

    public class TTProcesFnc : TTDevice, ICloneable ,IPrintable {
		public TTFncSet mChk;
		public TTFncSet mOutp;

        public int RequiredPages { get { return 1; } }

		private int[] mSetting = new int[2];

		public TTProcesFnc(string name, short nr, TTFncSet chk, TTFncSet outp, int setting) : base(name, new TTAdres(0, 3, nr)) {
			mChk = chk;
			mOutp = outp;
			// The low nibble goes to setting 0 and the high nibble to setting 1: 0x21 gives 1 and
			// 2, and bits above bit 7 are dropped.
			mSetting[0] = setting & 0x0f;
			mSetting[1] = (setting & 0xf0) / 16;
		}

		public TTProcesFnc(string name, short nr) : base(name, new TTAdres(0, 3, nr)) {
			mChk = new TTFncSet();
			mOutp = new TTFncSet();
			// Default settings 2 and 1 pack to 0x12.
			mSetting[0] = 2;
			mSetting[1] = 1;
		}

		public int GetSetting() {
			// Inverse of the constructor split: settings 1 and 2 give 1 | 32 = 33 (0x21). Each
			// setting must stay within 0 to 15 to come through Clone unchanged, since Clone
			// repacks through this value.
			return mSetting[0] | (mSetting[1] * 16);
		}

		/// <summary>
		/// nr must be 0 or 1; other indexes throw IndexOutOfRangeException.
		/// </summary>
		public int GetSetting(int nr) {
			return mSetting[nr];
		}

		public void SetSetting(int nr, int sett) {
			mSetting[nr] = sett;
		}
        

        override public Object Clone() {
            return new TTProcesFnc(String.Copy(Name), mAdres.mNr, this.mChk.Clone(), this.mOutp.Clone(), this.GetSetting());
		}

        public override IEnumerable<TTFncSet> GetAllFunctionSets() {
            return new List<TTFncSet>{mChk,mOutp};
        }

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ShortNames shrtNms = new ShortNames();
            String txt = GetDisplayString(true, true, tabel);
            element.AddText(txt, 4, 1);
            element.AddBlankLine(6);
            FncSelector fncsel = new FncSelector();
            fncsel.setTables(tabel);
            fncsel.setFncSet(this.mChk, -1);            
            // Only the check selector gets parent function 3 and index 0; the output selector
            // below is given no parent settings.
            fncsel.setParentFnc(3);
            fncsel.setParentIndex(0);
            
            ResourceManager rm = new ResourceManager("be.cyladex.resources.Resources.TwoFunctionForm", typeof(ProsoftNames).Assembly);
            element.AddText(rm.GetString("FNC_PROCES3"), 3, 10);
            element.AddText(new String[]{fncsel.GetLevelString(), shrtNms.FncShort[this.mChk.mFnc], tabel.MakeString(this.mChk.mFnc, this.mChk.Load, this.mChk.Centrale)}, new int[]{20,90,130}, 3);           
            fncsel = new FncSelector();
            fncsel.setTables(tabel);
            fncsel.setFncSet(this.mOutp, -1);            
            element.AddText(rm.GetString("FNC_PROCES4"), 3, 10);
            element.AddText(new String[] { fncsel.GetLevelString(), shrtNms.FncShort[this.mOutp.mFnc], tabel.MakeString(this.mOutp.mFnc, this.mOutp.Load, this.mOutp.Centrale) }, new int[] { 20, 90, 130 }, 3);

            String s = "";
            // Setting 0 maps 0 and 1 to their own texts and every other value, including the
            // default 2, to PROCES_SETTING_3; setting 1 distinguishes only 0 from anything else.
            if (this.mSetting[0] == 0)
                s = rm.GetString("PROCES_SETTING_1");
            else if(this.mSetting[0] == 1) 
                s = rm.GetString("PROCES_SETTING_2");
            else
                s = rm.GetString("PROCES_SETTING_3");         
            element.AddData(rm.GetString("PROCES_SETTING_LABEL_1"),s, 3,10);

            if (this.mSetting[1] == 0)
                s = rm.GetString("PROCES_SETTING_4");
            else
                s = rm.GetString("PROCES_SETTING_5");
            element.AddData(rm.GetString("PROCES_SETTING_LABEL_2"), s, 3, 10);
            element.AddBlankLine();
        }
    }
}
