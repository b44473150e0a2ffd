/*
 * An exception that carries, beside its message, a key signature type and a fingerprint server
 * string. Both are set once in the constructor and are read-only outside.
 */
using System;

namespace be.cyladex.prosoft.Classes.Exceptions
{
    public class FingerPrintForKeySignatureNotFoundException:Exception
    {
        public string KeySignatureType { get; private set; }
        public string FingerPrinteServer { get; private set; }

        public FingerPrintForKeySignatureNotFoundException(string message,string keySignatureType,string fingerPrintServer)
            :base(message)
        {
            KeySignatureType = keySignatureType;
            FingerPrinteServer = fingerPrintServer;
        }
    }
}
