using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using be.cyladex.nbtbase.csv.annotations;
using be.cyladex.nbtfile.users;
using be.cyladex.nbtfile.users.cloud;

namespace be.cyladex.nbtfile.csv
{
    /// <summary>
    /// Check if the imported users that weren't rejected (already existent username/tag/card/email) are valid candidates that can be added without errors
    /// This means that the tag, card, username or email of the imported user to be valid, should not exist already somewhere else
    /// <para/>
    /// If a property is not valid then it valid (or set no it' default value), this can than be checked in the 'Logs' property
    /// </summary>
    public class UserTableImportChecker
    {
        /// <summary>
        /// Logs that are created during the execution (exe: incorrect groupname, tag/card number, ...)
        /// </summary>
        private List<string> logs;
        /// <summary>
        /// One entry per correction or rejection, in the order they were made.
        /// </summary>
        public List<string> Logs
        {
            get { return logs; }
        }

        /// <summary>
        /// Final imported users for the current acces network
        /// </summary>
        private List<User> validUsers;
        public List<User> ValidUsers
        {
            get { return validUsers; }
        }

        private List<UserCsv> importedUsers;

        private UserTable userTable;
        public UserTable UserTable
        {
            get { return userTable; }
        }

        /// <summary>
        /// Maps each surviving user's index to its original CSV row index. It is filled only by
        /// UsersWithUniqueNames, so uniqueness checks that log by index must run after it.
        /// </summary>
        private List<int> indexEntryCsv; //index of imported user list

        /// <param name="userTable"> Users that already exists in the current acces network </param>
        /// <param name="importedUsers"> Users that are imported from a csv file </param>
        public UserTableImportChecker(UserTable userTable, List<UserCsv> importedUsers)
        {
            this.userTable = userTable;
            this.importedUsers = importedUsers;
            this.validUsers = new List<User>();
            this.logs = new List<string>();
            this.indexEntryCsv = new List<int>();
        }

