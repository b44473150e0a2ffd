/*
 * Declares a callback type that passes a SerialCommunicator sender with InterfaceResultEventArgs.
 */
using be.cyladex.prosoft.avsoft.avsoft.classes;

namespace be.cyladex.prosoft.avsoft.avsoft.communication {
    public delegate void SerialTesterInterfaceResponse(SerialCommunicator sender, InterfaceResultEventArgs e);
}
