/*
 * Builds a relay output by passing the relay standard address to its base, keeps an Option flag
 * that raises a change notification, and prints itself as one table row.
 */
using System;
using System.Xml.Schema;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.print.print;
using be.cyladex.resources.Resources;

namespace be.cyladex.nbtfile.doip {
    /// <summary>
    /// Switched output; prints one row with its power in VA.
    /// </summary>
    public class TTRelay : TTOutput, IPrintable {
        private bool _option;

        public int RequiredPages { get { return 1; } }

        public bool Option {
            get { return _option; }
            set {
                // The early return means assigning the value already held raises no Option change
                // notification.
                if (value == _option) return;
                _option = value;
                OnPropertyChanged("Option");
            }
        }

        /// <summary>
        /// Option goes through the property, so a notification is raised here only when option is
        /// true, since the field starts false.
        /// </summary>
        public TTRelay(string name, int icon, int room, byte centrale, short load, int power, bool option)
            : base(name, icon, room,centrale, CYLADEX_StandardsAddress.RELAY, load, power) {
            Option = option;
        }

        /// <summary>
        /// Leaves Option at its default of false.
        /// </summary>
        public TTRelay(string name, int icon, int room, byte centrale, short load, int power)
            : base(name, icon, room, centrale, CYLADEX_StandardsAddress.RELAY, load, power) {
        }

        public override object Clone() {
            // SupportRgb-style flags do not exist here, so the clone only copies the constructor
            // values.
            return new TTRelay(string.Copy(Name), Icon, Room, mAdres.Centrale, mAdres.mNr, mPower, Option);
        }

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page) {
            // Unnamed relays add nothing to the printout.
            if (Name.Equals(""))
                return;
            // Concatenating with an empty string turns the power into text; the second column
            // stays blank.
            element.AddData(GetDisplayString(false, true, tabel), "", mPower + "", "VA", 3, 3);
        }
    }
}
