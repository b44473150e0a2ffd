/*
 * Queries the cloud's SSH relay resource for two things: the next reverse tunnel endpoint and the
 * list of relay server fingerprints. Each call builds a fresh RestClient on the base URL, attaches
 * the caller's credentials, and passes the response to GetResult along with the token supplier
 * inherited from CloudXrfRestClientBase. Resource paths are plain string concatenations, so
 * sshResourceUrl must end with whatever separator the next segment expects.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Classes.Extensions;
using RestSharp;

namespace be.cyladex.prosoft.Classes.cloud.rest
{
    public sealed class CloudRelayServerRestClient : CloudXrfRestClientBase, ICloudRelayServerDataSourceClient
    {
        private string _baseUrl;
        private string _sshResourceUrl;
        private string _fingerUrl;

        /// <summary>
        /// The base class receives the fingerprint path formed by appending fingerUrl to
        /// sshResourceUrl; for example, "ssh/" and "fingers" give "ssh/fingers".
        /// </summary>
        public CloudRelayServerRestClient(string baseUrl, string sshResourceUrl, string fingerUrl, IXsrfTokenSupplier tokenSupplier) : base(tokenSupplier, string.Format("{0}{1}", sshResourceUrl, fingerUrl))
        {
            _baseUrl = baseUrl;
            _sshResourceUrl = sshResourceUrl;
            _fingerUrl = fingerUrl;
        }

        /// <summary>
        /// Requests sshResourceUrl followed by "next/"; for example, "ssh/" becomes "ssh/next/".
        /// </summary>
        public ReverseTunnelProperties GetReverseTunnelProperties(NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            var request = new RestRequest(string.Format("{0}next/", _sshResourceUrl));
            request.Credentials = credentials;
            // Execute is synchronous and blocks the calling thread until the reply arrives.
            var response = client.Execute(request);
            return response.GetResult<ReverseTunnelProperties>(_xrfTokenSupplier);
        }

        public IEnumerable<SshServerInfo> GetSshRelayServerFingerPrints(NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            var request = new RestRequest(string.Format("{0}{1}", _sshResourceUrl, _fingerUrl));
            request.Credentials = credentials;
            var response = client.Execute(request);
            // Deserializes into a List that is returned as an IEnumerable, whereas the async
            // variant asks GetResult for an IEnumerable directly.
            return response.GetResult<List<SshServerInfo>>(_xrfTokenSupplier);
        }

        /// <summary>
        /// Sends the same fingerprint request as a GET and returns a task that completes once
        /// GetResult has processed the response.
        /// </summary>
        public Task<IEnumerable<SshServerInfo>> GetSshRelayServerFingerPrintsAsync(NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            var request = new RestRequest(string.Format("{0}{1}", _sshResourceUrl, _fingerUrl));
            request.Credentials = credentials;
            var task = client.ExecuteGetTaskAsync(request).ContinueWith(result =>
            {
                // When the request faults, its AggregateException is rethrown inside the
                // continuation, so the returned task faults with that AggregateException wrapped
                // once more.
                if (result.Exception == null)
                    return result.Result.GetResult<IEnumerable<SshServerInfo>>(_xrfTokenSupplier);
                throw result.Exception;
            });
            return task;
        }
    }
}
