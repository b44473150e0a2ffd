/*
 * Holds a video stream's URL, credentials, codec and optional extra arguments as JSON. Clone
 * copies all five values, and Equals and GetHashCode use the same five fields, so streams can be
 * compared or used as keys by value.
 */
namespace OpusTable
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    public class VideoStream : ICloneable
    {
        [JsonProperty("username")]
        public string UserName { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// Left out of the JSON when null; the other properties are always written.
        /// </summary>
        [JsonProperty("video_arguments", NullValueHandling = NullValueHandling.Ignore)]
        public string VideoArguments { get; set; }

        /// <summary>
        /// Serialized under the key codec.
        /// </summary>
        [JsonProperty("codec")]
        public string Codex { get; set; }

        public object Clone()
        {
            return new VideoStream
            {
                UserName = UserName,
                Password = Password,
                Url = Url,
                Codex = Codex,
                VideoArguments = VideoArguments
            };
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (obj is VideoStream x)
            {
                // Strings are compared by value, and two nulls count as equal.
                return UserName == x.UserName && Password == x.Password && Url == x.Url && Codex == x.Codex && VideoArguments == x.VideoArguments;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // The same five fields as Equals are hashed, so equal streams get equal hash codes; a
            // null string adds 0.
            int hashCode = 2084310939;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(UserName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Password);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Url);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Codex);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(VideoArguments);
            return hashCode;
        }
    }
}
