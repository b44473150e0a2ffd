/*
 * Wraps the basic framing converter and XORs every byte after the header, body and checksum alike,
 * with the licence provider's key. The checksum is computed on the plain body first, so a receiver
 * must decode before checking it.
 */
namespace be.cyladex.communication.socket.MessageConverters {
    using Interfaces;

    internal class SignedTdsMessageConverter : ITdsMessageConverter {
        private readonly ILicenseProvider _licenceProvider;
        private readonly communication.MessageConverters.BasicTdsMessageConverter _basicTdsMessageConverter;

        public SignedTdsMessageConverter(ILicenseProvider licenceProvider) {
            _licenceProvider = licenceProvider;
            _basicTdsMessageConverter = new communication.MessageConverters.BasicTdsMessageConverter();
        }


        public byte[] MessageToTDSMessage(byte[] messageBody, out int indexToBody) {
            var message =  _basicTdsMessageConverter.MessageToTDSMessage(messageBody,out indexToBody);

            for (int i = 0; i < message.Length - indexToBody; i++) 
                message[indexToBody +i] = (byte)(message[indexToBody +i] ^ _licenceProvider.EncryptionKey);

            return message;
        }
    }
}
