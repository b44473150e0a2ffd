/*
 * Plugs Json.NET into RestSharp as the request body serializer, using default settings.
 * RootElement, Namespace and DateFormat exist to satisfy the interface, and Serialize ignores
 * them.
 */
using Newtonsoft.Json;
using RestSharp.Serializers;

namespace be.cyladex.prosoft.Classes.cloud.rest
{
    public class JsonSerializerAdapter : ISerializer
    {
        public JsonSerializerAdapter()
        {
            // RestSharp sends this value as the body's media type, so it must match the JSON that
            // Serialize produces.
            ContentType = "application/json";
        }

        public string RootElement { get; set; }
        public string Namespace { get; set; }
        public string DateFormat { get; set; }
        public string ContentType { get; set; }

        public string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
