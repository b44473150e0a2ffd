/*
 * Base class for a connection to a TDS central unit. It builds outgoing requests as byte arrays
 * that start with a command byte, and it turns incoming DOIP messages into events, log entries and
 * status changes. Subclasses supply the transport through SendMessageToTDS and SendLicenseMessage,
 * and pass each received message to ProcessMessageDoip, which checks it and dispatches on its
 * TdsPortCommands value to the protected On handlers. GetInterfaceInfos and GetReportMessageAsyncT
 * each pair a send with a one-shot event handler and a 10-second timer that cancels the task. Log
 * entries from this class and its subclasses all go into one ReplaySubject exposed as LogStream,
 * which Dispose completes.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using be.cyladex.communication.Messages;
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.MessageConverters;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.Extensions;
using TaskEx = System.Threading.Tasks.Task;

namespace be.cyladex.communication.socket
{
    /// <summary>
    /// Represents a TCP/IP client which connects to the TDS
    /// </summary>
    public abstract class TdsBaseConnectionMananger : IDisposable, ILogProvider, INotifyPropertyChanged, ITdsConnectionService
    {
        private readonly RawByteMessageConverter<LicenseResultMessage> _licenceResultMessageConverter = new RawByteMessageConverter<LicenseResultMessage>();
        private readonly RawByteMessageConverter<InterfaceMemoryProgressReportMessage> _interfaceMemoryProgressMessageConverter = new RawByteMessageConverter<InterfaceMemoryProgressReportMessage>();
        readonly RawByteMessageConverter<InterfaceInfoMessage> _interfaceInfoMessageConverter = new RawByteMessageConverter<InterfaceInfoMessage>();
        RawByteMessageConverter<SubscribeInterfaceMessage> _subscribeInterfaceMessageConverter = new RawByteMessageConverter<SubscribeInterfaceMessage>();
        /// <summary>
        /// Cache of RawByteMessageConverter&lt;T&gt; instances keyed by T, filled lazily by
        /// GetReportMessageAsyncT so that each report type gets one converter for the life of the
        /// connection.
        /// </summary>
        private Dictionary<Type,object> _converterDictonary = new Dictionary<Type, object>();

        public event ExtReportEventHandler ExtReport;
        public event TDSPortReportEventHandler InterfaceReport;
        public event TDSPortReportEventHandler UpgradeReport;
        public event TDSPortReportEventHandler InterfaceMessageReport;
        public event LogReportEventHandler LogReport;
        public event PropertyChangedEventHandler PropertyChanged;
        public event TDSPortReportEventHandler CloudStatusReport;
        public event InterfaceMessageListEventHandler InterfaceMessageListReport;
        public event InterfaceMemoryProgressEventHandler InterfaceMemoryProgressReport;
        /// <summary>
        /// The replay window is ten seconds, so a subscriber that attaches to LogStream shortly
        /// after an entry was pushed still receives it.
        /// </summary>
        private ReplaySubject<LogEntry> _relayLogStream = new ReplaySubject<LogEntry>(TimeSpan.FromSeconds(10));

        public abstract ConnectionMode SupportedConnectionMode { get; }
        public abstract string IdentificationTag { get;  }
        private ConnectionStatus _connectionStatus;
        /// <summary>
        /// Subclasses send the licence reply for a received LicenseRequest; ProcessMessageDoip
        /// calls this before setting the status to Running.
        /// </summary>
        protected abstract void SendLicenseMessage(DoipReceiveMessageRecorder licenseRequest);
        /// <summary>
        /// Transport hook for every outgoing command built in this class. Its return value is
        /// passed back to callers: GetReportMessageAsyncT treats any nonzero value as failure,
        /// while GetInterfaceInfos treats only -1 as failure.
        /// </summary>
        protected abstract int SendMessageToTDS(byte[] messageAsBytes);
        /// <summary>
        /// Lets subclasses push their own entries into the same stream that LogStream exposes.
        /// </summary>
        protected ReplaySubject<LogEntry> RelayLogStream => _relayLogStream;

        public ConnectionStatus ConnectionStatus
        {
            get => _connectionStatus;
            protected set
            {
                // Assigning the current value raises nothing, so listeners see PropertyChanged
                // only on a real transition such as Running to Closed.
                if (value == _connectionStatus) return;
                _connectionStatus = value;
                OnPropertyChanged(nameof(ConnectionStatus));
            }
        }

        public bool IsDisposed { get; protected set; }
        public int TdsKeepAliveFrequancyInMiliSeconds { get; protected set; }
        public virtual IObservable<LogEntry> LogStream
        {
            get { return _relayLogStream; }
            protected set
            {

            }
        }
        public int ProsoftCentralUnitId { get; private set; }

        /// <summary>
        /// Within this class the id only tags log entries and exception messages.
        /// </summary>
        protected TdsBaseConnectionMananger(int belvevikCentralUnitId)
        {
            ProsoftCentralUnitId = belvevikCentralUnitId;
            LogStream = _relayLogStream;
        }

        /// <summary>
        /// Writes value big-endian into two bytes at index, so 0x1234 becomes 0x12 then 0x34. A
        /// negative index, or one that leaves fewer than two bytes in the array, is ignored without
        /// error and the array stays unchanged.
        /// </summary>
        private void AddShortToByteArray(short value, byte[] array, int index)
        {
            if (index < 0)
                return;
            if (index + 2 > array.Length)
                return; // veiligheidshalve
            array[index] = (byte)((value >> 8) & 0xFF);
            array[index + 1] = (byte)(value & 0xFF);
        }

        public void Dispose()
        {
            // A second call throws ObjectDisposedException.
            if (this.IsDisposed) throw new ObjectDisposedException(this.ToString());

            // Non-blocking lock on this instance. If another thread holds it, Dispose returns
            // without disposing and without setting IsDisposed, so a later call can still dispose.
            bool lockTaken = Monitor.TryEnter(this);

            if (!lockTaken)
                return;

            try
            {
                // Set before OnDisposing runs, so subclass cleanup already sees the instance as
                // disposed.
                IsDisposed = true;

                try
                {
                    // Exceptions from subclass cleanup are swallowed so that the log stream is
                    // still completed.
                    this.OnDisposing();
                }
                catch (Exception ex)
                {
                    
                }
                
                // Completing the subject ends every LogStream subscription; entries pushed after
                // this point are not delivered.
                _relayLogStream.OnCompleted();
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Requests the interface list for one bus and completes with the next
        /// InterfaceMessageListReport. The handler removes itself on the first report, whichever
        /// bus it came from. It sets the result only while the task is still pending, because the
        /// timeout may already have cancelled it.
        /// </summary>
        public Task<List<InterfaceInfoMessage>> GetInterfaceInfos(byte bus)
        {
            TaskCompletionSource<List<InterfaceInfoMessage>> resultOfInterfaceInfoList = new TaskCompletionSource<List<InterfaceInfoMessage>>();
            InterfaceMessageListEventHandler handler = null;
            handler = list =>
            {
                InterfaceMessageListReport -= handler;
                try
                {
                    if (!resultOfInterfaceInfoList.Task.IsCanceled && !resultOfInterfaceInfoList.Task.IsCompleted && !resultOfInterfaceInfoList.Task.IsFaulted)
                            resultOfInterfaceInfoList.SetResult(list);
                }
                catch (Exception ex)
                {
                }
            };
            InterfaceMessageListReport += handler;

            // Sends ActiveInterfaceTest with central 0, address 0 and active 1. Only -1 counts as
            // failure here; in that case the handler is removed, the task is cancelled and an
            // exception is thrown instead of returning the task.
            int err = SendInterfaceGet(bus);
            if (err == -1)
            {
                InterfaceMessageListReport -= handler;
                resultOfInterfaceInfoList.SetCanceled();
                throw new Exception($"Unable to request report message to central unit {ProsoftCentralUnitId}");
            }
            // If no report arrived within 10 seconds the task is cancelled, so awaiting callers
            // get a TaskCanceledException.
            TaskEx.Delay(10000).ContinueWith(x =>
            {
                if (!resultOfInterfaceInfoList.Task.IsCanceled && !resultOfInterfaceInfoList.Task.IsCompleted && !resultOfInterfaceInfoList.Task.IsFaulted)
                    resultOfInterfaceInfoList.SetCanceled();
            });
            return resultOfInterfaceInfoList.Task;
        }

        /// <summary>
        /// Blocking wrapper. Wait rethrows a cancelled or faulted task as an AggregateException, so
        /// a timeout surfaces here after up to 10 seconds.
        /// </summary>
        public T GetReportMessageT<T>(be.cyladex.nbtbase.classes.TTAdres adress)
        {
            var task = GetReportMessageAsyncT<T>(adress);
            task.Wait();
            return task.Result;
        }
            /// <summary>
            /// Sends a FunctionGet for the address and resolves with the first ExtReport whose
            /// central unit, function and load number all match it, converted to T. Reports for
            /// other addresses leave the handler subscribed.
            /// </summary>
            public Task<T> GetReportMessageAsyncT<T>(be.cyladex.nbtbase.classes.TTAdres adress)
        {
            RawByteMessageConverter<T> converter;
            TaskCompletionSource<T> newTask = new TaskCompletionSource<T>(TaskCreationOptions.None);
            // Reuses the cached converter for T or creates and caches one. The cast holds because
            // only this method stores entries, each under its own type.
            if (_converterDictonary.ContainsKey(typeof(T)))
                converter = (RawByteMessageConverter<T>) _converterDictonary[typeof(T)];
            else
            {
                converter = new RawByteMessageConverter<T>();
                _converterDictonary[typeof(T)] = converter;
            }
          

            ExtReportEventHandler handler = null;
            handler = (cen, fnc, ld, err, data) =>
            {

                try
                {
                    // Only a matching report unsubscribes the handler. If the conversion throws,
                    // the exception is swallowed after the handler is already removed, and the
                    // task is left for the timeout to cancel.
                    if (cen == adress.Centrale && fnc == adress.mFnc && ld == adress.mNr)
                    {
                        ExtReport -= handler;
                        newTask.SetResult(converter.MessageAsBytesToMessageObject(data));
                    }
                }
                catch (Exception ex)
                {
                }
            };

            ExtReport += handler;
            int err = SendFunctionGet(adress);
            // Any nonzero send result is a failure here: the handler is removed, the task
            // cancelled and an exception thrown.
            if (err != 0)
            {
                ExtReport -= handler;
                newTask.SetCanceled();
                throw new Exception($"Unable to request report message to central unit {ProsoftCentralUnitId}");
            }
          
            // Cancels the task after 10 seconds if no matching report arrived.
            TaskEx.Delay(10000).ContinueWith(x =>
            {
               if (!newTask.Task.IsCanceled && !newTask.Task.IsCompleted && !newTask.Task.IsFaulted)
                    newTask.SetCanceled();
                    
            });
            return newTask.Task;
        }

        /// <summary>
        /// Reports whether ExtReport has a handler whose target object has the same runtime type as
        /// parent. For a multicast event, Delegate.Target is that of the most recently added
        /// handler, so only that handler is compared.
        /// </summary>
        public bool HasExtReportListener(object parent)
        {
            if (ExtReport == null) return false;
            if (ExtReport.Target.GetType() != parent.GetType()) return false;
            return true;
        }

        /// <summary>
        /// Same check as HasExtReportListener, applied to InterfaceReport; the two methods below
        /// apply it to UpgradeReport and LogReport.
        /// </summary>
        public bool HasIntReportListener(object parent)
        {
            if (InterfaceReport == null) return false;
            if (InterfaceReport.Target.GetType() != parent.GetType()) return false;
            return true;
        }

        public bool HasUpgradeReportListener(object parent)
        {
            if (UpgradeReport == null) return false;
            if (UpgradeReport.Target.GetType() != parent.GetType()) return false;
            return true;
        }
        public bool HasLogReportListener(object parent)
        {
            if (LogReport == null) return false;
            if (LogReport.Target.GetType() != parent.GetType()) return false;
            return true;
        }


        /// <summary>
        /// Override to release transport resources. Dispose calls it at most once, under the
        /// instance lock, and swallows its exceptions.
        /// </summary>
        protected virtual void OnDisposing()
        {
        }

        /// <summary>
        /// The payload is a sequence of length-prefixed records in which the length byte counts
        /// itself, so [3,a,b,2,c] yields the records [a,b] and [c]. Each record fires
        /// InterfaceReport with its raw bytes and is then converted to an InterfaceInfoMessage. A
        /// length of 0, or one that runs past the end, stops parsing and keeps the records read so
        /// far.
        /// </summary>
        private void ProcessInterfaceInfoListReport(DoipReceiveMessageRecorder mMessage)
        {
            int pos = 0;
            var interfaceInfos = new List<InterfaceInfoMessage>();
            var messageData = mMessage.GetData();
            while (pos < messageData.Length)
            {
                byte[] data;
                var length = messageData[pos];
                if (length < 1 || pos + length > messageData.Length)
                    break;
                data = new byte[length - 1];
                Array.Copy(messageData, pos + 1, data, 0, length - 1);
                if (InterfaceReport != null) InterfaceReport(data);
                interfaceInfos.Add(_interfaceInfoMessageConverter.MessageAsBytesToMessageObject(data));
                pos += length;
            }
            // Fired even when no record was parsed, so a pending GetInterfaceInfos completes with
            // an empty list.
            if (InterfaceMessageListReport != null)
                InterfaceMessageListReport(interfaceInfos);
        }

        /// <summary>
        /// Do processing and fire messages here.
        /// </summary>
        protected void ProcessMessageDoip(DoipReceiveMessageRecorder receivedMessage)
        {

            // A message that fails the check is dropped after a console message; no event or
            // status change follows.
            if (!receivedMessage.IsValidMessage())
            {
                Console.WriteLine("Error: Communication problem, Checksum foutief");
                return;
            }

            switch (receivedMessage.TdsPortCommand)
            {
                // The subclass answers the licence request, and the connection is marked Running
                // as soon as SendLicenseMessage returns.
                case TdsPortCommands.LicenseRequest:
                    _relayLogStream.OnNext(new LogEntry(Origin.TDS, "Connection", GetType().Name, $"Recieved licence request from central unit {ProsoftCentralUnitId}", EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                    SendLicenseMessage(receivedMessage);
                    ConnectionStatus = ConnectionStatus.Running; //have to wait until license message has been sent
                    break;
                case TdsPortCommands.ExtendedOutputReport:
                    OnExtReport(receivedMessage);
                    break;
                case TdsPortCommands.ActiveInterfaceTest:
                    OnIntReport(receivedMessage);
                    break;
                case TdsPortCommands.InterfaceInfoListResult:
                    ProcessInterfaceInfoListReport(receivedMessage);
                    break;
                case TdsPortCommands.InterfaceUpgrade:
                    OnUpgradeReport(receivedMessage);
                    break;
                case TdsPortCommands.InterfaceMessage:
                    OnInterfaceMessageReport(receivedMessage);
                    break;
                case TdsPortCommands.LogLine:
                    OnLogReport(receivedMessage);
                    break;
                case TdsPortCommands.InterfaceMemoryProgressReport:
                    OnMemoryProgressReport(receivedMessage);
                    break;
                case TdsPortCommands.LicenseResult:
                    {
                        // The licence result sets the final status: Licensed sets Running and any
                        // other response sets Closed.
                        var licence = _licenceResultMessageConverter.MessageAsBytesToMessageObject(receivedMessage.GetData());
                        if ((LicenseResult)licence.LicenceResponse == LicenseResult.Licensed)
                            ConnectionStatus = ConnectionStatus.Running;
                        else
                            ConnectionStatus = ConnectionStatus.Closed;
                        break;
                    }
                case TdsPortCommands.CloudConnectionStatus:
                    OnCloudConnectionStatusReport(receivedMessage);
                    break;
                // These commands are recognised but raise no event.
                case TdsPortCommands.Request:
                    break;
                case TdsPortCommands.CCTSD:
                    break;
                case TdsPortCommands.ExtendedOutputReportSecured:
                    break;
                case TdsPortCommands.InterfaceInfoResult:
                    break;
                case TdsPortCommands.Nack:
                    break;
                default:
                    break;
            }
        }



        public virtual int SendInterfaceMessage(byte cen, byte bus, byte nr, byte[] data)
        {
            return SendInterfaceMessage(TdsPortCommands.InterfaceMessage, cen, bus, nr, data);
        }

        /// <summary>
        /// Sends a message to the TDS central unit.
        /// </summary>
        /// <returns>0 if successful or a negative number in case of an error.</returns>
        public virtual int SendFunctionGroupGet(byte cen, byte Fnc, List<int> loads)
        {
            // Loads are sent in chunks of at most 100, each laid out as [command, cen, Fnc, then
            // one big-endian 16-bit value per load]. For example, 250 loads give messages of 203,
            // 203 and 103 bytes. An empty list sends nothing and returns 0.
            int err = 0;
            int pos = 0;
            while (pos < loads.Count)
            {
                byte[] message;
                if (loads.Count - pos > 100)
                    message = new byte[3 + 100 * 2];
                else
                    message = new byte[3 + (loads.Count - pos) * 2];
                message[0] = (byte)TdsPortCommands.FunctionGroupGet;
                message[1] = cen;
                message[2] = Fnc;
                int i = 0;
                for (; i < (loads.Count - pos) && i < 100; i++)
                {
                    int load = loads.ElementAt(i + pos);
                    // Loads outside the short range are cut to their low 16 bits by the cast.
                    AddShortToByteArray((short)load, message, (2 * i) + 3);
                }
                // i ends at the number of loads written, which is 100 for every chunk but the
                // last.
                pos+= i; //so the position of the next iteration is on the good location. 
                // OR-ing the results keeps err at 0 only when every chunk returned 0. Any negative
                // result leaves err negative, because its sign bit stays set.
                err |= SendMessageToTDS(message);
            }
            return err;
        }

        /// <summary>
        /// Three-byte message; Fnc and State are cut to their low byte.
        /// </summary>
        public virtual int SendFunctionLog(int Fnc, int State)
        {
            byte[] message = new byte[3];
            message[0] = (byte)TdsPortCommands.FunctionLog;
            message[1] = (byte)Fnc;
            message[2] = (byte)State;

            return SendMessageToTDS(message);
        }

        /// <summary>
        /// One-byte request; the reply arrives as CloudConnectionStatus and is raised through
        /// CloudStatusReport. The send result is discarded.
        /// </summary>
        public virtual void SendRequestCloudStatusMessage()
        {
            byte[] message = new byte[1];
            message[0] = (byte)TdsPortCommands.CloudConnectionStatus;
            SendMessageToTDS(message);
        }

        /// <summary>
        /// The 16-bit parameter is sent big-endian as the two data bytes after the cen/bus/nr
        /// header.
        /// </summary>
        public virtual int SendInterfaceUpgrade(byte cen, byte bus, byte nr, short param)
        {
            var paramBytes = new byte[2];
            AddShortToByteArray(param, paramBytes, 0);
            return SendInterfaceMessage(TdsPortCommands.InterfaceUpgrade, cen, bus, nr, paramBytes);
        }


        /// <summary>
        /// Subscribe or unsubscribe a list of interfaces, is send over to doip.
        /// </summary>
        /// <param name="subscribeInterfaceMessage">The subscription to send.</param>
        /// <returns>The result of sending, or -1 if the message is invalid.</returns>
        public int SendSubscribeInterfaceMessage(SubscribeInterfaceMessage subscribeInterfaceMessage)
        {
            try
            {
                byte[] data = _subscribeInterfaceMessageConverter.MessageObjectToMessageAsBytes(subscribeInterfaceMessage);
                // A converted subscription shorter than two bytes counts as invalid. Both this
                // case and conversion errors are logged and reported as -1 rather than thrown.
                if (data.Length < 2) throw new Exception("Invalid message");
                // Uses the overload without a header, so the converted bytes follow the command
                // byte directly.
                return SendInterfaceMessage(TdsPortCommands.SubscribeInterface, data);
            }
            catch (Exception ex)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.TDS, "sent message", GetType().Name, $"Invalid message for interface subscription for central unit {ProsoftCentralUnitId}. {ex.Message}", ex.StackTrace, EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                return -1;
            }
        }
        public virtual int SendInterfaceGet(byte cen, byte bus, byte adres)
        {
            return SendInterfaceGet(cen, bus, adres, (byte)1);
        }

        public virtual int SendInterfaceGet(byte bus)
        {
            // Bus-wide query used by GetInterfaceInfos: central 0, address 0, active flag 1.
            return SendInterfaceGet((byte)0, bus, (byte)0, (byte)1);
        }

        /// <summary>
        /// Layout is [command, cen, bus, nr, data...]; null or empty data sends just the four-byte
        /// header.
        /// </summary>
        protected virtual int SendInterfaceMessage(TdsPortCommands command, byte cen, byte bus, byte nr, byte[] data)
        {
            int dataLength = 0;
            if (data != null)
                dataLength = data.Length;
            byte[] message = new byte[4 + dataLength];
            message[0] = (byte)command;
            message[1] = cen;
            message[2] = bus;
            message[3] = nr;
            if (dataLength > 0)
                Array.Copy(data, 0, message, 4, dataLength);
            return SendMessageToTDS(message);
        }

        /// <summary>
        /// Layout is [command, data...] with no addressing header; null data sends the command byte
        /// alone.
        /// </summary>
        protected virtual int SendInterfaceMessage(TdsPortCommands command, byte[] data)
        {
            int dataLength = 0;
            if (data != null)
                dataLength = data.Length;
            byte[] message = new byte[1 + dataLength];
            message[0] = (byte)command;
            if (dataLength > 0)
                Array.Copy(data, 0, message, 1, dataLength);
            return SendMessageToTDS(message);
        }

        public virtual int SendInterfaceRawMessage(byte cen, byte bus, byte nr, BusCommand busCommand, byte[] data)
        {

            byte[] messageData;
            // The bus command becomes the first data byte. Data is appended only when it holds
            // more than one byte, so a single-byte or empty array sends the bus command alone.
            if (data != null && data.Length > 1)
            {
                messageData = new byte[data.Length + 1];
                Array.Copy(data, 0, messageData, 1, data.Length);
            }
            else
                messageData = new byte[1];


            messageData[0] = (byte)busCommand;


            return SendInterfaceMessage(TdsPortCommands.InterfaceRawMessage, cen, bus, nr, messageData);
        }

        /// <summary>
        /// Five-byte ActiveInterfaceTest request; replies under that command are raised through
        /// InterfaceReport.
        /// </summary>
        public virtual int SendInterfaceGet(byte cen, byte bus, byte adres, byte active)
        {
            byte[] message = new byte[5];
            message[0] = (byte)TdsPortCommands.ActiveInterfaceTest;
            message[1] = cen;
            message[2] = bus;
            message[3] = adres;
            message[4] = active;
            return SendMessageToTDS(message);
        }

        /// <summary>
        /// Layout is [0x07, cen, Fnc, load high byte, load low byte, set...]. set cannot be null,
        /// because its length sizes the message.
        /// </summary>
        public int SendFunctionSet(byte cen, byte Fnc, int ld, byte[] set)
        {
            byte[] message = new byte[5 + set.Length];
            message[0] = 0x07;
            message[1] = cen;
            message[2] = Fnc;
            AddShortToByteArray((short)ld, message, 3);
            Array.Copy(set, 0, message, 5, set.Length);

            return SendMessageToTDS(message);
        }

        public int SendFunctionSet(be.cyladex.nbtbase.classes.TTAdres adress, byte[] set)
        {
            return SendFunctionSet(adress.Centrale, adress.mFnc, adress.mNr, set);
        }



        /// <summary>
        /// Five-byte request [0x06, cen, Fnc, load as a big-endian short]; GetReportMessageAsyncT
        /// waits for the matching ExtReport after calling this.
        /// </summary>
        public virtual int SendFunctionGet(byte cen, byte Fnc, int ld)
        {
            byte[] message = new byte[5];
            message[0] = 0x06;
            message[1] = cen;
            message[2] = Fnc;
            AddShortToByteArray((short)ld, message, 3);

            return SendMessageToTDS(message);
        }

        public int SendFunctionGet(be.cyladex.nbtbase.classes.TTAdres adress)
        {
            return SendFunctionGet(adress.Centrale, adress.mFnc, (int)adress.mNr);
        }

        /// <summary>
        /// Call this method whenever you want to fire PropertyChanged event.
        /// </summary>
        /// <param name="property">Name of changed/new property to notify listeners.</param>
        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(property));
        }


        protected void OnExtReport(DoipReceiveMessageRecorder mMessage)
        {
            byte[] cm = mMessage.GetData();
            // Layout is [central, function, two load bytes read by NumberHelper.BytesToShort,
            // error, payload...]; anything shorter than five bytes is ignored. The payload is
            // copied into a new array before ExtReport is raised.
            if (cm == null || cm.Length < 5)
                return;
            int ld = NumberHelper.BytesToShort(cm, 2);
            byte err = cm[4];
            var data = new byte[cm.Length - 5];
            for (int i = 0; i < data.Length; i++)
            {
                if (cm[5 + i] < 0) data[i] = (byte)(cm[5 + i] + 256);
                else data[i] = cm[5 + i];
            }

            if (ExtReport != null)
                ExtReport(cm[0], cm[1], ld, err, data);
        }

        protected void OnCloudConnectionStatusReport(DoipReceiveMessageRecorder mMessage)
        {
            // Exceptions from CloudStatusReport subscribers are caught here and are not passed on
            // to ProcessMessageDoip.
            try
            {
                if (CloudStatusReport != null)
                    CloudStatusReport(mMessage.GetData());
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Unlike the cloud status handler, this one does not catch subscriber exceptions, so they
        /// reach the caller.
        /// </summary>
        protected void OnIntReport(DoipReceiveMessageRecorder mMessage)
        {
            if (InterfaceReport != null)
                InterfaceReport(mMessage.GetData());
        }

        protected void OnInterfaceMessageReport(DoipReceiveMessageRecorder mMessage)
        {
            if (InterfaceMessageReport != null)
                InterfaceMessageReport(mMessage.GetData());
        }

        protected void OnUpgradeReport(DoipReceiveMessageRecorder mMessage)
        {
            if (UpgradeReport != null)
                UpgradeReport(mMessage.GetData());
        }

        protected void OnMemoryProgressReport(DoipReceiveMessageRecorder mMessage)
        {
            // The raw payload is converted with the shared converter before the event is raised.
            if (InterfaceMemoryProgressReport != null)
                InterfaceMemoryProgressReport(_interfaceMemoryProgressMessageConverter.MessageAsBytesToMessageObject(mMessage.GetData()));
        }

        protected void OnLogReport(DoipReceiveMessageRecorder mMessage)
        {
            var utf8 = new System.Text.UTF8Encoding();
            var rawMessageFromDoip = utf8.GetString(mMessage.GetData());
            var returnString = rawMessageFromDoip;
            DateTime dateOfLog;
            LogEntry logEntryToLog;
     
                // When the first ';'-separated field parses as a long, it is read as a timestamp
                // and dropped, and the remaining parts are rejoined with ';'. For example,
                // "1234;INFO text" leaves "INFO text". Otherwise the current time is taken.
                if (rawMessageFromDoip.Contains(";"))
                {
                    long dateAsLong = 0;
                    var logParts = rawMessageFromDoip.Split(';');
                    if (long.TryParse(logParts[0], out dateAsLong))
                    {
                        dateOfLog = dateAsLong.UnixTicksToDateTime();
                        rawMessageFromDoip = logParts.SkipWhile(x => logParts[0] == x).Aggregate((x, y) => x + ";" + y);
                    }
                    else
                        dateOfLog = DateTime.Now;
                }
                else
                    dateOfLog = DateTime.Now;
                    
                // Level keywords are tested in the order WARNING, INFO, DEBUG, ERROR. The first
                // match sets the entry type (DEBUG maps to Information), and every occurrence of
                // that keyword is removed from the text. Text with no keyword is logged unchanged
                // as Information.
                if (rawMessageFromDoip.Contains("WARNING"))
                    logEntryToLog = new LogEntry(Origin.DOIP, "DOIP", GetType().Name, rawMessageFromDoip.Replace("WARNING", ""), EventLogEntryType.Warning) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() };
                else if (rawMessageFromDoip.Contains("INFO"))
                    logEntryToLog = new LogEntry(Origin.DOIP, "DOIP", GetType().Name, rawMessageFromDoip.Replace("INFO", ""), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() };
                else if (rawMessageFromDoip.Contains("DEBUG"))
                    logEntryToLog = new LogEntry(Origin.DOIP, "DOIP", GetType().Name, rawMessageFromDoip.Replace("DEBUG", ""), EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() };
                else if (rawMessageFromDoip.Contains("ERROR"))
                    logEntryToLog = new LogEntry(Origin.DOIP, "DOIP", GetType().Name, rawMessageFromDoip.Replace("ERROR", ""), EventLogEntryType.Error) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() };
                else
                    logEntryToLog = new LogEntry(Origin.DOIP, "DOIP", GetType().Name, rawMessageFromDoip, EventLogEntryType.Information) { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() };
           
            _relayLogStream.OnNext(logEntryToLog);

            // LogReport receives the original decoded string, timestamp and level keyword
            // included.
            if (LogReport != null)
                LogReport(returnString);
        }

    }

}
