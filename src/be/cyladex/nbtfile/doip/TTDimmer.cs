/*
 * Dimmer output with a minimum dim level kept as an int clamped to 0–40. The level is read or
 * written as tenths of a volt or as whole percent, depending on MinDimLevelSupport. It also
 * carries an option flag that raises a change notification, RGB and tunable-white flags, and
 * prints one row with name, level and power.
 */
using System;
using System.Xml.Schema;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.print.print;
using be.cyladex.resources.Resources;

namespace be.cyladex.nbtfile.doip {
    public class TTDimmer: TTOutput, IPrintable {
        public bool SupportRgb { get; set; }
        public bool SupportTunableWhite { get; set; }

        private bool _option;
        /// <summary>
        /// Holds tenths of a volt under VOLTAGE and whole percent under PROCENT; the property keeps
        /// it within 0–40.
        /// </summary>
        private int mMinimumDimLevel = 0;

        public bool Option {
            get { return _option; }
            set {
                if (_option == value) return;
                _option = value;
                OnPropertyChanged("Option");
            }
        }

        public int RequiredPages { get { return 1; } }



        /// <summary>
        /// Out-of-range values are clamped rather than rejected: 55 becomes 40 and -3 becomes 0.
        /// </summary>
        public int MinimumDimLevel {
            get {
                return mMinimumDimLevel;
            }
            set {
                if (value < 0) mMinimumDimLevel = 0;
                else if (value > 40) mMinimumDimLevel = 40;
                else mMinimumDimLevel = value;
            }
        }

        public TTDimmer(string name, int icon, int room, byte centrale, short load, int power, bool option, int minimumLevel)
            : base(name, icon, room, centrale, CYLADEX_StandardsAddress.DIMMER, load, power) {
            Option = option;
            MinimumDimLevel = minimumLevel;
        }

        public TTDimmer(string name, int icon, int room, byte centrale, short load, int power)
            : base(name, icon, room, centrale, CYLADEX_StandardsAddress.DIMMER, load, power) {
        }

        /// <summary>
        /// Passes Option and MinimumDimLevel back through the constructor, and the clamp leaves the
        /// already-valid level unchanged. The RGB and tunable-white flags are copied separately in
        /// the initializer.
        /// </summary>
        public override object Clone() {
            return new TTDimmer(string.Copy(Name), Icon, Room, Centrale, Load, mPower, Option, MinimumDimLevel) { SupportRgb = SupportRgb, SupportTunableWhite = SupportTunableWhite };
        }

        /// <summary>
        /// VOLTAGE divides by 10, so 25 gives 2.5. PROCENT returns 25 as it is. Any other support
        /// value gives 0.
        /// </summary>
        public decimal GetMinimumDimValue(MinDimLevelSupport MinDimSup) {
            if (MinDimSup == MinDimLevelSupport.VOLTAGE) {
                return (decimal)MinimumDimLevel / 10;
            } else if(MinDimSup == MinDimLevelSupport.PROCENT) {
                return (decimal)MinimumDimLevel;
            } 
            return decimal.Zero;
        }

        /// <summary>
        /// Inverse of GetMinimumDimValue, with the int cast truncating: 2.57 V gives 25, read back
        /// as 2.5. The clamp still applies, so 5 V gives 50, stored as 40.
        /// </summary>
        public void SetMinimumDimValueInVolt(decimal level, MinDimLevelSupport MinDimSup) {
            if (MinDimSup == MinDimLevelSupport.VOLTAGE) {
                MinimumDimLevel = (int)(level * 10);
            } else if(MinDimSup == MinDimLevelSupport.PROCENT) {
                MinimumDimLevel = (int)level;
            } else {
                MinimumDimLevel = 0;
            }
        }


        public override bool CanUseCoupledOledButtons(Actions act, bool shortFunction) {
            return true;
        }

        /// <summary>
        /// Unnamed dimmers print nothing. The level column is always shown in percent and stays
        /// blank at level 0, e.g. level 25 prints "25 %".
        /// </summary>
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page) {
            if (Name.Equals(""))
                return;

            var dat = new string[3];
            dat[0] = GetDisplayString(false, true, tabel);
            dat[1] = "";
            if (MinimumDimLevel > 0)
                dat[1] = GetMinimumDimValue(MinDimLevelSupport.PROCENT) + " %";
            dat[2] = mPower + " VA";
            element.AddText(dat, new[] { 1, 5, 3 }, 3);
        }
    }
}