        /// <summary>
        /// Checks if the imported users has unique usernames/tags/cards/email with the currently existing users and with the importing users
        /// relative to the sequence in the csv-file, retrieve the valid users for inserting in the current acces network,
        /// <para/>
        /// Combining list to one big list with all users
        /// <para/>
        /// We check if all imported users are unique amongst the imported users AND all the users that has already been imported
        /// </summary>
        /// <returns> Valid users </returns>
        public List<User> RetrieveValidUsers()
        {
            // Every User property must carry a Position attribute, or First() throws. This list is
            // paired index by index with the UserCsv properties.
            List<PropertyInfo> listPropsNewUser = typeof(User).GetProperties().OrderBy(propInfo =>
                    ((Position) propInfo.GetCustomAttributes(typeof(Position), false)
                        .OfType<Position>().First()).PositionValue).ToList();

            int index = 0;
            foreach (UserCsv userCsv in importedUsers)
            {
                //write the values from userCsv to a new User object
                User user = new User();
                List<PropertyInfo> listPropsUserCsv = userCsv.GetType().GetProperties().OrderBy(propInfo =>
                    ((Position) propInfo.GetCustomAttributes(typeof(Position), false)
                        .OfType<Position>().First()).PositionValue).ToList();
                // Counts over User's properties; UserCsv must have at least as many positioned
                // properties, or the index runs past the end.
                for (int i = 0; i < listPropsNewUser.Count(); i++)
                {
                    // Null CSV cells are skipped, so the User keeps its default for that property.
                    if (listPropsUserCsv[i].GetValue(userCsv) != null)
                        user = RetrieveParedValue(user, userCsv, listPropsNewUser[i], listPropsUserCsv[i], index);
                }
                // Every row is added here; invalid fields are cleared later instead of dropping
                // the row. Only duplicate names drop a row.
                this.validUsers.Add(user);
                index++;
            }
            // Field checks run before the uniqueness passes, so values cleared here (identical
            // tag/card, bad email) cannot collide later.
            VerifyUserTable();
            validUsers = UniqueEmailTagCardOfAllUsers(validUsers);

            return validUsers;
        }

        
        /// <summary>
        /// Converts the value from the csv value object to the correct value in the new user object and returns the new user object
        /// </summary>
        private User RetrieveParedValue(User user, UserCsv userCsv, PropertyInfo propertyInfoUser,
            PropertyInfo propertyInfoUserCsv, int index)
        {
            // Strings are copied as-is. A failed parse for the numeric and bool types leaves the
            // default silently; only an unknown cloud role is logged.
            if (propertyInfoUser.PropertyType == typeof(string)) // is the value a strin
            {
                user.GetType().GetProperty(propertyInfoUser.Name).SetValue(user, propertyInfoUserCsv.GetValue(userCsv));
                return user;
            }
            else if (propertyInfoUser.PropertyType.Name == "Nullable`1") //if the value is of type uint?
            {
                bool result = TryParseValue(propertyInfoUserCsv.GetValue(userCsv), Type.GetType(typeof(uint).FullName));
                if (result)
                {
                    user.GetType().GetProperty(propertyInfoUser.Name)
                        .SetValue(user, uint.Parse(propertyInfoUserCsv.GetValue(userCsv).ToString()));
                    return user;
                }
            }
            else if (propertyInfoUser.PropertyType == typeof(int)) // or an int
            {
                bool result = TryParseValue(propertyInfoUserCsv.GetValue(userCsv), Type.GetType(typeof(int).FullName));
                if (result)
                {
                    user.GetType().GetProperty(propertyInfoUser.Name)
                        .SetValue(user, int.Parse(propertyInfoUserCsv.GetValue(userCsv).ToString()));
                    return user;
                }
            }
            else if (propertyInfoUser.PropertyType == typeof(bool)) // or a bool
            {
                bool result = TryParseValue(propertyInfoUserCsv.GetValue(userCsv), Type.GetType(typeof(bool).FullName));
                if (result)
                {
                    user.GetType().GetProperty(propertyInfoUser.Name)
                        .SetValue(user, bool.Parse(propertyInfoUserCsv.GetValue(userCsv).ToString()));
                    return user;
                }
            }
            else if (propertyInfoUser.PropertyType.Name == typeof(CloudRoleBase).Name)
            {
                bool result = TryParseValue(propertyInfoUserCsv.GetValue(userCsv), typeof(CloudRoles));
                if (result)
                {
                    CloudRoles cloudRole = (CloudRoles)Enum.Parse(typeof(CloudRoles), propertyInfoUserCsv.GetValue(userCsv).ToString());
                    user.GetType().GetProperty(propertyInfoUser.Name)
                        .SetValue(user, CloudRoleBase.CreateCloudRole(cloudRole));
                    return user;
                }
                else
                {
                    // +2 converts the zero-based index to the spreadsheet row, counting the header
                    // row and one-based numbering; e.g. index 0 becomes entry 2.
                    Logwriter("CloudRole", user, index + 2);
                }
            }
            return user;
        }

        /// <summary>
        /// Checks if a property value (string) can be converted to a type (int, uint, bool, CloudRole)
        /// </summary>
        private Boolean TryParseValue<T>(T propertyValue, Type type)
        {
            if (type == typeof(uint))
            {
                uint value;
                return UInt32.TryParse(propertyValue.ToString(), out value);
            }
            else if (type == typeof(int))
            {
                int value;
                return Int32.TryParse(propertyValue.ToString(), out value);
            }
            else if (type == typeof(bool))
            {
                bool value;
                return Boolean.TryParse(propertyValue.ToString(), out value);
            }
            else if (type == typeof(CloudRoles))
            {
                CloudRoles value;
                // Enum.TryParse also accepts numeric strings, even values that name no defined
                // role.
                return CloudRoles.TryParse(propertyValue.ToString(), out value);
            }

            return false;
        }

        /// <summary>
        /// Verifies if: 
        /// - the group of an user exists in the usertable
        /// - The tag and card are unique for the user
        /// - the email synax is checked
        /// <para/>
        /// If a property is not valid then it valid (or set no it's default value), this can then be checked in the 'Logs' property
        /// </summary>
        private void VerifyUserTable()
        {
            // Here index is the position in validUsers, which still matches the CSV row because no
            // user has been removed yet.
            int index = 0;
            foreach (User user in validUsers)
            {
                bool groupExists = GroupsExists(userTable, user);
                if (!groupExists)
                    Logwriter("group", user, index + 2);

                bool DifferentTagAndCard = UniqueTagCard(user);
                if (!DifferentTagAndCard)
                    Logwriter("tagCard", user, index + 2);

                bool validEmail = ValidEmailSyntax(user);
                if (!validEmail)
                    Logwriter("email", user, index + 2);
                index++;
            }
        }

