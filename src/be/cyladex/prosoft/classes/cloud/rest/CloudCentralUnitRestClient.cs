/*
 * Wraps REST calls about one central unit: reading its details, checking whether it is connected
 * to the cloud, and deleting its SSH tunnel entry, each in a blocking and a Task-based form. Every
 * method builds a new RestClient from the base URL and a path made by appending the unit id to the
 * central-unit URL. Only the delete calls attach an XSRF token, and they first have the base class
 * obtain one when the shared supplier holds none. Responses that are read go through GetResult
 * with that same supplier.
 */
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Classes.Extensions;
using RestSharp;
using System;
using System.Net;
using System.Threading.Tasks;

namespace be.cyladex.prosoft.Classes.cloud.rest
{
    public class CloudCentralUnitRestClient : CloudXrfRestClientBase, ICloudCentralUnitDataSourceClient
    {
        /// <summary>
        /// Root address for each new RestClient; the URL fields below are relative paths resolved
        /// against it.
        /// </summary>
        private string _baseUrl;
        /// <summary>
        /// The unit id is appended directly, so this prefix needs its own trailing separator: with
        /// "units/" and id 42 the tunnel path is "units/42/ssh_tunnel/".
        /// </summary>
        private string _centralUnitUrl;
        /// <summary>
        /// Segment placed after "{prefix}{id}/", so "units/" with id 7 and "status/" gives
        /// "units/7/status/".
        /// </summary>
        private string _statusUrl;
        public CloudCentralUnitRestClient(string baseUrl, string centralUnitUrl, string statusUrl, IXsrfTokenSupplier tokenSupplier) : base(tokenSupplier, centralUnitUrl)
        {
            _baseUrl = baseUrl;
            _centralUnitUrl = centralUnitUrl;
            _statusUrl = statusUrl;
        }

        public void DeleteCentralUnitTunnelInfo(long centralUnitId, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            // A token is requested only when the supplier's is null or empty, and before the
            // header and cookie below read it.
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                SetXsrfToken(client, credentials);

            var request = new RestRequest(string.Format(_centralUnitUrl + centralUnitId + "/ssh_tunnel/"), Method.DELETE);
            request.Credentials = credentials;
            request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            var response = client.Delete(request);
        }

        /// <summary>
        /// The request is built inside the continuation, so it reads the supplier's token as it
        /// stands once the token step has finished.
        /// </summary>
        public Task DeleteCentralUnitTunnelInfoAsync(long centralUnitId, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            Task setXsrfTask = null;
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                setXsrfTask = SetXsrfTokenAsync(client, credentials);
            else
                setXsrfTask = Task.FromResult(true);
            return setXsrfTask.ContinueWith(x =>
            {
                // Rethrowing the token step's AggregateException faults the returned task before
                // any DELETE is sent.
                if (x.Exception != null)
                {
                    throw x.Exception;
                }
                var request = new RestRequest(string.Format(_centralUnitUrl + centralUnitId + "/ssh_tunnel/"), Method.DELETE);
                request.JsonSerializer = new JsonSerializerAdapter();
                request.Credentials = credentials;
                request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
                request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
                return client.DeleteTaskAsync<CentralUnitInfo>(request);
            }).Unwrap();
        }

        /// <summary>
        /// Sends a GET with credentials only, with no XSRF token, and lets GetResult turn the
        /// response into a CentralUnitInfo.
        /// </summary>
        public CentralUnitInfo GetCentralUnitDetails(long centralUnit, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);

            var request = new RestRequest(string.Format(_centralUnitUrl + centralUnit + "/"));
            request.Credentials = credentials;
            var response = client.Get(request);

            var result = response.GetResult<CentralUnitInfo>(_xrfTokenSupplier);
            
            return result;
        }

        public Task<CentralUnitInfo> GetCentralUnitDetailsAsync(long centralUnit, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);

            var request = new RestRequest(string.Format(_centralUnitUrl + centralUnit + "/"));
            request.Credentials = credentials;
            // Converts a completed response, or rethrows the aggregate of a faulted request so the
            // returned task faults too.
            Task<CentralUnitInfo> resultTask = client.ExecuteGetTaskAsync(request).ContinueWith(result =>
            {
                if (result.Exception == null)
                    return result.Result.GetResult<CentralUnitInfo>(_xrfTokenSupplier);
                else
                    throw result.Exception;
            });

            return resultTask;
        }
        public bool IsCentralUnitConnectedToCloud(long centralUnitid, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);

            var request = new RestRequest(string.Format(_centralUnitUrl + centralUnitid + "/" + _statusUrl));
            request.Credentials = credentials;
            var response = client.Get(request);

            var result = response.GetResult<CentralUnitStatusResponseInfo>(_xrfTokenSupplier);
            // Only the Connected flag of the status response is returned to the caller.
            return result.Connected;
        }

        public Task<bool> IsCentralUnitConnectedToCloudAsync(long centralUnitid, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);

            var request = new RestRequest(string.Format(_centralUnitUrl + centralUnitid + "/" + _statusUrl));
            request.Credentials = credentials;
            Task<bool> resultTask = client.ExecuteGetTaskAsync(request).ContinueWith(result =>
            {
                if (result.Exception == null)
                    return result.Result.GetResult<CentralUnitStatusResponseInfo>(_xrfTokenSupplier).Connected;
                else
                    throw result.Exception;
            });

            return resultTask;
        }
    }
}
