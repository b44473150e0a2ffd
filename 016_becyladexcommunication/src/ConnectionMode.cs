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
		Tunnel = 0x02
	}
}
