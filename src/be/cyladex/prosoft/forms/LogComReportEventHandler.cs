/*
 * Like ComReportEventHandler, but passes an int result instead of a report.
 */
namespace be.cyladex.prosoft.forms
{
	public delegate void LogComReportEventHandler(int result, ConnectionDisplay cd);
}
