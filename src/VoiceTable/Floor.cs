/*
 * Describes a floor by id, name and sort order, serialized under the JSON keys id, name and
 * sort_order; Clone returns a new Floor with the same three values.
 */
namespace VoiceTable
{
    using Newtonsoft.Json;

    public class Floor : System.ICloneable
    {
        [JsonProperty(PropertyName = "id")]
        public int Index { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "sort_order")]
        public int SortOrder { get; set; }

        public object Clone()
        {
            return new Floor
                   {
                       Index = this.Index,
                       Name = this.Name,
                       SortOrder = this.SortOrder,
                   };
        }
    }
}
