/*
 * Extends the base table manager so that, whenever the table changes, the rooms and functions of
 * each Opus table are put back in their stored order, and an ALARM room is added once an Opus
 * interface is present, whether at load time or when one is added later. It also links the table
 * to a cloud installation. Linking registers the central units, stores the returned id and name in
 * the table metadata, and merges the installation's users into the table's user list. Unlinking
 * clears the id. A cloud failure whose message reports bad credentials or an unknown device makes
 * the credential manager drop its stored credentials before the exception is passed on.
 */
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Specialized;
using NBTTABLE;
using be.cyladex.nbtfile.doip.interfaces;
using OpusTable.Generator.Extensions;
using be.cyladex.prosoft.Interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.prosoft.Classes.Extensions;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.nbtfile.users;
using User = be.cyladex.nbtfile.users.User;
using be.cyladex.nbtfile.users.cloud;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.Definitions;

namespace be.cyladex.prosoft
{
    public class ProsoftDoipTableManager : DoipTableManager, IProsoftDoipTableManager
    {
        public ProsoftDoipTableManager(ICurveTypeRepository curveTypeRespository,
            ILampTypeRepository lampTypeRepository,
            IHeatingSystemTypeRepository heatingSystemTypeRepository,
            ICoolingSystemTypeRepository coolingSystemTypeRepository,
            ITdsInterfaceRepository tdsInterfaceRepository,
            IExternalHvacSensorIdConverterRepository externalHvacSensorIdConverterRepository)
            : base(curveTypeRespository, lampTypeRepository, heatingSystemTypeRepository, coolingSystemTypeRepository, tdsInterfaceRepository, externalHvacSensorIdConverterRepository)
        {
        }
              /// <summary>
              /// Takes the Opus table of every input interface that implements the Opus interface
              /// for OpusTable, skipping interfaces without a table, and restores the room order
              /// and then, inside each room, the function order.
              /// </summary>
              private void FixOpusTableSortOrder()
        {
            if (DoipTable == null)
                return;
            // restore the order of all the rooms and functions.
            var opusTables = DoipTable.InputInterfaces.Select(x => x.Value).OfType<IOpusInterface<OpusTable.OpusTable>>().Select(x => x.OpusTable).Where(x => x != null);
            foreach (var opusTable in opusTables)
            {
                opusTable.RestoreOrderOfRoom().Rooms.ForEach(x => x.RestoreOrderOfFunctions());
            }
        }

        /// <summary>
        /// Runs the base handling first. Only when a table is loaded does it restore the Opus order
        /// and add the alarm room if a concrete Opus interface is already present. It then
        /// subscribes to later additions, so an Opus interface added afterwards also triggers the
        /// alarm room.
        /// </summary>
        protected override void AfterDoipTableChange()
        {
            base.AfterDoipTableChange();

            if (DoipTable == null)
                return;

            FixOpusTableSortOrder();

            if (DoipTable.InputInterfaces.Values.OfType<OpusInterface<OpusTable.OpusTable>>().Any())
                TryAddAlarmRoom();

            DoipTable.InputInterfaces.CollectionChanged += InputInterfaces_CollectionChanged;
        }

        private void InputInterfaces_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                // Only additions matter; removals, replacements and resets are ignored. New items
                // arrive as pairs of interface number and interface.
                if (e.Action != NotifyCollectionChangedAction.Add)
                    return;

