/*
 * Keeps one socket link to a TDS central unit. The constructor connects at once, starts a
 * background keep-alive loop, and closes the link after 20 seconds unless the status has reached
 * Running. Received bytes flow from SrvReceived into CharRcv, which assembles frames and passes
 * complete ones to ProcessMessageDoip. Every send goes through SendMessageToTDS, which frames the
 * bytes and XOR-encodes them with the licence key under a lock.
 */
namespace be.cyladex.communication.socket {
    using System;
    using System.Collections.Generic;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Threading.Tasks;
    using nbtbase.classes;
    using nbtbase.Extensions;
    using TaskEx = System.Threading.Tasks.Task;
    using Messages;
    using EventArgs;
    using Interfaces;
    using messageconverter = MessageConverters;

    public class TdsSocketConnectionManager : TdsBaseConnectionMananger {
        #region public properties

        public override IObservable<LogEntry> LogStream { get; protected set; }


        #endregion

        #region private fields

        /// <summary>
        /// Cancelled only by OnDisposing. The keep-alive loop sleeps on its wait handle, so
        /// cancelling wakes the loop and ends it at once.
        /// </summary>
        private System.Threading.CancellationTokenSource _tokenSource = new System.Threading.CancellationTokenSource();
        /// <summary>
        /// Counts consecutive keep-alive rounds in which no CR or LF was seen since the previous
        /// send. Any round that saw one resets it to 0.
        /// </summary>
        private int _ackFailedCount = 0;
        private bool _enableCloseOnKeepAliveFailure;
        private Task _keepAliveTask;

        private DoipReceiveMessageRecorder mMessage = new DoipReceiveMessageRecorder();

        private TdsSocket _serverSocket;




        private List<byte> _byteRecBuff = new List<byte>();

        private bool _recStarted;
        private bool _ackReceived;

        private string _serieNumber = "";
        private ILicenseProvider _licenceProvider;
        private ITdsMessageConverter _tdsMessageConverter;
        /// <summary>
        /// Each inner log stream pushed here, this relay and each socket's stream, is merged into
        /// LogStream. Streams pushed within the last 30 seconds are replayed to new subscribers.
        /// </summary>
        private readonly ReplaySubject<IObservable<LogEntry>> _broadCastLogStream = new ReplaySubject<IObservable<LogEntry>>(TimeSpan.FromSeconds(30));
        private TimeSpan _connectionTimeout = TimeSpan.FromSeconds(20);
        #endregion

        #region public construcors
        public TdsSocketConnectionManager(string SrvName, int SrvPort, string srnr,
            ILicenseProvider prosoftLicenceProvider, bool enableCloseOnKeepAliveFailure, int tdsKeepAliveFrequancyInSeconds,int prosoftCentralUnitId)
            : base(prosoftCentralUnitId) {
            LogStream = _broadCastLogStream.Merge();
            _broadCastLogStream.OnNext(RelayLogStream);

            // Seconds become milliseconds, so 15 gives 15000, which is the sleep between
            // keep-alive rounds.
            TdsKeepAliveFrequancyInMiliSeconds = tdsKeepAliveFrequancyInSeconds * 1000;

            _licenceProvider = prosoftLicenceProvider;
            _enableCloseOnKeepAliveFailure = enableCloseOnKeepAliveFailure;

            _tdsMessageConverter = new messageconverter.SignedTdsMessageConverter(prosoftLicenceProvider);
            SerieNumber = srnr;

            ServerName = SrvName;
            ServerPort = SrvPort;

            // The socket must exist before the keep-alive loop first tests it, and the 20-second
            // timeout is counted from after the connection attempt.
            Connect();

            _keepAliveTask = Task.Factory.StartNew(KeepConnectionAlive, _tokenSource.Token, TaskCreationOptions.None, TaskScheduler.Default);
            TaskEx.Delay(_connectionTimeout).ContinueWith(x => CheckConnectionTimeout());
        }

