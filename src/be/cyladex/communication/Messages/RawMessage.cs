/*
 * Base class that keeps a message's original bytes next to its parsed properties.
 */
namespace be.cyladex.communication.Messages
{
    using MessageConverters.Attributes;


    public class RawMessage
    {
        public byte[] OriginalMessage { get; set; }
    }
}
