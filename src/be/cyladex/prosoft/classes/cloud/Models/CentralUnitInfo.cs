/*
 * Central unit record exchanged as JSON. Each property is bound to a fixed camel-case key through
 * JsonProperty, so renaming a C# property keeps the wire format, while editing an attribute string
 * breaks the mapping.
 */
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class CentralUnitInfo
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

        /// <summary>
        /// The wire keys are sshTunnelHost and sshTunnelPort, which differ from the property names.
        /// </summary>
        [JsonProperty("sshTunnelHost")]
        public string SshRelayServerName { get; set; }

        [JsonProperty("sshTunnelPort")]
        public int SshRelayServerPort { get; set; }

        /// <summary>
        /// The owning installation is a flat id here, whereas CentralUnitInfoAddWrapper nests it in
        /// an object.
        /// </summary>
        [JsonProperty("installationID")]
        public long InstallationId { get; set; }

        [JsonProperty("jprosoftVersion")]
        public string JprosoftVersion { get; set; }
    }
}
