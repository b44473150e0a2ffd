/*
 * One named requirement and the products that satisfy it, each with a minimum version.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class SystemRequirementInfo
    {
        [JsonProperty("requirement")] public string Requirement { get; set; }

        [JsonProperty("supportedProducts")] public IList<SupportedProductInfo> SupportedProducts { get; set; }
    }
}
