using System;
using System.Text.RegularExpressions;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Checks e-mail addresses typed by the user. allowEmpty lets an empty (or blank) text pass;
    /// a list holds addresses separated by ';', as FormMessage joins and splits them.
    /// </summary>
    public static class EmailHelper
    {
        private static readonly Regex Address = new Regex(@"^[^@\s;,]+@[^@\s;,.]+(\.[^@\s;,.]+)+$");

        public static bool CheckEmailAddress(string address, bool allowEmpty)
        {
            if (address == null || address.Trim().Length == 0)
                return allowEmpty;
            return Address.IsMatch(address.Trim());
        }

        /// <summary>Every part between ';' must be an address; "a@b.be; c@d.be" passes, "a@b.be;" does not.</summary>
        public static bool CheckEmailAddresses(string addresses, bool allowEmpty)
        {
            if (addresses == null || addresses.Trim().Length == 0)
                return allowEmpty;
            foreach (string part in addresses.Split(';'))
            {
                if (!CheckEmailAddress(part, false))
                    return false;
            }
            return true;
        }
    }
}
