/*
 * Talks to a central unit over SSH and SCP with a single password credential: SSH runs shell
 * commands and scripts on the unit and reads their output, while SCP moves files to and from it.
 * GetSshClient and GetScpClient each open one client on demand, reuse it while it stays connected,
 * and together drive ConnectionStatus. Every public operation gets its client through one of these
 * two methods, so any call after Dispose throws ObjectDisposedException. Connection events,
 * failures and host-key checks are pushed as LogEntry values onto a replaying log stream. When
 * verification is on, host keys are compared with fingerprints supplied by the finger provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using be.cyladex.communication.Exceptions;
using be.cyladex.communication.Interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.Extensions;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.MetaData;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace be.cyladex.communication.socket
{
    #region #region

    /// <summary>
    /// Holds at most one SSH client and one SCP client at a time. Both use the same host, port and
    /// user but have separate connect timeouts.
    /// </summary>
    public sealed class SshCentralConnection : ICentralConnectionService<CentralConnectionInfo>, INotifyPropertyChanged, ILogProvider, IDisposable
    {
        public int ProsoftCentralUnitId { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public ConnectionMode SupportedConnectionMode => ConnectionMode.Local;

        /// <summary>
        /// Raises PropertyChanged only on an actual change, so setting Closed twice in a row
        /// notifies once.
        /// </summary>
        public ConnectionStatus ConnectionStatus
        {
            get => _connectionStatus;
            private set
            {
                if (_connectionStatus == value) return;
                _connectionStatus = value;
                FirePropertyChanged(nameof(ConnectionStatus));
            }
        }

        public bool IsDisposed { get; private set; }

        public CentralUnitOSVersion CentraleOSVersion
        {
            get => _centraleOSVersion;
            private set
            {
                _centraleOSVersion = value;
            }
        }

        /// <summary>
        /// Supplies the stored fingerprint for each host and key type; it is consulted only when
        /// fingerprint verification is on.
        /// </summary>
        private ISshFingerProvider SshFingerProvider { get; }

        private string ConnectionIp { get; }

        public IObservable<LogEntry> LogStream => _relayLogStream;

        public CentralConnectionInfo ConnectionInfo { get; private set; }

        /// <summary>
        /// A new subscriber is replayed only the entries pushed during the last 30 seconds; older
        /// entries are dropped, and Dispose completes the stream.
        /// </summary>
        private readonly ReplaySubject<LogEntry> _relayLogStream = new ReplaySubject<LogEntry>(TimeSpan.FromSeconds(30));

        private readonly ConnectionInfo _sshConnectionInfo;

        private readonly ConnectionInfo _scpConnectionInfo;

        private int _sshPortNumber;

        /// <summary>
        /// When true, each new client gets a HostKeyReceived handler that compares the server's
        /// fingerprint with the stored one; when false no handler is attached and the key is
        /// accepted without comparison.
        /// </summary>
        private bool _verifyFingerPrint;

        /// <summary>
        /// Remote paths on the unit. The description and backup files each have a first and a
        /// second location, which GetNbtFileFromCentral tries in that order.
        /// </summary>
        private const string remoteVersionInfoPath = "/cyladex/httpdir/version.txt";

        private const string remoteLocalIniPath = "/cyladex/jprosoft/local.ini";

        private const string remoteSensorPath = "/cyladex/jprosoft/sensors.ini";

        private const string remoteClocksPath = "/cyladex/jprosoft/clocks.ini";

        private const string remoteCardsPath = "/cyladex/jprosoft/cards.ini";

        private const string remotelicsPath = "/cyladex/jprosoft/lics.ini";

        private const string remoteUserPath = "/cyladex/jprosoft/users.ini";

        private const string remoteDiscriptionFirstPath = "/cyladex/jprosoft/description.ini";

        private const string remoteDiscriptionSecondPath = "/data/prosoft/description.ini";

        private const string remoteBackupNbtFirstPath = "/data/log/prosoft/backup.nbt";

        private const string remoteBackupNbtSecondPath = "/data/prosoft/backup.nbt";

        /// <summary>
        /// Local names begin with a backslash and are appended straight to the caller's directory,
        /// so that directory is expected without a trailing separator.
        /// </summary>
        private const string localLocalIniPath = @"\local.ini";

        private const string localSensorPath = @"\sensors.ini";

        private const string localClocksPath = @"\clocks.ini";

        private const string localCardsPath = @"\cards.ini";

        private const string locallicsPath = @"\lics.ini";

        private const string localUserPath = @"\users.ini";

        private const string localDiscriptionPath = @"\description.ini";

        private const string localBackUpPath = @"\backup.nbt";

        private SshClient _sshClient;

        private ScpClient _scpClient;

        private ConnectionStatus _connectionStatus;

        private CentralUnitOSVersion _centraleOSVersion;

        public SshCentralConnection(string connectionIp, int sshPortNumber, NetworkCredential networkCredential, bool verifyFingerPrint, ISshFingerProvider sshFingerProvider, int prosoftCentralUnitId)
        {
            ProsoftCentralUnitId = prosoftCentralUnitId;

            ConnectionIp = connectionIp;
            _sshPortNumber = sshPortNumber;
            _verifyFingerPrint = verifyFingerPrint;

            ConnectionInfo = new CentralConnectionInfo(ConnectionMode.Local, connectionIp, sshPortNumber, prosoftCentralUnitId);
            
            // One password method is shared by both connection infos, so SSH and SCP log in with
            // the same credential.
            var methods = new[] { new PasswordAuthenticationMethod(networkCredential.UserName, networkCredential.Password) };
            // SSH connects with a one-minute timeout and SCP, below, with a three-minute one.
            _sshConnectionInfo = new ConnectionInfo(ConnectionIp, sshPortNumber, networkCredential.UserName, methods)
            { Timeout = new TimeSpan(0, 1, 0) };
            _scpConnectionInfo = new ConnectionInfo(ConnectionIp, sshPortNumber, networkCredential.UserName, methods)
            { Timeout = new TimeSpan(0, 3, 0) };
            SshFingerProvider = sshFingerProvider;
        }

        /// <summary>
        /// Parses a colon-separated hex fingerprint into bytes; for example, "0a:ff:10" gives
        /// {0x0A, 0xFF, 0x10}. A piece that is not valid hex makes Convert.ToByte throw.
        /// </summary>
        private static byte[] ConvertFingerprintToByteArray(string fingerprint)
        {
            return (from character in fingerprint.Split(':') select Convert.ToByte(character, 16)).ToArray();
        }

        public void Dispose()
        {
            // A second call to Dispose throws instead of being ignored.
            if (IsDisposed) throw new ObjectDisposedException(ToString());

            // If another thread holds the lock on this instance, Dispose returns at once and
            // leaves the object undisposed.
            if (!Monitor.TryEnter(this)) return;

            try
            {
                try
                {
                    // Only clients that are still connected are disposed and cleared here.
                    if (_sshClient != null && _sshClient.IsConnected)
                    {
                        _sshClient.Dispose();
                        _sshClient = null;
                    }

                    if (_scpClient != null && _scpClient.IsConnected)
                    {
                        _scpClient.Dispose();
                        _scpClient = null;
                    }
                }
                catch (Exception)
                {
                }

                // Errors while disposing the clients are swallowed above, so the log stream is
                // still completed and subscribers learn that no more entries will come.
                _relayLogStream.OnCompleted();
            }
            finally
            {
                IsDisposed = true;
                Monitor.Exit(this);
                // The status is set after the lock is released, so PropertyChanged handlers run
                // outside it, and IsDisposed is already true when they run.
                ConnectionStatus = ConnectionStatus.Closed;
            }
        }


        /// <summary>
        /// Runs the identifier script on a pool thread. Any text on stderr fails the task, empty
        /// output yields Guid.Empty, and any other output must parse as a Guid or Guid.Parse
        /// throws.
        /// </summary>
        public Task<Guid> GetDoipIdentifierAsync(CentralConnectionStatusInfo statusInfo)
        {
            // TaskScheduler.Default keeps the blocking SSH work on the thread pool even when the
            // caller is on a UI thread, where StartNew would otherwise use the current scheduler.
            return Task.Factory.StartNew(() =>
            {
                var client = GetSshClient(statusInfo);
                var command = client.RunCommand("/cyladex/system/getdoipid.sh");

                if (!string.IsNullOrEmpty(command.Error)) throw new Exception(command.Error);
                if (command.Result == null || string.IsNullOrEmpty(command.Result)) return Guid.Empty;
                return Guid.Parse(command.Result);
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// Synchronous form of GetDoipIdentifierAsync with the same result rules; it blocks the
        /// caller through both the connect and the command.
        /// </summary>
        public Guid GetDoipIdentifier()
        {
            var client = GetSshClient(new CentralConnectionStatusInfo());
            var command = client.RunCommand("/cyladex/system/getdoipid.sh");

            if (!string.IsNullOrEmpty(command.Error)) throw new Exception(command.Error);
            if (command.Result == null || string.IsNullOrEmpty(command.Result)) return Guid.Empty;
            return Guid.Parse(command.Result);
        }

        /// <summary>
        /// Stages two text files in /tmp over SCP and then moves them into /boot with sudo over
        /// SSH. Both uploads finish before the first move, and each move is awaited before the next
        /// one starts.
        /// </summary>
        public async Task StartFactoryReset(string ipAddress)
        {
            var scpClient = GetScpClient(new CentralConnectionStatusInfo());
            var sshClient = GetSshClient(new CentralConnectionStatusInfo());

            // The first file holds the given address with port 6666 appended, in the form
            // address:6666.
            string networkConsoleTXTValue = ipAddress + ":" + 6666;
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(networkConsoleTXTValue)))
            {
                scpClient.Upload(stream, "/tmp/network_console.txt");
            }

            string factoryResetTXTValue = "images.cyladex.be:tt-image-g2.itb";
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(factoryResetTXTValue)))
            {
                scpClient.Upload(stream, "/tmp/factory_reset.txt");
            }

            string sudoMV1Command = "sudo mv /tmp/network_console.txt /boot";
            var command1 = sshClient.CreateCommand(sudoMV1Command);
            // FromAsync wraps the command's Begin/End pair so the move is awaited without blocking
            // a thread, and ConfigureAwait(false) lets the rest continue on any thread.
            await Task.Factory.FromAsync(command1.BeginExecute, command1.EndExecute, null).ConfigureAwait(false);

            string sudoMV2Command = "sudo mv /tmp/factory_reset.txt /boot";
            var command2 = sshClient.CreateCommand(sudoMV2Command);
            await Task.Factory.FromAsync(command2.BeginExecute, command2.EndExecute, null).ConfigureAwait(false);
        }

        /// <summary>
        /// Copies the tester jar from the ConnectionTester folder beside the application to /tmp,
        /// runs it with java, streams its output to the progress reporter and returns the process
        /// exit status.
        /// </summary>
        public async Task<int> GetConnectionCheckingResultAsync(IProgress<string> progressReporter)
        {
            var scpClient = GetScpClient(new CentralConnectionStatusInfo());
            var sshClient = GetSshClient(new CentralConnectionStatusInfo());

            scpClient.Upload(new FileInfo(Application.StartupPath + "\\ConnectionTester" + @"\TFTPConnectionTester.jar"), "/tmp/TFTPConnectionTester.jar");

            var command = sshClient.CreateCommand("java -jar /tmp/TFTPConnectionTester.jar");
            Encoding enc = Encoding.UTF8;
            IAsyncResult asyncResult = command.BeginExecute();
            var outputBuilder = new StringBuilder();
            return await Task.Run(async () =>
            {
                // leaveOpen is true so that disposing the reader does not close the command's
                // output stream before EndExecute runs.
                using (StreamReader cmdReader = new StreamReader(command.OutputStream, enc, true, 2048, true))
                {
                    // Reading continues until the command has finished and the stream is drained,
                    // so output written just before completion is still read.
                    while (!asyncResult.IsCompleted || !cmdReader.EndOfStream)
                    {
                        string line = await cmdReader.ReadToEndAsync();
                        outputBuilder.Append(line);
                        // Text is reported only when the accumulated chunk ends in a newline. For
                        // example, reads of "abc" and then "def\n" give one report of "abcdef\n",
                        // after which the buffer is cleared.
                        if (line.EndsWith("\n"))
                        {
                            progressReporter.Report(outputBuilder.ToString());
                            outputBuilder.Clear();
                        }
                    }
                }
                // EndExecute completes the command, so ExitStatus then holds the remote process's
                // exit code.
                command.EndExecute(asyncResult);
                return command.ExitStatus;
            });
        }

        /// <summary>
        /// Reads /etc/os-release over SSH and takes a build date from the VERSION_ID line,
        /// returning only its date part.
        /// </summary>
        public async Task<DateTime> GetCentralUnitOsVersionDateAsync()
        {
            DateTime versionDate = new DateTime(); ;
            var sshClient = GetSshClient(new CentralConnectionStatusInfo());
            var command = sshClient.CreateCommand("cat /etc/os-release");

            var output = await Task.Factory.FromAsync(command.BeginExecute, command.EndExecute, null).ConfigureAwait(false);

            string[] lines = command.Result.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                if (line.StartsWith("VERSION_ID="))
                {
                    // The line is split on '-' and its third piece is parsed as yyyyMMdd. A line
                    // with fewer than three pieces makes the index throw, and a piece that does
                    // not parse leaves versionDate at DateTime.MinValue.
                    DateTime.TryParseExact(line.Split(new char[] { '-' })[2], "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out versionDate);
                    return versionDate.Date;
                }
            }
            // With no VERSION_ID line, the date of a default DateTime is returned.
            return versionDate.Date;
        }

        /// <summary>
        /// Treats the unit as G3 when /sys/devices/soc0/serial_number exists on it. The shell test
        /// prints one of two fixed phrases, and only output that starts with "File exists" counts,
        /// so "File does not exist" yields false.
        /// </summary>
        public async Task<bool> IsG3Central()
        {
            var sshClient = GetSshClient(new CentralConnectionStatusInfo());
            SshCommand command = sshClient.RunCommand(@"[[ -f /sys/devices/soc0/serial_number ]] && echo ""File exists"" || echo ""File does not exist""");

            await Task.Factory.FromAsync(command.BeginExecute, command.EndExecute, null).ConfigureAwait(false);
            bool result;

            if (command.Result.StartsWith("File exists")) result = true;
            else result = false;

            return result;
        }

        /// <summary>
        /// Runs GetDoipVersionInfo on a pool thread, with the same scheduler choice as the other
        /// wrappers.
        /// </summary>
        public Task<VersionInfo> GetDoipVersionInfoAsync(CentralConnectionStatusInfo statusInfo)
        {
            return Task.Factory.StartNew(() => { return GetDoipVersionInfo(); }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// Downloads the version file into memory over SCP and builds the VersionInfo from that
        /// stream. Any ScpException, not only a missing file, becomes DoipVersionNotFoundExcpetion,
        /// while connect failures from GetScpClient propagate unchanged.
        /// </summary>
        public VersionInfo GetDoipVersionInfo()
        {
            var client = GetScpClient(new CentralConnectionStatusInfo());
            try
            {
                using (var file = new MemoryStream())
                {
                    client.Download(remoteVersionInfoPath, file);
                    return VersionInfo.CreateFromStream(file);
                }
            }
            catch (ScpException ex)
            {
                throw new DoipVersionNotFoundExcpetion("could find the doip version txt file", ex);
            }
        }

        /// <summary>
        /// Opens permissions under /data over SSH before the SCP download, then fetches the files
        /// and marks the status Disconnected. If any step throws, the task faults and statusInfo
        /// keeps the last state it was given.
        /// </summary>
        public Task GetNbtFileFromCentralAsync(string localDir, CentralConnectionStatusInfo statusInfo)
        {
            return Task.Factory.StartNew(() =>
            {
                statusInfo.CurrentState = State.Connecting;
                // The SSH connect gets its own status object, so it leaves the caller's statusInfo
                // unchanged.
                var client = GetSshClient(new CentralConnectionStatusInfo());
                client.RunCommand(@"sudo chmod -R 777 /data");
                GetNbtFileFromCentral(localDir, statusInfo);
                statusInfo.CurrentState = State.Disconnected;
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// Downloads the unit's configuration files into localDir in a fixed order. GetScpClient
        /// sets statusInfo to Connecting or Connected, and it becomes Recieving once local.ini has
        /// arrived.
        /// </summary>
        public void GetNbtFileFromCentral(string localDir, CentralConnectionStatusInfo statusInfo)
        {
            var client = GetScpClient(statusInfo);
            // local.ini is required: if it is missing, the method throws and nothing else is
            // fetched.
            GetFileFromCentral(remoteLocalIniPath, client, $@"{localDir}{localLocalIniPath}", true);
            statusInfo.CurrentState = State.Recieving;
            // These five files are optional. A missing one is skipped, and because the local file
            // is deleted before each download, any older local copy is gone as well.
            GetFileFromCentral(remoteSensorPath, client, $@"{localDir}{localSensorPath}", false);
            GetFileFromCentral(remoteClocksPath, client, $@"{localDir}{localClocksPath}", false);
            GetFileFromCentral(remoteCardsPath, client, $@"{localDir}{localCardsPath}", false);
            GetFileFromCentral(remotelicsPath, client, $@"{localDir}{locallicsPath}", false);
            GetFileFromCentral(remoteUserPath, client, $@"{localDir}{localUserPath}", false);
            try
            {
                // Any exception at the first location, not only a missing file, switches to the
                // second. The second call uses the default flag, so a file missing there too
                // throws.
                GetFileFromCentral(remoteDiscriptionFirstPath, client, $@"{localDir}{localDiscriptionPath}", true);
            }
            catch (Exception)
            {
                GetFileFromCentral(remoteDiscriptionSecondPath, client, $@"{localDir}{localDiscriptionPath}");
            }


            try
            {
                // A missing file at the first location falls through to the second, which tolerates
                // a missing file, so when neither exists the download ends without a backup.nbt and
                // without an error.
                GetFileFromCentral(remoteBackupNbtFirstPath, client, $@"{localDir}{localBackUpPath}", true);
            }
            catch (Exception)
            {
                GetFileFromCentral(remoteBackupNbtSecondPath, client, $@"{localDir}{localBackUpPath}", false);
            }
        }

        /// <summary>
        /// A missing remote file is recognised from the ScpException message text and is swallowed
        /// only when thowNoSuchFile is false. Every other ScpException is rethrown, and errors of
        /// other types, such as those from File.Delete, are not caught here.
        /// </summary>
        private void GetFileFromCentral(string fromLocation, ScpClient client, string toLocation, bool thowNoSuchFile = true)
        {
            try
            {
                // The download writes over a file already there without cutting it to the new length, so a longer one
                // left by an earlier download (one that ended part way) would keep its tail: it goes first.
                File.Delete(toLocation);
                client.Download(fromLocation, new FileInfo(toLocation));
            }
            catch (ScpException ex)
            {
                if (!ex.Message.Contains("No such file or directory")) throw;
                if (thowNoSuchFile) throw;
            }
        }

        /// <summary>
        /// Runs the project-path script and returns its output untrimmed and unparsed; any text on
        /// stderr throws.
        /// </summary>
        public string GetProjectPaths()
        {
            var client = GetSshClient(new CentralConnectionStatusInfo());
            var command = client.RunCommand(@"/cyladex/system/getprojectpaths.sh");

            if (!string.IsNullOrEmpty(command.Error)) throw new Exception(command.Error);

            return command.Result;
        }


        /// <summary>
        /// Pool-thread wrapper around GetProjectPaths, with the same scheduler choice as
        /// GetDoipIdentifierAsync.
        /// </summary>
        public Task<string> GetProjectPathsAsync(CentralConnectionStatusInfo statusInfo)
        {
            return Task.Factory.StartNew(() => { return GetProjectPaths(); }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        public Task<string> GetSerialNumberAsync(CentralConnectionStatusInfo statusInfo)
        {
            return Task.Factory.StartNew(() => { return GetSerialNumber(); }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        public Task<CentralUnitOSVersion> GetCentralUnitOSVersionAsync (CentralConnectionStatusInfo statusInfo)
        {
            return Task.Factory.StartNew(() => { return GetCentralUnitOSVersion(); }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// Classifies the unit as G3 when "G3" appears anywhere in /etc/os-release and as G2
        /// otherwise, and stores the result in CentraleOSVersion. The command runs on _sshClient,
        /// which the GetSshClient call just before it has connected.
        /// </summary>
        public CentralUnitOSVersion GetCentralUnitOSVersion()
        {
            var client = GetSshClient(new CentralConnectionStatusInfo());
            var command = _sshClient.RunCommand(@"cat /etc/os-release");

            if (command.Result.Contains("G3"))
            {
                CentraleOSVersion = CentralUnitOSVersion.G3;
            }
            else
            {
                CentraleOSVersion = CentralUnitOSVersion.G2;
            }

            return CentraleOSVersion;
        }
        /// <summary>
        /// The length check runs on the raw output and requires at least four characters. The
        /// trimmed output then loses its first three characters; for example, "ABC12345\n" becomes
        /// "12345".
        /// </summary>
        public string GetSerialNumber()
        {
            var client = GetSshClient(new CentralConnectionStatusInfo());
            var command = client.RunCommand(@"/cyladex/system/getsn.sh");

            if (!string.IsNullOrEmpty(command.Error)) throw new Exception(command.Error);
            if (command.Result == null || command.Result.Length < 4) throw new FormatException($"Recieved invalid data from central for retrieval of the serial number {command.Result}");
            return command.Result.Trim().Remove(0, 3);
        }

        /// <summary>
        /// Returns the current SSH client as it is: null before the first GetSshClient call, and
        /// not necessarily connected.
        /// </summary>
        public SshClient GetCurrentSshClientInstance()
        {
            return _sshClient;
        }

        /// <summary>
        /// Returns the open SCP client, or replaces it with a newly connected one, setting
        /// Connected or Connecting on statusInfo, which therefore must not be null.
        /// </summary>
        public ScpClient GetScpClient(CentralConnectionStatusInfo statusInfo)
        {
            if (IsDisposed) throw new ObjectDisposedException(ToString());

            if (_scpClient != null && _scpClient.IsConnected)
            {
                statusInfo.CurrentState = State.Connected;
                return _scpClient;
            }

            statusInfo.CurrentState = State.Connecting;

            // A keep-alive is sent every 10 seconds to keep an idle session open between
            // operations.
            _scpClient = new ScpClient(_scpConnectionInfo) { KeepAliveInterval = TimeSpan.FromSeconds(10) };

            // The handlers are attached before Connect because the host key is checked during the
            // handshake.
            if (_verifyFingerPrint) _scpClient.HostKeyReceived += ScpClient_HostKeyReceived;
            _scpClient.ErrorOccurred += ScpClient_ErrorOccurred;

            try
            {
                _scpClient.Connect();
                _relayLogStream.OnNext(new LogEntry(Origin.NbtProject, "Connection", GetType().Name, string.Format("Opened SCP connection to server {0} on port {1}", _scpClient.ConnectionInfo.Host, _scpClient.ConnectionInfo.Port), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
            }
            catch (Exception ex)
            {
                // On failure the attempt is logged with its stack trace, the status becomes Closed
                // and the original exception is rethrown. The client left in _scpClient is
                // replaced on the next call because it is not connected.
                _relayLogStream.OnNext(new LogEntry(Origin.NbtProject, "Connection", GetType().Name, string.Format("Failed to opened SCP connection to server {0} on port {1}. {2}", _scpClient.ConnectionInfo.Host, _scpClient.ConnectionInfo.Port, ex.Message), ex.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                ConnectionStatus = ConnectionStatus.Closed;
                throw;
            }

            // Running means both clients are connected; Connected means only this one is.
            if (_sshClient != null && _sshClient.IsConnected)
                ConnectionStatus = ConnectionStatus.Running;
            else
                ConnectionStatus = ConnectionStatus.Connected;

            return _scpClient;
        }

        /// <summary>
        /// Counterpart of GetScpClient for the SSH client, with the same reuse, logging and status
        /// rules.
        /// </summary>
        public SshClient GetSshClient(CentralConnectionStatusInfo statusInfo)
        {
            if (IsDisposed) throw new ObjectDisposedException(ToString());

            if (_sshClient != null && _sshClient.IsConnected)
            {
                statusInfo.CurrentState = State.Connected;
                return _sshClient;
            }

            statusInfo.CurrentState = State.Connecting;

            _sshClient = new SshClient(_sshConnectionInfo) { KeepAliveInterval = TimeSpan.FromSeconds(10) };

            if (_verifyFingerPrint) _sshClient.HostKeyReceived += SshClient_HostKeyReceived;
            _sshClient.ErrorOccurred += SshClient_ErrorOccurred;

            try
            {
                _sshClient.Connect();
                _relayLogStream.OnNext(new LogEntry(Origin.NbtProject, "Connection", GetType().Name, string.Format("Opened SSH connection to server {0} on port {1}", _sshClient.ConnectionInfo.Host, _sshClient.ConnectionInfo.Port), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
            }
            catch (Exception ex)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.NbtProject, "Connection", GetType().Name, string.Format("Failed to opened SSH connection to server {0} on port {1}. {2}", _sshClient.ConnectionInfo.Host, _sshClient.ConnectionInfo.Port, ex.Message), ex.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                ConnectionStatus = ConnectionStatus.Closed;
                throw;
            }


            if (_scpClient != null && _scpClient.IsConnected)
                ConnectionStatus = ConnectionStatus.Running;
            else
                ConnectionStatus = ConnectionStatus.Connected;

            return _sshClient;
        }

        /// <summary>
        /// Looks up the stored fingerprint for the host and key type. An empty result, or any byte
        /// that differs, refuses the key, and this makes Connect fail.
        /// </summary>
        private void ScpClient_HostKeyReceived(object sender, HostKeyEventArgs e)
        {
            var hostAuthInformation = SshFingerProvider.GetSshFinger(_sshConnectionInfo.Host, e.HostKeyName);

            if (string.IsNullOrEmpty(hostAuthInformation))
            {
                _relayLogStream.OnNext(new LogEntry(Origin.NbtProject, "Connection", GetType().Name, string.Format("No authentication information available to authenticate SCP connection to server {0}", _scpClient.ConnectionInfo.Host), EventLogEntryType.Warning) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                e.CanTrust = false;
                return;
            }

            byte[] hostFingerprintBytes = ConvertFingerprintToByteArray(hostAuthInformation);

            if (!e.FingerPrint.SequenceEqual(hostFingerprintBytes))
            {
                _relayLogStream.OnNext(new LogEntry(Origin.NbtProject, "Connection", GetType().Name, string.Format("Failed to authenticate SCP connection to server {0}", _scpClient.ConnectionInfo.Host), EventLogEntryType.Warning) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                e.CanTrust = false;
                return;
            }

            e.CanTrust = true;
        }

        /// <summary>
        /// Same check as ScpClient_HostKeyReceived, with log messages that name SSH.
        /// </summary>
        private void SshClient_HostKeyReceived(object sender, HostKeyEventArgs e)
        {
            var hostAuthInformation = SshFingerProvider.GetSshFinger(_sshConnectionInfo.Host, e.HostKeyName);

            if (string.IsNullOrEmpty(hostAuthInformation))
            {
                _relayLogStream.OnNext(new LogEntry(Origin.NbtProject, "Connection", GetType().Name, string.Format("No authentication information available to authenticate SSH connection to server {0}", _sshClient.ConnectionInfo.Host), EventLogEntryType.Warning) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                e.CanTrust = false;
                return;
            }

            byte[] hostFingerprintBytes = ConvertFingerprintToByteArray(hostAuthInformation);

            if (!e.FingerPrint.SequenceEqual(hostFingerprintBytes))
            {
                _relayLogStream.OnNext(new LogEntry(Origin.NbtProject, "Connection", GetType().Name, string.Format("Failed to authenticate SSH connection to server {0}", _sshClient.ConnectionInfo.Host), EventLogEntryType.Warning) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                e.CanTrust = false;
                return;
            }

            e.CanTrust = true;
        }

        //Client error handler.
        private void SshClient_ErrorOccurred(object sender, ExceptionEventArgs e)
        {
            // Logging is skipped after Dispose or when the client field is null, but the status
            // becomes Closed in every case.
            if (!IsDisposed && _sshClient != null)
                _relayLogStream.OnNext(new LogEntry(Origin.NbtProject, "Connection", GetType().Name, string.Format("Error occurred on SSH connection to server {0} on port {1}. {2}", _sshClient.ConnectionInfo.Host, _sshClient.ConnectionInfo.Port, e.Exception.Message), e.Exception.StackTrace, EventLogEntryType.Error));

            ConnectionStatus = ConnectionStatus.Closed;
        }

        /// <summary>
        /// Same rule as the SSH handler: an error on the SCP client alone sets the status to
        /// Closed, even if the SSH client is still up.
        /// </summary>
        private void ScpClient_ErrorOccurred(object sender, ExceptionEventArgs e)
        {
            if (!IsDisposed && _scpClient != null)
                _relayLogStream.OnNext(
                    new LogEntry(Origin.NbtProject, "Connection", GetType().Name,
                        string.Format("Error occurred on SCP connection to server {0} on port {1}. {2}",
                            _scpClient.ConnectionInfo.Host, _scpClient.ConnectionInfo.Port, e.Exception.Message),
                        e.Exception.StackTrace, EventLogEntryType.Error)
                        { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });

            ConnectionStatus = ConnectionStatus.Closed;
        }

        /// <summary>
        /// Handlers run synchronously on whichever thread set the status.
        /// </summary>
        private void FirePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    #endregion
}
