using System;

namespace be.cyladex.communication.MessageConverters.Attributes
{
    /// <summary>
    ///     This class is used to specifie which message type to use to convert to
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class DirectAmqpMessageIdentificationAttribute : Attribute
    {
        /// <summary>
        /// Leaves the tag null, and a null tag never matches a parsed identifier.
        /// </summary>
        public DirectAmqpMessageIdentificationAttribute()
        {
        }

        public DirectAmqpMessageIdentificationAttribute(string messageTypeIdentificationTag)
        {
            MessageTypeIdentificationTag = messageTypeIdentificationTag;
        }

        /// <summary>
        /// The first header field of a frame. It must be unique across all registered assemblies.
        /// </summary>
        public string MessageTypeIdentificationTag { get; set; }
    }

    /// <summary>
    ///     This class is used to specifie the order of the parameter in the header of the amqp message
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class HeaderParameterPositionAttribute : Attribute
    {
        public HeaderParameterPositionAttribute()
        {
        }

        /// <summary>
        /// Counts from 1, because index 0 of the header is the identifier.
        /// </summary>
        public HeaderParameterPositionAttribute(int position)
        {
            Position = position;
        }

        /// <summary>
        /// Values below 1 are written but overwrite nothing on decode.
        /// </summary>
        public int Position { get; set; }
    }
}
