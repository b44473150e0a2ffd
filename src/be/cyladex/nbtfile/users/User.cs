/*
 * Holds one user's proximity card and tag numbers, group id, logging flag, email address, cloud
 * role and system-integrator flag, on top of the id, name and access rules kept by UserGroupBase.
 * Data comes in through the base line dispatcher, which hands the 'o' option line to
 * ProcessOptionLineFromNbt. It goes out through WriteToNbt as a 'u' line, an 'o' line and then the
 * access rules. The cloud role is tied to the email address: whenever either is set while the
 * email is blank, the role becomes NoAccess, so the email must be assigned before the role.
 * Equality, hashing and ordering rest on mId alone.
 */
using System;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.csv.annotations;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.users.cloud;

namespace be.cyladex.nbtfile.users
{
    public class User : UserGroupBase, IComparable<User>
    {
        /// <summary>
        /// property name for property ProximityCard
        /// </summary>
        public const string PROXIMITYCARD_PROPERTY = "ProximityCard";

        #region Variables

        /// <summary>
        /// proximity tag number
        /// </summary>
        private uint? mProximityTag = null;

        /// <summary>
        /// proximity card number
        /// </summary>
        private uint? mProximityCard = null;

        /// <summary>
        /// Email address of the user
        /// </summary>
        private string mEmailAddress = null;

        /// <summary>
        /// cloud role for this user
        /// </summary>
        private CloudRoleBase mCloudRole = CloudRoleBase.CreateCloudRole(CloudRoles.NoAccess);

        /// <summary>
        /// the group of the user
        /// </summary>
        private int _group = 1;

        #endregion

        #region Properties

        /// <summary>
        /// Proximity tag number
        /// </summary>
        [Position(1)]
        public uint? ProximityTag
        {
            get { return mProximityTag; }
            set
            {
                if (mProximityTag != value)
                {
                    mProximityTag = value;
                }
            }
        }

        /// <summary>
        /// Proximity Card number
        /// </summary>
        [Position(2)]
        public uint? ProximityCard
        {
            get { return mProximityCard; }
            set
            {
                if (mProximityCard != value)
                {
                    mProximityCard = value;
                }
            }
        }

        /// <summary>
        /// User group id
        /// </summary>
        [Position(3)]
        public int Group
        {
            get { return _group; }
            // Stores the id as given, with no check against existing groups. 1 is both the field
            // default and the fallback UserModel uses for unknown group names.
            set { _group = value; }
        }

        /// <summary>
        /// Is logging allowed for this user
        /// </summary>
        [Position(4)]
        public bool AllowLogging
        {
            get;
            set;
        }

        [Position(5)]
        public string EmailAddress
        {
            get { return mEmailAddress; }
            set
            {
                if (mEmailAddress != value)
                {
                    mEmailAddress = value;
                    // Re-applies the current role through its own setter, so blanking the email
                    // (null, empty or whitespace) drops the role to NoAccess. Setting a new email
                    // later never brings back the earlier role.
                    CloudRole = VerifyCloudEnabled(CloudRole);
                }
            }
        }

        [Position(6)]
        public CloudRoleBase CloudRole
        {
            get { return mCloudRole; }
            set
            {
                // Any role assigned while the email is blank is replaced by a fresh NoAccess role,
                // so the stored role can differ from the value passed in.
                value = VerifyCloudEnabled(value);
                if (value != CloudRole)
                    mCloudRole = value;
            }
        }

        [Position(7)]
        public bool IsSystemIntegrator { get; set; }

        #endregion

        #region Constructors

        public User()
        {
            AllowLogging = false;
        }

        /// <summary>
        /// Constructor used to create new user
        /// </summary>
        /// <param name="id">Id to give to the tree user</param>
        /// <param name="name">name of the user</param>
        public User(int id, string name)
        {
            // mId is set directly. The parameterless constructor leaves it at 0, which Clone
            // overwrites.
            mId = id;
            Name = name;
            AllowLogging = false;
        }


        #endregion

