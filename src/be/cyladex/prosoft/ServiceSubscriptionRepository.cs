/*
 * Keeps an in-memory cache of service subscription details, keyed by service name and kept in step
 * with the credential state of an ICloudServices instance. The constructor starts an asynchronous
 * fetch when credentials are already valid and then listens for HasValidCloudCredentials changes.
 * A change to invalid credentials clears the cache, and a change to valid credentials starts a
 * fresh fetch on the thread pool. Both fetch paths end in ProcessRecievedServiceSubscriptionInfo,
 * which fills or clears the dictionary and raises "ServiceSubscriptionDictionary". Every read and
 * write locks the dictionary itself, because the continuations run on other threads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft
{
    public class ServiceSubscriptionRepository : IServiceSubscriptionRepository, INotifyPropertyChanged
    {
        /// <summary>
        /// Keyed by ServiceName; the instance also serves as the lock object for all access.
        /// </summary>
        private readonly IDictionary<string, ServiceSubscriptionDetailInfo> _serviceSubscriptionDictionary = new Dictionary<string, ServiceSubscriptionDetailInfo>();
        private ICloudServiceSubscriptionDataSourceClient CloudServiceSubscriptionDataSourceClient { get; set; }
        private ICredentialManager CredentialManager { get; set; }
        private ICloudServices CloudService { get; set; }

        /// <summary>
        /// Returns null for an unknown name instead of throwing KeyNotFoundException.
        /// </summary>
        public ServiceSubscriptionDetailInfo this[string serviceSubscriptionName]
        {
            get
            {
                lock (_serviceSubscriptionDictionary)
                    return _serviceSubscriptionDictionary.ContainsKey(serviceSubscriptionName) ? _serviceSubscriptionDictionary[serviceSubscriptionName] : null;
            }
        }

        public ServiceSubscriptionRepository(ICloudServices cloudService)
        {
            CloudService = cloudService;
            // The fetch is not awaited, so the cache can still be empty when the constructor
            // returns.
            if (CloudService.HasValidCloudCredentials)
                CloudService.GetServiceSubscriptionsAsync().ContinueWith(ProcessRecievedServiceSubscriptionInfo);
            CloudService.PropertyChanged += CloudService_PropertyChanged;
        }

        /// <summary>
        /// Continuation for both fetch paths. Results are merged by name rather than replacing the
        /// whole cache: with {A, B} cached and {B', C} received, the cache becomes {A, B', C}.
        /// </summary>
        private void ProcessRecievedServiceSubscriptionInfo(Task<IEnumerable<ServiceSubscriptionDetailInfo>> result)
        {
            try
            {
                // A faulted task empties the cache instead of reading Result, which would rethrow
                // the fault.
                if (result.Exception != null)
                {
                    lock (_serviceSubscriptionDictionary)
                        _serviceSubscriptionDictionary.Clear();
                    return;
                }
                lock (_serviceSubscriptionDictionary)
                    foreach (ServiceSubscriptionDetailInfo serviceSubscriptionDetailInfo in result.Result)
                        _serviceSubscriptionDictionary[serviceSubscriptionDetailInfo.ServiceName] = serviceSubscriptionDetailInfo;
            }
            finally
            {
                // Raised in finally so listeners hear about success, failure, or an exception
                // thrown while copying.
                OnPropertyChanged("ServiceSubscriptionDictionary");
            }
        }

        /// <summary>
        /// Returns a copied list so callers can enumerate it without holding the lock.
        /// </summary>
        public List<ServiceSubscriptionDetailInfo> GetServiceSubscriptions()
        {
            lock (_serviceSubscriptionDictionary)
                return _serviceSubscriptionDictionary.Values.ToList();
        }

        void CloudService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "HasValidCloudCredentials") return;
            if (!CloudService.HasValidCloudCredentials)
            {
                lock (_serviceSubscriptionDictionary)
                    _serviceSubscriptionDictionary.Clear();
                OnPropertyChanged("ServiceSubscriptionDictionary");
            }
            else
            {
                // Runs the synchronous fetch on the default thread-pool scheduler so the event
                // handler returns at once.
                Task.Factory.StartNew(CloudService.GetServiceSubscriptions,
                                      CancellationToken.None,
                                      TaskCreationOptions.None,
                                      TaskScheduler.Default).ContinueWith(ProcessRecievedServiceSubscriptionInfo);
            }
        }

        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
