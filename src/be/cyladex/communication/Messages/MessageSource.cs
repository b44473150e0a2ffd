/*
 * Marks whether a message is Internal (0) or External (1).
 */
namespace be.cyladex.communication.Messages
{
    public enum MessageSource
    {
        Internal = 0,
        External = 1,
    }
}
