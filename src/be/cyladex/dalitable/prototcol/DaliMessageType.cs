/*
 * Byte-sized message kinds, numbered 0, 1 and 2 in declaration order.
 */
namespace be.cyladex.dalitable.prototcol
{
    public enum DaliMessageType : byte
    {
        daliBusCommand,
        startsession,
        stopsession
    }
}
