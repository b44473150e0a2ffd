/*
 * Holds a relay server name and port as two plain settable properties with no checks.
 */
namespace be.cyladex.communication 
{
    public class SshTunnelInfo
    {
        public string SshRelayServerName {get;set;}
        public int SshRelayServerPort {get;set;}
    }
}
