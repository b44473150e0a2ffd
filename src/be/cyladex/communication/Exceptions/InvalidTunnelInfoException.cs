using System;

namespace be.cyladex.communication.Exceptions
{
	/// <summary>
	/// Exception to be thrown if a tunnel should be opend to a server but for some reason the tunnel info is invalid
	/// </summary>
	public class InvalidTunnelInfoException : Exception
	{

		/// <summary>
		/// Can be null when the info itself was null.
		/// </summary>
		public SshTunnelInfo TunnelInfo { get; private set; }

		public InvalidTunnelInfoException(string message, SshTunnelInfo tunnelInfo) : base(message)
		{
			// Holds the rejected info so a handler can inspect it.
			TunnelInfo = tunnelInfo;
		}
	}
}