        /// <summary>
        /// Add a log message (output in import window)
        /// </summary>
        private void Logwriter(string typeOfError, User user, int entry)
        {
            // Besides writing the log text, this clears or resets the offending field on the user
            // for group, tagCard, email and CloudRole. The NotUnique kinds only log, and their
            // callers clear the field afterwards, so the log still shows the duplicate value.
            string log = "";
            // Separates this entry from the previous one with a blank line.
            if (logs.Count >= 1) // Fancy expression to set enters between lines
                log += System.Environment.NewLine + System.Environment.NewLine;

            if (typeOfError == "group")
            {
                log += $@"=== Entry {entry} ==={Environment.NewLine}User {user.Name} has no group{Environment.NewLine}Reason: the user is member of a group that does not exists in the usertable";
                // Group 0 is used as the fallback when the group is unknown.
                user.Group = 0;
            } else if (typeOfError == "tagCard")
            {
                log += $@"=== Entry {entry} ==={Environment.NewLine}User {user.Name}'s tag/card is removed{Environment.NewLine}Reason: the user's tag and card number are identical, which is not possible";
                user.ProximityTag = null;
                user.ProximityCard = null;
            }
            else if (typeOfError == "email")
            {
                log += $@"=== Entry {entry} ==={Environment.NewLine}User {user.Name}'s email is removed{Environment.NewLine}Reason: the user's email has an invallid syntax";
                user.EmailAddress = null;
            }
            else if (typeOfError == "CloudRole")
            {
                log += $@"=== Entry {entry} ==={Environment.NewLine}User {user.Name}'s Cloud Role is set to default (No Access){Environment.NewLine}Reason: the given role name does not exists as a Cloud Role";
                user.CloudRole = CloudRoleBase.CreateCloudRole(CloudRoles.NoAccess);
            }
            else if (typeOfError == "EmailNotUnique")
                log +=
                    $@"=== Entry {entry} ==={Environment.NewLine}User {user.Name}'s email is removed{Environment.NewLine}Reason: the email {user.EmailAddress} already exits";
            else if (typeOfError == "TagNotUnique")
                log +=
                    $@"=== Entry {entry} ==={Environment.NewLine}User {user.Name}'s Proximity Tag is removed{Environment.NewLine}Reason: the Proximity Tag {user.ProximityTag} already exits";
            else if (typeOfError == "CardNotUnique")
                log +=
                    $@"=== Entry {entry} ==={Environment.NewLine}User {user.Name}'s Proximity Card is removed{Environment.NewLine}Reason: the Proximity Card {user.ProximityCard} already exits";
            else if (typeOfError == "NameNotUnique")
                log +=
                    $@"=== Entry {entry} ==={Environment.NewLine}User {user.Name} is removed{Environment.NewLine}Reason: the user name {user.Name} is not unique thus it cannot be added";

            if(log != "" || log != Environment.NewLine + Environment.NewLine)
                logs.Add(log);
        }

        #region Verify the contents of the values of an user

