/*
 * Flag device on central unit 0 with function 15, numbered by nr, that prints on one page. Print
 * writes the abbreviation for function 15, the key padded to two digits and the table's text for
 * that flag, followed by a blank line.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.print.print;
using System;

namespace be.cyladex.nbtfile.doip
{
    public class TTFlag : TTScreenDevice, ICloneable, IPrintable
    {
        public int RequiredPages
        {
            get
            {
                return 1;
            }
        }

        public TTFlag(string name, short nr)
            : base(name, new TTAdres(0, 15, nr), 0, 0)
        {
        }

        public TTFlag(string name, short nr, int room, int icon)
            : base(name, new TTAdres(0, 15, nr), room, icon)
        {
        }

        public override object Clone()
        {
            // Copies the name, number, room and icon into a new flag with a new address.
            return new TTFlag(string.Copy(Name), mAdres.mNr, Room, Icon);
        }

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ShortNames shortNames = new ShortNames();
            // For example, key 7 gives the abbreviation followed by " 07".
            string text = shortNames.FncShort[15] + " " + key.ToString().PadLeft(2, '0');
            text = text + " " + tabel.MakeString(15, key, -1);
            element.AddText(text, 3, 1);
            element.AddBlankLine();
        }
    }
}
