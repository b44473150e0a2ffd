namespace be.cyladex.prosoft.forms
{
	/// <summary>
	/// Delegate for forms.
	/// </summary>
	public delegate void FormEventHandler();
}
