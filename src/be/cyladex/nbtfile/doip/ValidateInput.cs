using System;
using System.Net;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Parses the address parts a user types for an interface. The ranges are those BusAdres packs
    /// into its hash code: 4 bits of central unit, 4 of bus and 8 of address. Anything else throws
    /// a FormatException, which the setters pass on.
    /// </summary>
    internal static class ValidateInput
    {
        public static string CheckIpAddress(string text)
        {
            IPAddress address;
            string trimmed = (text ?? "").Trim();
            if (!IPAddress.TryParse(trimmed, out address) || trimmed.Split('.').Length != 4)
                throw new FormatException("Not an IP address: " + text);
            return address.ToString();
        }

        public static int CheckIpPort(string text)
        {
            return CheckNumber(text, 1, 65535, "IP port");
        }

        public static int CheckAutobusNr(string text)
        {
            return CheckNumber(text, 0, 15, "bus number");
        }

        public static int CheckAutobusAddress(string text)
        {
            return CheckNumber(text, 0, 255, "bus address");
        }

        public static int CheckCentralUnit(string text)
        {
            return CheckNumber(text, 0, 15, "central unit");
        }

        private static int CheckNumber(string text, int min, int max, string what)
        {
            int value;
            if (!int.TryParse((text ?? "").Trim(), out value) || value < min || value > max)
                throw new FormatException("The " + what + " must be a number from " + min + " to " + max + ": " + text);
            return value;
        }
    }
}
