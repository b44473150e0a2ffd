/*
 * Describes a named, sortable preset that AudioSource keeps in a list. Clone copies both fields.
 * Merge overwrites both from another Preset and leaves this one untouched when the source is null
 * or of another type.
 */
using be.cyladex.nbtbase.interfaces;
using Newtonsoft.Json;
using System;

namespace OpusTable
{
    public class Preset : ICloneable, IMergable
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("sort_order")]
        public int SortOrder { get; set; }

        public object Clone()
        {
            return new Preset() { Name = Name, SortOrder = SortOrder };
        }

        public void Merge(object source, IObserver<ItemChanged> changes)
        {
            var typed = source as Preset;
            if (typed == null) return;
            Name = typed.Name;
            SortOrder = typed.SortOrder;
        }
    }
}
