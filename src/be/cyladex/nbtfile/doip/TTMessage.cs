/*
 * Models a message with two text lines and a beep count, shown as a plain message, an alarm or an
 * email according to mMessageType. mInterfaces lists the display interfaces and GUI tables that
 * may show it, each keyed by interface key with an LcdInfo holding its visibility. CheckLcdInfo
 * keeps that list in step with the project's current interfaces. Print lists recipients by kind:
 * addresses with subject and body for EMAIL, otherwise the visible interfaces with both lines and
 * the beep count.
 */
namespace be.cyladex.nbtfile.doip {
	using be.cyladex.nbtbase.classes;
	using be.cyladex.nbtbase.constants;
	using System;
	using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using be.cyladex.print.print;
    using System.Resources;
    using be.cyladex.resources.Resources;
    using be.cyladex.guitable.guitable;

    public class TTMessage : TTDevice, ICloneable, IPrintable {
		private string mText1;
		private string mText2;
		private int mBeeps;

		public const byte MESSAGE = 0;
		public const byte ALARM = 1;
		public const byte EMAIL = 2;

		/// <summary>Message kinds under the names older files and converters use.</summary>
		public static class MessageType
		{
			public const byte LCD = MESSAGE, ADR_LCD = MESSAGE, Alpha = MESSAGE, InBox = ALARM, ADR_ALARM = ALARM, WhatsApp = EMAIL;
		}


		/// <summary>
		/// A key whose bits 8 to 15 equal 5 belongs to a GUI table; Print uses this to choose
		/// between the GUI table list and the input interfaces.
		/// </summary>
		public SortedList<int,LcdInfo> mInterfaces = new SortedList<int, LcdInfo>();
        public List<string> mEMailAdressen = new List<string>();

        /// <summary>
        /// Print writes no kind label for a value other than MESSAGE, ALARM or EMAIL, but still
        /// lists interfaces and lines.
        /// </summary>
        public byte mMessageType = MESSAGE;


        public int RequiredPages { get { return 1; } }

        public TTMessage(String name, short nr, string text1, string text2, int beeps) : base(name, new TTAdres(0, (byte)Functions.TPDISP, nr)) {
			mText1 = text1;
			mText2 = text2;
			mBeeps = beeps;
		}

        public TTMessage(short nr)
            : base("Message", new TTAdres(0, (byte)Functions.TPDISP, nr))
        {
            mText1 = "";
            mText2 = "";
            mBeeps = 0;
        }
        public TTMessage(String name, short nr)
            : base(name, new TTAdres(0, (byte)Functions.TPDISP, nr))
        {
            mText1 = "";
            mText2 = "";
            mBeeps = 0;
        }

		public string GetText1() {
			return mText1;
		}

		public string GetText2() {
			return mText2;
		}

		public int GetBeeps() {
			return mBeeps;
		}

		public void SetText1(string txt) {
			mText1 = txt;
		}

		public void SetText2(string txt) {
			mText2 = txt;
		}

		public void SetBeeps(int beeps) {
			mBeeps = beeps;
		}
		
