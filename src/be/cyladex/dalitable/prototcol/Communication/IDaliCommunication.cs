/*
 * Sends DALI frames as an address byte plus a command byte; one variant also returns a pair of
 * bytes, and implementers must be disposable.
 */
using System;

namespace be.cyladex.dalitable.prototcol.Communication
{
    interface IDaliCommunication : IDisposable
    {
        void WriteDaliBusMessage(byte adress, byte commado);
        Tuple<byte, byte> WriteDaliBusMessageWithResponse(byte adress, byte commando);
    }
}
