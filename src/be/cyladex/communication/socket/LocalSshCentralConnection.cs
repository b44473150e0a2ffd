/*
 * Wraps one SSH endpoint behind a single object that lazily opens and caches an SSH client for
 * remote shell commands and an SCP client for file transfers, both built from one shared
 * connection setup. Every public operation first obtains a client through GetSshClient or
 * GetScpClient, which reuse a cached connected client or create and connect a new one, update the
 * caller's status info and recompute ConnectionStatus from both clients. Connection, host-key and
 * error events go to a replaying log stream. Host keys can be checked against fingerprints from an
 * injected provider. Dispose ends the object for good, and every later client request throws
 * ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using be.cyladex.communication;
using be.cyladex.communication.Exceptions;
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.socket;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.MetaData;
using Renci.SshNet;
using Renci.SshNet.Common;
using ConnectionInfo = Renci.SshNet.ConnectionInfo;

namespace be.cyladex.communication.socket
{
    /// <summary>
    /// Implements the central connection, property-change and log-provider contracts over SSH and
    /// SCP, keeping at most one cached client of each kind at a time.
    /// </summary>
    public class LocalSshCentralConnection : ICentralConnectionService<ICentralConnectionInfo>, INotifyPropertyChanged, ILogProvider, IDisposable
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        public ICentralConnectionInfo ConnectionInfo { get; private set; }
        public int ProsoftCentralUnitId { get; private set; }
        public ConnectionMode SupportedConnectionMode { get { return ConnectionMode.Local; } }
        /// <summary>
        /// Raises PropertyChanged only when the value really changes, so setting Closed twice in a
        /// row (for example from an error handler and then Dispose) notifies listeners once.
        /// </summary>
        public ConnectionStatus ConnectionStatus
        {
            get { return _connectionStatus; }
            private set
            {
                if (_connectionStatus == value) return;
                _connectionStatus = value;
                FirePropertyChanged("ConnectionStatus");
            }
        }

        /// <summary>
        /// Gets the boolean indication whether or not the object has been permanently disposed
        /// </summary>
        public bool IsDisposed { get; private set; }


        #endregion

        #region Private Properties

        /// <summary>
        /// Supplies the expected fingerprint text per host and key name, and is consulted only when
        /// fingerprint verification was requested in the constructor.
        /// </summary>
        private ISshFingerProvider SshFingerProvider { get; set; }
        private string ConnectionIp { get; set; }
        /// <summary>
        /// These readonly names are turned into full paths once in the constructor by prefixing the
        /// resource location and a backslash, and stay fixed afterwards.
        /// </summary>
        private readonly string remoteVersionInfoPath = "version.txt";
        private readonly string remoteLocalIniPath = "local.ini";
        private readonly string remoteSensorPath = "sensors.ini";
        private readonly string remoteClocksPath = "clocks.ini";
        private readonly string remoteCardsPath = "cards.ini";
        private readonly string remotelicsPath = "lics.ini";
        private readonly string remoteUserPath = "users.ini";
        private readonly string remoteDiscriptionFirstPath = "description.ini";
        private readonly string remoteDiscriptionSecondPath = "description.ini";
        private readonly string remoteBackupNbtFirstPath = "backup.nbt";
        private readonly string remoteBackupNbtSecondPath = "backup.nbt";

        /// <summary>
        /// Local target names already start with a backslash, so they are appended directly to the
        /// caller's directory, e.g. "C:\data" plus "\sensors.ini" gives "C:\data\sensors.ini".
        /// </summary>
        private const string localLocalIniPath = @"\local.ini";
        private const string localSensorPath = @"\sensors.ini";
        private const string localClocksPath = @"\clocks.ini";
        private const string localCardsPath = @"\cards.ini";
        private const string locallicsPath = @"\lics.ini";
        private const string localUserPath = @"\users.ini";
        private const string localDiscriptionPath = @"\description.ini";
        private const string localBackUpPath = @"\backup.nbt";

        /// <summary>
        /// Shared by both the SSH and the SCP client, so both connect to the same host and port
        /// with the same credentials and timeout.
        /// </summary>
        private readonly Renci.SshNet.ConnectionInfo _sshConnectionInfo;
        private int _sshPortNumber;
        private readonly bool _verifyFingerPrint;
        private Renci.SshNet.SshClient _sshClient;
        private Renci.SshNet.ScpClient _scpClient;
        private ConnectionStatus _connectionStatus;
        /// <summary>
        /// Buffers log entries for 30 seconds, so a subscriber that attaches shortly after a
        /// connect attempt still receives the entries logged in that window.
        /// </summary>
        private readonly ReplaySubject<LogEntry> _relayLogStream;

        #endregion
        public IObservable<LogEntry> LogStream { get { return _relayLogStream; } }

        #region Ctors

        /// <summary>
        /// Only stores settings and builds the connection description; no network traffic happens
        /// until a client is first requested.
        /// </summary>
        public LocalSshCentralConnection(string localResourceLocation, string connectionIp, int sshPortNumber, NetworkCredential networkCredential, bool verifyFingerPrint, ISshFingerProvider sshFingerProvider, int prosoftCentralUnitId)
        {
            _relayLogStream =  new ReplaySubject<LogEntry>(TimeSpan.FromSeconds(30));
            ConnectionInfo = new ReverseTunnelConnectionInfo(ConnectionMode.Tunnel, connectionIp, sshPortNumber, prosoftCentralUnitId);
            // Each remote path becomes localResourceLocation + "\" + file name, e.g. "res" and
            // "cards.ini" give "res\cards.ini".
            remoteVersionInfoPath = localResourceLocation + @"\" + remoteVersionInfoPath;
            remoteLocalIniPath = localResourceLocation + @"\" + remoteLocalIniPath;
            remoteSensorPath = localResourceLocation + @"\" + remoteSensorPath;
            remoteClocksPath = localResourceLocation + @"\" + remoteClocksPath;
            remoteCardsPath = localResourceLocation + @"\" + remoteCardsPath;
            remotelicsPath = localResourceLocation + @"\" + remotelicsPath;
            remoteUserPath = localResourceLocation + @"\" + remoteUserPath;
            remoteDiscriptionFirstPath = localResourceLocation + @"\" + remoteDiscriptionFirstPath;
            remoteDiscriptionSecondPath = localResourceLocation + @"\" + remoteDiscriptionSecondPath;
            remoteBackupNbtFirstPath = localResourceLocation + @"\" + remoteBackupNbtFirstPath;
            remoteBackupNbtSecondPath = localResourceLocation + @"\" + remoteBackupNbtSecondPath;
            ProsoftCentralUnitId = prosoftCentralUnitId;
            ConnectionIp = connectionIp;
            _sshPortNumber = sshPortNumber;
            _verifyFingerPrint = verifyFingerPrint;
            AuthenticationMethod[] authenticationHosts = new AuthenticationMethod[]
                                                         {
                                                             new PasswordAuthenticationMethod("serviceuser", "<password>")
                                                         };
            // A connect attempt that does not complete within 20 seconds fails, and the failure
            // surfaces from GetSshClient or GetScpClient.
            _sshConnectionInfo = new Renci.SshNet.ConnectionInfo(ConnectionIp, sshPortNumber, "serviceuser", authenticationHosts) { Timeout = new TimeSpan(0, 0, 20) };
            SshFingerProvider = sshFingerProvider;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Parses colon-separated hex pairs into bytes, e.g. "0a:ff:10" gives {0x0A, 0xFF, 0x10}; a
        /// pair that is not hex throws FormatException, and a pair above ff throws
        /// OverflowException.
        /// </summary>
        private static byte[] ConvertFingerprintToByteArray(string fingerprint)
        {
            return (fingerprint.Split(':').Select(s => Convert.ToByte(s, 16))).ToArray();
        }


        /// <summary>
        /// Permanently disposes the connection
        /// </summary>
        public void Dispose()
        {
            // A second Dispose call throws instead of doing nothing.
            if (IsDisposed) throw new ObjectDisposedException(ToString());
            // If another thread holds the lock on this object, the call returns at once without
            // disposing anything and without setting IsDisposed.
            var enteredLock = Monitor.TryEnter(this);
            if (!enteredLock) return;
            try
            {
                try
                {
                    // Only connected clients are disposed and cleared; failures while closing them
                    // are swallowed so the log stream still completes below.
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
                    //no action needed
                }
                // Completing the subject ends every log subscription, so nothing may be logged
                // after this point.
                _relayLogStream.OnCompleted();
            }
            finally
            {
                // Runs even if completing the stream throws, so the object is always marked
                // disposed, the lock is released and listeners see Closed.
                IsDisposed = true;
                Monitor.Exit(this);
                ConnectionStatus = ConnectionStatus.Closed;
            }
        }

        /// <summary>
        /// Runs the identifier script on a background task using the caller's status info, so the
        /// caller sees the connecting and connected states.
        /// </summary>
        public Task<Guid> GetDoipIdentifierAsync(CentralConnectionStatusInfo statusInfo)
        {
            return Task.Factory.StartNew(() =>
                                         {
                                             var sshClient = GetSshClient(statusInfo);
                                             var command = sshClient.RunCommand("/cyladex/system/getdoipid.sh");
                                             if (!string.IsNullOrEmpty(command.Error)) throw new Exception(command.Error);
                                             // Empty script output maps to Guid.Empty, and output
                                             // that is not a GUID makes Guid.Parse throw
                                             // FormatException; any text on the error stream
                                             // throws first.
                                             if (command.Result == null || string.IsNullOrEmpty(command.Result)) return Guid.Empty;
                                             return Guid.Parse(command.Result);
                                         });
        }

        public Guid GetDoipIdentifier()
        {
            var sshClient = GetSshClient(new CentralConnectionStatusInfo());
            var command = sshClient.RunCommand("/cyladex/system/getdoipid.sh");
            if (!string.IsNullOrEmpty(command.Error)) throw new Exception(command.Error);
            if (command.Result == null || string.IsNullOrEmpty(command.Result)) return Guid.Empty;
            return Guid.Parse(command.Result);
        }

        /// <summary>
        /// The statusInfo argument is not passed on; the synchronous version uses its own throwaway
        /// status object.
        /// </summary>
        public Task<VersionInfo> GetDoipVersionInfoAsync(CentralConnectionStatusInfo statusInfo)
        {
            return Task.Factory.StartNew(() => { return GetDoipVersionInfo(); });
        }

        /// <summary>
        /// Downloads the remote version file into memory over SCP and builds the version info from
        /// that stream.
        /// </summary>
        public VersionInfo GetDoipVersionInfo()
        {
            var scpClient = GetScpClient(new CentralConnectionStatusInfo());

            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    scpClient.Download(remoteVersionInfoPath, ms);

                    return VersionInfo.CreateFromStream(ms);
                }
            }
            catch (Renci.SshNet.Common.ScpException e)
            {
                // Only SCP failures, such as a missing file, are wrapped in the version-not-found
                // exception; connection errors from GetScpClient pass through unchanged.
                throw new DoipVersionNotFoundExcpetion("could find the doip version txt file", e);
            }
        }

        /// <summary>
        /// Sets Connecting before the transfer and Disconnected after it; if a download throws, the
        /// Disconnected state is never set.
        /// </summary>
        public Task GetNbtFileFromCentralAsync(string localDir, CentralConnectionStatusInfo statusInfo)
        {
            return Task.Factory.StartNew(() =>
            {
                statusInfo.CurrentState = State.Connecting;
                GetNbtFileFromCentral(localDir, statusInfo);
                statusInfo.CurrentState = State.Disconnected;
            });
        }

        /// <summary>
        /// Copies the central's configuration files into localDir over one SCP connection;
        /// local.ini is required, and most of the other files are optional.
        /// </summary>
        public void GetNbtFileFromCentral(string localDir, CentralConnectionStatusInfo statusInfo)
        {
            var client = GetScpClient(statusInfo);

            // Passing true makes a missing local.ini abort the whole transfer before any other
            // file is fetched.
            GetFileFromCentral(remoteLocalIniPath, client, string.Format(@"{0}{1}", localDir, localLocalIniPath), true);

            // Reached only after local.ini has been downloaded.
            statusInfo.CurrentState = State.Recieving;

            // Passing false means a missing file is skipped silently, but any other SCP error
            // still stops the sequence.
            GetFileFromCentral(remoteSensorPath, client, string.Format(@"{0}{1}", localDir, localSensorPath), false);
            GetFileFromCentral(remoteClocksPath, client, string.Format(@"{0}{1}", localDir, localClocksPath), false);
            GetFileFromCentral(remoteCardsPath, client, string.Format(@"{0}{1}", localDir, localCardsPath), false);
            GetFileFromCentral(remotelicsPath, client, string.Format(@"{0}{1}", localDir, locallicsPath), false);
            GetFileFromCentral(remoteUserPath, client, string.Format(@"{0}{1}", localDir, localUserPath), false);


            // If the first description download fails for any reason, the second path is tried,
            // and this time a missing file throws.
            try
            {
                GetFileFromCentral(remoteDiscriptionFirstPath, client, string.Format(@"{0}{1}", localDir, localDiscriptionPath), false);
            }
            catch (Exception)
            {
                GetFileFromCentral(remoteDiscriptionSecondPath, client, string.Format(@"{0}{1}", localDir, localDiscriptionPath), true);
            }

            // Both backup attempts pass false, so a missing backup never fails the transfer; other
            // errors from the second attempt propagate.
            try
            {
                GetFileFromCentral(remoteBackupNbtFirstPath, client, string.Format(@"{0}{1}", localDir, localBackUpPath), false);
            }
            catch (Exception)
            {
                GetFileFromCentral(remoteBackupNbtSecondPath, client, string.Format(@"{0}{1}", localDir, localBackUpPath), false);
            }

        }


        /// <summary>
        /// Downloads one file, overwriting toLocation. An ScpException whose message contains "No
        /// such file or directory" is swallowed when thowNoSuchFile is false; every other exception
        /// is rethrown.
        /// </summary>
        void GetFileFromCentral(string fromLocation, ScpClient client, string toLocation, bool thowNoSuchFile = true)
        {
            try
            {
                client.Download(fromLocation, new FileInfo(toLocation));
            }
            catch (Renci.SshNet.Common.ScpException e)
            {
                // Missing files are recognised by this substring of the exception message, so a
                // different message wording would be treated as a real error.
                if (e.Message.Contains("No such file or directory"))
                {
                    if (thowNoSuchFile) throw;
                }
                else throw;
            }
        }

        /// <summary>
        /// Returns the raw output of the project-paths script unparsed; text on the error stream
        /// throws.
        /// </summary>
        public string GetProjectPaths()
        {
            var sshClient = GetSshClient(new CentralConnectionStatusInfo());
            var command = sshClient.RunCommand("/cyladex/system/getprojectpaths.sh");
            if (!string.IsNullOrEmpty(command.Error)) throw new Exception(command.Error);
            return command.Result;
        }

        public Task<string> GetProjectPathsAsync(CentralConnectionStatusInfo statusInfo)
        {
            return Task.Factory.StartNew(() => { return GetProjectPaths(); });
        }

        /// <summary>
        /// Unlike the synchronous version, this sets the caller's status to Disconnected after a
        /// successful read.
        /// </summary>
        public Task<string> GetSerialNumberAsync(CentralConnectionStatusInfo statusInfo)
        {
            return Task<string>.Factory.StartNew(() =>
            {
                var client = GetSshClient(statusInfo);
                var command = client.RunCommand("/cyladex/system/getsn.sh");
                if (!string.IsNullOrEmpty(command.Error)) throw new Exception(command.Error);
                // Rejects output shorter than 4 characters, because three prefix characters are
                // stripped below and at least one must remain.
                if (command.Result == null || command.Result.Length < 4) throw new FormatException(string.Format("Recieved invalid data from central for retrieval of the serial number {0}", command.Result));
                statusInfo.CurrentState = State.Disconnected;
                // Trims whitespace, then drops the first three characters, e.g. "ABC12345\n" gives
                // "12345".
                return command.Result.Trim().Remove(0, 3);
            });
        }

        public string GetSerialNumber()
        {
            var client = GetSshClient(new CentralConnectionStatusInfo());
            var command = client.RunCommand("/cyladex/system/getsn.sh");
            if (!string.IsNullOrEmpty(command.Error)) throw new Exception(command.Error);
            if (command.Result == null || command.Result.Length < 4) throw new FormatException(string.Format("Recieved invalid data from central for retrieval of the serial number {0}", command.Result));
            return command.Result.Trim().Remove(0, 3);
        }

        /// <summary>
        /// Connects through the caller's status info, then runs the command on the cached field,
        /// which GetSshClient has just filled.
        /// </summary>
        public Task<CentralUnitOSVersion> GetCentralUnitOSVersionAsync(CentralConnectionStatusInfo statusInfo)
        {
            return Task<CentralUnitOSVersion>.Factory.StartNew(() =>
            {
                var client = GetSshClient(statusInfo);
                var command =  _sshClient.RunCommand("cat /etc/os-release");

                // Any occurrence of "G3" in the os-release text counts as G3; everything else,
                // including output without a version, counts as G2.
                if (command.Result.Contains("G3"))
                {
                    return CentralUnitOSVersion.G3;
                }
                else
                {
                    return CentralUnitOSVersion.G2;
                }
            });
        }

        /// <summary>
        /// Uploads two small text files to /tmp over SCP and then moves each into /boot with sudo
        /// over SSH, awaiting the first move before starting the second.
        /// </summary>
        public async Task StartFactoryReset(string ipAddress)
        {
            var scpClient = GetScpClient(new CentralConnectionStatusInfo());
            var sshClient = GetSshClient(new CentralConnectionStatusInfo());
            // The file holds the given address and a fixed port joined by a colon, as UTF-8 text.
            var networkConsoleContent = ipAddress + ":" + 6666.ToString();
            var networkConsoleStream = new MemoryStream(Encoding.UTF8.GetBytes(networkConsoleContent));            

            // The memory stream is disposed right after the upload, so it must not be reused.
            scpClient.Upload(networkConsoleStream, "/tmp/network_console.txt");
            networkConsoleStream.Dispose();
                    
            var factoryResetDirectory = "images.firmware.example:tt-image-g2.itb";
            var factoryResetStream = new MemoryStream(Encoding.UTF8.GetBytes(factoryResetDirectory));
            scpClient.Upload(factoryResetStream, "/tmp/factory_reset.txt");
            factoryResetStream.Dispose();

            // The moves run as separate commands in the same order as the uploads.
            var placeFactoryResetCommandTxt = "sudo mv /tmp/network_console.txt /boot";
            var placeFactoryResetCommand = sshClient.CreateCommand(placeFactoryResetCommandTxt);
            await Task.Factory.FromAsync(placeFactoryResetCommand.BeginExecute, placeFactoryResetCommand.EndExecute, null).ConfigureAwait(false);

            var placeResetDir = "sudo mv /tmp/factory_reset.txt /boot";
            var sshCommand = sshClient.CreateCommand(placeResetDir);
            await Task.Factory.FromAsync(sshCommand.BeginExecute, sshCommand.EndExecute, null).ConfigureAwait(false);
            
        }

        /// <summary>
        /// Uploads the tester jar from the application's ConnectionTester folder, runs it with java
        /// on the central, forwards its output to progressReporter and returns the process exit
        /// status.
        /// </summary>
        public async Task<int> GetConnectionCheckingResultAsync(IProgress<string> progressReporter)
        {
            var scpClient = GetScpClient(new CentralConnectionStatusInfo());
            var sshClient = GetSshClient(new CentralConnectionStatusInfo());

            // The jar must exist locally under the application startup path; a missing file fails
            // before any command runs.
            scpClient.Upload(new FileInfo(System.Windows.Forms.Application.StartupPath + "\\ConnectionTester\\TFTPConnectionTester.jar"), "/tmp/TFTPConnectionTester.jar");

            var command = sshClient.CreateCommand("java -jar /tmp/TFTPConnectionTester.jar");
            var encoding = Encoding.UTF8;
            // Execution starts asynchronously so that output can be read while the process is
            // still running.
            var result = command.BeginExecute();
            var stringBuilder = new StringBuilder();
            return await Task.Run(async () =>
            {
                // leaveOpen is true so disposing the reader leaves the command's output stream
                // open for EndExecute.
                using (var reader = new StreamReader(command.OutputStream, encoding, true, 2048, true))
                {
                    // Keeps reading until the command has finished and the stream has no more
                    // data.
                    while (!result.IsCompleted || !reader.EndOfStream)
                    {
                        var line = await reader.ReadToEndAsync();
                        stringBuilder.Append(line);
                        // Text is reported only when a chunk ends with a newline; a chunk without
                        // one is kept and joined to the next chunk.
                        if (line.EndsWith("\n"))
                        {
                            progressReporter.Report(stringBuilder.ToString());
                            stringBuilder.Clear();
                        }
                    }
                }

                // Waits for command completion and surfaces any execution error before the exit
                // status is read.
                command.EndExecute(result);

                return command.ExitStatus;
            });
        }

        /// <summary>
        /// Reads /etc/os-release and pulls a date out of the VERSION_ID line; a date that does not
        /// parse yields DateTime.MinValue.
        /// </summary>
        public async Task<DateTime> GetCentralUnitOsVersionDateAsync()
        {
            var osDate = new DateTime();
            var client = GetSshClient(new CentralConnectionStatusInfo());
            var command = client.RunCommand("cat /etc/os-release");

            var commandAsync = await Task.Factory.FromAsync(command.BeginExecute, command.EndExecute, null).ConfigureAwait(false);


            // Splits on newlines and drops empty lines, so a trailing newline adds no entry.
            var splittedResult = command.Result.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < splittedResult.Length; i++)
            {

                var line = splittedResult[i];

                // Only the first VERSION_ID line is used.
                if (line.StartsWith("VERSION_ID="))
                {
                    // Takes the third dash-separated part as yyyyMMdd. For "VERSION_ID=a-b-x" the
                    // parse fails and MinValue comes back; with fewer than two dashes the index
                    // throws.
                    DateTime.TryParseExact(line.Split('-')[2], "yyyyMMdd", null, DateTimeStyles.None, out osDate);
                    return osDate.Date;
                }
            }

            // Reached when no VERSION_ID line exists, returning DateTime.MinValue.
            return osDate.Date;

        }

        /// <summary>
        /// Asks the shell whether /sys/devices/soc0/serial_number exists; the echoed text is the
        /// only result inspected.
        /// </summary>
        public async Task<bool> IsG3Central()
        {
            var client = GetSshClient(new CentralConnectionStatusInfo());
            var command = client.RunCommand("[[ -f /sys/devices/soc0/serial_number ]] && echo \"File exists\" || echo \"File does not exist\"");
            var result = await Task.Factory.FromAsync(command.BeginExecute, command.EndExecute, null).ConfigureAwait(false);

            // True only when the output begins with "File exists", so the "File does not exist"
            // branch gives false.
            return (command.Result.StartsWith("File exists"));
        }


        /// <summary>
        /// Same detection as the asynchronous version: "G3" anywhere in os-release means G3,
        /// anything else means G2.
        /// </summary>
        public CentralUnitOSVersion GetCentralUnitOSVersion()
        {
            var client = GetSshClient(new CentralConnectionStatusInfo());
            var command = _sshClient.RunCommand("cat /etc/os-release");
            


            if (command.Result.Contains("G3"))
            {
                return CentralUnitOSVersion.G3;
            }
            else
            {
                return CentralUnitOSVersion.G2;
            }
        }

        /// <summary>
        /// Returns the cached SSH client as is, which may be null or disconnected; it does not
        /// connect.
        /// </summary>
        public SshClient GetCurrentSshClientInstance()
        {
            return _sshClient;
        }

        /// <summary>
        /// Returns the cached SCP client while it is connected, otherwise creates and connects a
        /// new one; the caller's status info shows whether a connect happened.
        /// </summary>
        public ScpClient GetScpClient(CentralConnectionStatusInfo statusInfo)
        {
            if (IsDisposed) throw new ObjectDisposedException(ToString());

            // Reuse only happens while the client reports a live connection; a dropped client is
            // replaced by a new instance.
            if (_scpClient != null && _scpClient.IsConnected)
            {
                statusInfo.CurrentState = State.Connected;
                return _scpClient;
            }

            statusInfo.CurrentState = State.Connecting;

            // Sends a keep-alive every 10 seconds so the idle cached connection is not dropped
            // between calls.
            _scpClient = new ScpClient(_sshConnectionInfo) { KeepAliveInterval = new TimeSpan(0, 0, 10) };
            // The host-key handler is attached before Connect so it can reject the server during
            // the handshake.
            if (_verifyFingerPrint) _scpClient.HostKeyReceived += ScpClient_HostKeyReceived;
            _scpClient.ErrorOccurred += ScpClient_ErrorOccurred;

            try
            {
                _scpClient.Connect();
                _relayLogStream.OnNext(new LogEntry(Origin.System, "Connection", GetType().Name, string.Format("Opened SCP connection to server {0} on port {1}", _scpClient.ConnectionInfo.Host, _scpClient.ConnectionInfo.Port), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });

            }
            catch (Exception ex)
            {
                // Logs host, port and the error with its stack trace, marks the connection Closed
                // and rethrows the original exception.
                _relayLogStream.OnNext(new LogEntry(Origin.System, "Connection", GetType().Name, string.Format("Failed to opened SCP connection to server {0} on port {1}. {2}", _scpClient.ConnectionInfo.Host, _scpClient.ConnectionInfo.Port, ex.Message), ex.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                ConnectionStatus = ConnectionStatus.Closed;
                throw;
            }

            // Running means both clients are connected; Connected means only this one is.
            if (_sshClient != null && _sshClient.IsConnected) ConnectionStatus = ConnectionStatus.Running;
            else ConnectionStatus = ConnectionStatus.Connected;

            return _scpClient;
        }

        /// <summary>
        /// SSH counterpart of GetScpClient with the same reuse, connect, logging and status rules.
        /// </summary>
        public SshClient GetSshClient(CentralConnectionStatusInfo statusInfo)
        {
            if (IsDisposed) throw new ObjectDisposedException(ToString());

            // A connected cached client is returned without logging or changing ConnectionStatus.
            if (_sshClient != null && _sshClient.IsConnected)
            {
                statusInfo.CurrentState = State.Connected;
                return _sshClient;
            }

            statusInfo.CurrentState = State.Connecting;

            // Uses the same shared connection settings and 10-second keep-alive as the SCP client.
            _sshClient = new SshClient(_sshConnectionInfo) { KeepAliveInterval = new TimeSpan(0, 0, 10) };
            if (_verifyFingerPrint) _sshClient.HostKeyReceived += SshClient_HostKeyReceived;
            _sshClient.ErrorOccurred += SshClient_ErrorOccurred;

            try
            {
                _sshClient.Connect();
                _relayLogStream.OnNext(new LogEntry(Origin.System, "Connection", GetType().Name, string.Format("Opened SSH connection to server {0} on port {1}", _sshClient.ConnectionInfo.Host, _sshClient.ConnectionInfo.Port), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });

            }
            catch (Exception ex)
            {
                // Logs the failure, marks the connection Closed and rethrows, so callers see the
                // original exception.
                _relayLogStream.OnNext(new LogEntry(Origin.System, "Connection", GetType().Name, string.Format("Failed to opened SSH connection to server {0} on port {1}. {2}", _sshClient.ConnectionInfo.Host, _sshClient.ConnectionInfo.Port, ex.Message), ex.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                ConnectionStatus = ConnectionStatus.Closed;
                throw;
            }

            // Status becomes Running only if the SCP client is also connected at this moment.
            if (_scpClient != null && _scpClient.IsConnected) ConnectionStatus = ConnectionStatus.Running;
            else ConnectionStatus = ConnectionStatus.Connected;

            return _sshClient;
        }



        #endregion

        #region Private Methods

        /// <summary>
        /// Trusts the SCP server's host key only when the provider's fingerprint for this host and
        /// key type matches the received bytes exactly; a missing fingerprint or a mismatch rejects
        /// it and logs a warning.
        /// </summary>
        private void ScpClient_HostKeyReceived(object sender, HostKeyEventArgs e)
        {
            var finger = SshFingerProvider.GetSshFinger(_sshConnectionInfo.Host, e.HostKeyName);
            // A null or empty fingerprint from the provider rejects the key instead of accepting
            // it unchecked.
            if (string.IsNullOrEmpty(finger))
            {
                _relayLogStream.OnNext(new LogEntry(Origin.System, "Connection", GetType().Name, string.Format("No authentication information available to authenticate SCP connection to server {0}", _scpClient.ConnectionInfo.Host), EventLogEntryType.Warning) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                e.CanTrust = false;

            }
            else
            {
                var fingerPrintByteArray = ConvertFingerprintToByteArray(finger);
                // Compares byte by byte, so length and order must both match.
                if (e.FingerPrint.SequenceEqual(fingerPrintByteArray)) e.CanTrust = true;
                else
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.System, "Connection", GetType().Name, string.Format("Failed to authenticate SCP connection to server {0}", _scpClient.ConnectionInfo.Host), EventLogEntryType.Warning) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                    e.CanTrust = false;
                }
            }
        }

        /// <summary>
        /// Same fingerprint check as the SCP handler, applied to the SSH client's handshake.
        /// </summary>
        private void SshClient_HostKeyReceived(object sender, HostKeyEventArgs e)
        {
            var finger = SshFingerProvider.GetSshFinger(_sshConnectionInfo.Host, e.HostKeyName);
            if (string.IsNullOrEmpty(finger))
            {
                _relayLogStream.OnNext(new LogEntry(Origin.System, "Connection", GetType().Name, string.Format("No authentication information available to authenticate SSH connection to server {0}", _sshClient.ConnectionInfo.Host), EventLogEntryType.Warning) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                e.CanTrust = false;
            }
            else
            {
                var fingerPrintByteArray = ConvertFingerprintToByteArray(finger);
                if (e.FingerPrint.SequenceEqual(fingerPrintByteArray)) e.CanTrust = true;
                else
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.System, "Connection", GetType().Name, string.Format("Failed to authenticate SSH connection to server {0}", _sshClient.ConnectionInfo.Host), EventLogEntryType.Warning) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                    e.CanTrust = false;
                }
            }
        }

        /// <summary>
        /// Logs only while the object is alive and the client field is set, but marks the
        /// connection Closed in every case.
        /// </summary>
        private void SshClient_ErrorOccurred(object sender, ExceptionEventArgs e)
        {
            if (!IsDisposed && _sshClient != null) _relayLogStream.OnNext(new LogEntry(Origin.System, "Connection", GetType().Name, string.Format("Error occurred on SSH connection to server {0} on port {1}. {2}", _sshClient.ConnectionInfo.Host, _sshClient.ConnectionInfo.Port, e.Exception.Message), e.Exception.StackTrace,EventLogEntryType.Error));           
            // Any background error closes the status even when the client is later found to be
            // usable again.
            ConnectionStatus = ConnectionStatus.Closed;
        }

        private void ScpClient_ErrorOccurred(object sender, ExceptionEventArgs e)
        {
            if (!IsDisposed && _scpClient != null) _relayLogStream.OnNext(new LogEntry(Origin.System, "Connection", GetType().Name, string.Format("Error occurred on SCP connection to server {0} on port {1}. {2}", _scpClient.ConnectionInfo.Host, _scpClient.ConnectionInfo.Port, e.Exception.Message), e.Exception.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
            ConnectionStatus = ConnectionStatus.Closed;
        }

        /// <summary>
        /// Skips raising when there are no subscribers; otherwise passes the property name to
        /// listeners.
        /// </summary>
        private void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
