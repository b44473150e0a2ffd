/*
 * Cloud role granting no access, sent to the backend under the name "none".
 */
namespace be.cyladex.nbtfile.users.cloud
{
    class NoAccesCloudRole : CloudRoleBase
    {
        public override string GetBackendName()
        {
            return "none";
        }

        public override CloudRoles GetCloudRole()
        {
            return CloudRoles.NoAccess;
        }
    }
}
