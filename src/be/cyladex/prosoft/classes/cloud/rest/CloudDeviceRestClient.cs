/*
 * Wraps REST calls for cloud devices: creating one, deleting one and fetching one, each in a
 * blocking and a Task-based form. Each call builds a new RestClient from the base URL. Create
 * posts to the device URL itself, while delete and fetch append the device id and a slash to it.
 * Create and delete first have the base class obtain an XSRF token when the shared supplier has
 * none, then send it as both header and cookie; fetch sends only credentials. Every response is
 * converted by GetResult using the same supplier.
 */
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Classes.Extensions;
using RestSharp;
using System.Net;
using System.Threading.Tasks;

namespace be.cyladex.prosoft.Classes.cloud.rest
{
    public class CloudDeviceRestClient : CloudXrfRestClientBase, ICloudDeviceDataSourceClient
    {
        private string _baseUrl;
        /// <summary>
        /// Used as-is as the POST target and as a prefix for single devices: "devices/" with id 5
        /// gives "devices/5/".
        /// </summary>
        private string _deviceUrl;
        

        public CloudDeviceRestClient(string baseUrl, string deviceUrl, IXsrfTokenSupplier tokenSupplier) : base(tokenSupplier, deviceUrl)
        {
            _baseUrl = baseUrl;
            _deviceUrl = deviceUrl;
        }

        /// <summary>
        /// Posts the device as JSON through the adapter serializer and returns the DeviceInfo built
        /// from the server's reply.
        /// </summary>
        public DeviceInfo AddDevice(DeviceInfo device, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            // A token is fetched only when none is held, so later calls reuse the supplier's
            // token.
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                SetXsrfToken(client, credentials);

            var request = new RestRequest(_deviceUrl, Method.POST);
            request.JsonSerializer = new JsonSerializerAdapter();
            request.Credentials = credentials;
            request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            request.AddJsonBody(device);

            var response = client.Execute(request);
            var result = response.GetResult<DeviceInfo>(_xrfTokenSupplier);
            // The returned object carries the caller's password whatever the response held, and
            // the async form does the same.
            result.Password = device.Password;
            return result;
        }

        /// <summary>
        /// Chains three steps: the token step, or a completed task when a token is already held,
        /// then the POST, then conversion. A fault in either earlier step is rethrown, so the final
        /// task faults.
        /// </summary>
        public Task<DeviceInfo> AddDeviceAsync(DeviceInfo device, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            Task setXsrfTask = null;
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                setXsrfTask = SetXsrfTokenAsync(client, credentials);
            else
                setXsrfTask = Task.FromResult(true);

            return setXsrfTask.ContinueWith(x =>
            {
                if (x.Exception != null)
                {
                    throw x.Exception;
                }
                var request = new RestRequest(_deviceUrl, Method.POST);
                request.JsonSerializer = new JsonSerializerAdapter();
                request.Credentials = credentials;
                request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
                request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
                request.AddJsonBody(device);
                return client.ExecutePostTaskAsync(request);
            }).Unwrap().ContinueWith(x =>
            {
                if (x.Exception != null)
                {
                    throw x.Exception;
                }
                var result = x.Result.GetResult<DeviceInfo>(_xrfTokenSupplier);
                result.Password = device.Password;
                return result;
            });
        }

        /// <summary>
        /// Blocking DELETE of one device; GetResult converts the server's reply into a DeviceInfo.
        /// </summary>
        public DeviceInfo DeleteDevice(long deviceId, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                SetXsrfToken(client, credentials);

            var request = new RestRequest($"{_deviceUrl}{deviceId}/", Method.DELETE);
            request.Credentials = credentials;
            request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            var response = client.Delete(request);
          
            return response.GetResult<DeviceInfo>(_xrfTokenSupplier);
        }

        /// <summary>
        /// Follows the same three-step chain as AddDeviceAsync, with a DELETE request and no
        /// password copy.
        /// </summary>
        public Task<DeviceInfo> DeleteDeviceAsync(long deviceId, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            Task setXsrfTask = null;
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                setXsrfTask = SetXsrfTokenAsync(client, credentials);
            else
                setXsrfTask = Task.FromResult(true);

            return setXsrfTask.ContinueWith(x =>
            {
                if (x.Exception != null)
                {
                    throw x.Exception;
                }
                var request = new RestRequest(string.Format(_deviceUrl + deviceId + "/"), Method.DELETE);
                request.JsonSerializer = new JsonSerializerAdapter();
                request.Credentials = credentials;
                request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
                request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
                // ExecuteTaskAsync sends with the method set on the request, which is DELETE here.
                return client.ExecuteTaskAsync(request);
            }).Unwrap().ContinueWith(x =>
            {
                if (x.Exception != null)
                {
                    throw x.Exception;
                }
                return x.Result.GetResult<DeviceInfo>(_xrfTokenSupplier);
            });
        }

        /// <summary>
        /// Fetches one device with credentials only; Execute uses the request's default method,
        /// GET, and no token is requested or sent.
        /// </summary>
        public DeviceInfo GetDeviceDetails(long deviceId, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);

            var request = new RestRequest(string.Format(_deviceUrl + deviceId + "/"));
            request.Credentials = credentials;

            var response = client.Execute(request);

            return response.GetResult<DeviceInfo>(_xrfTokenSupplier);
        }

        /// <summary>
        /// Task form of GetDeviceDetails. A faulted GET has its aggregate rethrown from the
        /// continuation, so the returned task faults.
        /// </summary>
        public Task<DeviceInfo> GetDeviceDetailsAsync(long deviceId, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);

            var request = new RestRequest(string.Format(_deviceUrl + deviceId + "/"));
            request.Credentials = credentials;

            Task<DeviceInfo> resultTask = client.ExecuteGetTaskAsync(request).ContinueWith(result =>
            {
                if (result.Exception == null)
                    return result.Result.GetResult<DeviceInfo>(_xrfTokenSupplier);
                else
                    throw result.Exception;
            });

            return resultTask;
        }
    }
}
