/*
 * Converts a message body to TDS message bytes, also giving out indexToBody.
 */
namespace be.cyladex.communication.Interfaces
{
    public interface ITdsMessageConverter
    {
        byte[] MessageToTDSMessage(byte[] messageBody, out int indexToBody);
    }

}
