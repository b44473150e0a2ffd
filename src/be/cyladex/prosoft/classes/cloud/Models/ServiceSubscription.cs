/*
 * One requested service, named by serviceName, as listed in ActivateSubscriptions.
 */
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class ServiceSubscription
    {
        [JsonProperty("serviceName")]
        public string ServiceName { get; set; }
    }
}
