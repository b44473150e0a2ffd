/*
 * Pairs a numeric time value with an OS string under the JSON keys time and os.
 */
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class CloudDataInfo
    {
        [JsonProperty("time")]
        public long Time { get; set; }

        [JsonProperty("os")]
        public string Os { get; set; }
    }
}
