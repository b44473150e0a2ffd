namespace be.cyladex.prosoft.forms
{
	/// <summary>
	/// Delegate for UpdateThreads.
	/// </summary>
	/// <param name="tekst">The string.</param>
	public delegate void ThreadStringEventHandler(string tekst);
}
