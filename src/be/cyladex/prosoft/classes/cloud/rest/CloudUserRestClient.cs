/*
 * Fetches the signed-in user's profile from the cloud, either blocking or as a task. Both paths
 * build a new RestClient on the base URL, send the caller's credentials to the user resource, and
 * pass the response with the token supplier to GetResult, which produces the User.
 */
using System.Net;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Classes.Extensions;
using RestSharp;
using ErrorResponse = be.cyladex.prosoft.Classes.cloud.Models.ErrorResponse;

namespace be.cyladex.prosoft.Classes.cloud.rest
{
    public class CloudUserRestClient : ICloudUserDataSourceClient
    {
        private string _baseUrl;
        private string _userUrl;
        /// <summary>
        /// Used only as the argument to GetResult in each call.
        /// </summary>
        private IXsrfTokenSupplier _xrfTokenSupplier;

        public CloudUserRestClient(string baseUrl, string userUrl, IXsrfTokenSupplier tokenSupplier)
        {
            _baseUrl = baseUrl;
            _userUrl = userUrl;
            _xrfTokenSupplier = tokenSupplier;
        }

        public User GetUser(NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            var request = new RestRequest(_userUrl);
            request.Credentials = credentials;
            // Execute blocks until the reply arrives, and GetResult turns that reply into a User.
            var response = client.Execute(request);
            return response.GetResult<User>(_xrfTokenSupplier);
        }

        /// <summary>
        /// Sends the same request as GetUser through ExecuteGetTaskAsync, and the conversion to
        /// User happens in the continuation.
        /// </summary>
        public Task<User> GetUserAsync(NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            var request = new RestRequest(_userUrl);
            request.Credentials = credentials;
            var task = client.ExecuteGetTaskAsync(request).ContinueWith(result =>
            {
                if (result.Exception == null)
                    return result.Result.GetResult<User>(_xrfTokenSupplier);
                // A failed request rethrows the task's AggregateException, so the returned task
                // faults with that exception nested inside another AggregateException.
                throw result.Exception;
            });
            return task;
        }
    }
}
