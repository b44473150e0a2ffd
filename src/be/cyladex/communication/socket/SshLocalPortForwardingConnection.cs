/*
 * Opens an SSH client to a relay server and starts local port forwarding on an
 * operating-system-chosen localhost port, so callers can reach the forwarded target through
 * GetBoundAdress and GetBoundPort. Everything is set up in the constructor: connect, optionally
 * check the host key against the fingerprint from ISshFingerProvider, then add and start the
 * forwarded port. ConnectionStatus becomes Connected at the end and Closed on a client error or on
 * Dispose, and each change raises PropertyChanged. Log entries go to a replaying subject that
 * Dispose completes.
 */
using be.cyladex.communication.Interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using Renci.SshNet;
using Renci.SshNet.Common;
using Renci.SshNet.Security;
using Renci.SshNet.Security.Cryptography;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Subjects;
using System.Threading;

namespace be.cyladex.communication.socket
{
    public class SshLocalPortForwardingConnection : INotifyPropertyChanged, ILogProvider, IDisposable
    {
        #region attributes

        private ForwardedPortLocal _forwardedLocalPort;
        private SshClient _portForwardingTunnel;
        private ConnectionStatus _connectionStatus;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion attributes

        #region properties

        public ConnectionStatus ConnectionStatus
        {
            get { return _connectionStatus; }
            // Raises PropertyChanged only when the value actually changes, so repeated Closed
            // assignments from the error handler and Dispose notify once.
            private set 
            {
                if (_connectionStatus == value)
                    return;

                _connectionStatus = value;
                FirePropertyChanged("ConnectionStatus");
            }
        }
        
        public IObservable<LogEntry> LogStream
        {
            get { return _relayLogStream; }
        }

        public bool IsDisposed { get; private set; }

        private NetworkCredential SshRelayServerCredentials { get; set; }

        private SshTunnelInfo SshTunnelInfo { get; set; }

        private ISshFingerProvider SshFingerProvider { get; set; }
        private int ProsoftCentralUnitId { get; set; }

        /// <summary>
        /// The 30-second replay window lets subscribers that attach after construction still see
        /// the entries logged while connecting.
        /// </summary>
        private ReplaySubject<LogEntry> _relayLogStream =
            new ReplaySubject<LogEntry>(window: TimeSpan.FromSeconds(30));
        #endregion properties

        #region constructors

