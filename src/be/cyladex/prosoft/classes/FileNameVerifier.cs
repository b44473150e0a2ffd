using System.IO;
using System.Linq;

namespace be.cyladex.prosoft.Classes
{
    /// <summary>
    /// Checks a name that becomes a file name (an installation's name names its backup file).
    /// </summary>
    public static class FileNameVerifier
    {
        /// <summary>False for null or for any character of Path.GetInvalidFileNameChars; an empty name passes.</summary>
        public static bool VerifyFileName(string name)
        {
            return name != null && !name.Any(c => Path.GetInvalidFileNameChars().Contains(c));
        }
    }
}
