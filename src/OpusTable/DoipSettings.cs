/*
 * Holds one float setting. OpusTable.Merge calls Merge only on an existing instance, and a null or
 * non-DoipSettings source returns early here, so the current value stays.
 */
using System;
using be.cyladex.nbtbase.interfaces;
using Newtonsoft.Json;

namespace OpusTable
{
    public sealed class DoipSettings : ICloneable, IMergable
    {
        [JsonProperty("delta_heat_cool")]
        public float DeltaHeatCool { get; set; }

        public object Clone()
        {
            return new DoipSettings {DeltaHeatCool = DeltaHeatCool};
        }

        public void Merge(object source, IObserver<ItemChanged> changes)
        {
            var newSettings = source as DoipSettings;
            if (newSettings == null) return;
            DeltaHeatCool = newSettings.DeltaHeatCool;
        }
    }
}
