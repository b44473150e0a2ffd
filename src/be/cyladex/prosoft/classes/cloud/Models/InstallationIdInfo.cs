/*
 * Wraps a bare installation id so it serializes as {"installationID": n}.
 */
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class InstallationIdInfo
    {
        [JsonProperty("installationID")]
        public long InstallationId { get; set; }
    }
}
