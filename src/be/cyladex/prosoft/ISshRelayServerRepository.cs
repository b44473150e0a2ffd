using System.ComponentModel;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft
{
    /// <summary>
    /// The SSH relay servers known to the cloud, by server name.
    /// </summary>
    public interface ISshRelayServerRepository : INotifyPropertyChanged
    {
        SshServerInfo this[string serverName] { get; }

        string GetSshFinger(string serverName, string hostKeyName);
    }
}
