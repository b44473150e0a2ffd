/*
 * Holds a named display message made of two text lines, a beep count and a number mTp that selects
 * either an alarm (0) or a message tied to an input interface. The getters and setters read and
 * write the four fields directly. Clone makes a deep copy through a binary serialization round
 * trip. Print writes one page whose header is built from short name 54 and the key.
 * ConvetToTTMessage turns the object into a TTMessage whose type and interface list depend on mTp.
 */
using System;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using be.cyladex.nbtbase.classes;
using OpusTable;
using be.cyladex.print.print;
using System.Resources;
using be.cyladex.nbtfile.doip;
using System.Collections.Generic;
using be.cyladex.resources.Resources;
using be.cyladex.nbtfile.doip.motors;

namespace NBTTABLE
{
    [Serializable()]
    public class Message : TTObject, ICloneable, IPrintable
    {
        string mText1;
        string mText2;
        /// <summary>
        /// Zero means alarm. Any other value is used as a key into the table's InputInterfaces when
        /// printing and into the LcdInfo list when converting.
        /// </summary>
        int mTp;
        int mBeeps;

        public int RequiredPages
        {
            get { return 1; }
        }

        public Message(string name, string text1, string text2, int tp, int beeps) : base(name)
        {
            this.mText1 = text1;
            this.mText2 = text2;
            this.mTp = tp;
            this.mBeeps = beeps;
        }

        public Message()
            : base("Message")
        {
            this.mText1 = "";
            this.mText2 = "";
            this.mBeeps = 0;
            this.mTp = 0;
        }

        public Message(string name)
            : base(name)
        {
            this.mText1 = "";
            this.mText2 = "";
            this.mBeeps = 0;
            this.mTp = 0;
        }

        public int GetTp()
        {
            return this.mTp;
        }

        public String GetText1()
        {
            return this.mText1;
        }

        public String GetText2()
        {
            return this.mText2;
        }

        public int GetBeeps()
        {
            return this.mBeeps;
        }

        public void SetText1(String txt)
        {
            this.mText1 = txt;
        }

        public void SetText2(String txt)
        {
            this.mText2 = txt;
        }

        public void SetTp(int tp)
        {
            this.mTp = tp;
        }

        public void SetBeeps(int beeps)
        {
            this.mBeeps = beeps;
        }

        public Message Clone()
        {
            //Serialize the source.
            BinaryFormatter bf = new BinaryFormatter();
            // The serialize-then-deserialize round trip copies the whole object graph rather than
            // references, which works only because this class is marked serializable.
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, this);

            //Create a copy using deserialization.
            ms.Position = 0;
            return (Message)bf.Deserialize(ms);
        }

        #region Printable methods

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ResourceManager rm = new ResourceManager("be.cyladex.resources.Resources.MessageForm", typeof(ProsoftNames).Assembly);
            
            ShortNames sn = new ShortNames();
            // With key 7 the padded part is "07", so the header is short name 54, a space, "07",
            // then the table's text for function 54 and that key.
            string first = sn.FncShort[54] + " " + (key.ToString()).PadLeft(2, '0');

            first += " " + tabel.MakeString(54, key, -1);
            element.AddText(first, 4, 1);
            element.AddBlankLine(6);
            // When mTp is 0 only the ALARM label is printed. Otherwise the label shows mTp and the
            // Name of InputInterfaces[mTp], so mTp must be a valid key there.
            if (this.mTp == 0) element.AddText(rm.GetString("ALARM"), 3, 10);
            else element.AddText(rm.GetString("MESSAGE") + " " + this.mTp + " " + tabel.InputInterfaces[this.mTp].Name, 3, 10);
            element.AddData(rm.GetString("Line1"), this.mText1, 3, 10);
            element.AddData(rm.GetString("Line2"), this.mText2, 3, 10);
            element.AddData(rm.GetString("Beeps"), this.mBeeps.ToString(), 3, 10);
            element.AddBlankLine();
        }   
        #endregion

        /// <summary>
        /// With mTp of 3, for example, the result gets a one-entry list keyed 3 holding LcdInfo(3,
        /// true) and type ADR_LCD. When mTp is 0 the type is ADR_ALARM and the interface list is
        /// left as the TTMessage constructor set it.
        /// </summary>
        internal TTMessage ConvetToTTMessage(short nr)
        {
            TTMessage m = new TTMessage(this.Name, nr, mText1, mText2, mBeeps);

            if(this.mTp != 0)      
            {
                SortedList<int, LcdInfo> list = new SortedList<int, LcdInfo>();
                list.Add(this.mTp, new LcdInfo(this.mTp,true));
                m.mInterfaces = list;
                m.mMessageType = TTMessage.MessageType.ADR_LCD;
            }
            else
            {
                m.mMessageType = TTMessage.MessageType.ADR_ALARM;
            }
            return m;
        }
    }
}
