/*
 * Byte-pattern search helpers that locate JPEG start bytes and multipart boundaries inside a
 * receive buffer.
 */
using System;

namespace VideoImageProvider
{
    static class ByteArrayUtility
    {
        /// <summary>
        /// The caller must keep startIndex + needle.Length within array, or indexing throws.
        /// </summary>
        public static bool Compare(byte[] array, byte[] needle, int startIndex)
        {
            var len = needle.Length;
            for (int i = 0, j = startIndex; i < len; i++, j++)
                if (array[j] != needle[i])
                    return false;
            return true;
        }

        /// <summary>
        /// Searches array[startIndex, startIndex + sourceLength) by jumping to each candidate first
        /// byte. For example, with {1,2,1,2,3}, needle {2,3}, start 0 and length 5, the candidate
        /// at 1 fails, the window shrinks to start 2 and length 3, and the search returns 3.
        /// </summary>
        public static int Find(byte[] array, byte[] needle, int startIndex, int sourceLength)
        {
            var len = needle.Length;
            while (sourceLength >= len)
            {
                int c = Array.IndexOf(array, needle[0], startIndex, sourceLength - len + 1);
                if (c == -1)
                    break;

                int i, j;
                for (i = 0, j = c; i < len; i++, j++)
                    if (array[j] != needle[i])
                        break;
                if (i == len) return c;
                sourceLength -= (c - startIndex + 1);
                startIndex = c + 1;
            }
            return -1;
        }
    }
}
