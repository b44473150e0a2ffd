/*
 * Converts single bytes to and from text, using two-digit uppercase hex or, in AsciiStringToByte,
 * decimal. The throwing hex parser reports every failure as InvalidCharacterException. The
 * overloads that take errorValue return that value instead of throwing.
 */
using be.cyladex.prosoft.avsoft.exceptions;
using System;
using System.Globalization;

namespace be.cyladex.prosoft.avsoft.avsoft.classes {
    static class HexCodec {

        public static string ByteToHexString(byte x) {
            try {
                string s = x.ToString("X");
                if (s == "0")
                    s = "";
                // Examples: 0 becomes "" and pads to "00", 10 gives "A" and pads to "0A", and 255
                // gives "FF".
                if (s.Length > 1)
                    return s;
                else
                    return s.PadLeft(2, '0');
            }
            catch (Exception) {
                return "";
            }
        }
        public static byte HexStringToByte(string hex) {
            try {
                if (hex.StartsWith("0x"))
                    hex = hex.Substring(2);
                // Only a lowercase "0x" prefix is stripped, so "0x1F" gives 31, while "100" and
                // "0X1F" are longer than two characters and throw.
                if (hex.Length > 2)
                    throw new InvalidCharacterException();
                int i = int.Parse(hex, NumberStyles.HexNumber);
                return (byte)i;
            } catch (InvalidCharacterException) {
                throw;
            } catch (Exception) {
                throw new InvalidCharacterException();
            }
        }
        public static byte HexStringToByte(string hex, byte errorValue) {
            try {
                return HexStringToByte(hex);
			} catch (Exception) {
                return errorValue;
			}
		}
        public static byte AsciiStringToByte(string ascii, byte errorValue) {
            try {
                if (ascii == null || ascii.Trim() == "")
                    return errorValue;
                // This parses decimal only: "42" gives 42, while "256" overflows and "2A" fails,
                // and both return errorValue.
                return byte.Parse(ascii);
			} catch (Exception) {
                return errorValue;
			}
		}
	}
}
