/*
 * Manages one tunnel connection to a central unit over RabbitMQ. The constructor opens a
 * connection, declares a private queue, binds it to the installation's OUT exchange and publishes
 * a handshake on the IN exchange. Every delivery goes to Consumer_Received, which routes it by
 * routing key either as a DOIP frame to the base class or as a direct acknowledgement. A handshake
 * ack moves the status from Connected to Running and starts a keep-alive cycle: each keep-alive
 * opens a timeout window, and if nothing arrives within it the manager disposes itself.
 * DoipReceiveMessageRecorder wraps one raw frame and reads its header, command, payload and
 * checksum.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.Messages;
using be.cyladex.communication.MessageConverters;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.Extensions;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace be.cyladex.communication.socket
{
    /// <summary>
    /// AMQP transport for the base connection manager. _amqpChannelOut owns the queue, its consumer
    /// and every binding, while _amqpChannelIn is used only for BasicPublish. The lock on this is
    /// shared by the send paths, the handshake, the keep-alive and the timeout-window bookkeeping.
    /// </summary>
    public class TdsAmqpConnectionManager : TdsBaseConnectionMananger
    {
        /// <summary>
        /// Turns handshake and keep-alive objects into bytes and parses incoming direct messages
        /// back into typed acknowledgements.
        /// </summary>
        private readonly DirectAmqpMessageConverter directAmqpMessageConverter = new DirectAmqpMessageConverter();
        /// <summary>
        /// Shared by all instances in the process and added to every queue name, so two managers
        /// built with identical ids still declare different queues; it is only changed under the
        /// type lock in the constructor.
        /// </summary>
        private static int queueCount;

        /// <summary>
        /// Set by every delivery and cleared when a timeout window opens; if it is still null when
        /// the window ends, the connection is treated as dead.
        /// </summary>
        private object _lastRecievedMessage;
        private object _lastSendMessage;
        private DateTime _lastMessageSendOn;
        /// <summary>
        /// Holds the time the current timeout window opened; nothing in this class reads it.
        /// </summary>
        private DateTime _messageMaker;
        private DateTime _lastTimeOutWindowExpiredOn;
        private ITdsMessageConverter _tdsMessageConverter;

        private readonly long _installationId;
        private readonly IConnection _amqpConnection;
        private readonly IModel _amqpChannelIn;
        private readonly IModel _amqpChannelOut;
        private readonly string _amqpQueueName;
        private readonly string _amqpServer;
        private readonly int _amqpPort;
        private readonly string _virtualHostName;
        private readonly string _routingKeyDoipProtocol;
        private readonly string _routingKeyKeepAliveProtocol;
        private readonly string _routingKeyHandShake;
        private readonly string _routingKeyActiveInterfaceTest;
        private readonly string _routingKeyUpgradeInterfaceReport;
        private readonly string _routingKeyInterfaceMessages;
        private readonly string _routingkeyProgramMemmoryReport;
        private readonly string _amqpExchangeSend;
        private readonly string _amqpExchangeRecieve;
        private readonly NetworkCredential _deviceCredentials;
        /// <summary>
        /// A canned cloud-status frame built once in the constructor and handed back on every
        /// status request without any broker round trip.
        /// </summary>
        private readonly DoipReceiveMessageRecorder _dummyCloudStatusResponse;
        /// <summary>
        /// Serialized once because the keep-alive payload never changes; its response routing key
        /// embeds this instance's queue name.
        /// </summary>
        private readonly byte[] _keepAliveMessage;
        /// <summary>
        /// Separator for splitting routing keys into segments, for example "42.7.ackal.Q.ui_..."
        /// into five parts.
        /// </summary>
        private readonly string[] _routingKeysplitOptions = {"."};
        private readonly bool _isSecurePort;
        /// <summary>
        /// Keeps the interface-message binding from being added again on every SendInterfaceMessage
        /// call.
        /// </summary>
        private bool _isSubscribedToInterfaceMessages = false;
        /// <summary>
        /// The pending task of the current timeout window; its Status decides whether a new window
        /// may open and whether the next keep-alive may go out.
        /// </summary>
        private Task _timeOutWindow;
        private readonly int _tdsNumber;


        /// <summary>
        /// Every assignment runs OnLastMessageSendOnChanged, so setting this after a keep-alive is
        /// what opens a timeout window.
        /// </summary>
        private DateTime LastMessageSendOn
        {
            get { return _lastMessageSendOn; }
            set
            {
                _lastMessageSendOn = value;
                OnLastMessageSendOnChanged();
            }
        }

        /// <summary>
        /// Every assignment schedules the next keep-alive through
        /// OnLastTimeOutWindowExpiredOnChanged.
        /// </summary>
        private DateTime LastTimeOutWindowExpiredOn
        {
            get { return _lastTimeOutWindowExpiredOn; }
            set
            {
                _lastTimeOutWindowExpiredOn = value;
                OnLastTimeOutWindowExpiredOnChanged();
            }
        }

        public override ConnectionMode SupportedConnectionMode => ConnectionMode.Tunnel;

        public override string IdentificationTag
        {
            // Joins the installation id and the central unit id with a colon, for example 42 and 7
            // give "42:7".
            get { return string.Format("{0}:{1}", _installationId, ProsoftCentralUnitId); }
        }

        /// <summary>
        /// Everything is set up inside the constructor, so a broker that cannot be reached makes
        /// construction throw after logging and disposing. The handshake is sent last, after the
        /// queue is consuming and bound, so its ack cannot arrive before a consumer exists.
        /// </summary>
        public TdsAmqpConnectionManager(string amqpServer, int port, bool isSecurePort, string virutalHostName, NetworkCredential deviceCredentials, long installationId, int tdsNumber, int prosoftCentralUnitId, long deviceId, int tdsKeepAliveFrequancyInSeconds)
            : base(prosoftCentralUnitId)
        {
            // The caller passes seconds and the base class keeps milliseconds, for example 30
            // becomes 30000.
            TdsKeepAliveFrequancyInMiliSeconds = tdsKeepAliveFrequancyInSeconds* 1000;
            _tdsMessageConverter = new BasicTdsMessageConverter();
            int messageLength;
            byte[] tdsCloudConnectionStatus = _tdsMessageConverter.MessageToTDSMessage(new byte[] {0x17, 0x04}, out messageLength);
            _dummyCloudStatusResponse = new DoipReceiveMessageRecorder(tdsCloudConnectionStatus);

            _amqpServer = amqpServer;
            _amqpPort = port;
            _tdsNumber = tdsNumber;
            _isSecurePort = isSecurePort;
            _virtualHostName = virutalHostName;
            _deviceCredentials = deviceCredentials;

            _installationId = installationId;

            // Publish keys have four segments: installation, central unit, protocol tag, device
            // user name. An example is "42.7.doip.user1".
            _routingKeyDoipProtocol = string.Format("{0}.{1}.{2}.{3}", installationId, ProsoftCentralUnitId, "doip", deviceCredentials.UserName);
            _routingKeyKeepAliveProtocol = string.Format("{0}.{1}.{2}.{3}", installationId, ProsoftCentralUnitId, "kal", deviceCredentials.UserName);
            _routingKeyHandShake = string.Format("{0}.{1}.{2}.{3}", installationId, ProsoftCentralUnitId, "p_handshake", deviceCredentials.UserName);
            // Single-segment keys, one per installation, for broadcast report types;
            // Consumer_Received matches them by exact string before it checks the segment count.
            _routingKeyActiveInterfaceTest = string.Format("{0}.ait", installationId);
            _routingKeyUpgradeInterfaceReport = string.Format("{0}.uif", installationId);
            _routingKeyInterfaceMessages = string.Format("{0}.pro", installationId);
            _routingkeyProgramMemmoryReport = string.Format("{0}.mem", installationId);
            // Outgoing messages go to the installation's IN exchange and incoming ones are
            // consumed from its OUT exchange.
            _amqpExchangeSend = string.Format("X.{0}.IN", installationId);
            _amqpExchangeRecieve = string.Format("X.{0}.OUT", installationId);

            // The name is built and the static counter raised in one locked step, so two threads
            // building managers at once cannot share a counter value. For example tds 3, process
            // 1200, installation 42, unit 7, device 99, counter 0 gives "Q.ui_3_1200_42_7_99_0".
            lock (typeof(TdsAmqpConnectionManager))
            {
                _amqpQueueName = string.Format("Q.ui_{0}_{1}_{2}_{3}_{4}_{5}", tdsNumber, System.Diagnostics.Process.GetCurrentProcess().Id, installationId, ProsoftCentralUnitId, deviceId, queueCount);
                queueCount ++;
            }

            // The broker is asked to send the keep-alive ack on a key that ends with this queue
            // name, which the queue-name binding made later in the constructor will catch.
            var keepAliveMessage = new AmqpKeepAliveMessage()
                                   {
                                       RoutingKeyResponse = string.Format("{0}.{1}.ackal.{2}", installationId, prosoftCentralUnitId, _amqpQueueName)

                                   };
            _keepAliveMessage = directAmqpMessageConverter.DirectAmqpMessageToMessage(keepAliveMessage);

            try
            {
                var factory = new ConnectionFactory
                              {
                                  HostName = _amqpServer,
                                  Port = _amqpPort,
                                  UserName = _deviceCredentials.UserName,
                                  Password = _deviceCredentials.Password,
                                  VirtualHost = _virtualHostName
                              };

                // TLS is enabled only for a secure port, with ServerName set to the host so the
                // server certificate is checked against it.
                if (_isSecurePort)
                {
                    var sslOptions = new SslOption
                                     {
                                         Enabled = true,
                                         ServerName = _amqpServer,
                                         Version = SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls
                                     };

                    factory.Ssl = sslOptions;
                }

                _amqpConnection = factory.CreateConnection();
                _amqpChannelOut = _amqpConnection.CreateModel();
                // Declared non-durable, exclusive and auto-delete, so the queue belongs to this
                // connection alone and is removed by the broker once the connection closes.
                _amqpChannelOut.QueueDeclare(_amqpQueueName, false, true, true, null);

                var consumer = new EventingBasicConsumer(_amqpChannelOut);
                consumer.Received += Consumer_Received;

                // Auto-ack is on, so a delivery counts as handled even when Consumer_Received logs
                // an error for it.
                _amqpChannelOut.BasicConsume(_amqpQueueName, true, consumer);
                _amqpChannelIn = _amqpConnection.CreateModel();

                // Connected means the broker link is up; Running is set only after the handshake
                // ack.
                ConnectionStatus = ConnectionStatus.Connected;



                //messages for this device
                _amqpChannelOut.QueueBind(_amqpQueueName, _amqpExchangeRecieve,
                    string.Format("{0}.{1}.{2}.{3}", _installationId, ProsoftCentralUnitId, "*", _amqpQueueName));
                //always receive program mmemory report
                _amqpChannelOut.QueueBind(_amqpQueueName, _amqpExchangeRecieve,  _routingkeyProgramMemmoryReport);


                // SendHandShakeMessage rethrows a publish failure, which reaches the catch below
                // and fails construction.
                SendHandShakeMessage();
                (15000).Delay().ContinueWith(x =>
                                             {
                                                 // A handshake ack sets Running before the
                                                 // Delay(15000) task completes, so this check lets
                                                 // the watchdog pass; while the status is still
                                                 // Connected the manager is disposed. A status
                                                 // already Closed is also skipped.
                                                 if (ConnectionStatus != ConnectionStatus.Connected) return;
                                                 RelayLogStream.OnNext(new LogEntry(Origin.Prosoft, "creation",
                                                     GetType().Name, string.Format("Prosoft did not receive an ack on the handshake message for central unit {0}.", ProsoftCentralUnitId), EventLogEntryType.Warning) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                                                 Dispose();
                                             });
            }
            catch (Exception ex)
            {
                // The error is logged and the instance disposed before rethrowing; OnDisposing
                // checks each AMQP member for null, which covers a failure before they were all
                // created.
                RelayLogStream.OnNext(new LogEntry(Origin.Prosoft, "creation", GetType().Name, string.Format("Prosoft could not set up the amqp connection mananger for central unit {0}. {1}", ProsoftCentralUnitId, ex.Message), ex.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Runs when a timeout window ends. If any delivery arrived since the window opened, it
        /// records the expiry time and so schedules the next keep-alive; otherwise it disposes the
        /// manager.
        /// </summary>
        private void CheckIfConnectionIsAlive()
        {
            if (IsDisposed) return;

            if (_lastRecievedMessage == null)
            {
                //Connection is dead
                Dispose();
                return;
            }

            LastTimeOutWindowExpiredOn = DateTime.Now;
        }

        /// <summary>
        /// Clears the received marker first, so only deliveries that come after this point count as
        /// a sign of life for the window that follows.
        /// </summary>
        private void CreateTimeOutWindow()
        {
            _lastRecievedMessage = null;
            _messageMaker = DateTime.Now;
            _timeOutWindow = 5000.Delay().ContinueWith(x => CheckIfConnectionIsAlive());
        }

        /// <summary>
        /// Errors while closing are swallowed, and the finally block sets Closed whatever happens.
        /// The send methods check that status and return -1 afterwards.
        /// </summary>
        protected override void OnDisposing()
        {
            try
            {
                if (_amqpConnection != null) _amqpConnection.Dispose();
                if (_amqpChannelOut != null) _amqpChannelOut.Dispose();
                if (_amqpChannelIn != null) _amqpChannelIn.Dispose();
            }
            catch (Exception)
            {

            }
            finally
            {
                ConnectionStatus = ConnectionStatus.Closed;
            }
        }

        /// <summary>
        /// A body that is neither ack type is parsed and then dropped without any log entry.
        /// </summary>
        private void ProcessDirectMessages(byte[] message)
        {
            object directAmqpMessage = directAmqpMessageConverter.MessageToDirectAmqpMessage(message);
            if (directAmqpMessage is AckKeepTdsAmqpAliveMessage)
                ProcessKeepAliveAck((AckKeepTdsAmqpAliveMessage)directAmqpMessage);

            if (directAmqpMessage is AckAmqpHandShakeMessage)
                ProcessHandShakeAck((AckAmqpHandShakeMessage)directAmqpMessage);
        }

        /// <summary>
        /// Acks meant for another installation or central unit are ignored. Beyond the log entry,
        /// the delivery itself already kept the timeout window alive.
        /// </summary>
        private void ProcessKeepAliveAck(AckKeepTdsAmqpAliveMessage message)
        {
            if (message.InstallationId != _installationId.ToString()) return;
            if (message.CentralUnitId != ProsoftCentralUnitId.ToString()) return;

            RelayLogStream.OnNext(new LogEntry(Origin.Prosoft, "creation", GetType().Name, string.Format("Prosoft recieved ack on keep alive for central unit {0}.", ProsoftCentralUnitId), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
        }

        /// <summary>
        /// The ack's content is not checked. Any handshake ack moves the status to Running, which
        /// stops the constructor's watchdog from disposing, and sends the first keep-alive that
        /// starts the timeout cycle.
        /// </summary>
        private void ProcessHandShakeAck(AckAmqpHandShakeMessage message)
        {

            ConnectionStatus = ConnectionStatus.Running;
            SendKeepAliveMessage();
        }

        /// <summary>
        /// Wraps the raw body as a frame for the base class's DOIP handling.
        /// </summary>
        private void ProcessMessageDoip(byte[] message)
        {
            var doipRecord = new DoipReceiveMessageRecorder(message);
            base.ProcessMessageDoip(doipRecord);
        }

        /// <summary>
        /// Replies to interface messages arrive on the installation-wide interface key, so the
        /// queue is bound to it the first time one is sent and the flag stops the bind from
        /// repeating.
        /// </summary>
        protected override int SendInterfaceMessage(TdsPortCommands command, byte cen, byte bus, byte nr, byte[] data)
        {
            if (!_isSubscribedToInterfaceMessages)
            {
                _amqpChannelOut.QueueBind(_amqpQueueName, _amqpExchangeRecieve,_routingKeyInterfaceMessages);
                _isSubscribedToInterfaceMessages = true;
            }
            return base.SendInterfaceMessage(command, cen, bus, nr, data);
        }

        /// <summary>
        /// Subscribes to or unsubscribes from function-log traffic by changing queue bindings, then
        /// lets the base class send the request. State 0 unbinds and any other value binds. If a
        /// binding call fails, the manager disposes itself and returns -1.
        /// </summary>
        public override int SendFunctionLog(int Fnc, int State)
        {
            lock (this)
            {
                if (IsDisposed || ConnectionStatus == ConnectionStatus.Closed) return -1;
                try
                {
                    switch (Fnc)
                    {
                        // 254 changes no binding here, and 255 is handled below with a key that
                        // names the central unit.
                        case 254:
                        case 255:
                            break;
                        default:
                            {
                                // The pattern fills installation and function and leaves the
                                // second segment wild. For example installation 42, Fnc 7, State 1
                                // binds "42.*.7.*".
                                if (State == 0)
                                    _amqpChannelOut.QueueUnbind(_amqpQueueName, _amqpExchangeRecieve, string.Format("{0}.*.{2}.*", _installationId, ProsoftCentralUnitId, Fnc), null);
                                else
                                    _amqpChannelOut.QueueBind(_amqpQueueName, _amqpExchangeRecieve, string.Format("{0}.*.{2}.*", _installationId, ProsoftCentralUnitId, Fnc));
                            }
                            break;
                    }

                    // For 255 the key names this central unit, for example "42.7.255.*".
                    if (Fnc == 255)
                    {
                        if (State == 0)
                            _amqpChannelOut.QueueUnbind(_amqpQueueName, _amqpExchangeRecieve, string.Format("{0}.{1}.{2}.*", _installationId, ProsoftCentralUnitId, Fnc), null);
                        else
                            _amqpChannelOut.QueueBind(_amqpQueueName, _amqpExchangeRecieve, string.Format("{0}.{1}.{2}.*", _installationId, ProsoftCentralUnitId, Fnc));
                    }
                }
                catch (Exception ex)
                {
                    RelayLogStream.OnNext(new LogEntry(Origin.Prosoft, "sent amqp function log message", GetType().Name, string.Format("Failed to bind to function log amqp message for central unit {0}. {1}", ProsoftCentralUnitId, ex.Message), ex.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                    try
                    {
                        Dispose();
                    }
                    catch (Exception)
                    {

                    }
                    return -1;
                }

                // Reached only when the binding change worked or nothing needed changing.
                return base.SendFunctionLog(Fnc, State);
            }
        }

        protected override void SendLicenseMessage(DoipReceiveMessageRecorder licenseRequest)
        {
            
        }

        /// <summary>
        /// Wraps the payload through the TDS converter and publishes it on the DOIP key to the IN
        /// exchange. It returns 0 on success and -1 when the manager is closed or publishing fails.
        /// </summary>
        private int SendMessageToAmqp(byte[] bytes)
        {
            if (IsDisposed || ConnectionStatus == ConnectionStatus.Closed) return -1;
            try
            {
                int iDummy;
                _amqpChannelIn.BasicPublish(_amqpExchangeSend, _routingKeyDoipProtocol, null, _tdsMessageConverter.MessageToTDSMessage(bytes, out iDummy));
                RelayLogStream.OnNext(new LogEntry(Origin.Prosoft, "sent amqp message", GetType().Name, string.Format("Prosoft sent new amqp message to central unit {0} with routing key {1}", ProsoftCentralUnitId, _routingKeyDoipProtocol), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                return 0;
            }
            catch (ThreadInterruptedException tie)
            {
                RelayLogStream.OnNext(new LogEntry(Origin.Prosoft, "sent amqp message", GetType().Name, string.Format("Failed to sent new amqp message to central unit {0} with routing key {1}. {2}", ProsoftCentralUnitId, _routingKeyDoipProtocol, tie.Message), tie.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                return -1;
            }
            catch (Exception exe)
            {
                RelayLogStream.OnNext(new LogEntry(Origin.Prosoft, "sent amqp message", GetType().Name, string.Format("Failed to sent new amqp message to central unit {0} with routing key {1}. {2}", ProsoftCentralUnitId, _routingKeyDoipProtocol, exe.Message), exe.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                try
                {
                    Dispose();
                }
                catch (Exception)
                {
                    
                }
                return -1;
            }

        }

        /// <summary>
        /// Holds the instance lock so a DOIP publish cannot run at the same time as a handshake, a
        /// keep-alive or a binding change.
        /// </summary>
        protected override int SendMessageToTDS(byte[] messageAsBytes)
        {
            lock (this)
            {
                return SendMessageToAmqp(messageAsBytes);
            }
        }

        public override void SendRequestCloudStatusMessage()
        {
            // Answers at once from the canned frame built in the constructor.
            OnCloudConnectionStatusReport(_dummyCloudStatusResponse);
        }

        /// <summary>
        /// The handshake carries a fixed protocol version and the TDS number, for example "TDS3",
        /// and asks for the ack on a key that ends with this queue name.
        /// </summary>
        private void SendHandShakeMessage()
        {
            lock (this) 
            {
                if (IsDisposed) return;

                var handShakeMessage = new AmqpHandShakeMessage()
                                       {
                                           RoutingKeyResponse = string.Format("{0}.{1}.ackhandshake.{2}", _installationId, ProsoftCentralUnitId, _amqpQueueName),
                                           ProtocolVersion = "1.0",
                                           TdsNumber = "TDS" +  _tdsNumber
                                       };
                byte[] handshakeMessageBytes = directAmqpMessageConverter.DirectAmqpMessageToMessage(handShakeMessage);
            
                try
                {
                    _amqpChannelIn.BasicPublish(_amqpExchangeSend, _routingKeyHandShake, null, handshakeMessageBytes);
                    RelayLogStream.OnNext(new LogEntry(Origin.Prosoft, "sent amqp message", GetType().Name, string.Format("Prosoft sent new amqp message to central unit {0} with routing key {1}", ProsoftCentralUnitId, _routingKeyHandShake), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                }
                catch (Exception exe)
                {
                    RelayLogStream.OnNext(new LogEntry(Origin.Prosoft, "sent amqp message", GetType().Name, string.Format("Failed to sent new amqp message to central unit {0} with routing key {1}. {2}", ProsoftCentralUnitId, _routingKeyHandShake, exe.Message), exe.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                    throw;
                }
            }
        }

        /// <summary>
        /// Records the payload as the last one sent, publishes it, and then sets LastMessageSendOn,
        /// which opens a timeout window. The Monitor lock is re-entrant, so the property handler
        /// can take the same lock again.
        /// </summary>
        private void SendKeepAliveMessage()
        {
            lock (this)
            {
                try
                {
                    if (IsDisposed) return;

                    _lastSendMessage = _keepAliveMessage;
                    _amqpChannelIn.BasicPublish(_amqpExchangeSend, _routingKeyKeepAliveProtocol, null, _keepAliveMessage);
                    RelayLogStream.OnNext(new LogEntry(Origin.Prosoft, "sent amqp message", GetType().Name, string.Format("Prosoft sent new amqp message to central unit {0} with routing key {1}", ProsoftCentralUnitId, _routingKeyKeepAliveProtocol), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                    // Only set after a successful publish, so a failed keep-alive opens no window.
                    // The catch below disposes the manager instead.
                    LastMessageSendOn = DateTime.Now;
                }
                catch (Exception exe)
                {
                    RelayLogStream.OnNext(new LogEntry(Origin.Prosoft, "sent amqp message", GetType().Name, string.Format("Failed to sent new amqp message to central unit {0} with routing key {1}. {2}", ProsoftCentralUnitId, _routingKeyKeepAliveProtocol, exe.Message), exe.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                    try
                    {
                        Dispose();
                    }
                    catch (Exception)
                    {
                        
                    }
                }
            }
        }

        /// <summary>
        /// The bind runs on every call. Binding a queue again with the same key and exchange adds
        /// no second binding, so the repeat does no harm.
        /// </summary>
        public override int SendInterfaceGet(byte cen, byte bus, byte adres)
        {
            //interface message handler should allways be active
            _amqpChannelOut.QueueBind(_amqpQueueName, _amqpExchangeRecieve,_routingKeyActiveInterfaceTest);
            return base.SendInterfaceGet(cen, bus, adres);
        }

        public override int SendInterfaceUpgrade(byte cen, byte bus, byte nr, short param)
        {
            //interface message handler should allways be active
            _amqpChannelOut.QueueBind(_amqpQueueName, _amqpExchangeRecieve, _routingKeyUpgradeInterfaceReport);
            return base.SendInterfaceUpgrade(cen, bus, nr, param);
        }

        public override int SendInterfaceGet(byte bus)
        {
            //interface message handler should allways be active
            _amqpChannelOut.QueueBind(_amqpQueueName, _amqpExchangeRecieve,_routingKeyActiveInterfaceTest);
            return base.SendInterfaceGet(bus);
        }

        /// <summary>
        /// Any delivery first refreshes the received marker. Exact installation-wide keys are
        /// handled next, then four-or-more-segment keys: a numeric third segment, such as
        /// "42.7.12.x", means a DOIP frame; a key that contains this queue name, such as
        /// "42.7.ackal.Q.ui_...", means a direct ack. All errors are logged and swallowed so the
        /// consumer keeps running.
        /// </summary>
        private void Consumer_Received(object sender, BasicDeliverEventArgs e)
        {
            try
            {
                _lastRecievedMessage = e.Body.ToArray();

                var routingKeyParts = e.RoutingKey.Split(_routingKeysplitOptions, StringSplitOptions.RemoveEmptyEntries);

                // Keys with fewer than three segments are allowed only when they match an
                // installation-wide key; this keeps the index into the second segment below within
                // bounds.
                if (routingKeyParts.Length < 3 && e.RoutingKey != _routingKeyActiveInterfaceTest && e.RoutingKey != _routingKeyUpgradeInterfaceReport && e.RoutingKey != _routingKeyInterfaceMessages && e.RoutingKey!=_routingkeyProgramMemmoryReport)
                    throw new ArgumentException(string.Format("Recieved and invalid routing key from amqp message, protocoll identification impossible. RoutingKey={0}", e.RoutingKey));

                if (e.RoutingKey == _routingKeyActiveInterfaceTest)
                {
                    ProcessMessageDoip(e.Body.ToArray());
                    return;
                }
                if (e.RoutingKey == _routingKeyUpgradeInterfaceReport)
                {
                    ProcessMessageDoip(e.Body.ToArray());
                    return;
                }
                if (e.RoutingKey == _routingKeyInterfaceMessages)
                {
                    ProcessMessageDoip(e.Body.ToArray());
                    return;
                }
                if (e.RoutingKey == _routingkeyProgramMemmoryReport)
                {
                    ProcessMessageDoip(e.Body.ToArray());
                    return;
                }
                // The second segment has to be numeric in both branches below. For a direct ack
                // that is the central unit id.
                int interfaceNumber = 0;
                int userId;
                var convertedUserId = int.TryParse(routingKeyParts[1], out userId);
                // The numeric-third-segment test comes first, so a direct ack reaches the second
                // branch only because its protocol tag such as "ackhandshake" is not a number.
                if (routingKeyParts.Length > 2 && routingKeyParts[0] == _installationId.ToString() && convertedUserId && int.TryParse(routingKeyParts[2], out interfaceNumber))
                    ProcessMessageDoip(e.Body.ToArray());
                else if (routingKeyParts.Length > 3 && routingKeyParts[0] == _installationId.ToString() && convertedUserId && e.RoutingKey.Contains(_amqpQueueName))
                    ProcessDirectMessages(e.Body.ToArray());
                else
                    throw new ArgumentException(string.Format("Cannot identify protocol from amqp message. RoutingKey={0}", e.RoutingKey));
            }
            catch (Exception exe)
            {
                RelayLogStream.OnNext(new LogEntry(Origin.Prosoft, "recieve message", GetType().Name, string.Format("Prosoft could not parse incomming message with key {0}. {1}", e.RoutingKey, exe.Message), exe.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
            }
        }

        /// <summary>
        /// Opens a new window only when none exists or the last one has finished, so a keep-alive
        /// sent while a window is still pending does not restart it.
        /// </summary>
        private void OnLastMessageSendOnChanged()
        {
            lock (this)
            {
                if (_timeOutWindow != null && _timeOutWindow.Status < TaskStatus.RanToCompletion)
                    return;

                CreateTimeOutWindow();
            }
        }

        /// <summary>
        /// Waits for the Delay(8000) task and then sends a keep-alive if the current window has
        /// finished. So while deliveries keep arriving, keep-alives go out about every 5000 plus
        /// 8000 delay units.
        /// </summary>
        private void OnLastTimeOutWindowExpiredOnChanged()
        {
            (8000).Delay().ContinueWith(x =>
            {
                if (_timeOutWindow == null || _timeOutWindow.Status > TaskStatus.Running)
                    SendKeepAliveMessage();
            });
        }
    }

    /// <summary>
    /// Holds one raw frame. Byte 1 is either a short length or the flag 0xFF. With the flag, bytes
    /// 2 and 3 hold a 16-bit size, the command is at byte 4 and the data starts at byte 5.
    /// Otherwise the command is at byte 2 and the data starts at byte 3. The last byte is always
    /// the checksum.
    /// </summary>
    public sealed class DoipReceiveMessageRecorder
    {
        private List<byte> _recBuff;

        public DoipReceiveMessageRecorder()
        {
            _recBuff = new List<byte>();
        }

        public DoipReceiveMessageRecorder(byte[] fullMessage)
        {
            _recBuff = new List<byte>(fullMessage);
        }

        /// <summary>
        /// Leaves out the header and the trailing checksum. For example a short frame of 6 bytes
        /// returns bytes 3 and 4.
        /// </summary>
        public byte[] GetData()
        {
            if (IsLongMessage)
                return _recBuff.GetRange(5, _recBuff.Count - 6).ToArray();
            return _recBuff.GetRange(3, _recBuff.Count - 4).ToArray();
        }

        public void Add(byte b)
        {
            _recBuff.Add(b);
        }

        public bool IsHeaderReceived
        {
            get
            {
                // The length byte is needed first. A long frame also needs its two size bytes, so
                // it needs four bytes in all.
                if (_recBuff.Count < 2) return false;
                if (IsLongMessage)
                    return _recBuff.Count >= 4;
                return true;
            }
        }

        public bool IsFirstDataByteReceived
        {
            get
            {
                if (!IsHeaderReceived) return false;
                if (IsLongMessage)
                    return _recBuff.Count > 5;
                return _recBuff.Count > 2;
            }
        }

        public bool IsMessageReceivedCompletely
        {
            get
            {
                // A short frame is complete once the count goes past its length byte, for example
                // a length byte of 5 needs 6 bytes. A long frame compares the count against the
                // 16-bit size from bytes 2 and 3.
                if (_recBuff.Count <= 2) return false;
                if (!IsLongMessage)
                    return _recBuff.Count > _recBuff[1];
                if (_recBuff.Count <= 4) return false;
                short packetSize = NumberHelper.BytesToShort(_recBuff[2], _recBuff[3]);
                return _recBuff.Count > NumberHelper.BytesToShort(_recBuff[2], _recBuff[3]);
            }
        }

        /// <summary>
        /// Adds every byte except the last into a byte that wraps past 255 and compares the sum
        /// with the last byte. For example 0x10, 0x03, 0x01 and 0x14 pass because 0x10 + 0x03 +
        /// 0x01 = 0x14. On an empty buffer the final index read throws.
        /// </summary>
        public bool IsValidMessage()
        {
            byte checksum = 0;
            for (int i = 0; i < _recBuff.Count - 1; i++)
                checksum += _recBuff[i];

            if (checksum == _recBuff[_recBuff.Count - 1])
                return true;
            return false;
        }

        /// <summary>
        /// Reads the command byte at offset 4 for long frames and offset 2 for short ones. It
        /// throws if the buffer is not that long yet.
        /// </summary>
        public TdsPortCommands TdsPortCommand
        {
            get
            {
                if (IsLongMessage)
                    return (TdsPortCommands)_recBuff[4];
                return (TdsPortCommands)_recBuff[2];
            }
        }

        private bool IsLongMessage
        {
            get
            {
                // With fewer than two bytes the length byte is missing, so the frame counts as
                // short.
                if (_recBuff.Count < 2) return false;
                return _recBuff[1] == 0xFF;
            }
        }
    }
}
