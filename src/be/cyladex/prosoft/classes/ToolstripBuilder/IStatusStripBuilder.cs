using System.Windows.Forms;
using be.cyladex.prosoft.connections;

namespace be.cyladex.prosoft.Classes.ToolstripBuilder
{
    /// <summary>
    /// Builds one part of the status strip for a central unit connection and keeps it up to date.
    /// </summary>
    public interface IStatusStripBuilder
    {
        ToolStripStatusLabel GetConnectionStatusToolStrip(CentraleConnection connection);
        ToolStripStatusLabel UpdateConnectionStatusToolStrip(CentraleConnection connection, ToolStripStatusLabel toolstripLabel);
    }
}
