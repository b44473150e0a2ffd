/*
 * Presents one User to bound views as strings and flags. It converts text to numbers, group ids to
 * group names and cloud roles to display names. Each setter compares with the stored value, asks
 * the matching preview event (proximity id, logging, email, system integrator) whether the change
 * is allowed, writes to the wrapped User and raises property-changed notifications. Groups and
 * AllCloudRoles must be filled by the owner before group and role names resolve to anything but
 * the fallbacks. The constructor subscribes to the user's rule list so that rule edits refresh
 * AccessDefined.
 */
using System;
using System.Text;
using System.ComponentModel;
using be.cyladex.nbtbase.classes;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Resources;
using be.cyladex.resources.Resources;
using be.cyladex.nbtfile.users.cloud;
using be.cyladex.nbtfile.CustomEventArgs;

namespace be.cyladex.nbtfile.users
{
    public class UserModel : UserGroupModelBase
    {
        #region Constants

        public const string PROXIMITY_TAG_PROPERTY = "ProximityTag";
        public const string PROXIMITY_CARD_PROPERTY = "ProximityCard";
        public const string GROUP_PROPERTY = "Group";
        public const string ALLOW_LOGGING_PROPERTY = "AllowLogging";
        public const string EMAIL_ADDRESS_PROPERTY = "EmailAddress";
        public const string CLOUD_ROLE_PROPERTY = "CloudRole";

        #endregion

        #region Constructor

        /// <summary>
        /// Wraps a new blank User, whose id stays 0 and whose group is 1.
        /// </summary>
        public UserModel()
            : this(new User())
        {
        }

        #endregion

        #region Variables

        /// <summary>
        /// groups available
        /// </summary>
        SortableBindingList<GroupModel> mGroups = new SortableBindingList<GroupModel>();

        #endregion

        #region Properties

        internal SortableBindingList<GroupModel> Groups
        {
            get { return mGroups; }
            set
            {
                mGroups = value;
                // Group's display name is looked up in this list, so replacing the list re-raises
                // the Group notification.
                OnPropertyChanged(GROUP_PROPERTY);
            }
        }

        public bool IsSystemIntegrator
        {
            get { return GetUser().IsSystemIntegrator; }
            set
            {
                // A change can be vetoed only when a handler is attached; without one the value is
                // stored directly.
                if (PreviewIsSystemIntegratorChanged != null)
                {
                    var cancel = new PreviewCancelEventArgs<bool> {NewValue = value, OldValue = GetUser().IsSystemIntegrator};
                    PreviewIsSystemIntegratorChanged(this, cancel);
                    if (cancel.Cancel)
                    {
                        // After a veto the stored value is untouched, but the notification still
                        // fires so a bound checkbox snaps back.
                        OnPropertyChanged("IsSystemIntegrator");
                        return;
                    }
                }

                GetUser().IsSystemIntegrator = value;
                // Raised on every accepted set, even when the value did not change.
                OnPropertyChanged("IsSystemIntegrator");
            }
        }

