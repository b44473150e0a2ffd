/*
 * Plain user cloud role, sent to the backend under the name "user".
 */
namespace be.cyladex.nbtfile.users.cloud
{
    class UserCloudRole : CloudRoleBase
    {
        public override string GetBackendName()
        {
            return "user";
        }

        public override CloudRoles GetCloudRole()
        {
            return CloudRoles.User;
        }


    }
}
