using System;
using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.prosoft.usercontrols
{
    /// <summary>
    /// Stands in the login panel while the cloud backend can't be reached, with the reason the
    /// availability check gives. SetReason may come from a background thread.
    /// </summary>
    public class OfflineControl : UserControl
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private readonly Label lblTitle = new Label { Text = RsmText.GetString("CloudOffline"), AutoSize = true, Location = new Point(6, 6) };
        private readonly Label lblReason = new Label { Location = new Point(6, 30), Size = new Size(228, 80) };

        public OfflineControl()
        {
            lblTitle.Font = new Font(Font, FontStyle.Bold);
            lblReason.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            Size = new Size(240, 120);
            Controls.Add(lblTitle);
            Controls.Add(lblReason);
        }

        public void SetReason(string reason)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(SetReason), reason);
                return;
            }
            lblReason.Text = reason ?? "";
        }
    }
}