        /// <summary>
        /// Any status other than Running 20 seconds after construction counts as a missed licence
        /// handshake, so it is logged and the link is closed.
        /// </summary>
        private void CheckConnectionTimeout() {
            if (ConnectionStatus != ConnectionStatus.Running) {
                RelayLogStream.OnNext(new LogEntry(Origin.TdsSocketConnection, "connection", GetType().Name , $"Prosoft did not recieve the licence handshake withing a timout of {_connectionTimeout} seconds for central unit {ProsoftCentralUnitId}. the TDS socket will be closed", System.Diagnostics.EventLogEntryType.Warning) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                Close();
            }
        }

        #endregion

        #region event handlers
        /// <summary>
        /// Outside a frame, only a start byte 2 opens one, and CR (13) or LF (10) marks a
        /// keep-alive acknowledgement; all other bytes are dropped. Inside a frame, bytes go to the
        /// recorder until the frame is complete.
        /// </summary>
        private void CharRcv(byte RecByte) {
            if (_recStarted) {
                // Header bytes are stored raw. Body bytes are XOR-decoded with the licence key
                // only once Running, mirroring SignedTdsMessageConverter; before that, bodies such
                // as the licence request are kept as received.
                if (mMessage.IsHeaderReceived && ConnectionStatus == ConnectionStatus.Running) 
                    mMessage.Add((byte)(RecByte ^ _licenceProvider.EncryptionKey));
                else mMessage.Add(RecByte);
                if (mMessage.IsFirstDataByteReceived) {
                    if (mMessage.IsMessageReceivedCompletely) {
                        ProcessMessageDoip(mMessage);
                        // After dispatch, the reader resets with a fresh recorder and waits for
                        // the next start byte.
                        _recStarted = false;
                        mMessage = new DoipReceiveMessageRecorder();
                    }
                }
            }
            else {
                if (RecByte == 2) {
                    _recStarted = true;
                    mMessage.Add(RecByte);
                }
                else if (RecByte == 10 || RecByte == 13)
                    _ackReceived = true;
            }
        }
        private void Connect() {
            _serverSocket = new TdsSocket(ServerName, ServerPort, ProsoftCentralUnitId);
            _broadCastLogStream.OnNext(_serverSocket.LogStream);
            _serverSocket.DataReceived += SrvReceived;

            _serverSocket.ConnectionClosed += TdsSocketClosed;

            RelayLogStream.OnNext(new LogEntry(Origin.TdsSocketConnection, "connection", GetType().Name , $@"Prosoft established TDS connection to central unit {ProsoftCentralUnitId} on address {ServerName}:{ServerPort}", System.Diagnostics.EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });

            // The status becomes Connected here, not Running, so keep-alives stay off until the
            // status later moves to Running.
            ConnectionStatus = ConnectionStatus.Connected;
        }

        /// <summary>
        /// Handlers are detached first so this instance gets no more data or close events. Socket
        /// errors are swallowed, and the finally block still leaves the status Closed.
        /// </summary>
        private void Close() {
            try {
                    try {
                        _serverSocket.DataReceived -= SrvReceived;
                        _serverSocket.ConnectionClosed -= TdsSocketClosed;
                        _serverSocket.Close();
                    }
                    catch (Exception) { }
            }
            finally {
                ConnectionStatus = ConnectionStatus.Closed;
            }
        }

        protected override void OnDisposing() {
            _tokenSource.Cancel();
            Close();
        }

        /// <summary>
        /// this method will repeatedly sends the message to TDS to keep the connection alive.
        /// Any failure in this methode will disconnect TDSSocket
        /// 
        /// </summary>
        private void KeepConnectionAlive() {
            try
            {
                // Rounds do work only while Running. Before that they just sleep, so no keep-alive
                // is sent ahead of the Running status.
                while (_serverSocket == null || (_serverSocket.IsConnected() && !_tokenSource.IsCancellationRequested))
                {
                    if (_serverSocket != null && ConnectionStatus == ConnectionStatus.Running) {
                        if (!_serverSocket.IsConnected()) {
                            RelayLogStream.OnNext(new LogEntry(Origin.TdsSocketConnection, "connection", GetType().Name , $@"TDS Socket for central unit {ProsoftCentralUnitId} is no longer connected. the TDS socket will be closed", System.Diagnostics.EventLogEntryType.Warning) {CentralUnitIdentifier = ProsoftCentralUnitId.ToString()});
                            break;
                        }

                        // SendKeepAlive clears the flag, so an acknowledgement must arrive between
                        // rounds. The flag starts false, so the first Running round already counts
                        // one miss.
                        if (!_ackReceived)
                            _ackFailedCount++;
                        else
                            _ackFailedCount = 0;

                        // More than 5 misses closes the link. At a 10-second frequency that is the
                        // sixth silent round, about a minute. With the option off, the link is
                        // never closed for misses.
                        if (_enableCloseOnKeepAliveFailure && _ackFailedCount > 5) {
                            RelayLogStream.OnNext(new LogEntry(Origin.TdsSocketConnection, "connection", GetType().Name , $@"Keepalive failure reached for TDS Socket on central unit {ProsoftCentralUnitId}. the TDS socket will be closed", System.Diagnostics.EventLogEntryType.Warning) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString()});
                            _serverSocket.Close();
                            break;
                        }

                        SendKeepAlive();
                    }
                    try {
                        // WaitOne returns true only on cancellation, which ends the loop without
                        // waiting out the period.
                        if(_tokenSource.Token.WaitHandle.WaitOne(TdsKeepAliveFrequancyInMiliSeconds)) {
                            break;
                        }

                    } catch(System.Threading.ThreadInterruptedException) {
                        break;
                    }
                }
            }
            catch (Exception) { }
            finally {
                // However the loop ends, even through a swallowed exception, the status ends
                // Closed.
                if (ConnectionStatus != ConnectionStatus.Closed)
                    ConnectionStatus = ConnectionStatus.Closed;
            }
        }

