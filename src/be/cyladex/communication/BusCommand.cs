namespace be.cyladex.communication
{
	/// <summary>
	/// Defines a command which is sent over a connection
	/// </summary>
	public enum BusCommand
	{
		/// <summary>
		/// The value is part of the wire protocol. Changing it breaks the peers.
		/// </summary>
		Ready = 0x05, //started with m in keeping network alive
		DALI_RECEIVED_ANSWER = 0x06,
	}
}
