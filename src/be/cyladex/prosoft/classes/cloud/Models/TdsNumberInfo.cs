/*
 * Wraps a single integer so it serializes as {"tdsNumber": n}.
 */
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class TdsNumberInfo
    {
        [JsonProperty("tdsNumber")]
        public int TdsNumber { get; set; }
    }
}
