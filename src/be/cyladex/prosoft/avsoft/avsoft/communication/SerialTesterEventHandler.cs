/*
 * Declares a callback type whose only argument is the SerialCommunicator sender.
 */
namespace be.cyladex.prosoft.avsoft.avsoft.communication {
    public delegate void SerialTesterEventHandler(SerialCommunicator sender);
}
