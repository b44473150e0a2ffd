/*
 * Cloud account profile bound to camel-case JSON keys. userID is an int here, while most other ids
 * in these models are longs.
 */
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class User
    {
        [JsonProperty(PropertyName = "userID")]
        public int UserId { get; set; }

        [JsonProperty(PropertyName = "firstName")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "surName")]
        public string SurName { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "language")]
        public string Language { get; set; }

        /// <summary>
        /// A missing proPending reads as false.
        /// </summary>
        [JsonProperty(PropertyName = "proPending")]
        public bool ProPending { get; set; }

        /// <summary>
        /// Nested object carrying the type's id, name and translation code.
        /// </summary>
        [JsonProperty(PropertyName = "proType")]
        public ProsoftType ProType { get; set; }
    }
}