        #region Functions

        public override object Clone()
        {
            User result = new User();

            result.mId = this.mId;
            // The id is copied here and everything else through CopyStateTo, so the copy gets its
            // own cloned access rules.
            CopyStateTo(result);

            return result;
        }

        internal void CopyStateTo(User u)
        {
            base.CopyStateTo(u);
            u.ProximityCard = ProximityCard;
            u.ProximityTag = ProximityTag;
            u.Group = Group;
            u.AllowLogging = AllowLogging;
            // The email must be copied before the role. In the reverse order the role setter would
            // check the target's old email and could force NoAccess.
            u.EmailAddress = EmailAddress;
            u.CloudRole = CloudRole;
        }

        /// <summary>
        /// Two users are equal when their ids match, whatever their other fields. This agrees with
        /// GetHashCode and CompareTo.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is User)
            {
                return ((User)obj).mId.Equals(this.mId);
            }

            return false;
        }

        public override Int32 GetHashCode()
        {
            return this.mId;
        }

        private String GetRolesString()
        {
            return
                CloudRole.GetBackendName();
        }

        internal bool HasValidEmailAddress()
        {
            // Whitespace-only addresses count as missing, e.g. "  " gives false.
            return EmailAddress != null && EmailAddress.Trim() != "";
        }

        private CloudRoleBase VerifyCloudEnabled(CloudRoleBase cloudRole)
        {
            if (!HasValidEmailAddress())
                return CloudRoleBase.CreateCloudRole(CloudRoles.NoAccess);

            return cloudRole;
        }

        protected override void ProcessOptionLineFromNbt(string line, int version)
        {
            // Field 0 is the prefix; then 1 card, 2 tag, 3 group, 4 logging flag, 5 email, 6 cloud
            // role number and 7 an optional integrator flag. A parse error or missing field stops
            // silently, and fields set before it keep their new values, e.g. "o;12;x;..." stores
            // card 12 and then stops at the tag.
            try
            {
                string[] arrayLine = line.Split(';');

                // An empty card or tag field leaves the current value untouched rather than
                // clearing it.
                if (!arrayLine[1].Trim().Equals(""))
                    ProximityCard = uint.Parse(arrayLine[1]);

                if (!arrayLine[2].Trim().Equals(""))
                    ProximityTag = uint.Parse(arrayLine[2]);

                Group = int.Parse(arrayLine[3]);

                AllowLogging = bool.Parse(arrayLine[4]);
                // The email is read before the role so that the role survives the email check in
                // the CloudRole setter.
                EmailAddress = arrayLine[5];
                CloudRole = CloudRoleBase.CreateCloudRole((CloudRoles)int.Parse(arrayLine[6]));
                // Field 7 is optional, so shorter lines leave IsSystemIntegrator as it was.
                if (arrayLine.Length > 7 && !string.IsNullOrEmpty(arrayLine[7]))
                    IsSystemIntegrator = bool.Parse(arrayLine[7]);
            }
            catch (Exception)
            {
                //Nothing only ignore the exception
            }
        }

        public override void WriteToNbt(NbtStreamWriter stwr, DoipTable table)
        {
            stwr.WriteData("u", this.mId, this.Name);
            // Fields are written in the order ProcessOptionLineFromNbt reads them, with the role
            // as its numeric enum value and the integrator flag as text.
            stwr.WriteData("o",
                this.ProximityCard,
                this.ProximityTag,
                this.Group,
                this.AllowLogging,
                this.EmailAddress,
                (int)CloudRole.GetCloudRole(),
                IsSystemIntegrator.ToString());

            base.WriteToNbt(stwr, table);
        }

        #endregion



        public int CompareTo(User other)
        {
            return mId.CompareTo(other.mId);
        }

        internal void CopyGroupRules(Group g)
        {
            // Replaces the list instance with a clone of the group's list, unlike CopyStateTo,
            // which clears and refills the existing list.
            this.AccessRules = (AccessRuleList)g.AccessRules.Clone();
        }
    }
}
