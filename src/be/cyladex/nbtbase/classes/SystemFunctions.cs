using System;

using System.Security.AccessControl;
using System.IO;
using System.Security.Principal;


namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// File system helpers.
    /// </summary>
    public class SystemFunctions
    {
        // 'aanpassing op 27/09/2006 om user alle rechtn te geven op een bestand (met als doel dat bij upgrade het bestand niet op readonly en ReadAccesDenial komt)

        public static void SetFilePermission(string filename)
        {
            try
            {
                // The well-known world SID is translated at runtime, so the localized account name
                // is used.
                SecurityIdentifier sid = new SecurityIdentifier(
                WellKnownSidType.WorldSid, null);

                NTAccount nt =
                    sid.Translate(typeof(NTAccount)) as NTAccount;
                string ntName = nt.ToString();
                FileSecurity fi = File.GetAccessControl(filename);
                fi.AddAccessRule(new FileSystemAccessRule(ntName,
                                                        FileSystemRights.FullControl,
                                                        AccessControlType.Allow));
                File.SetAccessControl(filename, fi);
            }
            catch (Exception)
            { }
        }
    }
}
