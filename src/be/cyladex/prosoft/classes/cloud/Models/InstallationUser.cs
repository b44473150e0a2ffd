/*
 * Links a cloud user to one installation and carries that installation's own name, roles, tag and
 * card numbers and group for the user, as read from or written to JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class InstallationUser
    {
        [JsonProperty("installationUserID")]
        public long InstallationUserId { get; set; }

        [JsonProperty("user")]
        public User User { get; set; }

        /// <summary>
        /// Nullable, so a null or missing idInProsoft stays null instead of becoming 0.
        /// </summary>
        [JsonProperty("idInProsoft")]
        public int? IdInProsoft { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Roles are plain strings, and nothing here restricts which values are allowed.
        /// </summary>
        [JsonProperty("roles")]
        public List<string> Roles { get; set; }

        [JsonProperty("tagNumber")]
        public string TagNumber { get; set; }

        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        [JsonProperty("portaEnabled")]
        public bool PortaEnabled { get; set; }

        [JsonProperty("installationGroup")]
        public InstallationGroup InstallationGroup { get; set; }

        /// <summary>
        /// The installation appears only as an id, which keeps this object from nesting the full
        /// installation record.
        /// </summary>
        [JsonProperty("installation")]
        public InstallationIdInfo Installation { get; set; }
    }
}
