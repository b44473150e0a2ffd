/*
 * Cloud calls for one central unit, identified by a long id: read its details, ask whether it is
 * connected to the cloud, and delete its tunnel info. Every call has a blocking form and a Task
 * form, and every call takes the caller's NetworkCredential.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.cloud.Interfaces
{
    /// <summary>
    /// Reads a central unit, its cloud connection state, and removes its SSH tunnel.
    /// </summary>
    public interface ICloudCentralUnitDataSourceClient
    {
        /// <summary>
        /// Returns nothing; a caller learns of failure only through whatever the implementation
        /// throws.
        /// </summary>
        void DeleteCentralUnitTunnelInfo(long centralUnitId, NetworkCredential credentials);

        Task DeleteCentralUnitTunnelInfoAsync(long centralUnitId, NetworkCredential credentials);

        CentralUnitInfo GetCentralUnitDetails(long centralUnit, NetworkCredential credentials);

        Task<CentralUnitInfo> GetCentralUnitDetailsAsync(long centralUnit, NetworkCredential credentials);

        /// <summary>
        /// Answers only the connection question, without the unit's details.
        /// </summary>
        bool IsCentralUnitConnectedToCloud(long centralUnitid, NetworkCredential credentials);

        Task<bool> IsCentralUnitConnectedToCloudAsync(long centralUnitid, NetworkCredential credentials);
    }
}