        public SshLocalPortForwardingConnection(ISshFingerProvider sshFingerProvider,NetworkCredential sshRelayServerCredentials,
            SshTunnelInfo sshTunnelInfo,bool useLocalhostAsBinding, bool verifyFingerPrint, int prosoftCentralUnitId)
        {
            ProsoftCentralUnitId = prosoftCentralUnitId;
            SshFingerProvider = sshFingerProvider;
            SshRelayServerCredentials = sshRelayServerCredentials;
            this.SshTunnelInfo = sshTunnelInfo;
            // KeepAliveInterval of 10 seconds keeps the session active while no forwarded traffic
            // flows.
            _portForwardingTunnel = new SshClient(this.SshTunnelInfo.SshRelayServerName, SshRelayServerCredentials.UserName, SshRelayServerCredentials.Password)
            {
                KeepAliveInterval = new TimeSpan(0,0,10),
            };

            // Without this handler SSH.NET keeps the default trust decision and the host key is
            // not checked against the provider.
            if (verifyFingerPrint)
                this._portForwardingTunnel.HostKeyReceived += PortForwardingTunnel_HostKeyReceived;

            this._portForwardingTunnel.ErrorOccurred += PortForwardingTunnel_ErrorOccurred;
            // Connect blocks and throws on failure, so no instance exists without an open session;
            // forwarding is added only after this because it runs over the open session.
            this._portForwardingTunnel.Connect();
            
            _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                              module: "Connection",
                                              classname: this.GetType().Name,
                                              message: $"Opened SSH tunnel to server {_portForwardingTunnel.ConnectionInfo.Host} on port {_portForwardingTunnel.ConnectionInfo.Port}",
                                              type: EventLogEntryType.Information)
                                              { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
            // Port 0 lets the operating system pick a free local port, which BoundPort reports
            // after Start. With localhost binding the target is localhost as seen from the relay
            // server; otherwise it is the relay server's own name, and in both cases the target
            // port is SshRelayServerPort.
            if (useLocalhostAsBinding)
                _forwardedLocalPort = new ForwardedPortLocal("localhost", 0, "localhost", (uint)this.SshTunnelInfo.SshRelayServerPort);
            else
                _forwardedLocalPort = new ForwardedPortLocal("localhost", 0, sshTunnelInfo.SshRelayServerName, (uint)this.SshTunnelInfo.SshRelayServerPort);

            _portForwardingTunnel.AddForwardedPort(_forwardedLocalPort);
            // Errors in the forwarded port are only written to the console, not to LogStream, and
            // they do not change ConnectionStatus.
            _forwardedLocalPort.Exception += (sender, e) =>
            {
                Console.WriteLine(e.Exception.ToString());
            };
            _forwardedLocalPort.Start();
            _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                              module: "Connection",
                                              classname: this.GetType().Name,
                                              message: $"Opened local listening port on {_forwardedLocalPort.BoundPort} to forward traffic on remote port {_forwardedLocalPort.Port}. RelayServer= {this.SshTunnelInfo.SshRelayServerName}" ,
                                              type: EventLogEntryType.Information)
                                              { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
            this.ConnectionStatus = ConnectionStatus.Connected;
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Turns a colon-separated hex string into bytes; example: "0a:ff:10" gives {0x0A, 0xFF,
        /// 0x10}. Any part that is not valid hex makes Convert.ToByte throw.
        /// </summary>
        private static byte[] ConvertFingerprintToByteArray(string fingerprint)
        {
            // remove :
            // convert hex to dec
            return fingerprint.Split(':')
                .Select(s => Convert.ToByte(s, 16))
                .ToArray();
        }

        /// <summary>
        /// A second call throws ObjectDisposedException, while a call that finds the lock held by a
        /// concurrent Dispose returns without doing anything.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.ToString());

            bool takenLock = false;
            Monitor.TryEnter(this, ref takenLock);
            if (!takenLock)
                return;

            try
            {
                try
                {
                    // The handlers are removed before closing so that errors raised while the
                    // tunnel shuts down no longer log or change the status through
                    // PortForwardingTunnel_ErrorOccurred.
                    this._portForwardingTunnel.ErrorOccurred -= PortForwardingTunnel_ErrorOccurred;
                    this._portForwardingTunnel.HostKeyReceived -= PortForwardingTunnel_HostKeyReceived;
                    if (this._forwardedLocalPort != null)
                    {
                        this._forwardedLocalPort.Stop();
                        this._forwardedLocalPort.Dispose();
                    }

                    if (this._portForwardingTunnel != null)
                    {
                        this._portForwardingTunnel.RemoveForwardedPort(_forwardedLocalPort);
                        this._portForwardingTunnel.Dispose();
                    }

                    this._forwardedLocalPort = null;
                    this._portForwardingTunnel = null;
                }
                catch (Exception)
                {
                   //Event begins to get fired when you close tunnel
                }
                _relayLogStream.OnCompleted();
            }
            finally
            {
                // ConnectionStatus is set after the lock is released, so PropertyChanged handlers
                // run outside it.
                IsDisposed = true;
                Monitor.Exit(this);
                this.ConnectionStatus = ConnectionStatus.Closed;
            }
        }

        /// <summary>
        /// Both getters read the forwarded port set up in the constructor, and the values are
        /// meaningful only while it is started.
        /// </summary>
        public string GetBoundAdress()
        {
            return this._forwardedLocalPort.BoundHost;
        }

        public int GetBoundPort()
        {
            return (int)this._forwardedLocalPort.BoundPort;
        }

        /// <summary>
        /// Logs the error only while not disposed, then stops and disposes the local forwarded port
        /// and reports Closed; the SSH client itself is left for Dispose.
        /// </summary>
        private void PortForwardingTunnel_ErrorOccurred(object sender, ExceptionEventArgs e)
        {
            if (!IsDisposed)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                                 module: "Connection",
                                                 classname: this.GetType().Name,
                                                 message: $"Recieved error on SSH tunnel to server {_portForwardingTunnel.ConnectionInfo.Host} on port {_portForwardingTunnel.ConnectionInfo.Port}. {e.Exception.Message}",
                                                 stackTrace: e.Exception.StackTrace,
                                                 type: EventLogEntryType.Information)
                                                 { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
            }

            try
            {
                if (this._forwardedLocalPort != null)
                {
                    this._forwardedLocalPort.Stop();
                    this._forwardedLocalPort.Dispose();
                }
            }
            catch (Exception)
            {
                //Event begins to get fired when you close tunnel
            }
            this.ConnectionStatus = ConnectionStatus.Closed;
        }

        /// <summary>
        /// Trusts the host key only when the provider has a fingerprint for this relay server and
        /// key type and its bytes equal the received fingerprint byte for byte; a missing or empty
        /// fingerprint always rejects the key.
        /// </summary>
        private void PortForwardingTunnel_HostKeyReceived(object sender, HostKeyEventArgs e)
        {
            var sshFinger = SshFingerProvider.GetSshFinger(this.SshTunnelInfo.SshRelayServerName, e.HostKeyName);
            if (string.IsNullOrEmpty(sshFinger))
            {
                _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                                  module: "Connection",
                                                  classname: this.GetType().Name,
                                                  message: $"No authentication information available to authenticate relay server {_portForwardingTunnel.ConnectionInfo.Host}",
                                                  type: EventLogEntryType.Warning)
                                                  { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
                e.CanTrust = false;
                return;
            }

            var fingerprintBytes = ConvertFingerprintToByteArray(sshFinger);
            if (e.FingerPrint.SequenceEqual(fingerprintBytes))
                e.CanTrust = true;
            else
            {
                e.CanTrust = false;
                _relayLogStream.OnNext(new LogEntry(Origin.DEBUG,
                                  module: "Connection",
                                  classname: this.GetType().Name,
                                  message: $"Failed to authenticate SSH connection to server {_portForwardingTunnel.ConnectionInfo.Host}",
                                  type: EventLogEntryType.Warning)
                                  { CentralUnitIdentifier = ProsoftCentralUnitId.ToString() });
            }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        private void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion methods
    }
}
