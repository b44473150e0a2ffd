/*
 * Builds and refreshes a right-aligned label showing a central's name, followed by its serial
 * number when it has one. The text is black while the connection is RUNNING and grey in every
 * other state. Updates assign the colour and text only when they differ from what the label
 * already shows.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using be.cyladex.prosoft.connections;

namespace be.cyladex.prosoft.Classes.ToolstripBuilder
{
    public class DoipStatusStripBuilder : IStatusStripBuilder
    {
        /// <summary>
        /// Opaque mid-grey (RGB 153, 153, 153) is used for every status except RUNNING.
        /// </summary>
        Color _disabledColor = Color.FromArgb(255, 153, 153, 153);
        Color _enabledColor = Color.Black;

        private Color GetDoipStatusColor(CentraleConnection connection)
        {
            if (connection.ConnectionStatus == ConnectionStatus.RUNNING) return _enabledColor;
            return _disabledColor;
        }
        public ToolStripStatusLabel GetConnectionStatusToolStrip(CentraleConnection connection)
        {
            ToolStripStatusLabel headerLabel = new ToolStripStatusLabel(GetText(connection));
            headerLabel.Alignment = ToolStripItemAlignment.Right;
            headerLabel.TextAlign = ContentAlignment.MiddleRight;
            headerLabel.ForeColor = GetDoipStatusColor(connection);
            return headerLabel;
        }

        public ToolStripStatusLabel UpdateConnectionStatusToolStrip(CentraleConnection connection, ToolStripStatusLabel toolstripLabel)
        {
            Color newcolor = GetDoipStatusColor(connection);
            if (toolstripLabel.ForeColor != newcolor) toolstripLabel.ForeColor = newcolor;

            string newString = GetText(connection);
            if (newString != toolstripLabel.Text) toolstripLabel.Text = newString;

            return toolstripLabel;
        }

        /// <summary>
        /// A central named "Hall" with no serial shows "Hall"; with serial "123" it shows "Hall
        /// 123".
        /// </summary>
        private string GetText(CentraleConnection connection)
        {
            if (String.IsNullOrEmpty(connection.Central.SerialNumber)) return connection.Central.Name;

            return String.Format("{0} {1}", connection.Central.Name, connection.Central.SerialNumber);
        }
    }
}
