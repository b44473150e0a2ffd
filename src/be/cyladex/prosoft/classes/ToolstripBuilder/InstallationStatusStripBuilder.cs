/*
 * Builds and refreshes a left-aligned label showing the installation name, read from the current
 * workspace's DoipTable metadata rather than from the connection. The update assigns the text only
 * when it has changed.
 */
using System.Windows.Forms;
using System.Drawing;
using be.cyladex.prosoft.connections;

namespace be.cyladex.prosoft.Classes.ToolstripBuilder
{
    public class InstallationStatusStripBuilder : IStatusStripBuilder
    {
        public ToolStripStatusLabel GetConnectionStatusToolStrip(CentraleConnection connection)
        {
            ToolStripStatusLabel installationLabel = new ToolStripStatusLabel(WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData.InstallationName);
            installationLabel.Alignment = ToolStripItemAlignment.Left;
            installationLabel.TextAlign = ContentAlignment.MiddleLeft;
            // The "CONNSTATUS" tag is set only here; updates change the text alone.
            installationLabel.Tag = "CONNSTATUS";
            return installationLabel;
        }

        public ToolStripStatusLabel UpdateConnectionStatusToolStrip(CentraleConnection connection, ToolStripStatusLabel toolstripLabel)
        {
            string newString = WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData.InstallationName;
            if (newString == toolstripLabel.Text) return toolstripLabel;

            toolstripLabel.Text = newString; 
            return toolstripLabel;
        }
    }
}
