/*
 * Turns a link file into a target path by returning the rest of its first line that starts with
 * "absolutepath".
 */
using System.IO;
using System;

namespace be.cyladex.prosoft.Classes
{
    /// <summary>
    /// Type to resolve the link files of the symbolic folders;
    /// </summary>
    public class LinkFileResolver
    {
        public string ResolveLink(FileInfo linkFile)
        {
            return ResolveLink(File.ReadAllText(linkFile.FullName));
        }

        /// <summary>
        /// Splitting on '\r' and '\n' separately leaves empty pieces for CRLF endings; these fail
        /// StartsWith and are skipped. If no line matches, NotImplementedException is thrown.
        /// </summary>
        public string ResolveLink(string config)
        {
            foreach(string p in config.Split(Environment.NewLine.ToCharArray()))
            if (p.StartsWith("absolutepath"))
                    return ResolveAbsoluteLink(p);

            throw new NotImplementedException("Unknown configuration setting");
        }

        /// <summary>
        /// Drops the first 14 characters, the 12-character key plus the two characters after it; a
        /// shorter line makes String.Remove throw ArgumentOutOfRangeException.
        /// </summary>
        private string ResolveAbsoluteLink(string config)
        {
            return config.Remove(0, 14);
        }
    }
}
