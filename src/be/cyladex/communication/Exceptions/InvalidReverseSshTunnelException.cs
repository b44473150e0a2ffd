/*
 * Internal exception carrying only a message, usable within this assembly alone.
 */
using System;

namespace be.cyladex.communication.Exceptions
{
	internal class InvalidReverseSshTunnelException : Exception
	{
		public InvalidReverseSshTunnelException(string message) : base(message) {}
	}
}
