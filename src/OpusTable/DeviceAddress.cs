/*
 * Holds the load, central unit and function type as public fields, which Newtonsoft serializes
 * under their JsonProperty names just as it does properties. Clone and Merge copy all three; Merge
 * ignores a null or non-DeviceAddress source.
 */
using be.cyladex.nbtbase.interfaces;
using Newtonsoft.Json;
using System;

namespace OpusTable
{
    public class DeviceAddress : ICloneable, IMergable
    {
        [JsonProperty("load")]
        public short Load;
        [JsonProperty("central")]
        public byte CentralUnitId;
        [JsonProperty("type")]
        public byte FunctionType;

        public object Clone()
        {
            return new DeviceAddress {Load = Load, CentralUnitId = CentralUnitId, FunctionType = FunctionType};
        }

        public void Merge(object source, IObserver<ItemChanged> changes)
        {
            var typed = source as DeviceAddress;
            if (typed == null) return;
            Load = typed.Load;
            CentralUnitId = typed.CentralUnitId;
            FunctionType = typed.FunctionType;
        }
    }
}
