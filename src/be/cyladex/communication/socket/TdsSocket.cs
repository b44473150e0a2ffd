/*
 * Opens a TCP connection to a TDS central unit in its constructor and then reads it one byte at a
 * time through a chain of BeginReceive calls, raising DataReceived with a copy of each byte. The
 * connection ends either through Close or when a read returns zero bytes, and ConnectionClosed is
 * raised in both cases. Connect, close and error events are pushed as log entries into a
 * ReplaySubject exposed as LogStream. Close also disposes the instance, so calling Dispose after
 * Close throws ObjectDisposedException.
 */
using be.cyladex.communication.EventArgs;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.Extensions;
using be.cyladex.nbtbase.interfaces;
using System;
using System.Linq;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Subjects;
using DataReceivedEventArgs = be.cyladex.communication.EventArgs.DataReceivedEventArgs;

namespace be.cyladex.communication.socket
{
    /// <summary>
    /// Class for opening and maintaining a connection with the TDS card.
    /// </summary>
    internal class TdsSocket : ILogProvider, IDisposable
    {
        #region Events
        /// <summary>
        /// Event fires when data has been received on the TDS connection
        /// </summary>
        public event EventHandler<DataReceivedEventArgs> DataReceived;

        /// <summary>
        /// Event fires when connect is lost with the TDS
        /// </summary>
        public event EventHandler ConnectionClosed;
        #endregion

        /// <summary>
        /// Created once by WaitForData and reused for every BeginReceive.
        /// </summary>
        AsyncCallback callBackFunction;

        public IObservable<LogEntry> LogStream => _relayLogStream;
        public bool ContiuesReading { get; set; }
        #region IP fields

        private bool isDisposed = false;
        Socket _ipSocket = null;
        /// <summary>
        /// One-byte receive buffer: each completed receive delivers one byte, so DataReceived fires
        /// once per byte and any message framing is left to subscribers.
        /// </summary>
        byte[] _receiveBuffer = new byte[1];
        /// <summary>
        /// The ten-second replay window lets a subscriber that attaches right after construction
        /// still receive the connect entry logged in the constructor.
        /// </summary>
        private ReplaySubject<LogEntry> _relayLogStream = new ReplaySubject<LogEntry>(TimeSpan.FromSeconds(10));
        private int BelvevikCentralUnitId { get; set; }
        string _ipAdress;
        #endregion IP fields

