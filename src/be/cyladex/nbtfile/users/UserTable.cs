/*
 * Holds a file's users and groups together with the card-software access management mode, the
 * password management level and the mail recipients, and reads and writes them as line records in
 * the NBT format. The mode decides whether access rules live on groups, on users or on both.
 * Changing the mode through the three boolean properties first asks for confirmation, then copies
 * or clears rules so that only the active side keeps them. Group ID 1 is the reserved all-users
 * group: the constructor creates it, and the reader and the password setter recreate it when it is
 * missing. PropertyChanged lets bound views follow mode changes, including a refused one.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;
using System.Resources;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using System.Security.Cryptography;

using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.exceptions;
using be.cyladex.nbtfile.classes;
using be.cyladex.print.print;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.users.cloud;
using be.cyladex.nbtfile.CustomEventArgs;
using MetaData = be.cyladex.nbtbase.MetaData;

namespace be.cyladex.nbtfile.users
{
    public class UserTable : NbtObject, INotifyPropertyChanged, IPrintable
    {
        /// <summary>
        /// Password management levels stored in PassWordManagement; CheckPassWordProtectable treats
        /// PWD_BASIC on its own and every other value alike.
        /// </summary>
        public const int PWD_BASIC = 1;
        public const int PWD_GROUP = 2;
        public const int PWD_USERS = 3;

        /// <summary>
        /// Name of the reserved group with ID 1, which the constructor puts first in mGroups.
        /// </summary>
        public const string ALLUSERS_GROUP = "ALL_USERS_GROUP";

        /// <summary>
        /// Property names raised together so that the bindings of all three mode flags refresh at
        /// once.
        /// </summary>
        public const string MANAGE_CARSOFT_USERS_PROPERTY = "ManageCardSoftByUsers";
        public const string MANAGE_CARSOFT_GROUPS_PROPERTY = "ManageCardSoftByGroups";
        public const string MANAGE_CARSOFT_BOTH_PROPERTY = "ManageCardSoftByUsersAndGroups";

        public ResourceManager Rsm;

        /// <summary>
        /// Setting true switches to user mode after confirmation, while setting false does nothing;
        /// the same holds for the other two flags, so a mode is left only by setting another flag
        /// true.
        /// </summary>
        public bool ManageCardSoftByUsers
        {
            get { return mCardsoftManagement == CardsoftManagement.Users; }
            set
            {
                if (value)
                    if (CheckCardsoftManageChange(CardsoftManagement.Users))
                        SetCardSoftManagement(CardsoftManagement.Users);
            }
        }
        public bool ManageCardSoftByGroups
        {
            get { return mCardsoftManagement == CardsoftManagement.Groups; }
            set
            {
                if (value)
                {
                    if (CheckCardsoftManageChange(CardsoftManagement.Groups))
                        SetCardSoftManagement(CardsoftManagement.Groups);
                }
            }
        }
        public bool ManageCardSoftByUsersAndGroups
        {
            get { return mCardsoftManagement == CardsoftManagement.Both; }
            set
            {
                if (value)
                {
                    if (CheckCardsoftManageChange(CardsoftManagement.Both))
                        SetCardSoftManagement(CardsoftManagement.Both);
                }
            }
        }

        /// <summary>
        /// Returns whether a mode change may go ahead. Re-selecting the current mode always passes.
        /// Leaving Both or entering Groups first asks a yes/no warning, since each of those changes
        /// clears one side's rules. Answering No re-raises all three flags so that bound check
        /// boxes fall back to the unchanged mode.
        /// </summary>
        private bool CheckCardsoftManageChange(CardsoftManagement newMode)
        {
            if (newMode == mCardsoftManagement)
                return true;
            else
            {
                if (mCardsoftManagement == CardsoftManagement.Both || newMode == CardsoftManagement.Groups)
                {
                    ResourceManager rsm = new ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

                    if (TTMessageBox.Show(rsm.GetString("msbtext1") + "\n" + (rsm.GetString("msbtext2")), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        RaiseCardSoftManagementPropertyChanges();
                        return false;
                    }
                }
                return true;
            }

        }

        private void RaiseCardSoftManagementPropertyChanges()
        {
            OnPropertyChanged(MANAGE_CARSOFT_USERS_PROPERTY);
            OnPropertyChanged(MANAGE_CARSOFT_GROUPS_PROPERTY);
            OnPropertyChanged(MANAGE_CARSOFT_BOTH_PROPERTY);
        }

        /// <summary>
        /// Values are written to the file as integers (Undefined 0, Groups 1, Users 2, Both 3), so
        /// their order must stay fixed.
        /// </summary>
        private enum CardsoftManagement { Undefined, Groups, Users, Both };

        private CardsoftManagement mCardsoftManagement = CardsoftManagement.Groups;
        /// <summary>
        /// Moves rule ownership to the new mode. The switch runs before mCardsoftManagement is
        /// updated, so the mode flags read inside it still report the old mode. Groups to Users
        /// copies each user's group rules onto the user; Both to Users only clears group rules; any
        /// change to Groups clears all user rules; Both leaves both sets untouched.
        /// </summary>
        private void SetCardSoftManagement(CardsoftManagement cardsoftManagement)
        {
            if (!(mCardsoftManagement == cardsoftManagement))
            {
                switch (cardsoftManagement)
                {
                    case CardsoftManagement.Users :
                        if (ManageCardSoftByGroups)
                            CopyGroupRulesToUsers();
                        else
                            DeleteAccessRules<Group>(mGroups);

                        break;

                    case CardsoftManagement.Groups:

                        if (ManageCardSoftByUsers)
                            DeleteAccessRules<User>(Users);
                        else
                            DeleteAccessRules<User>(Users);
                        break;

                    case CardsoftManagement.Both:
                        //groups and users are independent --> do nothing;
                        break;
                }

                mCardsoftManagement = cardsoftManagement;
                RaiseCardSoftManagementPropertyChanges();
            }
        }

        /// <summary>
        /// For each user, takes over the rules of the group with the user's group ID, or clears the
        /// user's rules when no such group exists. A failure on one user is swallowed so the
        /// remaining users are still processed. Group rules are cleared afterwards, leaving users
        /// as the only holders.
        /// </summary>
        private void CopyGroupRulesToUsers()
        {
            foreach (User user in Users)
            {
                try
                {
                    var group = GetGroup(user.Group);

                    if (group != null)
                        user.CopyGroupRules(group);
                    else
                        user.ClearAccessRules();
                }
                catch (Exception)
                { }
            }

            DeleteAccessRules<Group>(mGroups);
        }

        private void DeleteAccessRules<T>(List<T> list) where T:UserGroupBase
        {
            foreach (T usergroup in list)
            {
                UserGroupBase base1 = (UserGroupBase)usergroup;
                base1.ClearAccessRules();
            }
        }

        private int mPwdManagement = PWD_BASIC;
        /// <summary>
        /// The setter stores any integer without checking it against the PWD_ constants.
        /// </summary>
        public int PassWordManagement
        {
            get { return mPwdManagement; }
            set
            {
                mPwdManagement = value;
            }
        }

        private List<string> mCardsoftMailRecepients = new List<string>();

        /// <summary>
        /// Joined form of the recipient list: every address is followed by " ; ", so [a, b] gives
        /// "a ; b ; " and an empty list gives an empty string. The setter replaces the list by
        /// splitting on ';', trimming each part and dropping blank ones, so "a ; b ; " turns back
        /// into [a, b].
        /// </summary>
        public string CardsoftMailRecepients
        {
            get
            {
                string list = "";
                foreach (string s in mCardsoftMailRecepients)
                    list += s + " ; ";

                return list;
            }
            set
            {
                mCardsoftMailRecepients.Clear();

                if (value == null || value.Trim().Equals(""))
                    return;

                string[] addresses = value.Split(
                    new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string adress in addresses)
                {
                    if (!adress.Trim().Equals(""))
                        mCardsoftMailRecepients.Add(adress.Trim());
                }
            }
        }

        public List<User> Users = new List<User>();
        public List<Group> mGroups = new List<Group>();

        /// <summary>
        /// Every new table starts with the all-users group under ID 1; the reader and Clone clear
        /// it before filling their own list.
        /// </summary>
        public UserTable()
        {
            Rsm = new ResourceManager("be.cyladex.resources.Resources.CardSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            mGroups.Add(new Group(ALLUSERS_GROUP, 1));
        }

        public int RequiredPages
        {
            get { return 1; }
        }

        /// <summary>
        /// Rejects a name already used by a group (exact, case-sensitive match) with
        /// UserAlreadyExistsException, then gives the new group the lowest free ID from 2 upward.
        /// </summary>
        public void AddGroup(string name)
        {
            if (GetGroup(name) != null)
                throw new UserAlreadyExistsException();
            int newID = GetNewGroupID();
            mGroups.Add(new Group(name, newID));
        }

        public IEnumerable<String> GetGroups()
        {
            List<string> list = new List<string>();
            foreach (Group group in mGroups)
                list.Add(group.Name);
            return list;
        }

        /// <summary>
        /// Puts the password on group 1, first recreating that group after a warning if it is
        /// missing. The password must be 4 to 10 characters long and parse as an unsigned integer,
        /// so "1234" passes, while "12a4" or "123" is rejected with InvalidPassWordException.
        /// </summary>
        public void SetPassWordForGroupOne(string pwd)
        {
            Group group = GetGroup(1);
            if (group == null)
            {
                TTMessageBox.Show(
                    "Corruption in file detected",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                mGroups.Add(new Group(ALLUSERS_GROUP, 1));
                group = GetGroup(1);
            }

            if (pwd == null || pwd.Length < 4)
                throw new InvalidPassWordException("The given password is too short, a valid password contains 4 - 9 digits");

            if (pwd.Length > 10)
                throw new InvalidPassWordException("The given password is too long, a valid password contains 4 - 9 digits");

            try
            {
                uint.Parse(pwd);
            }
            catch (FormatException)
            {
                throw new InvalidPassWordException("The given password is not in the correct format, a valid password only contains numbers 0-9");
            }

            group.SetPassWord(pwd);
        }

        /// <summary>
        /// Returns the smallest ID from 2 upward not used by any group, since 1 is reserved; with
        /// groups 1, 2 and 4 it returns 3.
        /// </summary>
        private int GetNewGroupID()
        {
            int test = 2;
            while (GetGroup(test) != null) test++;

            return test;
        }

        /// <summary>
        /// Returns the smallest unused user ID from 1 upward, so gaps left by removed users are
        /// reused.
        /// </summary>
        private int GetNewUserID()
        {
            int test = 1;
            while (GetUser(test) != null) test++;

            return test;
        }

        private User GetUser(int nr)
        {
            foreach (User user in Users)
                if (user.mId == nr)
                    return user;

            return null;
        }

        public Group GetGroup(int nr)
        {
            foreach (Group group in mGroups)
                if (group.mId == nr)
                    return group;

            return null;
        }

        /// <summary>
        /// Overwrites any ID the user already carries with a fresh one before adding it.
        /// </summary>
        internal void AddUser(User u)
        {
            u.mId = GetNewUserID();
            Users.Add(u);
        }

        internal void AddGroup(Group g)
        {
            g.mId = GetNewGroupID();
            mGroups.Add(g);
        }

        /// <summary>
        /// Names are compared exactly and case-sensitively; a null name finds nothing.
        /// </summary>
        private User GetUser(string name)
        {
            if (name == null) return null;
            foreach (User compare in Users)
            {
                if (compare.Name.Equals(name))
                {
                    return compare;
                }
            }
            return null;
        }

        private Group GetGroup(string name)
        {
            foreach (Group group in mGroups)
            {
                if (group.Name.Equals(name))
                {
                    return group;
                }
            }
            return null;
        }

        /// <summary>
        /// Skips index 0, which the constructor fills with the all-users group, so only
        /// user-defined groups are listed. mGroups must hold at least one entry.
        /// </summary>
        private ReadOnlyCollection<Group> GetRealGroups()
        {
            return mGroups.GetRange(1, mGroups.Count - 1).AsReadOnly();
        }

        #region INbtObject Members
        /// <summary>
        /// Deep copy: scalar state is copied first, then every user and group is cloned. The
        /// all-users group that the new table's constructor adds is cleared first, so group 1 is
        /// not duplicated.
        /// </summary>
        public override object Clone()
        {
            UserTable copy = new UserTable();
            CopyStateTo(copy);

            foreach (User user in Users)
            {
                copy.Users.Add((User)user.Clone());
            }
            copy.mGroups.Clear();
            foreach (Group group in mGroups)
            {
                copy.mGroups.Add((Group)group.Clone());
            }

            return copy;
        }

        /// <summary>
        /// Copies the mode, password level and recipients, but not users or groups. The recipients
        /// pass through their joined string form, which the setter parses back into the target's
        /// own list.
        /// </summary>
        internal void CopyStateTo(UserTable ut)
        {
            ut.PassWordManagement = PassWordManagement;
            ut.CardsoftMailRecepients = CardsoftMailRecepients;
            ut.mCardsoftManagement = mCardsoftManagement;
        }

        

        /// <summary>
        /// Writes a version line, then an "o" record with the mode as an integer, one "e" record
        /// per recipient, then all groups and finally all users. ReadFromNbt only accepts the "o"
        /// record before any user or group line.
        /// </summary>
        public override void WriteToNbt(NbtStreamWriter stwr, DoipTable table)
        {
            stwr.WriteLine(table.NbtMetaData.GetFileVersion(MetaData.FileVersionTypes.Cardsoft));
            stwr.WriteData(new object[] { "o", (int)mCardsoftManagement });

            foreach (string address in mCardsoftMailRecepients)
                stwr.WriteData(new object[] { "e", address });

            foreach (Group group in mGroups)
                group.WriteToNbt(stwr, table);
            foreach (User user in Users)
                user.WriteToNbt(stwr, table);
        }

        /// <summary>
        /// Rebuilds a table from ';'-separated line records and closes the reader when done. The
        /// first field selects the record: "o" sets the mode, "e" adds a recipient, and "u" and "g"
        /// start a new user or group that becomes current. Any other line is handed to the current
        /// user or group, or ignored when none is current. Reading runs to the end of the stream
        /// even past the "TTHIF" end marker; without that marker, IncompleteIniFileException is
        /// thrown carrying the partly read table.
        /// </summary>
        internal static UserTable ReadFromNbt(DoipTable table, StreamReader strd, int version)
        {
            UserTable ut = new UserTable();
            // Removes the constructor's default group so that groups read from the file are not
            // joined by a duplicate.
            ut.mGroups.Clear();

            INbtWritable current = null;

            bool endingFound = false;
            while (!strd.EndOfStream)
            {
                string curLine = strd.ReadLine();
                string[] membersplit = curLine.Split(new Char[] { ';' });

                // Honoured only while no user or group is current; otherwise an "o" line falls
                // through to that object's line processing.
                if (current == null && (membersplit[0].Equals("o")))
                {
                    current = null;
                    ut.mCardsoftManagement = (CardsoftManagement)int.Parse(membersplit[1]);
                }

                if (membersplit[0].Equals("e"))
                {
                    // A recipient line ends the current user or group, so unkeyed lines after it
                    // are ignored.
                    current = null;
                    ut.mCardsoftMailRecepients.Add(membersplit[1]);
                }
                else if (membersplit[0].Equals("u"))
                {
                    current = new User();
                    current.InitFromNbt(curLine, version);
                    ut.Users.Add((User)current);
                }
                else if (membersplit[0].Equals("g"))
                {
                    current = new Group();
                    current.InitFromNbt(curLine, version);
                    ut.mGroups.Add((Group)current);
                }
                else if (membersplit[0].Equals("TTHIF"))
                {
                    endingFound = true;
                }
                else if (current != null)
                {
                    current.ProcesLineFromNbt(table, curLine, version, false);
                }
            }

            strd.Close();
            if (!endingFound)
            {
                throw new IncompleteIniFileException(ut);
            }

            // If the file defined no group 1, a warning is shown and a fresh all-users group is
            // appended at the end of the list.
            Group test = ut.GetGroup(1);
            if (test == null)
            {
                TTMessageBox.Show(
                    "Corruption in file detected, usercode has been reset, please update usercode",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                ut.mGroups.Add(new Group(ALLUSERS_GROUP, 1));
            }

            return ut;
        }

        /// <summary>
        /// Writes only the groups, wrapped in a GROUPS element; nothing is written when the group
        /// list is empty.
        /// </summary>
        public void WriteToXml(XmlTextWriter writer)
        {
            if (mGroups.Count > 0)
            {
                writer.WriteStartElement("GROUPS");
                foreach (Group group in mGroups)
                    group.WriteToXml(writer);
                writer.WriteEndElement();
            }
        }

        #endregion

        /// <summary>
        /// Trims the input, takes its ASCII bytes, hashes them with SHA-1 and returns the 20-byte
        /// digest as Base64. A null input throws on Trim.
        /// </summary>
        public static String GetHash(string pwd)
        {
            ASCIIEncoding encoder = new ASCIIEncoding();
            SHA1CryptoServiceProvider sha1Hasher = new SHA1CryptoServiceProvider();
            byte[] hashedUTF8Data = sha1Hasher.ComputeHash(encoder.GetBytes(pwd.Trim()));
            return Convert.ToBase64String(hashedUTF8Data);
        }

        /// <summary>
        /// Encrypts the input's ASCII bytes with RSA under the fixed public modulus and exponent
        /// held as Base64, using PKCS#1 v1.5 padding (the false argument), and returns the
        /// ciphertext as Base64. Input longer than the key size minus the padding overhead makes
        /// Encrypt throw.
        /// </summary>
        public static string GetEncrypted(string toEncrypt)
        {
            RSAParameters param = new RSAParameters();
            RSACryptoServiceProvider csp = new RSACryptoServiceProvider();
            string N = "s8CAqrF2Il2OyVyt+WZYCOH+BZrm6TT7KGN+ArbZA8uHacD5B5LuGwkk8PIHcEkQ7P1lcNnRutbXEjeTZNZrfbf7mcY0O6dDVa/vR0LbgvS9VksUb/Om49vNMaZ+oxJT1k2UjPorQ4l3NjxYiv1Z70xf3pwTGyJvvajgH/UIB1U=";
            string E = "AQAB";
            param.Modulus = Convert.FromBase64String(N);
            param.Exponent = Convert.FromBase64String(E);
            csp.ImportParameters(param);
            var bytesPlainTextData = System.Text.Encoding.ASCII.GetBytes(toEncrypt);
            var bytesCypherText = csp.Encrypt(bytesPlainTextData, false);
            var cypherText = Convert.ToBase64String(bytesCypherText);
            return cypherText;
        }

        #region toewijzingen

        /// <summary>
        /// Brings a protection ID in line with the password level. In basic mode any ID above 1 is
        /// lowered to 1, so 3 becomes 1. In the other modes, a nonzero ID that names no existing
        /// group is reset to 0.
        /// </summary>
        internal void CheckPassWordProtectable(IPassWordProtectable mTarget)
        {
            if (mPwdManagement == PWD_BASIC)
            {
                if (mTarget.GetProtectionID() > 1)
                    mTarget.SetProtectionID(1);
            }
            else
            {
                if (mTarget.GetProtectionID() != 0)
                {
                    if (GetGroup(mTarget.GetProtectionID()) == null)
                        mTarget.SetProtectionID(0);
                }
            }
        }

        /// <summary>
        /// Access rules key readers by the bus address's hash code, so every user or group rule
        /// pointing at from is repointed to to.
        /// </summary>
        internal void ChangeCardInterfaceAddress(BusAdres from, BusAdres to)
        {
            foreach (User user in Users)
            {
                foreach (AccessRule ar in user.AccessRules)
                {
                    if (ar.ReaderKey == from.GetHashCode())
                        ar.ReaderKey = to.GetHashCode();
                }
            }
            foreach (Group group in mGroups)
            {
                foreach (AccessRule ar in group.AccessRules)
                {
                    if (ar.ReaderKey == from.GetHashCode())
                        ar.ReaderKey = to.GetHashCode();
                }
            }
        }
        #endregion

        #region model
        public UserTableModel getModel()
        {
            return new UserTableModel(this);
        }
        #endregion

        internal bool HasMailRecipients()
        {
            return mCardsoftMailRecepients.Count > 0;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Prints a header row, then one row per user (name, group name, logging yes/no) with
        /// optional proximity tag and card lines, then the names of the user-defined groups. Access
        /// rules follow for the groups, the users or both, according to the management mode.
        /// </summary>
        public void Print(PrintElement element, DoipTable tabel, int key, bool Extended, int page)
        {
            int[] tabs = new int[] { 1, 8, 9 };
            int[] fonts = new int[] { 3, 5, 5 };
            element.AddText(new String[] { Rsm.GetString("User"), Rsm.GetString("Group"), "PORTA" }, tabs, 4);
            element.AddBlankLine(6);
            foreach (User user in Users)
            {
                element.AddText(GetPrintTexts(user), tabs, 3);
                if (user.ProximityTag.HasValue)
                    element.AddText(Rsm.GetString("Proximity_Tag") + ": " + user.ProximityTag.ToString(), 5, 10);
                if (user.ProximityCard.HasValue)
                    element.AddText(Rsm.GetString("Proximity_Card") + ": " + user.ProximityCard.ToString(), 5, 10);
            }
            element.AddBlankLine(3);

            element.AddText(Rsm.GetString("Groups"), 4, 1);
            element.AddBlankLine(6);
            foreach (Group group in GetRealGroups())
                element.AddText(group.Name, 3, 10);
            element.AddBlankLine(3);

            if (ManageCardSoftByGroups || ManageCardSoftByUsersAndGroups)
                PrintAccessRules<Group>(GetRealGroups(), element, tabel);
            if (ManageCardSoftByUsers || ManageCardSoftByUsersAndGroups)
                PrintAccessRules<User>(Users, element, tabel);

        }

        /// <summary>
        /// For each entry, prints its name as a heading, then its own access rules between blank
        /// lines.
        /// </summary>
        private void PrintAccessRules<T>(IEnumerable<T> list, PrintElement element, DoipTable table) where T:UserGroupBase
        {
            foreach (T usergroup in list)
            {
                UserGroupBase usergroupBase = (UserGroupBase)usergroup;
                element.AddText(usergroupBase.Name, (int)4, 1);
                element.AddBlankLine(6);
                usergroupBase.PrintAccessRules(element, table);
                element.AddBlankLine(3);
            }
        }

        /// <summary>
        /// Builds the name, group and logging columns for one user. The group column stays "/" for
        /// group 1, or when no group has the user's group ID, since the failed lookup's exception
        /// is swallowed.
        /// </summary>
        private string[] GetPrintTexts(User user)
        {
            string[] texts = new string[3];
            texts[0] = user.Name;
            texts[1] = "/";

            if (user.Group != 1)
            {
                try
                {
                    texts[1] = GetGroup(user.Group).Name;
                }
                catch (Exception) { }
            }
            if (user.AllowLogging)
                texts[2] = Rsm.GetString("YES");
            else
                texts[2] = Rsm.GetString("NO");

            return texts;
        }

        /// <summary>
        /// Returns every user and then every group whose function sets contain the device given by
        /// cen, fnc and ld; the all-users group is searched too.
        /// </summary>
        public List<UserGroupBase> SearchDeviceInFunctionSets(int cen, int fnc, int ld)
        {
            List<UserGroupBase> result = new List<UserGroupBase>();
            foreach (User user in Users)
                if (user.SearchDeviceInFunctionSets(cen, fnc, ld))
                    result.Add(user);

            foreach (Group group in mGroups)
                if (group.SearchDeviceInFunctionSets(cen, fnc, ld))
                    result.Add(group);

            return result;
        }
    }
}
