using be.cyladex.communication.Exceptions;
using Renci.SshNet;

namespace be.cyladex.communication.Extensions
{
	/// <summary>
	///     Extensions for the tunnel info, used to catch any error situations that might occure during the validation of the tunnel
	///     info
	/// </summary>
	public static class SshTunnelInfoEx
	{
		/// <summary>
		///     Check if the tunnel info is valid to construct a tunnel from.
		///     If the Info does not meet we can call a tunnel from there
		/// </summary>
		/// <param name="tunnelInfo">The tunnel info to validate</param>
		public static SshTunnelInfo Validate(this SshTunnelInfo tunnelInfo, SshTunnelInfo previousTunnelInfo)
		{
			// Returns the same instance so calls can be chained. Each failure carries the rejected
			// info in the exception.
			if (tunnelInfo == null)
				throw new InvalidTunnelInfoException("Invalid tunnel info. Info was null", tunnelInfo);

			if (string.IsNullOrEmpty(tunnelInfo.SshRelayServerName))
				throw new InvalidTunnelInfoException(
					"Invalid tunnel info. server name was empty. The central unit did not post any new tunnel info to the cloud",
					tunnelInfo);

			// Only the server name and port are compared. Any other changed fields do not make the
			// info count as new.
			if (previousTunnelInfo != null &&
			    (tunnelInfo.SshRelayServerName == previousTunnelInfo.SshRelayServerName &&
			     tunnelInfo.SshRelayServerPort == previousTunnelInfo.SshRelayServerPort))
				throw new InvalidTunnelInfoException(
					"Invalid tunnel info. New info was the same as the last one. Either the central unit got the same port or the old info is still in the cloud",
					tunnelInfo);

			return tunnelInfo;
		}
	}
}
