using be.cyladex.prosoft.connections;

namespace be.cyladex.prosoft.forms
{
	/// <summary>
	/// Delegate om events met 1 CentraleConnection parameter op te vangen.
	/// </summary>
	/// <param name="cc">De CentraleConnection die het event triggerde.</param>
	public delegate void CentraleConnectionEventHandler(CentraleConnection cc);
}
