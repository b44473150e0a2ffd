/*
 * Computes a Fletcher-style checksum over single bytes. Two running sums start at 0xFFFF and are
 * folded by end-around carry, then packed with the second sum in the high 16 bits and the first in
 * the low 16 bits.
 */
using System.Collections.Generic;

namespace be.cyladex.nbtfile.classes
{
    internal class TTHash
    {
        internal static int CalcFletcher(List<byte> bytes)
        {
            uint fletcher16_0 = 0xFFFF; // Note: bits 32-16 will be always 0
            uint fletcher16_1 = 0xFFFF; // Note: bits 32-16 will be always 0
            int length = bytes.Count;
            int index = 0;

            // Folding after every chunk of at most 360 bytes keeps both sums well inside 32 bits.
            // Example: the list [1] ends with both sums at 1, giving 65537. An empty list gives
            // -1.
            while (length > 0)
            {
                int chunk = (length >= 360) ? 360 : length;
                length -= chunk;
                do
                {
                    fletcher16_0 += bytes[index]; // no need to mask, since we mask the overflow at the end
                    index++;

                    fletcher16_1 += fletcher16_0;
                    chunk--;
                }
                while (chunk > 0);
                fletcher16_0 = (fletcher16_0 & 0xFFFF) + (fletcher16_0 >> 16);
                fletcher16_1 = (fletcher16_1 & 0xFFFF) + (fletcher16_1 >> 16);
            }
            fletcher16_0 = (fletcher16_0 & 0xFFFF) + (fletcher16_0 >> 16);
            fletcher16_1 = (fletcher16_1 & 0xFFFF) + (fletcher16_1 >> 16);

            return (int) (fletcher16_1 << 16) | (int) (fletcher16_0);
        }     
        
    }
}
