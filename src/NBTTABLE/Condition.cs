/*
 * Holds five condition slots, each with a value, a comparator and an output function set. A
 * condition byte packs the value into its low four bits and the comparator into its high four
 * bits. Accessors read and write the parts or the packed byte. GetCString and GetLString turn
 * small codes into a comparison sign or a localized OR/AND word, and ConvertToTTCondition copies
 * every slot into the table's condition object.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;

using be.cyladex.print.print;

using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;

namespace NBTTABLE
{
    //=================================================================================
    // De klasse Condition legt het gebruik van Kopschakelaars en boven-
    // geschakelde functies vast in onderlinge samenhang met 1 en- of of-opdracht
    // De output kan verschillende outputs op verschillende van de 7 manieren 
    // configureren
    // Condition=(outputs,leveljump,condbyte)
    // Ondersteund 5 condities
    //=================================================================================
    [Serializable()]
    public class Condition : TTObject, ICloneable, IPrintable
    {
        private int[] mCondition;

        private int[] mLogic;

        private FncSet[] mOutp;

        public int RequiredPages
        {
            get
            {
                return 1;
            }
        }

        public Condition(String name) : base(name)
        {
            mOutp = new FncSet[5];
            for (int i = 0; i < 5; i++) mOutp[i] = new FncSet();

            mCondition = new int[5];
            mLogic = new int[5];
        }

        /// <summary>
        /// Splits each of the first five condition bytes, e.g. 0x23 gives value 3 and comparator 2;
        /// the outp array reference is kept as passed.
        /// </summary>
        public Condition(String name, FncSet[] outp, int[] condition)
            : base(name)
        {
            mOutp = outp;
            mCondition = new int[5];
            mLogic = new int[5];
            for (int i = 0; i < 5; i++)
            {
                //actual value	
                mCondition[i] = (condition[i] & 0x0f);
                //comparator greater-less-equal
                mLogic[i] = (condition[i] & 0xf0) / 16;
            }
        }

        public Condition()
            : base("")
        {
            mOutp = new FncSet[5];
            for (int i = 0; i < 5; i++) mOutp[i] = new FncSet();

            mCondition = new int[5];
            mLogic = new int[5];
        }

        /// <summary>
        /// An index of 5 or more returns 0 instead of throwing, but a negative index still throws.
        /// </summary>
        public int GetCondition(int index)
        {
            if (index < 5)
                return mCondition[index];
            else
                return 0;
        }

        public int GetLogic(int index)
        {
            if (index < 5)
                return mLogic[index];
            else
                return 0;
        }

        /// <summary>
        /// Before packing, a comparator of 2, and any comparator in slot 0, is cleared to 0 in the
        /// stored array, so reading the byte also changes the object. Example: value 5 with
        /// comparator 1 gives 5 + 16 = 21 (0x15); with comparator 2 it gives 5.
        /// </summary>
        public int GetConditionByte(int index)
        {
            if (mLogic[index] == 2 || index == 0) mLogic[index] = 0;
            return mCondition[index] + (mLogic[index] * 16);
        }

        public FncSet GetOutput(int index)
        {
            return mOutp[index];
        }

        public void SetOutput(int index, FncSet val)
        {
            mOutp[index] = val;
        }

        internal void SetCondition(int nr, int val)
        {
            if (nr < 5)
                mCondition[nr] = val;
        }

        internal void setLogic(int index, int val)
        {
            if (index < 5)
                mLogic[index] = val;
        }

        /// <summary>
        /// Bits above the low byte are dropped, e.g. 0x123 stores value 3 and comparator 2.
        /// </summary>
        public void SetConditionByte(int nr, int val)
        {
            mCondition[nr] = val & 0x0f;
            mLogic[nr] = (val & 0xf0) / 16;
        }

        public Condition Clone()
        {
            BinaryFormatter b = new BinaryFormatter();
            MemoryStream s = new MemoryStream();
            b.Serialize(s, this);

            s.Position = 0;
            return (Condition)b.Deserialize(s);
        }

        /// <summary>
        /// Any code outside 0 to 4 gives an empty string.
        /// </summary>
        public string GetCString(int val)
        {
            switch (val)
            {
                case 0:
                    return "=";
                case 1:
                    return ">";
                case 2:
                    return "<";
                case 3:
                    return ">=";
                case 4:
                    return "<=";
                default:
                    return "";
            }
        }

        public string GetLString(int val)
        {
            ResourceManager RsmL = new ResourceManager("be.cyladex.resources.Resources.ConditionForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            if (val == 0)
                return RsmL.GetString("OR");
            else if (val == 1)
                return RsmL.GetString("AND");
            else
                return "";
        }

        public void Print(PrintElement element, be.cyladex.nbtfile.doip.DoipTable tabel, int key, bool extended, int page)
        {
            //In version 1.5 removed because does not print much useful info

        }

        /// <summary>
        /// For each slot, the output set is converted through GConvertor with the table, and the
        /// comparator and value are copied as they are; the central number comes from the inherited
        /// mCentrale.
        /// </summary>
        internal TTCondition ConvertToTTCondition(DoipTable doipt, short nr)
        {
            TTCondition ttTemp = new TTCondition(Name,nr);
            ttTemp.Centrale = (byte)this.mCentrale;
            for(int i = 0; i < 5; i++)
            {
                ttTemp.SetOutput(i, GConvertor.ConvertFncSet(this.mOutp[i], false, 0, true, doipt));
                ttTemp.setLogic(i, this.mLogic[i]);
                ttTemp.SetCondition(i, (byte)this.mCondition[i]);
            }

            return ttTemp;
        }
    }
}