        /// <summary>
        /// The provider is initialized from the received request's data before its licence message
        /// is fetched. The reply is then framed and signed like any other send.
        /// </summary>
        protected override void SendLicenseMessage(DoipReceiveMessageRecorder licenseRequest) {
            _licenceProvider.InitializeLicense(licenseRequest.GetData());
            SendMessageToTDS(_licenceProvider.GetLicenseMessage());
            RelayLogStream.OnNext(new LogEntry(Origin.TdsSocketConnection, "connection", GetType().Name ,$@"Prosoft has transmitted licence to central unit {ProsoftCentralUnitId}. Connection is now running", System.Diagnostics.EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString()});
        }


        private int SendKeepAlive() {
            if (ConnectionStatus != ConnectionStatus.Running) return 0;
            var bytes = new byte[1];
            bytes[0] = (byte)TdsPortCommands.KeepAlive;
            // Cleared before sending, so only a CR or LF arriving after this point counts for the
            // next round.
            _ackReceived = false;
            return SendMessageToTDS(bytes);
        }

        /// <summary>
        /// Returns -1 without sending when the status lies from Closed up to but not including
        /// Starting, or when the socket is disconnected. Otherwise it returns 0 on success and -1
        /// on any send error. The lock keeps keep-alive sends and other sends from interleaving.
        /// </summary>
        protected override int SendMessageToTDS(byte[] bytes) {
            lock (this) {
                if ((ConnectionStatus >= ConnectionStatus.Closed &&
                    ConnectionStatus < ConnectionStatus.Starting) || !_serverSocket.IsConnected())
                    return -1;
                return SendMessageToTDSOverSocket(bytes);
            }
        }

        private int SendMessageToTDSOverSocket(byte[] bytes) {
            try {
                int indexToBody;
                _serverSocket.Send(_tdsMessageConverter.MessageToTDSMessage(bytes, out indexToBody));
                return 0;
            }
            catch (Exception) {
                return -1;
            }
        }

        /// <summary>
        /// One receive event may carry part of a frame or several frames. CharRcv keeps its state
        /// between events, so frames split across reads are reassembled.
        /// </summary>
        private void SrvReceived(object sender, DataReceivedEventArgs args) {
            foreach (byte b in args.BytesReceived) CharRcv(b);
        }

        private void TdsSocketClosed(object sender, System.EventArgs args) {
            ConnectionStatus = ConnectionStatus.Closed;
        }
        #endregion


        #region properties
        public string SerieNumber {
            get { return _serieNumber; }
            private set { _serieNumber = value; }
        }

        public int ServerPort { get; private set; }

        public string ServerName { get; private set; }

        private int ConnectionId {
            get { return _licenceProvider.ConnectionId; }
        }
        public override string IdentificationTag {
            get { return $"{ServerName}:{ServerPort}"; }
        }

        public override ConnectionMode SupportedConnectionMode => ConnectionMode.Local;
        #endregion
    }
}
