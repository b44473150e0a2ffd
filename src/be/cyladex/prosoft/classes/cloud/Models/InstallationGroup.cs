/*
 * Named group within an installation, which refers to that installation only by id through a
 * nested InstallationIdInfo object.
 */
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class InstallationGroup
    {
        [JsonProperty("installationGroupID")]
        public long InstallationGroupID { get; set; }

        /// <summary>
        /// An int, while the cloud-side group id above is a long.
        /// </summary>
        [JsonProperty("idInProsoft")]
        public int IdInProsoft { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("installation")]
        public InstallationIdInfo Installation { get; set; }
    }
}
