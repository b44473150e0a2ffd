namespace be.cyladex.communication
{
	/// <summary>
	/// Version of the firmware on the central unit. Should be mapped to DoipVersion
	/// </summary>
	public enum CentralUnitOSVersion
	{
		/// <summary>
		/// These values are numeric and may be stored or sent elsewhere, so keep them stable.
		/// </summary>
		G2 = 2,
		G3 = 3,
		G1 = 1,
		HomeWorks = G3,
		V12_PLUS = 4,
		v350 = 5,
	}
}
