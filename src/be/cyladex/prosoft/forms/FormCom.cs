using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.prosoft.connections;
using be.cyladex.prosoft.Interfaces;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// The transmit / receive dialog: one ConnectionDisplay per central unit of the project. The
    /// connection threads do the work and report back through FormMain.SendComReport and
    /// SendLogReport.
    /// </summary>
    public class FormCom : Form
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private static readonly System.Resources.ResourceManager RsmIR = new System.Resources.ResourceManager("be.cyladex.resources.Resources.IRSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private readonly IProsoftDoipTableManager mDoipTableManager;
        private bool mSend;
        private readonly bool mAutoStart;
        private CentraleConnection mReceiveOnShown;
        // Reports of the running transmit, per row; null until the row has reported.
        private readonly SortedList<ConnectionDisplay, ComErrorReport> mReports = new SortedList<ConnectionDisplay, ComErrorReport>();
        private readonly List<ConnectionDisplay> mDisplays = new List<ConnectionDisplay>();
        private readonly FlowLayoutPanel pnlDisplays = new FlowLayoutPanel();
        private readonly Button btnStart = new Button();
        private readonly Button btnClose = new Button();
        private readonly Timer tmrAutoStart = new Timer();
        private int mAutoStartTicks;
        private string mReceivedFile;

        public FormMain FrmMain { get; private set; }

        public FormCom(IProsoftDoipTableManager doipTableManager, FormMain frmMain)
            : this(doipTableManager, frmMain, true, false)
        {
        }

        /// <summary>
        /// send chooses transmit or receive; autoStart transmits as soon as the units are
        /// connected and closes the dialog when all went well.
        /// </summary>
        public FormCom(IProsoftDoipTableManager doipTableManager, FormMain frmMain, bool send, bool autoStart)
        {
            mDoipTableManager = doipTableManager;
            FrmMain = frmMain;
            mSend = send;
            mAutoStart = autoStart;

            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(630, 420);
            MinimizeBox = false;
            pnlDisplays.FlowDirection = FlowDirection.TopDown;
            pnlDisplays.WrapContents = false;
            pnlDisplays.AutoScroll = true;
            pnlDisplays.Location = new Point(5, 5);
            pnlDisplays.Size = new Size(620, 370);
            pnlDisplays.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnStart.Location = new Point(420, 385);
            btnStart.Size = new Size(100, 28);
            btnStart.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnStart.Click += btnStart_Click;
            btnClose.Text = RsmText.GetString("Close");
            btnClose.Location = new Point(525, 385);
            btnClose.Size = new Size(100, 28);
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { pnlDisplays, btnStart, btnClose });
            CancelButton = btnClose;

            if (frmMain != null && frmMain.mConnector != null)
                foreach (CentraleConnection cc in frmMain.mConnector.GetConnections())
                    AddDisplay(cc);
            SetSend(send);

            tmrAutoStart.Interval = 1000;
            tmrAutoStart.Tick += tmrAutoStart_Tick;
            Shown += FormCom_Shown;
            FormClosed += FormCom_FormClosed;
        }

        private void FormCom_FormClosed(object sender, FormClosedEventArgs e)
        {
            tmrAutoStart.Stop();
            if (mReceivedFile != null)
                FrmMain.OpenFile(mReceivedFile, false);
        }

        private ConnectionDisplay AddDisplay(CentraleConnection cc)
        {
            var cd = new ConnectionDisplay(mDoipTableManager, cc, this, mSend, true);
            mDisplays.Add(cd);
            pnlDisplays.Controls.Add(cd);
            return cd;
        }

        public void SetSend(bool send)
        {
            mSend = send;
            Text = send ? RsmText.GetString("Transmit") : RsmText.GetString("Receive");
            btnStart.Text = send ? RsmText.GetString("Transmit") : RsmText.GetString("Receive");
            foreach (var cd in mDisplays)
                cd.SetSend(send);
        }

        /// <summary>
        /// Receives from the given unit once the dialog is shown, as when the project and the unit
        /// are found to differ.
        /// </summary>
        public void StartReceiveOnShown(CentraleConnection connection)
        {
            mReceiveOnShown = connection;
        }

        private void FormCom_Shown(object sender, EventArgs e)
        {
            if (mReceiveOnShown != null)
            {
                foreach (var cd in mDisplays)
                    cd.Selected = cd.Connection == mReceiveOnShown;
                mReceiveOnShown = null;
                ReceiveNbtFile();
            }
            else if (mAutoStart && mSend)
                tmrAutoStart.Start();
        }

        /// <summary>
        /// Waits up to a minute for every unit to be connected, then transmits.
        /// </summary>
        private void tmrAutoStart_Tick(object sender, EventArgs e)
        {
            mAutoStartTicks++;
            if (!FrmMain.mConnector.AllConnected() && mAutoStartTicks < 60)
                return;
            tmrAutoStart.Stop();
            TransmiteFile();
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            if (mSend)
                TransmiteFile();
            else
                ReceiveNbtFile();
        }

        private IEnumerable<ConnectionDisplay> SelectedConnected()
        {
            return mDisplays.Where(x => x.Selected && x.Connection != null && x.Connection.IsConnectedOrRunning());
        }

        /// <summary>
        /// Transmits to every selected, connected unit; their reports are gathered and shown
        /// together when the last one is in. The project's files that all units share (local.ini,
        /// sensors, clocks, licences, description, GUIs, backup.nbt) are written to the work folder
        /// first; each unit's own config and relais files are written by its connection.
        /// </summary>
        public void TransmiteFile()
        {
            if (mReports.Count > 0)
                return;
            if (SelectedConnected().Any() && !((IProsoftWorkspaceContext)WorkspaceContext.Current).DoipWriter.WriteToMicros(mDoipTableManager, FrmMain.mFilename, true, WorkspaceContext.Current.IconConfigurationRepository))
                return;
            foreach (var cd in SelectedConnected().ToList())
            {
                cd.LastAction = ConnectionDisplay.ACTION_TRANSMIT;
                if (cd.Connection.TransmitNbt(cd))
                    mReports.Add(cd, null);
            }
            if (mReports.Count == 0)
                MessageBox.Show(this, RsmText.GetString("NoSelectedCentralUnitConnected"), Text);
            else
                btnStart.Enabled = false;
        }

        /// <summary>
        /// Receives the project from the first selected, connected unit; it is opened when it
        /// has arrived.
        /// </summary>
        public void ReceiveNbtFile()
        {
            var cd = SelectedConnected().FirstOrDefault();
            if (cd == null)
            {
                MessageBox.Show(this, RsmText.GetString("NoSelectedCentralUnitConnected"), Text);
                return;
            }
            cd.LastAction = ConnectionDisplay.ACTION_RECEIVE;
            if (cd.Connection.ReceiveNbt(cd))
            {
                btnStart.Enabled = false;
                cd.SetlblStatusText(be.cyladex.prosoft.Classes.Resources.ConnectionStateRsm.GetString("be_cyladex_prosoft_ComInterfaces_State_Recieving"));
            }
        }

        /// <summary>
        /// A unit's state changed: its row shows it, and a unit new to the project gets a row.
        /// </summary>
        public void UpdateConnections(CentraleConnection cc)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<CentraleConnection>(UpdateConnections), cc);
                return;
            }
            var cd = mDisplays.FirstOrDefault(x => x.Connection == cc) ?? AddDisplay(cc);
            cd.SetlblStatusText(cc.getStatusText());
        }

        internal void SendComReport(ComErrorReport cer, ConnectionDisplay cd)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ComReportEventHandler(SendComReport), cer, cd);
                return;
            }
            if (cd == null || !mReports.ContainsKey(cd))
                return;
            mReports[cd] = cer;
            cd.LastAction = ConnectionDisplay.ACTION_NONE;
            cd.ShowEnd(cer.hasErrors() ? RsmText.GetString("TransmitFailed") : RsmIR.GetString("transmit_done"));
            if (mReports.Values.Any(x => x == null))
                return;

            var reports = new SortedList<ConnectionDisplay, ComErrorReport>(mReports);
            mReports.Clear();
            btnStart.Enabled = true;
            if (reports.Values.Any(x => x.hasErrors()))
            {
                using (var frm = new FormComError(reports, this))
                    frm.ShowDialog(this);
            }
            else if (mAutoStart)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        internal void SendLogReport(int result, ConnectionDisplay cd)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new LogComReportEventHandler(SendLogReport), result, cd);
                return;
            }
            if (cd == null)
                return;
            int action = cd.LastAction;
            cd.LastAction = ConnectionDisplay.ACTION_NONE;
            btnStart.Enabled = true;
            cd.ShowEnd(ResultText(action, result));
            if (action == ConnectionDisplay.ACTION_RECEIVE && result == CentraleConnection.REC_SUCCES)
            {
                // Opened once the dialog is gone, as the receive replaces the open project.
                mReceivedFile = ((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService.WorkFolderPath + @"\backup.nbt";
                Close();
            }
        }

        /// <summary>
        /// Text for a result code of the job the row started; the codes of the SD card, log and
        /// receive jobs overlap, so the job decides.
        /// </summary>
        internal static string ResultText(int action, int result)
        {
            switch (action)
            {
                case ConnectionDisplay.ACTION_RECEIVE:
                    return result == CentraleConnection.REC_SUCCES ? RsmText.GetString("Received") : RsmText.GetString("CouldNotReceive");
                case ConnectionDisplay.ACTION_GETLOGS:
                    switch (result)
                    {
                        case be.cyladex.communication.CentralUnitLogService.LOG_SUCCES: return RsmText.GetString("LogsSaved");
                        case be.cyladex.communication.CentralUnitLogService.LOG_PARTFAILED: return RsmText.GetString("LogsPartFailed");
                        case be.cyladex.communication.CentralUnitLogService.LOG_PARTFAILED_REBOOT_REQUIRED: return RsmText.GetString("LogsPartFailedRestart");
                        default: return RsmText.GetString("LogsFailed");
                    }
                case ConnectionDisplay.ACTION_CHECKSD:
                    switch (result)
                    {
                        case CentraleConnection.SD_CHECK_OK: return RsmText.GetString("SdCheckOk");
                        case CentraleConnection.SD_CHECK_NOPARTITIONS: return RsmText.GetString("SdNoPartitions");
                        case CentraleConnection.SD_CHECK_NOT_NECESARRY: return RsmText.GetString("SdCheckNotNeeded");
                        case CentraleConnection.SD_CHECK_CORRUPTION: return RsmText.GetString("SdCorrupt");
                        case CentraleConnection.SD_CHECK_STUCK: return RsmText.GetString("SdReadOnly");
                        case (int)ConnectionResult.TX_SD_CHECK_FINISHED: return RsmText.GetString("SdChecked");
                        case (int)ConnectionResult.TX_SD_CHECK_FINISHED_1: return RsmText.GetString("SdCheckedFaults");
                        default: return string.Format(RsmText.GetString("SdCheckEnded"), result);
                    }
                case ConnectionDisplay.ACTION_FORMATSD:
                    switch (result)
                    {
                        case CentraleConnection.SD_FORMAT_OK: return RsmText.GetString("SdFormatted");
                        case CentraleConnection.SD_FORMAT_NOT_NECESARRY: return RsmText.GetString("SdFormatNotNeeded");
                        case CentraleConnection.SD_FORMAT_NOPARTITIONS: return RsmText.GetString("SdNoPartitions");
                        default: return string.Format(RsmText.GetString("SdFormatFailed"), result);
                    }
                default:
                    return result.ToString();
            }
        }
    }
}
