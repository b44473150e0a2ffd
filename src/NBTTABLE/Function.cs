/*
 * Defines the base for named functions with a room and an icon, a keyed list of such functions,
 * and the general mood. The mood sets relay and dimmer channels and also holds extra function
 * sets. FunctionList is keyed by Int32, answers lookups for missing keys with 0 or an empty name,
 * and clones itself by cloning each value. GeneralMood stores its levels in arrays where 3 means
 * uncoupled, turns levels into localized text, and copies everything into the table's mood record.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using be.cyladex.print.print;

using be.cyladex.nbtbase.classes;
using System.Drawing;

namespace NBTTABLE
{
    //========================================================================
    // Deze klasse laat het toe om algemene functies te beschrijven
    // een algemene functie omvat all functies uit de Teleterm lijst 
    // Behalve de opdrachten etc...
    // functie=(name,icon,room,funcdetails)
    //========================================================================
    [Serializable()]
    public class Function : TTObject, ICloneable
    {
        protected int mRoom;

        protected int mIcon;

        public Function(String name) : base(name)
        {
            mRoom = 0;
            mIcon = 0;
        }

        public Function(String name, int icon, int room) : base(name)
        {
            mRoom = room;
            mIcon = icon;
        }

        public int GetRoom()
        {
            return mRoom;
        }

        public int GetIcon()
        {
            return mIcon;
        }

        public void SetRoom(int room)
        {
            mRoom = room;
        }

        public void SetIcon(int icon)
        {
            mIcon = icon;
        }
    }
//=========================================================================================================
    //========================================================================
    // Deze klasse laat de ondersteuning toe van een algemene List
    // Deze class is serializeerbaar, zodat we hem op files kunnen bijhouden
    // Dit is enkel een wrapper
    //========================================================================
    [Serializable()]
    public class FunctionList<TKey, TValue> : ObjectList<Int32, TValue> where TValue: Function, ICloneable
    {
        public FunctionList(Int32 grootte) : base(grootte)
        {
        }

        public FunctionList()
        {
        }

        /// <summary>
        /// A missing key gives 0 rather than an exception, so 0 cannot be told apart from a stored
        /// icon or room of 0.
        /// </summary>
        public Int32 GetIcon(Int32 Ld)
        {
            if (this.ContainsKey(Ld))
            {
                return this[Ld].GetIcon();
            }
            else
                return 0;
        }

        public Int32 GetRoom(Int32 Ld)
        {
            if (this.ContainsKey(Ld))
            {
                return this[Ld].GetRoom();
            }
            else
                return 0;
        }

        /// <summary>
        /// Reads the value through its position from IndexOfKey; a missing key gives an empty
        /// string.
        /// </summary>
        public String GetName(Int32 Ld)
        {
            if (this.ContainsKey(Ld))
                return this.Values[IndexOfKey(Ld)].Name;
            else
                return "";
        }

        //=========================================================================
        // Doel:
        //    Via deze methode is het mogelijk om een diepecopie te maken van alle 
        //    functies
        //=========================================================================
        public FunctionList<int, TValue> Clone()
        {
            // The new list starts empty and gets each key with a clone of its value, so the copy
            // is only as deep as each value's Clone.
            FunctionList<int, TValue> fcloon = new FunctionList<int, TValue>();

            fcloon.Clear();

            for (Int32 i = 0; i < this.Count; i++)
            {
                fcloon.Add(this.Keys[i], (TValue)this.Values[i].Clone());
            }

            return fcloon;
        }

        /// <summary>
        /// Scans every key and returns the one whose position equals Index, or -1 when no key has
        /// that position, e.g. an index equal to Count.
        /// </summary>
        public Int32 GetKeyViaIndex(Int32 Index)
        {
            Int32 temp = -1;

            foreach (Int32 key in this.Keys)
            {
                if (this.IndexOfKey(key) == Index)
                {
                    temp = key;
                    break;
                }
            }

            return temp;
        }
    }
//=========================================================================================================

    //========================================================================
    // Deze klasse laat het toe om algemene functies te beschrijven
    // een algemene functie omvat all functies uit de Teleterm lijst 
    // Behalve de opdrachten etc...
    // functie=(name,icon,room,funcdetails)
    //========================================================================
    [Serializable()]
    public class GeneralMood : Function, ICloneable, IPrintable
    {
        /// <summary>Level of a channel the mood leaves as it is (uncoupled).</summary>
        public const int ACTION_NOCHANGE = 3;

        private int[] mRlvl;

        private int[] mDlvl;

        private FncSet[] mExtfncs;

        /// <summary>
        /// The field is not serialized, so a deserialized mood has it set to null; Clone and
        /// GetLevelString create the manager again.
        /// </summary>
        [NonSerialized()]
        public System.Resources.ResourceManager RsmG = new System.Resources.ResourceManager("be.cyladex.resources.Resources.GMDForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

        public int RequiredPages
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Keeps the passed arrays themselves, and their lengths set how many relays, dimmers and
        /// extra sets the mood has.
        /// </summary>
        public GeneralMood(int[] rl, int[] dl, FncSet[] fsa, string name, int room, int icon) : base(name, icon, room)
        {
            RsmG = new System.Resources.ResourceManager("be.cyladex.resources.Resources.GMDForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            mRlvl = rl;
            mDlvl = dl;
            mExtfncs = fsa;
        }

        /// <summary>
        /// Fills 505 relay levels and 505 dimmer levels with 3, the uncoupled level, and adds five
        /// empty extra function sets.
        /// </summary>
        public GeneralMood(String name)
            : base(name)
        {
            RsmG = new System.Resources.ResourceManager("be.cyladex.resources.Resources.GMDForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            mRlvl = new int[505];
            for (int counter = 0; counter <= 504; counter++) mRlvl[counter] = 3;

            mDlvl = new int[505];
            for (int counter = 0; counter <= 504; counter++) mDlvl[counter] = 3;

            mExtfncs = new FncSet[5];
            for (int counter = 0; counter < mExtfncs.Length; counter++) mExtfncs[counter] = new FncSet();
        }

        /// <summary>
        /// Counts relay levels only, from the array's length: 505 for a mood built from a name
        /// alone.
        /// </summary>
        public int GetRelCount()
        {
            return mRlvl.Length;
        }

        /// <summary>
        /// These getters return the live arrays, so a change made by the caller changes the mood.
        /// </summary>
        public int[] GetRelais()
        {
            return mRlvl;
        }

        public int[] GetDimmers()
        {
            return mDlvl;
        }

        public void SetRelais(int[] rel)
        {
            mRlvl = rel;
        }

        public void SetDimmers(int[] dim)
        {
            mDlvl = dim;
        }

        public int GetRlvl(int index)
        {
            return mRlvl[index];
        }

        public int GetDlvl(int index)
        {
            return mDlvl[index];
        }

        public FncSet GetExtFncs(int index)
        {
            return mExtfncs[index];
        }

        public void SetRlvl(int index, int value)
        {
            mRlvl[index] = value;
        }

        public void SetDlvl(int index, int value)
        {
            mDlvl[index] = value;
        }

        public void SetExtFncs(int index, FncSet value)
        {
            mExtfncs[index] = value;
        }

        /// <summary>
        /// After the deep copy the resource manager is rebuilt, because the non-serialized field
        /// comes back null.
        /// </summary>
        public GeneralMood Clone()
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            MemoryStream s = new MemoryStream();
            b.Serialize(s, this);

            s.Position = 0;
            GeneralMood temp = (GeneralMood)b.Deserialize(s);
            temp.RsmG = new System.Resources.ResourceManager("be.cyladex.resources.Resources.GMDForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            return temp;
        }

        /// <summary>
        /// Maps 0 to the localized OFF text, 255 to ON and 3 to Uncoupled; any other level becomes
        /// a percentage from ConvertDimValToPerc followed by " %".
        /// </summary>
        public string GetLevelString(int lvl)
        {
            if (RsmG == null) RsmG = new System.Resources.ResourceManager("be.cyladex.resources.Resources.GMDForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            if (lvl == 0) return RsmG.GetString("OFF");
            else if (lvl == 255 ) return RsmG.GetString("ON");
            else if (lvl == 3) return RsmG.GetString("Uncoupled");
            else return ProsoftClass.ConvertDimValToPerc(lvl) + " %";
        }

        public void Print(PrintElement element, be.cyladex.nbtfile.doip.DoipTable tabel, int key, bool extended, int page)
        {
            //In version 1.5 removed because does not print much useful info

        }

        /// <summary>
        /// Levels go into row 1 of the record's level arrays, so those rows must hold at least as
        /// many entries as this mood. Extra sets are converted for the record's number of slots, so
        /// this mood needs at least that many.
        /// </summary>
        internal be.cyladex.nbtfile.doip.TTGeneralMood ConvertToTTGeneralMood(be.cyladex.nbtfile.doip.DoipTable doipt, int nr)
        {
            be.cyladex.nbtfile.doip.TTGeneralMood t = new be.cyladex.nbtfile.doip.TTGeneralMood(Name, (byte)1, (short)nr, false);
            t.Icon = mIcon;
            t.Room = mRoom;

            for (int i = 0; i < mRlvl.Length; i++) t.mRlvl[1][i] = this.mRlvl[i];
            for (int i = 0; i < mDlvl.Length; i++) t.mDlvl[1][i] = this.mDlvl[i];

            for (int i = 0; i < t.mExtfncs.Length; i++) t.mExtfncs[i] = be.cyladex.nbtfile.doip.GConvertor.ConvertFncSet(this.mExtfncs[i], doipt);

            return t;
        }
    }
//=========================================================================================================
}
