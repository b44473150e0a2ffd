/*
 * Event data for an interface command, holding the command plus either an IRCommandResults value
 * or a text message. Only code in the same assembly can construct it.
 */
using be.cyladex.nbtbase.constants;
using System;

namespace be.cyladex.prosoft.avsoft.avsoft.classes {
    public class InterfaceResultEventArgs : EventArgs {
        public InterfaceCommands Command { get; private set; }
        public IRCommandResults Result { get; private set; }
        public string Message { get; private set; }

        internal InterfaceResultEventArgs(InterfaceCommands command, IRCommandResults result) : this(command, result, null) {
        }
        /// <summary>
        /// A result built from a message alone gets Result Unknown, and the result-only constructor
        /// leaves Message null.
        /// </summary>
        internal InterfaceResultEventArgs(InterfaceCommands command, string message) : this(command, IRCommandResults.Unknown, message) {
        }
        private InterfaceResultEventArgs(InterfaceCommands command, IRCommandResults result, string message) {
            Command = command;
            Result = result;
            Message = message;
        }

    }
}
