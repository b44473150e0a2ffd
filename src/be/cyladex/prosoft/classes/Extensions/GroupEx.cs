/*
 * Builds a cloud InstallationGroup from a Group, copying only mId as IdInProsoft and Name. No
 * other fields are set.
 */
using be.cyladex.nbtfile.users;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.Extensions
{
    public static class GroupEx
    {
        public static InstallationGroup ToInstallationGroup(this Group group)
        {
            return new InstallationGroup()
            {
                IdInProsoft = group.mId,
                Name = group.Name,
            };
        }
    }
}
