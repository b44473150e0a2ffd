using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.cloud.Interfaces
{
    /// <summary>
    /// Host key fingerprints of the SSH relay servers.
    /// </summary>
    public interface ICloudRelayServerDataSourceClient
    {
        IEnumerable<SshServerInfo> GetSshRelayServerFingerPrints(NetworkCredential credentials);

        Task<IEnumerable<SshServerInfo>> GetSshRelayServerFingerPrintsAsync(NetworkCredential credentials);
    }
}
