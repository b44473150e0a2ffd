/*
 * Uses the same JSON keys as CentralUnitInfo, except that the installation is sent as a nested
 * object under "installation" instead of a flat installationID, and there is no jprosoftVersion.
 */
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class CentralUnitInfoAddWrapper
    {
        [JsonProperty("centralUnitID")]
        public long CentralUnitId { get; set; }

        [JsonProperty("idInProsoft")]
        public int IdInProsoft { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("serialNumber")]
        public int SerialNumber { get; set; }

        [JsonProperty("tdsNumber")]
        public int TdsNumber { get; set; }

        [JsonProperty("sshTunnelHost")]
        public string SshRelayServerName { get; set; }

        [JsonProperty("sshTunnelPort")]
        public int SshRelayServerPort { get; set; }

        /// <summary>
        /// Serializes as {"installation":{"installationID":n}} through InstallationIdInfo.
        /// </summary>
        [JsonProperty("installation")]
        public InstallationIdInfo InstallationInfo { get; set; }
    }
}
