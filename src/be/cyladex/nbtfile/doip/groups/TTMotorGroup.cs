/*
 * Defines a group of motors that appears as a single screen device. The group's own address uses
 * the fixed middle value 40. Its function sets, arrow and GUI type info all come from the motors
 * in its Motors list. Room and Icon round-trip through a one-entry "Room;Icon" options string.
 * GetHashCode and GenerateLookUpKey pack centrale, middle value and load into one int with the
 * same bit layout, so a key can be built from centrale and load without an instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.nbtfile.doip.groups
{
    public class TTMotorGroup : TTScreenDevice, INbtOptionsSerializable
    {
        /// <summary>
        /// Member motors in insertion order; null entries are allowed and are skipped when function
        /// sets are built.
        /// </summary>
        private List<TTMotorBase> _motors = new List<TTMotorBase>();

        public TTMotorGroup(string name, byte cen, short load)
            : base(name, new TTAdres(cen, 40, load), 0, 0)
        {
        }

        public List<TTMotorBase> Motors { get { return _motors; } }

        /// <summary>
        /// Yields one TTFncSet per non-null motor, using that motor's own Fnc, Load and Centrale
        /// tagged 'm'. ToList fixes the result, so later changes to Motors do not alter an already
        /// returned sequence.
        /// </summary>
        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            return Motors
                .Where(x => x != null)
                .Select(x => new TTFncSet(x.Fnc, x.Load, x.Centrale) { NbtType = 'm' })
                .ToList();
        }

        /// <summary>
        /// Packs the fields as centrale in bits 24 and up, Fnc in bits 16 to 23, and Load in the
        /// low 16 bits. For example, centrale 2, Fnc 40 and load 5 give 33554432 | 2621440 | 5 =
        /// 36175877.
        /// </summary>
        public override int GetHashCode()
        {
            return Centrale << 24 | Fnc << 16 | Load;
        }

        /// <summary>
        /// Uses the same layout as GetHashCode, with the middle field fixed at 40, the value the
        /// constructor puts in the address.
        /// </summary>
        public static int GenerateLookUpKey(byte centralUnit, int load)
        {
            return centralUnit << 24 | 40 << 16 | load;
        }

        /// <summary>
        /// An empty group shows no arrow; otherwise the first motor's arrow stands for the whole
        /// group.
        /// </summary>
        public override string GetArrow(Actions action)
        {
            if (Motors.Count == 0)
                return "";

            return Motors.First().GetArrow(action);
        }

        /// <summary>
        /// The copy gets its own list, filled with the same motor entries, so adding to or removing
        /// from one list does not affect the other. Only name, centrale, address number, Room and
        /// Icon carry over.
        /// </summary>
        public override object Clone()
        {
            var grp = new TTMotorGroup(Name, mAdres.Centrale, mAdres.mNr)
            {
                Room = this.Room,
                Icon = this.Icon,
            };
            grp.Motors.AddRange(this.Motors);
            return grp;
        }

        public override bool CanUseCoupledOledButtons(Actions act, bool shortFunction)
        {
            return true;
        }

        public string[] GetSerializedNbtOptions()
        {
            return new string[]{
                string.Format("{0};{1}", Room, Icon)
            };
        }

        /// <summary>
        /// Empty pieces are dropped, so "3;7" sets Room 3 and Icon 7, "3" sets only Room, and ""
        /// changes nothing. A non-numeric piece makes int.Parse throw a FormatException.
        /// </summary>
        public void DeserializeNbtOptions(DoipTable table, string options)
        {
            var opts = options.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (opts.Length != 0)
                Room = int.Parse(opts[0]);
            if (opts.Length > 1)
                Icon = int.Parse(opts[1]);
        }

        /// <summary>
        /// Needs at least one motor, because First throws InvalidOperationException on an empty
        /// list; only the first motor's type info is written.
        /// </summary>
        internal void WriteMotorTypeInfoToGui(XmlTextWriter writer)
        {
            TTMotorBase motor = Motors.First();

            motor.WriteMotorTypeInfoToGui(writer);
        }
     

    }
}
