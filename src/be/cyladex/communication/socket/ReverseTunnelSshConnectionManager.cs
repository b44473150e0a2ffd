/*
 * Keeps an SSH session open to one central unit that is reached through a reverse tunnel on a
 * relay server, and sends device queries over that session. Tunnel details come from
 * ISshTunnelService; when none are held, a request goes out over AMQP and the details are then
 * polled until they validate. Setting SshTunnelInfo rebuilds the local port forward to the relay,
 * and replacing the forward disposes the central connection. That connection is then rebuilt on
 * the new forward and kept only if the unit reports the expected serial number. All log entries
 * merge into LogStream, and a background task echoes over the session every ten seconds.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using be.cyladex.communication.Exceptions;
using be.cyladex.communication.Extensions;
using be.cyladex.communication.Interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.MetaData;
using Renci.SshNet;

namespace be.cyladex.communication.socket
{
    /// <summary>
    /// Public queries use the existing connection when it is usable and otherwise set it up through
    /// GetValidReverseTunnelConnectionAsync before delegating. The keep-alive loop starts in the
    /// constructor and runs until Dispose cancels _tokenSource.
    /// </summary>
    public sealed class ReverseTunnelSshConnectionManager : ICentralConnectionService<ReverseTunnelConnectionInfo>, INotifyPropertyChanged, ILogProvider
    {
        #region fields

        /// <summary>
        /// Cancelled by Dispose. This stops the keep-alive loop and interrupts the retry delays in
        /// GetValidTunnelInformationAsync and GetValidReverseTunnelConnectionAsync, which then end
        /// with TaskCanceledException.
        /// </summary>
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();

        /// <summary>
        /// Stream of log streams: each child connection's LogStream is pushed here and LogStream
        /// merges them. As a ReplaySubject with a 30-second window, it replays to a new subscriber
        /// the streams pushed during the last 30 seconds.
        /// </summary>
        private readonly ReplaySubject<IObservable<LogEntry>> _broadCastLogStream = new ReplaySubject<IObservable<LogEntry>>(TimeSpan.FromSeconds(30));
        /// <summary>
        /// This class's own log entries. The constructor pushes this stream into
        /// _broadCastLogStream first, and it replays entries from the last 30 seconds to new
        /// subscribers.
        /// </summary>
        private readonly ReplaySubject<LogEntry> _relayLogStream = new ReplaySubject<LogEntry>(TimeSpan.FromSeconds(30));
        /// <summary>
        /// Backing field; assign it through CentralConnectionService so the PropertyChanged
        /// subscription moves with the value.
        /// </summary>
        private SshCentralConnection _centralConnectionService = null;

        /// <summary>
        /// Set from the start of SetValidTunnelInfo until the serial number is verified or the
        /// attempt gives up. ConnectionStatus reports Connecting while it is set and the layers
        /// report a status below Disconnected.
        /// </summary>
        private bool _isConnecting = false;
        private SshLocalPortForwardingConnection _localPortForwardingConnection;
        /// <summary>
        /// Tunnel info that led to a unit with the wrong serial number. It is handed to Validate
        /// along with freshly fetched info, and it is cleared at the start of each new connection
        /// build.
        /// </summary>
        private SshTunnelInfo _previousSshTunnelInfo = null;
        private SshTunnelInfo _sshTunnelInfo;

        /// <summary>
        /// Handle of the keep-alive loop; the loop ends when _tokenSource is cancelled.
        /// </summary>
        private Task _keepAliveTask;

        #endregion

        #region PublicProperties

        public ConnectionMode SupportedConnectionMode => ConnectionMode.Tunnel;
        public bool IsDisposed { get; private set; }

        #endregion

        #region privateProperties

        /// <summary>
        /// Seconds the AMQP request service waits for the tunnel;
        /// RequestAndReturnValidTunnelInfoAsync turns this into a TimeSpan.
        /// </summary>
        private int WaitingOnTunningTimeOut { get; set; }
        private int TdsNumber { get; set; }
        private long InstallationId { get; set; }
        private long CentralUnitId { get; set; }
        private string AmqpServer { get; set; }
        private int AmqpServerPort { get; set; }
        /// <summary>
        /// Written into every log entry's CentralUnitIdentifier and passed to each child
        /// connection. CentralUnitId, by contrast, is the key for the tunnel service calls.
        /// </summary>
        public int ProsoftCentralUnitId { get; private set; }
        private string VirutalHostName { get; set; }
        private NetworkCredential AmqpCredentials { get; set; }
        private long DeviceId { get; set; }
        private NetworkCredential CentralUnitCredentials { get; set; }
        private NetworkCredential SshRelayServerCredentials { get; set; }
        /// <summary>
        /// Replaced on each AMQP request, so Dispose can also dispose a request that is still in
        /// progress.
        /// </summary>
        private IRequestRemoteConnectionService RequestRemoteConnectionService { get; set; }

        /// <summary>
        /// Assigning a value that compares unequal under == runs OnSshTunnelInfoChanged, which
        /// tears down the old local port forward and builds a new one. Assigning the current value
        /// does nothing, so SetValidTunnelInfo can reassign the held info without a rebuild.
        /// </summary>
        private SshTunnelInfo SshTunnelInfo
        {
            get => _sshTunnelInfo;
            set
            {
                if (_sshTunnelInfo == value) return;
                _sshTunnelInfo = value;
                OnSshTunnelInfoChanged();
            }
        }

        private ISshTunnelService SshTunnelService { get; set; }
        private ISshFingerProvider SshFingerProvider { get; set; }
        private string ExpectedSerialNumber { get; set; }
        /// <summary>
        /// How many times a failed tunnel-info fetch is retried; filled from the
        /// restServerConnectionRetryCount argument.
        /// </summary>
        private int GetValidTunnelInfoRetryCount { get; set; }
        /// <summary>
        /// Upper limit for ReverseTunnelRetryCount in GetValidReverseTunnelConnectionAsync.
        /// </summary>
        private int OpenReverseTunnelRetryCount { get; set; }
        /// <summary>
        /// Retry counter of the running GetValidReverseTunnelConnectionAsync call. It is kept on
        /// the instance, so overlapping calls share it.
        /// </summary>
        private int ReverseTunnelRetryCount { get; set; }
        private bool IsSecurePort { get; set; }
        private IRegisterAmqpService RegisterToAmqpService { get; set; }
        /// <summary>
        /// Passed to each new SshLocalPortForwardingConnection.
        /// </summary>
        private bool UseLocalhostAsBinding { get; set; }

        /// <summary>
        /// Combines both layers. If either layer is missing, the result is NotConnected. If the
        /// forward is not Connected, its own status is reported; otherwise the central connection's
        /// status is used.
        /// </summary>
        public ConnectionStatus ConnectionStatus
        {
            get
            {
                var status = ConnectionStatus.NotConnected;
                if (LocalPortForwardingConnection == null ||
                    CentralConnectionService == null)
                    status = ConnectionStatus.NotConnected;
                else
                {
                    if (LocalPortForwardingConnection.ConnectionStatus != ConnectionStatus.Connected)
                        status = LocalPortForwardingConnection.ConnectionStatus;
                    else
                        status = CentralConnectionService.ConnectionStatus;
                }
                // Statuses at or above Disconnected in the enum order are returned as they are,
                // and lower ones turn into Connecting while _isConnecting is set. Example: forward
                // Connected, central status below Disconnected and a setup running gives
                // Connecting.
                if (status >= ConnectionStatus.Disconnected) return status;
                if (_isConnecting) return ConnectionStatus.Connecting;
                return status;
            }
        }

        /// <summary>
        /// The setter moves the PropertyChanged subscription from the old instance to the new one
        /// and raises ConnectionStatus. It does not dispose the old instance; that happens in
        /// OnLocalPortForwardingChanged or in the cleanup in CreateReverseTunnelConnection.
        /// </summary>
        private SshCentralConnection CentralConnectionService
        {
            get => _centralConnectionService;
            set
            {
                if (_centralConnectionService == value) return;
                if (_centralConnectionService != null)
                    _centralConnectionService.PropertyChanged -= CentralConnectionService_PropertyChanged;
                _centralConnectionService = value;
                if (_centralConnectionService != null)
                    _centralConnectionService.PropertyChanged += CentralConnectionService_PropertyChanged;

                FirePropertyChanged("ConnectionStatus");
            }
        }

        /// <summary>
        /// Unlike CentralConnectionService, this setter also disposes the old forward if it is not
        /// already disposed. Through OnLocalPortForwardingChanged it then disposes the central
        /// connection, which runs over the forward's bound address and port.
        /// </summary>
        private SshLocalPortForwardingConnection LocalPortForwardingConnection
        {
            get => _localPortForwardingConnection;
            set
            {
                if (_localPortForwardingConnection == value) return;
                if (_localPortForwardingConnection != null)
                    _localPortForwardingConnection.PropertyChanged -= LocalPortForwardingConnection_PropertyChanged;
                if (_localPortForwardingConnection != null && !_localPortForwardingConnection.IsDisposed)
                    _localPortForwardingConnection.Dispose();
                _localPortForwardingConnection = value;
                if (_localPortForwardingConnection != null)
                    _localPortForwardingConnection.PropertyChanged += LocalPortForwardingConnection_PropertyChanged;
                FirePropertyChanged("ConnectionStatus");
                OnLocalPortForwardingChanged();
            }
        }

        /// <summary>
        /// Merge of every log stream pushed into _broadCastLogStream.
        /// </summary>
        public IObservable<LogEntry> LogStream { get; private set; }
        /// <summary>
        /// Starts without a relay server name or port; OnSshTunnelInfoChanged replaces it once
        /// tunnel info names a relay server.
        /// </summary>
        public ReverseTunnelConnectionInfo ConnectionInfo { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region ctr/dtr

        /// <summary>
        /// Stores the settings, starts the keep-alive loop and then fetches tunnel info
        /// synchronously, so a local port forward may already exist when the constructor returns. A
        /// failed fetch, validation or forward build is logged instead of thrown and leaves
        /// SshTunnelInfo null, so the first query sends an AMQP request.
        /// </summary>
        public ReverseTunnelSshConnectionManager(IRegisterAmqpService registerToAmqpService, 
            ISshTunnelService sshTunnelService,
            ISshFingerProvider sshFingerProvider, 
            long installationId,
            long centralUnitId,
            int prosoftCentralUnitId,
            string amqpServer,
            int port,
            bool isSecurePort,
            string virutalHostName,
            NetworkCredential amqpCredentials,
            NetworkCredential centralUnitCredentials,
            NetworkCredential sshRelayServerCredentials,
            int tdsNumber,
            long deviceId,
            int waitingOnTunnelTimeOut,
            int restServerConnectionRetryCount,
            int openReverseTunnelRetryCount,
            string expectedSerialNumber,
            bool useLocalhostAsBinding)
        {
            // Merge subscribes to each inner stream as it arrives, so child log streams pushed
            // later still reach LogStream subscribers.
            LogStream = Observable.Merge(_broadCastLogStream);
            _broadCastLogStream.OnNext(_relayLogStream);
            DeviceId = deviceId;
            ProsoftCentralUnitId = prosoftCentralUnitId;
            UseLocalhostAsBinding = useLocalhostAsBinding;
            RegisterToAmqpService = registerToAmqpService;
            GetValidTunnelInfoRetryCount = restServerConnectionRetryCount;
            OpenReverseTunnelRetryCount = openReverseTunnelRetryCount;
            SshFingerProvider = sshFingerProvider;
            CentralUnitCredentials = centralUnitCredentials;
            SshRelayServerCredentials = sshRelayServerCredentials;
            WaitingOnTunningTimeOut = waitingOnTunnelTimeOut;
            TdsNumber = tdsNumber;
            CentralUnitId = centralUnitId;
            InstallationId = installationId;
            AmqpServer = amqpServer;
            AmqpServerPort = port;
            VirutalHostName = virutalHostName;
            SshTunnelService = sshTunnelService;
            AmqpCredentials = amqpCredentials;
            ExpectedSerialNumber = expectedSerialNumber;
            IsSecurePort = isSecurePort;
            ConnectionInfo = new ReverseTunnelConnectionInfo(ConnectionMode.Tunnel, null, null, prosoftCentralUnitId);
            // Started before the tunnel fetch below; until a forward and a connected SSH client
            // exist, each round only waits.
            _keepAliveTask = Task.Factory.StartNew(KeepConnectionAlive, _tokenSource.Token, TaskCreationOptions.None, TaskScheduler.Default);
            try
            {
                var tunnelinfo = sshTunnelService.GetSshTunnelInfo(CentralUnitId);
                // The setter builds the local port forward right away through
                // OnSshTunnelInfoChanged, and any exception it rethrows lands in the catch below.
                SshTunnelInfo = SshTunnelInfoEx.Validate(tunnelinfo, _previousSshTunnelInfo);
                _relayLogStream.OnNext(
                    new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Set current tunnel information during startup for central unit {0}", CentralUnitId), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
            }
            catch (Exception e)
            {
                _relayLogStream.OnNext(
                               new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Failed set tunnel information for central unit {0}.{1}", CentralUnitId, e.Message), e.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                // If the setter had stored the value before failing, this reset disposes any
                // forward built for it; if Validate threw, the value is already null and nothing
                // happens.
                SshTunnelInfo = null;
                _relayLogStream.OnNext(
                    new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Set tunnel information to null for central unit {0}", CentralUnitId), EventLogEntryType.Warning) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
            }
        }

        /// <summary>
        /// A second call throws ObjectDisposedException. If another thread holds the lock on this
        /// instance, the call returns at once without disposing anything. Errors from disposing the
        /// children are swallowed so the log subjects are still completed, and IsDisposed is set in
        /// finally.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
                throw new ObjectDisposedException(ToString());
            var gotLock = Monitor.TryEnter(this);
            if (!gotLock)
                return;
            try
            {
                try
                {
                    // Cancelling first stops the keep-alive loop before the connections it uses
                    // are disposed.
                    _tokenSource.Cancel();
                    if (CentralConnectionService != null && !CentralConnectionService.IsDisposed)
                        CentralConnectionService.Dispose();

                    if (LocalPortForwardingConnection != null && !LocalPortForwardingConnection.IsDisposed)
                        LocalPortForwardingConnection.Dispose();
                    if(RequestRemoteConnectionService != null && !RequestRemoteConnectionService.IsDisposed)
                        RequestRemoteConnectionService.Dispose();
                }
                catch (Exception)
                {
                }
                // Completing the subjects ends LogStream for its subscribers.
                _relayLogStream.OnCompleted();
                _broadCastLogStream.OnCompleted();
            }
            finally
            {
                IsDisposed = true;
                Monitor.Exit(this);
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Polls the tunnel service until it returns info that passes Validate against
        /// _previousSshTunnelInfo. A failed fetch or validation is retried after 10 seconds, and
        /// once failures exceed GetValidTunnelInfoRetryCount the last error is logged and rethrown.
        /// Example: with a count of 3, failures 1 to 3 each wait 10 s and the fourth throws, about
        /// 30 s after the first try.
        /// </summary>
        private async Task<SshTunnelInfo> GetValidTunnelInformationAsync(CentralConnectionStatusInfo statusInfo)
        {
            statusInfo.CurrentState = State.WaitingForValidTunnelInfo;
            int retryCount = 0;
            while (true)
            {
                // Checked before every try, so a cancelled instance stops polling even between
                // delays.
                _tokenSource.Token.ThrowIfCancellationRequested();
                try
                {
                    var tunnelInfo = await SshTunnelService.GetSshTunnelInfoAsync(CentralUnitId).ConfigureAwait(false);

                    return tunnelInfo.Validate(_previousSshTunnelInfo);
                }
                catch (Exception e)
                {
                    if (++retryCount > GetValidTunnelInfoRetryCount)
                    {
                        _relayLogStream.OnNext(new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Failed to get valid tunnel information from central unit {0}. Central unit was unable to post (in time) info back to the cloud.  {1}", ProsoftCentralUnitId, e.Message), e.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = "" + ProsoftCentralUnitId });
                        throw;
                    }
                }
                // Reached only after a failed attempt, because a successful one returns above; the
                // token ends the wait early on Dispose.
                await Task.Delay(10*1000, _tokenSource.Token).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns the existing connection when it is undisposed, its status is at or above
        /// Disconnected, its SSH client is connected and the forward is Connected. Otherwise it
        /// builds a new SshCentralConnection on the forward's bound address and port, so traffic
        /// goes through the relay to the unit. The new connection is kept only if the unit's serial
        /// number equals ExpectedSerialNumber.
        /// </summary>
        private SshCentralConnection CreateReverseTunnelConnection(CentralConnectionStatusInfo statusInfo)
        {
            try
            {
                if (CentralConnectionService != null && !CentralConnectionService.IsDisposed &&
                    CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                    CentralConnectionService.GetSshClient(statusInfo).IsConnected &&
                    LocalPortForwardingConnection.ConnectionStatus == ConnectionStatus.Connected)
                    return CentralConnectionService;
                // Cleared before each build, so only a serial mismatch in this attempt marks
                // tunnel info as bad.
                _previousSshTunnelInfo = null;
                CentralConnectionService = new SshCentralConnection(
                    LocalPortForwardingConnection.GetBoundAdress(),
                    LocalPortForwardingConnection.GetBoundPort(),
                    CentralUnitCredentials, false, SshFingerProvider, ProsoftCentralUnitId);
                // Adds the new connection's log stream to LogStream; every rebuild adds another
                // inner stream.
                _broadCastLogStream.OnNext(CentralConnectionService.LogStream);
                statusInfo.CurrentState = State.VerifyingCentralUnit;
                var serialNumber = CentralConnectionService.GetSerialNumber();
                if (serialNumber == ExpectedSerialNumber)
                {
                    // Clearing the flag here marks a verified connection; the reuse branch at the
                    // top leaves it as it is.
                    _isConnecting = false;
                    FirePropertyChanged("ConnectionStatus");
                    return CentralConnectionService;
                }

                // Order matters here. The info is saved as previous before SshTunnelInfo is
                // cleared, so the next fetch validates against it. Clearing also disposes the
                // forward through OnSshTunnelInfoChanged and makes the next attempt request a new
                // tunnel.
                _previousSshTunnelInfo = SshTunnelInfo;
                SshTunnelInfo = null;
                throw new InvalidReverseSshTunnelException(
                    "Serial number of central at the end of reverse tunnel does not match the expected serial number");
            }
            catch (ObjectDisposedException)
            {
                // Setting null disposes the forward if it is still undisposed and, through
                // OnLocalPortForwardingChanged, the central connection too.
                LocalPortForwardingConnection = null;
                throw;
            }
            catch (Exception e)
            {
                // With tunnel info still set, the failure is only logged and rethrown, and the
                // tunnel info is kept for the retry. The serial mismatch path clears the tunnel
                // info first, so it takes the cleanup below.
                if (SshTunnelInfo != null)
                {
                    _relayLogStream.OnNext(
                        new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Failed to get valid reverse tunnel connection for central unit {0} on forward port {1}. Broken ssh pipe between relay server and central unit. {2}", CentralUnitId,SshTunnelInfo.SshRelayServerPort, e.Message), e.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                    throw;
                }
                _relayLogStream.OnNext(
                    new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Failed to get valid reverse tunnel connection for central unit {0}. {1}", CentralUnitId,e.Message), e.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                try
                {
                    // Removes the tunnel record stored in the cloud for this unit; a failure here
                    // is only logged, so the original error is still rethrown.
                    SshTunnelService.DeleteSshTunnelInfo(CentralUnitId);
                    _relayLogStream.OnNext(
                        new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Deleted current tunnel information stored in the cloud for central unit {0}", CentralUnitId), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                }
                catch (Exception x)
                {
                    _relayLogStream.OnNext(
                        new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Failed to delete current tunnel information stored in the cloud for central unit {0}. {1}", CentralUnitId, x.Message), x.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                }

                try
                {
                    if (CentralConnectionService != null)
                    {
                        CentralConnectionService.Dispose();
                        // Setting null makes the next CreateReverseTunnelConnection build a fresh
                        // connection instead of testing the old one.
                        CentralConnectionService = null;
                    }
                }
                catch (Exception ex)
                {
                    _relayLogStream.OnNext(
                        new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Failed to dispose CentralConnectionService. {0}", ex.Message), ex.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                }
                // Already null after a serial mismatch; in that case the setter does nothing.
                SshTunnelInfo = null;
                _relayLogStream.OnNext(
                       new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Set tunnel information to null for central unit {0}", CentralUnitId), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });

               
                // GetValidReverseTunnelConnectionAsync decides whether another attempt follows.
                throw;
            }
        }

        /// <summary>
        /// Makes sure SshTunnelInfo holds usable info. Held info is reused through a completed
        /// task; otherwise a tunnel is requested over AMQP and the resulting info is awaited.
        /// Reassigning the same info leaves the existing forward in place, while new info builds a
        /// fresh one. On success _isConnecting stays set until the serial check; on failure it is
        /// cleared before the error is rethrown.
        /// </summary>
        private async Task SetValidTunnelInfo(CentralConnectionStatusInfo statusInfo)
        {
            _isConnecting = true;
            try
            {
                Task<SshTunnelInfo> tunnelInfoTask;
                if (SshTunnelInfo != null)
                {
                    tunnelInfoTask = Task.FromResult((SshTunnelInfo)SshTunnelInfo);
                }
                else
                {
                    tunnelInfoTask = RequestAndReturnValidTunnelInfoAsync(statusInfo);
                }

                SshTunnelInfo = await tunnelInfoTask.ConfigureAwait(false);

            }
            catch (Exception e)
            {
                _relayLogStream.OnNext(
                    new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Failed to get a valid reverse tunnel connection for central unit {0}. {1}", CentralUnitId,e.Message), e.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                _isConnecting = false;
                throw;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the existing connection when it and the forward both report a status at or above
        /// Disconnected. Otherwise it repeats SetValidTunnelInfo and CreateReverseTunnelConnection,
        /// waiting 6 s between attempts. Example: with OpenReverseTunnelRetryCount 2, attempts run
        /// with counter 0, 1 and 2, and the third failure is rethrown after two waits.
        /// </summary>
        public async Task<SshCentralConnection> GetValidReverseTunnelConnectionAsync(CentralConnectionStatusInfo statusInfo)
        {
            statusInfo.TotalRetryCounts = OpenReverseTunnelRetryCount;
            if (CentralConnectionService != null &&
                CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                return CentralConnectionService;
            // Reset on each call; because the counter lives on the instance, overlapping calls
            // reset each other.
            ReverseTunnelRetryCount = 0;
            while (true)
            {
                try
                {
                    statusInfo.CurrentState = State.Initializing;
                    await SetValidTunnelInfo(statusInfo).ConfigureAwait(false);
                    return CreateReverseTunnelConnection(statusInfo);
                }
                catch (Exception e)
                {
                    // Stored under the attempt index, so the caller can read the error of every
                    // attempt.
                    statusInfo.ExceptionDuringConnection[ReverseTunnelRetryCount] = e;
                    // A message containing this text ends the loop on the first occurrence,
                    // whatever retries are left.
                    if (e.Message.Contains("Permission denied"))
                    {
                        _isConnecting = false;
                        throw; // authenitcation error. Stop retry.
                    }
                    if(ReverseTunnelRetryCount >= OpenReverseTunnelRetryCount)
                    {
                        _isConnecting = false;
                        throw;
                    } 
                    // Published before the wait, so the caller sees which retry is pending.
                    statusInfo.RetryCount = ++ReverseTunnelRetryCount;
                    // Dispose cancels this wait, which ends the loop with TaskCanceledException.
                    await Task.Delay(6000, _tokenSource.Token).ConfigureAwait(false);// retry connection
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread for the life of the instance. Whenever a forward and a
        /// connected SSH client exist, it runs an echo command on the unit. WaitOne returns true as
        /// soon as _tokenSource is cancelled, so Dispose ends the 10-second pause early. Any
        /// exception that escapes the loop ends the task without a log entry.
        /// </summary>
        private void KeepConnectionAlive()
        {
            try
            {
                while (!_tokenSource.IsCancellationRequested)
                {
                    try
                    {
                        if (LocalPortForwardingConnection != null &&
                            !LocalPortForwardingConnection.IsDisposed &&
                            CentralConnectionService != null &&
                            CentralConnectionService.GetCurrentSshClientInstance() != null &&
                            CentralConnectionService.GetCurrentSshClientInstance().IsConnected)
                            CentralConnectionService.GetCurrentSshClientInstance().RunCommand("echo ack");
                    }
                    catch (Exception e)
                    {
                        _relayLogStream.OnNext(
                          new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Failed to send echo to central unit {0}. {1}", ProsoftCentralUnitId, e.Message), e.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                        // A disposed forward fails the check above, so no further echoes are sent
                        // over it.
                        if (!LocalPortForwardingConnection.IsDisposed)
                            LocalPortForwardingConnection.Dispose();
                    }
                    var cancelled = _tokenSource.Token.WaitHandle.WaitOne(10000);
                    if(cancelled)
                        break;
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Asks the unit over AMQP to open a reverse tunnel, then polls for the tunnel's info
        /// through GetValidTunnelInformationAsync. Each call builds a new request service that
        /// waits WaitingOnTunningTimeOut seconds. The service is stored so Dispose can reach it and
        /// is disposed in finally, whether the request or the polling fails.
        /// </summary>
        private async Task<SshTunnelInfo> RequestAndReturnValidTunnelInfoAsync(CentralConnectionStatusInfo statusInfo)
        {
            statusInfo.CurrentState = State.SendingRequestOpenTunnel;
            RequestRemoteConnectionService = new AmqpRequestRemoteConnectionService(RegisterToAmqpService, AmqpServer, AmqpServerPort, IsSecurePort, VirutalHostName,
                AmqpCredentials, InstallationId, TdsNumber, ProsoftCentralUnitId, DeviceId, TimeSpan.FromSeconds(WaitingOnTunningTimeOut));
            try
            {
                // Merges the request service's log entries into LogStream before the request is
                // sent.
                _broadCastLogStream.OnNext(RequestRemoteConnectionService.LogStream);
                await RequestRemoteConnectionService.SendRequestForRemoteConnectionAsync(statusInfo).ConfigureAwait(false);
                return await GetValidTunnelInformationAsync(statusInfo).ConfigureAwait(false);
            }
            finally
            {
                // Disposed even on success; the property keeps the disposed instance until the
                // next request replaces it.
                RequestRemoteConnectionService.Dispose();
            }
        }

        /// <summary>
        /// With a usable connection, the call goes straight through. Otherwise the connection is
        /// set up first and the query runs in the continuation. Rethrowing the inner exception
        /// gives the caller the original error instead of an AggregateException, and Unwrap
        /// flattens the nested task so the caller gets the query's own result.
        /// </summary>
        public Task<Guid> GetDoipIdentifierAsync(CentralConnectionStatusInfo statusInfo)
        {
            if (CentralConnectionService != null &&
                CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                return CentralConnectionService.GetDoipIdentifierAsync(statusInfo);

            return GetValidReverseTunnelConnectionAsync(statusInfo).ContinueWith(x =>
            {
                if(x.Exception != null)
                    throw x.Exception.InnerException;
                return x.Result.GetDoipIdentifierAsync(statusInfo);
            }).Unwrap();
        }

        public Guid GetDoipIdentifier()
        {
            if (CentralConnectionService != null &&
                CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                return CentralConnectionService.GetDoipIdentifier();
            // Blocking variant that passes a fresh CentralConnectionStatusInfo, so setup progress
            // is not visible to the caller. Wait wraps a failure in AggregateException, and the
            // catch rethrows its inner exception instead.
            var task = GetValidReverseTunnelConnectionAsync(new CentralConnectionStatusInfo()).ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception.InnerException;
                return x.Result.GetDoipIdentifier();
            });

            try
            {
                task.Wait();
            }
            catch (Exception x)
            {
                throw x.InnerException;
            }

            if(task.Exception !=null)
                throw task.Exception.InnerException;

            return task.Result;
        }

        /// <summary>
        /// Same direct-or-setup pattern as GetDoipIdentifierAsync, returning the unit's version
        /// info.
        /// </summary>
        public Task<VersionInfo> GetDoipVersionInfoAsync(CentralConnectionStatusInfo statusInfo)
        {
            if (CentralConnectionService != null &&
                CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                return CentralConnectionService.GetDoipVersionInfoAsync(statusInfo);
#pragma warning disable 4014
            return GetValidReverseTunnelConnectionAsync(statusInfo).ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception.InnerException;
                return x.Result.GetDoipVersionInfoAsync(statusInfo);
            }).Unwrap();
#pragma warning restore 4014
        }

        /// <summary>
        /// Blocking counterpart of GetDoipVersionInfoAsync, built like GetDoipIdentifier.
        /// </summary>
        public VersionInfo GetDoipVersionInfo()
        {
            if (CentralConnectionService != null &&
                CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                return CentralConnectionService.GetDoipVersionInfo();
            var task = GetValidReverseTunnelConnectionAsync(new CentralConnectionStatusInfo()).ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception.InnerException;
                return x.Result.GetDoipVersionInfo();
            });
            
            try
            {
                task.Wait();
            }
            catch (Exception x)
            {
                throw x.InnerException;
            }

            if (task.Exception != null)
                throw task.Exception.InnerException;

            return task.Result;
        }

        /// <summary>
        /// Blocks the calling thread through the whole setup, including the retry waits, when no
        /// usable connection exists.
        /// </summary>
        public string GetProjectPaths()
        {
            if (CentralConnectionService != null &&
                CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                return CentralConnectionService.GetProjectPaths();
            var task = GetValidReverseTunnelConnectionAsync(new CentralConnectionStatusInfo()).ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception.InnerException;
                return x.Result.GetProjectPaths();
            });

            try
            {
                task.Wait();
            }
            catch (Exception x)
            {
                throw x.InnerException;
            }

            if (task.Exception != null)
                throw task.Exception.InnerException;

            return task.Result;
        }

        /// <summary>
        /// Same direct-or-setup pattern, passing the caller's statusInfo through setup and query.
        /// </summary>
        public Task<string> GetProjectPathsAsync(CentralConnectionStatusInfo statusInfo)
        {
            if (CentralConnectionService != null &&
                CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                return CentralConnectionService.GetProjectPathsAsync(statusInfo);

            return GetValidReverseTunnelConnectionAsync(statusInfo).ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception.InnerException;
                return x.Result.GetProjectPathsAsync(statusInfo);
            }).Unwrap();
        }

        /// <summary>
        /// The condition is the negation of the usual fast-path check, so setup runs only when no
        /// usable connection exists. The download then always goes through
        /// CentralConnectionService, which a successful setup leaves set.
        /// </summary>
        public async Task GetNbtFileFromCentralAsync(string localDir, CentralConnectionStatusInfo statusInfo)
        {
            if (CentralConnectionService == null ||
                CentralConnectionService.ConnectionStatus < ConnectionStatus.Disconnected ||
                LocalPortForwardingConnection.ConnectionStatus < ConnectionStatus.Disconnected)
                await GetValidReverseTunnelConnectionAsync(statusInfo).ConfigureAwait(false);
            await CentralConnectionService.GetNbtFileFromCentralAsync(localDir, statusInfo).ConfigureAwait(false);
        }

        /// <summary>
        /// Unlike most blocking queries here, this one passes the caller's statusInfo through
        /// setup, so progress is visible.
        /// </summary>
        public void GetNbtFileFromCentral(string localDir, CentralConnectionStatusInfo statusInfo)
        {
            if (CentralConnectionService != null &&
                CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                CentralConnectionService.GetNbtFileFromCentral(localDir, statusInfo);
            else
            {
                var task = GetValidReverseTunnelConnectionAsync(statusInfo).ContinueWith(x =>
                {
                    if (x.Exception != null)
                        throw x.Exception.InnerException;
                    x.Result.GetNbtFileFromCentral(localDir, statusInfo);
                });
                try
                {
                    task.Wait();
                }
                catch (Exception x)
                {
                    throw x.InnerException;
                }

                if (task.Exception != null)
                    throw task.Exception.InnerException;
            }
        }

        /// <summary>
        /// Reads the serial from the current connection; a connection built in this call has
        /// already been checked against ExpectedSerialNumber.
        /// </summary>
        public string GetSerialNumber()
        {
            if (CentralConnectionService != null &&
                CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                return CentralConnectionService.GetSerialNumber();
            var task = GetValidReverseTunnelConnectionAsync(new CentralConnectionStatusInfo()).ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception.InnerException;
                return x.Result.GetSerialNumber();
            });

            try
            {
                task.Wait();
            }
            catch (Exception x)
            {
                throw x.InnerException;
            }

            if (task.Exception != null)
                throw task.Exception.InnerException;

            return task.Result;
        }

        public Task<string> GetSerialNumberAsync(CentralConnectionStatusInfo statusInfo)
        {
            if (CentralConnectionService != null &&
                CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                return CentralConnectionService.GetSerialNumberAsync(statusInfo);
            return GetValidReverseTunnelConnectionAsync(statusInfo).ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception.InnerException;
                return x.Result.GetSerialNumberAsync(statusInfo);
            }).Unwrap();
        }

        /// <summary>
        /// The continuation is an async lambda, so ContinueWith yields a task of a task. Unwrap
        /// lets the outer await finish only when the reset itself completes, and a setup failure
        /// surfaces as the original exception.
        /// </summary>
        public async Task StartFactoryReset(string ipAddress)
        {
            if (CentralConnectionService != null && CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected && LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                await CentralConnectionService.StartFactoryReset(ipAddress);
            else
                await GetValidReverseTunnelConnectionAsync(new CentralConnectionStatusInfo()).ContinueWith(async x =>
                {
                    if (x.Exception != null)
                        throw x.Exception.InnerException;
                    await x.Result.StartFactoryReset(ipAddress);
                }).Unwrap();
        }

        /// <summary>
        /// Passes a fresh CentralConnectionStatusInfo to setup; only progressReporter reaches the
        /// caller.
        /// </summary>
        public Task<int> GetConnectionCheckingResultAsync(IProgress<string> progressReporter)
        {
            if (CentralConnectionService != null && CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected && LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                return CentralConnectionService.GetConnectionCheckingResultAsync(progressReporter);
            return GetValidReverseTunnelConnectionAsync(new CentralConnectionStatusInfo()).ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception.InnerException;
                return x.Result.GetConnectionCheckingResultAsync(progressReporter);
            }).Unwrap();
        }

        /// <summary>
        /// Returns a task, but when setup is needed it blocks the calling thread on Wait until the
        /// connection exists. Only the date query itself runs asynchronously.
        /// </summary>
        public Task<DateTime> GetCentralUnitOsVersionDateAsync()
        {
            if (CentralConnectionService != null &&
                CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                return CentralConnectionService.GetCentralUnitOsVersionDateAsync();
            var task = GetValidReverseTunnelConnectionAsync(new CentralConnectionStatusInfo()).ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception.InnerException;
                return x.Result.GetCentralUnitOsVersionDateAsync();
            });

            try
            {
                task.Wait();
            }
            catch (Exception x)
            {
                throw x.InnerException;
            }

            if (task.Exception != null)
                throw task.Exception.InnerException;

            return task.Result;
        }

        /// <summary>
        /// Uses the same blocking setup as GetCentralUnitOsVersionDateAsync before handing back the
        /// query's task.
        /// </summary>
        public Task<bool> IsG3Central()
        {
            if (CentralConnectionService != null &&
                CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                return CentralConnectionService.IsG3Central();
            var task = GetValidReverseTunnelConnectionAsync(new CentralConnectionStatusInfo()).ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception.InnerException;
                return x.Result.IsG3Central();
            });

            try
            {
                task.Wait();
            }
            catch (Exception x)
            {
                throw x.InnerException;
            }

            if (task.Exception != null)
                throw task.Exception.InnerException;

            return task.Result;
        }

        /// <summary>
        /// Same direct-or-setup pattern, with the caller's statusInfo used for both setup and
        /// query.
        /// </summary>
        public Task<CentralUnitOSVersion> GetCentralUnitOSVersionAsync(CentralConnectionStatusInfo statusInfo)
        {
            if (CentralConnectionService != null &&
                CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                return CentralConnectionService.GetCentralUnitOSVersionAsync(statusInfo);

            return GetValidReverseTunnelConnectionAsync(statusInfo).ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception.InnerException;
                return x.Result.GetCentralUnitOSVersionAsync(statusInfo);
            }).Unwrap();
        }

        /// <summary>
        /// Blocking counterpart of GetCentralUnitOSVersionAsync, using a fresh status object for
        /// setup.
        /// </summary>
        public CentralUnitOSVersion GetCentralUnitOSVersion()
        {
            if (CentralConnectionService != null &&
                CentralConnectionService.ConnectionStatus >= ConnectionStatus.Disconnected &&
                LocalPortForwardingConnection.ConnectionStatus >= ConnectionStatus.Disconnected)
                return CentralConnectionService.GetCentralUnitOSVersion();
            var task = GetValidReverseTunnelConnectionAsync(new CentralConnectionStatusInfo()).ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception.InnerException;
                return x.Result.GetCentralUnitOSVersion();
            });

            try
            {
                task.Wait();
            }
            catch (Exception x)
            {
                throw x.InnerException;
            }

            if (task.Exception != null)
                throw task.Exception.InnerException;

            return task.Result;
        }

        /// <summary>
        /// Always runs GetValidReverseTunnelConnectionAsync, which returns at once when a usable
        /// connection exists, and blocks until it finishes. Wait's AggregateException is unwrapped
        /// to its inner exception.
        /// </summary>
        public ScpClient GetScpClient(CentralConnectionStatusInfo statusInfo)
        {
            try
            {
                GetValidReverseTunnelConnectionAsync(statusInfo).Wait();
            }
            catch (Exception e)
            {
                throw e.InnerException;
            }
            
            return CentralConnectionService.GetScpClient(statusInfo);
        }

        /// <summary>
        /// Same blocking setup as GetScpClient, returning the SSH client of the current connection.
        /// </summary>
        public SshClient GetSshClient(CentralConnectionStatusInfo statusInfo)
        {
            try
            {
                GetValidReverseTunnelConnectionAsync(statusInfo).Wait();
            }
            catch (Exception e)
            {
                throw e.InnerException;
            }
            
            return CentralConnectionService.GetSshClient(statusInfo);
        }

        #endregion

        /// <summary>
        /// Called by the LocalPortForwardingConnection setter, because the central connection talks
        /// to the old forward's address and port. The field keeps the disposed instance until
        /// CreateReverseTunnelConnection replaces it.
        /// </summary>
        private void OnLocalPortForwardingChanged()
        {
            if (CentralConnectionService != null && !CentralConnectionService.IsDisposed)
                CentralConnectionService.Dispose();
        }

        /// <summary>
        /// Runs on each change of SshTunnelInfo. The old forward is disposed directly, not through
        /// the setter, so with null info the central connection is left as it is. Null info or an
        /// empty relay server name stops here. Otherwise ConnectionInfo is updated and a new
        /// forward is built, with its log stream merged. A failure deletes the cloud tunnel record
        /// and is rethrown to the code that set the property.
        /// </summary>
        private void OnSshTunnelInfoChanged()
        {
            try
            {
                if (LocalPortForwardingConnection != null && !LocalPortForwardingConnection.IsDisposed)
                {
                    _relayLogStream.OnNext(
                        new LogEntry(Origin.Communication, "Connection", GetType().Name, "Disposed local port forwarding socket because of tunnel information change", EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                    LocalPortForwardingConnection.Dispose();
                }
                if (SshTunnelInfo == null || string.IsNullOrEmpty(SshTunnelInfo.SshRelayServerName)) return;
                ConnectionInfo = new ReverseTunnelConnectionInfo(ConnectionMode.Tunnel, SshTunnelInfo.SshRelayServerName, SshTunnelInfo.SshRelayServerPort, ProsoftCentralUnitId);
                _relayLogStream.OnNext(
                    new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Set new SSH tunnel information.Server = {0} port = {1}", SshTunnelInfo.SshRelayServerName, SshTunnelInfo.SshRelayServerPort), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                LocalPortForwardingConnection = new SshLocalPortForwardingConnection(SshFingerProvider,
                                                                                     SshRelayServerCredentials,
                                                                                     SshTunnelInfo, UseLocalhostAsBinding, true,
                                                                                     ProsoftCentralUnitId);
                _broadCastLogStream.OnNext(LocalPortForwardingConnection.LogStream);
            }
            catch (Exception e)
            {
                _relayLogStream.OnNext(
                    new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Error processing the new tunnel information for central unit {0}. {1}", CentralUnitId,e.Message), e.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                try
                {
                    SshTunnelService.DeleteSshTunnelInfo(CentralUnitId);
                    _relayLogStream.OnNext(
                    new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Deleted current tunnel information stored in the cloud for central unit {0}", CentralUnitId), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                }
                catch (Exception x)
                {
                    _relayLogStream.OnNext(
                        new LogEntry(Origin.Communication, "Connection", GetType().Name, string.Format("Failed to delete current tunnel information stored in the cloud for central unit {0}. {1}", CentralUnitId,x.Message), x.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                }
                
                throw;
            }
        }

        #region event handlers

        /// <summary>
        /// Ignores events from an instance that is no longer current and forwards only
        /// ConnectionStatus, since the combined status is computed from it.
        /// </summary>
        private void CentralConnectionService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender != CentralConnectionService) return;
            if (e.PropertyName == "ConnectionStatus")
                FirePropertyChanged("ConnectionStatus");
        }

        private void LocalPortForwardingConnection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender != LocalPortForwardingConnection) return;
            if (e.PropertyName == "ConnectionStatus")
                FirePropertyChanged("ConnectionStatus");
        }

        /// <summary>
        /// Copies the delegate first, so a handler removed on another thread between the check and
        /// the call cannot cause a call on null.
        /// </summary>
        private void FirePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion


    }

}
