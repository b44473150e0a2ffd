/*
 * Shows the progress of opening a remote connection to an installation and, on success, opens the
 * NBT file that was retrieved. The constructor creates a remote workspace and fills the status
 * list from State fields. OnLoad registers to AMQP and then starts a background task that connects
 * to each central unit. For every unit, a reverse tunnel is requested and the NBT parts are then
 * downloaded under a lock, so only the first successful unit swaps the workspace, opens backup.nbt
 * through FormMain and closes the form. Changes to CurrentState on the tracked status info decide
 * which list entries are drawn bold, and an error text replaces the list once every unit has
 * failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using be.cyladex.communication;
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.socket;
using be.cyladex.nbtbase.Attributes;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Communication;
using be.cyladex.prosoft.Properties;

namespace be.cyladex.prosoft.forms
{
    public class FormRemoteConnection : Form
    {
        /// <summary>
        /// Status info for each connection, filled in RetrieveNbtFilePartsFromCentral;
        /// SwitchToNextTrackingStatus reads it to pick another unit to follow after a failure.
        /// </summary>
        private Dictionary<ICentralConnectionService<ICentralConnectionInfo>, CentralConnectionStatusInfo> _statusInfoOfConnections = new Dictionary<ICentralConnectionService<ICentralConnectionInfo>, CentralConnectionStatusInfo>();

        /// <summary>
        /// Set after the first successful download while _syncRoot is held; any later unit that
        /// sees it returns without downloading.
        /// </summary>
        private bool _hasRetrievedParts;

        private delegate void RefreshListItem();

        private RefreshListItem myDelegate;

        private InstallationInfo _installation;

        private CentralConnectionStatusInfo _trackingStatusInfo;

        /// <summary>
        /// Captured in the constructor, so continuations that touch controls run on the thread that
        /// built the form.
        /// </summary>
        private TaskScheduler _uiTaskSchedular;
        /// <summary>
        /// Maps a State field name to its translated text; AfterStateToShowChanged walks it in
        /// enumeration order.
        /// </summary>
        private Dictionary<string, string> _mappingDictionary;

        /// <summary>
        /// Texts of the states up to and including StateToShow, which the draw handler paints bold;
        /// it is locked because the property-change path writes it while drawing reads it.
        /// </summary>
        private List<string> _listStatesToShow = new List<string>();

        private IDoipTableManager DoipTableManager { get; set; }

        private string _stateToShow;

        private object _syncRoot = new object();

        private bool _visualizeRetryCount;

        private IWorkspaceContext _remoteWorkspace;

        /// <summary>
        /// Counts units whose download failed; when it reaches the number of central units, the
        /// error message is shown.
        /// </summary>
        private int _centralUnitRetrievalCount = 0;

        private IContainer components = null;

        private GroupBox grbInstallation;
        private TableLayoutPanel tableLayoutPanel1;
        private PictureBox pictureBox1;
        private Panel panel1;
        private ListBox lstStatus;
        private Button btnCancel;
        private Label lblMessage;
        
        private InstallationInfo Installation
        {
            get { return _installation; }
            set
            {
                _installation = value;
                OnInstallationChanged();
            }
        }

        private FormMain FormMain { get; set; }

        /// <summary>
        /// Moves the PropertyChanged subscription to the new info and raises a CurrentState change
        /// at once, so the list shows the new info's state without waiting for its next change.
        /// </summary>
        private CentralConnectionStatusInfo TrackingStatusInfo
        {
            get { return _trackingStatusInfo; }
            set
            {
                if (ReferenceEquals(_trackingStatusInfo, value))
                    return;
                if (_trackingStatusInfo != null)
                    _trackingStatusInfo.PropertyChanged -= TrackingStatusInfo_PropertyChanged;
                _trackingStatusInfo = value;

                if (_trackingStatusInfo != null)
                {
                    _trackingStatusInfo.PropertyChanged += TrackingStatusInfo_PropertyChanged;
                    TrackingStatusInfo_PropertyChanged(this, new PropertyChangedEventArgs("CurrentState"));
                }
            }
        }

        private ComponentResourceManager _formResources = new ComponentResourceManager(typeof(FormRemoteConnection));

        /// <summary>
        /// Equal values are ignored; any other value rebuilds _listStatesToShow.
        /// </summary>
        private string StateToShow
        {
            get { return _stateToShow; }
            set
            {
                if (_stateToShow == value)
                    return;
                _stateToShow = value;
                AfterStateToShowChanged();
            }
        }

        /// <summary>
        /// Sets up the layout only; no remote workspace is created here.
        /// </summary>
        public FormRemoteConnection()
        {
            InitializeComponent();
            this.ResizeRedraw = true;
            this.DoubleBuffered = true;
            lblMessage.Visible = false;
            lstStatus.Visible = true;
        }

        /// <summary>
        /// FillStatusList must run before StateToShow is assigned, because AfterStateToShowChanged
        /// iterates _mappingDictionary. The scheduler is captured last, from the constructing
        /// thread.
        /// </summary>
        public FormRemoteConnection(IWorkFolderService workFolderService,IDoipTableManager doipTableManager, InstallationInfo installation,FormMain formMain)
        {
            InitializeComponent();


            _remoteWorkspace = WorkspaceFactory.CreateNewWorkspaceContext(Application.ProductName);
            _remoteWorkspace.ConnectionMode = ConnectionMode.Remote;
            _remoteWorkspace.Installation = installation;
            FillStatusList();
            StateToShow = State.Idle.ToString();
            FormMain = formMain;
            myDelegate = RefreshStatus;
            DoipTableManager = doipTableManager;
            Installation = installation;
            _uiTaskSchedular = TaskScheduler.FromCurrentSynchronizationContext();
        }

        /// <summary>
        /// Adds texts in order until the key equals StateToShow, including that one. Example: for
        /// keys A, B, C and StateToShow "B", the list becomes the texts of A and B. If no key
        /// matches, as with null or "", every text is added.
        /// </summary>
        private void AfterStateToShowChanged()
        {
            lock (_listStatesToShow)
            {
                _listStatesToShow.Clear();
                foreach (var keyValuePair in _mappingDictionary)
                {
                    if (keyValuePair.Key != StateToShow)
                        _listStatesToShow.Add(keyValuePair.Value);
                    else
                    {
                        _listStatesToShow.Add(keyValuePair.Value);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs as LongRunning on the default scheduler so the UI thread stays free; units are
        /// started one after another, and each one's download then continues asynchronously.
        /// </summary>
        private void BuildRemoteConnections()
        {
            Task.Factory.StartNew(() =>
            {
                foreach (CentralUnitInfo centralUnitInfo in Installation.CentralUnits)
                {
                    BuildRemoteCentralUnitConnection(centralUnitInfo);
                }
            }, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Reuses a connection the workspace already holds for the serial number, otherwise creates
        /// one and registers it. A TDS connection is added only when absent, and its failures are
        /// swallowed so the NBT retrieval still runs.
        /// </summary>
        private void BuildRemoteCentralUnitConnection(CentralUnitInfo centralUnitInfo)
        {
            ICentralConnectionService<ICentralConnectionInfo> connection = null;

            if (_remoteWorkspace.GetCentralConnectionService(centralUnitInfo.SerialNumber) != null)
            {
                connection = _remoteWorkspace.GetCentralConnectionService(centralUnitInfo.SerialNumber);
            }
            else
            {
                connection = ConnectionFactory.GetCentralConnection(_remoteWorkspace,_remoteWorkspace.ConnectionMode,
                    _remoteWorkspace.CloudService, centralUnitInfo.IdInProsoft, centralUnitInfo);
                _remoteWorkspace.AddCentralUnitConnection(centralUnitInfo.SerialNumber, connection);
            }

            try
            {
                if (_remoteWorkspace.GetTdsCentralConnectionService(centralUnitInfo.SerialNumber) == null)
                    _remoteWorkspace.AddTdsCentralUnitConnection(centralUnitInfo.SerialNumber,
                        ConnectionFactory.GetTdsCentralConnection(_remoteWorkspace, ConnectionMode.Remote,
                            null, _remoteWorkspace.TdsNumber, centralUnitInfo.IdInProsoft));
            }
            catch (Exception)
            {
                // ignored
            }

            RetrieveNbtFilePartsFromCentral(connection, centralUnitInfo);
        }

        /// <summary>
        /// Runs on the UI scheduler after a successful download. Files from the unit's subfolder
        /// are flattened into the work folder root, which is where backup.nbt is then opened from.
        /// The previous current workspace is disposed (errors ignored) before the remote one
        /// replaces it.
        /// </summary>
        private void ContinueRetrieveNbtFilePartsFromCentral(CentralUnitInfo centralUnit)
        {
            CopyAll(((ProsoftWorkspaceContext)_remoteWorkspace).WorkFolderService.WorkFolderPath + @"\" + centralUnit.SerialNumber, ((ProsoftWorkspaceContext)_remoteWorkspace).WorkFolderService.WorkFolderPath);
            try
            {
                ((IDisposable)WorkspaceContext.Current).Dispose();
            }
            catch (Exception)
            {
                // ignored
            }
            WorkspaceContext.Current = _remoteWorkspace;

            FormMain.OpenFile(((ProsoftWorkspaceContext)_remoteWorkspace).WorkFolderService.WorkFolderPath + @"\backup.nbt", false);
            this.Close();
        }

        /// <summary>
        /// Directories are recreated, but every file is copied directly into DestinationPath under
        /// its own name, replacing a file of that name already there.
        /// </summary>
        void CopyAll(string SourcePath, string DestinationPath)
        {
            // Example: for source W\123 containing W\123\a\f.txt, Remove yields "\a", trimmed to
            // "a", so W\a is created, while the file itself is copied to W\f.txt.
            foreach (string dirPath in Directory.GetDirectories(SourcePath, "*",
                SearchOption.AllDirectories))
                Directory.CreateDirectory(Path.Combine(DestinationPath, dirPath.Remove(0, SourcePath.Length).TrimStart('\\')));

            foreach (string newPath in Directory.GetFiles(SourcePath, "*.*",
                SearchOption.AllDirectories))
                File.Copy(newPath, DestinationPath + @"\" + Path.GetFileName(newPath), true);
        }


        /// <summary>
        /// Selects static State fields whose FlowsAttachedToState lists "OpenTunnel" and that carry
        /// a ResourceLocation attribute, then maps each name to its translated text. Several states
        /// can share one text, so the list items are made distinct.
        /// </summary>
        private void FillStatusList()
        {
            var states = (from member in typeof(State).GetFields()
                          where member.IsStatic
                          from attribute in member.GetCustomAttributes(typeof(FlowsAttachedToStateAttribute), true)
                          where ((FlowsAttachedToStateAttribute)attribute).FlowAttachedToState.Any(x => x == "OpenTunnel")
                          from resourceAtt in member.GetCustomAttributes(typeof(ResourceLocationAttribute), true)
                          select new { member.Name, ResourceLocationAttribute = resourceAtt as ResourceLocationAttribute }).ToArray();
            _mappingDictionary = states.ToDictionary(x => x.Name,
                x => Classes.Resources.ConnectionStateRsm.GetString(x.ResourceLocationAttribute.ResourcePropertyName));
            lstStatus.Items.AddRange(_mappingDictionary.Values.Distinct().ToArray());
            
        }


        /// <summary>
        /// Called through myDelegate when a status change arrives off the UI thread.
        /// </summary>
        private void RefreshStatus()
        {
            lstStatus.Refresh();
        }

        /// <summary>
        /// Registers a fresh status info for the connection; the first one registered becomes the
        /// tracked one. A subfolder named after the serial number receives the download. The
        /// ContinueWith runs once the tunnel task completes, whether or not it failed.
        /// </summary>
        private void RetrieveNbtFilePartsFromCentral(ICentralConnectionService<ICentralConnectionInfo> connection,
            CentralUnitInfo centralUnit)
        {
            var statusInfo = new CentralConnectionStatusInfo();
            _statusInfoOfConnections[connection] = statusInfo;

            if (TrackingStatusInfo == null)
                TrackingStatusInfo = statusInfo;


            ((ProsoftWorkspaceContext)_remoteWorkspace).WorkFolderService.WorkingFolder.CreateSubdirectory(centralUnit.SerialNumber.ToString());

            ReverseTunnelSshConnectionManager connectionManager = connection as ReverseTunnelSshConnectionManager;

            connectionManager.GetValidReverseTunnelConnectionAsync(statusInfo)
                .ContinueWith(x => RetrieveNbtPartsFromCentral(connectionManager, centralUnit, statusInfo));
        }

        /// <summary>
        /// The lock is held across task.Wait, so units download one at a time and only the first
        /// success goes on to open the file. Monitor.Exit is called on each path so the lock is
        /// released before UI work is scheduled.
        /// </summary>
        private void RetrieveNbtPartsFromCentral(ICentralConnectionService<ICentralConnectionInfo> connection,
            CentralUnitInfo centralUnit, CentralConnectionStatusInfo statusInfo)
        {

            Monitor.Enter(_syncRoot);
            try
            {
                if (_hasRetrievedParts)
                {
                    Monitor.Exit(_syncRoot);
                    return;
                }

                TrackingStatusInfo = statusInfo;
                var task =
                    connection.GetNbtFileFromCentralAsync(
                        ((ProsoftWorkspaceContext)_remoteWorkspace).WorkFolderService.WorkFolderPath + @"\" + centralUnit.SerialNumber, statusInfo);

                try
                {
                    task.Wait();
                    // Set before the lock is released, so a unit waiting on the lock returns at
                    // once.
                    _hasRetrievedParts = true;
                    Monitor.Exit(_syncRoot);
                    task.ContinueWith(x => ContinueRetrieveNbtFilePartsFromCentral(centralUnit), _uiTaskSchedular);

                }
                catch (Exception ex)
                {
                    // Wait wraps failures in an AggregateException, so InnerException holds the
                    // underlying error whose text is checked.
                    if ((ex.InnerException.Message.Contains("Permission denied")) &&
                        connection.GetCentralUnitOSVersion() == CentralUnitOSVersion.v350)
                        MessageBox.Show("Unable to connect to " + centralUnit.SerialNumber.ToString() +
                                        ", please upgrade FIRMWARE/OS with SW1+SW2 during boot");
                    // Moves tracking to another unit so the list follows one that may still
                    // succeed.
                    SwitchToNextTrackingStatus();

                    _centralUnitRetrievalCount++;
                    Monitor.Exit(_syncRoot);
                    // Example: with three central units, only the third failure schedules the
                    // error message.
                    if (_centralUnitRetrievalCount >= Installation.CentralUnits.Count)
                        task.ContinueWith(x => ShowErrorMessage(ex), _uiTaskSchedular);
                }




            }
            catch (Exception)
            {
                Monitor.Exit(_syncRoot);
            }
        }

        /// <summary>
        /// Builds one line per recorded retry from the tracked info, e.g. key 1 with message
        /// "Timeout" gives "Retry 1: Timeout". It stops the loading picture, formats translated
        /// text msbText105 with the installation name, and swaps the list for the label.
        /// </summary>
        private void ShowErrorMessage(Exception ex)
        {
           
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<int,Exception> e in TrackingStatusInfo.ExceptionDuringConnection)
            {
                sb.Append("Retry ");
                sb.Append(e.Key);
                sb.Append(": ");
                sb.AppendLine(e.Value.Message);
            }

            string exceptionMessage = sb.ToString();

            // The call below sets StateToShow again from CurrentState; the value differs from "",
            // so the bold list is rebuilt.
            StateToShow = "";

            TrackingStatusInfo_PropertyChanged(this,new PropertyChangedEventArgs("CurrentState")); 
      
            pictureBox1.Enabled = false;
          

            string translatedMessage = string.Format(_remoteWorkspace.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText105"), _remoteWorkspace.Installation.Name);

            lblMessage.Text = translatedMessage + Environment.NewLine + " " + exceptionMessage;
            lblMessage.Visible = true;
            lstStatus.Visible = false;

        }

        /// <summary>
        /// Picks the first status info that is not the tracked one; with a single unit there is
        /// none and tracking stays as it is.
        /// </summary>
        private void SwitchToNextTrackingStatus()
        {
            var nextStatusInfo = _statusInfoOfConnections.Where(x => x.Value != TrackingStatusInfo).Select(x => x.Value)
                .FirstOrDefault();
            if (nextStatusInfo == null)
                return;
            TrackingStatusInfo = nextStatusInfo;
        }
        /// <summary>
        /// Disposes the remote workspace before closing.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (_remoteWorkspace != null) _remoteWorkspace.Dispose();
            Close();
        }

        /// <summary>
        /// Entries in _listStatesToShow are drawn bold and black, others dark gray; text is centred
        /// in the item bounds.
        /// </summary>
        private void lstStatus_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            var listBox = lstStatus;
            var item = listBox.Items[e.Index];
            var currentState = StateToShow;
            string statusText = item.ToString();
            Font font;
            Brush brush;
            lock (_listStatesToShow)
            {
                if (currentState != null && _mappingDictionary.ContainsKey(currentState) && _listStatesToShow.Contains(statusText))
                {
                    font = new Font(e.Font, FontStyle.Bold);
                    brush = new SolidBrush(Color.Black);
                    var retryStr = _remoteWorkspace.TranslationResourceService
                        .GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("Retry");
                    // Example: RetryCount 1 and TotalRetryCounts 3 append " (Retry 2/4)", using
                    // the translated word for Retry.
                    if (TrackingStatusInfo != null && TrackingStatusInfo.RetryCount > 0 && _visualizeRetryCount)
                        statusText += string.Format(" ({0} {1}/{2})", retryStr, (TrackingStatusInfo.RetryCount + 1),
                            TrackingStatusInfo.TotalRetryCounts + 1);
                }
                else
                {
                    brush = new SolidBrush(Color.DarkGray);
                    font = e.Font;
                }
            }

            // The size is measured on the item text without the retry suffix, so centring ignores
            // that suffix.
            var size = e.Graphics.MeasureString(item.ToString(), font);

            e.Graphics.DrawString(statusText, font, brush,
                e.Bounds.Left + (e.Bounds.Width / 2 - size.Width / 2),
                e.Bounds.Top + (e.Bounds.Height / 2 - size.Height / 2));
        }

        private void OnInstallationChanged()
        {

            if (Installation == null)
                grbInstallation.Text = null;
            else
                grbInstallation.Text = Installation.Name;
        }


        /// <summary>
        /// Connections are built only after AMQP registration succeeds; on failure the error is
        /// logged, translated text msbText107 is shown and the form closes.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                _remoteWorkspace.RegisterAmqpService.RegisterToAmqp();
            }
            catch (Exception exception)
            {
                _remoteWorkspace.WriteLog(new LogEntry(Origin.ProSoft, "RegisterToAmqp", GetType().Name, $"Failed to register prosoft device to the installation. {exception.Message}", exception.StackTrace, EventLogEntryType.Error));
                MessageBox.Show(_remoteWorkspace.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText107"),"",MessageBoxButtons.OK);
                Close();
                return;
            }

            BuildRemoteConnections();
           

        }

        /// <summary>
        /// May run on a background thread raised by the status info; the lock serialises updates,
        /// and Invoke marshals the refresh to the UI thread.
        /// </summary>
        private void TrackingStatusInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "CurrentState")
                return;

            lock (this)
            {
                if (TrackingStatusInfo.CurrentState == State.None)
                    StateToShow = null;
                StateToShow = TrackingStatusInfo.CurrentState.ToString();
                if (lstStatus.InvokeRequired)
                    lstStatus.Invoke(myDelegate);
                else
                    lstStatus.Refresh();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the group box holds a table with the loading picture, a panel
        /// stacking the message label over the owner-drawn status list, and the Cancel button.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormRemoteConnection));
            this.grbInstallation = new GroupBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.pictureBox1 = new PictureBox();
            this.panel1 = new Panel();
            this.lblMessage = new Label();
            this.lstStatus = new ListBox();
            this.btnCancel = new Button();
            this.grbInstallation.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbInstallation
            // 
            this.grbInstallation.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.grbInstallation, "grbInstallation");
            this.grbInstallation.Name = "grbInstallation";
            this.grbInstallation.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 2, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Properties.Resources.Loading_50x50;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 3);
            this.panel1.Controls.Add(this.lblMessage);
            this.panel1.Controls.Add(this.lstStatus);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // lstStatus
            // 
            this.lstStatus.BackColor = SystemColors.Control;
            this.lstStatus.BorderStyle = BorderStyle.None;
            this.lstStatus.CausesValidation = false;
            resources.ApplyResources(this.lstStatus, "lstStatus");
            this.lstStatus.DrawMode = DrawMode.OwnerDrawFixed;
            this.lstStatus.Name = "lstStatus";
            this.lstStatus.SelectionMode = SelectionMode.None;
            this.lstStatus.DrawItem += new DrawItemEventHandler(this.lstStatus_DrawItem);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // FormRemoteConnection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.grbInstallation);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRemoteConnection";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grbInstallation.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
