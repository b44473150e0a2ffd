// Stand-in for the RtspClientSharp library (RTSP/RTP client), which no registry here serves.
// Only what VideoImageProvider's RtspProvider calls: it opens the TCP session to the camera and asks OPTIONS,
// then holds the session until cancelled. It parses no RTP, so FrameReceived is never raised.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RtspClientSharp.RawFrames;
using RtspClientSharp.Rtsp;

namespace RtspClientSharp
{
	public enum RtpTransportProtocol
	{
		TCP,
		UDP
	}

	public class ConnectionParameters
	{
		public Uri ConnectionUri { get; }
		public NetworkCredential Credentials { get; }
		public RtpTransportProtocol RtpTransport { get; set; }

		public ConnectionParameters(Uri connectionUri) : this(connectionUri, null) { }

		public ConnectionParameters(Uri connectionUri, NetworkCredential credentials)
		{
			ConnectionUri = connectionUri;
			Credentials = credentials;
		}
	}

	public class RtspClient : IDisposable
	{
		private readonly ConnectionParameters _parameters;
		private TcpClient _tcp;

		public event EventHandler<RawFrame> FrameReceived;

		public RtspClient(ConnectionParameters parameters)
		{
			_parameters = parameters;
		}

		public async Task ConnectAsync(CancellationToken token)
		{
			Uri uri = _parameters.ConnectionUri;
			_tcp?.Close();
			_tcp = new TcpClient();
			string status;
			try
			{
				using (token.Register(() => _tcp.Close()))
				{
					await _tcp.ConnectAsync(uri.Host, uri.Port > 0 ? uri.Port : 554);
					var stream = _tcp.GetStream();
					// This stub sends only OPTIONS and reads only the status line, while
					// RtspClientSharp's ConnectAsync also describes and sets up the stream.
					byte[] request = Encoding.ASCII.GetBytes("OPTIONS " + uri + " RTSP/1.0\r\nCSeq: 1\r\n\r\n");
					await stream.WriteAsync(request, 0, request.Length);
					status = await new StreamReader(stream, Encoding.ASCII).ReadLineAsync();
				}
			}
			catch (Exception e) when (!(e is OperationCanceledException))
			{
				token.ThrowIfCancellationRequested();
				throw new RtspClientException("Connection to " + uri.Host + " failed: " + e.Message, e);
			}
			token.ThrowIfCancellationRequested();
			string[] parts = (status ?? "").Split(' ');
			if (parts.Length < 2 || !parts[0].StartsWith("RTSP/"))
				throw new RtspClientException("No RTSP answer from " + uri.Host);
			if (parts[1] == "401")
				throw new InvalidCredentialException("Invalid login for " + uri.Host);
			if (parts[1] != "200")
				throw new RtspClientException("RTSP error: " + status);
		}

		public Task ReceiveAsync(CancellationToken token)
		{
			// In this stub ReceiveAsync just waits until cancelled and FrameReceived is never
			// raised. RtspClientSharp's ReceiveAsync reads the stream and raises FrameReceived for
			// each frame.
			return Task.Delay(Timeout.Infinite, token);
		}

		public void Dispose()
		{
			_tcp?.Close();
		}
	}
}

namespace RtspClientSharp.RawFrames
{
	public abstract class RawFrame
	{
	}
}

namespace RtspClientSharp.RawFrames.Video
{
	public abstract class RawVideoFrame : RawFrame
	{
	}
}

namespace RtspClientSharp.Rtsp
{
	public class RtspClientException : Exception
	{
		public RtspClientException(string message, Exception inner = null) : base(message, inner) { }
	}
}
