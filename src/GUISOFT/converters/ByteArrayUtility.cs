/*
 * Byte pattern helpers. Compare checks a needle at one position; Find searches a window for the
 * first full match and returns its index, or -1.
 */
namespace GUISOFT.converters {
    static class ByteArrayUtility {
        public static bool Compare(byte[] array, byte[] needle, int startIndex) {
            int count = needle.Length;
            int needleIndex = 0;
            int arrayIndex = startIndex;

            while (needleIndex < count) {
                // No bounds check is done here; the needle must fit within array from startIndex
                // onward. An empty needle matches.
                if (array[arrayIndex] != needle[needleIndex]) {
                    return false;
                }

                ++needleIndex;
                ++arrayIndex;
            }

            return true;
        }

        /// <summary>
        /// Searches only within sourceLength bytes from startIndex. The needle must be non-empty,
        /// because needle[0] is read.
        /// </summary>
        public static int Find(byte[] array, byte[] needle, int startIndex, int sourceLength) {
            int count = needle.Length;

            while (sourceLength >= count) {
                // Limiting the count stops a candidate from starting too late for the whole needle
                // to fit in the window.
                int matchPosition = System.Array.IndexOf(array, needle[0], startIndex, sourceLength - count + 1);
                if (matchPosition == -1) {
                    return -1;
                }

                int needleIndex = 0;
                int arrayIndex = matchPosition;

                while ((needleIndex < count) && (array[arrayIndex] == needle[needleIndex])) {
                    ++needleIndex;
                    ++arrayIndex;
                }

                if (needleIndex == count) {
                    return matchPosition;
                }

                // After a partial match, the window shrinks so the search resumes one byte past
                // the candidate.
                sourceLength -= ((matchPosition - startIndex) + 1);
                startIndex = matchPosition + 1;
            }

            return -1;
        }
    }
}
