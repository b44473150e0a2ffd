using System.Collections.Generic;
using System.ComponentModel;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft
{
    /// <summary>
    /// The service subscriptions known to the cloud, by service name.
    /// </summary>
    public interface IServiceSubscriptionRepository : INotifyPropertyChanged
    {
        ServiceSubscriptionDetailInfo this[string serviceSubscriptionName] { get; }

        List<ServiceSubscriptionDetailInfo> GetServiceSubscriptions();
    }
}
