/*
 * Callback passing a connection, the message text, and MessageBox button, icon and default-button
 * options.
 */
using System.Windows.Forms;
using be.cyladex.prosoft.connections;

namespace be.cyladex.prosoft.forms
{
	public delegate void MessageEventHandler(CentraleConnection cc, string message, MessageBoxButtons messageBoxButtons, MessageBoxIcon messageBoxIcon, MessageBoxDefaultButton messageBoxDefaultButton);
}
