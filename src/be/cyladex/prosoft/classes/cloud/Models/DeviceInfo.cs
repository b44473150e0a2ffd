/*
 * Device record in JSON form, which nests its owning user and a list of full InstallationInfo
 * objects.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class DeviceInfo
    {
        [JsonProperty("deviceID")]
        public long DeviceId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("user")]
        public User User { get; set; }

        /// <summary>
        /// Each InstallationInfo here can itself carry central units and users, so a device payload
        /// may nest several levels deep.
        /// </summary>
        [JsonProperty("installations")]
        public List<InstallationInfo> Installations { get; set; }

        [JsonProperty("tdsNumber")]
        public int TdsNumber { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        /// <summary>
        /// Kept as a string, unlike the numeric DeviceId.
        /// </summary>
        [JsonProperty("machineIdentifier")]
        public string MachineIdentifier { get; set; }
    }
}
