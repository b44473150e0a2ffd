/*
 * Turns RestSharp responses into typed results. Validate rethrows transport errors and raises any
 * status of 400 or above as HttpException, and GetResult then deserializes the JSON body with
 * Json.NET. The overload that takes an IXsrfTokenSupplier also copies the XSRF-TOKEN cookie into
 * the supplier, but only after validation passes.
 */
using System;
using System.Linq;
using System.Web;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;
using Newtonsoft.Json;
using RestSharp;

namespace be.cyladex.prosoft.Classes.Extensions
{
    public static class IRestResponseEx
    {
        public static T GetResult<T>(this IRestResponse restResponse, IXsrfTokenSupplier xsrfTokenSupplier)
        {
            if (restResponse == null)
                throw new ArgumentNullException(nameof(restResponse));
            if (xsrfTokenSupplier == null)
                throw new ArgumentNullException(nameof(xsrfTokenSupplier));

            restResponse.Validate();
            // This runs after Validate, so a failing response never replaces the stored token.
            restResponse.SetXsrfToken(xsrfTokenSupplier);
            return JsonConvert.DeserializeObject<T>(restResponse.Content);
        }

        public static T GetResult<T>(this IRestResponse restResponse)
        {
            if (restResponse == null)
                throw new ArgumentNullException(nameof(restResponse));
            restResponse.Validate();
            return JsonConvert.DeserializeObject<T>(restResponse.Content);
        }
        
        
        public static void SetXsrfToken(this IRestResponse restResponse, IXsrfTokenSupplier xsrfTokenSupplier)
        {
            if (restResponse == null)
                throw new ArgumentNullException(nameof(restResponse));
            if (xsrfTokenSupplier == null)
                throw new ArgumentNullException(nameof(xsrfTokenSupplier));

            // Missing cookies, or no XSRF-TOKEN cookie, is not an error: the supplier keeps its
            // previous token. If several cookies share that name, the first one wins.
            if (restResponse.Cookies == null)
                return;
            var xsrfCookie = restResponse.Cookies.FirstOrDefault((x) => x.Name == "XSRF-TOKEN");
            if (xsrfCookie == null)
                return;
            xsrfTokenSupplier.XsrfToken = xsrfCookie.Value;
        }

        public static void Validate(this IRestResponse restResponse)
        {
            if (restResponse == null)
                throw new ArgumentNullException(nameof(restResponse));
            // An error that RestSharp recorded while executing the request is rethrown unchanged,
            // before the status code is checked.
            if (restResponse.ErrorException != null)
                throw restResponse.ErrorException;
            if (restResponse.StatusCode >= System.Net.HttpStatusCode.BadRequest)   //ERROR CODE = >= 400
            {
                // ContentType is lowercased first, so "application/json" and "Application/JSON"
                // both take the JSON branch.
                var contentType = restResponse.ContentType.ToLower();
                if (contentType.Contains("json"))
                {
                    //services are returning usefull data in the body of json
                    var response = JsonConvert.DeserializeObject<ErrorResponse>(restResponse.Content);
                    // If the body deserializes to null or has no Message, the HTTP status
                    // description is used instead.
                    throw new HttpException(response?.Message ?? restResponse.StatusDescription, (int)restResponse.StatusCode);
                }
                else
                {
                    throw new HttpException(restResponse.StatusDescription, (int)restResponse.StatusCode);
                }
            }
        }
    }
}
