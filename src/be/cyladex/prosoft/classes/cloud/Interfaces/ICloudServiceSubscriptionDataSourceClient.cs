/*
 * A single cloud query that returns the service subscriptions visible with the given credentials,
 * in a blocking form and a Task form.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.cloud.Interfaces
{
    /// <summary>
    /// The service subscriptions known to the cloud.
    /// </summary>
    public interface ICloudServiceSubscriptionDataSourceClient
    {
        /// <summary>
        /// Returns details for every subscription rather than looking one up by id.
        /// </summary>
        IEnumerable<ServiceSubscriptionDetailInfo> GetServiceSubscriptions(NetworkCredential credentials);

        Task<IEnumerable<ServiceSubscriptionDetailInfo>> GetServiceSubscriptionsAsync(NetworkCredential credentials);
    }
}
