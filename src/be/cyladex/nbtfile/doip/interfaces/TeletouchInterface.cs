/*
 * Describes a push-button input interface. Every input is a ButtonOnlyButton, and every index
 * reports feedback. The picture and TDS number are fixed at 14000. When printing, each of the
 * eight buttons gets its one-based number and a "Button" label read from the ProSoftRes resource
 * set.
 */
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.resources.Resources;
using System.Resources;
using System.Drawing;
using System.Collections.Generic;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.classes;
using be.cyladex.print.print;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtfile.doip.interfaces
{
    public class TeletouchInterface : InputInterface
    {
        internal TeletouchInterface(int kind, bool fillDefaults)
            : base(kind, fillDefaults)
        {

        }

        internal override TTButton CreateButtonForIndex(int i)
        {
            // The index is not used, so every input gets the same button type.
            return new ButtonOnlyButton();
        }

        protected override void SetStartOffsets_Internal(InputStartOffsets offsets)
        {
            // Only the input start is taken from the offsets; no other start offset is set here.
            InpStart = offsets.InpStart;
        }

        internal override bool ButtonHasFeedBack(int i)
        {
            // Every index returns true, whatever the button count.
            return true;
        }

        public override Image GetImage(ResourceManager RsmPic)
        {
            Image img = null;
            img = (Image)RsmPic.GetObject("TDS14000");
            return img;
        }

        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page)
        {
            // Eight buttons are always printed, each labelled "Function:" with no short-press
            // label.
            for (int i = 0; i < 8; i++)
                PrintButton(element, i, true, false, false, true, false, false, tabel, "Function:", "");
        }

        protected void PrintButton(PrintElement element, int index, bool kort, bool lang, bool remote, bool button,
            bool inverted, bool edge, DoipTable tabel, string tlang, string tkort)
        {
            // The label text is read from the ProSoftRes resources in the assembly that holds
            // ProsoftNames, so it follows that set's culture lookup.
            ResourceManager RsmSta = new ResourceManager(@"be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            // Buttons are numbered from 1 on print, e.g. index 0 prints as button 1.
            PrintButton(element, index, (index + 1).ToString(), kort, lang, remote, button,
                inverted, edge, tabel, tlang, tkort, RsmSta.GetString("Button") + ":");
        }

        public override List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType)
        {
            // Every input number and input type gives the same single NONE entry.
            return new List<ConfigurableInputFunctions> { ConfigurableInputFunctions.NONE };
        }
        #region implementation Interface members
        public override int GetTDS()
        {
            return 14000;
        }
        #endregion
    }
}
