/*
 * Deserialization target for a JSON object holding a single boolean, "connected".
 */
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class CentralUnitStatusResponseInfo
    {
        [JsonProperty("connected")]
        public bool Connected { get; set; }
    }
}
