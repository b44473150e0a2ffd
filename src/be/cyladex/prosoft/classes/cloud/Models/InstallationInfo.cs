/*
 * Installation model that can write itself to compact JSON and fill itself in place from a JSON
 * response string. Only members marked with JsonProperty take part in either direction. The
 * constructors set either the name or the id, together with the central units, for requests built
 * locally.
 */
using System.Collections.Generic;
using be.cyladex.prosoft.Classes.cloud.rest.Interfaces;
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    /// <summary>
    /// OptIn means members without JsonProperty, such as the private field below, are neither
    /// written nor read.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class InstallationInfo : IJsonSerializable
    {
        private IList<CentralUnitInfo> centrales;

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("installationID")]
        public long InstallationId { get; set; }

        [JsonProperty("centralUnits")]
        public IList<CentralUnitInfo> CentralUnits { get; set; }

        [JsonProperty("users")]
        public IList<User> Users { get; set; }

        [JsonProperty("installationUsers")]
        public IList<InstallationUser> InstallationUsers { get; set; }

        [JsonProperty("serviceSubscriptions")]
        public IList<InstallationServiceSubscriptionInfo> ServiceSubScriptions { get; set; }

        public InstallationInfo(string name, IList<CentralUnitInfo> centrales)
        {
            Name = name;
            CentralUnits = centrales;
        }

        /// <summary>
        /// Parameterless constructor that Json.NET uses to create instances during deserialization.
        /// </summary>
        [JsonConstructor]
        public InstallationInfo()
        {
        }

        public InstallationInfo(long installationId, IList<CentralUnitInfo> centrales)
        {
            InstallationId = installationId;
            CentralUnits = centrales;
        }

        /// <summary>
        /// PopulateObject overwrites only the properties present in the JSON and leaves the rest as
        /// they were, so values set by a constructor survive when the response omits them.
        /// </summary>
        internal void ReadFromJSon(string response)
        {
            JsonConvert.PopulateObject(response, this);
        }

        /// <summary>
        /// DefaultValueHandling.Ignore drops properties holding their default value, such as an
        /// InstallationId of 0 or a null list, so an instance built from only a name serializes
        /// without installationID.
        /// </summary>
        public string ConvertToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.None,
                new JsonSerializerSettings {DefaultValueHandling = DefaultValueHandling.Ignore});
        }
    }
}
