/*
 * Forwards SSH tunnel requests for a central unit to ICloudServices, in synchronous and Task-based
 * forms. Deletion passes the id straight through. Lookup reads the central unit info and copies
 * only its relay server name and port into a new SshTunnelInfo.
 */
using System;
using be.cyladex.communication;
using be.cyladex.communication.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Interfaces;

namespace be.cyladex.prosoft
{
    public class SshTunnelService : ISshTunnelService
    {
        private ICloudServices CloudService { get; set; }

         public SshTunnelService(ICloudServices cloudService)
         {
             CloudService = cloudService;
         }
        #region Implementation of ISshTunnelService

        public void DeleteSshTunnelInfo(Int64 centralUnitId)
        {
            CloudService.RemoveCentralUnitTunnelInfo(centralUnitId);
        }

        public System.Threading.Tasks.Task DeleteSshTunnelInfoAsync(Int64 centralUnitId)
        {
            return CloudService.RemoveCentralUnitTunnelInfoAsync(centralUnitId);
        }

        public SshTunnelInfo GetSshTunnelInfo(Int64 centralUnitId)
        {
            var centralUnitInfo = CloudService.GetCentralUnitInfo(centralUnitId);
            // Only the relay server name and port are copied; other central unit details are
            // dropped.
            return new SshTunnelInfo { SshRelayServerName = centralUnitInfo.SshRelayServerName, SshRelayServerPort = centralUnitInfo.SshRelayServerPort } ;
        }

        public async System.Threading.Tasks.Task<SshTunnelInfo> GetSshTunnelInfoAsync(Int64 centralUnitId)
        {
            // Same mapping as GetSshTunnelInfo, after awaiting the asynchronous central unit
            // lookup.
            var info = await CloudService.GetCentralUnitInfoAsync(centralUnitId);
            return new SshTunnelInfo { SshRelayServerName = info.SshRelayServerName, SshRelayServerPort = info.SshRelayServerPort };

        }

        #endregion
    }
}
