using System;
using System.Net;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Checks address values typed by the user; each throws FormatException for a value that does
    /// not fit, so the caller keeps its old value. Central unit and bus take 4 bits and the
    /// address 8 bits of a packed bus address (BusAdres.GetHashCode).
    /// </summary>
    public static class ValidateInput
    {
        public static string CheckIpAddress(string ipAddr)
        {
            IPAddress address;
            if (ipAddr == null || ipAddr.Split('.').Length != 4 || !IPAddress.TryParse(ipAddr.Trim(), out address))
                throw new FormatException("Invalid IP address: " + ipAddr);
            return address.ToString();
        }

        public static int CheckIpPort(string ipPort)
        {
            return CheckRange(ipPort, 1, 65535, "IP port");
        }

        public static int CheckAutobusNr(string autobusNr)
        {
            return CheckRange(autobusNr, 0, 15, "bus number");
        }

        public static int CheckAutobusAddress(string autobusAddr)
        {
            return CheckRange(autobusAddr, 0, 255, "bus address");
        }

        public static int CheckCentralUnit(string centraleNr)
        {
            return CheckRange(centraleNr, 0, 15, "central unit");
        }

        private static int CheckRange(string text, int min, int max, string what)
        {
            int value;
            if (text == null || !int.TryParse(text.Trim(), out value) || value < min || value > max)
                throw new FormatException("Invalid " + what + ": " + text);
            return value;
        }
    }
}
