namespace be.cyladex.prosoft.forms
{
	/// <summary>
	/// Delegate for DoEvents methode.
	/// </summary>
	public delegate void DoEventsEventHandler();
}
