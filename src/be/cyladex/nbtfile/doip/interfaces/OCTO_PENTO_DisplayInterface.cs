/*
 * Describes the TDS12016 and TDS12017 display panels, in which the first three inputs are
 * remote-only and inputs 3 to 7 are touch buttons with an LCD. Button creation, default function
 * sets, feedback and printing all split on that same index boundary of 3. The panel always reports
 * an LCD, so it always creates its display info list and the inherited display reading and writing
 * code always runs. Two extra PrintButton overloads take a text label in place of a page number
 * and fill in the localized Short and Long captions.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;
using be.cyladex.print.print;
using Resources = be.cyladex.resources.Resources;

namespace be.cyladex.nbtfile.doip.interfaces{
    public class OCTO_PENTO_DisplayInterface : OldTouchPanelInterface{
        internal OCTO_PENTO_DisplayInterface(int kind, bool fillDefaults) : base(kind, fillDefaults){
            // Created for every kind, because IsLCDTP is always true here and the inherited
            // display code reads this list.
            mSensorDisplayInfo = new List<LcdInfo>();
        }

        /// <summary>
        /// Indices 0 to 2 become remote-only buttons and all higher indices become touch panel
        /// buttons. ButtonHasFeedBack and PrintButtons rely on the same split.
        /// </summary>
        internal override TTButton CreateButtonForIndex(int i){
            if (i < 3)
                return new RemoteOnlyButton();
            return new TouchPanelButton();
        }

        /// <summary>
        /// Only the touch buttons 3 to 7 get defaults, each with a short and a long press set aimed
        /// at the central unit. The remote-only buttons 0 to 2 stay empty.
        /// </summary>
        public override void FillDefaultFunctionSets(){
            mButtons[3].SetSFncSet(new TTFncSet(30, 2, (byte) Address.CentralUnit));
            mButtons[4].SetSFncSet(new TTFncSet(30, 1, (byte) Address.CentralUnit));
            mButtons[5].SetSFncSet(new TTFncSet(30, 3, (byte) Address.CentralUnit));
            mButtons[5].SetLFncSet(new TTFncSet(30, 11, (byte) Address.CentralUnit));
            mButtons[3].SetLFncSet(new TTFncSet(30, 8, (byte) Address.CentralUnit));
            mButtons[4].SetLFncSet(new TTFncSet(30, 7, (byte) Address.CentralUnit));
            mButtons[6].SetSFncSet(new TTFncSet(30, 4, (byte) Address.CentralUnit));
            mButtons[6].SetLFncSet(new TTFncSet(30, 9, (byte) Address.CentralUnit));
            mButtons[7].SetSFncSet(new TTFncSet(30, 5, (byte) Address.CentralUnit));
            mButtons[7].SetLFncSet(new TTFncSet(30, 6, (byte) Address.CentralUnit));
        }

        public override bool IsLCDTP(){
            return true;
        }

        /// <summary>
        /// Matches CreateButtonForIndex: only the touch buttons, index 3 and up, report feedback.
        /// </summary>
        internal override bool ButtonHasFeedBack(int i){
            if (i > 2){
                return true;
            }
            return false;
        }

        public override Image GetImage(ResourceManager RsmPic){
            Image ImagePic = null;
            switch (Kind){
                case Interfaces.TDS12016:
                    ImagePic = (Image) RsmPic.GetObject("TDS12016");
                    break;
                case Interfaces.TDS12017:
                    ImagePic = (Image) RsmPic.GetObject("TDS12017");
                    break;
            }
            return ImagePic;
        }

        /// <summary>
        /// Inputs 0 to 2 are printed with the button flag off and the text label Input:, and inputs
        /// 3 to 7 use the page overload. Any kind other than the two handled here prints nothing.
        /// </summary>
        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page){
            const string inputStr = "Input:";

            switch (Kind){
                case Interfaces.TDS12016:
                case Interfaces.TDS12017:
                    for (int i = 0; i < 8; i++){
                        if (i < 3)
                            PrintButton(element, i, true, true, true, false, false, false, tabel, inputStr);
                        else
                            PrintButton(element, i, true, true, true, true, false, false, tabel, page);
                    }
                    break;
            }
        }

        /// <summary>
        /// Prints the button with a label one above its index, so index 0 appears as 1.
        /// </summary>
        protected void PrintButton(PrintElement element, int index, bool kort, bool lang, bool remote, bool button,
            bool inverted, bool edge, DoipTable tabel, string knop){
            PrintButton(element, index, (index + 1).ToString(), kort, lang, remote, button, inverted, edge, tabel, knop);
        }

        /// <summary>
        /// Loads the Short and Long captions from the ProSoft resource set on every call, adds a
        /// trailing colon to each, and passes them with the text label to the base PrintButton.
        /// </summary>
        protected void PrintButton(PrintElement element, int index, string printindex, bool kort, bool lang,
            bool remote, bool button,
            bool inverted, bool edge, DoipTable tabel, string knop){
            ResourceManager rsmProSoft = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes",
                typeof (Resources.ProsoftNames).Assembly);

            string strShort = rsmProSoft.GetString("Short") + ":";
            string strLong = rsmProSoft.GetString("Long") + ":";

            PrintButton(element, index, printindex, kort, lang, remote, button, inverted, edge, tabel, strShort, strLong,
                knop);
        }

        public override int GetTDS(){
            switch (Kind){
                case Interfaces.TDS12017:
                    return 12017;
                case Interfaces.TDS12016:
                    return 12016;
            }
            return 0;
        }
    }
}
