/*
 * Describes the TDS12500 remote control as an input interface of eight option-free buttons with a
 * fixed input start offset. Its buttons are printed without the remote and button flags, and every
 * input offers only the State function.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Resources;

using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.print.print;


namespace be.cyladex.nbtfile.doip.interfaces{
    public class RemoteControlInterface : InputInterface //  (TDS12500)
    {
        internal RemoteControlInterface(int kind, bool fillDefaults) : base(kind, fillDefaults){
        }

        internal override TTButton CreateButtonForIndex(int i){
            return new NoOptionsButton();
        }

        protected override void SetStartOffsets_Internal(InputStartOffsets offsets){
            // The passed offsets are ignored, and InpStart is always -7.
            InpStart = -7;
        }

        public override Image GetImage(ResourceManager RsmPic){
            Image ImagePic = null;
            ImagePic = (Image) RsmPic.GetObject("TDS12501");
            return ImagePic;
        }

        /// <summary>
        /// Eight buttons, each printed with only the short and long flags set.
        /// </summary>
        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page){
            for (int i = 0; i < 8; i++)
                PrintButton(element, i, true, true, false, false, false, false, tabel, page);
        }

        public override List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType){
            return new List<ConfigurableInputFunctions>{ConfigurableInputFunctions.State};
        }

        public override int GetTDS(){
            return 12500;
        }
    }
}
