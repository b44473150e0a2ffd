/*
 * Describes the LATUS and TDS12015 touch panel families on top of the older touch panel base,
 * switching on Kind for each behaviour. The base kinds T_LATUS_G2_R and TDS12015W expose 16 inputs
 * and allow one extra interface. AddExtraInterfaces pairs them with T_LATUS_G3_R and TDS12015B,
 * and SetAddress keeps that paired entry at the address just after the panel. Only TDS12015W has
 * an LCD, so only it gets a display info list and default function sets; display handling in the
 * base class depends on that. The companion kinds are printed with the base kinds but do not count
 * as physical bus load.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Resources;

using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.print.print;

namespace be.cyladex.nbtfile.doip.interfaces{
    public class LATUSInterface : OldTouchPanelInterface{
        /// <summary>
        /// The display info list is created only for TDS12015W, the one kind for which IsLCDTP
        /// returns true. Base display code returns early for the other kinds, so they never touch
        /// the missing list.
        /// </summary>
        internal LATUSInterface(int kind, bool fillDefaults) : base(kind, fillDefaults){
            if (Kind == Interfaces.TDS12015W)
                mSensorDisplayInfo = new List<LcdInfo>();
        }

        /// <summary>
        /// The two kinds that take one extra interface report 16 inputs. Every other kind,
        /// including both companion kinds, uses the base count.
        /// </summary>
        public override int TotalInputCount{
            get{
                if (Kind == Interfaces.T_LATUS_G2_R || Kind == Interfaces.TDS12015W)
                    return 16;
                return base.TotalInputCount;
            }
        }

        internal override TTButton CreateButtonForIndex(int i){
            return new TouchPanelButton();
        }

        /// <summary>
        /// Only TDS12015W gets defaults. Buttons 0 to 7 each get a short press function set, and
        /// buttons 3, 5, 6 and 7 also get a long press set. All sets target the central unit. Other
        /// kinds keep their buttons without function sets.
        /// </summary>
        public override void FillDefaultFunctionSets(){
            if (Kind == Interfaces.TDS12015W){
                mButtons[2].SetSFncSet(new TTFncSet(30, 8, (byte) Address.CentralUnit));
                mButtons[1].SetSFncSet(new TTFncSet(30, 9, (byte) Address.CentralUnit));
                mButtons[0].SetSFncSet(new TTFncSet(30, 7, (byte) Address.CentralUnit));
                mButtons[3].SetSFncSet(new TTFncSet(30, 1, (byte) Address.CentralUnit));
                mButtons[6].SetSFncSet(new TTFncSet(30, 3, (byte) Address.CentralUnit));
                mButtons[4].SetSFncSet(new TTFncSet(30, 4, (byte) Address.CentralUnit));
                mButtons[5].SetSFncSet(new TTFncSet(30, 5, (byte) Address.CentralUnit));
                mButtons[7].SetSFncSet(new TTFncSet(30, 2, (byte) Address.CentralUnit));


                mButtons[3].SetLFncSet(new TTFncSet(30, 7, (byte) Address.CentralUnit));
                mButtons[6].SetLFncSet(new TTFncSet(30, 11, (byte) Address.CentralUnit));
                mButtons[5].SetLFncSet(new TTFncSet(30, 6, (byte) Address.CentralUnit));
                mButtons[7].SetLFncSet(new TTFncSet(30, 8, (byte) Address.CentralUnit));
            }
        }

        public override bool IsLCDTP(){
            return Kind == Interfaces.TDS12015W;
        }

        internal override bool IsBeepTP(){
            return Kind == Interfaces.T_LATUS_G2_R || Kind == Interfaces.TDS12015W;
        }

        /// <summary>
        /// The index is ignored, so the answer depends only on Kind. Unlike the base rule, no
        /// button on TDS12015W reports feedback.
        /// </summary>
        internal override bool ButtonHasFeedBack(int i){
            return Kind == Interfaces.T_LATUS_G2_R || Kind == Interfaces.T_LATUS_G3_R || Kind == Interfaces.TDS12015B;
        }

        #region overrides

        public override bool HasBeepOnIR() { return true; }

        #endregion

        /// <summary>
        /// Both LATUS kinds share the TDS12001 picture and both 12015 kinds share TDS12015. Any
        /// other kind returns null.
        /// </summary>
        public override Image GetImage(ResourceManager RsmPic){
            Image ImagePic = null;


            switch (Kind){
                case Interfaces.T_LATUS_G2_R:
                    ImagePic = (Image) RsmPic.GetObject("TDS12001");
                    break;
                case Interfaces.T_LATUS_G3_R:
                    ImagePic = (Image) RsmPic.GetObject("TDS12001");
                    break;
                case Interfaces.TDS12015W:
                case Interfaces.TDS12015B:
                    ImagePic = (Image) RsmPic.GetObject("TDS12015");
                    break;
            }

            return ImagePic;
        }

        /// <summary>
        /// The remap reads the current Address before base.SetAddress runs. It moves the input
        /// interface entry at the old address plus one to the new address plus one, so the paired
        /// extra interface follows the panel. For example, moving from 20 to 30 remaps entry 21 to
        /// 31.
        /// </summary>
        internal override void SetAddress(BusAdres address, DoipTable table){
            if (Kind == Interfaces.T_LATUS_G2_R || Kind == Interfaces.TDS12015W){
                table.ChangeAddresForInputInterface(Address.GetHashCode() + 1, address.GetHashCode() + 1);
            }
            base.SetAddress(address, table);
        }

        /// <summary>
        /// Each base kind adds exactly one companion of the matching family, in line with
        /// GetMaxExtraCount returning 1. The companion kinds add nothing.
        /// </summary>
        public override void AddExtraInterfaces(DoipTable table){
            if (Kind == Interfaces.T_LATUS_G2_R)
                AddExtraInterfaces(table, (int) Interfaces.T_LATUS_G3_R);
            else if (Kind == Interfaces.TDS12015W)
                AddExtraInterfaces(table, (int) Interfaces.TDS12015B);
        }

        /// <summary>
        /// The 12015 kinds print their eight buttons labelled 9 to 16 (index plus 9), while the
        /// LATUS kinds use the default labels. The four print flags are the same for both families.
        /// </summary>
        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page){
            switch (Kind){
                case Interfaces.T_LATUS_G2_R:
                case Interfaces.T_LATUS_G3_R:
                    for (int i = 0; i < 8; i++)
                        PrintButton(element, i, true, true, true, true, false, false, tabel, page);
                    break;
                case Interfaces.TDS12015W:
                case Interfaces.TDS12015B:
                    for (int i = 0; i < 8; i++)
                        PrintButton(element, i, (i + 9).ToString(), true, true, true, true, false, false, tabel, page);
                    break;
            }
        }

        public override int GetMaxExtraCount(){
            if (Kind == Interfaces.T_LATUS_G2_R || Kind == Interfaces.TDS12015W)
                return 1;
            return base.GetMaxExtraCount();
        }

        /// <summary>
        /// The companion kinds added through AddExtraInterfaces never count as physical bus load.
        /// The base kinds defer to the base rule.
        /// </summary>
        internal override bool IsPhysicalBusLoad(){
            if (Kind == Interfaces.T_LATUS_G3_R || Kind == Interfaces.TDS12015B)
                return false;
            return base.IsPhysicalBusLoad();
        }

        public override int GetTDS(){
            switch (Kind){
                case Interfaces.T_LATUS_G2_R:
                    return 12001;
                case Interfaces.T_LATUS_G3_R:
                    return 12001;
                case Interfaces.TDS12015W:
                    return 12015;
                case Interfaces.TDS12015B:
                    return 12015;
            }
            return 0;
        }

        /// <summary>
        /// Each of the four kinds maps to its own resource string. Any other kind falls back to the
        /// base name.
        /// </summary>
        protected override string GetInterfaceDefaultName(ResourceManager RsmInt){
            switch (Kind){
                case Interfaces.TDS12015W:
                    return RsmInt.GetString("TDS12015A");
                case Interfaces.T_LATUS_G2_R:
                    return RsmInt.GetString("TDS12001A");
                case Interfaces.T_LATUS_G3_R:
                    return RsmInt.GetString("TDS12001B");
                case Interfaces.TDS12015B:
                    return RsmInt.GetString("TDS12015B");
            }
            return base.GetInterfaceDefaultName(RsmInt);
        }
    }
}
