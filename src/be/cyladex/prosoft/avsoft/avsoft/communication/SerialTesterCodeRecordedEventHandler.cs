/*
 * Declares a callback type that receives a SerialCommunicator sender and a code byte array.
 */
namespace be.cyladex.prosoft.avsoft.avsoft.communication {
    public delegate void SerialTesterCodeRecordedEventHandler(SerialCommunicator sender, byte[] codeBytes);
}
