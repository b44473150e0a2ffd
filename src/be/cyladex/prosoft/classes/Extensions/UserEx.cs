/*
 * Extends the nbtfile User type with a method that yields a new cloud-model InstallationUser for
 * it.
 */
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.nbtfile.users;
using User = be.cyladex.nbtfile.users.User;

namespace be.cyladex.prosoft.Classes.Extensions
{
    public static class UserEx
    {
        public static InstallationUser ToInstallationUser(this User user)
        {

            return new InstallationUser();
        }

    }
}
