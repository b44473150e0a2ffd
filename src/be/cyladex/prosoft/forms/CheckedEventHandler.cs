/*
 * Callback that hands one boolean check state to its handlers.
 */
namespace be.cyladex.prosoft.forms
{
	public delegate void CheckedEventHandler(bool check);
}
