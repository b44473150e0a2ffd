/*
 * Builds and refreshes the status-strip label for a remote connection that runs through a tunnel.
 * The constructor fills two maps. The first maps tunnel states, keyed by State member name, to
 * localized step texts. The second maps each ConnectionStatus to its localized text. While
 * searching, the label shows the current tunnel step once the tracker is past Initializing;
 * otherwise it shows the connection-status text, with RUNNING shown as CONNECTED.
 * GetConnectionStatusToolStrip creates the label with a "Remote" image, and
 * UpdateConnectionStatusToolStrip later changes only its text and color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ConnectionStatus = be.cyladex.prosoft.connections.ConnectionStatus;
using be.cyladex.nbtbase.Attributes;
using be.cyladex.nbtfile.doip;
using System.Reflection;
using be.cyladex.communication;
using be.cyladex.prosoft.connections;
using System.Drawing;

namespace be.cyladex.prosoft.Classes.ToolstripBuilder
{
    public class RemoteStatusStripBuilder : IStatusStripBuilder
    {
        /// <summary>
        /// Set by BuildLabelDictionary. Lookups for a status whose member has no
        /// ResourceLocationAttribute throw KeyNotFoundException.
        /// </summary>
        Dictionary<ConnectionStatus, string> _connectionStatusLabels;
        /// <summary>
        /// Starts empty and is replaced by BuildConnectionStatusLabels. Its keys are State member
        /// names, which is why lookups use CurrentState.ToString().
        /// </summary>
        Dictionary<String, String> _remoteConnectionStatusLabelDictionary = new Dictionary<string, string>();
        Color _disabledColor = Color.FromArgb(255,153,153,153);
        Color _enabledColor = Color.Black;

        public RemoteStatusStripBuilder()
        {
            // The two builders fill separate fields and do not read each other's results, so their
            // order does not matter.
            BuildConnectionStatusLabels();
            BuildLabelDictionary();
        }

        private void BuildConnectionStatusLabels()
        {
            // Keeps the State members that meet three conditions: a FlowsAttachedToStateAttribute
            // lists "OpenTunnel", the member also carries a ResourceLocationAttribute, and its
            // numeric value is at most State.Recieving. The cut-off compares underlying values,
            // not declaration order. A member that matches through more than one attribute would
            // give a duplicate name, and ToDictionary would throw ArgumentException.
            var members = typeof(State).GetFields()
                .Where(member => member.IsStatic)
                .SelectMany(member => member.GetCustomAttributes(typeof(FlowsAttachedToStateAttribute), true), (member, attribute) => new {member, attribute})
                .Where(a => ((FlowsAttachedToStateAttribute) a.attribute).FlowAttachedToState.Any(x => x == "OpenTunnel"))
                .SelectMany(a => a.member.GetCustomAttributes(typeof(ResourceLocationAttribute), true), (a, resourceAtt) => new {a ,resourceAtt})
                .Where(a => (int) a.a.member.GetValue(null) <= (int) State.Recieving)
                .ToArray();

            var dictAttr = members.Select(member => new
            {
                Name = member.a.member.Name,
                ResourceLocationAttribute = member.resourceAtt as ResourceLocationAttribute
            }).ToArray();

            // Keyed by field name, not by enum value. Each text comes from the resource entry
            // named by ResourcePropertyName.
            _remoteConnectionStatusLabelDictionary = dictAttr.ToDictionary(x => x.Name, x => Resources.ConnectionStateRsm.GetString(x.ResourceLocationAttribute.ResourcePropertyName));
        }

        private void BuildLabelDictionary()
        {
            // Same pattern as the tunnel map, but over ConnectionStatus. Every static member
            // carrying a ResourceLocationAttribute becomes one key.
            var members = typeof(ConnectionStatus).GetFields()
                .Where(member => member.IsStatic)
                .SelectMany(member => member.GetCustomAttributes(typeof(ResourceLocationAttribute), true), (member, resourceAtt) => new { member, resourceAtt })
                .ToArray();

            var dictAttr = members.Select(member => new
            {
                Name = member.member.Name,
                ResourceLocationAttribute = member.resourceAtt as ResourceLocationAttribute
            }).ToArray();

            // Enum.Parse turns the member name back into the ConnectionStatus key.
            _connectionStatusLabels = dictAttr.ToDictionary(x => (ConnectionStatus)Enum.Parse(typeof(ConnectionStatus), x.Name), x => Resources.ConnectionStateRsm.GetString(x.ResourceLocationAttribute.ResourcePropertyName));
        }

        private string GetConnectionStatusStringForRemote(CentralUnit cen, CentraleConnection connection)
        {
            // This check runs before the RUNNING rule. While SEARCHING with a tracker past
            // State.Initializing, the tunnel step label is shown. A current state outside the collected
            // set, such as one beyond Recieving, throws KeyNotFoundException.
            if (connection.ConnectionStatus == ConnectionStatus.SEARCHING && connection.TunnelStatusTracker != null && connection.TunnelStatusTracker.CurrentState > State.Initializing) return  String.Format(" | {0}", _remoteConnectionStatusLabelDictionary[connection.TunnelStatusTracker.CurrentState.ToString()]);
            // Reached when the tunnel rule above does not apply. That covers SEARCHING with no
            // tracker, or with a tracker at or before Initializing, which falls through to the
            // plain SEARCHING text.
            if (connection.ConnectionStatus == ConnectionStatus.RUNNING) return String.Format(" | {0}", _connectionStatusLabels[ConnectionStatus.CONNECTED]);
            else return String.Format(" | {0}", _connectionStatusLabels[connection.ConnectionStatus]);
        }

        /// <summary>
        /// The same "Remote" resource is loaded in every branch, and only the Tag string differs.
        /// The resource object itself is returned.
        /// </summary>
        private Image GetConnectionImageForRemote(CentraleConnection connection)
        {
            if (connection.ConnectionStatus == ConnectionStatus.NOT_CONNECTED)
            {
                var image = ((Image)Resources.PicturesRsm.GetObject("Remote"));
                image.Tag = "Remote-Standby";
                return image;
            }
            else if (connection.ConnectionStatus == ConnectionStatus.SEARCHING ||
                     connection.ConnectionStatus == ConnectionStatus.CONNECTING)
            {
                var image = ((Image) Resources.PicturesRsm.GetObject("Remote"));
                image.Tag = "Remote-Searching-Connecting";
                return image;
            }
            else
            {
                var image = ((Image) Resources.PicturesRsm.GetObject("Remote"));
                image.Tag = "Remote-Connected";
                return image;
            }
        }

        private Color GetConnectionStatusColor(CentraleConnection connection)
        {
            // Black only for CONNECTED and RUNNING. Every other state, including SEARCHING while
            // it shows a tunnel step, gets the grey.
            if (connection.ConnectionStatus == ConnectionStatus.CONNECTED || connection.ConnectionStatus == ConnectionStatus.RUNNING) return _enabledColor;
            else return _disabledColor;
        }

        public ToolStripStatusLabel GetConnectionStatusToolStrip(CentraleConnection connection)
        {
            ToolStripStatusLabel toolstripLabel = null;
            var image = GetConnectionImageForRemote(connection);
            var fontColor = GetConnectionStatusColor(connection);
            // The label text comes from the same method that UpdateConnectionStatusToolStrip uses,
            // so a new label and a refreshed one show the same string for the same state.
            // ImageScaling None keeps the resource size.
            toolstripLabel = new ToolStripStatusLabel(GetConnectionStatusStringForRemote(connection.Central, connection), image) { ImageScaling = ToolStripItemImageScaling.None };
            toolstripLabel.ForeColor = fontColor;
            toolstripLabel.TextAlign = ContentAlignment.MiddleCenter;
            return toolstripLabel;
        }

        /// <summary>
        /// Returns the label that was passed in, so the factory's replace step does nothing. Text
        /// and color are assigned only when they change.
        /// </summary>
        public ToolStripStatusLabel UpdateConnectionStatusToolStrip(CentraleConnection connection, ToolStripStatusLabel toolstripLabel)
        {
            var text = GetConnectionStatusStringForRemote(connection.Central, connection);
            if(toolstripLabel.Text != text) toolstripLabel.Text = text;

            var color = GetConnectionStatusColor(connection);
            if (toolstripLabel.ForeColor != color) toolstripLabel.ForeColor = color;
            return toolstripLabel;
        }
    }
}
