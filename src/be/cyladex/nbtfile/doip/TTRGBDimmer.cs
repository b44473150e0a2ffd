/*
 * Models an RGB dimmer with three function sets, Rood, Groen and Blauw, printed as the RED, GREEN
 * and BLUE channels. Each set carries an NBT type letter ('r', 'g', 'b'), which the property
 * setters reapply whenever a set is replaced. The constructors and UpdateCentralUnitAdress keep
 * each set's central unit equal to the device's own. Room and icon travel as one "room;icon"
 * option string between GetSerializedNbtOptions and DeserializeNbtOptions.
 */
namespace be.cyladex.nbtfile.doip {
    using be.cyladex.nbtbase.classes;
    using be.cyladex.print.print;
    using be.cyladex.resources.Resources;
    using System;
    using System.Collections.Generic;
    using System.Resources;

    public class TTRGBDimmer : TTRGBDimmerBase {

        public override char NbtType { get { return '1'; } }

        public TTFncSet Rood
        {
            get { return (_rood); }
            // A non-null set is retagged 'r' whatever letter it carried before; null is stored as
            // is. Groen and Blauw follow the same rule with 'g' and 'b'.
            set
            {
                _rood = value;
                if (_rood != null) _rood.NbtType = 'r';
            }
        }

        public TTFncSet Groen
        {
            get { return (_groen); }
            set
            {
                _groen = value;
                if (_groen != null) _groen.NbtType = 'g';
            }
        }

        public TTFncSet Blauw
        {
            get { return (_blauw); }
            set
            {
                _blauw = value;
                if (_blauw != null) _blauw.NbtType = 'b';
            }
        }

        /// <summary>
        /// These defaults exist before any constructor body runs, which lets the constructors set
        /// their central unit without null checks.
        /// </summary>
        private TTFncSet _rood = new TTFncSet(2, -1, 1, 2, 100, 0) { NbtType = 'r' };
        private TTFncSet _groen = new TTFncSet(2, -1, 1, 2, 100, 0) { NbtType = 'g' };
        private TTFncSet _blauw = new TTFncSet(2, -1, 1, 2, 100, 0) { NbtType = 'b' };

        /// <summary>
        /// Base construction runs first; then each channel set is moved to the same central unit.
        /// </summary>
        public TTRGBDimmer(byte cen, short nr, int room, int icon, string name)
            : base(cen, nr, room, icon, name) {
            Rood.Centrale = cen;
            Blauw.Centrale = cen;
            Groen.Centrale = cen;
        }
        public TTRGBDimmer(string name, short nr, byte cen)
            : base(name, nr, cen) {
            Rood.Centrale = cen;
            Blauw.Centrale = cen;
            Groen.Centrale = cen;
        }
               
        public override object Clone() {
            // The new dimmer starts with default channels, which are then replaced by clones of
            // this one's; the setters restore the 'r', 'g' and 'b' tags.
            TTRGBDimmer v = new TTRGBDimmer(Centrale, mAdres.mNr, Room, Icon, string.Copy(Name));
            v.Rood = Rood.Clone();
            v.Blauw = Blauw.Clone();
            v.Groen = Groen.Clone();
            return v;
        }

        public override void DeserializeNbtOptions(DoipTable doipTalbe, string options) {
            // Empty entries are dropped before indexing, so positions shift: ";5" yields one entry
            // and sets Room, not Icon, to 5, while "" changes nothing. int.Parse throws on a
            // non-numeric part.
            string[] split = options.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (split.Length != 0)
                Room = int.Parse(split[0]);
            if (split.Length > 1)
                Icon = int.Parse(split[1]);            
        }

        public override IEnumerable<TTFncSet> GetAllFunctionSets() {
            return new List<TTFncSet> { Rood, Groen, Blauw };
        }

        public override string[] GetSerializedNbtOptions()
        {
            // Room 3 and icon 12 give the single option "3;12", which DeserializeNbtOptions reads
            // back as the same pair.
            return new string[1] { String.Format("{0};{1}", Room, Icon) };
        }

        /// <summary>
        /// All four must change together, because each channel stores its own central unit apart
        /// from the device's.
        /// </summary>
        public override void UpdateCentralUnitAdress(byte centralUnit) {
            this.Centrale = centralUnit;
            Rood.Centrale = centralUnit;
            Groen.Centrale = centralUnit;
            Blauw.Centrale = centralUnit;
        }

        public override void Print(PrintElement element, DoipTable tabel, int key, bool extended,int page)
        {
            ShortNames shrtNms = new ShortNames();
            ResourceManager rm = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            String txt = GetDisplayString(true, true, tabel);
            element.AddText(txt, 4, 1);
            element.AddBlankLine(6);
            // Each row prints the channel label, the short name of the set's function, and the
            // table description built from that set's function, load and central unit.
            element.AddText(new String[] { rm.GetString("RED"), shrtNms.FncShort[this.Rood.mFnc], tabel.MakeString(this.Rood.mFnc,this.Rood.Load, this.Rood.Centrale) }, new int[] { 10, 100, 140 }, 3);
            element.AddText(new String[] { rm.GetString("GREEN"), shrtNms.FncShort[this.Groen.mFnc], tabel.MakeString(this.Groen.mFnc, this.Groen.Load, this.Groen.Centrale) }, new int[] { 10, 100, 140 }, 3);
            element.AddText(new String[] { rm.GetString("BLUE"), shrtNms.FncShort[this.Blauw.mFnc], tabel.MakeString(this.Blauw.mFnc, this.Blauw.Load, this.Blauw.Centrale) }, new int[] { 10, 100, 140 }, 3);
        }
    }
}
