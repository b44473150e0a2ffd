/*
 * Describes a device that OpusTable matches by Id when it merges device lists. Clone copies the
 * scalar fields and clones SipInfo and VideoStream when present, keeping null as null. Merge
 * leaves Id alone, because matching has already made the two Ids equal. It takes the source's
 * SipInfo and VideoStream references rather than copies.
 */
using System;
using be.cyladex.nbtbase.interfaces;
using Newtonsoft.Json;

namespace OpusTable
{
    public class Device : ICloneable, IMergable
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("sip", NullValueHandling = NullValueHandling.Ignore)]
        public SipInfo SipInfo { get; set; }
        [JsonProperty("stream", NullValueHandling = NullValueHandling.Ignore)]
        public VideoStream VideoStream { get; set; }
        [JsonProperty("is_visible_to_users")]
        public bool IsVisibleToUsers { get; set; }

        public object Clone()
        {
            return new Device {Id = Id, IsVisibleToUsers = IsVisibleToUsers, Name = Name, SipInfo = (SipInfo)SipInfo?.Clone(), VideoStream = (VideoStream)VideoStream?.Clone()};
        }

        public void Merge(object source, IObserver<ItemChanged> changes)
        {
            var newDevice = source as Device;
            if (newDevice == null) return;
            Name = newDevice.Name;
            SipInfo = newDevice.SipInfo;
            VideoStream = newDevice.VideoStream;
            IsVisibleToUsers = newDevice.IsVisibleToUsers;
        }
    }
}
