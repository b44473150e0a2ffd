/*
 * Describes a controllable function, which OpusTable and Room merges identify by the triple Load,
 * Central and FunctionType. Optional parts such as audio source ids, device id, sensor, fan and
 * motor data are left out of the JSON when null. Clone copies the scalars and builds a new
 * AudioSources list, but shares the Sensor, Fan and MotorInfo instances with the original. Merge
 * overwrites fields from another Function and raises no change events itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;

namespace OpusTable
{
    public class Function : ICloneable, IMergable
    {

        [JsonProperty("central")]
        public byte Central { get; set; }

        [JsonProperty("type")]
        public byte FunctionType { get; set; }

        [JsonProperty("load")]
        public short Load { get; set; }

        [JsonProperty("category")]
        public Icons Category { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("voiceName")]
        public string VoiceName { get; set; }

        [JsonProperty("passcode")]
        public bool IsPasscodeProtected { get; set; }

        [JsonProperty("read_only")]
        public bool IsReadonly { get; set; }

        [JsonProperty("visible")]
        public bool IsVisible { get; set; }

        [JsonProperty("sort_order")]
        public int SortOrder { get; set; }

        [JsonProperty("audio_sources", NullValueHandling = NullValueHandling.Ignore)]
        public List<int> AudioSources { get; set; }

        [JsonProperty("device_id", NullValueHandling = NullValueHandling.Ignore)]
        public int? DeviceId { get; set; }

        [JsonProperty("sensor", NullValueHandling = NullValueHandling.Ignore)]
        public SensorInfo Sensor { get; set; }

        [JsonProperty("fan", NullValueHandling = NullValueHandling.Ignore)]
        public FanInfo Fan { get; set; }

        /// <summary>
        /// A bool is never null, so this key is always written; a JSON null on read is skipped and
        /// leaves false.
        /// </summary>
        [JsonProperty("subscribable", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsSubscribable { get; set; }

        [JsonProperty("motor", NullValueHandling = NullValueHandling.Ignore)]
        public MotorInfo MotorInfo { get; set; }

        /// <summary>
        /// ToList gives the copy its own AudioSources list, so adding an id to one list doesn't
        /// change the other; null stays null.
        /// </summary>
        public object Clone()
        {
            return new Function
            {
                Central = Central,
                FunctionType = FunctionType,
                Load = Load,
                Category = Category,
                Name = Name, 
                IsPasscodeProtected = IsPasscodeProtected, 
                IsReadonly = IsReadonly, 
                IsVisible = IsVisible, 
                SortOrder = SortOrder,
                DeviceId = DeviceId,
                Sensor = Sensor,
                Fan = Fan,
                MotorInfo = MotorInfo,
                IsSubscribable = IsSubscribable,
                AudioSources = AudioSources == null ? null : AudioSources.ToList()
            };
        }

        /// <summary>
        /// Room.Merge and OpusTable's miscellaneous merge call this only after the key triple has
        /// matched, so overwriting the key fields leaves them unchanged. AudioSources, Sensor, Fan
        /// and MotorInfo become shared with the source.
        /// </summary>
        public void Merge(object source, IObserver<ItemChanged> changes)
        {
            var newFunction = source as Function;
            if (newFunction == null) return;
            Central = newFunction.Central;
            FunctionType = newFunction.FunctionType;
            Load = newFunction.Load;
            Category = newFunction.Category;
            Name = newFunction.Name;
            DeviceId = newFunction.DeviceId;
            Sensor = newFunction.Sensor;
            Fan = newFunction.Fan;
            MotorInfo = newFunction.MotorInfo;
            AudioSources = newFunction.AudioSources;
            IsSubscribable = newFunction.IsSubscribable;
        }
    }
}
