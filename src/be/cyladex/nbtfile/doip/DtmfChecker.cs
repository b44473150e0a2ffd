using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Checks a DTMF code a door phone sends: at most General.lengtedtmf (5) characters, each a
    /// DTMF key (0-9, *, #, A-D). An empty code is allowed and clears the setting.
    /// </summary>
    internal static class DtmfChecker
    {
        private const string DtmfKeys = "0123456789*#ABCD";

        public static bool CheckDtmfText(string text)
        {
            if (text == null || text.Length > (int)General.lengtedtmf) return false;
            foreach (char c in text)
                if (DtmfKeys.IndexOf(char.ToUpperInvariant(c)) < 0) return false;
            return true;
        }
    }
}
