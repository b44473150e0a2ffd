/*
 * Builds the connection objects used to reach a central unit, choosing by ConnectionMode between
 * local sockets, AMQP messaging and SSH, either direct or through a reverse tunnel. Each factory
 * path reads its tuning values from appSettings and falls back to Constants defaults when a key is
 * absent. It then registers the new service's LogStream with the workspace context. TDS
 * connections also get a hook that sends initial function-log requests once the connection reports
 * Connected. ProsoftLicenseProvider builds the signed licence message for socket TDS connections
 * from the licence request it is given first.
 */
using System;
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.socket;
using be.cyladex.nbtbase.classes;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Extensions;
using System.Configuration;
using be.cyladex.communication;

namespace be.cyladex.prosoft.Communication
{
    /// <summary>
    /// Stateless apart from the shared sign provider below; every call builds a new connection
    /// object and never reuses one.
    /// </summary>
    public static class ConnectionFactory
    {
        /// <summary>
        /// Direct mode opens a socket to the unit itself, while Amqp and Cloud both use the AMQP
        /// manager; central and tdsNumber matter only for Direct, and centralunitId only for the
        /// AMQP path.
        /// </summary>
        internal static ITdsConnectionService GetTdsCentralConnection(IWorkspaceContext workspaceContext, ConnectionMode connectionMode, global::be.cyladex.nbtfile.doip.CentralUnit central, int tdsNumber, int centralunitId)
        {
            ITdsConnectionService connectionService;

            if (connectionMode == ConnectionMode.Direct)
                connectionService = CreateLocalTdsConnection(central, tdsNumber);
            else if (connectionMode == ConnectionMode.Amqp || connectionMode == ConnectionMode.Cloud)
                connectionService = CreateRemoteTdsAmqpConnection(workspaceContext, centralunitId);
            else
                throw new NotImplementedException(string.Format("No Tds connection implemented for mode {0}", connectionMode));

            // The log stream is registered before any handler runs, so the requests sent on
            // connect are already captured.
            workspaceContext.AddLogStream(connectionService.LogStream);
            // An already connected service would raise no further ConnectionStatus change, so the
            // handler is called at once with a synthetic event naming that property.
            if (connectionService.ConnectionStatus == ConnectionStatus.Connected)
                OnInitialiazeSubscribeToLogsAndErrors(connectionService, new System.ComponentModel.PropertyChangedEventArgs("ConnectionStatus"));
            else
            {
                // In Amqp mode only the error request is sent on connect; the condition makes sure
                // the handler reacts only to a Connected status change. In Cloud mode the AMQP
                // manager is also used, so the logs-and-errors handler returns without sending
                // anything.
                if (connectionMode == ConnectionMode.Amqp)
                    connectionService.ListenOnce<System.ComponentModel.PropertyChangedEventArgs>("PropertyChanged", OnInitialiazeSubscribeToErrors, new Func<object, System.ComponentModel.PropertyChangedEventArgs, bool>(OnInitialiazeSubscribeToTdsMessageCondition));
                else
                    connectionService.ListenOnce<System.ComponentModel.PropertyChangedEventArgs>("PropertyChanged", OnInitialiazeSubscribeToLogsAndErrors, new Func<object, System.ComponentModel.PropertyChangedEventArgs, bool>(OnInitialiazeSubscribeToTdsMessageCondition));
            }

            return connectionService;
        }

