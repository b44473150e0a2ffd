/*
 * Cleans a list of CSV user rows. It drops rows without a name, blanks malformed emails, and
 * rewrites the cloud role text "No access" to the NoAccess enum name.
 */
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtfile.extensions;

namespace be.cyladex.nbtfile.csv
{
    public class UserTableExportChecker
    {
        public UserTableExportChecker()
        {
            
        }

        public static List<UserCsv> ValidateUserData(List<UserCsv> users)
        {
            // Only an empty name or a single space is dropped. A null Name, or a name of two
            // spaces, stays in the list.
            users = users.Select(user => user).Where(user => user.Name != "" && user.Name != " ").ToList();
            users.Where(user => user.Email != null).Where(user => user.Email.Contains(" ")).ForEach(user => user.Email = string.Empty);
            // An email is blanked if it contains a space or lacks an @. For example, "a b@c" and
            // "abc" both become empty, while null emails are left as they are.
            users.Where(user => user.Email != null).Where(user => !user.Email.Contains("@")).ForEach(user => user.Email = string.Empty);
            users.Where(user => user.CloudRole == "No access").ForEach(user => user.CloudRole = CloudRoles.NoAccess.ToString());
            return users;
        }
    }
}
