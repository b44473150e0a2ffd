/*
 * Converts a BusAdres to a BusAddress by casting its central unit, address and bus each to a byte.
 */
using be.cyladex.nbtfile.doip;

namespace OpusTable.Generator.Extensions
{
    public static class BusAddressEx
    {
        public static BusAddress ToBusAddress(this BusAdres busAddress)
        {
            return new BusAddress()
            {
                CentralUnit = (byte)busAddress.CentralUnit,
                Address = (byte)busAddress.AutobusAddress,
                Bus =  (byte)busAddress.Autobus
            };
        }
    }
}