        internal TdsSocket(string srvName, int srvPort, int belvevikCentralUnitId)
        {
            BelvevikCentralUnitId = belvevikCentralUnitId;
            try
            {
                IPAddress ipAdress;
                // A literal IP address is used directly. Otherwise the name is resolved through
                // DNS and the first IPv4 address is taken; First throws when there is none.
                bool GotAdress = TryGetIpAdressFromServerName(srvName, out ipAdress);
                if (!GotAdress)
                    ipAdress = GetIpAdressFromDnsServerName(srvName);

                if (ipAdress != null)
                {
                    IPEndPoint remoteSocket = new IPEndPoint(ipAdress, srvPort);
                    _ipSocket = new Socket(remoteSocket.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    _ipSocket.DontFragment = true;
                    _ipAdress = srvName;
                    // Connect blocks until the TCP connection is established, or throws.
                    _ipSocket.Connect(remoteSocket);
                    _relayLogStream.OnNext(new LogEntry(Origin.TDS, "Connection", GetType().Name, $"Connected to TDS central unit on adress {_ipAdress} on port {srvPort}", EventLogEntryType.Information) { CentralUnitIdentifier = BelvevikCentralUnitId.ToString() });
                    
                    // Starts the receive chain; from here on ReceivedDataFromSocket runs
                    // asynchronously whenever a byte arrives.
                    WaitForData();
                }

            }
            catch (Exception ex)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.TDS, "Connection", GetType().Name, $"Unable to Connect to TDS central unit on adress {_ipAdress} on port {srvPort}. {ex.Message}", ex.StackTrace, EventLogEntryType.Error) { CentralUnitIdentifier = BelvevikCentralUnitId.ToString() });
                // The failure is logged first and then rethrown, so the caller gets the original
                // exception and no instance.
                throw;
            }
        }

        public void Dispose()
        {
            // A second Dispose throws, and so does Dispose after Close, because Close disposes the
            // instance itself.
            if (isDisposed) throw new ObjectDisposedException("TdsSocket is already disposed");

            // Set before Close so that Close skips its own call to Dispose and the two do not
            // recurse.
            isDisposed = true;
            //if tcpSocket will never be closed before the destructor is called we should override the destructor and let it close the socket. 
            if (_ipSocket != null)
                Close();

            _relayLogStream.OnCompleted();
        }

        private bool TryGetIpAdressFromServerName(string serverName, out IPAddress ipAdress)
        {
            try
            {
                return IPAddress.TryParse(serverName, out ipAdress);
            }
            catch (Exception ex)
            {
                ipAdress = null;
                return false;
            }
        }

        private IPAddress GetIpAdressFromDnsServerName(string serverName)
        {
            IPHostEntry entry = Dns.GetHostEntry(serverName);
            return entry.AddressList.First(x => x.AddressFamily == AddressFamily.InterNetwork);
        }
        /// <summary>
        /// Closes the TDS connection
        /// </summary>
        public void Close()
        {
            // Shutdown and close happen only for a socket that is still connected.
            // ConnectionClosed is raised in every case, even when the socket was already null or
            // disconnected.
            if (_ipSocket != null && _ipSocket.Connected)
            {
                _ipSocket.Shutdown(SocketShutdown.Both);
                _relayLogStream.OnNext(new LogEntry(Origin.TDS, "Connection", GetType().Name, $"Closed socket to central unit {_ipAdress}. Because close was called", EventLogEntryType.Information) { CentralUnitIdentifier = BelvevikCentralUnitId.ToString() });
                _ipSocket.Close();
                _ipSocket.Dispose();
            }

            if (ConnectionClosed != null)
                ConnectionClosed(this, System.EventArgs.Empty);

            // With the reference cleared, Send returns -1 and a late receive callback returns at
            // once.
            _ipSocket = null;

            // Close disposes the instance when Dispose is not already running, which completes the
            // log stream.
            if (!isDisposed) Dispose();
        }

        /// <summary>
        /// Determines if there is an open TDS connection
        /// </summary>
        /// <returns>Returns true if a connection exists.</returns>
        public bool IsConnected()
        {
            if (_ipSocket != null && _ipSocket.Connected) return true;
            return false;
        }

        /// <summary>
        /// Send a packet over the TDS connection.
        /// </summary>
        /// <param name="buffer">The bytes which will be send.</param>
        /// <returns>Returns 0 if sending the packet was successfull or -1 if an error occured.</returns>
        public int Send(byte[] buffer)
        {
            // The send is synchronous; any exception, including one from a closed socket, is
            // reported as -1.
            if (_ipSocket != null)
            {
                try
                {
                    _ipSocket.Send(buffer);
                }
                catch (Exception e)
                {
                    return -1;
                }
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Starts waiting for incoming packets from the TDS.
        /// </summary>
        private void WaitForData()
        {
            try
            {
                if (callBackFunction == null)
                {
                    callBackFunction = new AsyncCallback(ReceivedDataFromSocket);
                }
                // If BeginReceive throws, the exception is swallowed and no further receive is
                // posted, so DataReceived stops firing.
                IAsyncResult asyncResult = _ipSocket.BeginReceive(_receiveBuffer, 0, _receiveBuffer.Length, SocketFlags.None,
                        callBackFunction, null);
            }
            catch (Exception ex)
            {
            }


        }

        /// <summary>
        /// Called when the TDS has sent a packet. Fires the <see cref="DataReceivedEventArgs"/> event.
        /// </summary>
        /// <param name="ar"></param>
        protected virtual void ReceivedDataFromSocket(IAsyncResult ar)
        {
            // A callback that arrives after Close has cleared the socket does nothing.
            if (_ipSocket == null)
                return;
            try
            {
                int bytesRead = _ipSocket.EndReceive(ar);
                if (bytesRead > 0)
                {
                    // Cloned so that subscribers who keep the array are not affected when the next
                    // receive overwrites the shared buffer.
                    var receiveBufferCopy = (byte[])_receiveBuffer.Clone();
                    FireDataReceivedOnEvent(new DataReceivedEventArgs(receiveBufferCopy));
                    // The next read is posted only after the event handlers return, so bytes are
                    // delivered in order along a single chain of callbacks.
                    WaitForData();
                }
                else
                {
                    // Zero bytes means the peer closed the stream. The socket is closed and
                    // ConnectionClosed is raised, but _ipSocket keeps its reference, the instance
                    // is not disposed and no further read is posted.
                    _relayLogStream.OnNext(new LogEntry(Origin.TDS, "Connection", GetType().Name, $"Closed socket to central unit {_ipAdress}. Because socket stream recieved 0 bytes on read", EventLogEntryType.Warning) { CentralUnitIdentifier = BelvevikCentralUnitId.ToString() });
                    _ipSocket.Close();
                    if (ConnectionClosed != null)
                        ConnectionClosed(this, System.EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                // Errors from EndReceive or from subscribers are logged as warnings. After an
                // error no further read is posted and ConnectionClosed is not raised.
                _relayLogStream.OnNext(
                    new LogEntry(Origin.TDS, "Connection", GetType().Name, $"Error occured on socket to central unit {_ipAdress}. {ex.Message}", ex.StackTrace, EventLogEntryType.Warning) { CentralUnitIdentifier = BelvevikCentralUnitId.ToString() });
            }
        }

        private void FireDataReceivedOnEvent(DataReceivedEventArgs args)
        {
            DataReceived?.Invoke(this, args);
        }
    }
}
