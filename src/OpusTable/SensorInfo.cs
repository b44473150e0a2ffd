/*
 * Holds sensor settings attached to a Function, whose Clone and Merge share this instance rather
 * than copying it. Each key is omitted from the JSON when its value is null. Nullable numbers and
 * the bool? stay null when the JSON lacks them, so absence can be told apart from zero or false.
 * Limits and per-unit values are plain strings, kept as the JSON supplies them with no parsing
 * here.
 */
using Newtonsoft.Json;

namespace OpusTable
{
    public class SensorInfo
    {
        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public int? SensorType { get; set; }

        [JsonProperty("measurement_unit", NullValueHandling = NullValueHandling.Ignore)]
        public string SensorMeasurementUnit { get; set; }

        [JsonProperty("pulse_per_unit", NullValueHandling = NullValueHandling.Ignore)]
        public string PulsePerUnit { get; set; }

        [JsonProperty("rt_unit", NullValueHandling = NullValueHandling.Ignore)]
        public string SensorRTUnit { get; set; }

        [JsonProperty("decimals", NullValueHandling = NullValueHandling.Ignore)]
        public int? Decimals { get; set; }

        [JsonProperty("show_real_time", NullValueHandling = NullValueHandling.Ignore)]
        public bool? ShowRealTime { get; set; }

        [JsonProperty("rt_units_per_unit", NullValueHandling = NullValueHandling.Ignore)]
        public string RtUnitsperunit { get; set; }

        [JsonProperty("timebase", NullValueHandling = NullValueHandling.Ignore)]
        public int? TimeBase { get; set; }

        [JsonProperty("minimum", NullValueHandling = NullValueHandling.Ignore)]
        public string Minimum { get; set; }

        [JsonProperty("maximum", NullValueHandling = NullValueHandling.Ignore)]
        public string Maximum { get; set; }

        [JsonProperty("signal_type", NullValueHandling = NullValueHandling.Ignore)]
        public int? SignalType { get; set; }

        /// <summary>
        /// These bools and ChartType can't be null, so they are always written; a JSON null on read
        /// is skipped and leaves false or 0.
        /// </summary>
        [JsonProperty("is_controlled", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsControlled { get; set; }

        [JsonProperty("is_heating", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsHeating { get; set; }

        [JsonProperty("is_cooling", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsCooling { get; set; }

        [JsonProperty("has_chart", NullValueHandling = NullValueHandling.Ignore)]
        public bool HasChart { get; set; }

        [JsonProperty("chart_type", NullValueHandling = NullValueHandling.Ignore)]
        public int ChartType { get; set; }

        [JsonProperty("resolution", NullValueHandling = NullValueHandling.Ignore)]
        public int? Resolution { get; set; }
    }
}
