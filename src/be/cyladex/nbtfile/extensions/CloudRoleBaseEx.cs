/*
 * Maps role strings to a cloud role by comparing each one, case-insensitively, with the Owner and
 * User enum names. Owner takes precedence, so ["user","OWNER"] gives Owner; an empty list or one
 * without a match gives NoAccess.
 */
using be.cyladex.nbtfile.users.cloud;
using System.Collections.Generic;
using System.Linq;

namespace be.cyladex.nbtfile.extensions
{
    public static class CloudRoleBaseEx
    {
        public static CloudRoleBase GetCloudRole(this List<string> roles)
        {
            if (roles.Any(x => x.ToLower() == CloudRoles.Owner.ToString().ToLower()))
                return CloudRoleBase.CreateCloudRole(CloudRoles.Owner);

            if (roles.Any(x => x.ToLower() == CloudRoles.User.ToString().ToLower()))
                return CloudRoleBase.CreateCloudRole(CloudRoles.User);

            return CloudRoleBase.CreateCloudRole(CloudRoles.NoAccess);
        }
    }
}