                if (e.NewItems.OfType<KeyValuePair<int, InputInterface>>().Select(x=>x.Value).OfType<OpusInterface<OpusTable.OpusTable>>().Any())
                    TryAddAlarmRoom();
            }
            catch (Exception ex)
            {
                // A failure here is logged instead of thrown, so it does not reach the code that
                // changed the collection.
                WorkspaceContext.Current.WriteLog(new LogEntry(Origin.Prosoft, "Add alarm room", "ProsoftDoipTableManager", "Failed to add alarm room. " + ex.Message, ex.StackTrace, System.Diagnostics.EventLogEntryType.Error));
            }
        }

        private void TryAddAlarmRoom()
        {
            // Upper-casing makes the match case-insensitive, so an existing room named "Alarm"
            // prevents a second one.
            if (DoipTable.rooms.Any(x=>x.Value.Name.ToUpper()=="ALARM"))
                return;

            // The new key is the highest existing key plus one: with keys 1, 2 and 5 the room gets
            // key 6. With no rooms, Last throws.
            DoipTable.rooms.Add(DoipTable.rooms.OrderBy(x=>x.Key).Last().Key +1, new Room("ALARM"));
        }

        public async Task<InstallationInfo> AddInstallationToDoipAsync(string installationName, ICloudServices cloudService)
        {
            try
            {
                // The central units are converted to cloud info and sent with the name. The
                // returned installation's id and name go into the table metadata;
                // RemoveDoipTableFromInstallationAsync later clears that id.
                var installation = await cloudService.AddInstallationAsync(installationName, DoipTable.Centrales.Values.ToList().Select(x => x.ToCentralUnitInfo()).ToList());
                WorkspaceContext.Current.Installation = installation;
                DoipTable.NbtMetaData.CloudIdentifier = installation.InstallationId;
                DoipTable.NbtMetaData.InstallationName = installation.Name;

                var installationUsers = await cloudService.GetInstallationUsersAsync(installation.InstallationId);
                MergeSystemIntigratorUser(installation, installationUsers);

                return installation;
            }
            catch (AggregateException ex)
            {
                // Flatten unwraps nested aggregates; the first inner exception is the one checked
                // and rethrown.
                var realException = ex.Flatten().InnerException;
                if (realException.Message.Contains("Bad credentials") || realException.Message.Contains("No device with that authentication"))
                    WorkspaceContext.Current.CredentialManager.ForceRemoveCredentials();
                throw realException;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Bad credentials") || ex.Message.Contains("No device with that authentication"))
                    WorkspaceContext.Current.CredentialManager.ForceRemoveCredentials();
                throw ex;
            }

        }

        public Task RemoveDoipTableFromInstallationAsync(InstallationInfo installation, ICloudServices cloudService)
        {
            // On success, the continuation resets the cloud id to zero. On failure, it rethrows
            // the first inner exception of the flattened aggregate, so the returned task faults
            // with that exception.
            return cloudService.RemoveInstallationAsync(installation.InstallationId)
                .ContinueWith(x =>
                {
                    if (x.Exception == null)
                    {
                        DoipTable.NbtMetaData.CloudIdentifier = default(long);
                    }
                    else
                    {
                        Exception actualException = null;
                        if (x.Exception != null)
                        {
                            actualException = x.Exception.Flatten().InnerException;
                        }
                        else
                        {
                            actualException = x.Exception;
                        }

                        // Credentials are dropped only for these two messages; other failures are
                        // rethrown without touching them.
                        if (actualException.Message.Contains("Bad credentials") || actualException.Message.Contains("No device with that authentication"))
                        {
                            WorkspaceContext.Current.CredentialManager.ForceRemoveCredentials();
                            throw actualException;
                        }

                        throw actualException;
                    }
                });
        }

        /// <summary>
        /// Matches cloud users to table users by email. Existing users are updated in place; only
        /// unmatched ones are added. An entry is skipped when its id is already used by another table
        /// user, and then a newly built user is dropped. Entries past that check need a non-null
        /// IdInProsoft.
        /// </summary>
        private InstallationInfo MergeSystemIntigratorUser(InstallationInfo installation, IEnumerable<InstallationUser> installationUsers)
        {
            foreach (var installationUser in installationUsers.Where(x => x.User != null))
            {
                User user = DoipTable.users.Users.FirstOrDefault(x => x.EmailAddress == installationUser.User.Email);
                var newUser = false;
                if (user == null)
                {
                    newUser = true;
                    user = new User { Name = installationUser.User.FirstName + " " + installationUser.User.SurName, EmailAddress = installationUser.User.Email };
                }

                // Every table user except the one being merged is checked, so a user that keeps
                // its own id passes.
                if (DoipTable.users.Users.Any(x => !ReferenceEquals(x, user) && x.mId == installationUser.IdInProsoft))
                {
                    continue;
                }

                user.mId = installationUser.IdInProsoft.Value;
                // Roles are exact lowercase strings, and "owner" wins over "user". With neither
                // role, an existing user's CloudRole is left unchanged and a new user keeps its
                // default.
                if (installationUser.Roles.Any(x => x == "si"))
                    user.IsSystemIntegrator = true;
                else
                    user.IsSystemIntegrator = false;

                if (installationUser.Roles.Any(x => x == "owner"))
                    user.CloudRole = CloudRoleBase.CreateCloudRole(CloudRoles.Owner);
                else if (installationUser.Roles.Any(x => x == "user"))
                    user.CloudRole = CloudRoleBase.CreateCloudRole(CloudRoles.User);

                // A new user is added only after every check has passed, so a skipped entry leaves
                // the list untouched.
                if (newUser)
                    DoipTable.users.Users.Add(user);
            }
            return installation;
        }
    }
}
