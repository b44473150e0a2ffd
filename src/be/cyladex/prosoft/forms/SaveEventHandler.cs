/*
 * Callback passing one bool, named saved, to its handlers.
 */
namespace be.cyladex.prosoft.forms
{
	public delegate void SaveEventHandler(bool saved);
}
