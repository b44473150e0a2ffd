/*
 * Owner cloud role; its backend name lists both the owner and user roles, comma-separated.
 */
namespace be.cyladex.nbtfile.users.cloud
{
    class OwnerCloudRole : CloudRoleBase
    {
        public override string GetBackendName()
        {
            return "owner,user";
        }

        public override CloudRoles GetCloudRole()
        {
            return CloudRoles.Owner;
        }

    }
}
