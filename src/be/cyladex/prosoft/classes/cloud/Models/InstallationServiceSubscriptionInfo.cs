/*
 * Subscription record whose activation time and duration arrive as longs, with helper methods that
 * turn them into dates.
 */
using System;
using be.cyladex.nbtbase.Extensions;
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class InstallationServiceSubscriptionInfo
    {
        [JsonProperty("serviceSubscriptionID")]
        public long ServiceSubscriptionId { get; set; }

        [JsonProperty("service")]
        public ServiceInfo Service { get; set; }

        [JsonProperty("activated")]
        public long Activate { get; set; }

        [JsonProperty("duration")]
        public long Duration { get; set; }

        /// <summary>
        /// The unit and time zone of the result are decided by the UnixTicksToDateTime extension.
        /// </summary>
        public DateTime ActivatedOn()
        {
            return Activate.UnixTicksToDateTime();
        }

        /// <summary>
        /// Expiry is the activation time plus Duration read as milliseconds, so a duration of
        /// 86400000 ends exactly one day after ActivatedOn.
        /// </summary>
        public DateTime ExpiredOn()
        {
            return ActivatedOn().AddMilliseconds(Duration);
        }
    }
}
