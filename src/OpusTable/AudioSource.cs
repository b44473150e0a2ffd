/*
 * Describes an audio source with an id, a name and a list of presets. Clone builds a new list of
 * cloned presets, so edits to the copy's presets don't reach the original. Merge instead adopts
 * the source's list instance, so both objects then share it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtbase.interfaces;

namespace OpusTable
{
    public class AudioSource : ICloneable, IMergable
    {

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("presets")]
        public List<Preset> Presets { get; set; }

        public object Clone()
        {
            return new AudioSource() { Id = Id, Name = Name, Presets = Presets.Select(x => x.Clone()).OfType<Preset>().ToList() };
        }

        public void Merge(object source, IObserver<ItemChanged> changes)
        {
            var typed = source as AudioSource;
            if (typed == null) return;
            Id = typed.Id;
            Name = typed.Name;
            Presets = typed.Presets;
        }
    }
}
