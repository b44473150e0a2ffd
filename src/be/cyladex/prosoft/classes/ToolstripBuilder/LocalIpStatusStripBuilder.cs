/*
 * Builds and refreshes the status-strip label for a local IP connection, showing the unit's
 * address, a localized state word, a font color and an image. The constructor fills a
 * status-to-text map once from resource attributes on the ConnectionStatus members.
 * GetConnectionStatusToolStrip creates a new label from that map. UpdateConnectionStatusToolStrip
 * later rewrites only the text and color of a label it is given, so the image chosen at creation
 * stays as it was. RUNNING is shown with the CONNECTED text, and only CONNECTED and RUNNING get
 * the black font.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using be.cyladex.nbtbase.Attributes;
using be.cyladex.nbtfile.doip;
using System.Reflection;
using be.cyladex.prosoft.connections;
using System.Net.NetworkInformation;
using System.Drawing;
using System.Resources;

namespace be.cyladex.prosoft.Classes.ToolstripBuilder
{
    public class LocalIpStatusStripBuilder : IStatusStripBuilder
    {
	    /// <summary>
	    /// Filled once by the constructor. Looking up a ConnectionStatus value whose member has no
	    /// ResourceLocationAttribute throws KeyNotFoundException.
	    /// </summary>
	    private Dictionary<ConnectionStatus, string> _connectionStatusLabels;
	    /// <summary>
	    /// An opaque grey, used for every state other than CONNECTED and RUNNING.
	    /// </summary>
	    private System.Drawing.Color _disabledColor = System.Drawing.Color.FromArgb(255, 153, 153, 153);
	    private System.Drawing.Color _enabledColor = System.Drawing.Color.Black;

        public LocalIpStatusStripBuilder() {
            BuildLabelDictionary();
        }

        private void BuildLabelDictionary()
        {
            // GetFields on the enum type returns its members as public static fields. Each member
            // is paired with every ResourceLocationAttribute it carries, and members without one
            // are dropped. A member with two such attributes would give a duplicate key, and
            // ToDictionary would throw ArgumentException.
            var members = typeof(ConnectionStatus).GetFields()
                .Where(member => member.IsStatic)
                .SelectMany(member => member.GetCustomAttributes(typeof(ResourceLocationAttribute), true), (member, resourceAtt) => new { member, resourceAtt })
                .ToArray();

            var dictAttr = members.Select(member => new
            {
                Name = member.member.Name,
                ResourceLocationAttribute = member.resourceAtt as ResourceLocationAttribute
            }).ToArray();

            // Enum.Parse turns the field name back into the enum value. The text is the resource
            // entry named by ResourcePropertyName.
            _connectionStatusLabels = dictAttr.ToDictionary(x => (ConnectionStatus) Enum.Parse(typeof(ConnectionStatus), x.Name), x => Resources.ConnectionStateRsm.GetString(x.ResourceLocationAttribute.ResourcePropertyName));
        }

        private Color GetConnectionStatusColor(CentraleConnection connection) {
		    if (connection.ConnectionStatus == ConnectionStatus.CONNECTED || connection.ConnectionStatus == ConnectionStatus.RUNNING) return _enabledColor;
		    else return _disabledColor;
	    }

        private String GetConnectionStatusStringForIp(CentralUnit cen, CentraleConnection connection) {
            // For example, RUNNING with IpAdres "A" gives "A | " followed by the CONNECTED text. A
            // null or empty address is shown as "???".
            if (connection.ConnectionStatus == ConnectionStatus.RUNNING) return String.Format("{0} | {1}", string.IsNullOrEmpty(cen.IpAdres) ? "???" : cen.IpAdres , _connectionStatusLabels[ConnectionStatus.CONNECTED]);
            else return String.Format("{0} | {1}", string.IsNullOrEmpty(cen.IpAdres) ? "???" : cen.IpAdres , _connectionStatusLabels[connection.ConnectionStatus]);
        }

        public ToolStripStatusLabel GetConnectionStatusToolStrip(CentraleConnection connection) {
            var image = GetConnectionImageForIp(connection);
            var fontColor = GetConnectionStatusColor(connection);
            // With ImageScaling set to None, the image is drawn at its resource size instead of
            // being fitted to the strip height.
            var toolstripLabel = new ToolStripStatusLabel(GetConnectionStatusStringForIp(connection.Central, connection), image) { ImageScaling = ToolStripItemImageScaling.None };
            toolstripLabel.ForeColor = fontColor;
            toolstripLabel.TextAlign = ContentAlignment.MiddleCenter;
            return toolstripLabel;
        }

        /// <summary>
        /// All three branches load the same "IP" resource and differ only in the Tag string. Each
        /// branch returns a Clone, so the label gets its own Image object rather than the one read
        /// from the resource set.
        /// </summary>
        private Image GetConnectionImageForIp(CentraleConnection connection) {
            if (connection.ConnectionStatus == ConnectionStatus.NOT_CONNECTED)
            {
                var image = ((Image)Resources.PicturesRsm.GetObject("IP"));
                image.Tag = "IP-Standby";
                return (Image)image.Clone();
            }
            else if (connection.ConnectionStatus == ConnectionStatus.SEARCHING || connection.ConnectionStatus == ConnectionStatus.CONNECTING)
            {
                var image = ((Image)Resources.PicturesRsm.GetObject("IP"));
                image.Tag = "IP-Searching-Connecting";
                return (Image)image.Clone();
            }
            else
            {
                var image = ((Image)Resources.PicturesRsm.GetObject("IP"));
                image.Tag = "IP-Connected";
                return (Image)image.Clone();
            }
	    }

        /// <summary>
        /// Returns the label it was given, not a new one, so StatusStripFactory.ReplaceStatusStrip
        /// sees the same instance and leaves the strip as it is. Text and color are assigned only
        /// when they differ from the current values.
        /// </summary>
        public ToolStripStatusLabel UpdateConnectionStatusToolStrip(CentraleConnection connection, ToolStripStatusLabel toolstripLabel) {
            var text = this.GetConnectionStatusStringForIp(connection.Central, connection);
		    if(toolstripLabel.Text != text) toolstripLabel.Text = text;

            var color = GetConnectionStatusColor(connection);
		    if(toolstripLabel.ForeColor != color) toolstripLabel.ForeColor = color;
		    return toolstripLabel;
	    }   
    }
}
