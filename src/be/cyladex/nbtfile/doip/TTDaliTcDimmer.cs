/*
 * Describes a DALI dimmer built on the dimmer base. It carries one function set tagged 't' and two
 * Kelvin bounds, the minimum reported as warm white and the maximum as cold white. Options move in
 * two forms: an object with nullable bounds for GetOptions and SetOptions, and a five-field
 * semicolon line for the NBT file. Clone, GetAllFunctionSets and Print all work through the single
 * DaliDimmer set.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.print.print;
using be.cyladex.resources.Resources;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// The bounds are nullable so that SetOptions can tell an unset value from a real one. A null
    /// bound leaves the dimmer's own value unchanged.
    /// </summary>
    public class TTDaliTcDimmerOptions
    {
        public short? MinimumKelvin { get; set; }

        public short? MaximumKelvin { get; set; }
    }
    public class TTDaliTcDimmer : TTCDimmerBase
    {
        public override Char NbtType
        {
            get { return '1'; }
        }

        /// <summary>
        /// The setter tags a non-null set with 't'. Null is stored as given.
        /// </summary>
        public TTFncSet DaliDimmer { get { return _daliDimmer; }
            set
            {
                _daliDimmer = value;
                if (_daliDimmer != null) _daliDimmer.NbtType ='t';
            }
        }

        public short MinimumKelvin { get; set; }

        public short MaximumKelvin { get; set; }

        /// <summary>
        /// The default set every instance starts with. The constructors set its central unit to the
        /// device's central unit.
        /// </summary>
        TTFncSet _daliDimmer = new TTFncSet(2, -1, 1, 2, 100, 0) { NbtType = 't' };

        #region ---Constructors---
        public TTDaliTcDimmer(byte cen, short nr, int room, int icon, String name) : base(cen, nr, room, icon, name)
        {
            
            _daliDimmer.Centrale = cen;
        }

        public TTDaliTcDimmer(String name, short nr, byte cen) : base(name, nr, cen)
        {
            _daliDimmer.Centrale = cen;
        }

        public TTDaliTcDimmer(string name, short nr, byte cen, byte fnc, short loadNr, byte loadCnt) : base(name, nr, cen, fnc)
        {
            // The default set gets the central unit first. DaliDimmer is then replaced by a set
            // built from fnc, loadNr and loadCnt, with its letter set to 't'.
            _daliDimmer.Centrale = cen;
            DaliDimmer = new TTFncSet(fnc, loadNr, loadCnt) { NbtType = 't' };
        }

        #endregion

        public override object Clone()
        {
            // The base constructor path creates a fresh default set. It is then replaced by a
            // clone of this dimmer's set, and the Kelvin bounds and daylight-curve flag are
            // copied.
            var clone = new TTDaliTcDimmer(Centrale, mAdres.mNr, Room, Icon, String.Copy(Name));
            clone.DaliDimmer = DaliDimmer.Clone();
            clone.MinimumKelvin = MinimumKelvin;
            clone.MaximumKelvin = MaximumKelvin;
            clone.IsDefaultUsedForDayLightCurve = IsDefaultUsedForDayLightCurve;
            return clone;
        }

        public override void DeserializeNbtOptions(DoipTable table, string options)
        {
            // Fields by position: room, icon, minimum Kelvin, maximum Kelvin, daylight-curve flag.
            // A shorter line leaves later values unchanged. For example, "3;12;2700;6500;True"
            // sets all five, while "3;12" sets only room and icon.
            String[] parts = options.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length > 0) Room = int.Parse(parts[0]);
            if (parts.Length > 1) Icon = int.Parse(parts[1]);
            if (parts.Length > 2) MinimumKelvin = short.Parse(parts[2]);
            if (parts.Length > 3) MaximumKelvin = short.Parse(parts[3]);
            if (parts.Length > 4) IsDefaultUsedForDayLightCurve = bool.Parse(parts[4]);
        }

        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            // Returns a one-element list each call, so DaliDimmer is the only set exposed.
            return new List<TTFncSet>() {DaliDimmer};
        }

        public override object GetOptions()
        {
            var result = new TTDaliTcDimmerOptions()
            {
                MinimumKelvin = MinimumKelvin,
                MaximumKelvin = MaximumKelvin
            };
            return result;
        }

        public override short GetWarmWhiteKelvin()
        {

            // Warm white maps to the minimum Kelvin value, and cold white to the maximum.
            return MinimumKelvin;
        }

        public override short GetColdWhiteKelvin()
        {
            return MaximumKelvin;
        }

        public override void SetOptions(object optionsWrapper)
        {
            // Anything other than a TTDaliTcDimmerOptions, including null, is ignored.
            var options = optionsWrapper as TTDaliTcDimmerOptions;
            if (options == null) return;
            if (options.MinimumKelvin != null) MinimumKelvin = options.MinimumKelvin.Value;
            if (options.MaximumKelvin != null) MaximumKelvin = options.MaximumKelvin.Value;
        }

        public override string[] GetSerializedNbtOptions()
        {
            // Writes the same five fields in the order DeserializeNbtOptions reads them, for
            // example "3;12;2700;6500;True".
            return new[] { String.Format("{0};{1};{2};{3};{4}", Room, Icon, MinimumKelvin, MaximumKelvin,IsDefaultUsedForDayLightCurve)};
        }

        public override void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            var shortNames = new ShortNames();
            // Prints a header line and a blank line, then one row: the localized "TC" label, the
            // short function name and the table's display string, at columns 10, 100 and 140.
            ResourceManager rman = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            string tc = GetDisplayString(true, true, tabel);
            element.AddText(tc, 4, 1);
            element.AddBlankLine(6);

            element.AddText(new string[] { rman.GetString("TC"), shortNames.FncShort[DaliDimmer.mFnc], tabel.GetDisplayString(DaliDimmer.Centrale, DaliDimmer.mFnc, DaliDimmer.Load) }, new int[] { 10, 100, 140 }, 3);

        }
            
    }

}
