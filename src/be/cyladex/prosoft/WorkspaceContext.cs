/*
 * Holds the state of one working session: the services passed to the constructor, the selected
 * installation, buffered central-unit and TDS connections keyed by integer serial number, and a
 * merged log stream, while the static Current property publishes the active instance. The
 * constructor sets up logging, stores the services and subscribes to their change events. It
 * assigns the credential store last, and for the first instance in the process that starts loading
 * the saved credentials on a background task. Event handlers then keep things consistent: a new
 * DoipTable or central list is re-subscribed, serial-number and address changes move or drop
 * buffered connections, and a positive cloud identifier in the table fetches the matching
 * installation. Credential changes are written back to the store, and Dispose completes the log
 * streams and disposes the buffered connections.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using be.cyladex.communication;
using be.cyladex.communication.Interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.prosoft.Classes.cloud;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Extensions;

namespace be.cyladex.prosoft
{
    public class WorkspaceContext : IWorkspaceContext
    {
        #region - Variables in use to

        /// <summary>
        /// Shared by every instance in the process. Once any instance has run LoadStoredCredentials
        /// it is true, and later instances only read persistence flags from the store instead of
        /// loading again. Only CloudAvailabilityService_PropertyChanged resets it, when the cloud
        /// comes back online without valid credentials.
        /// </summary>
        private static bool _hasStoredCredentialsBeenProcessed;

        /// <summary>
        /// Held by each load of the stored credentials, so one load runs at a time.
        /// </summary>
        private static readonly object _storedCredentialsLock = new object();

        private static IWorkspaceContext _current;

        #endregion - Variables in use to

        private IProsoftDoipTableManager _doipTableManager;

        private ICloudAvailabilityService _cloudAvailabilityService;

        private ICredentialManager _credentialManager;

        private ICloudServices _cloudService;

        public static IWorkspaceContext Current
        {
            get
            {
                return _current;
            }
            set
            {
                // Listeners get a preview carrying the old and new context before the field
                // changes, and a plain change notice after it; both events are raised with a null
                // sender.
                DoipEventBroadCast.FirePreviewPropertyChanged(null, new PreviewPropertyChangedEventArgs("WorkspaceContext", _current, value));
                _current = value;
                DoipEventBroadCast.FirePropertyChanged(null, new PropertyChangedEventArgs("WorkspaceContext"));
            }
        }

        #region - Local variables are properties

        /// <summary>
        /// A new GUID per instance. Together with _createdOn it is handed to the log writer, and
        /// neither value changes for the lifetime of the instance.
        /// </summary>
        private string _id = Guid.NewGuid().ToString();

        private DateTime _createdOn = DateTime.Now;

        private ConnectionMode _connectionMode;

        private InstallationInfo _installation;

        private ISshTunnelService _sshTunnelService;

        private IIconConfigurationsRepository _iconConfigurationRepository;

        private ITranslationResourceService _translationResourceService;

        private ISshRelayServerRepository _sshRelayServerRepository;

        private IServiceSubscriptionRepository _serviceSubscriptionRepository;

        /// <summary>
        /// Buffered connections keyed by serial number as an int. The Get methods prune closed
        /// entries, and serial-number or address changes on a central move or drop them.
        /// </summary>
        private TTSortedList<int, ICentralConnectionService<ICentralConnectionInfo>> _centralUnitConnections = new TTSortedList<int, ICentralConnectionService<ICentralConnectionInfo>>();

        private TTSortedList<int, ITdsConnectionService> _centralUnitTdsConnections = new TTSortedList<int, ITdsConnectionService>();

        private IList<InstallationInfo> _installationsOfUser;

        private IInstallationsRepository _installationRepositry;

        private ICredentialStore _credentialStore;

        private IRegisterAmqpService _registerAmqpService;

        #endregion - Local variables are properties

        #region - Logintegration section

        /// <summary>
        /// Outer stream of log streams. The Merge in the constructor flattens it, so every stream
        /// pushed here feeds LogStream, and the 30-second window replays streams pushed in the last
        /// 30 seconds to a late subscriber.
        /// </summary>
        protected ReplaySubject<IObservable<LogEntry>> _broadCastLogStream = new ReplaySubject<IObservable<LogEntry>>(new TimeSpan(0, 0, 30));

        /// <summary>
        /// Receives entries from WriteLog and from credential loading. It is pushed as the first
        /// inner stream of _broadCastLogStream and keeps its own 30-second replay.
        /// </summary>
        protected ReplaySubject<LogEntry> _relayLogStream = new ReplaySubject<LogEntry>(new TimeSpan(0, 0, 30));

        private ProsoftFileLogWriter _prosoftFileLogWriter;

        #endregion - Logintegration section

        public event PropertyChangedEventHandler PropertyChanged;

        public WorkspaceContext(IProsoftDoipTableManager doipTableManager, ICredentialStore credentialStore, ICredentialManager credentialManager, ICloudServices cloudService, ICloudAvailabilityService cloudAvailabilityService, ISshRelayServerRepository sshRelayServerRepository, IServiceSubscriptionRepository serviceSubscriptionRepository, ISshTunnelService sshTunnelService, IRegisterAmqpService registerAmqpService, ITranslationResourceService translationResourceService, IInstallationsRepository installationRepository, IIconConfigurationsRepository iconConfigurationRepository, int tdsNumber)
        {
            TdsNumber = tdsNumber;

            #region - Logintegration section

            // Logwriting Service
            string logPath = string.Format(@"{0}\CYLADEX\PROSOFT\LOGS", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

            // CreateDirectory builds every missing folder in the path, so a first run on a clean
            // machine gets the whole log tree under common application data.
            if (!Directory.Exists(logPath))
                Directory.CreateDirectory(logPath);

            // LogStream has to exist before the writer is created because the writer receives it.
            // Pushing _relayLogStream right after makes WriteLog entries part of the merged
            // output.
            LogStream = _broadCastLogStream.Merge();
            _broadCastLogStream.OnNext(_relayLogStream);
            _prosoftFileLogWriter = new ProsoftFileLogWriter(logPath, _createdOn, _id, LogStream);

            #endregion - Logintegration section

            // Services are assigned through their property setters, so each raises
            // PropertyChanged, and the CloudService setter already subscribes to the
            // credential-change events.
            RegisterAmqpService = registerAmqpService;

            SshRelayServerRepository = sshRelayServerRepository;

            ServiceSubscriptionRepository = serviceSubscriptionRepository;

            InstallationRepository = installationRepository;

            DoipTableManager = doipTableManager;

            CredentialManager = credentialManager;

            IconConfigurationRepository = iconConfigurationRepository;

            CloudService = cloudService;

            CloudAvailabilityService = cloudAvailabilityService;

            SshTunnelService = sshTunnelService;

            TranslationResourceService = translationResourceService;

            // Listeners

            CloudAvailabilityService.PropertyChanged += CloudAvailabilityService_PropertyChanged;

            DoipTableManager.PropertyChanged += DoipTableManager_PropertyChanged;

            CredentialManager.PropertyChanged += CredentialManager_PropertyChanged;

            // Assigned last on purpose: its setter may start LoadStoredCredentials on a background
            // task, and that code uses the credential manager, cloud service, availability service
            // and relay log stream set above.
            CredentialStore = credentialStore;
        }

        #region - Public members

        /// <summary>
        /// Reads through to the availability service. Subscribers hear of changes because
        /// CloudAvailabilityService_PropertyChanged re-raises them under this name.
        /// </summary>
        public bool IsCloudBackendAvailable
        {
            get
            {
                return CloudAvailabilityService.IsAvailable;
            }
        }

        public CloudAvailabilityReasons CloudAvailabilityReason
        {
            get
            {
                return CloudAvailabilityService.CloudAvailabilityReason;
            }
        }

        public ConnectionMode ConnectionMode
        {
            get
            {
                return _connectionMode;
            }

            set
            {
                // Setting the same mode does nothing. Otherwise OnConnectionModeChanged drops
                // incompatible connections before listeners hear of the change, so they never find
                // a connection of the wrong mode.
                if (_connectionMode == value)
                    return;

                _connectionMode = value;

                OnConnectionModeChanged();

                OnPropertyChanged("ConnectionMode");
            }
        }

        public ICloudServices CloudService
        {
            get
            {
                return _cloudService;
            }
            private set
            {
                if (_cloudService == value)
                    return;

                // Moves the credential-change subscription from the old service to the new one, so
                // only the current service drives installation lookups.
                if (_cloudService != null)
                    _cloudService.PropertyChanged -= CloudService_PropertyChanged;

                _cloudService = value;

                if (_cloudService != null)
                    _cloudService.PropertyChanged += CloudService_PropertyChanged;

                OnPropertyChanged("CloudService");
            }
        }

        public DateTime CreatedOn
        {
            get
            {
                return _createdOn;
            }
        }

        public IIconConfigurationsRepository IconConfigurationRepository
        {
            get
            {
                return _iconConfigurationRepository;
            }

            private set
            {
                if (_iconConfigurationRepository == value)
                    return;

                _iconConfigurationRepository = value;

                OnPropertyChanged("IconConfigurationRepository");
            }
        }

        public ICredentialManager CredentialManager
        {
            get
            {
                return _credentialManager;
            }
            private set
            {
                if (_credentialManager == value)
                    return;

                _credentialManager = value;

                OnPropertyChanged("CredentialManager");
            }
        }

        public IProsoftDoipTableManager DoipTableManager
        {
            get
            {
                return _doipTableManager;
            }
            private set
            {
                if (_doipTableManager == value)
                    return;

                _doipTableManager = value;

                // The preview subscription lets the context unhook from the outgoing DoipTable and
                // hook into the incoming one before the manager switches tables.
                _doipTableManager.PreviewPropertyChanged += DoipTableManager_PreviewPropertyChanged;

                OnPropertyChanged("DoipTableManager");
            }
        }

        public string Id
        {
            get
            {
                return _id;
            }
        }

        public bool IsDisposed { get; private set; }

        public bool OpeningProjectAsTemplate { get; set; }

        /// <summary>
        /// Decides whether CredentialManager_PropertyChanged saves new credentials back to the
        /// store. LoadStoredCredentials and OnCredentialStoreChanged set it.
        /// </summary>
        public bool MakeCredentialsPresistant { get; set; }

        public IRegisterAmqpService RegisterAmqpService
        {
            get
            {
                return _registerAmqpService;
            }

            private set
            {
                if (_registerAmqpService == value)
                    return;

                _registerAmqpService = value;

                OnPropertyChanged("RegisterAmqpService");
            }
        }

        public ISshRelayServerRepository SshRelayServerRepository
        {
            get
            {
                return _sshRelayServerRepository;
            }
            private set
            {
                if (value == _sshRelayServerRepository)
                    return;

                _sshRelayServerRepository = value;

                OnPropertyChanged("SshRelayServerRepository");
            }
        }

        public IServiceSubscriptionRepository ServiceSubscriptionRepository
        {
            get
            {
                return _serviceSubscriptionRepository;
            }
            private set
            {
                if (_serviceSubscriptionRepository == value)
                    return;

                _serviceSubscriptionRepository = value;

                OnPropertyChanged("ServiceSubscriptionRepository");
            }
        }

        public ISshTunnelService SshTunnelService
        {
            get
            {
                return _sshTunnelService;
            }
            private set
            {
                if (_sshTunnelService == value)
                    return;

                _sshTunnelService = value;

                OnPropertyChanged("SshTunnelService");
            }
        }

        public int TdsNumber { get; private set; }

        /// <summary>
        /// Concreate implementation of an ITranslationResourceService interface. This interface provides the Service to do translations.
        /// </summary>
        public ITranslationResourceService TranslationResourceService
        {
            get
            {
                return _translationResourceService;
            }
            set
            {
                if (_translationResourceService == value)
                    return;

                _translationResourceService = value;

                OnPropertyChanged("TranslationResourceService");
            }
        }

        public InstallationInfo Installation
        {
            get
            {
                return _installation;
            }
            set
            {
                if (_installation == value)
                    return;

                _installation = value;

                // OnInstallationChanged runs before PropertyChanged, so the DoipTable's
                // installation name is already aligned when listeners react.
                OnInstallationChanged();

                OnPropertyChanged("Installation");
            }
        }

        public TTSortedList<int, ICentralConnectionService<ICentralConnectionInfo>> CentralUnitConnections
        {
            get
            {
                return _centralUnitConnections;
            }
            private set
            {
                if (_centralUnitConnections == null)
                    return;

                _centralUnitConnections = value;

                OnPropertyChanged("CentralUnitConnections");
            }
        }

        public TTSortedList<int, ITdsConnectionService> CentralUnitTdsConnections
        {
            get
            {
                return _centralUnitTdsConnections;
            }
            private set
            {
                if (_centralUnitTdsConnections == null)
                    return;

                _centralUnitTdsConnections = value;

                OnPropertyChanged("CentralUnitTdsConnections");
            }
        }

        public IList<InstallationInfo> PossibleRemoteServiceInstallations
        {
            get
            {
                return _installationsOfUser;
            }
            set
            {
                if (_installationsOfUser == value)
                    return;

                _installationsOfUser = value;

                OnPropertyChanged("PossibleRemoteServiceInstallations");
            }
        }

        public ICredentialStore CredentialStore
        {
            get
            {
                return _credentialStore;
            }
            private set
            {
                if (_credentialStore == value)
                    return;

                _credentialStore = value;

                // This setter raises no PropertyChanged. OnCredentialStoreChanged either starts
                // the one-time credential load or recomputes MakeCredentialsPresistant.
                OnCredentialStoreChanged();
            }
        }

        public ICloudAvailabilityService CloudAvailabilityService
        {
            get
            {
                return _cloudAvailabilityService;
            }
            set
            {
                if (_cloudAvailabilityService == value)
                    return;

                _cloudAvailabilityService = value;

                OnPropertyChanged("CloudAvailabilityService");
            }
        }

        public IInstallationsRepository InstallationRepository
        {
            get
            {
                return _installationRepositry;
            }
            set
            {
                if (_installationRepositry == value)
                    return;

                _installationRepositry = value;

                OnPropertyChanged("InstallationRepository");
            }
        }

        #region - Logintegration section

        /// <summary>
        /// Merged output of the relay stream and every stream passed to AddLogStream. DoDispose
        /// completes both subjects that feed it.
        /// </summary>
        public IObservable<LogEntry> LogStream { get; private set; }

        #endregion - Logintegration section

        public void AddCentralUnitConnection(int serialNumber, ICentralConnectionService<ICentralConnectionInfo> centralConnectionService)
        {
            // Registering the same instance again does nothing, so the close listener is never
            // attached twice.
            if (CentralUnitConnections.ContainsKey(serialNumber) && CentralUnitConnections[serialNumber] == centralConnectionService)
                return;

            // A different, still-live connection under the same serial is disposed before it is
            // replaced; an already-disposed one is simply overwritten.
            if (CentralUnitConnections.ContainsKey(serialNumber) && !CentralUnitConnections[serialNumber].IsDisposed)
                CentralUnitConnections[serialNumber].Dispose();

            CentralUnitConnections[serialNumber] = centralConnectionService;

            // OnCentralConnectionClosedCondition lets through only a ConnectionStatus change to
            // Closed. OnCentralConnectionClosed then disposes the connection and removes its
            // entry.
            centralConnectionService.ListenOnce("PropertyChanged", OnCentralConnectionClosed, OnCentralConnectionClosedCondition);
        }

        public void AddLogStream(IObservable<LogEntry> logStream)
        {
            // Each added stream becomes another inner stream of the merge, so its entries appear
            // in LogStream. It also stays in the 30-second replay buffer for new subscribers.
            _broadCastLogStream.OnNext(logStream);
        }

        public void AddTdsCentralUnitConnection(int serialNumber, ITdsConnectionService tdsConnectionService)
        {
            // Same replace-and-listen rules as AddCentralUnitConnection, applied to the TDS
            // connections with their own close condition and handler.
            if (CentralUnitTdsConnections.ContainsKey(serialNumber) && CentralUnitTdsConnections[serialNumber] == tdsConnectionService)
                return;

            if (CentralUnitTdsConnections.ContainsKey(serialNumber) && !CentralUnitTdsConnections[serialNumber].IsDisposed)
                CentralUnitTdsConnections[serialNumber].Dispose();

            CentralUnitTdsConnections[serialNumber] = tdsConnectionService;

            tdsConnectionService.ListenOnce("PropertyChanged", OnTdsConnectionClosed, OnTdsConnectionClosedCondition);
        }

        public void CleanWorkspace()
        {
            // Detaches the table, the installation and every buffered connection. The services and
            // credentials stay in place.
            if (DoipTableManager != null)
                DoipTableManager.DoipTable = null;

            Installation = null;

            ClearBufferedConnections();
        }

        public void ClearBufferedConnections()
        {
            // Iterates a snapshot, so entries removed while connections are disposed, for example
            // by the closed-connection handlers, cannot break the loop. Each failure is swallowed
            // so one bad connection does not stop the others.
            foreach (var centralUnitConnection in CentralUnitConnections.ToList())
            {
                try
                {
                    if (!centralUnitConnection.Value.IsDisposed)
                        centralUnitConnection.Value.Dispose();
                }
                catch (Exception ex)
                {
                }
            }

            foreach (var centralUnitTdsConnection in CentralUnitTdsConnections.ToList())
            {
                try
                {
                    if (!centralUnitTdsConnection.Value.IsDisposed)
                        centralUnitTdsConnection.Value.Dispose();
                }
                catch (Exception ex)
                {
                }
            }

            // Entries are removed whether or not disposing them succeeded.
            CentralUnitConnections.Clear();
            CentralUnitTdsConnections.Clear();
        }

        public void Close()
        {
            // The credential manager is disposed only here and not in DoDispose, so calling
            // Dispose alone leaves it undisposed.
            _credentialManager.Dispose();
            Dispose();
        }

        protected virtual void DoDispose()
        {
            // The first block stops the availability service, drops the table-manager and
            // credential-manager listeners and disposes connections. Any exception there is
            // swallowed, so the second block still completes the log streams and disposes the
            // writer.
            try
            {
                CloudAvailabilityService.Dispose();

                DoipTableManager.PropertyChanged -= DoipTableManager_PropertyChanged;

                CredentialManager.PropertyChanged -= CredentialManager_PropertyChanged;

                ClearBufferedConnections();
            }
            catch (Exception ex)
            {
            }

            try
            {
                _broadCastLogStream.OnCompleted();
                _relayLogStream.OnCompleted();
                _prosoftFileLogWriter.Dispose();
            }
            catch (Exception ex)
            {
            }
        }

        public void Dispose()
        {
            // A second call throws ObjectDisposedException. The check repeated inside the lock
            // makes a racing caller that passed the first check return quietly, so DoDispose runs
            // only once.
            if (IsDisposed)
                throw new ObjectDisposedException(ToString());

            lock (this)
            {
                if (IsDisposed)
                    return;

                DoDispose();

                // Set after DoDispose, so IsDisposed is still false while teardown runs.
                IsDisposed = true;
            }
        }

        public ICentralConnectionService<ICentralConnectionInfo> GetCentralConnectionService(int serialNumber)
        {
            // Returns null for an unknown serial, a null entry, or a connection that is disposed
            // or Closed. The last case also removes the entry, so lookups prune dead connections.
            // Example: serial 1234 whose status went Closed returns null and is no longer listed.
            if (!CentralUnitConnections.ContainsKey(serialNumber))
                return null;

            var centralUnitConnection = CentralUnitConnections[serialNumber];

            if (centralUnitConnection == null)
                return null;

            if (centralUnitConnection.IsDisposed || centralUnitConnection.ConnectionStatus == ConnectionStatus.Closed)
            {
                CentralUnitConnections.Remove(serialNumber);

                return null;
            }

            return CentralUnitConnections[serialNumber];
        }

        public IList<ICentralConnectionService<ICentralConnectionInfo>> GetCentralConnectionServices()
        {
            // Unlike the single lookup, this also returns closed or disposed connections; only
            // null values are skipped, and the result is a new list.
            return CentralUnitConnections.Values.Where(x => x != null).ToList();
        }

        public ITdsConnectionService GetTdsCentralConnectionService(int serialNumber)
        {
            // Same pruning rules as GetCentralConnectionService, applied to the TDS connections.
            if (!CentralUnitTdsConnections.ContainsKey(serialNumber))
                return null;

            var centralUnitTdsConnection = CentralUnitTdsConnections[serialNumber];

            if (centralUnitTdsConnection == null)
                return null;

            if (centralUnitTdsConnection.IsDisposed || centralUnitTdsConnection.ConnectionStatus == ConnectionStatus.Closed)
            {
                CentralUnitTdsConnections.Remove(serialNumber);

                return null;
            }

            return CentralUnitTdsConnections[serialNumber];
        }

        public IList<ITdsConnectionService> GetTdsCentralConnectionServices()
        {
            return CentralUnitTdsConnections.Values.Where(x => x != null).ToList();
        }

        /// <summary>
        /// Loads the stored credentials at startup.
        /// Note: This should be done silently so no exceptions should be thrown.
        /// </summary>
        private void LoadStoredCredentials()
        {
            // Runs once per process unless CloudAvailabilityService_PropertyChanged clears the
            // flag. Both callers hold _storedCredentialsLock around the call.
            if (_hasStoredCredentialsBeenProcessed)
                return;

            // Both switches stay off for the whole load. The manager does not ask for new device
            // credentials when the cloud user is set, and CredentialManager_PropertyChanged does
            // not rewrite the store with the values just read from it.
            CredentialManager.RequestNewDeviceCredentialsOnCloudUserChanged = false;

            _initializing = true;

            try
            {
                // Load the cloud user credentials.
                try
                {
                    // With no saved cloud user there is nothing to load. The return still passes
                    // through finally, which marks the credentials as processed.
                    NetworkCredential credentialCloudUser = CredentialStore.GetSavedCloudUserCredentials();

                    if (credentialCloudUser == null)
                        return;

                    CredentialManager.SetCloudUserCredentials(credentialCloudUser);
                }
                catch (Exception ex)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.Application, "Load credentials", GetType().Name, string.Format("Failed to load presistent user credentials. {0}", ex.Message), ex.StackTrace, EventLogEntryType.Error));

                    // If cloud user credentials are invalid, device credentials are invalid as well.
                    CredentialStore.ClearPersistancyCloudCredentials();

                    CredentialStore.ClearPersistancyDeviceCredentials();

                    _relayLogStream.OnNext(new LogEntry(Origin.Application, "Load credentials", GetType().Name, string.Format("Cleared any stored credentials."), EventLogEntryType.Information));

                    return;
                }
                // Load the device credentials.
                try
                {
                    long wifiDeviceIndex;

                    // The out parameter receives the saved device index, which is passed to
                    // SetDeviceCredentials together with the credentials.
                    NetworkCredential credentialDevice = CredentialStore.GetSavedDeviceCredentials(out wifiDeviceIndex);

                    if (credentialDevice == null)
                    {
                        // A cloud user without device credentials counts as an incomplete set: the
                        // in-memory credentials are removed and both stored kinds are cleared.
                        _relayLogStream.OnNext(new LogEntry(Origin.Application, "Load credentials", GetType().Name, string.Format("No device Credentials were stored."), EventLogEntryType.Warning));

                        CredentialManager.ForceRemoveCredentials();

                        CredentialStore.ClearPersistancyCloudCredentials();

                        CredentialStore.ClearPersistancyDeviceCredentials();

                        _relayLogStream.OnNext(new LogEntry(Origin.Application, "Load credentials", GetType().Name, string.Format("Cleared any stored credentials."), EventLogEntryType.Information));

                        return;
                    }

                    CredentialManager.SetDeviceCredentials(credentialDevice, wifiDeviceIndex);

                    // The credentials came from the store, so later changes are saved back to it.
                    MakeCredentialsPresistant = true;
                }
                catch (HttpException ex)
                {
                    // An HttpException clears everything, as in the missing-device case. There is
                    // no return on this path, so the verification below still runs.
                    _relayLogStream.OnNext(new LogEntry(Origin.Application, "Load credentials", GetType().Name, string.Format("Failed to load presistent device credentials. {0}", ex.Message), ex.StackTrace, EventLogEntryType.Error));

                    CredentialManager.ForceRemoveCredentials();

                    CredentialStore.ClearPersistancyCloudCredentials();

                    CredentialStore.ClearPersistancyDeviceCredentials();

                    _relayLogStream.OnNext(new LogEntry(Origin.Application, "Load credentials", GetType().Name, string.Format("Cleared any stored credentials."), EventLogEntryType.Information));
                }
                catch (Exception ex)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.Application, "Load credentials", GetType().Name, string.Format("Failed to load presistent device credentials. {0}", ex.Message), ex.StackTrace, EventLogEntryType.Error));

                    // Other failures keep the stored credentials and start the availability
                    // service with a reason: cloud-unavailable when the inner exception is an
                    // HttpException, otherwise NetworkProblem. When the cloud becomes available
                    // again, CloudAvailabilityService_PropertyChanged can run the load once more.
                    if (ex.InnerException is HttpException)
                        CloudAvailabilityService.Start(CloudAvailabilityReasons.CyladexCloudUnavailable);

                    else
                        CloudAvailabilityService.Start(CloudAvailabilityReasons.NetworkProblem);

                    return;
                }

                // Flushing the properties changed by previous actions.
                _cloudService.VerifyCurrentCredentials();

                // Actualise the credentials if not valid.
                if (!_cloudService.HasValidCloudCredentials)
                {
                    // Credentials that fail verification are removed from memory and from the
                    // store, so the next load does not try them again.
                    _relayLogStream.OnNext(new LogEntry(Origin.Application, "Load credentials", GetType().Name, string.Format("Credentials are not valid."), EventLogEntryType.Warning));

                    CredentialManager.ForceRemoveCredentials();

                    CredentialStore.ClearPersistancyCloudCredentials();

                    CredentialStore.ClearPersistancyDeviceCredentials();

                    _relayLogStream.OnNext(new LogEntry(Origin.Application, "Load credentials", GetType().Name, string.Format("Cleared any stored credentials."), EventLogEntryType.Information));

                    return;
                }
            }
            finally
            {
                // Runs on every path, including early returns and exceptions from the clearing
                // calls. The switches are always restored and the load is always marked done.
                CredentialManager.RequestNewDeviceCredentialsOnCloudUserChanged = true;

                _initializing = false;

                _hasStoredCredentialsBeenProcessed = true;
            }
        }

        private void ProcessRecievedInstallationInfo(Task<InstallationInfo> result)
        {
            // A faulted lookup leaves Installation unchanged; reading Result on a faulted task
            // would rethrow its exception.
            if (result.Exception != null)
                return;

            Installation = result.Result;
        }

        private void SwapBuffredCentralUnitConnectionToNewSerialNumber(string oldSerialNumber, string newSerialNumber)
        {
            // With no old serial there is nothing buffered to move. Both serials must parse as
            // int, and a non-numeric value makes int.Parse throw out of the preview handler.
            if (string.IsNullOrEmpty(oldSerialNumber))
                return;

            // Matches are collected and removed first, then re-added under the new key. Example:
            // old "1001" and new "1002" move the connection buffered under 1001 to 1002, while an
            // empty new serial drops it without disposing it.
            var centralUnitCentralConnectionServices = _centralUnitConnections.Where(connection => connection.Key == int.Parse(oldSerialNumber)).ToList();

            foreach (var centralUnitCentralConnectionService in centralUnitCentralConnectionServices)
            {
                _centralUnitConnections.Remove(centralUnitCentralConnectionService.Key);
            }

            if (!string.IsNullOrEmpty(newSerialNumber))
            {
                foreach (var centralUnitCentralConnectionService in centralUnitCentralConnectionServices)
                {
                    _centralUnitConnections[int.Parse(newSerialNumber)] = centralUnitCentralConnectionService.Value;
                }
            }

            // The TDS connections follow the same move-or-drop rule.
            var centralUnitTdsConnectionServices= _centralUnitTdsConnections.Where(connection => connection.Key == int.Parse(oldSerialNumber)).ToList();
            
            foreach (var centralUnitTdsConnectionService in centralUnitTdsConnectionServices)
            {
                _centralUnitTdsConnections.Remove(centralUnitTdsConnectionService.Key);
            }

            if (!string.IsNullOrEmpty(newSerialNumber))
            {
                foreach (var centralUnitTdsConnectionService in centralUnitTdsConnectionServices)
                {
                    _centralUnitTdsConnections[int.Parse(newSerialNumber)] = centralUnitTdsConnectionService.Value;
                }
            }
        }

        #region - Logintegration section

        public void WriteLog(LogEntry logEntry)
        {
            // Entries go into the relay stream and so reach LogStream and the log writer.
            _relayLogStream.OnNext(logEntry);
        }

        #endregion - Logintegration section

        private void Centrals_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Replace re-subscribes every central of the current table, Add subscribes only the
            // new items, Reset walks the sender list, and Remove unsubscribes the old items.
            // DoipTable_PreviewPropertyChanged raises the Reset case after it hooks a new list.
            // Items are read as KeyValuePair<int, CentralUnit>, and OfType skips anything else.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
            {
                foreach (var centralUnit in DoipTableManager.DoipTable.Centrales)
                {
                    centralUnit.Value.PropertyChanged += CentralUnit_PropertyChanged;

                    centralUnit.Value.PreviewPropertyChanged += CentralUnit_PreviewPropertyChanged;
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (var centralUnit in e.NewItems.OfType<KeyValuePair<int, CentralUnit>>())
                {
                    centralUnit.Value.PropertyChanged += CentralUnit_PropertyChanged;

                    centralUnit.Value.PreviewPropertyChanged += CentralUnit_PreviewPropertyChanged;
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                foreach (var centralUnit in (TTSortedList<int, CentralUnit>)sender)
                {
                    centralUnit.Value.PropertyChanged += CentralUnit_PropertyChanged;
                    centralUnit.Value.PreviewPropertyChanged += CentralUnit_PreviewPropertyChanged;
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                foreach (var centralUnit in e.OldItems.OfType<KeyValuePair<int, CentralUnit>>())
                {
                    centralUnit.Value.PropertyChanged -= CentralUnit_PropertyChanged;

                    centralUnit.Value.PreviewPropertyChanged -= CentralUnit_PreviewPropertyChanged;
                }
            }
        }

        private void CentralUnit_PreviewPropertyChanged(object sender, PreviewPropertyChangedEventArgs e)
        {
            // Only watch for SerialNumber.
            if (e.PropertyName != "SerialNumber")
                return;

            // Handled in the preview, before the serial changes, because the buffered connections
            // are still keyed by the old value.
            SwapBuffredCentralUnitConnectionToNewSerialNumber(e.OldValue as string, e.NewValue as string);
        }

        private void CentralUnit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CentralUnit centralUnit = sender as CentralUnit;

            if (centralUnit == null)
                return;

            // An address change drops the buffered connections for that central without disposing
            // them, so the next lookup by its serial returns null.
            if (e.PropertyName == "PublicIp" || e.PropertyName == "IpAdres")
            {
                _centralUnitConnections.Remove(centralUnit.GetSerialNumberAsInt());

                _centralUnitTdsConnections.Remove(centralUnit.GetSerialNumberAsInt());
            }
        }

        private void CloudAvailabilityService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsAvailable")
            {
                // Coming back online without valid credentials resets the static flag and reloads
                // the stored credentials synchronously on the thread that raised the event. A load
                // still running is waited for first, and its outcome decides on the reload.
                lock (_storedCredentialsLock)
                {
                    if (CloudAvailabilityService.IsAvailable && !CloudService.HasValidCloudCredentials)
                    {
                        _hasStoredCredentialsBeenProcessed = false;

                        LoadStoredCredentials();
                    }
                }

                // Raised after any reload, so listeners see the new availability and the reloaded
                // credentials together.
                OnPropertyChanged("IsCloudBackendAvailable");
            }

            if (e.PropertyName == "CloudAvailabilityReason")
                OnPropertyChanged("CloudAvailabilityReason");
        }

        private void CloudService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "HasValidCloudCredentials")
                return;

            // Fetches the installation only when credentials are valid, none is selected yet and
            // the open table carries a positive cloud identifier. The lookup runs on the thread
            // pool, and ProcessRecievedInstallationInfo assigns the result.
            if (CloudService.HasValidCloudCredentials && Installation == null && DoipTableManager != null && DoipTableManager.DoipTable != null && DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier > 0)
            {
                Task.Factory.StartNew(() => CloudService.GetInstallation(DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier), CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).ContinueWith(ProcessRecievedInstallationInfo);
            }
        }

        /// <summary>
        /// True while LoadStoredCredentials runs, so the credential changes it causes are not
        /// written back to the store.
        /// </summary>
        bool _initializing = false;

        private void CredentialManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Outside the load, each change first clears the stored entry and then saves the new
            // values only when persistence is on. A change to null, or any change with persistence
            // off, therefore just erases what was stored.
            if (e.PropertyName == "CloudUser" && !_initializing)
            {
                CredentialStore.ClearPersistancyCloudCredentials();

                if (CredentialManager.CloudUser != null && MakeCredentialsPresistant)
                    CredentialStore.SaveCloudUserCredentials(CredentialManager.CloudUserName, CredentialManager.CloudUserPassword);
            }

            if (e.PropertyName == "Device" && !_initializing)
            {
                CredentialStore.ClearPersistancyDeviceCredentials();

                if (CredentialManager.Device != null && MakeCredentialsPresistant)
                    CredentialStore.SaveDeviceCredentials(CredentialManager.Device.DeviceId, CredentialManager.CloudUserName, CredentialManager.DeviceUserName, CredentialManager.DevicePassword);
            }
        }

        private void DoipTableManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DoipTable")
            {
                // Hooks the new table's PropertyChanged; the old table was unhooked in the preview
                // handler. It then replays a CloudIdentifier change so the installation is
                // resolved for this table right away.
                if (DoipTableManager.DoipTable != null)
                {
                    DoipTableManager.DoipTable.PropertyChanged += DoipTable_PropertyChanged;

                    DoipTable_PropertyChanged(DoipTableManager.DoipTable, new PropertyChangedEventArgs("NbtMetaData.CloudIdentifier"));
                }
            }

            // Update centralunit dns
            if (e.PropertyName == "DoipTable" && DoipTableManager.DoipTable != null && ConnectionMode == ConnectionMode.Local && Installation != null)
            {
                // In local mode, copies the public IP and port from the installation's remote
                // centrals onto the table centrals with the matching IdInProsoft. Remote centrals
                // that are missing from the table are skipped.
                foreach (var centralUnit in Installation.CentralUnits.OfType<RemoteCentralUnitInfo>())
                {
                    if (!DoipTableManager.DoipTable.Centrales.ContainsKey(centralUnit.IdInProsoft))
                        continue;
                    var connectedProsoftCentralUnit = DoipTableManager.DoipTable.Centrales[centralUnit.IdInProsoft];

                    connectedProsoftCentralUnit.PublicIp = centralUnit.PublicIp;

                    connectedProsoftCentralUnit.PublicPort = centralUnit.PublicPort;
                }
            }
        }

        private void DoipTableManager_PreviewPropertyChanged(object sender, PreviewPropertyChangedEventArgs e)
        {
            if (e.PropertyName != "DoipTable")
                return;

            // Unhooks every handler from the outgoing table, its central list and each central, so
            // the old table no longer drives this context.
            if (e.OldValue != null)
            {
                DoipTable doipTable = e.OldValue as DoipTable;

                if (doipTable != null)
                {
                    doipTable.PropertyChanged -= DoipTable_PropertyChanged;
                    doipTable.PreviewPropertyChanged -= DoipTable_PreviewPropertyChanged;
                    doipTable.Centrales.CollectionChanged -= Centrals_CollectionChanged;

                    foreach (var centralUnit in doipTable.Centrales)
                    {
                        centralUnit.Value.PropertyChanged -= CentralUnit_PropertyChanged;

                        centralUnit.Value.PreviewPropertyChanged -= CentralUnit_PreviewPropertyChanged;
                    }
                }
            }

            // The incoming table's PropertyChanged is hooked later, in
            // DoipTableManager_PropertyChanged, after the manager has switched tables.
            if (e.NewValue != null)
            {
                var doipTable = e.NewValue as DoipTable;

                doipTable.PreviewPropertyChanged += DoipTable_PreviewPropertyChanged;

                doipTable.Centrales.CollectionChanged += Centrals_CollectionChanged;

                foreach (var centralUnit in doipTable.Centrales)
                {
                    centralUnit.Value.PropertyChanged += CentralUnit_PropertyChanged;

                    centralUnit.Value.PreviewPropertyChanged += CentralUnit_PreviewPropertyChanged;
                }
            }
        }

        private void DoipTable_PreviewPropertyChanged(object sender, PreviewPropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Centrales")
                return;

            // When the central list itself is replaced, the handlers move from the old list and
            // its units to the new list.
            if (e.OldValue != null)
            {
                var oldCentrals = ((TTSortedList<int, CentralUnit>)e.OldValue);

                foreach (var centralUnit in oldCentrals)
                {
                    centralUnit.Value.PropertyChanged -= CentralUnit_PropertyChanged;
                    centralUnit.Value.PreviewPropertyChanged -= CentralUnit_PreviewPropertyChanged;
                }

                oldCentrals.CollectionChanged -= Centrals_CollectionChanged;
            }

            if (e.NewValue != null)
            {
                ((TTSortedList<int, CentralUnit>)e.NewValue).CollectionChanged += Centrals_CollectionChanged;

                // A synthetic Reset makes Centrals_CollectionChanged subscribe every unit already
                // in the new list.
                Centrals_CollectionChanged(e.NewValue, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            }
        }

        private void DoipTable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Projects opened as templates never select or clear an installation from the table.
            if (OpeningProjectAsTemplate) return;

            DoipTable doipTable = sender as DoipTable;

            if (doipTable == null)
                return;

            if (e.PropertyName != "NbtMetaData.CloudIdentifier")
                return;

            // Example: with installation 42 selected, a table identifier of 42 changes nothing, 0
            // deselects it, and 57 fetches installation 57 if the credentials are valid.
            if (Installation != null && doipTable.NbtMetaData.CloudIdentifier == Installation.InstallationId)
                return;

            // Deselect cloudinstallation in the case the cloudidentifier is dropped.
            if (Installation != null && !(doipTable.NbtMetaData.CloudIdentifier > 0))
                Installation = null;
            else
            {
                if (!CloudService.IsCurrentCredentialsValid())
                    return;

                if (CloudService == null)
                    return;

                if (!(doipTable.NbtMetaData.CloudIdentifier > 0))
                    return;

                // The identifier is read from the manager's current table. The continuation sets
                // Installation to the result, or to null when the lookup faulted.
                CloudService.GetInstallationAsync(DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier).ContinueWith(x => Installation = x.Exception == null ? x.Result : null);
            }
        }

        private bool OnCentralConnectionClosedCondition(object sender, PropertyChangedEventArgs e)
        {
            // True only for a ConnectionStatus change that leaves the connection Closed.
            if (e.PropertyName != "ConnectionStatus")
                return false;

            ICentralConnectionService<ICentralConnectionInfo> centralUnitConnection = sender as ICentralConnectionService<ICentralConnectionInfo>;

            if (centralUnitConnection == null)
                return false;

            if (centralUnitConnection.ConnectionStatus != ConnectionStatus.Closed)
                return false;

            return true;
        }

        /// <summary>
        /// Acts only with an installation, a loaded table and a positive cloud identifier. An empty
        /// or different name in the table metadata is then replaced by the installation's name.
        /// </summary>
        private void OnInstallationChanged()
        {
            // Make sure the name of the installation is the one from the cloud.
            if (Installation != null && DoipTableManager.DoipTable != null && DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier > 0 && (string.IsNullOrEmpty(DoipTableManager.DoipTable.NbtMetaData.InstallationName) || DoipTableManager.DoipTable.NbtMetaData.InstallationName != Installation.Name))
                DoipTableManager.DoipTable.NbtMetaData.InstallationName = Installation.Name;
        }

        private void OnCentralConnectionClosed(object sender, PropertyChangedEventArgs e)
        {
            ICentralConnectionService<ICentralConnectionInfo> centralUnitConnection = sender as ICentralConnectionService<ICentralConnectionInfo>;

            // Disposal errors are ignored so the entry is still removed.
            if (centralUnitConnection != null && !centralUnitConnection.IsDisposed)
            {
                try
                {
                    centralUnitConnection.Dispose();
                }
                catch (Exception ex)
                { }
            }

            // FirstOrDefault yields a pair with a null Value when nothing matches, so the
            // comparison returns early for a connection that is no longer buffered.
            var pair = CentralUnitConnections.Where(x => x.Value == sender).FirstOrDefault();

            if (sender != pair.Value)
                return;

            CentralUnitConnections.Remove(pair);
        }

        private bool OnTdsConnectionClosedCondition(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "ConnectionStatus")
                return false;

            var tdsConnection = sender as ITdsConnectionService;

            if (tdsConnection == null)
                return false;

            if (tdsConnection.ConnectionStatus != ConnectionStatus.Closed)
                return false;

            return true;
        }

        private void OnTdsConnectionClosed(object sender, PropertyChangedEventArgs e)
        {
            ITdsConnectionService tdsConnection = sender as ITdsConnectionService;

            if (tdsConnection != null && !tdsConnection.IsDisposed)
            {
                try
                {
                    tdsConnection.Dispose();
                }
                catch (Exception ex)
                { }
            }

            // Same lookup-and-remove as for central connections.
            var pair = CentralUnitTdsConnections.Where(x => x.Value == sender).FirstOrDefault();

            if (sender != pair.Value)
                return;

            CentralUnitTdsConnections.Remove(pair);
        }

        private void OnConnectionModeChanged()
        {
            // Works on a snapshot because entries are removed inside the loop. Example: switching
            // to Local removes every connection whose supported mode differs, and disposes it
            // first only if it is still open and not disposed.
            foreach (var connection in CentralUnitConnections.ToList())
            {
                if (connection.Value.SupportedConnectionMode != ConnectionMode)
                {
                    if (connection.Value.ConnectionStatus != ConnectionStatus.Closed && !connection.Value.IsDisposed)
                    {
                        try
                        {
                            connection.Value.Dispose();
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    CentralUnitConnections.Remove(connection.Key);
                }
            }

            foreach (var tdsConnection in CentralUnitTdsConnections.ToList())
            {
                if (tdsConnection.Value.SupportedConnectionMode != ConnectionMode)
                {
                    if (tdsConnection.Value.ConnectionStatus != ConnectionStatus.Closed && !tdsConnection.Value.IsDisposed)
                    {
                        try
                        {
                            tdsConnection.Value.Dispose();
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    CentralUnitTdsConnections.Remove(tdsConnection.Key);
                }
            }
        }

        private void OnCredentialStoreChanged()
        {
            // On a first store in a process where no load has run, credentials load in the
            // background under the shared lock. Otherwise persistence is on only when both cloud
            // and device credentials are stored, and a null store turns it off.
            if (CredentialStore != null && !_hasStoredCredentialsBeenProcessed)
                Task.Factory.StartNew(() => { lock (_storedCredentialsLock) LoadStoredCredentials(); }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);

            else if (CredentialStore != null)
            {
                if (CredentialStore.HasCloudCredentialsStored() && CredentialStore.HasDeviceCredentialsStored())
                    MakeCredentialsPresistant = true;
                else
                    MakeCredentialsPresistant = false;
            }

            else
                MakeCredentialsPresistant = false;
        }

        public void OnPropertyChanged(string propertyName)
        {
            // Does nothing without subscribers; the context itself is the sender.
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion - Public members
    }
}
