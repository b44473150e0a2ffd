using System;
using System.Globalization;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Number conversions for the device protocols and files: multi-byte numbers are big-endian
    /// (most significant byte first); floats are written with a '.' whatever the culture.
    /// </summary>
    public static class NumberHelper
    {
        public static short BytesToShort(byte high, byte low)
        {
            return (short)((high << 8) | low);
        }

        public static short BytesToShort(byte[] bytes, int index)
        {
            return BytesToShort(bytes[index], bytes[index + 1]);
        }

        public static void AddShortToByteArray(short value, byte[] bytes, int index)
        {
            bytes[index] = (byte)(value >> 8);
            bytes[index + 1] = (byte)value;
        }

        public static byte[] ShortToByteArray(short value)
        {
            return new byte[] { (byte)(value >> 8), (byte)value };
        }

        public static byte[] IntToByteArray(int value)
        {
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        public static int GetIntFromByteArray(byte[] bytes, int index)
        {
            return (int)GetLong(bytes, index, 4);
        }

        public static long GetLongFromByteArray(byte[] bytes, int index)
        {
            return GetLong(bytes, index, 8);
        }

        private static long GetLong(byte[] bytes, int index, int count)
        {
            long result = 0;
            for (int i = 0; i < count; i++)
                result = (result << 8) | bytes[index + i];
            return result;
        }

        public static string FloatToCultureInvariantString(float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a number typed with either ',' or '.' as decimal separator; throws
        /// FormatException on other text.
        /// </summary>
        public static double GetDoubleFromText(string text)
        {
            return double.Parse(text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
