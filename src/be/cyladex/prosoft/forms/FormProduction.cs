using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using be.cyladex.prosoft.connections;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Production (shown in house only): prepares the SD card of each connected central unit with
    /// the production format. The connection threads report through FormMain.SendLogReport.
    /// </summary>
    public class FormProduction : Form
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private readonly List<ConnectionDisplay> mDisplays = new List<ConnectionDisplay>();
        private readonly Button btnFormat = new Button();
        private readonly Label lblResult = new Label();
        private int mRunning;

        public FormProduction(FormMain frmMain)
        {
            Text = RsmText.GetString("Production");
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(630, 420);

            var pnlDisplays = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true,
                Location = new Point(5, 5),
                Size = new Size(620, 340)
            };
            foreach (CentraleConnection cc in frmMain.mConnector.GetConnections())
            {
                var cd = new ConnectionDisplay(WorkspaceContext.Current.DoipTableManager, cc, null, false, false);
                mDisplays.Add(cd);
                pnlDisplays.Controls.Add(cd);
            }
            lblResult.Location = new Point(5, 355);
            lblResult.Size = new Size(620, 20);
            btnFormat.Text = RsmText.GetString("FormatSd");
            btnFormat.Location = new Point(420, 385);
            btnFormat.Size = new Size(100, 28);
            btnFormat.Click += btnFormat_Click;
            var btnClose = new Button { Text = RsmText.GetString("Close"), Location = new Point(525, 385), Size = new Size(100, 28), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { pnlDisplays, lblResult, btnFormat, btnClose });
            CancelButton = btnClose;
        }

        private void btnFormat_Click(object sender, EventArgs e)
        {
            mRunning = 0;
            foreach (var cd in mDisplays.Where(x => x.Selected && x.Connection.IsConnectedOrRunning()))
            {
                cd.LastAction = ConnectionDisplay.ACTION_FORMATSD;
                cd.Connection.FormatSD(cd, true);
                mRunning++;
            }
            lblResult.Text = mRunning == 0 ? RsmText.GetString("NoSelectedCentralUnitConnected") : string.Format(RsmText.GetString("FormattingSdCards"), mRunning);
            btnFormat.Enabled = mRunning == 0;
        }

        /// <summary>
        /// One result per unit; the production format returns 2 once the card is written and the
        /// unit told to restart.
        /// </summary>
        internal void SendLogReport(int result)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(SendLogReport), result);
                return;
            }
            mRunning--;
            lblResult.Text = (result == 2 ? RsmText.GetString("SdReady") : FormCom.ResultText(ConnectionDisplay.ACTION_FORMATSD, result)) + (mRunning > 0 ? string.Format(RsmText.GetString("StillRunning"), mRunning) : "");
            if (mRunning <= 0)
                btnFormat.Enabled = true;
        }
    }
}
