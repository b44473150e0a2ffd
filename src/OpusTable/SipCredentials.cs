/*
 * Holds a SIP connection's host, port, user name, password and video-stream flag under lowercase
 * JSON keys. Its values can be copied into a new object with Clone or onto an existing one with
 * Merge.
 */
namespace OpusTable
{
    using be.cyladex.nbtbase.interfaces;
    using Newtonsoft.Json;
    using System;

    public class SipCredentials : IMergable, ICloneable
    {
        [JsonProperty("usesipvideostream")]
        public bool UseSipVideoStream { get; set; }

        [JsonProperty("hostname")]
        public string HostName { get; set; }

        [JsonProperty("port")]
        public string Port { get; set; }

        [JsonProperty("username")]
        public string UserName { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        public object Clone()
        {
            return new SipCredentials
            {
                HostName = HostName,
                Port = Port,
                Password = Password,
                UserName = UserName,
                UseSipVideoStream = UseSipVideoStream
            };
        }

        /// <summary>
        /// Overwrites all five values from source, so a null string in source replaces the current
        /// one. A source of another type leaves this object unchanged. The changes observer is
        /// never called.
        /// </summary>
        public void Merge(object source, IObserver<ItemChanged> changes)
        {
            if (!(source is SipCredentials x)) return;

            HostName = x.HostName;
            Port = x.Port;
            Password = x.Password;
            UserName = x.UserName;
            UseSipVideoStream = x.UseSipVideoStream;
        }
    }
}
