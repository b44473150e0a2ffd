using be.cyladex.communication.MessageConverters;
using be.cyladex.communication.Messages;
using Xunit;

namespace Tests
{
	public class CommunicationTests
	{
		// The AMQP handshake the program sends to a central unit, written and read back by the communication library's converter.
		[Fact]
		public void HandshakeMessageRoundTripsThroughTheAmqpConverter()
		{
			var converter = new DirectAmqpMessageConverter();
			var sent = new AmqpHandShakeMessage { RoutingKeyResponse = "prosoft.reply", ProtocolVersion = "2", TdsNumber = "10012" };

			var bytes = converter.DirectAmqpMessageToMessage(sent);
			var back = Assert.IsType<AmqpHandShakeMessage>(converter.MessageToDirectAmqpMessage(bytes));

			Assert.Equal("p_handshake;prosoft.reply\n2\n10012\n", System.Text.Encoding.Default.GetString(bytes));
			Assert.Equal(sent.RoutingKeyResponse, back.RoutingKeyResponse);
			Assert.Equal(sent.ProtocolVersion, back.ProtocolVersion);
			Assert.Equal(sent.TdsNumber, back.TdsNumber);
		}
	}
}
