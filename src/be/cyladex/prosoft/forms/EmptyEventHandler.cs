namespace be.cyladex.prosoft.forms
{
	/// <summary>
	/// Delegate voor een event zonder parameters.
	/// </summary>
	public delegate void EmptyEventHandler();
}
