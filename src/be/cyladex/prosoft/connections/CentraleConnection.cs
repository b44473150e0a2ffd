/*
 * Manages one live link from the tool to a central unit over SSH, with a separate TDS port object
 * for cloud status. A background thread started in the constructor connects and reads the unit's
 * identity, versions, SD card state, description and counter files into fields and downloaded
 * work-folder files. Status changes flow through property setters that raise PropertyChanged and
 * call back into the parent connector, and log entries go out through a replayed relay stream.
 * Password jobs are queued by storing an action code in mDownloadAct and interrupting the thread.
 * The thread then writes or removes root.ini over SSH and reports one of the numeric result codes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using be.cyladex.communication;
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.socket;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.MetaData;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.extensions;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Communication;
using be.cyladex.prosoft.forms;
using be.cyladex.resources.Resources;

using Renci.SshNet;

namespace be.cyladex.prosoft.connections
{
    public partial class CentraleConnection : INotifyPropertyChanged, IPassWordRequester, ILogProvider, IComparable, IDisposable
    {
        /// <summary>
        /// Result codes for SD card, receive and password jobs; the password jobs below return
        /// these values.
        /// </summary>
        public const Int32 PASSWORD_ACTION_OK = 0;
        public const Int32 PASSWORD_ACTION_FAILED = 1;
        public const Int32 SD_CHECK_OK = 2;
        public const Int32 SD_CHECK_FORMAT = 3;
        public const Int32 SD_CHECK_ERROR = 4;
        public const Int32 SD_CHECK_CORRUPTION = 99;
        public const Int32 SD_CHECK_STUCK = 98;
        public const Int32 SD_UNMOUNT_ERROR = 5;
        public const Int32 SD_MOUNT_ERROR = 6;
        public const Int32 SD_START_ERROR = 7;
        public const Int32 SD_FORMAT_FAILED = 8;
        public const Int32 SD_FORMAT_CP_ERROR = 9;
        public const Int32 SD_FORMAT_UNTAR_FAILED = 10;
        public const Int32 SD_FORMAT_OK = 11;
        public const Int32 SD_FORMAT_NOK = 12;
        public const Int32 SD_FORMAT_CON_ERROR = 13;
        public const Int32 SD_FORMAT_ERROR = 14;
        public const Int32 SD_FORMAT_PRODUCTION_FAILED = 15;

        public const Int32 REC_SUCCES = 17;
        public const Int32 REC_FAILED = 18;

        public const int SD_FORMAT_NOPARTITIONS = 20;
        public const int SD_FORMAT_NOT_NECESARRY = 21;
        public const int SD_CHECK_NOPARTITIONS = 22;
        public const int SD_CHECK_NOT_NECESARRY = 23;

        public const Int32 SET_PASSWORD_OK = 24;
        public const Int32 SET_PASSWORD_FAILED = 25;

        public const Int32 CLEAR_PASWORD_OK = 26;
        public const Int32 CLEAR_PASWORD_FAILED = 27;

        public const int ROOT_PASSWORD_OK = 28;
        public const int ROOT_PASSWORD_FAILED = 29;

        /// <summary>
        /// True when any of the four upgrade flags for prosoft, modules, system or http is set.
        /// </summary>
        public bool mUpgrade
        {
            get
            {
                return (mProsoft || mModules || mSystem || mHttp);
            }
        }

        public Int32 ConnectionCount
        {
            get { return _connectionCount; }

            set
            {
                // The equality check means repeated assignments of the same count raise no
                // PropertyChanged event.
                if (_connectionCount == value)
                {
                    return;
                }

                _connectionCount = value;
                FirePropertyChanged("ConnectionCount");
            }
        }

        public int TdsConnectionCount
        {
            get { return _tdsConnectionCount; }

            private set
            {
                // Raised whenever the TdsPort setter actually swaps the port, so listeners can
                // count port replacements.
                if (_tdsConnectionCount == value)
                    return;

                _tdsConnectionCount = value;
                FirePropertyChanged("TdsConnectionCount");
            }
        }

        /// <summary>
        /// Codes stored in mDownloadAct to tell the connection thread which job to run; DA_NONE
        /// means no job is pending.
        /// </summary>
        private const int DA_NONE = 0;
        private const int DA_TRANSMIT = 1;
        private const int DA_RECEIVE = 2;
        private const int DA_GETLOG = 3;
        internal const int DA_CHECKSD = 4;
        private const int DA_FORMATSD = 5;
        private const int DA_PRODUCTION_FORMAT = 6;
        private const int DA_PWD_CHANGE = 7;
        private const int DA_PWD_CLEAR = 8;
        private const int DA_PWD_ROOT = 9;

        public event PropertyChangedEventHandler PropertyChanged;

        internal event ReferencedCentraleActionDelegate PwdUpdateCompleteEvent;

        public bool FlagForRebootAfterTransmit { get; set; }

        /// <summary>
        /// Lock object for this connection only, unlike the static SyncRoot below.
        /// </summary>
        private object _syncLock = new Object();
        private readonly LinkFileResolver _linkFileResolver = new LinkFileResolver();
        private Int32 _connectionCount;

        private bool _isDipslayInUseForFlow;
        private CentralConnectionStatusInfo _tunnelStatusTracker;
        private CentralUnit _central;
        private ConnectionType _connectionType;
        private long mConnectingStartTimeStamp;
        private bool mWaitingForPassword;
        private VersionInfo _centralUnitVersionInfo;

        public ConnectionDisplay ConnectionDisplay
        {
            get { return _connectionDisplay; }
            set { _connectionDisplay = value; }
        }

        public CentralConnectionStatusInfo TunnelStatusTracker
        {
            get { return _tunnelStatusTracker; }

            set
            {
                if (_tunnelStatusTracker == value)
                    return;

                // Unsubscribe from the old tracker before replacing it, or its events would keep
                // reaching this connection.
                if (_tunnelStatusTracker != null)
                    _tunnelStatusTracker.PropertyChanged -= TunnelStatusTracker_PropertyChanged;

                _tunnelStatusTracker = value;

                // A null tracker is allowed and simply leaves nothing subscribed.
                if (_tunnelStatusTracker != null)
                    _tunnelStatusTracker.PropertyChanged += TunnelStatusTracker_PropertyChanged;

                FirePropertyChanged("TunnelStatusTracker");
            }
        }

        string _opusHomePath = "/data/log/prosoft/opus";
        string _voiceHomePath = "/data/log/prosoft/voice";

        public string mUSB_DHCP_ADR = "192.168.168.168";

        /// <summary>
        /// Both subjects replay entries from the last 30 seconds, so a subscriber that attaches
        /// shortly after an event still receives it.
        /// </summary>
        private ReplaySubject<IObservable<LogEntry>> _broadCastLogStream = new ReplaySubject<IObservable<LogEntry>>(new TimeSpan(0, 0, 30));
        private ReplaySubject<LogEntry> _relayLogStream = new ReplaySubject<LogEntry>(new TimeSpan(0, 0, 30));

        public TdsPortWrapper TdsPortWrapper = new TdsPortWrapper();

        public CentralUnit Central
        {
            get { return _central; }

            set
            {
                // Reassigning the same unit raises no Central change.
                if (_central == value)
                    return;

                _central = value;

                OnCentralChanged();
            }
        }

        public CloudConnectionStatus CloudConnectionStatus
        {
            get { return mCloudConnectionStatus; }

            private set
            {
                if (mCloudConnectionStatus == value)
                    return;

                mCloudConnectionStatus = value;
                FirePropertyChanged("CloudConnectionStatus");

                // The parent connector is told of every real cloud-status change so it can refresh
                // its view of this connection.
                if (Parent != null)
                {
                    Parent.Update(this);
                }
            }
        }

        public ConnectionStatus ConnectionStatus
        {
            get { return mConnectionStatus; }

            private set
            {
                // Resetting to NOT_CONNECTED happens before the equality check, so each such
                // assignment drops the tunnel tracker and bumps ConnectionCount even when the
                // status already was NOT_CONNECTED.
                if (value == ConnectionStatus.NOT_CONNECTED)
                {
                    TunnelStatusTracker = null;

                    ConnectionCount++;
                }

                if (mConnectionStatus == value)
                    return;

                mConnectionStatus = value;

                // While a stop is in progress the parent is not updated, but the property event
                // still fires.
                if (Parent != null && !mNeedToStop)
                {
                    Parent.Update(this);
                }

                // The status label is only rewritten when the display is shown and no flow is
                // currently using it.
                if (ConnectionDisplay != null && ConnectionDisplay.Visible && !_isDipslayInUseForFlow)
                {
                    ConnectionDisplay.SetlblStatusText(getStatusText());
                }

                FirePropertyChanged("ConnectionStatus");

                OnConnectionStatusChanged();
            }
        }

        public IObservable<LogEntry> LogStream { get; set; }

        internal Boolean Protected { get; private set; }
        public int SdCardPartitions { get; private set; }

        private ScpClient Scp { get; set; }

        private SshClient Ssh { get; set; }

        private SshTunnelInfo _sshTunnelInfo;

        private SshTunnelInfo SshTunnelInfo
        {
            get { return _sshTunnelInfo; }
            set
            {
                if (_sshTunnelInfo == value)
                    return;

                _sshTunnelInfo = value;

                OnSshTunnelInfoChanged();
            }
        }

        private ICentralConnectionService<ICentralConnectionInfo> _toAddConnection;
        private NetworkCredential _centralUnitCredentials;
        private SshLocalPortForwardingConnection _sshLocalPortForwardingConnection;

        public ITdsConnectionService TdsPort
        {
            get { return TdsPortWrapper.TdsPort; }

            private set
            {
                // Assigning the current port again is a no-op and does not bump
                // TdsConnectionCount.
                if (TdsPortWrapper.TdsPort == value)
                    return;

                // Every real swap, including setting null, counts as one more TDS connection
                // attempt.
                TdsConnectionCount++;

                // The old port is read once: its own thread may drop it (TdsPort = null) meanwhile.
                var oldPort = TdsPortWrapper.TdsPort;
                if (oldPort != null)
                {
                    oldPort.PropertyChanged -= TdsPort_PropertyChanged;
                    oldPort.CloudStatusReport -= TdsPort_CloudStatusReport;
                }

                TdsPortWrapper.TdsPort = value;

                if (TdsPortWrapper.TdsPort != null)
                {
                    // The new port is subscribed to as given: its first change (on its own thread) may already drop it again.
                    value.PropertyChanged += TdsPort_PropertyChanged;
                    value.CloudStatusReport += TdsPort_CloudStatusReport;

                    // The handler is called once with a ConnectionStatus change so the new port's
                    // current state is picked up without waiting for its first event.
                    TdsPort_PropertyChanged(this, new PropertyChangedEventArgs("ConnectionStatus"));
                }

                OnTdsPortChanged();
            }
        }

        /// <summary>
        /// Once the port is gone, the cloud status cannot be known and goes back to UNDIFINED.
        /// </summary>
        private void OnTdsPortChanged()
        {
            if (TdsPort == null)
                CloudConnectionStatus = CloudConnectionStatus.UNDIFINED;
        }

        internal bool Rooted { get; private set; }

        public CentraleConnector Parent { get; private set; }

        private ICentralConnectionService<ICentralConnectionInfo> _currentCentralUnitConnection;

        public ConnectionType ConnectionType
        {
            get { return _connectionType; }

            set
            {
                if (_connectionType == value)
                    return;

                _connectionType = value;

                FirePropertyChanged("ConnectionType");
            }
        }

        private float? _sdCardUsage;

        private IWorkFolderService WorkFolderService { get; set; }
        /// <summary>
        /// Defaults to 80 in the constructor.
        /// </summary>
        public float SdCardFreeSpaceThreshold { get; set; }
        private Thread mThread;
        /// <summary>
        /// Initialised with an empty delegate so the event can be raised without a null check.
        /// </summary>
        public event EventHandler<EventArgs> FreeSpaceLimitReached = delegate { };
        bool mNeedToUpdateVersion = false;
        private ConnectionDisplay _connectionDisplay;
        private int _tdsConnectionCount;
        private int mErrorCode = 0;
        bool mProsoft = false;
        bool mModules = false;
        bool mSystem = false;
        bool mHttp = false;
        System.Resources.ResourceManager SshRes;
        /// <summary>
        /// DIALOG_WAIT is set before a message box and polled by the connection thread until
        /// something outside this method clears it; DIALOG_YES carries the Yes/No answer.
        /// </summary>
        public bool DIALOG_WAIT = false;
        public bool DIALOG_YES = false;
        private bool useLocalhostAsBinding;

        /// <summary>
        /// Convenience overload that always starts the connection thread.
        /// </summary>
        public CentraleConnection(CentralUnit c, CentraleConnector parent, NetworkCredential centralUnitCredentials, IWorkFolderService worfolderService)
            : this(c, parent, centralUnitCredentials, worfolderService, true)
        {
        }

        public CentraleConnection(CentralUnit c, CentraleConnector parent, NetworkCredential centralUnitCredentials, IWorkFolderService worfolderService, bool autoStart)
        {
            // The merged LogStream flattens every inner stream pushed into the broadcast subject;
            // the relay stream is pushed as the first one.
            SdCardFreeSpaceThreshold = 80f;
            LogStream = Observable.Merge(_broadCastLogStream);
            _broadCastLogStream.OnNext(_relayLogStream);

            WorkFolderService = worfolderService;

            // The config setting overrides the built-in default and must parse as True or False,
            // or bool.Parse throws and construction fails.
            useLocalhostAsBinding = Constants.DefaultUseLocalhostForLocalPortForwardingBinding;
            var useLocalhostString = System.Configuration.ConfigurationManager.AppSettings["UseLocalhostForLocalPortForwardingBinding"];
            if (useLocalhostString != null)
                useLocalhostAsBinding = bool.Parse(useLocalhostString);

            _centralUnitCredentials = centralUnitCredentials;
            SshRes = new ResourceManager("be.cyladex.resources.Resources.SshComForm", typeof(ProsoftNames).Assembly);
            Central = c;
            Parent = parent;
            // A unit starts as a local connection, over USB or IP as the project sets it; the connector's
            // switches change it later. The status bar is built for this type.
            _connectionType = c.IsUSBCom ? ConnectionType.ListenToUsb : ConnectionType.ListenToIp;
            // mConnectionStatus already starts at NOT_CONNECTED, so this assignment only clears
            // the tracker and bumps ConnectionCount, which the next line resets to 0.
            ConnectionStatus = ConnectionStatus.NOT_CONNECTED;

            ConnectionCount = 0;

            // With autoStart false no thread is created, so QueuePasswordJob will refuse every job
            // for this connection.
            if (autoStart)
            {
                mThread = new Thread(Start);
                mThread.IsBackground = true;
                // The UI culture is copied so resource strings shown from the thread match the
                // caller's language.
                mThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                // A failure to set the thread name is ignored and the thread still starts.
                try
                {
                    mThread.Name = "Centrale Connection " + c.Name;
                }
                catch (Exception) { }
                mThread.Start();
            }
        }

        private void CreateRemoteDir(string dirName)
        {
            // Wraps the path in single quotes and turns each embedded quote into the
            // close-escape-reopen form; for example a'b becomes 'a'\''b'. A null name becomes an
            // empty string.
            Ssh.RunCommand("mkdir -p '" + (dirName ?? "").Replace("'", "'\\''") + "'");
        }

        /// <summary>
        /// The log streams are completed before stopping, so subscribers receive completion even
        /// though Stop may still log.
        /// </summary>
        public void Dispose()
        {
            _relayLogStream.OnCompleted();
            _broadCastLogStream.OnCompleted();

            Stop(true);
        }

        private void DownloadVersionFile(string remote, string local)
        {
            // Downloads over the SCP client; any transfer error propagates to the caller, which
            // logs it.
            this.Scp.Download(remote, new FileInfo(local));
        }

        public string mLogFile = null;
        private bool mDeleteLogs = false;
        private double mLogSize = 0;
        private bool mGettingLogs = false;
        private bool mFormattingSD = false;
        private int mCurrentMaand = 0;
        private int mTotalMaanden = 0;
        private int mDayCount = 0;
        private int mCurrentDay = 0;
        private double mProcent = 0;

        public Renci.SshNet.ConnectionInfo SshConnectionInfo { get; set; }

        /// <summary>
        /// Reuses the TDS service that the workspace already holds for this unit's serial number.
        /// It only creates and registers a new one when none exists or the held port is neither
        /// connected nor connecting.
        /// </summary>
        private void InitializeTdsConnection()
        {
            try
            {
                if (TdsPort == null)
                {
                    if (WorkspaceContext.Current.GetTdsCentralConnectionService(Central.GetSerialNumberAsInt()) != null)
                        TdsPort = WorkspaceContext.Current.GetTdsCentralConnectionService(Central.GetSerialNumberAsInt());
                    else
                    {
                        // In TCP mode the unit's stored IP is refreshed from the live connection
                        // first, so the new TDS connection targets the same address.
                        if (_currentCentralUnitConnection.ConnectionInfo.ConnectionMode == ConnectionMode.TCP)
                            this.Central.IpAdres = this._currentCentralUnitConnection.ConnectionInfo.ConnectionIp;

                        TdsPort = ConnectionFactory.GetTdsCentralConnection(WorkspaceContext.Current, WorkspaceContext.Current.ConnectionMode, this.Central, WorkspaceContext.Current.TdsNumber, this.Central.Nr);
                        WorkspaceContext.Current.AddTdsCentralUnitConnection(Central.GetSerialNumberAsInt(), TdsPort);
                    }
                }
                else if (TdsPort.ConnectionStatus != be.cyladex.communication.ConnectionStatus.CONNECTED && TdsPort.ConnectionStatus != be.cyladex.communication.ConnectionStatus.Connecting)
                {
                    if (_currentCentralUnitConnection.ConnectionInfo.ConnectionMode == ConnectionMode.TCP)
                        this.Central.IpAdres = this._currentCentralUnitConnection.ConnectionInfo.ConnectionIp;

                    TdsPort = ConnectionFactory.GetTdsCentralConnection(WorkspaceContext.Current,WorkspaceContext.Current.ConnectionMode, this.Central, WorkspaceContext.Current.TdsNumber, this.Central.Nr);
                    WorkspaceContext.Current.AddTdsCentralUnitConnection(Central.GetSerialNumberAsInt(), TdsPort);
                }
            }
            catch (Exception exception)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "create TDS connection", GetType().Name, string.Format("Error occured on constructing a TDS connection for central unit {0}. {1}", Central.Nr, exception.Message), EventLogEntryType.Error));

                // On failure the count is bumped here as well, because setting a port that is
                // already null would not bump it in the setter.
                TdsConnectionCount++;
                TdsPort = null;
            }
        }

        public bool IsConnectedOrRunning()
        {
            return (ConnectionStatus == ConnectionStatus.RUNNING || ConnectionStatus == ConnectionStatus.CONNECTED);
        }

        internal bool IsPaused()
        {
            return mPause;
        }
        public bool IsRecieving()
        {
            // mDownloadAct holds one of the DA_ codes.
            return mDownloadAct == DA_RECEIVE;
        }

        /// <summary>
        /// Integer division truncates, so for example a difference of 1300 since
        /// mConnectingStartTimeStamp gives 2.
        /// </summary>
        internal int GetConnectingStatus()
        {
            long unixTimeStamp = DateTimeHelper.GetUnixTimeStamp();
            var timeDif = unixTimeStamp - mConnectingStartTimeStamp;
            return (int)(timeDif / 600);
        }

        private string GetVersionFile(string remote, string local)
        {
            // "-" is the value returned when the file cannot be downloaded.
            string version = "-";

            try
            {
                DownloadVersionFile(remote, local);

                using (var reader = new StreamReader(local))
                {
                    // Lines are lowercased, so a line beginning "Version" matches; if none
                    // matches, the last line read is what gets split.
                    while ((version == null || !version.StartsWith("version")) && !reader.EndOfStream)
                        version = reader.ReadLine().ToLower();

                    // Keeps the text between the first and second colon, so "version:1.4.2" gives
                    // "1.4.2".
                    version = version.Split(':')[1];
                }

                // The local copy is deleted only when reading succeeded; on failure it may stay in
                // the work folder.
                File.Delete(local);
            }
            catch (Exception ex)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Connection", GetType().Name, string.Format("Failed to retrieve version file on central unit {0}. {1}",Central.Nr,ex.Message), ex.StackTrace, EventLogEntryType.Warning));
            }

            return version;
        }

        private void SetProjectsEnvironment()
        {
            try
            {
                // Line breaks are stripped before parsing so the paths string becomes one line for
                // ProjectsPathsStringToDictionary.
                var centralUnitEnvironments = _currentCentralUnitConnection.GetProjectPaths().Replace("\n", "");
                centralUnitEnvironments = Regex.Replace(centralUnitEnvironments, @"\r\n?|\n", "");
                var projectsPaths = centralUnitEnvironments.ProjectsPathsStringToDictionary();
                // Any failure here is swallowed and _opusHomePath keeps its previous value.
                _opusHomePath = GetOpusHomeVariable(projectsPaths);
            }
            catch (Exception ex)
            {
            }
        }

        private string GetOpusHomeVariable(IDictionary<string, string> centralUnitEnvironments)
        {
            // Falls back to the current _opusHomePath, which starts as the built-in default, and
            // logs a warning.
            if (centralUnitEnvironments.ContainsKey("OPUS_HOME"))
                return centralUnitEnvironments["OPUS_HOME"];

            _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Connection", GetType().Name, string.Format("Opus home path not present in projects paths for central unit {0}. The default opus home path will be used",Central.Nr), EventLogEntryType.Warning));

            return _opusHomePath;
        }

        bool hasMicData = false;
        bool hasRootChecked = false;
        private string mHash = "";
        public string JProsoft_ver = null;
        public string JProsoft_run = null;
        public string JModules_ver = null;
        public string JSystem_ver = null;
        public string JHttp_ver = null;
        internal string mLicDate = "01-09-2006";
        internal int mDoipOpen = 0;
        internal int mDaikin = 0;
        internal int mAudioIP = 0;
        internal int mAtmos = 0;
        private be.cyladex.prosoft.classes.ClsTable<byte> SERVUSTB = new be.cyladex.prosoft.classes.ClsTable<byte>();
        private bool USBconnection = false;
        private bool mNeedToStop = false;
        public bool mPause = false;
        public int mDownloadAct = 0;
        public int mLastDownloadAct = 0;
        public bool mDataChanged = false;
        public bool[] mUpdownGrade = new bool[2];
        private CloudConnectionStatus mCloudConnectionStatus = CloudConnectionStatus.UNDIFINED;
        private ConnectionStatus mConnectionStatus = ConnectionStatus.NOT_CONNECTED;
        private bool mCancelSecureLogin = false;

        /// <summary>
        /// Reads the unit's identity and state in a fixed order. A refused or failed identity check
        /// returns false at once, while each later step logs its own failure and is skipped, so
        /// partial data still returns true.
        /// </summary>
        private bool GetMicData(bool updateConnectionStatus = true)
        {
            // Callers that already manage the status can pass false to avoid the CONNECTING
            // change.
            if (updateConnectionStatus)
                ConnectionStatus = ConnectionStatus.CONNECTING;

            // Version fields are cleared first so stale values from an earlier connection never
            // survive a failed read.
            JProsoft_ver = null;
            JProsoft_run = null;
            JModules_ver = null;
            JSystem_ver = null;
            JHttp_ver = null;

            try
            {
                SetProjectsEnvironment();

                // The identity check comes before any file download, so a mismatching unit is
                // rejected before its files reach the work folder.
                if (!GetSerialNumberMacAndType())
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Connection", GetType().Name, string.Format("Failed to get mic data from central unit {0}", Central.Nr), EventLogEntryType.Error));
                    return false;
                }

                try
                {
                    // The network setup files are copied into the work folder per unit number; a
                    // failure to fetch them is ignored silently.
                    Scp.Download("/cyladex/system/ipsetup.cf", new FileInfo(WorkFolderService.WorkFolderPath + "\\ipsetup" + Central.Nr.ToString() + ".cf"));
                    Scp.Download("/cyladex/system/resolv.conf", new FileInfo(WorkFolderService.WorkFolderPath + "\\resolv" + Central.Nr.ToString() + ".conf"));
                }
                catch (Exception) { }

                ReadCyladexVersions();

                mNeedToUpdateVersion = false;

                try
                {
                    _centralUnitVersionInfo = _currentCentralUnitConnection.GetDoipVersionInfo();
                    // The update flag is set when the unit's DOIP version info differs from the
                    // table loaded in the workspace.
                    mNeedToUpdateVersion = !WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData.VersionInfo.Equals(_centralUnitVersionInfo);

                }
                catch (Exception exc)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Connection", GetType().Name, string.Format("Failed to retrieve DOIP version info on central unit {0}. {1}",Central.Nr,exc.Message), exc.StackTrace, EventLogEntryType.Warning));
                }

                try
                {
                    // Partitions are read before usage, because GetSdCardUsage picks its script by
                    // SdCardPartitions.
                    SdCardPartitions = GetPartitionsOnSD();
                }
                catch (Exception exc)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Connection", GetType().Name, string.Format("Failed to retrieve SD card partitions on central unit {0}. {1}", Central.Nr, exc.Message), exc.StackTrace, EventLogEntryType.Warning));
                }

                try
                {
                    _sdCardUsage = GetSdCardUsage();
                }
                catch (Exception exc)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Connection", GetType().Name, string.Format("Failed to retrieve SD card usage on central unit {0}. {1}", Central.Nr, exc.Message), exc.StackTrace, EventLogEntryType.Warning));
                }

                try
                {
                    // The description file is tried on the data partition first and then under
                    // jprosoft; only when both fail is a warning logged.
                    Scp.Download("/data/prosoft/description.ini", new FileInfo(WorkFolderService.WorkFolderPath + "\\description" + Central.Nr.ToString() + ".ini"));
                }
                catch (Exception exc)
                {
                    try
                    {
                        Scp.Download("/cyladex/jprosoft/description.ini", new FileInfo(WorkFolderService.WorkFolderPath + "\\description" + Central.Nr.ToString() + ".ini"));
                    }
                    catch (Exception exc2)
                    {
                        _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Connection", GetType().Name, string.Format("Failed to retrieve description file on central unit {0}. {1}", Central.Nr, exc.Message), exc2.StackTrace, EventLogEntryType.Warning));
                    }
                }

                try
                {
                    // The four counters are reset here and not read from the file; only mLicDate
                    // is taken from it.
                    mDaikin = 0;
                    mDoipOpen = 0;
                    mAudioIP = 0;
                    mAtmos = 0;
                    Scp.Download("/cyladex/counter.ini", new FileInfo(WorkFolderService.WorkFolderPath + "\\counter" + Central.Nr.ToString() + ".ini"));
                    using (StreamReader sr = new StreamReader(WorkFolderService.WorkFolderPath + "\\counter" + Central.Nr.ToString() + ".ini"))
                    {
                        string data = "";
                        while ((data = sr.ReadLine()) != null)
                        {
                            var splits = data.Split(';');
                            // Lines are semicolon separated; when no line starts with TDS15XXX,
                            // mLicDate keeps its previous value.
                            if (splits[0].Equals("TDS15XXX"))
                                mLicDate = splits[1];
                        }
                    }
                }
                catch (Exception ex)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Connection", GetType().Name, string.Format("Failed to retrieve or parse counter.ini on central unit {0}. {1}", Central.Nr, ex.Message), ex.StackTrace, EventLogEntryType.Warning));
                }
                finally
                {
                    try
                    {
                        // The local counter copy is always removed, and a failure to delete it is
                        // ignored.
                        File.Delete(WorkFolderService.WorkFolderPath + "\\counter" + Central.Nr.ToString() + ".ini");
                    }
                    catch (Exception) { }
                }

                return true;
            }
            catch (Exception exc)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Connection", GetType().Name, string.Format("Failed to get Mic data from central unit {0}. {1}", Central.Nr, exc.Message), EventLogEntryType.Error));
            }

            return false;
        }

        private float GetSdCardUsage()
        {
            string filename;
            // The script is chosen by partition count: exactly 2 uses sdCardUsage2.sh, any other
            // count uses sdCardUsage1.sh.
            if (SdCardPartitions == 2)
                filename = System.Windows.Forms.Application.StartupPath + "\\Scripts\\sdCardUsage2.sh";
            else
                filename = System.Windows.Forms.Application.StartupPath + "\\Scripts\\sdCardUsage1.sh";
            // Carriage returns are stripped so the Windows-edited script runs in the unit's shell.
            var cmdCheckSD = Ssh.CreateCommand(File.ReadAllText(filename).Replace("\r", ""));
            cmdCheckSD.Execute();

            // The output is expected as a percentage; for example "42%\n" becomes 42.
            return float.Parse(cmdCheckSD.Result.Replace("\n", "").Replace("%", ""));
        }

        private void ReadCyladexVersions()
        {
            JProsoft_ver = GetVersionFile("/cyladex/jprosoft/jprosoft.ver", WorkFolderService.WorkFolderPath + "\\jprosoft" + Central.Nr.ToString() + ".ver");

            try
            {
                // The run file's first line is the running jprosoft version; failure to read it
                // sets "-".
                DownloadVersionFile("/cyladex/jprosoft/jprosoft.run", WorkFolderService.WorkFolderPath + "\\jprosoft" + Central.Nr.ToString() + ".run");

                using (StreamReader reader = new StreamReader(WorkFolderService.WorkFolderPath + "\\jprosoft" + Central.Nr.ToString() + ".run"))
                {
                    JProsoft_run = reader.ReadLine();
                }
            }
            catch (Exception exc)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Connection", GetType().Name, string.Format("Failed to retrieve or parse the running jprosoft version on central unit {0}. {1}",Central.Nr,exc.Message), exc.StackTrace, EventLogEntryType.Warning));
                JProsoft_run = "-";
            }

            JSystem_ver = GetVersionFile("/cyladex/system/system.ver", WorkFolderService.WorkFolderPath + "\\system" + Central.Nr.ToString() + ".ver");
            JModules_ver = GetVersionFile("/cyladex/modules/modules.ver", WorkFolderService.WorkFolderPath + "\\modules" + Central.Nr.ToString() + ".ver");
            JHttp_ver = GetVersionFile("/cyladex/httpdir/http.ver", WorkFolderService.WorkFolderPath + "\\http" + Central.Nr.ToString() + ".ver");
            // The up/downgrade flags are computed only after all four version strings are set.
            mUpdownGrade = CheckVersions();
        }

        /// <summary>
        /// Identifies the connected unit and checks it against the project's stored type, serial
        /// and MAC. It returns false when the user must be stopped or refuses; a read or parse
        /// error is logged and still returns true.
        /// </summary>
        private bool GetSerialNumberMacAndType()
        {
            try
            {
                SshCommand command = Ssh.RunCommand("/cyladex/system/get_sys_info.sh");
                // When the info script writes to stderr, the driver file is read instead; both
                // give lines like key, separator, value.
                if (!string.IsNullOrEmpty(command.Error))
                    command = Ssh.RunCommand("cat /proc/driver/iocmd");

                string mac = "";
                string serial = "";
                int type = 0;

                var splits = command.Result.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var split in splits)
                {
                    // The substring offsets skip the key and one separator character, such as "sn"
                    // plus one char at offset 3.
                    if (split.StartsWith("mac"))
                        mac = split.Substring(4);
                    else if (split.StartsWith("sn"))
                        serial = split.Substring(3);
                    else if (split.StartsWith("type"))
                        type = int.Parse(split.Substring(5));
                }

                // Raw types 10309 and 10300 also mark the unit as G2onG3, before the mapping below
                // replaces the value.
                if (type == 10309 || type == 10300)
                    Central.G2onG3 = true;

                // Maps raw hardware types to project types: 0 or 10012 to 3, 10009 or 10309 to 6,
                // 10200 or 10300 to 5; for example 10309 sets G2onG3 and becomes 6. Other values
                // pass through unchanged.
                if (type == 0 || type == 10012)
                    type = 3;
                else if (type == 10009 || type == 10309)
                    type = 6;
                else if (type == 10200 || type == 10300)
                    type = 5;

                // A type of -1 means the project has no type yet, so the detected one is adopted
                // and the check below passes.
                if (Central.Type == -1)
                    Central.Type = type;

                if (Central.Type != type)
                {
                    DIALOG_WAIT = true;
                    Parent.ShowMessageBox(this, String.Format(SshRes.GetString("DifferentType").Replace("\\n", "\n")) + " (" + Central.IpAdres + ":"+serial+")", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    try
                    {
                        // The connection thread blocks here, polling every 500 ms, until
                        // DIALOG_WAIT is cleared from outside.
                        while (DIALOG_WAIT)
                            Thread.Sleep(500);
                    }
                    catch (Exception) { }
                    return false;
                }

                // old serial number doesn't match with new serial number or previous old serial number is empty -> show dialog
                if (!(Central.SerialNumber.Equals(serial) && !Central.SerialNumber.Equals("")) || Central.MacAdres.Equals(""))
                {
                    // An empty stored MAC is filled in without asking.
                    if (Central.MacAdres.Equals(""))
                        Central.MacAdres = mac;

                    // A project unit with no stored serial takes the reported serial and MAC
                    // without asking.
                    if (Central.SerialNumber.Equals(""))
                    {
                        Central.SerialNumber = serial;
                        Central.MacAdres = mac;
                    }
                    else
                    {
                        // Before asking to replace a serial, all connections of the parent are
                        // scanned, and any whose unit already has the reported serial stops this
                        // connection.
                        foreach (var cc in Parent.GetConnections())
                        {
                            if (cc.Central.SerialNumber.Equals(serial))
                            {
                                DIALOG_WAIT = true;
                                DIALOG_YES = false;
                                Parent.ShowMessageBox(this, "Central unit with serial number already exist in the list (" + Central.IpAdres + ":" + serial + ")", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                try
                                {
                                    while (DIALOG_WAIT)
                                        Thread.Sleep(500);
                                }
                                catch (Exception) { }
                                return false;
                            }
                        }

                        DIALOG_WAIT = true;
                        DIALOG_YES = false;
                        // Inside AT_CYLADEX without a debugger, the reported serial is accepted
                        // without asking the user. Otherwise the Yes/No answer arrives through
                        // DIALOG_YES.
                        if (!ClsGlb.AT_CYLADEX || Debugger.IsAttached)
                        {
                            Parent.ShowMessageBox(this, String.Format(SshRes.GetString("DifferentSerialNumber").Replace("\\n", "\n"), serial), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                            try
                            {
                                while (DIALOG_WAIT)
                                    Thread.Sleep(500);
                            }
                            catch (Exception) { }
                        }
                        else
                        {
                            DIALOG_WAIT = false;
                            DIALOG_YES = true;
                        }
                        // Only a Yes answer overwrites serial and MAC and marks the project
                        // unsaved; No ends the connection.
                        if (DIALOG_YES)
                        {
                            Central.SerialNumber = serial;
                            Central.MacAdres = mac;

                            Parent.FrmMain.SetSaved(false);
                        }
                        else
                        {
                            _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Connection", GetType().Name, string.Format("User has cancelled the connection to the central unit {0} that has a different serial number from what was stored in the project", Central.Nr), EventLogEntryType.Information));

                            return false;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Connection", GetType().Name, string.Format("Failed to retrieve or parse the IP,MAC and type data from central unit {0}. {1}", Central.Nr, exc.Message), exc.StackTrace, EventLogEntryType.Error));
            }

            return true;
        }
    
        #region Password

        // Where the unit keeps its password file, and the copy on the data partition that a reset
        // to factory settings leaves in place: while that copy exists the unit is rooted.
        private const string RootIniPath = "/cyladex/jprosoft/root.ini";
        private const string RootIniKeptPath = "/data/prosoft/root.ini";

        private string mNewHash = "";
        private bool mRootRequest;

        /// <summary>
        /// Shared by all connections: in cloud mode only one connection at a time reads its unit's
        /// data over the relay.
        /// </summary>
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Reads the unit's password state. A unit without root.ini is not protected. A protected
        /// unit asks the user for the password through the main form, once per connection; the
        /// connection thread waits until Resume wakes it. False when the user cancels or the
        /// connection is stopped meanwhile.
        /// </summary>
        private bool CheckRoot()
        {
            // The checks run in order: Rooted can only be true when root.ini itself exists.
            Protected = RemoteFileExists(RootIniPath);
            Rooted = Protected && RemoteFileExists(RootIniKeptPath);
            // A hash already entered on this connection skips the prompt, so the user is asked at
            // most once while mHash stays set.
            if (!Protected || mHash != "")
                return true;

            mCancelSecureLogin = false;
            mWaitingForPassword = true;
            // The request passes this connection to the main form, which later supplies the hash
            // through SetPwd and ends the wait.
            Parent.FrmMain.GetRoot(this, 0);
            try
            {
                // An Interrupt from QueuePasswordJob ends a Sleep early through the catch below;
                // the loop then stops only if the flag was cleared or a stop is pending.
                while (mWaitingForPassword && !mNeedToStop)
                    Thread.Sleep(500);
            }
            catch (ThreadInterruptedException)
            {
            }
            mWaitingForPassword = false;

            // CancelProtectedAction only sets a flag, so a cancel takes effect once the wait has
            // ended.
            if (mNeedToStop || mCancelSecureLogin)
            {
                mCancelSecureLogin = false;
                return false;
            }
            // Without a cancel, success depends on a non-empty hash having been supplied.
            return mHash != "";
        }

        private bool RemoteFileExists(string path)
        {
            // test -f exits with 0 only for an existing regular file, so any other exit status
            // counts as absent.
            var cmd = Ssh.RunCommand("test -f " + ShellQuote(path));
            return cmd.ExitStatus == 0;
        }

        public void SetPwd(string pwd)
        {
            // Null is stored as empty, which CheckRoot treats as no password entered.
            mHash = pwd ?? "";
        }

        public void CancelProtectedAction()
        {
            mCancelSecureLogin = true;
        }

        /// <summary>
        /// Queues writing a new password hash on the unit; true when the connection thread took
        /// the job, so a result will follow through PwdUpdateCompleteEvent.
        /// </summary>
        internal bool SetPwd(string pwd, bool change)
        {
            // The new hash is stored before the action code is set, so the woken thread always
            // reads the hash it was meant to write.
            return QueuePasswordJob(DA_PWD_CHANGE, () => mNewHash = pwd);
        }

        internal bool ClearPwd()
        {
            return QueuePasswordJob(DA_PWD_CLEAR, null);
        }

        internal bool RootPwd(bool root)
        {
            return QueuePasswordJob(DA_PWD_ROOT, () => mRootRequest = root);
        }

        /// <summary>
        /// Refuses when there is no live thread or the unit is neither connected nor running.
        /// Otherwise it runs prepare, stores the job code, then interrupts the thread's sleep so
        /// the job starts promptly.
        /// </summary>
        private bool QueuePasswordJob(int action, Action prepare)
        {
            if (mThread == null || !mThread.IsAlive || !IsConnectedOrRunning())
                return false;
            if (prepare != null)
                prepare();
            mDownloadAct = action;
            mThread.Interrupt();
            return true;
        }

        /// <summary>
        /// Writes root.ini on the unit in the form the project writer uses for its own root.ini,
        /// and keeps the rooted copy in step.
        /// </summary>
        private int SetPwd()
        {
            try
            {
                // The file is built locally per unit number, uploaded, and then deleted.
                string local = WorkFolderService.WorkFolderPath + "\\root" + Central.Nr + ".ini";
                // The hash is stored encrypted through UserTable and written as ASCII with LF line
                // endings for the unit.
                File.WriteAllText(local, "TTHIF\n" + "u;root;" + be.cyladex.nbtfile.users.UserTable.GetEncrypted(mNewHash) + "\nTTHIF\n", System.Text.Encoding.ASCII);
                Ssh.RunCommand("sudo chmod -R 777 /cyladex/jprosoft/");
                PutFile(new FileInfo(local), RootIniPath);
                // A rooted unit's kept copy is overwritten too, or it would keep the old password
                // after a factory reset.
                if (Rooted)
                    Ssh.RunCommand("cp " + ShellQuote(RootIniPath) + " " + ShellQuote(RootIniKeptPath));
                File.Delete(local);
                // Success is judged by checking the remote file afterwards; only then are mHash
                // and Protected updated.
                if (!RemoteFileExists(RootIniPath))
                    return SET_PASSWORD_FAILED;
                mHash = mNewHash;
                Protected = true;
                return SET_PASSWORD_OK;
            }
            catch (Exception exc)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "ChangePassword", GetType().Name, string.Format("Failed to set the password on central unit {0}. {1}", Central.Nr, exc.Message), exc.StackTrace, EventLogEntryType.Error));
                return SET_PASSWORD_FAILED;
            }
        }

        /// <summary>
        /// Removes the password from the unit, the rooted copy included.
        /// </summary>
        private int ClearPwdThr()
        {
            try
            {
                Ssh.RunCommand("sudo chmod -R 777 /cyladex/jprosoft/");
                Ssh.RunCommand("rm -f " + ShellQuote(RootIniPath) + " " + ShellQuote(RootIniKeptPath));
                // The job fails if either file is still present after the rm, and the local state
                // then stays as it was.
                if (RemoteFileExists(RootIniPath) || RemoteFileExists(RootIniKeptPath))
                    return CLEAR_PASWORD_FAILED;
                mHash = "";
                Protected = false;
                Rooted = false;
                return CLEAR_PASWORD_OK;
            }
            catch (Exception exc)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "ClearPassword", GetType().Name, string.Format("Failed to clear the password on central unit {0}. {1}", Central.Nr, exc.Message), exc.StackTrace, EventLogEntryType.Error));
                return CLEAR_PASWORD_FAILED;
            }
        }

        /// <summary>
        /// Rooting keeps a copy of root.ini on the data partition, so a reset to factory settings
        /// no longer removes the password; unrooting removes that copy.
        /// </summary>
        private int RootPwd()
        {
            try
            {
                // Rooting needs an existing root.ini to copy, so an unprotected unit cannot be
                // rooted.
                if (mRootRequest)
                {
                    if (!RemoteFileExists(RootIniPath))
                        return ROOT_PASSWORD_FAILED;
                    Ssh.RunCommand("mkdir -p /data/prosoft");
                    Ssh.RunCommand("cp " + ShellQuote(RootIniPath) + " " + ShellQuote(RootIniKeptPath));
                }
                else
                    Ssh.RunCommand("rm -f " + ShellQuote(RootIniKeptPath));

                Rooted = RemoteFileExists(RootIniKeptPath);
                // The result compares the state read back with the request; for example a root
                // request whose copy exists gives ROOT_PASSWORD_OK, otherwise
                // ROOT_PASSWORD_FAILED.
                return Rooted == mRootRequest ? ROOT_PASSWORD_OK : ROOT_PASSWORD_FAILED;
            }
            catch (Exception exc)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "RootPassword", GetType().Name, string.Format("Failed to change the password reset setting on central unit {0}. {1}", Central.Nr, exc.Message), exc.StackTrace, EventLogEntryType.Error));
                return ROOT_PASSWORD_FAILED;
            }
        }
        #endregion

        /// <summary>
        /// Connections sort by their central unit's number.
        /// </summary>
        public int CompareTo(object obj)
        {
            var other = obj as CentraleConnection;
            // Null or a non-connection object compares as smaller, so connections sort after it.
            if (other == null)
                return 1;
            return Central.Nr.CompareTo(other.Central.Nr);
        }

        private void FirePropertyChanged(string propertyName)
        {
            // The handler is copied first so an unsubscribe on another thread between the check
            // and the call cannot leave a null delegate.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnCentralChanged()
        {
            FirePropertyChanged("Central");
        }

        /// <summary>
        /// Reaching the unit is logged; the searching and failing in between are logged where
        /// they happen.
        /// </summary>
        private void OnConnectionStatusChanged()
        {
            // A missing unit is logged as number 0 instead of throwing.
            if (IsConnectedOrRunning())
                _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Connection", GetType().Name, string.Format("Central unit {0} is {1}", Central == null ? 0 : Central.Nr, ConnectionStatus), EventLogEntryType.Information));
        }

        private void OnSshTunnelInfoChanged()
        {
            FirePropertyChanged("SshTunnelInfo");
        }

        /// <summary>
        /// A change of the tunnel's state shows as a change of the tracker, which the connector
        /// follows to refresh the toolbar.
        /// </summary>
        private void TunnelStatusTracker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raising the event under the tracker's own name lets listeners of this connection see
            // nested tracker changes without subscribing to the tracker itself.
            FirePropertyChanged("TunnelStatusTracker");
        }
    }
}
