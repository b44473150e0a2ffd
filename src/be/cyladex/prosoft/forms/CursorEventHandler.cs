/*
 * Callback that passes a Windows Forms Control alongside a Cursor value.
 */
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms
{
	public delegate void CursorEventHandler(Control o, Cursor cur);
}
