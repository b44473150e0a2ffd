using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.prosoft.forms
{
	/// <summary>
	/// Delegate om events met 1 IPassWordRequester parameter en een index parameter op te vangen.
	/// </summary>
	/// <param name="cc">De IPassWordRequester die het event triggerde.</param>
	/// <param name="Index">De index.</param>
	public delegate void CentraleConnectionIndexedEventHandler( IPassWordRequester cc,int Index);
}
