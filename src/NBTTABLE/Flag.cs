/*
 * Represents a flag as a named function with a room and an icon and no other data; it prints one
 * line for its key and converts into the table's flag record.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using be.cyladex.print.print;

using be.cyladex.nbtbase.classes;

namespace NBTTABLE
{
    //========================================================================
    // Configuratie van een vlag
    // wordt door tijdshandeling of vele andere functies gebruikt
    // kan alleen een aan en uit staan in nieuwere software
    //========================================================================
    [Serializable()]
    public class Flag : Function, ICloneable, IPrintable
    {
        public int RequiredPages
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Takes room before icon, while the Function constructor takes icon before room; the call
        /// maps each argument to its own field.
        /// </summary>
        public Flag(String name, int room, int icon) : base(name, icon, room)
        {
        }

        public Flag(String name)
            : base(name)
        {
        }

        public Flag Clone()
        {
            BinaryFormatter b = new BinaryFormatter();
            MemoryStream s = new MemoryStream();
            b.Serialize(s, this);

            s.Position = 0;
            return (Flag)b.Deserialize(s);
        }

        public void Print(PrintElement element, be.cyladex.nbtfile.doip.DoipTable tabel, int key, bool extended, int page)
        {
            be.cyladex.nbtbase.classes.ShortNames SN = new be.cyladex.nbtbase.classes.ShortNames();

            // The line starts with the short name of function code 15 and the key padded to two
            // digits, e.g. key 7 gives "07". The table's text for that code and key follows.
            String strTemp = SN.FncShort[15] + " " + key.ToString().PadLeft(2, '0');

            strTemp += " " + tabel.MakeString(15, key, -1);

            element.AddText(strTemp, 3, 1);
            element.AddBlankLine();
        }

        internal be.cyladex.nbtfile.doip.TTFlag ConvertToTTFlag(int nr)
        {
            return new be.cyladex.nbtfile.doip.TTFlag(Name, (short)nr, mRoom, mIcon);
        }
    }
}