        /// <summary>
        /// Direct and Cloud both reach the central through an SSH connection to serverName and
        /// serverPort, which must then be non-empty. Amqp builds a reverse-tunnel manager and reads
        /// centralUnit's fields, so callers must pass centralUnit in that mode.
        /// </summary>
        public static ICentralConnectionService<ICentralConnectionInfo> GetCentralConnection(IWorkspaceContext workspaceContext, ConnectionMode connectionMode, ICloudServices cloudService, int centralUnitIdInProsoft, CentralUnitInfo centralUnit = null, string serverName = null, int serverPort = 0)
        {
            // Fingerprint checking is always turned off for this SSH path.
            if (connectionMode == ConnectionMode.Direct || connectionMode == ConnectionMode.Cloud)
                return GetSshCentralConnection(workspaceContext, serverName, serverPort, false, centralUnitIdInProsoft);
            else if (connectionMode == ConnectionMode.Amqp)
            {
                // A missing key falls back to its Constants default, but a value that is present
                // is used as written: bool.Parse and int.Parse throw on text they cannot read.
                var amqpServerAdress = System.Configuration.ConfigurationManager.AppSettings["AmqpServerAdress"];
                if (amqpServerAdress == null) amqpServerAdress = Constants.DefaultAmqpServerAdress;


                var amqpServerPort = System.Configuration.ConfigurationManager.AppSettings["AmqpServerPort"];
                if (amqpServerPort == null) amqpServerPort = Constants.DefaultAmqpServerPort;

                var amqpVirtualHost = System.Configuration.ConfigurationManager.AppSettings["AmqpVirtualHost"];
                if (amqpVirtualHost == null) amqpVirtualHost = Constants.DefaultAmqpVirtualHost;

                var isAmqpPortSecureText = System.Configuration.ConfigurationManager.AppSettings["IsAmqpPortSecure"];
                if (isAmqpPortSecureText == null) isAmqpPortSecureText = Constants.DefaultIsAmqpPortSecure;

                var isAmqpPortSecure = bool.Parse(isAmqpPortSecureText);

                var waitingOnTunnelTimeOutInSecondsText = System.Configuration.ConfigurationManager.AppSettings["WaitingOnTunnelTimeOutInSeconds"];
                var waitingOnTunnelTimeOutInSeconds = Constants.DefaultWaitingOnTunnelTimeOutInSeconds;
                // An empty or missing setting keeps the default from Constants.
                if (!string.IsNullOrEmpty(waitingOnTunnelTimeOutInSecondsText))
                    int.TryParse(waitingOnTunnelTimeOutInSecondsText, out waitingOnTunnelTimeOutInSeconds);

                var restServerConnectionRetryCountText = System.Configuration.ConfigurationManager.AppSettings["RestServerConnectionRetryCount"];
                var restServerConnectionRetryCount = Constants.DefaultRestServerConnectionRetryCount;
                if (!string.IsNullOrEmpty(restServerConnectionRetryCountText))
                    int.TryParse(restServerConnectionRetryCountText, out restServerConnectionRetryCount);

                var openReverseTunnelRetryCountText = System.Configuration.ConfigurationManager.AppSettings["OpenReverseTunnelRetryCount"];
                var openReverseTunnelRetryCount = Constants.DefaultOpenReverseTunnelRetryCount;
                if (!string.IsNullOrEmpty(openReverseTunnelRetryCountText))
                    int.TryParse(openReverseTunnelRetryCountText, out openReverseTunnelRetryCount);

                var useLocalhostForLocalPortForwardingBinding = Constants.DefaultUseLocalhostForLocalPortForwardingBinding;
                var useLocalhostForLocalPortForwardingBindingText = System.Configuration.ConfigurationManager.AppSettings["UseLocalhostForLocalPortForwardingBinding"];
                if (useLocalhostForLocalPortForwardingBindingText != null)
                    useLocalhostForLocalPortForwardingBinding = bool.Parse(useLocalhostForLocalPortForwardingBindingText);

                // The serial number is zero-padded to nine digits both for the credential lookup
                // and for the manager itself, e.g. 12345 becomes 000012345. The finger provider is
                // null when the relay repository does not implement ISshFingerProvider.
                var reverseTunnelConnectionManager = new ReverseTunnelSshConnectionManager(workspaceContext.RegisterAmqpService, workspaceContext.SshTunnelService, workspaceContext.SshRelayServerRepository as ISshFingerProvider, workspaceContext.Installation.InstallationId, centralUnit.CentralUnitId, centralUnit.IdInProsoft,
                    amqpServerAdress, int.Parse(amqpServerPort), isAmqpPortSecure, amqpVirtualHost, workspaceContext.CredentialManager.GetAmqpCredentials(),
                    workspaceContext.CredentialManager.GetRemoteCentalCredentials(centralUnit.SerialNumber.ToString("000000000")),
                    workspaceContext.CredentialManager.GetSshRelayServerCredentials(), workspaceContext.TdsNumber, workspaceContext.CredentialManager.Device.DeviceId, waitingOnTunnelTimeOutInSeconds,
                    restServerConnectionRetryCount, openReverseTunnelRetryCount, centralUnit.SerialNumber.ToString("000000000"), useLocalhostForLocalPortForwardingBinding);

                // Central connections register their log stream here or in
                // GetSshCentralConnection, the same way the TDS path does.
                workspaceContext.AddLogStream(reverseTunnelConnectionManager.LogStream);

                return reverseTunnelConnectionManager;
            }
            else
                throw new NotImplementedException(string.Format("No implementation found to get a central connection for {0}", connectionMode));
        }

