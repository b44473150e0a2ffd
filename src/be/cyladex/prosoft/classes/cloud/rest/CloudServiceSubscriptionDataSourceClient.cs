/*
 * Fetches service subscription details from a REST endpoint with RestSharp, either synchronously
 * or as a task. Each call builds a new client and GET request from the base URL and resource path
 * stored at construction, attaches the caller's credentials, and deserializes the response through
 * GetResult with the token supplier from the base class. The service path is also passed to the
 * base constructor.
 */
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Classes.Extensions;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace be.cyladex.prosoft.Classes.cloud.rest
{
    /// <summary>
    /// Lists the service subscriptions visible to the given credentials.
    /// </summary>
    public class CloudServiceSubscriptionDataSourceClient : CloudXrfRestClientBase, ICloudServiceSubscriptionDataSourceClient
    {
        /// <summary>
        /// A new RestClient is built from this on every call, so no client is shared between
        /// requests.
        /// </summary>
        private string _baseUrl;
        private string _serviceResourceUrl;

        public CloudServiceSubscriptionDataSourceClient(string baseUrl, string serviceUrl, IXsrfTokenSupplier tokenSupplier) : base(tokenSupplier, serviceUrl)
        {
            _baseUrl = baseUrl;
            _serviceResourceUrl = serviceUrl;
        }
        /// <summary>
        /// Blocks the calling thread until the response has arrived and been deserialized.
        /// </summary>
        public IEnumerable<ServiceSubscriptionDetailInfo> GetServiceSubscriptions(NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            var request = new RestRequest(_serviceResourceUrl, Method.GET);
            request.Credentials = credentials;
            var response = client.Execute(request);

            // Deserialized as a list and returned through the IEnumerable interface.
            return response.GetResult<List<ServiceSubscriptionDetailInfo>>(_xrfTokenSupplier);
        }
        public Task<IEnumerable<ServiceSubscriptionDetailInfo>> GetServiceSubscriptionsAsync(NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            var request = new RestRequest(_serviceResourceUrl, Method.GET);
            request.Credentials = credentials;
            // Unlike the synchronous path, the result is deserialized directly as IEnumerable, not
            // as List.
            Task<IEnumerable<ServiceSubscriptionDetailInfo>> result = client.ExecuteGetTaskAsync(request).ContinueWith(task => 
                {
                    // A faulted request rethrows its AggregateException. Awaiting callers
                    // therefore still receive an AggregateException after one level of unwrapping.
                    if (task.Exception == null)
                        return task.Result.GetResult<IEnumerable<ServiceSubscriptionDetailInfo>>(_xrfTokenSupplier);
                    else
                        throw task.Exception;
                });

            // Returned without awaiting, so the caller observes completion and any fault.
            return result;
        }
    }
}
