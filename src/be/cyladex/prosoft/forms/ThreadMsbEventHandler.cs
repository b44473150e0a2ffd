namespace be.cyladex.prosoft.forms
{
	/// <summary>
	/// Delegate for UpdaterThreads that use an external messagebox.
	/// </summary>
	/// <param name="tekst">The string.</param>
	public delegate void ThreadMsbEventHandler(string tekst);
}
