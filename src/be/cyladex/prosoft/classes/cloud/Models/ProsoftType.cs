/*
 * User category with an integer id, a name and a translation code, bound to fixed JSON keys.
 */
using Newtonsoft.Json;

namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class ProsoftType
    {
        [JsonProperty("proTypeID")]
        public int ProTypeId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("translationCode")]
        public string TranslationCode { get; set; }
    }
}
