/*
 * Exception that carries a message and the int type of the interface whose limit was reached.
 */
using System;

namespace be.cyladex.nbtfile.exceptions {
    public class InterfaceLimitReached : Exception {
        public int InterfaceType { get; private set; }

        public InterfaceLimitReached(string message, int intefaceType) :base (message) {
            InterfaceType = intefaceType;
        }
    }
}
