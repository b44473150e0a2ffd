/*
 * Builds and refreshes a right-aligned status-strip label that shows only an icon for a
 * connection's cloud status. The constructor loads five images from the Pictures resource manager
 * once and tags each with its resource name. GetCloudConnectionStatusImage maps a status to one of
 * them, and the update method compares tags so that it swaps the image only when the state has
 * changed.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.communication;
using be.cyladex.prosoft.connections;

namespace be.cyladex.prosoft.Classes.ToolstripBuilder
{
    public class CloudStatusStripBuilder : IStatusStripBuilder
    {
        private IDictionary<string, Image> _imageDictionary = new Dictionary<string, Image>();

        public CloudStatusStripBuilder()
        {
            BuildImageDictionary();
        }

        /// <summary>
        /// GetObject returns null for a missing resource, and setting Tag on it then throws, so
        /// every one of these five names must exist or construction fails.
        /// </summary>
        private void BuildImageDictionary()
        {
            Image img = null;
            img = (Image)Resources.PicturesRsm.GetObject("Cloud-Not-Connected");
            img.Tag = "Cloud-Not-Connected";
            _imageDictionary["Cloud-Not-Connected"] = img;

            img = (Image)Resources.PicturesRsm.GetObject("Cloud-Searching");
            img.Tag = "Cloud-Searching";
            _imageDictionary["Cloud-Searching"] = img;

            img = (Image)Resources.PicturesRsm.GetObject("Cloud-Sync");
            img.Tag = "Cloud-Sync";
            _imageDictionary["Cloud-Sync"] = img;

            img = (Image)Resources.PicturesRsm.GetObject("Cloud-Connected");
            img.Tag = "Cloud-Connected";
            _imageDictionary["Cloud-Connected"] = img;

            img = (Image)Resources.PicturesRsm.GetObject("Cloud-Error_V02");
            img.Tag = "Cloud-Error_V02";
            _imageDictionary["Cloud-Error_V02"] = img;
        }

        public ToolStripStatusLabel GetConnectionStatusToolStrip(CentraleConnection connection)
        {
            // ImageScaling None keeps the icon at its native size; the label carries no text, so
            // the text settings only position the overlay.
            return new ToolStripStatusLabel(GetCloudConnectionStatusImage(connection))
            {
                ImageScaling = ToolStripItemImageScaling.None,
                Alignment = ToolStripItemAlignment.Right,
                ImageAlign = ContentAlignment.MiddleRight,
                Margin = new Padding(6, 0, 0, 0),
                TextAlign = ContentAlignment.MiddleRight,
                TextImageRelation = TextImageRelation.Overlay
            };
        }

        /// <summary>
        /// Unknown and unlisted statuses show the not-connected icon. CLOUD_NOT_CONNECTED itself
        /// shows the error icon, and the checking, initializing and connecting states all share the
        /// searching icon.
        /// </summary>
        private Image GetCloudConnectionStatusImage(CentraleConnection connection)
        {
            if (connection.CloudConnectionStatus == CloudConnectionStatus.UNDIFINED)
                return _imageDictionary["Cloud-Not-Connected"];
            
            else if (connection.CloudConnectionStatus == CloudConnectionStatus.CLOUD_CHECKING_STATUS || connection.CloudConnectionStatus == CloudConnectionStatus.CLOUD_INITIALIZING || connection.CloudConnectionStatus == CloudConnectionStatus.CLOUD_CONNECTING)
                return _imageDictionary["Cloud-Searching"];
            
            else if (connection.CloudConnectionStatus == CloudConnectionStatus.CLOUD_SYNCRONIZING)
                return _imageDictionary["Cloud-Sync"];
            
            else if (connection.CloudConnectionStatus == CloudConnectionStatus.CLOUD_RUNNING)
                return _imageDictionary["Cloud-Connected"];
            
            else if (connection.CloudConnectionStatus == CloudConnectionStatus.CLOUD_NOT_CONNECTED)
                return _imageDictionary["Cloud-Error_V02"];
            
            else
                return _imageDictionary["Cloud-Not-Connected"];
        }

        /// <summary>
        /// Expects a label built by GetConnectionStatusToolStrip, whose Image carries a string Tag.
        /// Matching tags leave the image untouched, and the same label instance is always returned.
        /// </summary>
        public ToolStripStatusLabel UpdateConnectionStatusToolStrip(CentraleConnection connection, ToolStripStatusLabel toolstripLabel)
        {
            Image image = GetCloudConnectionStatusImage(connection);

            if((string)toolstripLabel.Image.Tag == (string)image.Tag)
                return toolstripLabel;

            toolstripLabel.Image = image;
            return toolstripLabel;
        }
    }
}
