/*
 * Pairs an IP address string with a port number; Installation keeps these in mCentrales keyed by
 * integer.
 */
using System.Net.NetworkInformation;

namespace Cyladex.SmartLogic
{
    public class TTCentrale
    {
        public string mIpAddress;
        public int mPortNr;
        public TTCentrale(string ip, int port)
        {
            mIpAddress = ip;
            mPortNr = port;
        }
    }
}
