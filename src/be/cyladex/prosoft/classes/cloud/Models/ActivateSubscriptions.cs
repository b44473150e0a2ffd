/*
 * JSON body that lists services by name as an array under the single key "service".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class ActivateSubscriptions
    {
        [JsonProperty("service")]
        public List<ServiceSubscription> ServicesToActivate { get; set; }
    }
}
