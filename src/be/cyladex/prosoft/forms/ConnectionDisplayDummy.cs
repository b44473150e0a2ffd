/*
 * A user control that shows one central unit's connection state and fetches its NBT file. The
 * constructor reuses or creates the central connection service that WorkspaceContext keeps per
 * serial number, and registers a TDS connection if none exists. Retrieval downloads into a
 * per-serial subfolder of the work folder, and a continuation on the UI context then copies that
 * folder into the work folder root. On success it raises PropertyChanged "Completed". On failure
 * it shows the error, opens the address and port fields and raises "ConnectionFailed".
 * RetryRecieve then retries with a remote connection built from the typed address and port.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading.Tasks;
using be.cyladex.communication;
using be.cyladex.communication.Interfaces;

using be.cyladex.nbtbase.interfaces;
using be.cyladex.prosoft.Communication;
using be.cyladex.prosoft.Classes.cloud;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.forms
{
	public partial class ConnectionDisplayDummy : UserControl, System.ComponentModel.INotifyPropertyChanged
	{
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private CentralUnitInfo _centralUnit;
        private IWorkFolderService _workFolderService;
        private string _installationName;
        private ICentralConnectionService<ICentralConnectionInfo> _connection;
        private CentralConnectionStatusInfo _statusInfo;
        /// <summary>
        /// The setter moves the PropertyChanged subscription from the old status object to the new
        /// one, so only the current object updates lblState. The null/null call refreshes the label
        /// at once.
        /// </summary>
        private CentralConnectionStatusInfo StatusInfo
        {
            get { return _statusInfo; }
            set
            {
                if (value == _statusInfo) return;
                if (_statusInfo != null) _statusInfo.PropertyChanged -= StatusInfo_PropertyChanged;
                _statusInfo = value;
                if (_statusInfo != null) _statusInfo.PropertyChanged += StatusInfo_PropertyChanged;

                StatusInfo_PropertyChanged(null, null);
            }
        }

        public ConnectionDisplayDummy(string installationName, CentralUnitInfo centralUnit, IWorkFolderService workFolderService, bool retrieveNbtFile)
		{
            _workFolderService = workFolderService;
            _centralUnit = centralUnit;
            _installationName = installationName;

            // Services are shared per serial number. A new one is created with a null address and
            // port 0, then registered so later lookups for the same serial reuse it.
            if (WorkspaceContext.Current.GetCentralConnectionService(centralUnit.SerialNumber) != null)
            {
                _connection = WorkspaceContext.Current.GetCentralConnectionService(centralUnit.SerialNumber);
            }
            else
            {
                _connection = ConnectionFactory.GetCentralConnection(WorkspaceContext.Current, WorkspaceContext.Current.ConnectionMode, WorkspaceContext.Current.CloudService, centralUnit.IdInProsoft, centralUnit, null, 0);
                WorkspaceContext.Current.AddCentralUnitConnection(centralUnit.SerialNumber, _connection);
            }

            // If registering the TDS connection throws, the exception is discarded so the control
            // can still be built.
            try
            {
                if (WorkspaceContext.Current.GetTdsCentralConnectionService(centralUnit.SerialNumber) == null)
                    // zet voor tds connectie altijd mode op local zodat er niet telkens eerst een ssh connectie wordt gemaakt
                    WorkspaceContext.Current.AddTdsCentralUnitConnection(centralUnit.SerialNumber, ConnectionFactory.GetTdsCentralConnection(WorkspaceContext.Current, ConnectionMode.LOCAL, null, WorkspaceContext.Current.TdsNumber, centralUnit.IdInProsoft));
            }
            catch (Exception)
            {
                //slik connectie fouten
            }	

            // This must run before StatusInfo is assigned, because the setter writes to lblState.
            InitializeComponent();
            // The address box first shows the serial number. A failed retrieval clears it so the
            // user can type an address.
            txbIpAdres.Text = centralUnit.SerialNumber.ToString();
            lblName.Text = installationName;
            StatusInfo = new CentralConnectionStatusInfo();
			DisableButtons();
			DisableInputFields();

            if (retrieveNbtFile)
                RetrieveNbtFilePartsFromCentral(_connection);
		}

		private void DisableButtons()
		{
			btnCheckSD.Enabled = false;
			btnConfigure.Enabled = false;
			btnFormatSD.Enabled = false;
			btnGetLogs.Enabled = false;
			btnReboot.Enabled = false;
			btnSearch.Enabled = false;
		}

		private void DisableInputFields()
		{
			txbIpAdres.Enabled = false;
			txbIpPortNr.Enabled = false;
		}

		private void EnableInputFields()
		{
			txbIpAdres.Enabled = true;
			txbIpPortNr.Enabled = true;
            // Every call resets the port box to 55955, replacing any typed value.
            txbIpPortNr.Text = "55955";
		}

		private void RetrieveNbtFilePartsFromCentral(ICentralConnectionService<ICentralConnectionInfo> connection)
		{
			// CreateSubdirectory does nothing if the folder already exists. For serial 1234 the
			// download target below is "<WorkFolderPath>\1234".
			_workFolderService.WorkingFolder.CreateSubdirectory(_centralUnit.SerialNumber.ToString());

            // The continuation runs whether the task succeeds or fails, and task.Exception tells
            // the two apart. Scheduling it on the current synchronization context lets it set
            // labels directly when retrieval starts on the UI thread.
            connection.GetNbtFileFromCentralAsync(_workFolderService.WorkFolderPath + "\\" + _centralUnit.SerialNumber.ToString(), StatusInfo).ContinueWith(ContinueRetrieveNbtFilePartsFromCentral, TaskScheduler.FromCurrentSynchronizationContext());
        }

		private void ContinueRetrieveNbtFilePartsFromCentral(Task task)
		{
            if (task.Exception == null)
            {
                // The lock is on the Type object, so it is shared by every instance. Copies from
                // different controls therefore run one at a time.
                lock(this.GetType())
                {
                    // In local mode with a DOIP table already loaded, this returns without copying
                    // and raises no event.
                    if (WorkspaceContext.Current.ConnectionMode == ConnectionMode.LOCAL && WorkspaceContext.Current.DoipTableManager.DoipTable != null) return;

                    try
                    {
                        copyAll(_workFolderService.WorkFolderPath + "\\"+_centralUnit.SerialNumber.ToString(), _workFolderService.WorkFolderPath);

                        FirePropertyChanged("Completed");
                    }
                    catch (Exception)
                    {
                        // A copy failure ends here without raising either "Completed" or
                        // "ConnectionFailed".
                        return;
                    } 
                }      
            }
            else
            {
                // task.Exception is an AggregateException. Only its first inner exception chooses
                // the message: socket error, timeout, any type whose full name contains
                // "RabbitMQ", or else the exception's own message.
                Exception ex = task.Exception.InnerException;
                if (ex is System.Net.Sockets.SocketException)
                {
                    //mangeer afh van de connectie foutcode
                    lblState.Text = string.Format("Failed to connect to installation {0}", WorkspaceContext.Current.Installation.Name);
                    txbIpAdres.Text = null;
                    EnableInputFields();
                    FirePropertyChanged("ConnectionFailed");
                }
                else if (ex is TimeoutException)
                {
                    lblState.Text = string.Format("Installation {0} failed to set up remote connection", WorkspaceContext.Current.Installation.Name);
                    txbIpAdres.Text = null;
                    EnableInputFields();
                    FirePropertyChanged("ConnectionFailed");
                }
                else if (ex.GetType().FullName.Contains("RabbitMQ"))
                {
                    //mangeer afh van de connectie foutcode
                    lblState.Text = "Failed to connect to the cyladex message server";
                    txbIpAdres.Text = null;
                    EnableInputFields();
                    FirePropertyChanged("ConnectionFailed");
                }
                else
                {
                    //mangeer afh van de connectie foutcode
                    lblState.Text = ex.Message;
                    txbIpAdres.Text = null;
                    EnableInputFields();
                    FirePropertyChanged("ConnectionFailed");
                }
            }		
		}

		/// <summary>
		/// int.TryParse decides validity. For example "55955" gives 55955, while "abc" only sets
		/// the label and nothing is retried.
		/// </summary>
		public void RetryRecieve()
		{
			int portnr;
			bool success = int.TryParse(txbIpPortNr.Text, out portnr);

			if (success)
			{
                StatusInfo.CurrentState = State.STARTED;

                // This changes the connection mode for the whole workspace, not just this control.
                WorkspaceContext.Current.ConnectionMode = ConnectionMode.REMOTE;
                RemoteCentralUnitInfo newCentral = new RemoteCentralUnitInfo
                {
                    CentralUnitId = _centralUnit.CentralUnitId,
                    IdInProsoft = _centralUnit.IdInProsoft,
                    SerialNumber = _centralUnit.SerialNumber,
                    Password = _centralUnit.Password,
                    TdsNumber = _centralUnit.TdsNumber,
                    SshRelayServerName = _centralUnit.SshRelayServerName,
                    SshRelayServerPort = _centralUnit.SshRelayServerPort,
                    PublicIp = txbIpAdres.Text,
                    PublicPort = portnr
                };

                // The installation's list swaps the original unit for a remote copy that keeps its
                // identifiers and credentials but uses the typed address and port.
                WorkspaceContext.Current.Installation.CentralUnits.Remove(_centralUnit);
                WorkspaceContext.Current.Installation.CentralUnits.Add(newCentral);
                // This connection is passed only to this retrieval. The _connection field and the
                // workspace registry are left unchanged.
                ICentralConnectionService<ICentralConnectionInfo> newconnection = ConnectionFactory.GetCentralConnection(WorkspaceContext.Current, WorkspaceContext.Current.ConnectionMode, null, _centralUnit.IdInProsoft, null, txbIpAdres.Text, portnr);
                RetrieveNbtFilePartsFromCentral(newconnection);		
            }
			else
			{
				lblState.Text = "Invalid port number";
			}
		}

		private void SynchronizeStatus()
		{
			if (StatusInfo == null)
				lblState.Text = null;
			else
				lblState.Text = StatusInfo.CurrentState.ToString();
		}

		/// <summary>
		/// SynchronizeStatus is tried directly first. If it throws, for example when a status
		/// change arrives on a non-UI thread, it is queued to the control's thread with
		/// BeginInvoke.
		/// </summary>
		private void StatusInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			lock (this)
				try
				{
					SynchronizeStatus();
				}
				catch (Exception)
				{
					BeginInvoke(new Action(SynchronizeStatus));
				}
		}

        /// <summary>
        /// The directory tree is recreated under the destination, but every file is copied flat
        /// into the destination root by file name, overwriting existing files. For example,
        /// Source\a\x.txt becomes Destination\x.txt, and a same-named file in another subfolder
        /// replaces it.
        /// </summary>
        public static void copyAll(string SourcePath, string DestinationPath)
        {
            //Now Create all of the directories
            foreach (string dirPath in Directory.GetDirectories(SourcePath, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(Path.Combine(DestinationPath, dirPath.Remove(0, SourcePath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)));

            //Copy all the files & Replaces any files with the same name
            foreach (string newPath in Directory.GetFiles(SourcePath, "*.*", SearchOption.AllDirectories))
                File.Copy(newPath, DestinationPath + "\\" + Path.GetFileName(newPath), true);
            
        }

        /// <summary>
        /// With no subscribers this does nothing. The names passed are "Completed" and
        /// "ConnectionFailed", event signals rather than properties of this control.
        /// </summary>
        private void FirePropertyChanged(string propertie)
        {
            if (PropertyChanged == null)
            {
                return;
            }

            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertie));
        }
    }
}
