/*
 * Three bytes stored under single-letter JSON keys; OpusTable's Clone and merges copy this
 * reference rather than a new instance.
 */
using Newtonsoft.Json;

namespace OpusTable
{
    public class BusAddress
    {
        [JsonProperty("b")]
        public byte Bus { get; set; }

        [JsonProperty("c")]
        public byte CentralUnit { get; set; }

        [JsonProperty("a")]
        public byte Address { get; set; }
    }
}
