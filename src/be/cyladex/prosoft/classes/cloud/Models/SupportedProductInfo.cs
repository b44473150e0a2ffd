/*
 * A product and the lowest version it needs, both kept as strings, so comparing versions requires
 * parsing them first.
 */
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class SupportedProductInfo
    {
        [JsonProperty("minimumVersion")]
        public string MinimumVersion { get; set; }

        /// <summary>
        /// A string here, while the other models hold tdsNumber as an int.
        /// </summary>
        [JsonProperty("tdsNumber")]
        public string TdsNumber { get; set; }
    }
}