		override public Object Clone() {
			// Interfaces are re-keyed by each entry's own mKey rather than by its list key, so two
			// entries with the same mKey would make Add throw.
			TTMessage message = new TTMessage(Name, mAdres.mNr, mText1, mText2, mBeeps);
			SortedList<int,LcdInfo> interfaces = new SortedList<int,LcdInfo>();
			foreach (LcdInfo info in mInterfaces.Values)
				interfaces.Add(info.mKey,info.Clone());
			
			foreach (String adres in mEMailAdressen) {
				message.mEMailAdressen.Add(String.Copy(adres));
            }
            
			message.mInterfaces = interfaces;
            message.mMessageType = this.mMessageType;
			return message;
		}

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ResourceManager rm = new ResourceManager("be.cyladex.resources.Resources.MessageForm", typeof(ProsoftNames).Assembly);
            ShortNames shrtNms = new ShortNames();
            String txt = shrtNms.FncShort[(int)Functions.TPDISP] + " " + key.ToString().PadLeft(2, '0');
            txt += " " + tabel.MakeString((int)Functions.TPDISP, key,-1);
            element.AddText(txt, 4, 1);
            element.AddBlankLine(6);
            // Email messages use mText1 as subject and mText2 as body and leave interfaces and
            // beeps out.
            if (this.mMessageType == EMAIL)
            {
                element.AddText(rm.GetString("Email"), 3, 10);
                foreach (String email in this.mEMailAdressen)
                {
                    element.AddText(email, 5, 20);
                }
                element.AddData(rm.GetString("Subject"), this.mText1, 3, 10);
                element.AddData(rm.GetString("Body"), this.mText2, 3, 10);
            }
            else
            {
                if (this.mMessageType == ALARM)
                    element.AddText(rm.GetString("ALARM"), 3, 10);
                else if (this.mMessageType == MESSAGE)
                    element.AddText(rm.GetString("MESSAGE"), 3, 10);
                foreach (LcdInfo ii in this.mInterfaces.Values)
                {                    
                        if (ii.mVisible == true)
                        {
                            int tmpKey = ii.mKey;
                            // Bits 8 to 15 give the key's kind: key 0x0503 yields (0x0500 >> 8) =
                            // 5, a GUI table; GUI keys missing from tabel.guis are skipped without
                            // output.
                            int type = (tmpKey & 0x0000ff00) >> 8;
                            if (type == 5) {
                                if (!tabel.guis.ContainsKey(tmpKey))
                                {
                                    continue;
                                }
                                DoipGuiTable guitable = tabel.guis[tmpKey];
                                string pref = "";
                                // The prefix depends on the GUI table's TDS value; an unlisted
                                // value leaves no prefix.
                                if (guitable.TDS == 15100)
                                    pref = "GUI: ";
                                else if (guitable.TDS == 15101)
                                    pref = "ATMOS: ";
                                else if (guitable.TDS == 15105)
                                    pref = "GUI+: ";
                                else if (guitable.TDS == 15111)
                                    pref = "Control Tower: ";
                                
                                element.AddText(pref + guitable.GetName(), 5, 20);
                                
                            } else {
                                
                                // Non-GUI keys are assumed to exist in InputInterfaces as a table key
                                // or a display key; a missing key throws.
                                InputInterface iii = tabel.InputInterfaces.ContainsKey(tmpKey)
                                    ? tabel.InputInterfaces[tmpKey]
                                    : tabel.InputInterfaces.First(x => x.Value.GetDisplayKey() == tmpKey).Value;
                                // With more than one central unit the address uses ToString(true),
                                // otherwise plain ToString().
                                if (tabel.Centrales.Count > 1)
                                    element.AddText(iii.Address.ToString(true) + " " + iii.Name, 5, 20);
                                else
                                    element.AddText(iii.Address.ToString() + " " + iii.Name, 5, 20);
                            }
                        }
                    
                }                                    
                element.AddData(rm.GetString("Line1"), this.mText1, 3, 10);
                element.AddData(rm.GetString("Line2"), this.mText2, 3, 10);
                element.AddData(rm.GetString("Beeps"), this.mBeeps.ToString(), 3, 10);
            }
            element.AddBlankLine();
        }

        /// <summary>
        /// Syncs mInterfaces with the current input interfaces and GUI tables in two passes: first
        /// add what is missing, then drop what no longer qualifies. New entries get newvisible,
        /// while entries already present keep their visibility.
        /// </summary>
        public void CheckLcdInfo(TTSortedList<int, InputInterface> iinterfaces, SortedList<int,DoipGuiTable> guitables, bool newvisible)
        {
            foreach (KeyValuePair<int, InputInterface> kvp in iinterfaces)
            {                
                if (kvp.Value.IsMessageTP()){
                    // A message interface is keyed by its display key, or by its table key when
                    // the display key is -1; table key 12 with display key -1 is stored as 12.
                    int key = kvp.Value.GetDisplayKey();
                    if (key == -1)
                        key = kvp.Key;
                    if (!mInterfaces.ContainsKey(key)) {                        
                        mInterfaces.Add(key, new LcdInfo(key, newvisible));
                    }
                }
            }
            foreach (KeyValuePair<int, DoipGuiTable> kvp in guitables)
            {
                if (!mInterfaces.ContainsKey(kvp.Key)) {
                    mInterfaces.Add(kvp.Key, new LcdInfo(kvp.Key, newvisible));
                }
            }

            // Removing shifts later keys down one index, so i is decremented to check the same
            // index again; a foreach here would throw on the change.
            for (int i = 0; i < this.mInterfaces.Count; i++)
            {
                int key = mInterfaces.Keys[i];
                
                // An entry is removed when it is not a GUI table key and either no input interface
                // has it as table or display key, or the interface under that table key is not a
                // message interface.
                if ((!iinterfaces.ContainsKey(key) && !iinterfaces.Any(x=> x.Value.GetDisplayKey() == key)
                        || iinterfaces.ContainsKey(key) && !iinterfaces[key].IsMessageTP())
                        && !guitables.ContainsKey(key)){
                    mInterfaces.Remove(key);
                    i--;
                }
            }
        }
        
    }
}
