/*
 * Reads and deletes SSH tunnel info for a central unit id, a long, each in a synchronous and a
 * Task-returning form.
 */
using System.Threading.Tasks;

namespace be.cyladex.communication.Interfaces
{
    public interface ISshTunnelService
    {
        void DeleteSshTunnelInfo(long centralUnitId);
        Task DeleteSshTunnelInfoAsync(long centralUnitId);
        SshTunnelInfo GetSshTunnelInfo(long centralUnitId);

        Task<SshTunnelInfo> GetSshTunnelInfoAsync(long centralUnitId);

    }
}
