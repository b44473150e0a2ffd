/*
 * Adds to IDaliCommunication a write that takes a single message-type byte.
 */
namespace be.cyladex.dalitable.prototcol.Communication
{
    interface IDaliAutobusCommunication: IDaliCommunication
    {
        void WriteMessage(byte messageType);
    }
}
