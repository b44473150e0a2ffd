/*
 * Serves the Servus, Illus and Servus_Input touch-panel kinds. IsLCDTP, IsBeepTP and HasAudSens
 * return true for every kind. The kind chooses the button layout, the picture and the TDS number.
 * The display info is a single header line naming the screen. Deleting the interface runs the base
 * cleanup first, then drops its entry from table.servussen, which is keyed by the address hash.
 */
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;
using System.Resources;
using System.Drawing;
using System.Collections.Generic;
using be.cyladex.print.print;
using be.cyladex.nbtfile;

namespace be.cyladex.nbtfile.doip.interfaces
{
    public class ServusIllusInterface : InputInterface
    {
        internal ServusIllusInterface(int kind, bool fillDefaults)
            : base(kind, fillDefaults)
        {
        }

        internal override TTButton CreateButtonForIndex(int i)
        {
            // Only the Servus and Illus kinds have a touch button at index 0; Servus_Input gets
            // remote-only buttons throughout.
            if (Kind == Interfaces.Servus || Kind == Interfaces.Illus)
            {
                // For Servus and Illus, index 0 gives a TouchPanelButton and index 1 or higher
                // falls through to RemoteOnlyButton.
                if (i == 0)
                    return new TouchPanelButton();
            }
            return new RemoteOnlyButton();
        }

        protected override void SetStartOffsets_Internal(InputStartOffsets offsets)
        {
            // Only the input start is taken from the offsets; no other start offset is set here.
            InpStart = offsets.InpStart;
            //no call the original. it uses sensors, and other paticular stuff
        }

        public override bool IsLCDTP()
        {
            return true;
        }

        internal override bool IsBeepTP()
        {
            return true;
        }

        public override bool HasAudSens()
        {
            return true;
        }

        internal override void WriteDisplayInfo(NbtStreamWriter stwr, DoipTable table)
        {
            // The line holds the write action, the text-button function, the address hash and the
            // label "Screen on" plus the name; no data line follows it here.
            stwr.WriteLine("+;" + ((int)NBT_ACTION.WRITE_SET).ToString() + ";" + ((int)NBT_FUNC.SET_TP_TEXT_BUTTON).ToString() + ";" + Address.GetHashCodeNC().ToString() + ";Screen on " + Name);
        }
        
        public override Image GetImage(ResourceManager RsmPic)
        {
            Image img = null;
            // Any kind not listed leaves img null.
            switch (Kind)
            {
                case Interfaces.Illus:
                    img = (Image)RsmPic.GetObject("TDS12061");
                    break;
                case Interfaces.Servus:
                    img = (Image)RsmPic.GetObject("TDS12110");
                    break;
                case Interfaces.Servus_Input:
                    img = (Image)RsmPic.GetObject("TDS14050");
                    break;
            }
            return img;
        }

        public override void PrepareForDelete(DoipTable table)
        {
            // The base cleanup runs before the Servus entry is removed; if there is no entry,
            // nothing is removed.
            base.PrepareForDelete(table);
            // The Servus entry is keyed by the address hash and removed on delete.
            if (table.servussen.ContainsKey(Address.GetHashCode()))
                table.servussen.Remove(Address.GetHashCode());
        }
        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page)
        {
            // Indexes 0 to 7 are always printed with only the short-press flag set, whatever the
            // button count.
            for (int i = 0; i < 8; i++)
                PrintButton(element, i, true, false, false, false, false, false, tabel, page);
        }

        public override List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType)
        {
            // Every input number and input type gives the same single NONE entry.
            return new List<ConfigurableInputFunctions> { ConfigurableInputFunctions.NONE };
        }
        #region implementation Interface members
        public override int GetTDS()
        {
            switch (Kind)
            {
                case Interfaces.Servus :
                    return 12110;
                case Interfaces.Illus :
                    return 12061;
                case Interfaces.Servus_Input :
                    return 14050;
            }
            // Kinds not listed give 0, and GetImage returns null for them.
            return 0;
        }
        #endregion
    }
}