        public String EmailAddress
        {
            get { return GetUser().EmailAddress; }
            set
            {
                if (!ObjectsAreEquals(value, EmailAddress))
                {
                    // Blank values skip the preview event and are always accepted.
                    if (CheckEmailValue(value))
                    {
                        // The untrimmed value is stored, although handlers saw it trimmed.
                        GetUser().EmailAddress = value;
                        OnPropertyChanged(EMAIL_ADDRESS_PROPERTY);
                        // The role is re-announced because User's email setter resets it to
                        // NoAccess when the email becomes blank.
                        OnPropertyChanged(CLOUD_ROLE_PROPERTY);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Proximity Tag uint value
        /// Calls property changed event
        /// </summary>
        public String ProximityTag
        {
            get
            {
                if (GetUser().ProximityTag == null) return null;
                return GetUser().ProximityTag.ToString();
            }
            set
            {
                // Text that is not a whole number in the uint range, and "0", both become null. So
                // "abc" or "0" clears the tag, while "0042" stores 42.
                uint? val = ParseUint(value);
                if (val != GetUser().ProximityTag)
                {
                    // Clearing (null) is always allowed. A vetoed number leaves the value
                    // unchanged and raises no notification.
                    if (CheckProximityValue(val))
                    {
                        GetUser().ProximityTag = val;
                        OnPropertyChanged(PROXIMITY_TAG_PROPERTY);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Proximity Card uint value
        /// Calls property changed event
        /// </summary>
        public String ProximityCard
        {
            get
            {
                if (GetUser().ProximityCard == null) return null;
                return GetUser().ProximityCard.ToString();
            }
            set
            {
                uint? val = ParseUint(value);
                if (val != GetUser().ProximityCard)
                {
                    // The same rules as ProximityTag apply: null is never vetoed, and a veto is
                    // silent.
                    if (CheckProximityValue(val))
                    {
                        GetUser().ProximityCard = val;
                        OnPropertyChanged(PROXIMITY_CARD_PROPERTY);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the allow logging state of the user
        /// Calls property changed event
        /// </summary>
        public Boolean AllowLogging
        {
            get { return GetUser().AllowLogging; }
            set
            {
                if (GetUser().AllowLogging != value)
                {
                    CancelEventArgs cancel = null;
                    // Only enabling logging is previewed; disabling always goes through.
                    if (value)
                    {
                        cancel = new System.ComponentModel.CancelEventArgs();
                        if (PreviewAllowLoggingEnable != null) PreviewAllowLoggingEnable(this, cancel);
                    }

                    if (cancel == null || !cancel.Cancel)
                        GetUser().AllowLogging = value;

                    // Also fires after a veto, so the view re-reads the old value.
                    OnPropertyChanged(ALLOW_LOGGING_PROPERTY);
                }
            }
        }

        /// <summary>
        /// Gets or sets the group of the model object 
        /// </summary>
        public String Group
        {
            get
            {
                try
                {
                    // A group id that is missing from Groups, or any failed lookup, ends in the
                    // catch, which returns the localized NoGroup text.
                    return Groups.GetItem<Group>(GetUser().Group).Name;
                }
                catch (Exception)
                {
                    var rs = new ResourceManager("be.cyladex.resources.Resources.CardSoftRes", typeof(ProsoftNames).Assembly);
                    return rs.GetString("NoGroup");
                }
            }
            set
            {
                // An unknown or null group name falls back to id 1, the same default as User's
                // group field.
                int id = 1;

                if (value != null)
                {
                    var gr = Groups.GetItem<Group>(value);
                    if (gr != null)
                        id = Groups.GetItem<Group>(value).mId;
                }

                if (id != GetUser().Group)
                {
                    GetUser().Group = id;
                    OnPropertyChanged(GROUP_PROPERTY);
                }
            }
        }

        public String CloudRole
        {
            get { return GetUser().CloudRole.DisplayName; }
            set
            {
                if (GetUser().CloudRole.DisplayName != value)
                {
                    // A name not found in AllCloudRoles maps to the first role in that list, or to
                    // NoAccess if the list is empty. User then forces NoAccess anyway when the
                    // email is blank.
                    GetUser().CloudRole = GetCloudRoleByName(value);
                    OnPropertyChanged(CLOUD_ROLE_PROPERTY);
                }
            }
        }

          private CloudRoleBase GetCloudRoleByName(string cloudRoleName)
          {
              foreach(var role in AllCloudRoles)
                if(role.DisplayName == cloudRoleName)
                    return role;

             if(AllCloudRoles.Count > 0)
                return AllCloudRoles[0];
            return CloudRoleBase.CreateCloudRole(CloudRoles.NoAccess);
        }

        public Image AccessDefined
        {
            get
            {
                ResourceManager rs = new ResourceManager("be.cyladex.resources.Resources.Pictures", typeof(ProsoftNames).Assembly);
                Group g = Groups.GetItem<Group>(GetUser().Group);

                // Picks the icon by which side has rules. Group and user rules give
                // User-and-group-settings, group rules only give Group-settings, user rules only
                // give User-settings, and neither gives null.
                if (g != null && g.AccessRules.HasAccessRules())
                {
                    if (AccesRules.HasAccessRules())
                        return (Image)rs.GetObject("User-and-group-settings");
                    else
                        return (Image)rs.GetObject("Group-settings");
                }
                else
                {
                    if (AccesRules.HasAccessRules())
                        return (Image)rs.GetObject("User-settings");
                    else
                    {
                        return null;
                    }
                }
            }
        }

        #endregion

        #region Functions

        internal User GetUser()
        {
            return (User)mObject;
        }

        private uint? ParseUint(String value)
        {
            try
            {
                // uint.Parse throws on null, empty, signed or overflowing text, and the catch
                // turns all of these into null.
                uint? val = uint.Parse(value);
                if (val == 0)
                    return null;
                else
                    return val;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private bool CheckEmailValue(String emailAddress)
        {
            if (emailAddress == null || emailAddress.Trim() == "")
                return true;

            var args = new CancelEventArgs();
            if (PreviewEmailAddressChange != null) PreviewEmailAddressChange(this, emailAddress.Trim(), args);

            return !args.Cancel;
        }

        private bool CheckProximityValue(uint? val)
        {
            if (val == null) return true;

            var r = new System.ComponentModel.CancelEventArgs();
            // val is non-null here because null returned above.
            if (PreviewProximityIDChange != null) PreviewProximityIDChange(this, (uint)val, r);
            if (r.Cancel)
                return false;

            return true;
        }

        public override void RestoreModelState()
        {
            // ModelState must hold a User snapshot. Its name, rules and fields are copied back
            // into the wrapped user, with the email before the role.
            User u = (User)ModelState;
            u.CopyStateTo(this.GetUser());
            
        }

        public override int GetGroupId()
        {
            return GetUser().Group;
        }

        private void AccessRules_AccessRulesChanged()
        {
            OnPropertyChanged(UserModel.ACCESS_DEFINED_PROPERTY);
        }

        #endregion

        #region Events

        internal event ProximityIDChangedEventHandler PreviewProximityIDChange;
        internal event AllowLoggingEnabledEventHandler PreviewAllowLoggingEnable;
        internal event NameChangedEventHandler PreviewEmailAddressChange;
        internal event PreviewIsSystemIntegratorChangedHandler PreviewIsSystemIntegratorChanged;

        #endregion

        public bool HasGroupDefinedRules(UserTable table)
        {
            // Looks the group up in the given table, not in the Groups list used by the Group and
            // AccessDefined properties.
            Group g = table.GetGroup(GetGroupId());
            if (g != null)
            {
                return g.AccessRules.HasAccessRules();
            }
            else
                return false;
        }

        /// <summary>
        /// Filled by the owner; CloudRole's setter can only pick roles found here.
        /// </summary>
        internal BindingList<CloudRoleBase> AllCloudRoles = new BindingList<CloudRoleBase>();

        public UserModel(User user) : base(user)
        {
            // Rule edits on the user raise an AccessDefined notification so the icon shown for the
            // user refreshes.
            user.AccessRules.AccessRulesChanged += new AccesRuleListChangedHandler(AccessRules_AccessRulesChanged);
        }

        public bool HasValidEmailAddress()
        {
            return GetUser().HasValidEmailAddress();
        }
    }
}
