/*
 * Models a mood that holds relay and dimmer levels and five extra function sets, and prints them
 * on a single page. Levels are kept per key in two sorted lists of 505-slot arrays, one for relays
 * and one for dimmers. Slots reset to 3 on creation, on Clear and when SetGlobal turns global mode
 * off. Print, Clone and GetHashCode read the same shared state that the setters write.
 */
using System;
using System.Resources;
using System.Collections.Generic;
using System.Drawing;
using be.cyladex.nbtbase.classes;
using be.cyladex.print.print;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.resources.Resources;

namespace be.cyladex.nbtfile.doip
{
    public class TTGeneralMood : TTScreenDevice, ICloneable, IPrintable
    {
        /// <summary>Regime modes a general mood can set, Last_sent to Off; Auto and Night follow them.</summary>
        public enum Modes { Last_sent = 0, Off = 2, Auto = 6, Night = 7 }

        #region Local Variables
        /// <summary>
        /// Relay levels per key, indexed by slot. Print starts at slot 1, so slot 0 is never
        /// printed. The key is passed to MakeString where a function set passes its Centrale.
        /// </summary>
        public SortedList<int, Int32[]> mRlvl;
        public SortedList<int, Int32[]> mDlvl;
        /// <summary>
        /// Extra function sets. Print reads exactly five entries, the size the second constructor
        /// creates.
        /// </summary>
        public TTFncSet[] mExtfncs;

        /// <summary>
        /// Localized strings for level names. It is public and may become null, so GetLevelString
        /// and Print recreate it before use.
        /// </summary>
        public ResourceManager RsmG = new ResourceManager(
            "be.cyladex.resources.Resources.GMDForm", typeof(ProsoftNames).Assembly);
       #endregion  

        public int RequiredPages
        {
            get
            {
                return 1;
            }
        }

        #region Constructors
        /// <summary>
        /// Stores the given lists and array by reference, so the caller and the mood share them.
        /// mGlobal keeps its default of false.
        /// </summary>
        public TTGeneralMood(SortedList<int, Int32[]> rl, SortedList<int, Int32[]> dl, TTFncSet[] fsa, String name, Int16 nr, Int32 room, Int32 icon, byte cen)
            : base(name, new TTAdres(cen, ClsGlb.TYPE_MOOD, nr), room, icon)
        {
            RsmG = new ResourceManager(
                     "be.cyladex.resources.Resources.GMDForm", typeof(ProsoftNames).Assembly);
            mRlvl = rl;
            mDlvl = dl;
            mExtfncs = fsa;
            Centrale = cen;
        }

        private bool mGlobal = false;

        public TTGeneralMood(String name, byte cen, short nr, bool glob)
            : base(name, new TTAdres(cen, ClsGlb.TYPE_MOOD, nr), 0, 0)
        {
            mGlobal = glob;

            RsmG = new ResourceManager(
                     "be.cyladex.resources.Resources.GMDForm", typeof(ProsoftNames).Assembly);
            mRlvl = new SortedList<int, Int32[]>();
            mDlvl = new SortedList<int, Int32[]>();
            // Creates keys 1 to 10. Clone relies on this contiguous 1-based numbering when it
            // copies levels by key.
            for (int j = 10, i = 1; i <= j; i++)
            {
                mRlvl.Add(i, new Int32[505]);
                for (int l = 0; l <= 504; l++)
                    mRlvl[i][l] = 3;

                mDlvl.Add(i, new Int32[505]);
                for (int k = 0; k <= 504; k++)
                    mDlvl[i][k] = 3;
            }
            mExtfncs = new TTFncSet[5];
            for (int i = 0; i < mExtfncs.Length; i++)
                mExtfncs[i] = new TTFncSet();


            Centrale = cen;
        }
        #endregion

        #region Accessors

        /// <summary>
        /// Resets both arrays of one existing key to 3. A missing key throws KeyNotFoundException.
        /// </summary>
        public void Clear(int key)
        {
            for (int l = 0; l <= 504; l++)
                mRlvl[key][l] = 3;

            for (int k = 0; k <= 504; k++)
                mDlvl[key][k] = 3;

        }

        #region Gets
        public int GetRelCount(int key)
        {
            return mRlvl[key].Length;
        }
        public int[] GetRelais(int key)
        {
            return mRlvl[key];
        }
        public int[] GetDimmers(int key)
        {
            return mDlvl[key];
        }

        public int GetRlvl(int index, int key)
        {
            return (int)mRlvl[key][index];
        }
        public int GetDlvl(int index, int key)
        {
            return (int)mDlvl[key][index];
        }
        public TTFncSet GetExtFncs(int index)
        {
            return (TTFncSet)mExtfncs[index];
        }
        #endregion

        #region Sets
        /// <summary>
        /// Replaces the stored array reference without copying it. An unknown key is silently
        /// ignored.
        /// </summary>
        public void SetRelais(int[] rel, int key)
        {
            if (mRlvl.ContainsKey(key))
                mRlvl[key] = rel;
        }
        public void SetDimmers(int[] dim, int key)
        {
            if (mRlvl.ContainsKey(key))
                mDlvl[key] = dim;
        }

        /// <summary>
        /// Writes one slot with no key or range check, so a bad key or an index outside 0 to 504
        /// throws.
        /// </summary>
        public void SetRlvl(int index, int value, int key)
        {
            mRlvl[key][index] = value;
        }
        public void SetDlvl(int index, int value, int key)
        {
            mDlvl[key][index] = value;
        }

        public void SetExtFncs(int index, TTFncSet value)
        {
            mExtfncs[index] = value;
        }
        #endregion

