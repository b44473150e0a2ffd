/*
 * Unpacks an int into a TTAdres: bits 24–31 give the central byte, bits 16–23 the zone and the low
 * 16 bits the number.
 */
using be.cyladex.nbtbase.classes;

namespace be.cyladex.nbtfile.doip.Extensions
{
    public static class ShortEx
    {
        public static TTAdres ToTTAdres(this int hashCode)
        {
            var nr = (short)(hashCode & 0xFFFF);
            var zone = (byte)((hashCode & 0x00FF0000) >> 16);
            var central = (byte)((hashCode & 0xFF000000) >> 24);
            return new TTAdres(central, zone, nr);
        }

    }
}
