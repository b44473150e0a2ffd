namespace be.cyladex.communication
{
    /// <summary>
    /// Defaults for the connection settings, used when appSettings has no value for the key.
    /// Hosts point at this machine.
    /// </summary>
    public static class Constants
    {
        public const int DefaultTdsKeepAliveFrequancyInSeconds = 10;
        public const int DefaultTotalKeepAliveRetryCount = 5;
        public const int DefaultAmqpTdsKeepAliveFrequancyInSeconds = 30;
        public const string DefaultAmqpServerAdress = "127.0.0.1";
        public const string DefaultAmqpServerPort = "5672";
        public const string DefaultAmqpVirtualHost = "/";
        public const string DefaultIsAmqpPortSecure = "false";
        public const int DefaultWaitingOnTunnelTimeOutInSeconds = 60;
        public const int DefaultRestServerConnectionRetryCount = 3;
        public const int DefaultOpenReverseTunnelRetryCount = 3;
        public const bool DefaultUseLocalhostForLocalPortForwardingBinding = true;
        public const int DefaultLogHistoryRetrievalTimeoutInSeconds = 120;
        // Logins for the central unit, remote central units and the SSH relay: the test account of the stand-ins.
        public const string DefaultCentralUserName = "tester";
        public const string DefaultCentralPassword = "tester";
        public const string DefaultRemoteCentralPassword = "tester";
        public const string DefaultSshRelayServerUserName = "tester";
        public const string DefaultSshRelayServerPassword = "tester";
    }
}
