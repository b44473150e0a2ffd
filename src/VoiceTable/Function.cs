/*
 * Describes one function entry: Central, FunctionType and Load form its address, and a category
 * icon, display name and sort order go with it, all mapped to JSON keys. Clone copies every
 * property, including the non-serialized SuggestionName. Merge overwrites only the address,
 * category and suggestion from another Function and keeps the local Name and SortOrder.
 */
namespace VoiceTable
{
    using System;
    using be.cyladex.nbtbase.interfaces;
    using be.cyladex.nbtbase.constants;

    using Newtonsoft.Json;

    public class Function : ICloneable, IMergable
    {
        [JsonProperty(PropertyName = "central")]
        public byte Central { get; set; }

        [JsonProperty(PropertyName = "type")]
        public byte FunctionType { get; set; }

        [JsonProperty(PropertyName = "load")]
        public short Load { get; set; }

        [JsonProperty(PropertyName = "category")]
        public Icons Category { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "sort_order")]
        public int SortOrder { get; set; }

        /// <summary>
        /// Excluded from JSON, so it is null after deserialization until set; Clone and Merge do
        /// copy it.
        /// </summary>
        [JsonIgnore]
        public string SuggestionName { get; set; }

        public object Clone()
        {
            return new Function
                   {
                       Central = this.Central, 
                       FunctionType = this.FunctionType, 
                       Load = this.Load, 
                       Category = this.Category, 
                       Name = this.Name, 
                       SortOrder = this.SortOrder, 
                       SuggestionName = this.SuggestionName
                   };
        }

        /// <summary>
        /// The observer is never called here, so updating a function raises no change notification.
        /// </summary>
        public void Merge(object source, IObserver<ItemChanged> changes)
        {
            var newFunction = source as Function;
            // A null source, or one of another type, leaves this function unchanged.
            if (newFunction == null)
            {
                return;
            }
            this.Central = newFunction.Central;
            this.FunctionType = newFunction.FunctionType;
            this.Load = newFunction.Load;
            this.Category = newFunction.Category;
            this.SuggestionName = newFunction.SuggestionName;
        }
    }
}
