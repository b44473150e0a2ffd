namespace be.cyladex.communication
{
	/// <summary>
	///     Defines how to connect to the central unit
	/// </summary>
	public enum ConnectionMode
	{
        /// <summary>
        /// The numeric values must stay stable, because other code may persist or exchange them.
        /// </summary>
        Local = 0x00,
		Remote = 0x01,
		Tunnel = 0x02,
		/// <summary>
		/// Names other callers use for the modes above, then the modes that have no value yet.
		/// </summary>
		Direct = Local,
		LOCAL = Local,
		TCP = Local,
		Amqp = Remote,
		REMOTE = Remote,
		Cloud = Tunnel,
		CLOUD = Tunnel,
		CLOUD_CONNECTION = Tunnel,
		/// <summary>
		/// A project opened from disk (None) and a new one (Receive) reach their units directly,
		/// as the connections and ConnectionFactory handle them.
		/// </summary>
		None = Local,
		TelegramGateway = 0x04,
		Simulator = 0x05,
		Receive = Local,
		DISCONNECTED_AFTER_LOGIN = 0x07
	}
}
