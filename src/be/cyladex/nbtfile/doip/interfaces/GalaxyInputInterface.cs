/*
 * Maps each input onto a security zone. Every input gets a NoOptionsButton, and its long-press
 * function set supplies a load that is used as a key into table.seczones. Module-feedback
 * functions add 256 to that key, so their zones are looked up separately from plain zones.
 * WriteDigInputs writes one SetButton record per button, with the zone number and name, followed
 * by that button's function sets. PrintButtons repeats the same zone lookup, but prints details
 * only for inputs that have a function.
 */
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.print.print;
using be.cyladex.resources.Resources;
using System.Resources;
using System.Drawing;
using System.Collections.Generic;
using be.cyladex.nbtfile;

namespace be.cyladex.nbtfile.doip.interfaces
{
    public class GalaxyInputInterface : InputInterface
    {
        internal GalaxyInputInterface(int kind, bool fillDefaults)
            : base(kind, fillDefaults)
        {
        }

        internal override TTButton CreateButtonForIndex(int i)
        {
            // Every input of this interface gets a NoOptionsButton.
            return new NoOptionsButton();
        }

        protected override void SetStartOffsets_Internal(InputStartOffsets offsets)
        {
            InpStart = offsets.InpStart;
            //no call the original. it uses sensors, and other paticular stuff
        }

        

        public override Image GetImage(ResourceManager RsmPic)
        {
            Image img = null;
            img = (Image)RsmPic.GetObject("TDS14020");
            return img;
        }

        internal override void WriteDigInputs(NbtStreamWriter stwr, bool kort, bool lang, DoipTable table)
        {
            // The records are numbered by position, and the channel is InpStart plus the index,
            // e.g. InpStart 16 and index 2 give 18.
            for (int i = 0; i < GetButtonCount(); i++)
            {
                TTButton button = GetButtonAtIndex(i);

                // The zone always comes from the long-press function set, whatever the short-press
                // set holds.
                int load = button.getLFncSet().Load;
                // A negative load is written as zone 0.
                if (load < 0)
                    load = 0;
                string zonename = "";

                // Module-feedback functions use zone numbers shifted by 256, e.g. load 3 becomes
                // zone key 259 in seczones.
                if (button.getLFnc() == (byte)DigitalFunctions.GALAXY_MOD_FEEDBACK)
                    load += 256;
                // An unknown zone is written with an empty name instead of failing.
                if (table.seczones.ContainsKey(load))
                    zonename = table.seczones[load].Name;

                // The zone name is written next to the number, so a reader of the file sees the
                // name without needing the zone table.
                stwr.WriteData("+", i,
                        (int)NBT_FUNC.SetButton,
                        InpStart + i,
                        button.GetInfo(), button.IsBistable, button.Invert, load, zonename);

                // Each button's function sets follow its own record directly, before the next
                // button is written.
                WriteButtonFunctionSets(button, stwr, true, false);
            }
        }

        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page)
        {
            //needs to be "xor" to what is printed as reguler buttons 
            for (int i = 0; i < mButtons.Count; i++)
            {
                // An input whose long function is 0 prints only the blank line below.
                if (mButtons[i].getLFnc() != 0)
                {
                    int load = mButtons[i].getLFncSet().Load;
                    // The 256 shift matches WriteDigInputs, so the printed zone number is the same
                    // key that was written.
                    if (mButtons[i].getLFnc() == (byte)DigitalFunctions.GALAXY_MOD_FEEDBACK)
                        load += 256;
                    string zonename = "";
                    if (tabel.seczones.ContainsKey(load))
                        zonename = tabel.seczones[load].Name;
                    element.AddText("Input " + i.ToString() + ": " + mButtons[i].GetInfo(), 4, 1);
                    element.AddBlankLine(6);
                    // The function text gets the unshifted load, e.g. load 3 shows as 3 here while
                    // the zone number line shows 259.
                    element.AddData("Function:", tabel.MakeString(mButtons[i].getLFnc(), mButtons[i].getLFncSet().Load, mButtons[i].getLFncSet().Centrale), 3, 10);
                    element.AddData("Galaxy zone nr:", load.ToString(), 3, 10);
                    element.AddData("Galaxy zone name:", zonename, 3, 10);
                }
                // Every input adds a blank line, with or without a function, to keep the spacing
                // even.
                element.AddBlankLine();
            }
        }

        public override List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType)
        {
            // Every input offers the same two choices, with no dependence on its number or type.
            return new List<ConfigurableInputFunctions> { ConfigurableInputFunctions.NONE, ConfigurableInputFunctions.GALAXY_MOD_SEC_ZONE};
        }

        #region implementation Interface members
        public override int GetTDS()
        {
            return 14020;
        }
        #endregion
    }
}
