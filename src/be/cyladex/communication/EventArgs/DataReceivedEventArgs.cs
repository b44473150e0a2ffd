/*
 * Event data for received bytes; the constructor keeps the passed array reference as is.
 */
using System;

namespace be.cyladex.communication.EventArgs
{
	public class DataReceivedEventArgs : System.EventArgs
	{
		public byte[] BytesReceived { get; private set; }

		public DataReceivedEventArgs(byte[] bytesReceived)
		{
			BytesReceived = bytesReceived;
		}
	}
}
