/*
 * Holds one integer speed mode; Function's Clone and Merge share this instance.
 */
using Newtonsoft.Json;

namespace OpusTable
{
    public class FanInfo
    {
        [JsonProperty("speed_mode")]
        public int SpeedMode { get; set; }
    }
}
