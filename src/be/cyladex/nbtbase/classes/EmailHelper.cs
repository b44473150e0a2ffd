using System;
using System.Net.Mail;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Checks e-mail addresses the user types: a plain address (no display name, no spaces) that
    /// System.Net.Mail accepts. allowEmpty says whether a blank entry passes.
    /// </summary>
    public static class EmailHelper
    {
        public static bool CheckEmailAddress(string address, bool allowEmpty)
        {
            if (string.IsNullOrWhiteSpace(address)) return allowEmpty;
            string trimmed = address.Trim();
            if (trimmed.Contains(" ")) return false;
            try
            {
                return new MailAddress(trimmed).Address == trimmed;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>A ';'-separated list (as the recipient fields hold it); every entry must be an address.</summary>
        public static bool CheckEmailAddresses(string addresses, bool allowEmpty)
        {
            if (string.IsNullOrWhiteSpace(addresses)) return allowEmpty;
            foreach (string address in addresses.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                if (!CheckEmailAddress(address, false)) return false;
            return true;
        }
    }
}
