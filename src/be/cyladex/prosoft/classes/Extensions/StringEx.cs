/*
 * Splits a string on a separator substring into pieces that keep both the text between matches and
 * each match, with its position. StringPartInfo holds one piece. GetStringSplits scans the text
 * once with a cursor into the separator, restarting just after the start of a failed partial
 * match.
 */
using System;
using System.Collections.Generic;

namespace be.cyladex.prosoft.Classes.Extensions
{
    public class StringPartInfo
    {
        public string Part { get; set; }
        public int StartIndex { get; set; }
        public int StopIndex { get; set; }
    }

    public static class StringEx
    {
        /// <summary>
        /// Returns the pieces between matches and the matches themselves, StartIndex inclusive and
        /// StopIndex exclusive. Example: "a,b" split on "," gives "a" 0..1, "," 1..2, "b" 2..3.
        /// Empty pieces are not added.
        /// </summary>
        public static List<StringPartInfo> GetStringSplits(this string text, string split, bool caseSensitive = true)
        {
            // With no separator the whole text is one part; empty text with a separator gives an
            // empty list.
            if (string.IsNullOrEmpty(split))
                return new List<StringPartInfo>() { new StringPartInfo() { Part = text, StartIndex = 0, StopIndex = text.Length } };

            var parts = new List<StringPartInfo>();
            char[] splitChars = split.ToCharArray();
            char[] textChars = text.ToCharArray();

            // textCursor walks the text, splitCursor counts separator chars matched in a row, and
            // startPart marks where the text not yet emitted begins.
            int textCursor = 0;
            int splitCursor = 0;

            int startPart = 0;

            while (textCursor < textChars.Length)
            {
                // Case-insensitive matching compares lower-cased chars; the returned match keeps
                // the text's own casing.
                if (splitChars[splitCursor] == textChars[textCursor] || (!caseSensitive && (Char.ToLower(splitChars[splitCursor]) == Char.ToLower(textChars[textCursor]))))
                {
                    if (splitCursor == (splitChars.Length - 1))
                    {
                        // The match starts at textCursor - splitCursor, and the piece before it is
                        // added only when non-empty, so adjacent matches or a match at 0 add no
                        // empty piece.
                        if (!(textCursor - splitChars.Length + 1 == startPart))
                        {
                            parts.Add(new StringPartInfo()
                            {
                                Part = new string(textChars, startPart, (textCursor - splitChars.Length + 1) - startPart),
                                StartIndex = startPart, StopIndex = (textCursor - splitChars.Length + 1)
                            });
                        }
                        parts.Add(new StringPartInfo()
                        {
                            Part = new string(textChars, textCursor - splitCursor, (textCursor + 1) - (textCursor - splitCursor)),
                            StartIndex = (textCursor - splitCursor),
                            StopIndex = (textCursor + 1)
                        });

                        splitCursor = 0;
                        // Scanning resumes after the match, so matches never overlap: "aaa" split
                        // on "aa" gives "aa" 0..2 and "a" 2..3.
                        startPart = textCursor + 1;
                    }
                    else
                    {
                        splitCursor++;
                    }

                    textCursor++;
                }
                else
                {
                    // Backs up to one past the start of the failed partial match: "aab" split on
                    // "ab" fails at index 1, retries there, and matches 1..3.
                    textCursor = textCursor - splitCursor + 1;
                    splitCursor = 0;
                }
            }

            // A partial match left at the end stays in this trailing piece: "ab," split on ",,"
            // gives "ab," 0..3.
            if (!(startPart == (textChars.Length)))
            {
                parts.Add(new StringPartInfo()
                {
                    Part = new string(textChars, startPart, textChars.Length - startPart),
                    StartIndex = startPart,
                    StopIndex = textChars.Length
                });
            }

            return parts;
        }
    }
}
