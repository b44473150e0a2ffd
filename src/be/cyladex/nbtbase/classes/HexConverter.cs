using System.Collections.Generic;
using System.Text;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Shows bytes sent to or received from a device: as ASCII text, or as two-digit hex values
    /// separated by spaces.
    /// </summary>
    public static class HexConverter
    {
        public static string ConvertBytesToText(IEnumerable<byte> bytes, bool ascii)
        {
            List<byte> list = new List<byte>(bytes);
            if (ascii)
                return Encoding.ASCII.GetString(list.ToArray());
            StringBuilder sb = new StringBuilder();
            foreach (byte b in list)
            {
                if (sb.Length > 0) sb.Append(' ');
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
