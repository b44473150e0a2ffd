/*
 * Variant of the bus address whose text form shows the stored IP address for bus-5 entries. Parse
 * copies any BusAdres into this type.
 */
using be.cyladex.nbtbase.classes;
namespace be.cyladex.nbtfile.doip {
    public class IPBusAddress : BusAdres {
        #region Constructor

        public IPBusAddress(int hashcode)
            : base(hashcode) {
        }

        public IPBusAddress(int centrale, int bus, int adres)
            : base(centrale, bus, adres) {
        }

        public IPBusAddress(int centrale, int hashCodeNC)
            : base(centrale, hashCodeNC) {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The IP string can be empty, because the constructors initialise it to "". Since the base
        /// ToString(bool) calls this virtual method when showing the central unit, this override
        /// applies there too.
        /// </summary>
        public override string ToString() {
            // This subclass has an IPAddress
            if (IsIpAddress())
                return IpAddress; //>> S33 show IP address instead of DOIP

            return base.ToString();
        }

        /// <summary>
        /// Copies all six values. Setting UUID through the initializer fires the broadcast whenever
        /// the source UUID differs from the "" the new object starts with.
        /// </summary>
        public static IPBusAddress Parse(BusAdres b)
        {
            var ipb = new IPBusAddress(b.CentralUnit, b.Autobus, b.AutobusAddress)
            {
                IpAddress = b.IpAddress,
                IpPort = b.IpPort,
                UUID = b.UUID
            };
            return ipb;
        }

        #endregion
    }
}
