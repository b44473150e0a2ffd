/*
 * Stores fixed connection details for a reverse tunnel and adds the id of the central unit behind
 * it; every property is get-only and set once in the constructor.
 */
namespace be.cyladex.communication.socket
{
    using be.cyladex.communication.Interfaces;
    using System;

    public class ReverseTunnelConnectionInfo : ICentralConnectionInfo
    {
        public ConnectionMode ConnectionMode { get; }
        public string ConnectionIp { get; }
        public Nullable<int> PortNumber { get; }
        public int ProsoftCentralUnitId { get; }

        public ReverseTunnelConnectionInfo(ConnectionMode connectionMode, string tunnelServerIp, Nullable<int> portNumber, int prosoftCentralUnitId)
        {
            ConnectionMode = connectionMode;
            // Callers reading ConnectionIp get the tunnel server's address, not the central unit's
            // own address.
            ConnectionIp = tunnelServerIp;
            PortNumber = portNumber;
            ProsoftCentralUnitId = prosoftCentralUnitId;
        }
    }
}
