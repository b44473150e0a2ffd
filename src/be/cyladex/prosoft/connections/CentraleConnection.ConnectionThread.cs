/*
 * Keeps one central unit connected over SSH and SCP on a background thread, and sends project
 * files to it. Resume starts or wakes the thread that runs Start, while Pause and Stop set the
 * shared flags mPause and mNeedToStop and interrupt it. Each pass of Start's loop holds a lock on
 * this object. It builds or reuses the unit connection, connects the clients, checks mic data and
 * the root password while SEARCHING, then runs at most one queued mDownloadAct job and keeps the
 * TDS port alive. Any failure clears Ssh, Scp and TdsPort, so the next pass, about five seconds
 * later, rebuilds them. The Transmit helpers need connected clients and return tuples of source
 * key, remote path and a fixed tag string.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using be.cyladex.communication;
using be.cyladex.communication.Interfaces;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.prosoft;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Communication;
using be.cyladex.prosoft.Exceptions;
using be.cyladex.prosoft.Interfaces;
using be.cyladex.resources;
using Newtonsoft.Json;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using Timer=System.Threading.Timer;

namespace be.cyladex.prosoft.connections
{
	public partial class CentraleConnection : INotifyPropertyChanged, be.cyladex.nbtbase.interfaces.IPassWordRequester, ILogProvider, IComparable, IDisposable
	{

		#region SaveFunctions
		/// <summary>
		/// Downloads /etc/rc.init through Scp into the work folder as rc&lt;Nr&gt;.init, then reads
		/// it to set Central.USBAdres. Scp must already be connected. Any exception, including
		/// reaching the end of the file without a match (ReadLine then returns null and ToLower
		/// throws), is only written to debug output.
		/// </summary>
		private void GetUSBAddress()
		{
			StreamReader sr = null;
			try
			{
				Scp.Download("/etc/rc.init", new FileInfo(WorkFolderService.WorkFolderPath + @"\rc" + Central.Nr + ".init"));
				sr = new StreamReader(WorkFolderService.WorkFolderPath + @"\rc" + Central.Nr + ".init");
				string line = null;
				// line starts as null, so at least one line is read; each line is lower-cased
				// before the prefix test.
				while (line == null || (!line.StartsWith("ifconfig usb0")))
					line = sr.ReadLine().ToLower();
				try
				{
					// Keeps everything from index 20 on. A matched line shorter than 20 characters
					// throws here; that is swallowed and USBAdres keeps its old value. A line of
					// exactly 20 characters gives an empty address.
					line = line.Substring(20);
					Central.USBAdres = line;
				}
				catch (Exception)
				{
				}

				sr.Close();
			}
			catch (Exception e)
			{
				Debug.WriteLine("GetMicDataThr(): " + e.Message);
			}
			finally
			{
				// Closes again for the paths that skip the first Close; closing a closed reader
				// has no further effect.
				if (sr != null) sr.Close();
			}
		}
		#endregion

		#region Functions

		/// <summary>
		/// Makes the loop skip new connection attempts and the SEARCHING work. The thread is only
		/// interrupted while SEARCHING; in the other states it keeps running its passes.
		/// </summary>
		public void Pause()
		{
			mPause = true;
			if (ConnectionStatus == ConnectionStatus.SEARCHING)
			{
				// In that case stop connection attempt to save time.
				mThread.Interrupt();
				// The interrupt lands in the loop's ThreadInterruptedException handler, which also
				// disposes the unit connection unless a job is pending.
				ConnectionStatus = ConnectionStatus.NOT_CONNECTED;
			}
			ConnectionCount = 0;
		}

		/// <summary>
		/// mDataChanged is stored before any early return, so a running loop picks it up on its
		/// next pass, rebuilds the connection and drops TdsPort, even while paused.
		/// </summary>
		public void Resume(bool changed)
		{
			mDataChanged = changed;
			// First check if it's waiting fo a password
			if (mWaitingForPassword)
			{
				// A pending password wait is ended by interrupting the thread, and nothing else is
				// changed in that call.
				if (mThread != null)
				{
					mWaitingForPassword = false;
					mThread.Interrupt();
					return;
				}
			}

			// Example: the thread is running with mPause and mNeedToStop false, and Resume(true)
			// is called. It returns here, and the change is applied within one five-second sleep.
			if (!mPause && !mNeedToStop)
				return;
			mPause = false;
			mNeedToStop = false;
			if (mThread == null)
			{
				mThread = new Thread(Start);
				mThread.IsBackground = true;
				// Copies the caller's UI culture so resource strings fetched on the thread use the
				// same language.
				mThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
				try
				{
					// A failure while naming the thread is ignored, so the thread still starts.
					mThread.Name = "Centrale Connection " + Central.Name;
				}
				catch (Exception)
				{
				}
				mThread.Start();
			}
			else
			{
				// A finished Thread object cannot be started again, so a dead thread is replaced.
				// A live one is interrupted to wake it from its sleep.
				if (!mThread.IsAlive)
				{
					mThread = null;
					mThread = new Thread(Start);
					mThread.IsBackground = true;
					mThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
					try
					{
						mThread.Name = "Centrale Connection " + Central.Name;
					}
					catch (Exception)
					{
					}
					mThread.Start();
				}
				else
					mThread.Interrupt();
			}
		}

		public void Start()
		{
			mNeedToStop = false;
			mPause = false;
			ITdsConnectionService tdsCentralConnectionService = null;
			if (WorkspaceContext.Current.ConnectionMode == ConnectionMode.CLOUD)
            {
				tdsCentralConnectionService = WorkspaceContext.Current.GetTdsCentralConnectionServices()
					.Where(x => x.IdentificationTag == String.Format("{0}:{1}", WorkspaceContext.Current.Installation.InstallationId,Central.Nr)).FirstOrDefault();
			}
            else
            {
				tdsCentralConnectionService = WorkspaceContext.Current.GetTdsCentralConnectionServices()
						   .Where(x => x.IdentificationTag == String.Format("{0}:{1}", Central.GetIpAdres(), Central.GetConnectionPortNr())).FirstOrDefault();
			}

			TdsPort = tdsCentralConnectionService;
			try
			{
				try
				{
					// Start an endless thread to check if connection with ip is present and it should check the mic
					while (!mNeedToStop)
					{
						// Each pass runs under lock(this). The sleep between passes is outside the
						// lock, so Stop's Monitor.TryEnter can succeed between passes.
						lock (this)
						{
							try
							{
								// Builds a connection when not paused and no Ssh exists, or
								// whenever data changed, even while paused.
								if ((!mPause && Ssh == null) || mDataChanged)
								{
									// Clearing TdsPort makes InitializeTdsConnection set up the
									// port again for the new data.
									if (mDataChanged) // New data, not an existing connection
										TdsPort = null;
									mDataChanged = false;
									try
									{
										ConnectionStatus = ConnectionStatus.SEARCHING;
										// A connection already registered under this serial number
										// is reused. TunnelStatusTracker is set only while the SSH
										// client is created, then cleared.
										_currentCentralUnitConnection = WorkspaceContext.Current.GetCentralConnectionService(Central.GetSerialNumberAsInt());
										if (_currentCentralUnitConnection != null)
                                        {
											TunnelStatusTracker = new CentralConnectionStatusInfo();
											Ssh = _currentCentralUnitConnection.GetSshClient(TunnelStatusTracker);
											Scp = _currentCentralUnitConnection.GetScpClient(new CentralConnectionStatusInfo());
											TunnelStatusTracker = null;

										}
                                        else
                                        {

											// Without a registered connection one is created: in
											// cloud mode through CloudService, otherwise over USB
											// when IsUSBCom and CheckUSB succeed, else over the IP
											// address.
											if (WorkspaceContext.Current.ConnectionMode == ConnectionMode.CLOUD)
											{
												_currentCentralUnitConnection = ConnectionFactory.GetCentralConnection(
													WorkspaceContext.Current,
													WorkspaceContext.Current.ConnectionMode,
													WorkspaceContext.Current.CloudService,
													Central.Nr,
													WorkspaceContext.Current.Installation.CentralUnits.FirstOrDefault(x => x.IdInProsoft == Central.Nr),
													null,
													0);
											}
											else
											{
												if (Central.IsUSBCom)
													if (CheckUSB())
													{
														_currentCentralUnitConnection = ConnectionFactory.GetCentralConnection(WorkspaceContext.Current, WorkspaceContext.Current.ConnectionMode, null, Central.Nr, null, Central.USBAdres, Central.GetConnectionPortNr());
														USBconnection = true;
													}
													else
													{
														try
														{
															Thread.Sleep(5000);
															// continue leaves the lock and skips the loop's
															// closing sleep, so this five-second sleep takes its
															// place. An interrupt here ends the thread only when
															// stopping.
															continue;
														}
														catch (ThreadInterruptedException)
														{
															if (mNeedToStop)
																return;
															continue;
														}
													}
												else
												{
													if (!String.IsNullOrEmpty(Central.GetIpAdres()))
													{
														_currentCentralUnitConnection = ConnectionFactory.GetCentralConnection(WorkspaceContext.Current, WorkspaceContext.Current.ConnectionMode, null, Central.Nr, null, Central.GetIpAdres(), Central.GetConnectionPortNr());
														USBconnection = false;
													}
													else
													{
														try
														{
															Thread.Sleep(5000);
															continue;
														}
														catch (ThreadInterruptedException)
														{
															if (mNeedToStop)
																return;
															continue;
														}
													}
												}
											}

											// A serial number above zero registers the connection
											// now. Otherwise it waits in _toAddConnection and is
											// registered after the SEARCHING checks pass.
											if (Central.GetSerialNumberAsInt() > 0)
												WorkspaceContext.Current.AddCentralUnitConnection(Central.GetSerialNumberAsInt(), _currentCentralUnitConnection);
											else
												_toAddConnection = _currentCentralUnitConnection;

											TunnelStatusTracker = new CentralConnectionStatusInfo();
											Ssh = _currentCentralUnitConnection.GetSshClient(TunnelStatusTracker);
											Scp = _currentCentralUnitConnection.GetScpClient(new CentralConnectionStatusInfo());
											TunnelStatusTracker = null;
										}


										_relayLogStream.OnNext(new LogEntry(Origin.PROSOFT, "Connection", GetType().Name,
																			string.Format(
																				"SSH connection established to central unit {0}",
																				Central.Nr)));
									}
									catch (Exception exc)
									{
										// Logs, returns if stopping, otherwise waits five seconds
										// while still holding the lock and rethrows. The general
										// catch then disposes the connection and clears the
										// clients.
										_relayLogStream.OnNext(new LogEntry(Origin.PROSOFT, "Connection", GetType().Name,
																			string.Format(
																				"Connection error occurred on connecting to central unit {0}. {1}",
																				Central.Nr, exc.Message), exc.StackTrace, EventLogEntryType.Error));

										if (mNeedToStop)
											return;
										
										Thread.Sleep(5000);
										throw;
									}
								}

								// Reconnects clients that exist but are disconnected. On failure
								// FAILED_TO_CONNECT is set, but the rethrow reaches the general
								// catch, which replaces it with NOT_CONNECTED.
								if (!mPause && Ssh != null && Scp != null && (!Ssh.IsConnected || !Scp.IsConnected))
								{
									Console.WriteLine("ssh connecteren  " + Central.Name);
									try
									{
										if (!Ssh.IsConnected && !mPause)
											Ssh.Connect();
										if (!Scp.IsConnected && !mPause)
											Scp.Connect();
									}
									catch (Exception exc)
									{
										_relayLogStream.OnNext(new LogEntry(Origin.PROSOFT, "Connection", GetType().Name,
																			string.Format(
																				"Connection error occurred on connecting to central unit {0}. {1}",
																				Central.Nr, exc.Message), exc.StackTrace, EventLogEntryType.Error));

										ConnectionStatus = ConnectionStatus.FAILED_TO_CONNECT;
										if (_currentCentralUnitConnection != null && !_currentCentralUnitConnection.IsDisposed)
                                        {
											_currentCentralUnitConnection.Dispose();
											_currentCentralUnitConnection = null;
                                        }
										Ssh = null;
										Scp = null;

										throw;
									}
								}

								// Runs only when both clients are connected and either
								// hasRootChecked or hasMicData is false. Otherwise the
								// connection-lost branch below is taken.
								if (Scp != null && Ssh != null && Scp.IsConnected && Ssh.IsConnected && (!hasRootChecked || !hasMicData))
								{
									// Mic data and the password are checked only while SEARCHING.
									// Once CONNECTED or RUNNING, a pass goes straight to the
									// queued job.
									if (ConnectionStatus == ConnectionStatus.SEARCHING)
									{
										Console.WriteLine("getting mic data, mPause = " + mPause + " " + Central.Name);
										if (!mPause)
										{
											// In cloud mode SyncRoot is held for the whole
											// retrieval and released in the finally, including on
											// the early returns.
											if (WorkspaceContext.Current.ConnectionMode == ConnectionMode.CLOUD)
												Monitor.Enter(SyncRoot);

											try
											{
												bool micData = GetMicData(true);

												_relayLogStream.OnNext(new LogEntry(Origin.PROSOFT, "Connection", GetType().Name,
																					string.Format(
																						"Retrieved information about central unit {0}",
																						Central.Nr)));

												// mNeedToStop is rechecked after each slow step.
												// Returning ends the thread, and the outer finally
												// clears the clients.
												if (mNeedToStop)
												{
													_relayLogStream.OnNext(new LogEntry(Origin.PROSOFT, "Connection",
																						GetType().Name,
																						string.Format(
																							"Exiting connection of central unit {0} because it has been marked for stopping",
																							Central.Nr),
																						EventLogEntryType.Warning));

													return;

												}


												bool root = false;
												if (micData)
												{
													// A card with a single partition only triggers an
													// informational message box; the root check still
													// follows.
													if (SdCardPartitions == 1)
														Parent.ShowMessageBox(this,
															WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText127"),
															MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
													root = CheckRoot();
												}

												_relayLogStream.OnNext(new LogEntry(Origin.PROSOFT, "Connection", GetType().Name,
																					string.Format(
																						"Retrieved password information from central unit {0}",
																						Central.Nr)));

												if (mNeedToStop)
												{
													_relayLogStream.OnNext(new LogEntry(Origin.PROSOFT, "Connection",
																						GetType().Name,
																						string.Format(
																							"Exiting connection of central unit {0} because it has been marked for stopping",
																							Central.Nr),
																						EventLogEntryType.Warning));

													return;
												}



												// Both checks must pass for CONNECTED, and
												// FreeSpaceLimitReached is raised when _sdCardUsage
												// exceeds the threshold. On any other result the
												// thread returns. The outer finally then sets
												// mNeedToStop, so a later Resume starts a new
												// thread.
												if (micData && root)
												{
													ConnectionStatus = ConnectionStatus.CONNECTED;
													if (_sdCardUsage > SdCardFreeSpaceThreshold)
														FreeSpaceLimitReached(this, EventArgs.Empty);
												}
												else
												{
													// Only a failed root check is logged; missing mic
													// data ends the thread silently.
													if (root == false)
														_relayLogStream.OnNext(new LogEntry(Origin.PROSOFT, "Connection", GetType().Name, string.Format("Failed to verify password from user for central unit {0}", Central.Nr), EventLogEntryType.Error));
													ConnectionStatus = ConnectionStatus.NOT_CONNECTED;
													return;
												}
											}
											finally
											{
												if (WorkspaceContext.Current.ConnectionMode == ConnectionMode.CLOUD)
													Monitor.Exit(SyncRoot);
											}
											}
										else
										{
											// Being paused during SEARCHING ends the thread rather
											// than waiting.
											ConnectionStatus = ConnectionStatus.NOT_CONNECTED;
											return;
										}

										// Registers a connection held back because the serial
										// number was not positive when it was created.
										if (_toAddConnection != null)
                                        {
											WorkspaceContext.Current.AddCentralUnitConnection(Central.GetSerialNumberAsInt(), _toAddConnection);
											_toAddConnection = null;
										}
									}

									int logJobErrorCode = 0;
									bool writeLog = false;
									// mDownloadAct holds one queued DA_ job. It runs once and is
									// reset to DA_NONE afterwards, even on failure, so a failed job is
									// not retried.
									if (mDownloadAct != DA_NONE)
									{
										// action only labels the log entries. The chmod runs
										// outside the job's try, so if it throws, the general
										// catch drops the connection and mDownloadAct stays set
										// for a later pass.
										string action = string.Empty;
										Ssh.RunCommand("sudo chmod -R 777 /data");
										try
										{
											LogServiceStatusInfo statusInfo;

											switch (mDownloadAct)
											{
												case DA_TRANSMIT:
													action = "Transmitting";
													// The transmit result goes to the main form as a
													// communication report for ConnectionDisplay.
													ComErrorReport result = TransmitNbt();
													Parent.FrmMain.SendComReport(result, ConnectionDisplay);
													break;

												case DA_RECEIVE:
													action = "Receiving";
													logJobErrorCode = ReceiveNbt();
													Parent.FrmMain.SendLogReport(logJobErrorCode, ConnectionDisplay);
													break;

												case DA_GETLOG:
													action = "GetLogs";
													// A missing setting falls back to
													// Constants.DefaultLogHistoryRetrievalTimeoutInSeconds.
													var logHistoryRetrievalTimeoutSetting = ConfigurationManager.AppSettings["LogHistoryRetrievalTimeoutInSeconds"];
													// A setting that is not an integer makes int.Parse
													// throw; the catch below then sends LOG_FAILED.
													int timeout = logHistoryRetrievalTimeoutSetting == null ? Constants.DefaultLogHistoryRetrievalTimeoutInSeconds : int.Parse(logHistoryRetrievalTimeoutSetting);

													// Log retrieval needs a connection registered under
													// the serial number; without one the job logs a
													// warning and reports LOG_FAILED.
													if(WorkspaceContext.Current.GetCentralConnectionService(Central.GetSerialNumberAsInt()) == null)
													{
														_relayLogStream.OnNext(new LogEntry(Origin.PROSOFT, action, GetType().Name,
															string.Format(
																"Unable to get logs because no active connection is present for central unit {0} with serial number. {1}",
																Central.Nr, Central.GetSerialNumberAsInt()), EventLogEntryType.Warning, DateTime.Now));

														logJobErrorCode = CentralUnitLogService.LOG_FAILED;

														// The job ends here with LOG_FAILED; mDownloadAct
														// is reset below.
														Parent.FrmMain.SendLogReport(logJobErrorCode, ConnectionDisplay);
														break;
													}

													// Logs are stored under
													// CommonApplicationData\CYLADEX\LOGS\<serial>, and
													// the service's own LogStream is forwarded to
													// _broadCastLogStream.
													var logService =
														new CentralUnitLogService(WorkspaceContext.Current.GetCentralConnectionService(Central.GetSerialNumberAsInt()),
														WorkFolderService.WorkFolderPath, System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\CYLADEX\LOGS\" + Central.SerialNumber, timeout);

													_broadCastLogStream.OnNext(logService.LogStream);

													ICentralUnitLogService centralUnitLogService = logService;

													statusInfo = new LogServiceStatusInfo();

													var subscription = Observable.FromEventPattern<PropertyChangedEventArgs>(statusInfo, "PropertyChanged")
														.Where(x => x.EventArgs.PropertyName == "FileName")
														.Select(x => x.Sender)
														.ObserveOn(Parent.FrmMain.UISynchronisationContext)
														.Where(x => ConnectionDisplay != null)
														.Subscribe(x =>
															ConnectionDisplay.SetlblStatusText(SshRes.GetString("Downloading") + " " + statusInfo.FileName));

													logJobErrorCode = centralUnitLogService.GetLogs(mLogFile, 14, statusInfo);

													subscription.Dispose();


													Parent.FrmMain.SendLogReport(logJobErrorCode, ConnectionDisplay);

													// mLogFile is cleared only after a normal return, so
													// each later GETLOG job needs a new value.
													mLogFile = null;
													break;

												case DA_CHECKSD:
													action = "CheckSD";
													logJobErrorCode = CheckSD();
													// The SD check report is sent after mDownloadAct is
													// reset, not inside the switch.
													writeLog = true;
													break;

												case DA_FORMATSD:
													action = "FormatSD";
													// The only difference from DA_PRODUCTION_FORMAT is
													// the true passed to FormatSD.
													logJobErrorCode = FormatSD(true);
													Parent.FrmMain.SendLogReport(logJobErrorCode, ConnectionDisplay);
													break;

												case DA_PRODUCTION_FORMAT:
													action = "FormatSD";
													logJobErrorCode = FormatSD(false);
													Parent.FrmMain.SendLogReport(logJobErrorCode, ConnectionDisplay);
													break;

												case DA_PWD_CHANGE:
													action = "ChangePassword";
													logJobErrorCode = SetPwd();
													// The password jobs report through
													// PwdUpdateCompleteEvent with the result code and
													// this connection, never through SendLogReport.
													if (PwdUpdateCompleteEvent != null)
														PwdUpdateCompleteEvent(logJobErrorCode, this);
													break;

												case DA_PWD_CLEAR:
													action = "ClearPassword";
													logJobErrorCode = ClearPwdThr();
													if (PwdUpdateCompleteEvent != null)
														PwdUpdateCompleteEvent(logJobErrorCode, this);
													break;
												case DA_PWD_ROOT:
													action = "RootPassword";
													logJobErrorCode = RootPwd();
													if (PwdUpdateCompleteEvent != null)
														PwdUpdateCompleteEvent(logJobErrorCode, this);
													break;
											}
										}
										catch (Exception exc)
										{
											_relayLogStream.OnNext(new LogEntry(Origin.PROSOFT, action, GetType().Name,
																				string.Format(
																					"Failed to compleet flow for central unit {0}. {1}",
																					Central.Nr, exc.Message), exc.StackTrace,
																				EventLogEntryType.Error));

											// Only the transmit, log and SD check jobs send a failure report; the
											// other jobs send nothing when they throw.
											switch (mDownloadAct)
											{
												case DA_TRANSMIT:
													Parent.FrmMain.SendComReport(new ComErrorReport(), ConnectionDisplay);
													break;
												case DA_GETLOG:
													Parent.FrmMain.SendLogReport(CentralUnitLogService.LOG_FAILED, ConnectionDisplay);
													break;
												case DA_CHECKSD:
													Parent.FrmMain.SendLogReport(SD_CHECK_ERROR, ConnectionDisplay);
													break;
											}
										}

										// The job slot is cleared whether the switch completed or
										// its catch ran.
										mLastDownloadAct = mDownloadAct;
										mDownloadAct = DA_NONE;
										if (writeLog)
											Parent.FrmMain.SendLogReport(logJobErrorCode, ConnectionDisplay);
									}

									// Init Tds port
									InitializeTdsConnection();

									// Invoke event if connection has been initialized
									if (TdsPort != null && TdsPort.ConnectionStatus == be.cyladex.communication.ConnectionStatus.CONNECTED)
									{
										// While the TDS port is connected, status becomes RUNNING
										// and cloud status moves from UNDIFINED to
										// CLOUD_CHECKING_STATUS once. A cloud status request is
										// then sent on every pass, about every five seconds.
										if (ConnectionStatus != ConnectionStatus.RUNNING)
											ConnectionStatus = ConnectionStatus.RUNNING;

										if (CloudConnectionStatus == CloudConnectionStatus.UNDIFINED)
											CloudConnectionStatus = CloudConnectionStatus.CLOUD_CHECKING_STATUS;

										TdsPort.SendRequestCloudStatusMessage();
									}
								}
								else
								{
									// Connection Lost
									if (ConnectionStatus == ConnectionStatus.CONNECTED
										|| ConnectionStatus == ConnectionStatus.RUNNING)
									{
										// Connection lost report
										if ((Scp == null || Ssh == null) || _currentCentralUnitConnection?.ConnectionStatus == be.cyladex.communication.ConnectionStatus.NotConnected)
										{
											// Clearing Ssh makes the next pass build a new
											// connection; _currentCentralUnitConnection is not
											// disposed here.
											ConnectionStatus = ConnectionStatus.NOT_CONNECTED;
											Scp = null;
											Ssh = null;
											TdsPort = null;
										}
									}
								}
							}
							catch (ThreadInterruptedException)
							{
								// An interrupt with a job pending and no stop requested restarts
								// the loop at once, skipping the sleep, so the job runs on the
								// next pass.
								if (mDownloadAct != DA_NONE && !mNeedToStop)
								{
									continue;
								}
								else
								{
									// Any other interrupt, such as one from Pause while SEARCHING,
									// drops the connection. The loop ends only if stopping;
									// otherwise it sleeps and rebuilds.
									ConnectionStatus = ConnectionStatus.NOT_CONNECTED;
									if (_currentCentralUnitConnection != null && !_currentCentralUnitConnection.IsDisposed)
									{
										_currentCentralUnitConnection.Dispose();
										_currentCentralUnitConnection = null;
									}
									Scp = null;
									Ssh = null;
									TdsPort = null;
									if (mNeedToStop)
										break;
								}
							}
							catch (Exception)
							{
								// Any other failure gets the same cleanup, so the following pass
								// starts over from the connection build.
								ConnectionStatus = ConnectionStatus.NOT_CONNECTED;
								if (_currentCentralUnitConnection != null && !_currentCentralUnitConnection.IsDisposed)
								{
									_currentCentralUnitConnection.Dispose();
									_currentCentralUnitConnection = null;
								}
								Scp = null;
								Ssh = null;
								TdsPort = null;
								if (mNeedToStop)
									break;
							}
						}
						try
						{
							// Waits five seconds between passes outside the lock. An interrupt
							// cuts the wait short and ends the loop only when stopping.
							Thread.Sleep(5000);
						}
						catch (ThreadInterruptedException)
						{
							if (mNeedToStop)
								break;
						}
					}
				}
				catch(Exception)
				{ }
			}
			finally
			{
				// Runs however the thread ends, so Resume's check sees mNeedToStop and starts a
				// fresh thread.
				mNeedToStop = true;
				Scp = null;
				Ssh = null;
				TdsPort = null;
			}
		}

		/// <summary>
		/// Sets both flags, interrupts the thread and, by default, waits up to five seconds for it
		/// to end.
		/// </summary>
		public void Stop(bool waitForThread = true)
		{
			mNeedToStop = true;
			mPause = true;
			if (mThread != null)
			{
				try
				{
					mThread.Interrupt();
					if (waitForThread)
						mThread.Join(new TimeSpan(0, 0, 5));
				}
				catch (Exception)
				{
					// Never mind
				}
			}

			// TryEnter does not wait. If a pass still holds the lock, only the status is set, and
			// the thread's own cleanup clears the clients when it exits.
			bool entered = Monitor.TryEnter(this);
			if (!entered)
			{
				ConnectionStatus = ConnectionStatus.NOT_CONNECTED;
				return;
			}
			try
			{
				if (TdsPort != null)
					TdsPort = null;
				if (Scp != null)
					Scp = null;
				if (Ssh != null)
					Ssh = null;
			}
			finally
			{
				Monitor.Exit(this);
				ConnectionStatus = ConnectionStatus.NOT_CONNECTED;
			}
		}

		/// <summary>
		/// Deletes and recreates _opusHomePath on the unit, then uploads each mapped artifact into
		/// a subfolder named after the artifact's local parent folder. Each subfolder is emptied
		/// before its upload. Each result tuple holds the mapping key, the remote path and the tag
		/// "12070".
		/// </summary>
		private List<Tuple<string, string, string>> TransmitAllOpusFiles()
		{
			List<Tuple<string, string, string>> completeList = new List<Tuple<string, string, string>>();

			Ssh.RunCommand("rm -r " + _opusHomePath);
			CreateRemoteDir(_opusHomePath);
			foreach (KeyValuePair<string, FileInfo> projectArtifactMappingInfo in ((IProsoftWorkspaceContext)WorkspaceContext.Current).DoipWriter.OpusProjectToArtifactMapping)
            {
				// Splits on backslashes, drops the file name and takes the parent folder. Example:
				// C:\work\ProjA\out.opus gives _opusHomePath/ProjA, uploaded as
				// _opusHomePath/ProjA/out.opus.
				string dirToCreate = _opusHomePath + "/" + projectArtifactMappingInfo.Value.FullName.Split(new char[] { '\\' }).Reverse().Skip(1).FirstOrDefault();
				CreateRemoteDir(dirToCreate);
				Ssh.RunCommand("rm " + dirToCreate + "/*");
				Scp.Upload(projectArtifactMappingInfo.Value, dirToCreate + "/" + projectArtifactMappingInfo.Value.Name);
				completeList.Add(new Tuple<string, string, string>(projectArtifactMappingInfo.Key, dirToCreate + "/" + projectArtifactMappingInfo.Value.Name, "12070"));
			}
			return completeList;
		}

		/// <summary>
		/// Like the Opus transfer, but every voice file goes flat into _voiceHomePath, so files
		/// with the same name overwrite each other. The tag is "16020".
		/// </summary>
		private List<Tuple<string, string, string>> TransmitAllVoiceFiles()
        {
			List<Tuple<string, string, string>> completeList = new List<Tuple<string, string, string>>();

			Ssh.RunCommand("rm -r " + _voiceHomePath);
			CreateRemoteDir(_voiceHomePath);
			foreach (KeyValuePair<string, FileInfo> projectArtifactMappingInfo in ((IProsoftWorkspaceContext)WorkspaceContext.Current).DoipWriter.VoiceProjectToArtifactMapping)
			{
				Scp.Upload(projectArtifactMappingInfo.Value, _voiceHomePath + "/" + projectArtifactMappingInfo.Value.Name);
				completeList.Add(new Tuple<string, string, string>(projectArtifactMappingInfo.Key, _voiceHomePath + "/" + projectArtifactMappingInfo.Value.Name, "16020"));
			}
			return completeList;
		}

		/// <summary>
		/// Clears the old GUI files on the unit, then uploads the iSGUI and iSGUI_V2 .gui files and
		/// writes their index files. GUI+ .bin files follow, plus ct.bin when a ControlTower folder
		/// exists. Exceptions are logged and the list built so far is returned, so callers get a
		/// partial list without an error.
		/// </summary>
		private List<Tuple<string, string, string>> TransmitAllGuiFiles()
		{
			List<Tuple<string, string, string>> completeList = new List<Tuple<string, string, string>>();

			try
			{
				Ssh.RunCommand("sudo chmod -R 777 /cyladex/httpdir/");
				CreateRemoteDir("/cyladex/httpdir/gui_files");
				Ssh.RunCommand("rm /cyladex/httpdir/gui_files/iSGUI.txt");
				Ssh.RunCommand("rm /cyladex/httpdir/gui_files/iSGUI_V2.txt");
				Ssh.RunCommand("rm /cyladex/httpdir/gui_files/*.gui");
				Thread.Sleep(500);
				var iSGui = Transmit_GUIdata(WorkFolderService.WorkFolderPath + @"\iSGUI", "/cyladex/httpdir/gui_files/", ".gui");
				var iSGuiV2 = Transmit_GUIdata(WorkFolderService.WorkFolderPath + @"\iSGUI_V2", "/cyladex/httpdir/gui_files/", ".gui");
				// This iSGUI index lists only the first set, because it is written before the V2
				// files are merged in.
				Transmit_iSGUI_TXT(iSGui.Select(x => x.Item1).ToList(), "/cyladex/httpdir/gui_files/", "iSGUI", false);

				// AddRange changes iSGui itself, so the iSGUI_V2 index and the "15101" tuples
				// cover both sets.
				iSGui.AddRange(iSGuiV2);
				Thread.Sleep(200);
				Transmit_iSGUI_TXT(iSGui.Select(x => x.Item1).ToList(), "/cyladex/httpdir/gui_files/", "iSGUI_V2", true);

				completeList.AddRange(iSGui.Select(x => new Tuple<string, string, string>(x.Item1, x.Item2, "15101")));

				Ssh.RunCommand("rm /cyladex/httpdir/gui_files/GUI.txt");
				CreateRemoteDir("/data/log/httpgui");
				Ssh.RunCommand("rm /data/log/httpgui/*.bin");
				Ssh.RunCommand("rm /data/log/httpgui/TDS15105.zip");
				Thread.Sleep(1000);
				var newGui = Transmit_GUIdata(WorkFolderService.WorkFolderPath + @"\GUI+", "/data/log/httpgui/", ".bin");
				Transmit_GUIplus_TXT(newGui.Select(x => x.Item1).ToList(), "/cyladex/httpdir/gui_files/", "GUI");
				completeList.AddRange(newGui.Select(x => new Tuple<string, string, string>(x.Item1, x.Item2, "15105")));

				// The runtime zip is uploaded only when there are GUI+ files or a ControlTower
				// folder.
				bool newGuiPresent = false;
				if (newGui.Count > 0)
					newGuiPresent = true;

				if (Directory.Exists(WorkFolderService.WorkFolderPath + @"\ControlTower"))
				{
					newGuiPresent = true;
					CreateRemoteDir("/data/log/httpgui/controltower");
					PutFile(new FileInfo(WorkFolderService.WorkFolderPath + @"\ControlTower\ct.bin"), "/data/log/httpgui/controltower/ct.bin");
					completeList.Add(new Tuple<string, string, string>(WorkFolderService.WorkFolderPath + @"\ControlTower\ct.bin", "/data/log/httpgui/controltower/ct.bin", "15111"));
					Thread.Sleep(100);
				}
				if (newGuiPresent)
				{
					PutFile(new FileInfo(Application.StartupPath + @"\GUI Runtime\TDS15105\TDS15105.zip"), "/data/log/httpgui/TDS15105.zip");
					// Units older than V12_PLUS get an extra five-second wait after the zip
					// upload.
					if (_currentCentralUnitConnection.GetCentralUnitOSVersion() != CentralUnitOSVersion.V12_PLUS)
						Thread.Sleep(5000);
				}
			}
			catch (Exception exc)
			{
				_relayLogStream.OnNext(new LogEntry(Origin.PROSOFT, "Transmitting", GetType().Name,
																			string.Format(
																				"Failed to transmit GUI files to central unit {0}. {1}",
																				Central.Nr, exc.Message), exc.StackTrace,
																			EventLogEntryType.Error));
			}

			return completeList;
		}
		#endregion
	}
}
