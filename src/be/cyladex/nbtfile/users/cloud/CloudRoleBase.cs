/*
 * Base for cloud access roles. Each subclass names its role for the backend and as a CloudRoles
 * value, and the display name is looked up from resources. The three roles are kept as shared
 * instances in a static list built on first use, which CreateCloudRole searches and
 * GetAllCloudRoles exposes read-only.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Resources;
namespace be.cyladex.nbtfile.users.cloud
{
    public abstract class CloudRoleBase
    {
        private static List<CloudRoleBase> mCloudRoles;

        public abstract string GetBackendName();
        public abstract CloudRoles GetCloudRole();

        public string DisplayName
        {
            get
            {
                return GetDisplayName(GetCloudRole());
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Roles other than Owner and User, including unknown values, show the no-access text.
        /// </summary>
        protected virtual string GetDisplayName(CloudRoles cloudRole)
        {
            ResourceManager rsm = new ResourceManager("be.cyladex.resources.Resources.CardSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            switch (cloudRole)
            {
                case CloudRoles.Owner:
                    return rsm.GetString("CloudUserOwner");
                case CloudRoles.User:
                    return rsm.GetString("CloudUserUser");
                case CloudRoles.NoAccess:
                default:
                    return rsm.GetString("CloudUserNoAccess");
            }
        }

        /// <summary>
        /// Returns the shared instance for the role; a value matching none of the three gets a new,
        /// unshared no-access role.
        /// </summary>
        public static CloudRoleBase CreateCloudRole(CloudRoles cloudRole)
        {
            CreateCloudRoles();
            foreach (CloudRoleBase role in mCloudRoles)
                if (role.GetCloudRole() == cloudRole)
                    return role;

            return new NoAccesCloudRole();
        }

        private static void CreateCloudRoles()
        {
            // Built once; later calls reuse the same list, ordered no access, owner, user.
            if (mCloudRoles == null)
            {
                mCloudRoles = new List<CloudRoleBase>();
                mCloudRoles.Add(new NoAccesCloudRole());
                mCloudRoles.Add(new OwnerCloudRole());
                mCloudRoles.Add(new UserCloudRole());
            }
        }

        public static ReadOnlyCollection<CloudRoleBase> GetAllCloudRoles()
        {
            CreateCloudRoles();
            return mCloudRoles.AsReadOnly();
        }
    }
}
