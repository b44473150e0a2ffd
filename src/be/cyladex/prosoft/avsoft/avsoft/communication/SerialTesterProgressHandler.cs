/*
 * Declares a callback type that passes a SerialCommunicator sender with
 * InterfaceProgressEventArgs.
 */
using be.cyladex.prosoft.avsoft.avsoft.classes;

namespace be.cyladex.prosoft.avsoft.avsoft.communication {
    public delegate void SerialTesterProgressHandler(SerialCommunicator sender, InterfaceProgressEventArgs e);
}