        /// <summary>
        /// When the LocalResourceLocation setting is non-empty, a LocalSshCentralConnection is
        /// built from that location. Otherwise a plain SshCentralConnection is used. Both use the
        /// same central credentials and the same finger provider.
        /// </summary>
        private static ICentralConnectionService<ICentralConnectionInfo> GetSshCentralConnection(IWorkspaceContext workspaceContext, string serverName, int serverPort, bool verifyFinger, int prosoftCentralUnitId)
        {
            // An empty server name is rejected before any setting is read or any object is built.
            if (string.IsNullOrEmpty(serverName))
                throw new ArgumentNullException("serverName");

            string LocalResourceLocation = ConfigurationManager.AppSettings["LocalResourceLocation"];

            ICentralConnectionService<ICentralConnectionInfo> sshCentralService;
            if (!string.IsNullOrEmpty(LocalResourceLocation))
                sshCentralService = new LocalSshCentralConnection(LocalResourceLocation, serverName, serverPort, workspaceContext.CredentialManager.GetCentralCredentials(), verifyFinger, workspaceContext.SshRelayServerRepository as ISshFingerProvider, prosoftCentralUnitId);
            else
                sshCentralService = new SshCentralConnection(serverName, serverPort, workspaceContext.CredentialManager.GetCentralCredentials(), verifyFinger, workspaceContext.SshRelayServerRepository as ISshFingerProvider, prosoftCentralUnitId);

            workspaceContext.AddLogStream(sshCentralService.LogStream);

            return sshCentralService;
        }

        /// <summary>
        /// A USB-attached unit is reached on its USB address at the fixed port 55956, with
        /// close-on-keepalive-failure enabled. Any other unit is reached on PortNr + 1 of its
        /// network address, e.g. PortNr 4000 gives port 4001.
        /// </summary>
        private static ITdsConnectionService CreateLocalTdsConnection(global::be.cyladex.nbtfile.doip.CentralUnit central, int tdsNumber)
        {
            // The licence provider is bound to this unit's serial number and TDS number; the
            // socket manager hands it the licence request later.
            var signKeyProvider = new ProsoftLicenseProvider(central.SerialNumber, TdsProsoftSignProvider, tdsNumber);

            if (central.IsUSBCom)
            {
                var tdsKeepAliveFrequancyInSecondsText = System.Configuration.ConfigurationManager.AppSettings["TdsKeepAliveFrequancyInSeconds"];
                var tdsKeepAliveFrequancyInSeconds = Constants.DefaultTdsKeepAliveFrequancyInSeconds;
                if (!string.IsNullOrEmpty(tdsKeepAliveFrequancyInSecondsText))
                    int.TryParse(tdsKeepAliveFrequancyInSecondsText, out tdsKeepAliveFrequancyInSeconds);

                // The unit number (central.Nr) is passed cast to int as the last argument.
                return new TdsSocketConnectionManager(central.USBAdres, 55956, central.SerialNumber, signKeyProvider, true, tdsKeepAliveFrequancyInSeconds, (int)central.Nr);
            }

            var totalKeepAliveRetryCountText = System.Configuration.ConfigurationManager.AppSettings["TotalKeepAliveRetryCount"];
            var totalKeepAliveRetryCount = Constants.DefaultTotalKeepAliveRetryCount;
            if (!string.IsNullOrEmpty(totalKeepAliveRetryCountText))
                int.TryParse(totalKeepAliveRetryCountText, out totalKeepAliveRetryCount);

            var tdsKeepAliveFrequancyInSecondsText2 = System.Configuration.ConfigurationManager.AppSettings["TdsKeepAliveFrequancyInSeconds"];
            var tdsKeepAliveFrequancyInSeconds2 = Constants.DefaultTdsKeepAliveFrequancyInSeconds;
            if (!string.IsNullOrEmpty(tdsKeepAliveFrequancyInSecondsText2))
                int.TryParse(tdsKeepAliveFrequancyInSecondsText2, out tdsKeepAliveFrequancyInSeconds2);

            var overrideLocalTdsIpAdress = System.Configuration.ConfigurationManager.AppSettings["OverrideLocalTdsIpAdress"];
            // An OverrideLocalTdsIpAdress setting replaces the unit's own address and also turns
            // off closing the connection when keep-alives fail.
            if (!string.IsNullOrEmpty(overrideLocalTdsIpAdress))
                return CreateSocketTdsConnection(overrideLocalTdsIpAdress, central.PortNr + 1, central.SerialNumber, central.Nr, false, signKeyProvider);
            else
                return CreateSocketTdsConnection(central.GetIpAdres(), central.PortNr + 1, central.SerialNumber, central.Nr, true, signKeyProvider);
        }

