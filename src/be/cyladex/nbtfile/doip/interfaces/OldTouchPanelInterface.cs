/*
 * Base class for the older touch panels TDS12005, TDS12006 and TDS12008, and parent of the LATUS
 * and display panel classes. On TDS12005 and TDS12006 the top inputs are digital remote inputs,
 * and both button creation and printing follow that split. For panels whose IsLCDTP is true, it
 * reads and writes the display info lines of the nbt file. WriteDisplayInfo and ProcessDisplayInfo
 * use the same format, so a list written out is rebuilt on reading. Every input offers only the
 * State function.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.constants;


using be.cyladex.resources;
using be.cyladex.resources.Resources;
using be.cyladex.print.print;

namespace be.cyladex.nbtfile.doip.interfaces{
    public class OldTouchPanelInterface: InputInterface{
        internal OldTouchPanelInterface(int kind, bool fillDefaults) : base(kind, fillDefaults){
        }

        /// <summary>
        /// TDS12006 turns indices 6 and up into digital remote inputs and TDS12005 turns indices 5
        /// and up. Every other index and kind gets a touch panel button.
        /// </summary>
        internal override TTButton CreateButtonForIndex(int i){
            switch (Kind){
                case Interfaces.TDS12006:
                    if (i >= 6){
                        return new OldDigitalInputRemoteButton();
                    }
                    break;
                case Interfaces.TDS12005:
                    if (i >= 5){
                        return new OldDigitalInputRemoteButton();
                    }
                    break;
            }
            return new TouchPanelButton();
        }

        /// <summary>
        /// Only InpStart is taken from the offsets.
        /// </summary>
        protected override void SetStartOffsets_Internal(InputStartOffsets offsets){
            InpStart = offsets.InpStart;
        }

        internal override bool IsBeepTP(){
            return true;
        }

        /// <summary>
        /// Feedback follows the button type rather than Kind. An index with no button, or with a
        /// non touch button, gives false.
        /// </summary>
        internal override bool ButtonHasFeedBack(int i){
            if (mButtons.ContainsKey(i)){
                return mButtons[i] is TouchPanelButton;
            }
            return false;
        }

        public override bool HasAudSens(){
            return true;
        }

        /// <summary>
        /// Panels without an LCD get an empty list. LCD panels always get the same ten action codes
        /// in this fixed order.
        /// </summary>
        protected override List<int> GetDisplayActions(){
            List<int> oSensorDisplayActions = new List<int>();
            if (!IsLCDTP()) return oSensorDisplayActions;

            oSensorDisplayActions.Add(3);
            oSensorDisplayActions.Add(1);
            oSensorDisplayActions.Add(2);
            oSensorDisplayActions.Add(7);
            oSensorDisplayActions.Add(8);
            oSensorDisplayActions.Add(9);
            oSensorDisplayActions.Add(4);
            oSensorDisplayActions.Add(5);
            oSensorDisplayActions.Add(6);
            oSensorDisplayActions.Add(11);

            return oSensorDisplayActions;
        }

        /// <summary>
        /// Verwerkt een display info regel uit de nbt.
        /// Bevat data[1] "d", dan wordt vooraan een onzichtbaar item 0 ingevoegd.
        /// Anders wordt item 0 zichtbaar ingevoegd (indien de lijst nog leeg is) en wordt het event uit data[2] toegevoegd.
        /// </summary>
        public override void ProcessDisplayInfo(string[] data){
            // Reverses WriteDisplayInfo. A d line puts a hidden item 0 at the front and adds no
            // key. Any other line first makes sure a visible item 0 exists when the list is empty,
            // then adds the key parsed from data[2]. int.Parse throws when data[2] is not a
            // number. Example: reading o;d;3, then o;l;3, then o;l;8 gives hidden 0, then 3, then
            // 8.
            if (!IsLCDTP()) return;

            if (data[1].Equals("d")){
                mSensorDisplayInfo.Insert(0, new LcdInfo(0, false));
            }
            else if (mSensorDisplayInfo.Count == 0){
                mSensorDisplayInfo.Insert(0, new LcdInfo(0, true));
            }

            if (!data[1].Equals("d"))
                AddSensorDisplayInfo(int.Parse(data[2]));
        }


        internal override void WriteDisplayInfo(NbtStreamWriter stwr, DoipTable table){
            if (!IsLCDTP()) return;

            // Header line with the fields +, 1, 30, the address and a label built from Name,
            // written before the item lines.
            stwr.WriteLine("+" + ";" + 1 + ";" + 30 +
                           ";" + Address.GetHashCodeNC() + ";" +
                           "Display on " + Name);

            // CheckDisplayInfo runs before the list is read, and the null test comes after it.
            CheckDisplayInfo(table);

            if (mSensorDisplayInfo == null) return;
            // True when item 0 is visible, in which case no d line is needed. Otherwise one d line
            // goes just before the first visible key so that ProcessDisplayInfo inserts a hidden
            // item 0. Example: hidden 0, visible 3, hidden 7, visible 8 writes o;d;3, o;l;3,
            // o;l;8. Hidden items after index 0 are not written.
            bool sameBoolean = false;
            if (mSensorDisplayInfo[0].mVisible)
                sameBoolean = true;
            for (int i = 1; i < mSensorDisplayInfo.Count; i++){
                if (mSensorDisplayInfo[i].mVisible){
                    if (!sameBoolean){
                        stwr.WriteLine("o;d;" + mSensorDisplayInfo[i].mKey);
                        stwr.WriteLine("o;l;" + mSensorDisplayInfo[i].mKey);
                        sameBoolean = true;
                    }
                    else{
                        stwr.WriteLine("o;l;" + mSensorDisplayInfo[i].mKey);
                    }
                }
            }
        }

        public override Image GetImage(ResourceManager RsmPic){
            Image ImagePic = null;
            switch (Kind){
                case Interfaces.TDS12008:
                    ImagePic = (Image) RsmPic.GetObject("TDS12008");
                    break;
                case Interfaces.TDS12006:
                    ImagePic = (Image) RsmPic.GetObject("TDS12006");
                    break;
                case Interfaces.TDS12005:
                    ImagePic = (Image) RsmPic.GetObject("TDS12005");
                    break;
            }
            return ImagePic;
        }

        /// <summary>
        /// On TDS12006 and TDS12005 the edge flag is set only for the digital remote inputs chosen
        /// in CreateButtonForIndex, index 6 and up and index 5 and up. All other buttons are
        /// printed with the same flags.
        /// </summary>
        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page){
            switch (Kind){
                case Interfaces.TDS12008:
                    for (int i = 0; i < 8; i++){
                        PrintButton(element, i, true, true, true, true, false, false, tabel, page);
                    }
                    break;
                case Interfaces.TDS12006:
                    for (int i = 0; i < 8; i++){
                        if (i < 6)
                            PrintButton(element, i, true, true, true, true, false, false, tabel, page);
                        else
                            PrintButton(element, i, true, true, true, true, false, true, tabel, page);
                    }
                    break;
                case Interfaces.TDS12005:
                    for (int i = 0; i < 8; i++){
                        if (i < 5)
                            PrintButton(element, i, true, true, true, true, false, false, tabel, page);
                        else
                            PrintButton(element, i, true, true, true, true, false, true, tabel, page);
                    }
                    break;
            }
        }

        /// <summary>
        /// The input number and type are ignored, so every input offers only State.
        /// </summary>
        public override List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType){
            return new List<ConfigurableInputFunctions>{ConfigurableInputFunctions.State};
        }

        public override int GetTDS(){
            switch (Kind){
                case Interfaces.TDS12005:
                    return 12005;
                case Interfaces.TDS12006:
                    return 12006;
                case Interfaces.TDS12008:
                    return 12008;
            }
            return 0;
        }
    }
}
