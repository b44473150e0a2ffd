/*
 * Defines a group of RGB dimmers that appears as a single screen device. The group's own address
 * uses the fixed middle value 41. GetAllFunctionSets turns each non-null member into a function
 * set tagged 'r'. GetHashCode and GenerateLookUpKey share one packing of centrale, middle value
 * and load. Room and Icon round-trip as "Room;Icon" through the options methods, and the group
 * reports that it cannot use coupled OLED buttons.
 */
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.nbtfile.doip.groups
{
    public class TTRgbDimmerGroup : TTScreenDevice, INbtOptionsSerializable
    {
        private System.Collections.Generic.List<TTRGBDimmerBase> _rgbDimmers =
            new System.Collections.Generic.List<TTRGBDimmerBase>();

        public TTRgbDimmerGroup(string name, byte cen, short load)
            : base(name, new TTAdres(cen, 41,  load), 0, 0)
        {
        }

        public System.Collections.Generic.List<TTRGBDimmerBase> RgbDimmers { get { return _rgbDimmers; } }

        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            // Null members are skipped; each set carries its member's own Fnc, Load and Centrale,
            // and ToList fixes the result at call time.
            return RgbDimmers
                .Where(x => x != null)
                .Select(x => new TTFncSet(x.Fnc, x.Load, x.Centrale) { NbtType = 'r' })
                .ToList();
        }

        public override int GetHashCode()
        {
            // Centrale goes above bit 24, Fnc in bits 16 to 23 and Load in the low 16 bits;
            // centrale 1, Fnc 41 and load 3 give 16777216 | 2686976 | 3 = 19464195.
            return Centrale << 24 | Fnc << 16 | Load;
        }

        /// <summary>
        /// Same layout as GetHashCode, with the middle field fixed at 41 as in the constructor, so
        /// a lookup needs only centrale and load.
        /// </summary>
        public static int GenerateLookUpKey(byte centralUnit, int load)
        {
            return centralUnit << 24 | 41 << 16 | load;
        }

        /// <summary>
        /// The copy owns a new list holding the same dimmer entries; only name, centrale, address
        /// number, Room and Icon are carried over.
        /// </summary>
        public override object Clone()
        {
            var grp = new TTRgbDimmerGroup(Name, mAdres.Centrale, mAdres.mNr)
            {
                Room = this.Room,
                Icon = this.Icon,
            };
            grp.RgbDimmers.AddRange(this.RgbDimmers);
            return grp;
        }

        public override bool CanUseCoupledOledButtons(Actions act, bool shortFunction)
        {
            return false;
        }

        public string[] GetSerializedNbtOptions()
        {
            return new string[] {
                string.Format("{0};{1}", Room, Icon)
            };
        }

        public void DeserializeNbtOptions(DoipTable table, string options)
        {
            // Empty pieces are removed before indexing, so a lone value always lands in Room; text
            // that is not an integer makes int.Parse throw.
            var opts = options.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (opts.Length != 0)
                Room = int.Parse(opts[0]);
            if (opts.Length > 1)
                Icon = int.Parse(opts[1]);
        }
    }
}
