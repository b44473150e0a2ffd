/*
 * Data holder for the "p_handshake" direct AMQP message: a response routing key in the header,
 * then the protocol version and TDS number.
 */
namespace be.cyladex.communication.Messages
{
    using MessageConverters.Attributes;

    [DirectAmqpMessageIdentification("p_handshake")]
    public class AmqpHandShakeMessage : AmqpDirectMessageBase  {
        [HeaderParameterPosition(1)]
        public string RoutingKeyResponse { get; set; }

        [PropertyOrder(0)]
        public string ProtocolVersion { get; set; }

        [PropertyOrder(1)]
        public string TdsNumber { get; set; }


    }
}
