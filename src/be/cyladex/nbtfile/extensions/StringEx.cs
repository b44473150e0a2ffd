/*
 * Turns a space-separated "key=value" string into a dictionary. A token that does not split into
 * exactly two parts is skipped, and a repeated key keeps its last value. For example, "a=1 b=2=3
 * a=4" yields only a=4, because b=2=3 splits into three parts.
 */
using System;
using System.Collections.Generic;

namespace be.cyladex.nbtfile.extensions
{
    public static class StringEx
    {
        private static char[] SplitChars = new[] { ' ' };
        private static char[] SplitPairChars = new[] { '=' };

        public static IDictionary<string, string> ProjectsPathsStringToDictionary(this string pathsAsString)
        {
            var dictionary = new Dictionary<string, string>();

            var pathItems = pathsAsString.Split(SplitChars, StringSplitOptions.RemoveEmptyEntries);

            foreach (var item in pathItems)
            {
                var pair = item.Split(SplitPairChars, StringSplitOptions.RemoveEmptyEntries);
                if (pair.Length != 2)
                    continue;

                dictionary[pair[0]] = pair[1];
            }

            return dictionary;
        }
    }
}
