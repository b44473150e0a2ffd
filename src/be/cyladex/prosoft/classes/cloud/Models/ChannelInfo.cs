/*
 * Links a device to an installation under one id, nesting both as full JSON objects rather than
 * bare ids.
 */
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class ChannelInfo
    {
        [JsonProperty("channelInfoID")]
        public long ChannelInfoId { get; set; }

        [JsonProperty("installation")]
        public InstallationInfo Installation { get; set; }

        [JsonProperty("device")]
        public DeviceInfo Device { get; set; }
    }
}