        public bool GetGlobal()
        {
            return mGlobal;
        }
        /// <summary>
        /// Turning global mode off resets the levels of every key except the one equal to Centrale.
        /// New 505-slot arrays filled with 3 are allocated for them. Turning it on changes no
        /// levels.
        /// </summary>
        public void SetGlobal(bool glob)
        {
            mGlobal = glob;
            if (!mGlobal)
            { 
                for (int i = 0; i < mRlvl.Count; i++)
                {
                    int key = mRlvl.Keys[i];

                    if (key !=  Centrale)
                    { 
                        mRlvl[key] = new int[505];
                        mDlvl[key] = new int[505];

                        for (int j = 0; j < mRlvl[key].Length; j++)
                        {
                            mRlvl[key][j] = 3;
                            mDlvl[key][j] = 3;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Packs Centrale into bits 24 and up, the mood type into bits 16 to 23, and Load into the
        /// low bits. Load values above 0xFFFF would overlap the type bits.
        /// </summary>
        public override int GetHashCode()
        {
            return Centrale << 24 | ClsGlb.TYPE_MOOD << 16 | (int)Load;
        }
        
                
        /// <summary>
        /// Builds the same packing as GetHashCode, so passing a mood's Centrale and Load yields its
        /// hash. For example, centralUnit 2 and load 5 give 0x02000000 | TYPE_MOOD &lt;&lt; 16 | 5.
        /// </summary>
        public static int GenerateLookUpKey(byte centralUnit, int load)
        {
            return  centralUnit << 24 | ClsGlb.TYPE_MOOD << 16 | load;
        }
        #endregion
        #region ICloneable Members

        /// <summary>
        /// Deep copy. The glob constructor allocates fresh arrays for keys 1 to 10, and levels are
        /// copied element by element for keys 1 to Count. Function sets are cloned individually, so
        /// the copy shares no arrays or sets with the original.
        /// </summary>
        public override Object Clone()
        {
            TTGeneralMood cl = new TTGeneralMood(Name, Centrale, mAdres.mNr, mGlobal);

            cl.Icon = Icon;
            cl.Room = Room;

            for (int i = 1; i <= mRlvl.Count; i++)
            {                
                for (int j = 0; j < mRlvl[i].Length; j++)
                    cl.mRlvl[i][j] = mRlvl[i][j];

                for (int j = 0; j < mDlvl[i].Length; j++)
                   cl.mDlvl[i][j] = mDlvl[i][j];
            }

            for (int i = 0; i < mExtfncs.Length; i++)
                cl.mExtfncs[i] = (TTFncSet)mExtfncs[i].Clone();
            return cl;
        }

        #endregion
        #region IPrintable Members
        /// <summary>
        /// Maps the off, on and uncoupled constants to localized names. Any other value is treated
        /// as a percentage, so 75 becomes "75%".
        /// </summary>
        public string GetLevelString(int lvl)
        {
            if (RsmG == null)
                RsmG = new ResourceManager(
                    "be.cyladex.resources.Resources.GMDForm", typeof(ProsoftNames).Assembly);
            switch (lvl)
            {

                case ClsGlb.lvlOFF:
                    return RsmG.GetString("OFF");
                case ClsGlb.lvlON:
                    return RsmG.GetString("ON");
                case ClsGlb.lvlUncoupled:
                    return RsmG.GetString("Uncoupled");
                default:
                    return lvl.ToString() + '%';
            }
        }
   
        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            return mExtfncs;
        }

        /// <summary>
        /// prints what can be seen on the moodform
        /// </summary>
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            if (RsmG == null)
                RsmG = new ResourceManager(
                    "be.cyladex.resources.Resources.GMDForm", typeof(ProsoftNames).Assembly);
           
            ShortNames rSN = new ShortNames();

            string madress = GetDisplayString(true, true, tabel);
            element.AddText(madress, 4, 1);
            element.AddBlankLine(6);
          

            //relais and dimmers
            foreach (int tableNr in mRlvl.Keys)
            {

                // Relay slots are listed with type 1 and dimmer slots with type 2 in MakeString.
                // Uncoupled slots are skipped, so only the levels that are coupled appear.
                for (int i = 1; i < mRlvl[tableNr].Length; i++)
                    if (mRlvl[tableNr][i] != ClsGlb.lvlUncoupled)
                        element.AddText(new String[] { GetLevelString(mRlvl[tableNr][i]), tabel.MakeString((1), i, tableNr) }, new int[] { 10, 80 }, 3);

                element.AddBlankLine(6);
                for (int i = 1; i < mDlvl[tableNr].Length; i++)
                    if (mDlvl[tableNr][i] != ClsGlb.lvlUncoupled)
                        element.AddText(new String[] { GetLevelString(mDlvl[tableNr][i]), tabel.MakeString((2), i, tableNr) }, new int[] { 10, 80 }, 3);
            }
            element.AddBlankLine(6);
            element.AddText(RsmG.GetString(""), 3, 10);

            //functions
            nbtfile.usercontrols.FncSelector rFncSel = new nbtfile.usercontrols.FncSelector();
            rFncSel.setTables(tabel);
            // Always prints five rows, matching the five function sets the constructors are
            // expected to supply.
            for (int i = (0); i < 5; i++)
            {
                rFncSel.setFncSet(mExtfncs[i], -1);
                element.AddText(new String[] {
                    rFncSel.GetLevelString(),
                    rSN.FncShort[(int)mExtfncs[i].mFnc],
                    tabel.MakeString(mExtfncs[i].mFnc,mExtfncs[i].Load, mExtfncs[i].Centrale) },
                    new int[] { 10, 80, 120, 5 }, 3);
            }

            element.AddBlankLine();
        }
        #endregion       
    }
}
