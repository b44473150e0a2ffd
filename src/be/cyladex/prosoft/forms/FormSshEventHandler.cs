/*
 * Callback with a single bool, named show, for its handlers.
 */
namespace be.cyladex.prosoft.forms
{
	public delegate void FormSshEventHandler(bool show);
}
