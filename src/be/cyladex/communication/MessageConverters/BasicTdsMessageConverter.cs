/*
 * Frames a message body for the TDS link: start byte 2, a length header, the body copied
 * unchanged, then one checksum byte that is the low byte of the sum of every earlier byte. Bodies
 * under 250 bytes get a 2-byte header holding the total length. Longer bodies get 0xFF followed by
 * a 16-bit length.
 */
using be.cyladex.communication.Interfaces;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.communication.MessageConverters {
    internal class BasicTdsMessageConverter : ITdsMessageConverter {
        public byte[] MessageToTDSMessage(byte[] messageBody, out int indexToBody) {
            var checkSum = 2;
            var initialMessageLenth = 2;
            if(messageBody.Length >= 250)
                initialMessageLenth = 4;
            var messageLenth = (int)(messageBody.Length + initialMessageLenth);
            var buffer = new byte[messageLenth + 1];

            buffer[0] = 2; //start
            if (messageBody.Length >= 250) {
                buffer[1] = 0xFF;
                NumberHelper.AddShortToByteArray((short)messageLenth, buffer, 2);

                for (int j = 1; j < 4; j++)
                    checkSum += buffer[j];
            }
            else {
                buffer[1] = (byte)messageLenth;
                checkSum += messageLenth;
            }

            // The caller learns where the body starts: 2 for short bodies and 4 for long ones. For
            // example, body {5, 1} gives the buffer {2, 4, 5, 1, 12}.
            indexToBody = initialMessageLenth;

            for (int i = 0; i < messageLenth - initialMessageLenth; i++) {
                buffer[initialMessageLenth + i] = messageBody[i];
                checkSum += messageBody[i];
            }

            buffer[messageLenth] = (byte)checkSum;

            return buffer;
        }
    }
}
