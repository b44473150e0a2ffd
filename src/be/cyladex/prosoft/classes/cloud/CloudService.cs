/*
 * Wraps several cloud data-source clients behind one service that checks the user's cloud
 * credentials before calling them. Nearly every operation first runs IsCurrentCredentialsValid and
 * throws NonValidCredentialsFoundException if it fails. It then forwards to a client with
 * credentials from the credential manager; if the client throws with a message containing "Bad
 * credentials", the stored credentials are force-removed and the exception is rethrown. The
 * verification result is cached in _isCurrentCredentialsVerified and HasValidCloudCredentials. The
 * credential manager's PropertyChanged event clears that cache when the user name, password,
 * credentials or user change. Most operations come in a synchronous and a Task-returning form.
 */
using be.cyladex.prosoft.Classes.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.cloud
{
    public class CloudService : ICloudServices
    {
        private ICloudUserDataSourceClient _cloudUserDataSourceClient;
        private ICloudInstallationDataSourceClient _cloudInstallationDataSourceClient;
        private ICloudCentralUnitDataSourceClient _cloudCentralUnitDataSourceClient;
        private ICredentialManager _credentialService;
        private ICloudRelayServerDataSourceClient _cloudRelayServerDataSourceClient;
        private ICloudServiceSubscriptionDataSourceClient _cloudServiceSubscriptionDataSourceClient;
        private ICloudInstallationChannelDataSourceClient _cloudInstallationChannelDataSourceClient;

        /// <summary>
        /// Set once a user lookup has been attempted for the current credentials (by
        /// IsCurrentCredentialsValid even when it failed); cleared by
        /// CredentialService_PropertyChanged so the next check queries the cloud again.
        /// </summary>
        private bool _isCurrentCredentialsVerified = false;
        /// <summary>
        /// Outcome of the last lookup; IsCurrentCredentialsValid returns this instead of querying
        /// again while the flag above is set.
        /// </summary>
        private bool _hasValidCloudCredentials = false;

        public bool HasValidCloudCredentials
        {
            get { return this._hasValidCloudCredentials;}
            // Raises PropertyChanged only when the value actually changes, so repeated failures
            // notify once.
            set
            {
                if (this._hasValidCloudCredentials == value) return;
                this._hasValidCloudCredentials = value;
                FirePropertyChanged("HasValidCloudCredentials");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// All seven collaborators are stored as given; only the credential manager is used at
        /// once, to subscribe, so a null one throws here.
        /// </summary>
        public CloudService(
            ICredentialManager credentialService,
            ICloudUserDataSourceClient cloudUserDataSourceClient,
            ICloudInstallationDataSourceClient cloudInstallationDataSourceClient,
            ICloudCentralUnitDataSourceClient cloudCentralUnitDataSourceClient,
            ICloudRelayServerDataSourceClient relayServerClient,
            ICloudServiceSubscriptionDataSourceClient serviceServerClient,
            ICloudInstallationChannelDataSourceClient cloudInstallationChannelDataSourceClient)
        {
            _credentialService = credentialService;
            _cloudInstallationChannelDataSourceClient = cloudInstallationChannelDataSourceClient;
            _cloudRelayServerDataSourceClient = relayServerClient;
            _cloudServiceSubscriptionDataSourceClient = serviceServerClient;
            _cloudUserDataSourceClient = cloudUserDataSourceClient;
            _cloudInstallationDataSourceClient = cloudInstallationDataSourceClient;
            _cloudCentralUnitDataSourceClient = cloudCentralUnitDataSourceClient;
            // Through this subscription the credential manager holds a reference to this service
            // until Dispose removes it.
            _credentialService.PropertyChanged += CredentialService_PropertyChanged;
        }

        public CentralUnitInfo AddCentralUnit(InstallationInfo installation, CentralUnitInfo centralUnitInfo)
        {
            // The guard throws before any client call, so no request is made without a verified
            // user.
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                // Credentials are fetched from the manager on every call rather than stored in
                // this class.
                return _cloudInstallationDataSourceClient.AddCentralUnit(installation, centralUnitInfo, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                // Only an exception whose message contains "Bad credentials" clears the stored
                // credentials; every exception is rethrown with its original stack trace.
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public Task<CentralUnitInfo> AddCentralUnitAsync(InstallationInfo installation, CentralUnitInfo centralUnitInfo)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                // Only exceptions thrown while the client creates the task reach this catch; if
                // the returned task faults later, the caller sees that fault and the credentials
                // are not removed. The same holds for the other non-async Task methods.
                return _cloudInstallationDataSourceClient.AddCentralUnitAsync(installation, centralUnitInfo, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public Task<CentralUnitInfo> DeleteCentralUnitAsync(InstallationInfo installation, CentralUnitInfo centralUnitInfo)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                // Returns the client's task as is; the caller awaits the deletion.
                return _cloudInstallationDataSourceClient.DeleteCentralUnitAsync(installation, centralUnitInfo, _credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) _credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        /// <summary>
        /// Get-or-create: looks up the channel for the installation and, when the cloud reports
        /// none, registers a new one for this installation and device.
        /// </summary>
        public ChannelInfo AddChannelInfo(InstallationInfo installation, DeviceInfo device)
        {
            // Locks on the runtime Type object, so all instances of this class, and any other code
            // locking on that Type, share one lock. This keeps two concurrent callers from both
            // finding no channel and both adding one.
            lock ((this).GetType())
            {
                if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

                try
                {
                    // The lookup passes only the installation id; device is used only when a new
                    // channel is created.
                    return _cloudInstallationChannelDataSourceClient.GetChannelInfo(installation.InstallationId, this._credentialService.GetCloudCredentials());
                }
                catch (Exception e)
                {
                    // A missing channel is recognised only by this message text; any other failure
                    // falls through to the credential check and is rethrown.
                    if (e.Message.Contains("No installationChannel with that installationID and deviceID"))
                    {
                        ChannelInfo channelInfo = new ChannelInfo()
                        {
                            Installation = installation,
                            Device = device
                        };
                        // This add call runs inside the catch block, so an exception from it
                        // propagates directly, without the bad-credentials check.
                        return _cloudInstallationChannelDataSourceClient.AddChannelInfo(channelInfo, this._credentialService.GetCloudCredentials());
                    }
                    if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                    throw;
                }
            }

        }

        public InstallationInfo AddInstallation(string installationName, List<CentralUnitInfo> centralUnitInfos)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                // The name is checked before InstallationInfo is built; a FormatException from it
                // goes through the catch and is rethrown like any other.
                VerifyNewInstallationName(installationName);
                InstallationInfo installationInfo = new InstallationInfo(installationName, centralUnitInfos);
                return _cloudInstallationDataSourceClient.AddInstallation(installationInfo, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public Task<InstallationInfo> AddInstallationAsync(string installationName, List<CentralUnitInfo> centralUnitInfos)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                this.VerifyNewInstallationName(installationName);
                var installationInfo = new InstallationInfo(installationName, centralUnitInfos);
                return _cloudInstallationDataSourceClient.AddInstallationAsync(installationInfo, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        /// <summary>
        /// Adds a group to an existing installation, with the same guard and error handling as the
        /// other calls.
        /// </summary>
        public InstallationGroup AddInstallationGroup(InstallationInfo installation, InstallationGroup installationGroup)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                return _cloudInstallationDataSourceClient.AddInstallationGroup(installation, installationGroup, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public Task<InstallationGroup> AddInstallationGroupAsync(InstallationInfo installation, InstallationGroup installationGroup)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                return _cloudInstallationDataSourceClient.AddInstallationGroupAsync(installation, installationGroup, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public InstallationUser AddInstallationUser(InstallationInfo installation, InstallationUser installationUser)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                return _cloudInstallationDataSourceClient.AddInstallationUser(installation, installationUser, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        /// <summary>
        /// Task-returning counterpart of AddInstallationUser, forwarding to
        /// AddInstallationUserAsync.
        /// </summary>
        public Task<InstallationUser> installationUserAsync(InstallationInfo installation, InstallationUser installationUser)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                return _cloudInstallationDataSourceClient.AddInstallationUserAsync(installation, installationUser, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        /// <summary>
        /// Only detaches from the credential manager; the clients are not disposed here.
        /// </summary>
        public void Dispose()
        {
            if (_credentialService != null) _credentialService.PropertyChanged -= CredentialService_PropertyChanged;
        }

        public CentralUnitInfo GetCentralUnitInfo(long id)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");
            try
            {
                return _cloudCentralUnitDataSourceClient.GetCentralUnitDetails(id, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public Task<CentralUnitInfo> GetCentralUnitInfoAsync(long id)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");
            try
            {
                return _cloudCentralUnitDataSourceClient.GetCentralUnitDetailsAsync(id, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public InstallationInfo GetInstallation(long id)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");
            try
            {
                return _cloudInstallationDataSourceClient.GetInstallationDetails(id, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public Task<InstallationInfo> GetInstallationAsync(long id)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                return _cloudInstallationDataSourceClient.GetInstallationDetailsAsync(id, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public IEnumerable<ServiceSubscriptionDetailInfo> GetServiceSubscriptions()
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                return _cloudServiceSubscriptionDataSourceClient.GetServiceSubscriptions(this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public Task<IEnumerable<ServiceSubscriptionDetailInfo>> GetServiceSubscriptionsAsync()
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                return _cloudServiceSubscriptionDataSourceClient.GetServiceSubscriptionsAsync(this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public IEnumerable<SshServerInfo> GetSshRelayServerFingerPrints()
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                return _cloudRelayServerDataSourceClient.GetSshRelayServerFingerPrints(this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public Task<IEnumerable<SshServerInfo>> GetSshRelayServerFingerPrintsAsync()
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                return _cloudRelayServerDataSourceClient.GetSshRelayServerFingerPrintsAsync(this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public IEnumerable<InstallationInfo> GetSystemIntegratorInstallations()
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                // The second argument true is passed to the client as given.
                return _cloudInstallationDataSourceClient.GetInstallations(this._credentialService.GetCloudCredentials(), true);
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials"))
                {
                    // A failure while removing credentials is swallowed so the client's original
                    // exception is the one rethrown; in the other methods an exception from
                    // ForceRemoveCredentials would propagate instead.
                    try
                    {
                        this._credentialService.ForceRemoveCredentials();
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                throw;
            }
        }

        public Task<IEnumerable<InstallationInfo>> GetSystemIntegratorInstallationsAsync()
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                return this._cloudInstallationDataSourceClient.GetInstallationsAsync(this._credentialService.GetCloudCredentials(), true);
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        /// <summary>
        /// This method is async and awaits the client, so a fault of the client's task does reach
        /// the catch and can trigger credential removal.
        /// </summary>
        public async Task<IEnumerable<InstallationInfo>> GetExistingInstallationForSerialAsync(string serialnumber)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                // Passes GetUserCredentials, whereas the other client calls pass
                // GetCloudCredentials.
                return await _cloudInstallationDataSourceClient.GetExistingInstallationForSerialAsync(serialnumber, _credentialService.GetUserCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) _credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        /// <summary>
        /// The installation id is passed straight to the client; the guard runs synchronously
        /// before the task is created.
        /// </summary>
        public Task<IEnumerable<InstallationUser>> GetInstallationUsersAsync(long installationId)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                return _cloudInstallationDataSourceClient.GetInstallationUsersAsync(installationId, _credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) _credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public Task<IEnumerable<InstallationGroup>> GetInstallationGroupAsync(long installationId)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                return _cloudInstallationDataSourceClient.GetInstallationGroupsAsync(installationId, _credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) _credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public IEnumerable<InstallationUser> GetInstallationUsers(long installationId)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                return _cloudInstallationDataSourceClient.GetInstallationUsers(installationId, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        /// <summary>
        /// Checks only that credentials are stored; it neither contacts the cloud nor verifies
        /// them, and runs no guard.
        /// </summary>
        public bool HasCredentials()
        {
            return _credentialService.HasCloudUserCredentialsAvailable();
        }

        /// <summary>
        /// Asks the cloud whether the central unit with this id is connected, under the usual
        /// guard.
        /// </summary>
        public bool IsCentralUnitConnectedToCloud(long id)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");
            try
            {
                return _cloudCentralUnitDataSourceClient.IsCentralUnitConnectedToCloud(id, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public Task<bool> IsCentralUnitConnectedToCloudAsync(long id)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");
            try
            {
                return _cloudCentralUnitDataSourceClient.IsCentralUnitConnectedToCloudAsync(id, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        /// <summary>
        /// Returns false without a lookup when no cloud user is set. Otherwise the first call after
        /// a credential change queries GetUser and caches the outcome, and later calls return the
        /// cached HasValidCloudCredentials. Example: the credentials change, the first call's
        /// lookup throws, HasValidCloudCredentials becomes false, and every later guarded call
        /// throws NonValidCredentialsFoundException without a new lookup until the credentials
        /// change again.
        /// </summary>
        public bool IsCurrentCredentialsValid()
        {
            if (this._credentialService.CloudUser == null) return false;

            if (!this._isCurrentCredentialsVerified)
            {
                try
                {
                    // Set before the lookup, so a failed lookup also counts as verified and is not
                    // retried on each call.
                    this._isCurrentCredentialsVerified = true;
                    // Stores the user returned by the cloud on the credential manager.
                    this._credentialService.CloudUser = _cloudUserDataSourceClient.GetUser(this._credentialService.GetUserCredentials());
                    HasValidCloudCredentials = true;
                }
                catch (Exception)
                {
                    HasValidCloudCredentials = false;
                }
            }

            return this.HasValidCloudCredentials;
        }

        /// <summary>
        /// Reports whether a lookup was attempted for the current credentials, not whether it
        /// succeeded.
        /// </summary>
        public bool IsCurrentCredentialsVerified()
        {
            return this._isCurrentCredentialsVerified;
        }

        /// <summary>
        /// The synchronous delete returns nothing; success is signalled only by the absence of an
        /// exception.
        /// </summary>
        public void RemoveInstallation(long id)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");
            try
            {

                _cloudInstallationDataSourceClient.DeleteInstallation(id, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public void RemoveCentralUnitTunnelInfo(long centralUnitId)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                this._cloudCentralUnitDataSourceClient.DeleteCentralUnitTunnelInfo(centralUnitId, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        /// <summary>
        /// Same guard and handling as RemoveCentralUnitTunnelInfo, returning the client's task.
        /// </summary>
        public Task RemoveCentralUnitTunnelInfoAsync(long centralUnitId)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");

            try
            {
                return _cloudCentralUnitDataSourceClient.DeleteCentralUnitTunnelInfoAsync(centralUnitId, _credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) _credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        public Task RemoveInstallationAsync(long id)
        {
            if (!IsCurrentCredentialsValid()) throw new NonValidCredentialsFoundException("Current credentials are not valid");
            try
            {
                return this._cloudInstallationDataSourceClient.DeleteInstallationAsync(id, this._credentialService.GetCloudCredentials());
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Bad credentials")) this._credentialService.ForceRemoveCredentials();
                throw;
            }
        }

        /// <summary>
        /// Unlike IsCurrentCredentialsValid, this runs the lookup even when no cloud user is set;
        /// it returns the cached result only when a user exists and was already verified.
        /// </summary>
        public bool VerifyCurrentCredentials()
        {
            if (this._credentialService.CloudUser != null && this._isCurrentCredentialsVerified) return this.HasValidCloudCredentials;
            try
            {
                this._credentialService.CloudUser = _cloudUserDataSourceClient.GetUser(this._credentialService.GetUserCredentials());
                // Set after CloudUser is assigned and only on success, so a failed lookup leaves
                // the flag false and the next call tries again. Because it follows the assignment,
                // a CloudUser change raised by the credential manager during that assignment
                // cannot leave the flag cleared.
                this._isCurrentCredentialsVerified = true;
                HasValidCloudCredentials = true;
            }
            catch (Exception)
            {
                HasValidCloudCredentials = false;
            }
            return HasValidCloudCredentials;
        }

        public Task<bool> VerifyCurrentCredentialsAsync()
        {
            if (this._credentialService.CloudUser != null && this._isCurrentCredentialsVerified)
            {
                // Already verified: returns a completed task holding the cached value, without a
                // lookup.
                var tcs = new TaskCompletionSource<bool>();
                tcs.SetResult(HasValidCloudCredentials);
                return tcs.Task;
            }
            // The continuation runs when GetUserAsync finishes, so the fields and the
            // HasValidCloudCredentials notification change then, on a thread chosen by the task
            // scheduler that is current when ContinueWith is called.
            return this._cloudUserDataSourceClient.GetUserAsync(this._credentialService.GetUserCredentials())
                .ContinueWith(x =>
                {
                    if (x.Exception != null)
                    {
                        // A failed lookup is marked as verified here, unlike in
                        // VerifyCurrentCredentials, so IsCurrentCredentialsValid then returns
                        // false without retrying.
                        this._isCurrentCredentialsVerified = true;
                        HasValidCloudCredentials = false;
                        // Throwing the first inner exception makes the returned task fault with
                        // the client's own exception rather than a nested AggregateException.
                        throw x.Exception.InnerExceptions[0];
                    }
                    this._credentialService.CloudUser = x.Result;
                    this._isCurrentCredentialsVerified = true;
                    HasValidCloudCredentials = true;
                    return HasValidCloudCredentials;
                });
        }

        /// <summary>
        /// Rejects names containing any character that Path.GetInvalidFileNameChars reports for the
        /// current platform. For example, "Site/A" fails on '/', while "Site A" passes. A null name
        /// throws NullReferenceException at ToCharArray.
        /// </summary>
        private void VerifyNewInstallationName(string installationName)
        {
            char[] invalids = Path.GetInvalidFileNameChars();

            bool hasInvalidChars = installationName.ToCharArray().Where(character => invalids.Any(x => x == character)).Any();
            if (hasInvalidChars) throw new FormatException(String.Format("Invalid character found in installation name. installation naam cannot contain charachters {0}", new string(invalids)));
        }

        /// <summary>
        /// Any change to the user name, password, credentials or user object clears the cache so
        /// the next guarded call or verification queries the cloud again; other property names are
        /// ignored.
        /// </summary>
        private void CredentialService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CloudUserPassword" ||
                e.PropertyName == "CloudUserName" ||
                e.PropertyName == "CloudUserCredentials" ||
                e.PropertyName == "CloudUser")
            {
                this._isCurrentCredentialsVerified = false;
                // If the value was true, this also raises this service's own
                // HasValidCloudCredentials notification.
                HasValidCloudCredentials = false;
            }
        }

        /// <summary>
        /// Handlers run on the thread that changed the property, which can be a task continuation
        /// from VerifyCurrentCredentialsAsync or the credential manager's event thread.
        /// </summary>
        private void FirePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged == null) return; // no listeners
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
