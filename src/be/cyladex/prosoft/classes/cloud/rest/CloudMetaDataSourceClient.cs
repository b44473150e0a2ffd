/*
 * Fetches the cloud metadata with one GET, sent without credentials, on the base URL and parses
 * the response into a CloudDataInfo.
 */
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Classes.Extensions;
using RestSharp;

namespace be.cyladex.prosoft.Classes.cloud.rest
{
    public class CloudMetaDataSourceClient : ICloudMetaDataSourceClient
    {
        private string _baseUrl;
        private string _metaUrl;
        private string _helloUrl;

        public CloudMetaDataSourceClient(string baseUrl, string metaUrl, string helloUrl)
        {
            _baseUrl = baseUrl;
            _metaUrl = metaUrl;
            _helloUrl = helloUrl;
        }

        public CloudDataInfo GetCloudDataInfo()
        {
            var client = new RestClient(_baseUrl);
            // The two paths are joined with no separator, so "meta/" plus "hello" requests
            // "meta/hello".
            var request = new RestRequest(_metaUrl + _helloUrl, Method.GET);
            var response = client.Execute(request);
            return response.GetResult<CloudDataInfo>();
        }
    }
}
