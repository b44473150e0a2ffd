/*
 * Defines a group of TC dimmers that appears as a single screen device. The group's own address
 * uses the fixed middle value 42. Members become function sets tagged 't'. GetHashCode and the
 * static GenerateLookUpKey use the same centrale, middle value and load bit packing. Room and Icon
 * are stored as a single "Room;Icon" option and parsed back by DeserializeNbtOptions.
 */
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.nbtfile.doip.groups
{
    public class TTTCDimmerGroup : TTScreenDevice, INbtOptionsSerializable
    {
        private System.Collections.Generic.List<TTCDimmerBase> _tcDimmers =
            new System.Collections.Generic.List<TTCDimmerBase>();

        public TTTCDimmerGroup(string name, byte cen, short load)
            : base(name, new TTAdres(cen, 42, load), 0, 0)
        {
        }

        public System.Collections.Generic.List<TTCDimmerBase> TcDimmers { get { return _tcDimmers; } }

        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            // Skips null members and builds each set from that member's own Fnc, Load and
            // Centrale; the list is built immediately.
            return TcDimmers
                .Where(x => x != null)
                .Select(x => new TTFncSet(x.Fnc, x.Load, x.Centrale) { NbtType = 't' })
                .ToList();
        }

        public override int GetHashCode()
        {
            // Centrale shifted by 24, Fnc by 16, Load in the low bits; centrale 3, Fnc 42 and load
            // 10 give 50331648 | 2752512 | 10 = 53084170.
            return Centrale << 24 | Fnc << 16 | Load;
        }

        /// <summary>
        /// Matches the GetHashCode layout with 42 fixed in the middle field, the value given to the
        /// address in the constructor.
        /// </summary>
        public static int GenerateLookUpKey(byte centralUnit, int load)
        {
            return centralUnit << 24 | 42 << 16 | load;
        }

        /// <summary>
        /// A new list with the same dimmer entries; apart from name and address, only Room and Icon
        /// are copied.
        /// </summary>
        public override object Clone()
        {
            var grp = new TTTCDimmerGroup(Name, mAdres.Centrale, mAdres.mNr)
            {
                Room = this.Room,
                Icon = this.Icon,
            };
            grp.TcDimmers.AddRange(this.TcDimmers);
            return grp;
        }

        public override bool CanUseCoupledOledButtons(Actions act, bool shortFunction)
        {
            return true;
        }

        public string[] GetSerializedNbtOptions()
        {
            return new string[] {
                string.Format(
					"{0};{1}",
					Room,
					Icon)
            };
        }

        public void DeserializeNbtOptions(DoipTable table, string options)
        {
            // "4;2" gives Room 4 and Icon 2; empty pieces are discarded first, and a non-integer
            // piece makes int.Parse throw.
            var opts = options.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (opts.Length != 0)
                Room = int.Parse(opts[0]);
            if (opts.Length > 1)
                Icon = int.Parse(opts[1]);
        }
    }
}
