/*
 * Base for REST clients that need an XSRF token: it keeps the shared token supplier and one
 * resource URL, and does an authenticated GET on that URL, whose response the SetXsrfToken
 * extension uses to fill the supplier.
 */
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.Extensions;
using RestSharp;
using System.Net;
using System.Threading.Tasks;

namespace be.cyladex.prosoft.Classes.cloud.rest
{
    public abstract class CloudXrfRestClientBase
    {
        private string _baseResourceUrl;
        protected IXsrfTokenSupplier _xrfTokenSupplier;

        protected CloudXrfRestClientBase(IXsrfTokenSupplier xrfTokenSupplier, string baseResourceUrl)
        {
            _baseResourceUrl = baseResourceUrl;
            _xrfTokenSupplier = xrfTokenSupplier;
        }

        protected void SetXsrfToken(RestClient client, NetworkCredential credentials)
        {
            var xRequest = new RestRequest(_baseResourceUrl, Method.GET);
            xRequest.Credentials = credentials;
            var response = client.Execute(xRequest);
            response.SetXsrfToken(_xrfTokenSupplier);
        }

        protected Task SetXsrfTokenAsync(RestSharp.RestClient client, NetworkCredential credentials)
        {
            var xRequest = new RestRequest(_baseResourceUrl, Method.GET);
            xRequest.Credentials = credentials;

            // The continuation reads x.Result, so a failed GET surfaces as an exception and faults
            // the returned task.
            return client.ExecuteGetTaskAsync(xRequest).ContinueWith(x => x.Result.SetXsrfToken(_xrfTokenSupplier));
        }
    }
}
