/*
 * Represents an access card with a numeric ID. It is bound either to one reader by bus address or,
 * when Reader is 255, to every reader, plus a zero-based button input on the reader. Ordering,
 * equality and hashing use the ID alone. ConvertToAccessRules turns the card into access rules
 * against readers already converted, ToString builds a fixed-width list line, and Print writes the
 * name, ID, reader and one-based input.
 */
namespace be.cyladex.nbtfile.doip
{
    using System;
    using System.Collections.Generic;
    using System.Resources;
    using System.Windows.Forms;
    using be.cyladex.nbtbase.classes;
    using be.cyladex.nbtfile.doip.interfaces;
    using be.cyladex.nbtfile.users;
    using be.cyladex.print.print;

    public class TTCard : IComparable, IPrintable
    {
        public string mName;
        public uint mID;
        public byte Reader;
        public byte Input;
        public int RequiredPages { get { return 1; } }

        /// <summary>
        /// With Reader, the central and bus form the reader's bus address when Reader is not 255;
        /// both default to 1.
        /// </summary>
        public byte mCentrale = 1;
        public byte mBus = 1;

        public TTCard()
        {
            mName = "";
            mID = 0;
            Reader = 255;
            Input = 0;
        }


        public TTCard(string Nm, uint Nr)
        {
            mName = Nm;
            mID = Nr;
            Reader = 255;
            Input = 0;
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public uint ID
        {
            get { return mID; }
            set { mID = value; }
        }

        public int CompareTo(object obj)
        {
            // obj must be a TTCard; cards sort ascending by ID.
            TTCard other = (TTCard)obj;
            if (other.ID < ID)
                return 1;
            else if (other.ID > ID)
                return -1;
            else
                return 0;
        }

        public override bool Equals(System.Object obj)
        {
            // A non-TTCard throws on the cast and a null throws on reading ID; both end in the
            // catch and return false.
            try
            {
                TTCard card = (TTCard)obj;
                if (card.ID == ID)
                    return true;
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public override int GetHashCode()
        {
            // Hash uses ID, matching Equals.
            return mID.GetHashCode();
        }

        /// <summary>
        /// Generates a list of accessrules for one card.
        /// </summary>
        /// <param name="readers"> The list of card readers already converted to accessrules </param>
        internal IEnumerable<AccessRule> ConvertToAccessRules(List<CardInputInterface> readers)
        {
            List<AccessRule> rules = new List<AccessRule>();
            // One rule per reader, so the result has as many rules as there are readers.
            if (this.Reader == 255)
            {
                foreach (var r in readers)
                {
                    // First check if there's a action code assigned to the button
                    // if there's no action code assigned, disable the input on the reader to prevent a seperate card device
                    TTFncSet f = r.GetButtonAtIndex(this.Input).getLFncSet();
                    if (f.mFnc != 0)
                        rules.Add(new AccessRule(r.Address, true, null, f));
                    else
                        rules.Add(new AccessRule(r.Address, false, null, null));
                }
            }
            else
            {
                // Only the first reader whose address matches gets a rule; with no match the list
                // is empty.
                BusAdres b = new BusAdres(mCentrale, mBus, Reader);
                foreach (var r in readers)
                {
                    if (r.Address.Equals(b))
                    {
                        rules.Add(new AccessRule(b, true, null, r.GetButtonAtIndex(this.Input).getLFncSet()));
                        break;
                    }
                }
            }
            return rules;
        }

        public override string ToString()
        {
            string ID;

            // Splits the ID into groups of thousands: 1234567 gives c 1, s 234, i 567, shown as
            // 1.234.567; 5007 gives s 5, i 7, shown as 5.007.
            uint c = (uint)Math.Abs((long)(this.ID / 1000000));
            uint s = (uint)Math.Abs((long)((this.ID - (uint)c * 1000000) / 1000));
            uint i = (uint)Math.Abs((long)(this.ID - ((uint)c * 1000 + s) * 1000));
            if (c != 0)
                ID = string.Format("{0:#0}", c) + "." + string.Format("{0:000}", s) + "." + string.Format("{0:000}", i);
            else if (s != 0)
                ID = string.Format("{0:##0}", s) + "." + string.Format("{0:000}", i);
            else
                ID = string.Format("{0:##0}", i);
            // Fixed-width columns: the ID right-aligned in 10, the name padded to 26, then the
            // reader (All or bus address) and the one-based input.
            string line = ID.PadLeft(10) + "  " + this.Name.PadRight(26);
            if (this.Reader == 255)
                line += "All " + (this.Input + 1);
            else
            {
                string busAdr = new BusAdres(mCentrale, mBus, Reader).ToString();
                line += busAdr.PadLeft(3) + " " + (this.Input + 1);
            }
            return line;
        }

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            // Labels come from the main form resources in the entry assembly; the all-readers text
            // comes from the shared resource assembly.
            ResourceManager rm = new ResourceManager("be.cyladex.prosoft.forms.FormMain", System.Reflection.Assembly.GetEntryAssembly());
            ResourceManager rm2 = new ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

            element.AddData(rm.GetString("lblName.Text"), this.mName, 4, 1);
            element.AddBlankLine(6);

            element.AddData(rm.GetString("lblId.Text"), "" + this.ID, 3, 1);

            string s = rm2.GetString("AllReaders");
            if (Reader != 255)
            {
                // A specific reader's name comes from the table's input interfaces, keyed by the
                // bus address hash.
                s = tabel.InputInterfaces[new BusAdres(mCentrale, mBus, Reader).GetHashCode()].Name;
            }
            // Input is stored zero-based and printed one-based.
            element.AddData(rm.GetString("lblReader.Text"), s, rm.GetString("lblFunction.Text"), "" + (this.Input + 1), 3, 6);
            element.AddBlankLine();
        }
    }
}
