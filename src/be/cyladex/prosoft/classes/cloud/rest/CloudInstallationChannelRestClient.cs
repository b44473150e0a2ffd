/*
 * Creates and reads the channel info of an installation through REST calls that carry the XSRF
 * token held by the shared token supplier, sent both as the "X-XSRF-TOKEN" header and as the
 * "XSRF-TOKEN" cookie. Before posting or doing the synchronous read, the base class fetches a
 * token only if the supplier holds none. Each call builds a new RestClient on the base URL, and
 * every response is turned into a ChannelInfo by GetResult, which also gets the token supplier.
 */
using be.cyladex.prosoft.Classes.cloud.Models;
using System;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.Extensions;
using RestSharp;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using System.Net;

namespace be.cyladex.prosoft.Classes.cloud.rest
{
    public class CloudInstallationChannelRestClient : CloudXrfRestClientBase, ICloudInstallationChannelDataSourceClient
    {
        private string _baseUrl;
        private string _channelUrl;

        /// <summary>
        /// channelUrl serves twice: the base class GETs it to obtain the token, and this class uses
        /// it as the path for channel requests.
        /// </summary>
        public CloudInstallationChannelRestClient(string baseUrl, string channelUrl, IXsrfTokenSupplier tokenSupplier) : base(tokenSupplier, channelUrl)
        {
            _baseUrl = baseUrl;
            _channelUrl = channelUrl;
        }
        public ChannelInfo AddChannelInfo(ChannelInfo channelInfo, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            // The token lives in the shared supplier, so once it is non-empty, later calls skip
            // this extra GET.
            if(string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                SetXsrfToken(client, credentials);

            var request = new RestRequest(_channelUrl, Method.POST);
            request.JsonSerializer = new JsonSerializerAdapter();
            request.Credentials = credentials;
            request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            request.AddJsonBody(channelInfo);
            var response = client.Post(request);

            return response.GetResult<ChannelInfo>(_xrfTokenSupplier);
        }
        public Task<ChannelInfo> AddChannelInfoAsync(ChannelInfo channelInfo, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            Task setXsrfTokenTask = null;
            // A completed Task.FromResult stands in when a token already exists, so the
            // continuation below runs at once.
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                setXsrfTokenTask = SetXsrfTokenAsync(client, credentials);
            else
                setXsrfTokenTask = Task.FromResult(true);
            return setXsrfTokenTask.ContinueWith(x => 
            {
                // A failed token fetch is rethrown here, which faults the returned task before any
                // POST is sent.
                if (x.Exception != null)
                    throw x.Exception;
                var request = new RestRequest(_channelUrl, Method.POST);
                request.JsonSerializer = new JsonSerializerAdapter();
                request.Credentials = credentials;
                request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
                request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
                request.AddJsonBody(channelInfo);
                return client.ExecutePostTaskAsync(request);
            }).Unwrap().ContinueWith(x => 
            {
                if (x.Exception != null)
                    throw x.Exception;
                return x.Result.GetResult<ChannelInfo>(_xrfTokenSupplier);
            });
        }
        public ChannelInfo GetChannelInfo(long installationId, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                SetXsrfToken(client, credentials);

            // The id is appended directly, so a channelUrl of "channels/" with id 42 gives
            // "channels/42/".
            var request = new RestRequest(_channelUrl + installationId.ToString() + "/", Method.GET);
            request.JsonSerializer = new JsonSerializerAdapter();
            request.Credentials = credentials;
            request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            var response = client.Get(request);

            return response.GetResult<ChannelInfo>(_xrfTokenSupplier);
        }
        public Task<ChannelInfo> GetChannelInfoAsync(long installationId, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            var request = new RestRequest(_channelUrl + installationId.ToString() + "/", Method.GET);
            request.Credentials = credentials;
            // Unlike the synchronous read, this sets only the credentials: no token fetch, header,
            // cookie or JSON serializer.
            Task<ChannelInfo> result = client.ExecuteGetTaskAsync(request).ContinueWith(task =>
            {
                if (task.Exception == null)
                    return task.Result.GetResult<ChannelInfo>(_xrfTokenSupplier);
                else
                    throw task.Exception;
            });

            return result;
        }
    }
}
