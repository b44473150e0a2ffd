/*
 * Six motor display values (two texts, two arrow integers and the up and down positions) under
 * snake_case JSON keys; Function's Clone and Merge share this instance.
 */
using Newtonsoft.Json;

namespace OpusTable
{
    public class MotorInfo
    {
        [JsonProperty("zero_text")]
        public string ZeroText { get; set; }
        [JsonProperty("hundred_text")]
        public string HundredText { get; set; }
        [JsonProperty("zero_arrow")]
        public int ZeroArrow { get; set; }
        [JsonProperty("hundred_arrow")]
        public int HundredArrow { get; set; }
        [JsonProperty("up_position")]
        public int UpPosition { get; set; }
        [JsonProperty("down_position")]
        public int DownPosition { get; set; }
    }
}