        /// <summary>
        /// Shared by the first connect and by CreateTdsCentralConnection, so both get the
        /// keep-alive frequency from the same TdsKeepAliveFrequancyInSeconds setting.
        /// </summary>
        private static ITdsConnectionService CreateSocketTdsConnection(string ip, int port, string serialNumber, int centralUnitNumber, bool enableCloseOnKeepAliveFailure, ProsoftLicenseProvider licenceProvider)
        {
            var totalKeepAliveRetryCountText = System.Configuration.ConfigurationManager.AppSettings["TotalKeepAliveRetryCount"];
            var totalKeepAliveRetryCount = Constants.DefaultTotalKeepAliveRetryCount;
            if (!string.IsNullOrEmpty(totalKeepAliveRetryCountText))
                int.TryParse(totalKeepAliveRetryCountText, out totalKeepAliveRetryCount);

            var tdsKeepAliveFrequancyInSecondsText = System.Configuration.ConfigurationManager.AppSettings["TdsKeepAliveFrequancyInSeconds"];
            var tdsKeepAliveFrequancyInSeconds = Constants.DefaultTdsKeepAliveFrequancyInSeconds;
            if (!string.IsNullOrEmpty(tdsKeepAliveFrequancyInSecondsText))
                int.TryParse(tdsKeepAliveFrequancyInSecondsText, out tdsKeepAliveFrequancyInSeconds);

            return new TdsSocketConnectionManager(ip, port, serialNumber, licenceProvider, enableCloseOnKeepAliveFailure, tdsKeepAliveFrequancyInSeconds, centralUnitNumber);
        }

        /// <summary>
        /// Mirrors the AMQP settings reading in GetCentralConnection but builds a TDS manager for
        /// one central unit, using the AMQP-specific keep-alive frequency setting.
        /// </summary>
        private static ITdsConnectionService CreateRemoteTdsAmqpConnection(IWorkspaceContext workspaceContext, int centralUnitId)
        {
            var amqpServerAdress = System.Configuration.ConfigurationManager.AppSettings["AmqpServerAdress"];
            if (amqpServerAdress == null) amqpServerAdress = Constants.DefaultAmqpServerAdress;

            var amqpServerPort = System.Configuration.ConfigurationManager.AppSettings["AmqpServerPort"];
            if (amqpServerPort == null) amqpServerPort = Constants.DefaultAmqpServerPort;

            var amqpVirtualHost = System.Configuration.ConfigurationManager.AppSettings["AmqpVirtualHost"];
            if (amqpVirtualHost == null) amqpVirtualHost = Constants.DefaultAmqpVirtualHost;

            // A missing value becomes the text of the default; a value that is present but not a
            // boolean makes bool.Parse throw.
            string isAmqpPortSecureText = System.Configuration.ConfigurationManager.AppSettings["IsAmqpPortSecure"];
            if (isAmqpPortSecureText == null) isAmqpPortSecureText = Constants.DefaultIsAmqpPortSecure.ToString();
            var isAmqpPortSecure = bool.Parse(isAmqpPortSecureText);

            var amqpTdsKeepAliveFrequancyInSecondsText = System.Configuration.ConfigurationManager.AppSettings["AmqpTdsKeepAliveFrequancyInSeconds"];
            var amqpTdsKeepAliveFrequancyInSeconds = Constants.DefaultAmqpTdsKeepAliveFrequancyInSeconds;
            if (!string.IsNullOrEmpty(amqpTdsKeepAliveFrequancyInSecondsText))
                int.TryParse(amqpTdsKeepAliveFrequancyInSecondsText, out amqpTdsKeepAliveFrequancyInSeconds);

            return new TdsAmqpConnectionManager(amqpServerAdress, int.Parse(amqpServerPort), isAmqpPortSecure, amqpVirtualHost, workspaceContext.CredentialManager.GetAmqpCredentials(),
                workspaceContext.Installation.InstallationId, workspaceContext.TdsNumber, centralUnitId, workspaceContext.CredentialManager.Device.DeviceId, amqpTdsKeepAliveFrequancyInSeconds);
        }

        /// <summary>
        /// Returns true only for a ConnectionStatus change raised by a TDS connection whose status
        /// is now Connected; any other property, sender or status gives false.
        /// </summary>
        private static bool OnInitialiazeSubscribeToTdsMessageCondition(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "ConnectionStatus")
                return false;

            var sendingConnection = sender as ITdsConnectionService;
            if (sendingConnection == null)
                return false;

            if (sendingConnection.ConnectionStatus != ConnectionStatus.Connected)
                return false;

            return true;
        }

