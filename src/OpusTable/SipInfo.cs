/*
 * Describes a SIP entry: its id, the DTMF codes to accept a call, end a call and open a door, plus
 * an optional device address. Equals and GetHashCode compare the same five fields, so equal
 * entries also get equal hash codes.
 */
namespace OpusTable
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    public class SipInfo : ICloneable
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("dtmf_accept_call")]
        public string DtmfAcceptCall { get; set; }

        [JsonProperty("dtmf_end_call")]
        public string DtmfEndCall { get; set; }

        /// <summary>
        /// The JSON key is dtmf_open_call, not dtmf_open_door.
        /// </summary>
        [JsonProperty("dtmf_open_call")]
        public string DtmfOpenDoor { get; set; }

        /// <summary>
        /// When writing JSON, a null address is left out. When reading, a JSON null leaves the
        /// property as it is.
        /// </summary>
        [JsonProperty("function_open", NullValueHandling = NullValueHandling.Ignore)]
        public DeviceAddress DeviceAddress { get; set; }

        public object Clone()
        {
            return new SipInfo
            {
                Id = Id,
                DtmfAcceptCall = DtmfAcceptCall,
                DtmfEndCall = DtmfEndCall,
                DtmfOpenDoor = DtmfOpenDoor,
                DeviceAddress = DeviceAddress == null ? null : (DeviceAddress)DeviceAddress.Clone()
            };
        }

        public override bool Equals(object obj)
        {
            // The address is compared with DeviceAddress's own Equals; two null addresses count as
            // equal.
            return ((obj is SipInfo x) && Id == x.Id && DtmfAcceptCall == x.DtmfAcceptCall && DtmfEndCall == x.DtmfEndCall && DtmfOpenDoor == x.DtmfOpenDoor && EqualityComparer<DeviceAddress>.Default.Equals(DeviceAddress, x.DeviceAddress));
        }

        public override int GetHashCode()
        {
            // Each field is folded in turn with the same multiplier; a null field adds 0.
            int hashCode = -899532556;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Id);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(DtmfAcceptCall);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(DtmfEndCall);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(DtmfOpenDoor);
            hashCode = hashCode * -1521134295 + EqualityComparer<DeviceAddress>.Default.GetHashCode(DeviceAddress);
            return hashCode;
        }
    }
}
