using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Cyladex.SmartCommunication;
using Xunit;

namespace Tests
{
	// The touch-panel program's parts that run without WPF.
	public class Part005Tests
	{
		// 017: a request goes out as STX, length, body and checksum; before the central unit has
		// granted a licence, function requests send nothing.
		[Fact]
		public void TelegramPortFramesRequestsAndHoldsFunctionsUntilLicensed()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			var accept = listener.AcceptTcpClientAsync();

			var tdsPort = new Tds_Port("127.0.0.1", port, "normaltest", false, 0);
			Assert.True(tdsPort.Connect("test"));
			Assert.True(accept.Wait(5000));
			using (var client = accept.Result)
			{
				Assert.Equal(0, tdsPort.FunctionSet(1, 2, 3, 255));
				Task.Run(() => tdsPort.InterfaceGet(1, 2, 3));

				var frame = new byte[7];
				var stream = client.GetStream();
				stream.ReadTimeout = 5000;
				int read = 0;
				while (read < frame.Length)
					read += stream.Read(frame, read, frame.Length - read);

				Assert.Equal(new byte[] { 2, 6, Tds_Port.CCTAIT, 1, 2, 3, (byte)(2 + 6 + Tds_Port.CCTAIT + 1 + 2 + 3) }, frame);
				Assert.False(tdsPort.mActivated);
			}
			tdsPort.Close();
			listener.Stop();
		}
	}
}