        /// <summary>
        /// Sends two function-log requests on connect; the TdsAmqpConnectionManager check comes
        /// first, and because is gives false for null a null sender still reaches the null check.
        /// </summary>
        private static void OnInitialiazeSubscribeToLogsAndErrors(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var sendingConnection = sender as ITdsConnectionService;
            if (sendingConnection is TdsAmqpConnectionManager)
                return;
            if (sendingConnection == null)
                return;

            sendingConnection.SendFunctionLog(255, 255);
            sendingConnection.SendFunctionLog(254, 255);
        }

        /// <summary>
        /// Sends only the second of the two requests sent by OnInitialiazeSubscribeToLogsAndErrors;
        /// GetTdsCentralConnection uses it for Amqp mode.
        /// </summary>
        private static void OnInitialiazeSubscribeToErrors(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            {

                var sendingConnection = sender as ITdsConnectionService;
                if (sendingConnection == null)
                    return;

                sendingConnection.SendFunctionLog(254, 255);
            }
        }

        /// <summary>
        /// One sign provider instance is shared by every ProsoftLicenseProvider this factory
        /// creates.
        /// </summary>
        static ISignKeyProvider TdsProsoftSignProvider = new TdsProsoftSignProvider();

        /// <summary>
        /// Builds a fresh Direct connection from an existing one, reusing its server name, port,
        /// serial number and unit id with a new licence provider. Direct callers must pass a
        /// TdsSocketConnectionManager, because its properties are read without a null check. Every
        /// other mode throws.
        /// </summary>
        internal static ITdsConnectionService CreateTdsCentralConnection(ConnectionMode connectionMode, ITdsConnectionService currentConnection, int tdsNumber, int centralunitId)
        {
            if (connectionMode == ConnectionMode.Direct)
            {


                var oldSocketConnection = currentConnection as TdsSocketConnectionManager;
                var licenceProvider = new ProsoftLicenseProvider(oldSocketConnection.SerieNumber, TdsProsoftSignProvider, tdsNumber);

                return CreateSocketTdsConnection(oldSocketConnection.ServerName, oldSocketConnection.ServerPort, oldSocketConnection.SerieNumber, oldSocketConnection.ProsoftCentralUnitId, true, licenceProvider);
            }
            else
                throw new NotImplementedException("");
        }
    }

    /// <summary>
    /// InitializeLicense must run before GetLicenseMessage, because the signed text includes
    /// ConnectionId, which stays 0 until the request is read.
    /// </summary>
    class ProsoftLicenseProvider : ILicenseProvider
    {
        private readonly int _tdsNumber;
        private readonly string _serieNummer;

        public int ConnectionId { get; private set; }

        public byte EncryptionKey { get; private set; }

        public ISignKeyProvider SignKeyProvider { get; private set; }

        public ProsoftLicenseProvider(string serieNummer, ISignKeyProvider signKeyProvider, int tdsNumber)
        {
            _tdsNumber = tdsNumber;
            _serieNummer = serieNummer;
            SignKeyProvider = signKeyProvider;
        }

        /// <summary>
        /// The request must hold at least four bytes. ConnectionId is read from bytes 0 to 3, and
        /// EncryptionKey is the XOR of those same bytes, e.g. 0x01, 0x02, 0x04, 0x08 give 0x0F.
        /// </summary>
        public void InitializeLicense(byte[] licenceRequestMessage)
        {
            ConnectionId = NumberHelper.GetIntFromByteArray(licenceRequestMessage, 0);
            EncryptionKey = (byte)(licenceRequestMessage[0] ^ licenceRequestMessage[1] ^ licenceRequestMessage[2] ^ licenceRequestMessage[3]);
        }

        public byte[] GetLicenseMessage()
        {
            // Only toSign, without the connection id, is sent, while the signature covers
            // toBeSigned, which appends the id. For TDS number 5, serial 123 and id 42, the signed
            // text is TDS5/Normal/123/-1/42 and the text sent is TDS5/Normal/123/-1/;signature.
            var toSign = string.Format("TDS{0}/Normal/{1}/-1/", _tdsNumber, _serieNummer);

            var toBeSigned = string.Format("TDS{0}/Normal/{1}/-1/{2}", _tdsNumber, _serieNummer, ConnectionId);

            var sigKey = SignKeyProvider.GetSignedKey(toBeSigned);

            var SignedLicenceString = string.Format("{0};{1}", toSign, sigKey);

            // ASCII encodes one byte per character, so the string fills the buffer exactly after
            // the leading byte 13.
            var message = new byte[SignedLicenceString.Length + 1];
            message[0] = (byte)13;

            var signedKeyBytes = System.Text.Encoding.ASCII.GetBytes(SignedLicenceString);
            signedKeyBytes.CopyTo(message, 1);
            return message;
        }
    }
}
