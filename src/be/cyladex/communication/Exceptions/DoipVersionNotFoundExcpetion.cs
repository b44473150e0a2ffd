using System;

namespace be.cyladex.communication.Exceptions
{
	/// <summary>
	///     Thrown if th doip version the central unit is giving could not be matched to a version number
	/// </summary>
	public class DoipVersionNotFoundExcpetion : Exception
	{
		/// <summary>
		/// Thrown when a reported version cannot be matched.
		/// </summary>
		public DoipVersionNotFoundExcpetion(string message) : base(message)
		{
		}

		public DoipVersionNotFoundExcpetion(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
