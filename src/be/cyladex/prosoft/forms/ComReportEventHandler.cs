/*
 * Callback receiving a ComErrorReport and a ConnectionDisplay side by side.
 */
using be.cyladex.prosoft.connections;

namespace be.cyladex.prosoft.forms
{
	public delegate void ComReportEventHandler(ComErrorReport cer, ConnectionDisplay cd);
}
