/*
 * Returns an SSH fingerprint string for a server and host-key name.
 */
namespace be.cyladex.communication.Interfaces
{
    public interface ISshFingerProvider
    {
        string GetSshFinger(string serverName, string hostKeyName);
    }
}
