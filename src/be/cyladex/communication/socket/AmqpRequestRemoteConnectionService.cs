/*
 * Requests a reverse tunnel from a central unit over AMQP and returns a task that finishes when
 * the unit's acknowledgement arrives. The constructor opens a connection and channel and declares
 * a private queue. If that first attempt is interrupted, it registers the device and tries once
 * more. SendRequestForRemoteConnectionAsync makes a fresh TaskCompletionSource, binds the queue to
 * the acknowledgement routing key, publishes the request and starts DoAckTimeout as a background
 * watcher. Consumer_Received completes the task on the acknowledgement and cancels the shared
 * token. DoAckTimeout faults the task when the deadline passes, and cancels it if the token fires
 * first, such as on Dispose.
 */
using be.cyladex.communication.Interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Exceptions;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Subjects;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace be.cyladex.communication.socket
{
    public sealed class AmqpRequestRemoteConnectionService : IRequestRemoteConnectionService, ILogProvider, IDisposable
    {
        #region attributes

        /// <summary>
        /// Shared by every instance in the process and read and incremented only under the type
        /// lock in the constructor, so each instance gets a different queue name suffix.
        /// </summary>
        private static int queueCount = 0;
        private readonly int _prosoftCentralUnitId;
        private string _amqpQueueName;
        private readonly string _amqpServer;
        private readonly int _amqpPort;
        private readonly string _virtualHostName;
        private readonly string _routingKeyRequestTunnel;
        private readonly string _routingKeyAckRequestTunnel;
        private readonly string _amqpExchangeSend;
        private readonly string _amqpExchangeRecieve;
        private readonly NetworkCredential _deviceCredentials;
        private readonly long _installationId;
        private readonly byte[] _dummyMessageBody;
        private readonly bool _isSecurePort;
        private readonly TimeSpan _timeOut;
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();
        /// <summary>
        /// Replaced on each SendRequestForRemoteConnectionAsync call; DoAckTimeout,
        /// Consumer_Received and the send path all complete this same instance, and whichever
        /// finishes it first wins.
        /// </summary>
        private TaskCompletionSource<bool> _taskCompleten;
        /// <summary>
        /// Holds the deadline (send time plus _timeOut), not the moment of sending.
        /// </summary>
        private DateTime _requestSendTimeStamp;
        private Task _timeOutTask;
        private IRegisterAmqpService _registerAmqpService;
        private IConnection _requestAmqpConnection;
        private IModel _requestAmqpSession;

        /// <summary>
        /// The 30-second replay window lets a subscriber that attaches right after construction
        /// still see the entries logged inside the constructor.
        /// </summary>
        private ReplaySubject<LogEntry> _relayLogStream =
            new ReplaySubject<LogEntry>(window: TimeSpan.FromSeconds(30));

        #endregion attributes

        #region properties

        public bool IsDisposed { get; set; }

        public IObservable<LogEntry> LogStream
        {
            get { return _relayLogStream; }
        }

        #endregion properties

        #region constructors

        public AmqpRequestRemoteConnectionService(IRegisterAmqpService registerToAmqpService,
            string amqpServer, int port, bool isSecurePort, string virutalHostName, NetworkCredential deviceCredentials, long installationId,
            int tdsNumber, int prosoftCentralUnitId, long deviceId, TimeSpan timeOut)
        {
            _installationId = installationId;
            _prosoftCentralUnitId = prosoftCentralUnitId;
            _dummyMessageBody = Encoding.ASCII.GetBytes("Open".ToCharArray());
            _registerAmqpService = registerToAmqpService;
            _deviceCredentials = deviceCredentials;
            _amqpServer = amqpServer;
            _amqpPort = port;
            _virtualHostName = virutalHostName;
            _isSecurePort = isSecurePort;
            _timeOut = timeOut;
            // Example: installation 5, central unit 7 and user "u" give request key
            // "5.7.request_tunnel.u", ack key "5.7.ack_request_tunnel", send exchange "X.5.IN" and
            // receive exchange "X.5.OUT".
            _routingKeyRequestTunnel = $"{installationId}.{prosoftCentralUnitId}.{"request_tunnel"}.{deviceCredentials.UserName}";
            _routingKeyAckRequestTunnel = $"{installationId}.{prosoftCentralUnitId}.ack_request_tunnel";
            _amqpExchangeSend = $"X.{installationId}.IN";
            _amqpExchangeRecieve = $"X.{installationId}.OUT";

            // Locking on the type makes reading and incrementing the static counter atomic across
            // instances built on different threads.
            lock (typeof(AmqpRequestRemoteConnectionService))
            {
                // Example: tdsNumber 3, process 1200, installation 5, unit 7, user "u", device 9
                // and counter 0 give "Q.ui_3_1200_5_7_u_9R0"; the process id and the counter keep
                // names apart between processes and between instances.
                _amqpQueueName = $@"Q.ui_{tdsNumber}_{System.Diagnostics.Process.GetCurrentProcess().Id}_{installationId}_{_prosoftCentralUnitId}_{deviceCredentials.UserName}_{deviceId}R{queueCount}";
                queueCount++;
                //elements not allowd in queue name #.{}~[] / \ %
            }
            var factory = new ConnectionFactory()
            {
                HostName = _amqpServer,
                Port = _amqpPort,
                UserName = _deviceCredentials.UserName,
                Password = _deviceCredentials.Password,
                VirtualHost = _virtualHostName
            };

            // Only secure ports get TLS; ServerName is the broker host name that the server
            // certificate is checked against.
            if (_isSecurePort)
            {
                var sslOption = new SslOption()
                {
                    Enabled = true,
                    ServerName = _amqpServer,
                    Version = SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls
                };
                factory.Ssl = sslOption;
            }

            // Exceptions thrown inside the OperationInterruptedException handler are not caught by
            // the later catch (Exception) of the same try, so a failed retry leaves the
            // constructor after one log entry.
            try
            {
                CreateSession(factory);
                _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                                 module: "Connection",
                                                 classname: this.GetType().Name,
                                                 message: $"Created AMQP session to request tunnel for installation {installationId} and central unit {_prosoftCentralUnitId}",
                                                 type: EventLogEntryType.Information)
                                                 { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });
            }
            catch (OperationInterruptedException e)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                                 module: "Connection",
                                                 classname: this.GetType().Name,
                                                 message: $"Failed to create AMQP session to request tunnel for installation {installationId} and central unit {_prosoftCentralUnitId}. {e.Message}",
                                                 stackTrace: e.StackTrace,
                                                type: EventLogEntryType.Warning)
                                                 { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });
                //Retry connection
                try
                {
                    // Re-registers the device with the broker before the single retry; if
                    // registration or the second CreateSession fails, the constructor throws and
                    // no instance is returned.
                    _registerAmqpService.RegisterToAmqp();
                    CreateSession(factory);
                }
                catch (Exception er)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                    module: "Connection",
                                    classname: this.GetType().Name,
                                    message: $"Failed to register device to AMQP server for installation {_installationId}. {er.Message}",
                                    stackTrace: er.StackTrace,
                                    type: EventLogEntryType.Error)
                                    { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });
                    throw;
                }
            }
            catch (Exception e)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                                 module: "Connection",
                                                 classname: this.GetType().Name,
                                                 message: $"Failed to create AMQP session to request tunnel for installation {installationId} and central unit {_prosoftCentralUnitId}. {e.Message}",
                                                 stackTrace: e.StackTrace,
                                                type: EventLogEntryType.Warning)
                                                 { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });
                throw;
            }
        }

        /// <summary>
        /// Opens one connection and one channel and overwrites the fields, so a retry replaces
        /// whatever the failed attempt left behind.
        /// </summary>
        private void CreateSession(ConnectionFactory factory)
        {
            _requestAmqpConnection = factory.CreateConnection();
            _requestAmqpSession = _requestAmqpConnection.CreateModel();
            // The queue is exclusive and auto-delete, so the broker drops it when this connection
            // closes; the returned name is stored because the broker reports the name actually
            // declared.
            _amqpQueueName = _requestAmqpSession.QueueDeclare(queue: _amqpQueueName, durable: false, exclusive: true, autoDelete: true).QueueName;

            var consumerRelay = new EventingBasicConsumer(_requestAmqpSession);
            consumerRelay.Received += Consumer_Received;
            // autoAck is true, so every delivery counts as acknowledged on arrival and
            // Consumer_Received cannot reject or requeue it.
            _requestAmqpSession.BasicConsume(_amqpQueueName, true, consumerRelay);
        }

        #endregion constructors

        #region destructors

        /// <summary>
        /// A call that finds another thread already inside Dispose returns at once without waiting
        /// for it.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
                return;

            bool lockWasTaken = false;
            Monitor.TryEnter(this, ref lockWasTaken);

            if (!lockWasTaken)
                return;

            try
            {
                // Cancelling wakes a running DoAckTimeout, which then cancels a still-pending
                // request task.
                this._tokenSource.Cancel();
                if (_requestAmqpSession != null)
                    if (_requestAmqpSession.IsOpen)
                        _requestAmqpSession.Dispose();
                if (_requestAmqpConnection != null)
                    if (_requestAmqpConnection.IsOpen)
                        _requestAmqpConnection.Dispose();
            }
            finally
            {
                // Completing the log subject ends every LogStream subscription even when closing
                // the channel or connection throws.
                _relayLogStream.OnCompleted();
                Monitor.Exit(this);
                IsDisposed = true;
            }
        }

        #endregion destructors

        #region methods

        /// <summary>
        /// Captures the current TaskCompletionSource and polls about every 5 seconds until the ack
        /// arrives, the deadline passes or the token is cancelled. Example: with a 30-second
        /// timeout the TimeoutException is raised between 30 and 35 seconds after sending.
        /// </summary>
        private void DoAckTimeout()
        {
            var pending = _taskCompleten;
            try
            {
                while (!this._tokenSource.Token.IsCancellationRequested)
                {
                    // An ack already set by Consumer_Received ends the watcher quietly.
                    if (_taskCompleten.Task.Status == TaskStatus.RanToCompletion)
                        return;

                    if (DateTime.Now > _requestSendTimeStamp)
                    {
                        _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                          module: "Connection",
                                          classname: this.GetType().Name,
                                          message: $"Timeout reached for receiving the ack from installation {_installationId} central unit {_prosoftCentralUnitId} to open the reverse tunnel. Handshake was send from prosoft to the broker but prosoft did not recieve an acknowlidge in time from the central unit through the broker",
                                          type: EventLogEntryType.Warning)
                                          { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });
                        // Caught below, so the timeout surfaces only as the faulted task returned
                        // by SendRequestForRemoteConnectionAsync.
                        throw new TimeoutException("Prosoft send a request tunnel message to the broker but did not recieve an ack from the central unit through the broker in a timely fashion.");
                    }

                    // WaitOne returns true only when the token is cancelled, and false after the
                    // 5-second wait, which starts another pass of the loop.
                    bool timedout = this._tokenSource.Token.WaitHandle.WaitOne(5000);
                    if (timedout)
                    {
                        // TrySetCanceled does nothing when the ack already completed the task,
                        // since Consumer_Received also cancels the token right after setting the
                        // result.
                        pending.TrySetCanceled();
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // The IsCompleted check keeps SetException from throwing when the task already
                // finished in the meantime.
                if (!_taskCompleten.Task.IsCompleted)
                    _taskCompleten.SetException(e);
            }
        }

        /// <summary>
        /// Binding comes before publishing so that an ack sent right after the request already has
        /// a route into this queue. Any failure is rethrown to SendRequestForRemoteConnectionAsync,
        /// which turns it into a faulted task.
        /// </summary>
        private void RequestToOpenTunnel(CentralConnectionStatusInfo statusInfo)
        {
            try
            {

                _requestAmqpSession.QueueBind(_amqpQueueName, _amqpExchangeRecieve, _routingKeyAckRequestTunnel);

                _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                  module: "Connection",
                                  classname: this.GetType().Name,
                                  message: $"Start listining for ack tunnel messages from installation {_installationId} central unit {_prosoftCentralUnitId}. routingKey = {_routingKeyAckRequestTunnel}",
                                  type: EventLogEntryType.Information)
                                  { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });

                _requestAmqpSession.BasicPublish(exchange: _amqpExchangeSend,
                                                          routingKey: _routingKeyRequestTunnel,
                                                          basicProperties: null,
                                                          body: Encoding.ASCII.GetBytes(new[] { 'A' }));

                _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                  module: "sent amqp message",
                                  classname: this.GetType().Name,
                                  message: $"Prosoft sent new amqp message to central unit { _prosoftCentralUnitId} with routing key {_routingKeyRequestTunnel}",
                                  type: EventLogEntryType.Information)
                                  { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });

                _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                  module: "Connection",
                                  classname: this.GetType().Name,
                                  message: $"Transmitted request tunnel message for installation {_installationId} and central unit {_prosoftCentralUnitId}",
                                  type: EventLogEntryType.Information)
                                  { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });

                statusInfo.CurrentState = State.HandShakeRequestOpenTunnel;

                // The deadline is set and the watcher started only after a successful publish, so
                // a failed send never starts DoAckTimeout.
                _requestSendTimeStamp = DateTime.Now.Add(_timeOut);
                _timeOutTask = Task.Factory.StartNew(DoAckTimeout, _tokenSource.Token, TaskCreationOptions.None, TaskScheduler.Default);
            }
            catch (OperationInterruptedException e)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                 module: "Connection",
                                 classname: this.GetType().Name,
                                 message: $"Failed to create AMQP session to request tunnel for installation {_installationId} and central unit {_prosoftCentralUnitId}. {e.Message}",
                                 stackTrace: e.StackTrace,
                                 type: EventLogEntryType.Warning)
                                 { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });

                _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                 module: "Connection",
                                 classname: this.GetType().Name,
                                 message: $"Registering device to installation {_installationId} and central unit {_prosoftCentralUnitId}.",
                                 type: EventLogEntryType.Information)
                                 { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });

                try
                {
                    // Re-registers the device so that a later request can succeed; the current
                    // request still fails, with the register error if registering fails and
                    // otherwise with the original interruption.
                    _registerAmqpService.RegisterToAmqp();
                }
                catch (Exception er)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                    module: "Connection",
                                    classname: this.GetType().Name,
                                    message: $"Failed to register device to AMQP server for installation {_installationId}. {er.Message}",
                                    stackTrace: er.StackTrace,
                                    type: EventLogEntryType.Error)
                                    { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });
                    throw;
                }
                throw;
            }
            catch (Exception e)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                  module: "sent amqp message",
                                  classname: this.GetType().Name,
                                  message: $@"Failed to sent new amqp message to central unit { _prosoftCentralUnitId} with routing key {_routingKeyRequestTunnel}. Please check if current brokers are up and running. {e.Message}",
                                  stackTrace: e.StackTrace,
                                  type: EventLogEntryType.Error)
                                  { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });

                _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                  module: "Connection",
                                  classname: this.GetType().Name,
                                  message: $"Failed to transmit request tunnel message for installation {_installationId} and central unit {_prosoftCentralUnitId}. {e.Message}",
                                  stackTrace: e.StackTrace,
                                  type: EventLogEntryType.Error)
                                  { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });
                throw;
            }
        }

        /// <summary>
        /// Never throws for send failures: an ack gives a result of true, while a send error or
        /// timeout faults the task and Dispose can cancel it. Calling again before the previous
        /// task finishes swaps in a new completion source that the running watcher and the consumer
        /// will also act on.
        /// </summary>
        public Task SendRequestForRemoteConnectionAsync(CentralConnectionStatusInfo statusInfo)
        {
            statusInfo.CurrentState = State.SendingRequestOpenTunnel;
            // Created before the send so that Consumer_Received and the catch below always have a
            // completion source to complete.
            _taskCompleten = new TaskCompletionSource<bool>();

            try
            {
                RequestToOpenTunnel(statusInfo);
            }
            catch (Exception e)
            {
                _taskCompleten.SetException(e);
            }
           
            return this._taskCompleten.Task;
        }

        /// <summary>
        /// Runs on the client's consumer thread; deliveries with another routing key, or arriving
        /// after the request is already complete, are ignored.
        /// </summary>
        private void Consumer_Received(object sender, BasicDeliverEventArgs e)
        {
            try
            {
                if (e.RoutingKey == _routingKeyAckRequestTunnel && !_taskCompleten.Task.IsCompleted)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                      module: "Connection",
                                      classname: this.GetType().Name,
                                      message: $"Recieved ack on request tunnel message for installation {_installationId} and central unit {_prosoftCentralUnitId}. routingKey = {e.RoutingKey}",
                                      type: EventLogEntryType.Information)
                                      { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });
                    _taskCompleten.SetResult(true);
                    // Cancelling the shared token ends DoAckTimeout at its next wait instead of
                    // leaving it to poll until the deadline.
                    _tokenSource.Cancel();
                }
            }
            catch(Exception recieveExcp)
            {
                // Any exception is logged and swallowed so that one bad delivery does not affect
                // later ones.
                _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                  module: "Connection",
                                  classname: this.GetType().Name,
                                  message: $"Failed to parse new AMQP message for installation {_installationId} and central unit {_prosoftCentralUnitId}. {recieveExcp.Message}",
                                  stackTrace: recieveExcp.StackTrace,
                                  type: EventLogEntryType.Error)
                                  { CentralUnitIdentifier = _prosoftCentralUnitId.ToString() });
            }
        }
        #endregion methods
    }
}
