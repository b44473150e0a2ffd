/*
 * Presents a UserTable to editing views as sortable binding lists of user and group models, and
 * keeps the table in step as rows are added or deleted. Edits are vetted through preview events on
 * each model. The handlers here cancel duplicate names, clashing proximity IDs, invalid or
 * repeated email addresses, a refused logging consent, or the loss of the last system integrator.
 * GroupsWithNone offers the real groups plus a "no group" entry with ID 0 for selection.
 * RestoreModelState rolls the table back to the saved ModelState.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;

using be.cyladex.nbtfile.users.cloud;
using System;
using System.Windows.Forms;
using System.Resources;
using be.cyladex.nbtfile.CustomEventArgs;

namespace be.cyladex.nbtfile.users
{
    public class UserTableModel : ViewModelBase
    {
        private UserTable mTable;
        public SortableBindingList<UserModel> Users = new SortableBindingList<UserModel>();
        public SortableBindingList<GroupModel> Groups = new SortableBindingList<GroupModel>();
        public BindingList<CloudRoleBase> AllCloudRoles = new BindingList<CloudRoleBase>();
        public SortableBindingList<GroupModel> GroupsWithNone = new SortableBindingList<GroupModel>();

        public UserTableModel(UserTable table) : base(table)
        {
            mTable = table;

            Users.AllowNew = true;
            Users.AllowRemove = true;
            Groups.AllowRemove = true;
            Groups.AllowNew = true;

            // Placeholder with ID 0 that heads the selection list; it is only added to
            // GroupsWithNone, never to the table.
            GroupsWithNone.Add(new GroupModel(new Group(mTable.Rsm.GetString("NoGroup"), 0)));

            foreach (CloudRoleBase role in CloudRoleBase.GetAllCloudRoles())
                AllCloudRoles.Add(role);

            foreach (User user in mTable.Users)
            {
                UserModel mod = new UserModel(user);
                ConfigureEventsForUserModel(mod);
                Users.Add(mod);
            }
            foreach (Group group in mTable.mGroups)
            {
                // Skips group 1, the all-users group, so it does not appear among the editable
                // groups.
                if (group.mId > 1)
                {
                    GroupModel gMod = new GroupModel(group);
                    gMod.PreviewNameChange += new NameChangedEventHandler(GroupModel_PreviewNameChange);
                    Groups.Add(gMod);
                    GroupsWithNone.Add(gMod);
                }
            }

            // The change handlers are attached only after the initial fill, so loading existing
            // users and groups does not add them to the table a second time.
            Users.RaiseListChangedEvents = true;
            Users.ListChanged += new SortableListChangedEventHandler(Users_ListChanged);
            Groups.RaiseListChangedEvents = true;
            Groups.ListChanged += new SortableListChangedEventHandler(Groups_ListChanged);
        }

        /// <summary>
        /// Shared wiring for loaded and newly added user models: the group and role lists they
        /// choose from, and the preview checks.
        /// </summary>
        private void ConfigureEventsForUserModel(UserModel um)
        {
            um.Groups = Groups;
            um.AllCloudRoles = AllCloudRoles;

            um.PreviewNameChange += new NameChangedEventHandler(UserModel_PreviewNameChange);
            um.PreviewProximityIDChange += new ProximityIDChangedEventHandler(UserModel_PreviewProximityIDChange);
            um.PreviewAllowLoggingEnable += new AllowLoggingEnabledEventHandler(UserModel_PreviewAllowLoggingEnable);
            um.PreviewEmailAddressChange += new NameChangedEventHandler(UserModel_PreviewEmailAddressChange);
            um.PreviewIsSystemIntegratorChanged += this.Um_PreviewIsSystemIntegratorChanged;
        }

        /// <summary>
        /// Turning the flag on requires a nonblank email address. Turning it off is allowed only
        /// while another user is still a system integrator, so the last one cannot be cleared.
        /// </summary>
        private void Um_PreviewIsSystemIntegratorChanged(UserModel sender, PreviewCancelEventArgs<bool> e)
        {
            if (e.NewValue == true)
            {
                if (string.IsNullOrWhiteSpace(sender.EmailAddress))
                    e.Cancel = true;
            }
            else
            {
                e.Cancel = true;
                if (Users.Any(x => x != sender && x.IsSystemIntegrator))
                    e.Cancel = false;
            }
        }

        /// <summary>
        /// Rejects an ID equal to the card or tag of any other user; the user's own card and tag
        /// are not compared with each other.
        /// </summary>
        private void UserModel_PreviewProximityIDChange(UserModel sender, uint newID, System.ComponentModel.CancelEventArgs e)
        {
            User user = sender.GetUser();
            foreach (User compare in mTable.Users)
            {
                if (compare != user)
                {
                    if ((newID == compare.ProximityCard) || (newID == compare.ProximityTag))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Enabling logging requires the user to confirm a monitoring notice. No is the default
        /// button, and answering No cancels the change.
        /// </summary>
        private void UserModel_PreviewAllowLoggingEnable(UserModel sender, System.ComponentModel.CancelEventArgs e)
        {
            if (TTMessageBox.Show(
                "Please inform the card/tag user(s) that all access through the card/tag readers will be monitored and may be visualised by the manager(s) of the building.\n As you are considered the system integrator,  you may carry this responsibility depending on local law or other regulations.\nPlease confirm for agreement with a YES (or NO if not)"
                , "ATTENTION,  IMPORTANT REMARK",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                e.Cancel = true;

        }

        /// <summary>
        /// Group names must not be the reserved all-users name or the localized no-group label;
        /// otherwise they are checked like user names.
        /// </summary>
        private void GroupModel_PreviewNameChange(UserGroupModelBase target, string newName, System.ComponentModel.CancelEventArgs e)
        {
            if ("ALL_USERS_GROUP".Equals(newName) || mTable.Rsm.GetString("NoGroup").Equals(newName))
            {
                e.Cancel = true;
            }
            else
                PreviewNameChange<Group>(target.mObject, newName, e, mTable.mGroups);
        }

        private void UserModel_PreviewNameChange(UserGroupModelBase target, string newName, System.ComponentModel.CancelEventArgs e)
        {
            PreviewNameChange<User>(target.mObject, newName, e, mTable.Users);
        }

        /// <summary>
        /// An address must pass EmailHelper.CheckEmailAddress and must differ from every other
        /// user's address.
        /// </summary>
        private void UserModel_PreviewEmailAddressChange(UserGroupModelBase target, string newName, System.ComponentModel.CancelEventArgs e)
        {
            if (!EmailHelper.CheckEmailAddress(newName, true))
            {
                e.Cancel = true;
                return;
            }

            foreach (User compare in mTable.Users)
            {
                if (target.mObject != compare)
                {
                    if (ObjectsAreEquals(compare.EmailAddress, newName))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Cancels a blank name, or one exactly equal (case-sensitive) to another entry's name. The
        /// target itself is skipped, so keeping its own name is allowed.
        /// </summary>
        private void PreviewNameChange<T>(UserGroupBase target, string newName, System.ComponentModel.CancelEventArgs e, List<T> list) where T:UserGroupBase
        {
            if (newName == null || newName.Trim().Equals(""))
            {
                e.Cancel = true;
            }
            else
            {
                foreach (T usergroup in list)
                {
                    UserGroupBase ugBase = (UserGroupBase)usergroup;
                    if (ugBase != target)
                    {
                        if (newName.Equals(ugBase.Name))
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// New rows get the same wiring as loaded ones, and their user is added to the table with a
        /// fresh ID. Deleted rows remove their user, with any failure swallowed.
        /// </summary>
        private void Users_ListChanged(object sender, SortableListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                UserModel newUser = Users[e.NewIndex];
                ConfigureEventsForUserModel(newUser);
                mTable.AddUser(newUser.GetUser());
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                try
                {
                    mTable.Users.Remove(((UserModel)e.DeletedObject).GetUser());
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Mirrors group rows into the table and into GroupsWithNone, so the selection list follows
        /// additions and deletions.
        /// </summary>
        private void Groups_ListChanged(object sender, SortableListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                GroupModel newGroup = Groups[e.NewIndex];
                newGroup.PreviewNameChange += new NameChangedEventHandler(GroupModel_PreviewNameChange);
                mTable.AddGroup(newGroup.GetGroup());
                GroupsWithNone.Add(newGroup);
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                try
                {
                    mTable.mGroups.Remove(((GroupModel)e.DeletedObject).GetGroup());
                    GroupsWithNone.Remove((GroupModel)e.DeletedObject);
                }
                catch (Exception) { }
            }
        }

        #region Implementation of ViewModelBase
        /// <summary>
        /// Rolls the table back to the snapshot. Scalar state is copied first. Live users found in
        /// the snapshot take its saved state in place, so existing UserModel references stay valid.
        /// Live users missing from the snapshot are removed, and snapshot users that are not live
        /// are added back. Groups are replaced by the snapshot's list.
        /// </summary>
        public override void RestoreModelState()
        {
            UserTable ut = (UserTable)ModelState;
            ut.CopyStateTo(mTable);

            for (int i = 0; i < mTable.Users.Count; i++)
            {
                User user = mTable.Users[i];
                int savedUser = ut.Users.IndexOf(user);
                if (savedUser == -1)
                {
                    mTable.Users.RemoveAt(i);
                    // Steps back because RemoveAt moves the next user into index i.
                    i--;
                }
                else
                {
                    ut.Users[savedUser].CopyStateTo(user);
                }
            }

            foreach (User user in ut.Users)
            {
                if (!mTable.Users.Contains(user))
                    mTable.Users.Add(user);
            }

            mTable.mGroups = ut.mGroups;
        }
        #endregion

        public void VerifyDataValid()
        {
            VerifyDataValid<UserModel>(Users);
            VerifyDataValid<GroupModel>(Groups);
        }

        /// <summary>
        /// Drops every model whose name is null or blank. The index steps back after each removal
        /// so that the item shifted into its place is checked too.
        /// </summary>
        private void VerifyDataValid<T>(SortableBindingList<T> list) where T:UserGroupModelBase
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Name == null || list[i].Name.Trim().Equals(""))
                {
                    list.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
