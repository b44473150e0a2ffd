/*
 * Represents a daylight curve function at function code 26 on a central unit. It holds a list of
 * function sets exposed as tunable-white functions and a list of sinus-curve configuration items.
 * Each item's options are saved as lines prefixed with "c;" and the item's index. Each such line
 * read back creates a new item and appends it, so the items rebuild in the order the lines arrive.
 */
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip.CurveConfiguration;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.nbtfile.doip
{
    public class TTDaylightSinusCurveFunction : TTDevice, INbtOptionsSerializable
    {
        private string _curveType;
        private readonly List<TTFncSet> _tunableWhiteFunctions = new List<TTFncSet>();
        private List<SinusCurveConfigurationItem> _configurationItems = new List<SinusCurveConfigurationItem>();

        public TTDaylightSinusCurveFunction(string name, byte cen, short load)
            : base(name, new TTAdres(cen, (byte) 26, load))
        {
            // CurveType is set to "sin" here. Its setter is private and is called nowhere else in
            // this class.
            ConfigurationGenerator = new SinusCurveConfiguratorGenerator();
            CurveType = "sin";
        }

        public SinusCurveConfiguratorGenerator ConfigurationGenerator { get; set; }

        public List<SinusCurveConfigurationItem> ConfigurationItems
        {
            get { return _configurationItems; }
            set { _configurationItems = value; }
        }

        public List<TTFncSet> TunableWhiteFunctions
        {
            get { return _tunableWhiteFunctions; }
        }

        public string CurveType
        {
            get { return _curveType; }
            private set
            {
                _curveType = value;
            }
        }

        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            return TunableWhiteFunctions;
        }
       
        public override int GetHashCode()
        {
            // Uses the same packing as the other devices: central unit in the top byte, function
            // in the next, load in the low 16 bits. For example, central 1, function 26 and load 2
            // give 0x011A0002 = 18481154.
            return Centrale << 24 | Fnc << 16 | Load;
        }

        public static int GenerateLookUpKey(byte centralUnit, int load)
        {
            return centralUnit << 24 | 26 << 16 | load;
        }

        public override object Clone()
        {
            var clone = new TTDaylightSinusCurveFunction(Name, mAdres.Centrale, mAdres.mNr);
            // The set list copies references, so the clone and the original share the same
            // TTFncSet objects. Configuration items, by contrast, are cloned one by one.
            clone.TunableWhiteFunctions.AddRange(TunableWhiteFunctions);
            clone.ConfigurationItems = new List<SinusCurveConfigurationItem>();

            clone.ConfigurationItems.AddRange(ConfigurationItems.Select(x => (SinusCurveConfigurationItem) x.Clone()));
            return clone;
        }

        public string[] GetSerializedNbtOptions()
        {
            var result = new List<string>();
            for (var i = 0; i < ConfigurationItems.Count; i++)
            {
                var serializedOptions = ConfigurationItems[i].GetSerializedNbtOptions();
                foreach (var serializedOption in serializedOptions)
                {
                    // The item index is placed after "c;". For example, item 2 with the option
                    // "a;b" yields "c;2;a;b".
                    var option = "c;" + i + ";" + serializedOption;
                    result.Add(option);
                }
            }
            return result.ToArray();
        }

        public void DeserializeNbtOptions(DoipTable table, string options)
        {
            if (options.StartsWith("c;"))
            {
                var curveConfigurationItem = new SinusCurveConfigurationItem();
                // Drops the "c" and index fields and rejoins the rest with ';'. The index itself
                // is not used, because items are appended in read order. A bare "c;0" leaves
                // nothing to aggregate, so Aggregate throws.
                var optionString = options.Split(new[] { ';' }).Skip(2).Aggregate((x, y) => x + ";" + y);
                curveConfigurationItem.DeserializeNbtOptions(table, optionString);
                ConfigurationItems.Add(curveConfigurationItem);
            }

        }
    }
}
