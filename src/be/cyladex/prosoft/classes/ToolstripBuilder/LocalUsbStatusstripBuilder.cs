/*
 * Builds and refreshes the status-strip label for a local USB connection. The label shows a
 * localized state word after " | ", a font color and a USB image. The constructor fills a
 * status-to-text map once from resource attributes on the ConnectionStatus members.
 * GetConnectionStatusToolStrip creates the label, and UpdateConnectionStatusToolStrip later
 * changes only its text and color, so the image set at creation is kept. RUNNING is shown with the
 * CONNECTED text, and only CONNECTED and RUNNING get the black font.
 */
using be.cyladex.nbtbase.Attributes;
using be.cyladex.prosoft.connections;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace be.cyladex.prosoft.Classes.ToolstripBuilder
{
    public class LocalUsbStatusstripBuilder : IStatusStripBuilder
    {
	    /// <summary>
	    /// Set once by the constructor. Indexing it with a state whose member has no
	    /// ResourceLocationAttribute throws KeyNotFoundException.
	    /// </summary>
	    private Dictionary<ConnectionStatus, string> _connectionStatusLabels;
	    /// <summary>
	    /// An opaque grey, used for every state except CONNECTED and RUNNING.
	    /// </summary>
	    private System.Drawing.Color _disabledColor = System.Drawing.Color.FromArgb(255, 153, 153, 153);
	    private System.Drawing.Color _enabledColor = System.Drawing.Color.Black;

        public LocalUsbStatusstripBuilder() {
            BuildLabelDictionary();
        }

        private void BuildLabelDictionary()
        {
            // Pairs each static member of ConnectionStatus with each ResourceLocationAttribute on
            // it, and members without the attribute are skipped. Two attributes on one member
            // would give a duplicate key, and ToDictionary would throw.
            var members = typeof(ConnectionStatus).GetFields()
                .Where(member => member.IsStatic)
                .SelectMany(member => member.GetCustomAttributes(typeof(ResourceLocationAttribute), true), (member, resourceAtt) => new { member, resourceAtt })
                .ToArray();

            var dictAttr = members.Select(member => new
            {
                Name = member.member.Name,
                ResourceLocationAttribute = member.resourceAtt as ResourceLocationAttribute
            }).ToArray();

            // The field name is parsed back into the enum value to form the key. The value is the
            // resource string named by ResourcePropertyName.
            _connectionStatusLabels = dictAttr.ToDictionary(x => (ConnectionStatus)Enum.Parse(typeof(ConnectionStatus), x.Name), x => Resources.ConnectionStateRsm.GetString(x.ResourceLocationAttribute.ResourcePropertyName));
        }

        private Color GetConnectionStatusColor(CentraleConnection connection)
        {
            if (connection.ConnectionStatus == ConnectionStatus.CONNECTED || connection.ConnectionStatus == ConnectionStatus.RUNNING) return _enabledColor;
            else return _disabledColor;
        }

        /// <summary>
        /// Every branch loads the "USB" resource and differs only in the Tag it writes. The object
        /// returned by GetObject is handed back directly, with no clone.
        /// </summary>
        private Image GetConnectionImageForUsb(CentraleConnection connection)
        {
            if (connection.ConnectionStatus == ConnectionStatus.NOT_CONNECTED)
            {
                var image = ((Image)Resources.PicturesRsm.GetObject("USB"));
                image.Tag = "USB-Standby";
                return image;
            }
            else if (connection.ConnectionStatus == ConnectionStatus.SEARCHING || connection.ConnectionStatus == ConnectionStatus.CONNECTING)
            {
                var image = ((Image)Resources.PicturesRsm.GetObject("USB"));
                image.Tag = "USB-Searching-Connecting";
                return image;
            }
            else
            {
                var image = ((Image)Resources.PicturesRsm.GetObject("USB"));
                image.Tag = "USB-Connected";
                return image;
            }
        }

        private string GetConnectionStatusStringForUsb(CentraleConnection connection)
        {
            // There is no address part, so the text always starts with " | ". For example, RUNNING
            // gives " | " followed by the CONNECTED text, and NOT_CONNECTED gives " | " followed
            // by its own text.
            if (connection.ConnectionStatus == ConnectionStatus.RUNNING) return String.Format(" | {0}", _connectionStatusLabels[ConnectionStatus.CONNECTED]);
            else return String.Format(" | {0}", _connectionStatusLabels[connection.ConnectionStatus]);
        }

	    public ToolStripStatusLabel GetConnectionStatusToolStrip(CentraleConnection connection) {
            ToolStripStatusLabel toolstripLabel;
            var image = GetConnectionImageForUsb(connection);
            var fontColor = GetConnectionStatusColor(connection);
            // ImageScaling None keeps the image at its resource size.
            toolstripLabel = new ToolStripStatusLabel(GetConnectionStatusStringForUsb(connection), image) { ImageScaling = ToolStripItemImageScaling.None };
		    toolstripLabel.ForeColor = fontColor;
		    toolstripLabel.TextAlign = ContentAlignment.MiddleCenter;
		    return toolstripLabel;
	    }

	    /// <summary>
	    /// Hands back the same label instance, which StatusStripFactory then leaves in place. Text
	    /// and ForeColor are written only when the new value differs.
	    /// </summary>
	    public ToolStripStatusLabel UpdateConnectionStatusToolStrip(CentraleConnection connection, ToolStripStatusLabel toolstripLabel) {
            var text = this.GetConnectionStatusStringForUsb(connection);
            if(toolstripLabel.Text != text) toolstripLabel.Text = text;

            var color = GetConnectionStatusColor(connection);
            if (toolstripLabel.ForeColor != color) toolstripLabel.ForeColor = color;
            return toolstripLabel;
        }
    }
}
