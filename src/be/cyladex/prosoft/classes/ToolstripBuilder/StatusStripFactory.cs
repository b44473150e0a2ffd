/*
 * Assembles one status strip per connection from four label builders, then refreshes those labels
 * in place. CreateInstance chooses the connection-label builder by ConnectionType; the
 * installation, DoIP and cloud builders are the same for every type. GetIpConnectionToolStrip tags
 * each label with a fixed string and adds the labels in a fixed order. UpdateToolstrip finds the
 * labels again by those tags, asks the matching builder to refresh each one, and swaps in the
 * result if the builder returns a different instance. The cloud label is visible only while the
 * workspace's CloudIdentifier is positive, which is checked both at build time and on every
 * update.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.communication;
using be.cyladex.prosoft;
using be.cyladex.prosoft.connections;
using System.Resources;

namespace be.cyladex.prosoft.Classes.ToolstripBuilder
{
    public class StatusStripFactory
    {

        /// <summary>
        /// The four builders are set once in the constructor. The same builder both creates a label
        /// and later updates it.
        /// </summary>
        private IStatusStripBuilder _installationStatusStripBuilder;
        private IStatusStripBuilder _connectionStatusStripBuilder;
        private IStatusStripBuilder _doipStatusToolstripBuilder;
        private IStatusStripBuilder _cloudToolstripBuild;

        public StatusStripFactory(IStatusStripBuilder installationStatusStripBuilder, IStatusStripBuilder connectionStatusToolstripBuilder, IStatusStripBuilder doipStatusToostripBuilder, IStatusStripBuilder cloudConnectionToolstripBuilder) {
            _installationStatusStripBuilder = installationStatusStripBuilder;
            _connectionStatusStripBuilder = connectionStatusToolstripBuilder;
            _doipStatusToolstripBuilder = doipStatusToostripBuilder;
            _cloudToolstripBuild = cloudConnectionToolstripBuilder;
        }

        /// <summary>
        /// Only ListenToUsb, ListenToIp and RemoteIp are handled. Any other ConnectionType throws
        /// NotImplementedException.
        /// </summary>
        public static StatusStripFactory CreateInstance(ConnectionType connectionType) {
            if(connectionType == ConnectionType.ListenToUsb) {
                return new StatusStripFactory(new InstallationStatusStripBuilder(), new LocalUsbStatusstripBuilder(), new DoipStatusStripBuilder(), new CloudStatusStripBuilder());
            } else if(connectionType == ConnectionType.ListenToIp) {
                return new StatusStripFactory(new InstallationStatusStripBuilder(), new LocalIpStatusStripBuilder(), new DoipStatusStripBuilder(), new CloudStatusStripBuilder());
            } else if (connectionType == ConnectionType.RemoteIp) {
                return new StatusStripFactory(new InstallationStatusStripBuilder(), new RemoteStatusStripBuilder(), new DoipStatusStripBuilder(), new CloudStatusStripBuilder());
            }
            throw new NotImplementedException("Could not find a toolstrip builder");
        }

        /// <summary>
        /// Items are added left to right in the order installation, connection, DoIP, cloud. The
        /// first three have Spring set, so they share the leftover width. The cloud label has no
        /// Spring and keeps its natural width.
        /// </summary>
        public StatusStrip GetIpConnectionToolStrip(CentraleConnection connection) {
            var statusStrip = new StatusStrip();
            statusStrip.SizingGrip = false;
            statusStrip.Margin = new Padding(0, 0, 0, 0);
            statusStrip.Padding = new Padding(3, 0 ,3, 0);

            // The Tag strings set here are the keys UpdateToolstrip searches for, so a label whose
            // tag changes in only one place stops being refreshed. They overwrite any Tag the
            // builder gave the label.
            var installationToolstripLabel = _installationStatusStripBuilder.GetConnectionStatusToolStrip(connection);
            installationToolstripLabel.Spring = true;
            installationToolstripLabel.Tag = "INSTALLATION";

            var ipConnectionToolstripLabel = _connectionStatusStripBuilder.GetConnectionStatusToolStrip(connection);
            ipConnectionToolstripLabel.Spring = true;
            ipConnectionToolstripLabel.Tag = "CONNSTATUS";

            var doipConnectionStatus = _doipStatusToolstripBuilder.GetConnectionStatusToolStrip(connection);
            doipConnectionStatus.Spring = true;
            doipConnectionStatus.Tag = "DOIPSTATUS";

            statusStrip.Items.Add(installationToolstripLabel);
            statusStrip.Items.Add(ipConnectionToolstripLabel);
            statusStrip.Items.Add(doipConnectionStatus);

            var cloudConnectionToolstrip = _cloudToolstripBuild.GetConnectionStatusToolStrip(connection);
            cloudConnectionToolstrip.Tag = "CLOUDSTATUS";
            statusStrip.Items.Add(cloudConnectionToolstrip);

            // A CloudIdentifier of zero or less hides the cloud label. The label is still added,
            // so a later update can show it.
            if(WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier <= 0) {
                cloudConnectionToolstrip.Visible = false;
            } else
                cloudConnectionToolstrip.Visible = true;

            // Nothing in this class reads the strip's Tag back. UpdateToolstrip takes the
            // connection as a parameter instead.
            statusStrip.Tag = connection;
            return statusStrip;
        }

        public void UpdateToolstrip(CentraleConnection connection, StatusStrip statusStrip) {
            // Takes the first ToolStripStatusLabel whose Tag text is "INSTALLATION". Items of
            // other types and untagged labels are ignored, and if no label matches, this part is
            // skipped without error.
            ToolStripStatusLabel installationLabel = statusStrip.Items.OfType<ToolStripStatusLabel>().Where(x => x.Tag != null && x.Tag.ToString() == "INSTALLATION").FirstOrDefault();
            if(installationLabel != null) {
                var installationStatusStrip = _installationStatusStripBuilder.UpdateConnectionStatusToolStrip(connection, installationLabel);
                // Only this label has Spring reapplied. For the other three, the label coming back
                // keeps whatever Spring it has.
                installationStatusStrip.Spring = true;
                installationStatusStrip.Tag = "INSTALLATION";
                ReplaceStatusStrip(statusStrip, installationLabel, installationStatusStrip);
            }

            // Same lookup by the "CONNSTATUS" tag. The connection builder chosen in CreateInstance
            // refreshes this label.
            ToolStripStatusLabel connLabel = statusStrip.Items.OfType<ToolStripStatusLabel>().Where(x => x.Tag != null && x.Tag.ToString() == "CONNSTATUS").FirstOrDefault();
            if(connLabel != null) {
                var connectionStatusStrip = _connectionStatusStripBuilder.UpdateConnectionStatusToolStrip(connection, connLabel);
                connectionStatusStrip.Tag = "CONNSTATUS";
                ReplaceStatusStrip(statusStrip, connLabel, connectionStatusStrip);
            }

            // Looks up the DoIP label by its tag. A strip without that label is left untouched
            // here.
            ToolStripStatusLabel doipLabel = statusStrip.Items.OfType<ToolStripStatusLabel>().Where(x => x.Tag != null && x.Tag.ToString() == "DOIPSTATUS").FirstOrDefault();
            if(doipLabel != null) {
                var doipStatusStrip = _doipStatusToolstripBuilder.UpdateConnectionStatusToolStrip(connection, doipLabel);
                doipStatusStrip.Tag = "DOIPSTATUS";
                ReplaceStatusStrip(statusStrip, doipLabel, doipStatusStrip);
            }

            // Looks up the cloud label by its tag. The visibility rule below needs this label and
            // stops when it is missing.
            ToolStripStatusLabel cloudLabel = statusStrip.Items.OfType<ToolStripStatusLabel>().Where(x => x.Tag != null && x.Tag.ToString() == "CLOUDSTATUS").FirstOrDefault();
            if(cloudLabel != null) {
                var cloudStatusStrip = _cloudToolstripBuild.UpdateConnectionStatusToolStrip(connection, cloudLabel);
                cloudStatusStrip.Tag = "CLOUDSTATUS";
                ReplaceStatusStrip(statusStrip, cloudLabel, cloudStatusStrip);
            }

            // Visibility is applied to the label found by the lookup. A strip without a cloud
            // label ends the update here.
            if(cloudLabel == null) return;
            if(WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier <= 0) {
                cloudLabel.Visible = false;
            } else
                cloudLabel.Visible = true;
        }

        /// <summary>
        /// Compares by reference. When the builder returned the label it was given, nothing is
        /// moved. Otherwise the new label takes the old one's index, so the left-to-right order is
        /// kept. The index is valid because oldLabel was just found in this strip's Items.
        /// </summary>
        private void ReplaceStatusStrip(StatusStrip statusStrip, ToolStripStatusLabel oldLabel, ToolStripStatusLabel newLabel) {
            if (oldLabel == newLabel) return;
            var index = statusStrip.Items.IndexOf(oldLabel);
            statusStrip.Items.RemoveAt(index);
            statusStrip.Items.Insert(index, newLabel);
        }
    }
}
