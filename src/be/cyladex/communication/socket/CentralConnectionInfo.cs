/*
 * Connection settings for one central unit: mode, IP, port and unit id, all set once by the
 * constructor and read-only afterwards.
 */
using be.cyladex.communication.Interfaces;

namespace be.cyladex.communication.socket
{
    public class CentralConnectionInfo:ICentralConnectionInfo
    {
       
        public string ConnectionIp { get; }
        /// <summary>
        /// Declared nullable, yet the constructor always assigns a value.
        /// </summary>
        public int? PortNumber { get; }   
        public int ProsoftCentralUnitId { get; } 
        public ConnectionMode ConnectionMode { get;}

        public CentralConnectionInfo(ConnectionMode connectionMode,string connectionIp, int portNumber,int prosoftCentralUnitId)
        {
            this.ConnectionMode = connectionMode;
            this.ConnectionIp = connectionIp;
            this.PortNumber = portNumber;
            this.ProsoftCentralUnitId = prosoftCentralUnitId;    
        }

    }
}
