using System.Collections.Generic;
using System.Resources;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.print.print;
using be.cyladex.resources.NBTRes;
using be.cyladex.resources.Resources;

namespace be.cyladex.nbtfile.doip
{
    /// <inheritdoc />
    /// <summary>
    /// Describes an RGB dimmer that is controlled via a single Dali <see cref="TTFncSet"/>.
    /// </summary>
    public class TTDaliRGBDimmer : TTRGBDimmerBase
    {
        /// <inheritdoc />
        /// <summary>
        /// Identifies this instance as a RGB step dimmer, represented as char '2'
        /// <para></para><h3>Signature</h3><para></para>
        /// <c>public override char NbtType { get; }</c>
        /// </summary>
        public override char NbtType => '2';


        /// <summary>
        /// Get or set this instance as a Dali step dimmer defined via <see cref="TTFncSet"/>, Represented as 'd'
        ///  <h3>Signature</h3><para></para>
        /// <c>public TTFncSet DaliDimmer </c>
        /// </summary>
        public TTFncSet DaliDimmer
        {
            get => _daliDimmer;
            set
            {
                _daliDimmer = value;
                // The function set is relabelled 'd' when it is assigned, so a set assigned from
                // elsewhere always carries the Dali type in the project file; null is stored as
                // given.
                if (_daliDimmer != null) _daliDimmer.NbtType = 'd';
            }
        }

        /// <summary>
        /// The Dali dimmer function set, represented as 'd'
        /// </summary>
        private TTFncSet _daliDimmer = new TTFncSet(2, -1, 1, 2, 100, 0) {NbtType = 'd'};

        /// <inheritdoc />
        /// <summary>
        /// Create a new TTDaliRGBDimmer - useful for inheritance-purposes
        /// </summary>
        /// <param name="cen"></param>
        /// <param name="nr"></param>
        /// <param name="room"></param>
        /// <param name="icon"></param>
        /// <param name="name"></param>
        public TTDaliRGBDimmer(byte cen, short nr, int room, int icon, string name)
            : base(cen, nr, room, icon, name)
        {
            _daliDimmer.Centrale = cen;
        }

        /// <summary>
        /// Create a new TTDaliRGBDimmer with given parameters.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="nr"></param>
        /// <param name="cen"></param>
        public TTDaliRGBDimmer(string name, short nr, byte cen) : base(name, nr, cen)
        {
            _daliDimmer.Centrale = cen;
        }

        /// <summary>
        /// 
        /// Create a new TTDaliRGBDimmer with given parameters.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="nr"></param>
        /// <param name="cen"></param>
        /// <param name="fnc">Fnc that is used to identify this instance</param>
        /// <param name="loadNr">Channel loadnr supporting this diming set</param>
        /// <param name="loadCnt">The central unit of the Dali function set; the caller gives the dimmer's own.</param>
        public TTDaliRGBDimmer(string name, short nr, byte cen, byte fnc, short loadNr, byte loadCnt) : base(name, nr, cen)
        {
            // This assignment goes to the default set, which is replaced on the next line; the new
            // set takes its central unit from loadCnt, the third argument of TTFncSet(fnc, ld, centrale).
            _daliDimmer.Centrale = cen;
            _daliDimmer = new TTFncSet(fnc, loadNr, loadCnt) {NbtType = 'd'};

        }

        
        /// <inheritdoc />
        public override object Clone()
        {
            // The four-argument constructor is used so room and icon carry over; the Dali set is
            // cloned so changes to the copy do not reach this instance.
            var dimmer = new TTDaliRGBDimmer(Centrale, mAdres.mNr, Room, Icon, string.Copy(Name))
            {
               DaliDimmer =  DaliDimmer.Clone()
            };
            return dimmer;
        }

        /// <inheritdoc />
        public override void DeserializeNbtOptions(DoipTable doipTalbe, string options)
        {
            // Options have the form "room;icon". Empty entries are dropped, so ";5" is read as
            // room 5, not as icon 5. A missing field keeps its current value, and a field that is
            // not a number makes int.Parse throw.
            var splittedOptions = options.Split(new[] {';'}, System.StringSplitOptions.RemoveEmptyEntries);
            if (splittedOptions.Length > 0) Room = int.Parse(splittedOptions[0]);
            if (splittedOptions.Length > 1) Icon = int.Parse(splittedOptions[1]);
        }

        /// <inheritdoc />
        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            return new List<TTFncSet>()
            {
                DaliDimmer
            };
        }

        /// <inheritdoc />
        public override string[] GetSerializedNbtOptions()
        {
            // Room 3 with icon 12 gives "3;12", which DeserializeNbtOptions reads back.
            var ret = string.Format("{0};{1}", Room, Icon);
            return new[] {ret};
        }

        /// <inheritdoc />
        public override void UpdateCentralUnitAdress(byte centralUnit)
        {
            // The device address and its Dali function set are kept on the same central unit.
            Centrale = centralUnit;
            DaliDimmer.Centrale = centralUnit;
        }

        public override bool CanUseCoupledOledButtons(Actions act, bool shortFunction)
        {
            return true;
        }

        /// <inheritdoc />
        public override void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ShortNames sn = new ShortNames();
            ResourceManager prosoftrm = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes",
                    typeof(ProsoftNames).Assembly);
            string comm = GetDisplayString(true, true, tabel);
            element.AddText(comm, 4, 1);
            element.AddBlankLine(6);

            // Columns are the RGB label, the short function name and the load display text, placed
            // at offsets 10, 100 and 140.
            string[] print = new string[]{prosoftrm.GetString("RGB"), sn.FncShort[DaliDimmer.mFnc],
                tabel.GetDisplayString(DaliDimmer.Centrale, DaliDimmer.mFnc, DaliDimmer.Load)};
            element.AddText(print, new int[] { 10, 100, 140 }, 3);
        }
    }
}
