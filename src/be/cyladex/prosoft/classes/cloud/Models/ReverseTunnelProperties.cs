/*
 * Host and port for a reverse tunnel, where the port arrives as a string rather than a number.
 */
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class ReverseTunnelProperties
    {
        [JsonProperty("host")]
        public string Host { get; set; }
        [JsonProperty("port")]
        public string Port { get; set; }
    }
}