        /// <summary>
        /// Checks if a group stated in the csv file exists and is valid in the usertable (group exists with that id)
        /// </summary>
        private Boolean GroupsExists(UserTable userTable, User user)
        {
            // The user's group id must resolve in the existing table; imported groups are not
            // created.
            Group group = userTable.GetGroup(user.Group);
            if (group == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if a tag and a card are different (or one of them or both are null) for a user
        /// </summary>
        private Boolean UniqueTagCard(User user)
        {
            // Only an identical tag and card number is rejected; a missing one of the two passes.
            if (user.ProximityTag == null || user.ProximityCard == null ||
                user.ProximityTag != user.ProximityCard)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if the email address has a correct syntax
        /// </summary>
        private Boolean ValidEmailSyntax(User user)
        {
            if (user.EmailAddress == null || user.EmailAddress == "")
                return true;

            // Only checks for an '@'; an empty or null address counts as valid.
            return user.EmailAddress.Contains("@");
        }

        #endregion

        #region Valid properties of an imported users with the imported users and the current users
        /// <summary>
        /// Checks if every imported users has unique emails/tags/cards (and together with all the imported users) and remove the email if not
        /// </summary>
        private List<User> UniqueEmailTagCardOfAllUsers(List<User> users)
            {
                int index = 0;

                /*
                 * ==============================================================================================
                 * Unique username
                 * ==============================================================================================
                 */
                List<User> usersWithUniqueNames = UsersWithUniqueNames(users);

                // Duplicates are first resolved among the imported rows, and then against existing
                // users. Order matters: the index passed to each check must refer to the list
                // being scanned.
                users = UniqueEmailTagCardOfImportedUsers(usersWithUniqueNames); //check is imported users are unique between each other

                foreach (User user in userTable.Users) //check is imported users are unique with the existing users
                {
                    // -1 matches no index, so every imported user is compared with this existing
                    // user. The existing user keeps its value and the imported one loses it.
                    UniqueEmailOfAllUsers(user, -1, users);
                    UniqueTagOfAllUsers(user, -1, users);
                    UniqueCardOfAllUsers(user, -1, users);
                    index++;
                }

                List<uint> proxTags = GetProximityTagNumbers(userTable.Users);
                // false: imported tags are cleared when they equal an existing user's card, and
                // imported cards when they equal an existing user's tag.
                users = UniqueTagAndCardOfAllUsers(proxTags, users, false);

                return users;
            }

            /// <summary>
            /// Drops rows whose name repeats within the CSV or matches an existing user, and
            /// records the CSV row of each survivor in indexEntryCsv.
            /// </summary>
            private List<User> UsersWithUniqueNames(List<User> users)
            {
                List<User> tempUsers = new List<User>();
                List<User> newImportedUsers = new List<User>();
                List<int> tempEntryIndex = new List<int>();
                int index = 0;

                /*
                 * ==============================================================================================
                 * Unique imported username
                 * ==============================================================================================
                 */

                foreach (User user in users)
                {
                    // Every row sharing a name is dropped, including the first one, because each
                    // copy sees the others.
                    bool uniqueName = HasUserUniqueName(user, users, true, index);
                    if (uniqueName)
                    {
                        newImportedUsers.Add(user);
                        tempEntryIndex.Add(index);
                    }
                    else
                    {
                        Logwriter("NameNotUnique", user, index + 2);
                    }

                    index++;
                }

                /*
                 * ==============================================================================================
                 * Unique username with current users
                 * ==============================================================================================
                 */
                if (userTable.Users.Count == 0)
                {
                    // With no existing users, the first-pass indexes are already final.
                    indexEntryCsv = tempEntryIndex;
                    return newImportedUsers;
                }
                else
                {
                    index = 0;
                    foreach (User user in newImportedUsers)
                    {
                        bool uniqueName = HasUserUniqueName(user, userTable.Users, false, index);
                        if (uniqueName)
                        {
                            tempUsers.Add(user);
                            // Keeps the original CSV row, so later log entries name the right
                            // spreadsheet entry.
                            indexEntryCsv.Add(tempEntryIndex[index]); //list to know which entry index the first included new usertables will be
                        }
                        else
                        {
                            Logwriter("NameNotUnique", user, tempEntryIndex[index] + 2);
                        }
                        index++;
                    }
                    return tempUsers;
                }
            }

            
            /// <summary>
            /// With compareOwnList the user's own slot (index) is skipped. Against another list any
            /// equal name fails. Null or empty names always count as unique. Needs users to be
            /// non-empty, because the do-while reads users[0] first.
            /// </summary>
            private bool HasUserUniqueName(User userToCompare, List<User> users, bool compareOwnList, int index)
            {
                bool uniqueName = true;
                if (String.IsNullOrEmpty(userToCompare.Name))
                    return uniqueName;

                int i = 0;
                do
                {
                    if (userToCompare.Name == users[i].Name)
                    {
                        if (compareOwnList && i != index)
                        {
                            uniqueName = false;
                        }
                        else if (!compareOwnList)
                        {
                            uniqueName = false;
                        }
                    }

                    i++;
                } while (uniqueName && i < users.Count);

                return uniqueName;
            }


            /// <summary>
            /// Loop the new imported users and compare them and remove the none unique datafields
            /// </summary>
            private List<User> UniqueEmailTagCardOfImportedUsers(List<User> users)
            {
                int index = 0;
                foreach (User user in users)
                {
                    // Clears the matching field on every other imported user, so the earliest row
                    // keeps its value (first come, first served).
                    UniqueEmailOfAllUsers(user, index, users);
                    UniqueTagOfAllUsers(user, index, users);
                    UniqueCardOfAllUsers(user, index, users);
                    index++;
                }

                List<uint> proxTags = GetProximityTagNumbers(users);
                users = UniqueTagAndCardOfAllUsers(proxTags, users, true);

                return users;
            }

            /// <summary>
            /// Cast list of users to the list of only the proximity tags
            /// </summary>
            /// <param name="users"> List users </param>
            /// <returns> List with proximity tags of all users </returns>
            private List<uint> GetProximityTagNumbers(List<User> users)
            {
                // Tag 0 and null are treated as no tag.
                List<uint> proxTagNumbers = users.Select(user => user)
                    .Where(user => user.ProximityTag != null && user.ProximityTag != 0)
                    .Select(user => (uint) user.ProximityTag).ToList();
                return proxTagNumbers;
            }

            /// <summary>
            /// Removes the user tag/card who is already in a procimity tag from an other user
            /// <para/>
            /// The list of proximity tags in the user networks is first retrieved (prox tags of the existing users in the accceptNetwork).
            /// We take this list and compare it with the cards of the imported users.
            /// If one of those cards exists as well as a tag for this usere, then we know that the imported card and tag must be deleted.
            /// Having one of them bring weird behaviour and is not allowed per the design.
            /// So unique means here that both the tag and card cannot exist at the same time, so need to be unique at that time.
            /// If we do the same for the imported usernames and cards (the ones from the same csv file), we do not know witch one is valid.
            /// This is first come first serve, the first imported user will be valid with the tag, the next user(s) gets a deleted tag or card.
            /// </summary>
            /// <param name="proxTagNumbers"> List of proximity tags of all users in the user network </param>
            /// <param name="users"> The imported users </param>
            /// <param name="removeAlsoTag"> If you want to remove (in case) the cards in equal tags from other users or the tags in equal card from other users </param>
            /// <returns> List of imported users without cards/tags that are the same as an existing user </returns>
            private List<User> UniqueTagAndCardOfAllUsers(List<uint> proxTagNumbers, List<User> users, bool removeAlsoTag)
            {
                int index = 0;

                //In Accept Network Db vs GUI: exist the tagnr also as cardnumber by a user?
                //remove card if this is the case, a prox tag works as well as a prox card nr so having a prox tag with the same number as card is a problem
                List<uint> cardToDelete = new List<uint>();
                foreach (User user in users)
                {
                    foreach (uint proxTag in proxTagNumbers)
                    {
                        // A tag number also works as a card number, so an imported card equal to
                        // any listed tag is removed.
                        if (user.ProximityCard == proxTag)
                        {
                            Logwriter("CardNotUnique", user,
                                indexEntryCsv[index] + 2); // Log-message must contain the entry number
                            cardToDelete.Add(proxTag);
                            user.ProximityCard = null;
                        }
                    }

                    index++;
                }

                // Distinct keeps one entry per card number, so each tag is cleared once per
                // number.
                cardToDelete = cardToDelete.Distinct().ToList(); //remove double items

                if (removeAlsoTag)
                {
                    //It is allowed that within the imported users, one or more users are having the same card but a different tag
                    //In this case it is only check against users with the same card and the same tag
                    //If in that case a double card is imported with a different tag both are unique
                    //But we should delete also one of those cards, otherwise the Gui does not allow import without errors
                    foreach (uint card in cardToDelete)
                    {
                        // The cast can overflow for card numbers above int.MaxValue; such a number
                        // then fails to match any tag.
                        int intCard = (int) card;
                        index = 0;
                        foreach (User user in users)
                        {
                            // With imported users, a user whose tag equals a removed card also
                            // loses the tag, so neither copy keeps that number.
                            if (intCard == user.ProximityTag)
                            {
                                Logwriter("TagNotUnique", user,
                                    indexEntryCsv[index] + 2); // Log-message must contain the entry number
                                user.ProximityTag = null;
                            }

                            index++;
                        }
                    }
                }
                else
                {
                    // Existing users' cards; imported tags equal to one are cleared, because the
                    // existing record takes priority.
                    List<uint> proxTagsToDelete = userTable.Users.Select(user => user)
                        .Where(user => user.ProximityCard != null && user.ProximityCard != 0)
                        .Select(user => (uint) user.ProximityCard).ToList();

                    foreach (uint proxTag in proxTagsToDelete)
                    {
                        index = 0;
                        foreach (User user in users)
                        {
                            if (proxTag == user.ProximityTag)
                            {
                                Logwriter("TagNotUnique", user,
                                    indexEntryCsv[index] + 2); // Log-message must contain the entry number
                                user.ProximityTag = null;
                            }

                            index++;
                        }
                    }
                }

                return users;
            }

            /// <summary>
            /// Check if for a user all emails (except its own) are unique by checking with all the other users
            /// </summary>
            /// <param name="userToCompare"> User to compare the emails with </param>
            /// <param name="indexInList">List the index of the indexEntryCsv list at which the imported user is given</param>
            /// <param name="users">List of users</param>
            private List<User> UniqueEmailOfAllUsers(User userToCompare, int indexInList, List<User> users)
            {
                string userEmail = userToCompare.EmailAddress;

                if (String.IsNullOrEmpty(userEmail))
                    return users;

                for (int i = 0; i < users.Count; i++)
                {
                    // Skips the user's own entry; -1 skips nothing.
                    if (i == indexInList)
                        continue;

                    if (users[i].EmailAddress == userEmail)
                    {
                        // indexEntryCsv[i] assumes users is the post-name-filter imported list, in
                        // the same order as indexEntryCsv.
                        Logwriter("EmailNotUnique", users[i], indexEntryCsv[i] + 2);
                        users[i].EmailAddress = null;
                    }
                }

                return users;
            }

            /// <summary>
            /// Check if for a user all tags (except its own) are unique by checking with all the other users
            /// </summary>
            /// <param name="userToCompare"> User to compare the tags with </param>
            /// <param name="indexInList">List the index of the indexEntryCsv list at which the imported user is given</param>
            /// <param name="users">List of users</param>
            private List<User> UniqueTagOfAllUsers(User userToCompare, int indexInList, List<User> users)
            {
                uint? proxyTag = userToCompare.ProximityTag;
                // Tag 0 or null means no tag, so nothing is compared.
                if (proxyTag == 0 || proxyTag == null)
                    return users;

                for (int i = 0; i < users.Count; i++)
                {
                    if (i == indexInList)
                        continue;

                    if (users[i].ProximityTag == proxyTag)
                    {
                        Logwriter("TagNotUnique", users[i], indexEntryCsv[i] + 2);
                        users[i].ProximityTag = null;
                    }
                }

                return users;
            }

            /// <summary>
            /// Check if for a user all cards (except its own) are unique by checking with all the other users
            /// </summary>
            /// <param name="userToCompare"> User to compare the cards with </param>
            /// <param name="indexInList">List the index of the indexEntryCsv list at which the imported user is given</param>
            /// <param name="users">List of users</param>
            private List<User> UniqueCardOfAllUsers(User userToCompare, int indexInList, List<User> users)
            {
                uint? proxyCard = userToCompare.ProximityCard;
                // Card 0 or null means no card, so nothing is compared.
                if (proxyCard == 0 || proxyCard == null)
                    return users;

                for (int i = 0; i < users.Count; i++)
                {
                    if (i == indexInList)
                        continue;

                    if (users[i].ProximityCard == proxyCard)
                    {
                        Logwriter("CardNotUnique", users[i], indexEntryCsv[i] + 2);
                        users[i].ProximityCard = null;
                    }
                }

                return users;
            }

            #endregion
            }
}
