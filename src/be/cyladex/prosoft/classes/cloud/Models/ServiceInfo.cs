/*
 * Nested service reference that holds only its name, under serviceName.
 */
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class ServiceInfo
    {
        [JsonProperty("serviceName")]
        public string ServiceName { get; set; }
    }
}
