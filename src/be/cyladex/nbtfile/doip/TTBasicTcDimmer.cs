using System;
using System.Collections.Generic;
using be.cyladex.nbtbase.classes;
using be.cyladex.resources.Resources;
using be.cyladex.print.print;
using System.Resources;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Nullable fields, so SetOptions changes only the values that are given.
    /// </summary>
    public class TTBasicTcDimmerOptions
    {
        public Int16? KelvinWarmWhite { get; set; }
        public Int16? KelvinColdWhite { get; set; }
    }

    public class TTBasicTcDimmer : TTCDimmerBase
    {
        /// <summary>
        /// Both channels start as placeholder sets, and their centrale is filled in by the
        /// constructors.
        /// </summary>
        private TTFncSet _warmWhite = new TTFncSet((byte)2, -1, (byte)1, 40, 0, 0) { NbtType = 'w' };
        private TTFncSet _coldWhite = new TTFncSet((byte)2, -1, (byte)1, 40, 0, 0) {NbtType = 'c'};
        private Int16 _kelvinWarmWhite;
        private Int16 _kelvinColdWhite;

        /// <summary>
        /// constructor for a new TTBasicTcDimmer object using all parameters 
        /// </summary>
        /// <param name="cen">the address of the central unit</param>
        /// <param name="nr">the address of the object</param>
        /// <param name="room">the room where the object is located</param>
        /// <param name="icon">the icon that can be seen in the graphical user interface</param>
        /// <param name="name">the name of the object</param>
        public TTBasicTcDimmer(byte cen, Int16 nr, int room, int icon, String name)
            : base(cen, nr, room, icon, name) 
        {
            _warmWhite.Centrale = cen;
            _coldWhite.Centrale = cen;
        }

        /// <summary>
        /// constructor for a new TTBasicTcDimmer object using all parameters, except room and icon.
        /// </summary>
        /// <param name="name">the name of the object</param>
        /// <param name="nr">the address of the object</param>
        /// <param name="cen">the address of the central unit</param>
        public TTBasicTcDimmer(String name, Int16 nr, byte cen) : base (name, nr, cen)
        {
            _warmWhite.Centrale = cen;
            _coldWhite.Centrale = cen;
        }


        /// <summary>
        /// constructor for a new TTBasicTcDimmer object using all parameters 
        /// </summary>
        /// <param name="name">the name of the object</param>
        /// <param name="nr">the address of the object</param>
        /// <param name="cen">the address of the central unit</param>
        /// <param name="fncWw">parameter</param>
        /// <param name="loadNrWw">the address of the objects (ballast) this module</param>
        /// <param name="loadCntWw">parameter</param>
        /// <param name="fncCw">parameter</param>
        /// <param name="loadNrCw">the address of the objects (ballast) this module</param>
        /// <param name="loadCntCw">parameter</param>
        public TTBasicTcDimmer(String name, Int16 nr, byte cen,
            byte fncWw, byte loadNrWw, byte loadCntWw, byte fncCw, byte loadNrCw, byte loadCntCw) : base(name, nr, cen)
        {
            _warmWhite.Centrale = cen;
            _coldWhite.Centrale = cen;
            WarmWhite = new TTFncSet(fncWw, loadNrWw, loadCntWw) { NbtType = 'w' };
            ColdWhite = new TTFncSet(fncCw, loadNrCw, loadCntCw) { NbtType = 'c' };
        }

        /// <summary>
        /// Type code '2' for the whole dimmer; the channels use 'w' and 'c'.
        /// </summary>
        public override char NbtType
        {
            get { return '2'; }
        }

        /// <summary>
        /// Hides the base member with 'new', so callers reach it only through a TTBasicTcDimmer
        /// reference. Any assigned set is retagged 'w'. Null is accepted, but Clone and Print will
        /// then fail.
        /// </summary>
        public new TTFncSet WarmWhite
        {
            get { return _warmWhite; }
            set
            {
                if (_warmWhite == value) return;
                this._warmWhite = value;
                if(_warmWhite!=null) _warmWhite.NbtType = 'w';
                OnPropertyChanged("WarmWhite");
            }
        }

        /// <summary>
        /// Same rules as WarmWhite, but the set is tagged 'c'.
        /// </summary>
        public new TTFncSet ColdWhite
        {
            get { return _coldWhite; }
            set
            {
                if (_coldWhite == value) return;
                _coldWhite = value;
                if (_coldWhite != null) _coldWhite.NbtType = 'c';
                OnPropertyChanged("ColdWhite");
            }
        }

        public Int16 KelvinWarmWhite 
        {
            get { return _kelvinWarmWhite; }
            set { 
                if(_kelvinWarmWhite == value) return;
                _kelvinWarmWhite = value;
                OnPropertyChanged("KelvinWarmWhite");
            }
        }

        public Int16 KelvinColdWhite
        {
            get { return _kelvinColdWhite; }
            set
            {
                if (_kelvinColdWhite == value) return;
                _kelvinColdWhite = value;
                OnPropertyChanged("KelvinColdWhite");
            }
        }
   
        /// <summary>
        /// Uses the room/icon constructor, then copies the channel sets, both Kelvin values and the
        /// daylight-curve flag.
        /// </summary>
        public override Object Clone()
        {
            TTBasicTcDimmer clone = new TTBasicTcDimmer(Centrale, mAdres.mNr, Room, Icon, String.Copy(Name));
            clone.WarmWhite = WarmWhite.Clone();
            clone.ColdWhite = ColdWhite.Clone();
            clone.KelvinColdWhite = KelvinColdWhite;
            clone.KelvinWarmWhite = KelvinWarmWhite;
            clone.IsDefaultUsedForDayLightCurve = IsDefaultUsedForDayLightCurve;

            return clone;
        }

        /// <summary>
        /// Options are separated by ';' in the order room, icon, warm Kelvin, cold Kelvin, daylight
        /// flag. Missing trailing fields keep their current values. A bad number throws
        /// FormatException, and an empty string changes nothing. Example: "3;5;2700;6500;True".
        /// </summary>
        public override void DeserializeNbtOptions(DoipTable table, String options)
        {
            //room, icon, Kelvin_WW, Kelvin_CW
            String[] parts = options.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            // Empty entries are dropped, so ";;5" would read 5 as the room.
            if (parts.Length > 0) Room = int.Parse(parts[0]);
            if (parts.Length > 1) Icon = int.Parse(parts[1]);
            if (parts.Length > 2) KelvinWarmWhite = Int16.Parse(parts[2]);
            if (parts.Length > 3) KelvinColdWhite = Int16.Parse(parts[3]);
            if (parts.Length > 4) IsDefaultUsedForDayLightCurve = bool.Parse(parts[4]);
        }

        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            return new List<TTFncSet>
            {WarmWhite,ColdWhite};
        }

        /// <summary>
        /// Only the Kelvin values travel in the options object; room, icon and the flag do not.
        /// </summary>
        public override Object GetOptions()
        {
            return new TTBasicTcDimmerOptions()
            {
                KelvinWarmWhite = KelvinWarmWhite,
                KelvinColdWhite = KelvinColdWhite,
            };
        }

        public override Int16 GetWarmWhiteKelvin()
        {
            return KelvinWarmWhite;
        }

        public override Int16 GetColdWhiteKelvin()
        {
            return KelvinColdWhite;
        }

        public override void SetOptions(Object optionsWrapper)
        {
            TTBasicTcDimmerOptions options = optionsWrapper as TTBasicTcDimmerOptions;

            if (options == null) return;

            if (options.KelvinWarmWhite != null) KelvinWarmWhite = options.KelvinWarmWhite.Value;
            if (options.KelvinColdWhite != null) KelvinColdWhite = options.KelvinColdWhite.Value;
        }

        /// <summary>
        /// Must keep the same field order that DeserializeNbtOptions parses.
        /// </summary>
        public override String[] GetSerializedNbtOptions()
        {
            // Kelvin values use the current culture, and the bool prints as "True" or "False",
            // which bool.Parse reads back.
            return new String[]{
                String.Format("{0};{1};{2};{3};{4}",Room,Icon,KelvinWarmWhite,KelvinColdWhite,IsDefaultUsedForDayLightCurve)
            };
        }

        /// <summary>
        /// Prints the display string, then one row per channel with columns at 10, 100 and 140:
        /// label, short function name and the resolved address.
        /// </summary>
        public override void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ShortNames sn = new ShortNames();
            ResourceManager translationManager = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            String[] str = new String[3];
            String st = GetDisplayString(true, true, tabel);
            element.AddText(st, 4, 1);
            element.AddBlankLine(6);


            //WarmWhite
            str = new String[3];
            str[0] = translationManager.GetString("Warm white");
            // Throws if mFnc is outside the range of FncShort.
            str[1] = sn.FncShort[WarmWhite.mFnc];
            str[2] = tabel.MakeString(WarmWhite.mFnc,WarmWhite.Load,WarmWhite.Centrale);
            element.AddText(str, new int[] { 10, 100, 140 },3);

            //Coldwhite
            str = new String[3];
            str[0] = translationManager.GetString("Cold white");
            str[1] = sn.FncShort[ColdWhite.mFnc];
            str[2] = tabel.MakeString(ColdWhite.mFnc, ColdWhite.Load, ColdWhite.Centrale);
            element.AddText(str, new int[] {10, 100, 140 }, 3);
        }
    }
}
