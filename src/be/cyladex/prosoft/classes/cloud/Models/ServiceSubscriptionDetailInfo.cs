/*
 * Describes a service by name together with its system requirements, each of which names the
 * products that support it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class ServiceSubscriptionDetailInfo
    {
        [JsonProperty("serviceName")]
        public string ServiceName { get; set; }

        [JsonProperty("systemRequirements")]
        public IList<SystemRequirementInfo> SystemRequirements { get; set; }
    }
}
