/*
 * Keeps the main form's central-unit list, its bottom status strips and the password and version
 * prompts in step with the connector's central-unit connections. FillCentralUnits refills the list
 * from the DOIP table's Centrales, resets mConnector and calls BuildToolStrip, which makes one
 * StatusStrip per connection through StatusStripFactory and stores the builder in
 * _centralUnitToolstripMapping for RefreshToolStrip to reuse. Update, ShowMessageBox and GetRoot
 * re-post themselves to the UI thread with BeginInvoke when called from another thread. Each
 * password change shows a CredentialChangingDialog, subscribes mConnector_PwdUpdateCompleteEvent
 * and starts a connector call; that handler unsubscribes itself, sets GlbVar flags by option and
 * may force a save. mPassWord and mOldPassWord are shared so that a failed update can restore the
 * previous hash.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Windows.Forms;
using be.cyladex.communication;
using be.cyladex.nbtbase.Attributes;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.MetaData;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Classes.ToolstripBuilder;
using be.cyladex.prosoft.connections;
using be.cyladex.prosoft.forms.CustomEventArgs;

namespace be.cyladex.prosoft.forms {
	using ConnectionStatus = be.cyladex.prosoft.connections.ConnectionStatus;
	public partial class FormMain : Form, INotifyPropertyChanged {

		/// <summary>
		/// A central number of zero or less becomes 0; other values are cast to a byte, as fnc is,
		/// while ld is cast to a short, before the address is checked for visibility in the room.
		/// </summary>
		private bool SearchInScreenTable(IScreenTable screen, int fnc, int ld, int cen, int room) {
			byte c = 0;
			if (cen > 0) c = (byte)cen;
			return screen.GetItemVisibleOnRoom(new TTAdres(c, (byte)fnc, (short)ld), room);
		}

		/// <summary>
		/// A key of -1 selects the first unit and is the only case that passes true to
		/// mConnector.Reset; it reads Keys[0], so it needs at least one central unit.
		/// </summary>
		public void FillCentralUnits(int key) {
			bool mFlg = false;
			if (key == -1) {
				mFlg = true;
				key = WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Keys[0];	
			}
			ListCentralUnits.Items.Clear();
			for (int i = 0; i < WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count; i++) {
				// Each entry pairs the unit's key with its long text, in the order of Centrales'
				// key index, so the key matching below works on Index.
				ListCentralUnits.Items.Add(new CmbObject(WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Keys[i], WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[i].ToLongString()));
			}
			// If no unit matches the key (it was deleted), the first unit is selected, as for -1.
			for (int i = 0; i < ListCentralUnits.Items.Count; i++) {
				if (((CmbObject)ListCentralUnits.Items[i]).Index == key) {
					this.ListCentralUnits.SelectedIndex = i;
					break;
				}
			}
			if (ListCentralUnits.SelectedIndex < 0) ListCentralUnits.SelectedIndex = 0;
			
			// The reset runs after the selection is set, and the strips are rebuilt after it so
			// they show the connector's current connections.
			mConnector.Reset(mFlg);
			
			BuildToolStrip();
		}


		public void RefreshToolStrip(CentraleConnection connection){
			// The strip for a connection is the StatusStrip in the bottom panel whose Tag is that
			// connection object.
			var toolstrip = toolStripContainer1.BottomToolStripPanel.Controls.OfType<StatusStrip>()
				.FirstOrDefault(x => x.Tag == connection);

			if (toolstrip == null){
					// Toolstrip doesn't exist because it was removed dues to unsupported mode
					// (e.g.: switching to undetermined connection type in HARDWARE mode).
					try{
						BuildToolStrip();
					} catch (Exception ex){
					
						// The failure is logged as a warning and not rethrown, so a failed rebuild
						// leaves the panel as it is.
						WorkspaceContext.Current.WriteLog(new LogEntry(Origin.User, nameof(RefreshToolStrip), GetType().Name, $"Failed to rebuild the toolstrips during connection mode switch. {ex.Message}", ex.StackTrace, EventLogEntryType.Warning));
					}
				return;
			}


			// A connection without a builder from BuildToolStrip has nothing to update with, so it
			// is ignored.
			if (!_centralUnitToolstripMapping.ContainsKey(connection)) return;
			// TryEnter does not block: if another refresh already holds this strip's lock, this
			// update is skipped, not queued.
			var lockTaken = Monitor.TryEnter(toolstrip);

			if (!lockTaken)
				return;

			try {
				_centralUnitToolstripMapping[connection].UpdateToolstrip(connection, toolstrip);
			
			} finally {
				// Releasing in finally keeps the strip lockable even when UpdateToolstrip throws.
				Monitor.Exit(toolstrip);
			}

		}


		public void BuildToolStrip() {
			// The panel is cleared before the null checks, so with no workspace or table the panel
			// stays empty; DisconnectFromWorkspace depends on this.
			toolStripContainer1.BottomToolStripPanel.Controls.Clear();

			if(WorkspaceContext.Current == null || WorkspaceContext.Current.DoipTableManager.DoipTable == null) return;

			// Connections are added in descending central number, e.g. units 1, 2 and 3 are added
			// as 3, 2, 1.
			foreach (
				var centralUnitConnection in
					mConnector.GetConnections()
					.OrderByDescending(x => x.Central.Nr))
			{
				// A fresh builder replaces any earlier one for the same connection on every
				// rebuild.
				_centralUnitToolstripMapping[centralUnitConnection] = StatusStripFactory.CreateInstance(centralUnitConnection.ConnectionType);
				var toolStrip = _centralUnitToolstripMapping[centralUnitConnection].GetIpConnectionToolStrip(centralUnitConnection);
				toolStripContainer1.BottomToolStripPanel.Controls.Add(toolStrip);
			}
			
		}

		/// <summary>
		/// Switch values 255 to 252 name zones; other values give a button number and info. With
		/// mSystem 3 (ld 1 to 4) or mSystem 6 (ld 1 to 3), numbering continues across interfaces:
		/// ld 2, sw 3 gives (1*8+3)+1 = 12. Otherwise it is sw+1. Any exception, such as a missing
		/// interface or button, yields ":" alone.
		/// </summary>
		private String GetText(int ld, int sw) {
			try {
				string mText = " : ";
				if (sw == 255) mText += RsmText.GetString("AUD_ZONE"); //AUD ZONE
				else if (sw == 254) mText += RsmText.GetString("Interface");
				else if (sw == 253) mText += RsmText.GetString("SENS_ZONE"); //SENS ZONE
				else if (sw == 252) mText += RsmText.GetString("RGB_ZONE"); //RGB ZONE
				else if ((mSystem == 3 && (ld > 0 && ld < 5))) mText += RsmText.GetString("Button")+" " + (((ld - 1) * 8 + sw) + 1).ToString() +" "+ WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values[ld].GetButtonForKey(sw).GetInfo();
				else if ((mSystem == 6 && (ld > 0 && ld < 4))) mText += RsmText.GetString("Button")+" " + (((ld - 1) * 8 + sw) + 1).ToString() + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values[ld].GetButtonForKey(sw).GetInfo();
				else mText += RsmText.GetString("Button")+" " + (sw + 1).ToString() + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values[ld].GetButtonForKey(sw).GetInfo();
				return mText;
			} catch (Exception) { return ":"; }
		}

		internal void Update(CentraleConnection cc){

			cc.FreeSpaceLimitReached += Cc_FreeSpaceLimitReached;

			// From a worker thread the call is queued to the UI thread and returns at once; the
			// queued call does the work.
			if (this.InvokeRequired) {
				BeginInvoke(new CentraleConnectionEventHandler(Update), new object[] { cc });
			}
			else {
				lock (this) {
					try {
						// The password check only runs in Simulator mode, for Ethernet or
						// serial-port connections, with a loaded table; the version check below
						// runs in every mode.
						if (WorkspaceContext.Current.DoipTableManager.DoipTable != null && WorkspaceContext.Current.ConnectionMode == ConnectionMode.Simulator && (cc.ConnectionType == ConnectionType.Ethernet || cc.ConnectionType == ConnectionType.SerialPort)) UpdatePasswordStatusForConnection(cc);
						UpdateVersionStatusForConnection(cc);
					}
					catch (Exception ex) { }
					// A separate try block lets the SSH form still get the update when the status
					// checks above throw.
					try{
						if (mFrmSsh != null) mFrmSsh.UpdateConnections(cc);
					}
					catch (Exception ex) { }
				}
			}
		}

		private void Cc_FreeSpaceLimitReached(object sender, EventArgs e){
			// The flag is tested here and again on the UI thread, so a burst of events from
			// several units shows a single warning.
			if(_sdCardWarningOverride) return;

			var centralUnitConnection = (CentraleConnection)sender;
			BeginInvoke(new Action(() => {
				if(_sdCardWarningOverride) return;

				_sdCardWarningOverride = true;
				MessageBox.Show(
						$"Free space on SD card is nearly exaused for central unit {centralUnitConnection.Central.SerialNumber}. Please Check SD card in the receive menu",
						$"{"CYLADEX"} {RsmPro.GetString("Domotic_System")}", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				// Twenty seconds after the box closes the flag returns to false, so the warning
				// can appear again.
				Observable.Return(false).Delay(new TimeSpan(0, 0, 20)).Subscribe(x => _sdCardWarningOverride = x);
			}));
		}

		public void UpdateCloudEnabled(bool enable){
		}

		private void UpdateVersionStatusForConnection(CentraleConnection cc) {
			if (cc.MustCheckVersionInfo()) {
				var list = cc.GetConflictingFileTypes(WorkspaceContext.Current.DoipTableManager.DoipTable.NbtMetaData);
				// A FileType conflict means the whole nbt file differs and is asked about only
				// while the unit is connected; any other conflict list goes to
				// HandleVersionConflicts.
				if (list.Contains(FileVersionTypes.FileType)) {
					if (cc.ConnectionStatus != ConnectionStatus.NOT_CONNECTED) NbtFileDiffersFromCentralUnitFile(cc);
				} else HandleVersionConflicts(list, cc);
			}
		}

		private void HandleVersionConflicts(IList<FileVersionTypes> list, CentraleConnection connection) {
			String extend = "";
			if (list.Count == 0) return;
			// The order-sensitive SequenceEqual suppresses a repeat of the same conflict list; the
			// list is stored before asking, so answering No does not bring the same question back.
			if (mLastVersionConflicts != null && mLastVersionConflicts.SequenceEqual(list)) return;
			mLastVersionConflicts = list;
			// The central number is only added when the table holds more than one unit.
			if (WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count > 1) extend = " (Central:" + connection.Central.Nr.ToString()+")";
			if (TTMessageBox.Show(RsmText.GetString("msbText94")+extend, MessageBoxButtons.YesNo) == DialogResult.Yes) InitiateReceiveFromVersionUpdate(connection);			
		}

		private void NbtFileDiffersFromCentralUnitFile(CentraleConnection connection) {
			String extend = "";
			
			if (WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count > 1) extend = " (Central:" + connection.Central.Nr.ToString() + ")";
			if (TTMessageBox.Show(RsmText.GetString("msbText93") + extend, MessageBoxButtons.YesNo) == DialogResult.Yes) InitiateReceiveFromVersionUpdate(connection);			
		}

		private void InitiateReceiveFromVersionUpdate(CentraleConnection connection) {
			// With the SSH form open the receive runs there, switched to receive mode; otherwise a
			// receive form is created for this connection.
			if (mFrmSsh != null) {
				mFrmSsh.SetSend(false);
				mFrmSsh.ReceiveNbtFile();
			}
			else CreateAndShowReceiveFrom(true, connection);
		}

		public void UpdateDiagnosticsStatusForConnection(CentraleConnection cc, connections.ConnectionStatus connectionStatus) {
			// No connection disables all monitor and diagnostics entries and hides the technical
			// GUI.
			if (cc == null) {
				SetTechGuiInvisible();
				tsbMonitor.Enabled = false;
				monitorToolStripMenuItem.Enabled = false;

				technicalGUIToolStripMenuItem.Enabled = false;
				tsbDiagnostics1.Enabled = false;
				
			}
			else {
				// Status for any unit other than the active one is ignored.
				if (ActiveCentrale != cc.Central) return;
				if(WorkspaceContext.Current == null){
						tsbMonitor.Enabled = false;
						monitorToolStripMenuItem.Enabled = false;

						technicalGUIToolStripMenuItem.Enabled = false;
						tsbDiagnostics1.Enabled = false;

						pnlDiagnostics.Visible = false;

						return;
				}
				if (connectionStatus == connections.ConnectionStatus.RUNNING) {
					tsbMonitor.Enabled = true;
					monitorToolStripMenuItem.Enabled = true;

					technicalGUIToolStripMenuItem.Enabled = true;
					tsbDiagnostics1.Enabled = true;
				}
				else {
					SetTechGuiInvisible();
					tsbMonitor.Enabled = false;
					monitorToolStripMenuItem.Enabled = false;

					technicalGUIToolStripMenuItem.Enabled = false;
					tsbDiagnostics1.Enabled = false;
				}

				// More than one TDS connection while CONNECTED shows the error icon; the button
				// stays enabled but diagnosticIsDisabled is true.
				if (cc.TdsConnectionCount > 1 && connectionStatus == ConnectionStatus.CONNECTED) {
					technicalGUIToolStripMenuItem.Image = (Image)RsmPic.GetObject("Diagnostics-error_V01");
					tsbDiagnostics1.Image = (Image)RsmPic.GetObject("Diagnostics-error_V01");
					tsbDiagnostics1.Enabled = true;
					diagnosticIsDisabled = true;
				}
				else {
					// Otherwise diagnostics count as enabled only while RUNNING.
					if (connectionStatus == ConnectionStatus.RUNNING) diagnosticIsDisabled = false;
					else diagnosticIsDisabled = true;
					technicalGUIToolStripMenuItem.Image = (Image)RsmPic.GetObject("diagnostics v07");
					tsbDiagnostics1.Image = (Image)RsmPic.GetObject("diagnostics v07");
				}
			}
		}

		private void UpdatePasswordStatusForConnection(CentraleConnection cc) {
			// pwdCent is the unit's state and pwdSyst the file's; nothing changes unless at least
			// one of them is password protected.
			if (cc.IsConnectedOrRunning()) {
				bool pwdCent = cc.Protected;
				bool pwdSyst = WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.mPwdProtect;
				bool backOnSettings = !WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.mEnablePwdReset;
				if (pwdSyst || pwdCent) {

					// A protected unit with an unprotected file only sets the flag in the file; no
					// save is forced here.
					if (pwdCent && !pwdSyst) {
						WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.mPwdProtect = true;
						
					} else if (pwdSyst && !pwdCent) {
						TTMessageBox.Show("This nbt File requires a password protected central unit. The current central unit (" + cc.Central.Name + ") is not password protected, the password settings on the central unit will now be updated");
						// Passing this connection makes mSaveAfterPwdEvent false, so this push
						// does not force a save afterwards.
						UpdateCentralUnitPwd("Updating  password settings on central unit:" + cc.Central.Name, true, cc);
						
					}
					// backOnSettings is true when the file disables password reset; Rooted is
					// compared with it in both directions.
					bool roottype = cc.Rooted;
					// A rooted unit with a file that allows reset: the file gives way and must be
					// saved.
					if (roottype && !backOnSettings){
						WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.mEnablePwdReset = false;
						ForceSaveFileOnPwdChange("This central unit requires a password protected .nbt file in which the option 'Remove password on back to factory settings' is disabled. This option is enabled in the current .nbt file, the .nbt file will now be saved with this option disabled");
					} else if (backOnSettings && !roottype) {
						TTMessageBox.Show("This nbt File requires a central unit on which password reset has been disabled, security settings will now be updated");
						ChangePassWordReset(false,false);
					}
				}
			}
		}


		internal void SendComReport(ComErrorReport cer, ConnectionDisplay cd) {
			if (mFrmSsh != null) mFrmSsh.SendComReport(cer, cd);
		}

		internal void SendLogReport(int result, ConnectionDisplay cd) {
			if (mFrmSsh != null) mFrmSsh.SendLogReport(result, cd);
			if (mFrmProd != null) mFrmProd.SendLogReport(result);
		}

		internal void ShowMessageBox(CentraleConnection cc, String message, MessageBoxButtons messageBoxButtons, MessageBoxIcon messageBoxIcon, MessageBoxDefaultButton messageBoxDefaultButton) {
			
			if (this.InvokeRequired) {
				BeginInvoke(new MessageEventHandler(ShowMessageBox), new object[] { cc, message, messageBoxButtons, messageBoxIcon, messageBoxDefaultButton });
			}
			else {
				System.Windows.Forms.Form abv = ActiveForm;
				DialogResult result = TTMessageBox.Show(abv, message, messageBoxButtons, messageBoxIcon, messageBoxDefaultButton);
				// Only Yes or OK count as agreement; DIALOG_WAIT is cleared last, so whoever waits
				// on it reads DIALOG_YES already set.
				if (result == DialogResult.Yes || result == DialogResult.OK) cc.DIALOG_YES = true;
				else cc.DIALOG_YES = false;
				cc.DIALOG_WAIT = false;
			}
		}

		
		/// <summary>
		/// Returns true when the change did not happen (confirmation declined or password dialog
		/// cancelled) and false when an update was started.
		/// </summary>
		internal bool ChangePassWordProtect(bool enable, bool ManualAdd) {
			bool back = false;
			if (!enable) {
				if (TTMessageBox.Show(RsmText.GetString("msbText82"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
					mCcd = new CredentialChangingDialog(RsmText.GetString("msbText83"));
					mSaveAfterPwdEvent = true;
					mConnector.PwdUpdateCompleteEvent += new CentraleActionDelegate(mConnector_PwdUpdateCompleteEvent);
					mConnector.ClearPwd();
					mCcd.ShowDialog();
					// The hash is cleared once the modal progress dialog closes.
					mPassWord = "";
				} else back = true;
			} else {

				bool succes = AskForPassWord(RsmText.GetString("msbText84"), ManualAdd);
				back = !succes;
			}
			return back;
		}

		internal void AskForPassWord() {
			AskForPassWord(RsmText.GetString("msbText85"), false);
		}

		private bool AskForPassWord(String mess, bool add) {
			CredentialChangeDialog ccd = new CredentialChangeDialog();
			if (ccd.ShowDialog() == DialogResult.OK) {
				// The previous hash is kept so the completion handler can roll back on failure.
				mOldPassWord = mPassWord;
				mPassWord = ccd.mHash;
				// No connection is passed, so a save is forced after a successful update.
				UpdateCentralUnitPwd(mess, add, null);
				return true;
			} else return false;
		}


		private void UpdateCentralUnitPwd(String mess, bool add, CentraleConnection cc) {
			mCcd = new CredentialChangingDialog(mess);
			// A save is only forced for updates not tied to a given connection.
			mSaveAfterPwdEvent = cc == null;
			// The handler is subscribed before the connector call starts, so its completion cannot
			// be missed; it removes itself when it runs.
			mConnector.PwdUpdateCompleteEvent += new CentraleActionDelegate(mConnector_PwdUpdateCompleteEvent);
			if (add) mConnector.AddPwd(mPassWord, cc);
			else mConnector.ChangePwd(mPassWord);
			mCcd.ShowDialog();
		}

		


		internal bool ChangePassWordReset(bool Enable, bool feedback) {
			if (!Enable) {
				bool mok = false;
				if (feedback) {
					// Disabling reset with feedback needs Yes in two warnings in turn; declining
					// either returns false without touching the unit.
					if (TTMessageBox.Show(RsmText.GetString("msbText91"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes) if (TTMessageBox.Show(RsmText.GetString("msbText92"), MessageBoxButtons.YesNo, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button2) == DialogResult.Yes) mok = true;
				} else mok = true;
				if (mok) {
					mCcd = new CredentialChangingDialog(RsmText.GetString("msbText89"));
					mSaveAfterPwdEvent = true;
					mConnector.PwdUpdateCompleteEvent += new CentraleActionDelegate(mConnector_PwdUpdateCompleteEvent);
					mConnector.RootPwd(true);
					mCcd.ShowDialog(); 
				} else return false;
			} else {
				mCcd = new CredentialChangingDialog(RsmText.GetString("msbText90"));
				mSaveAfterPwdEvent = true;
				mConnector.PwdUpdateCompleteEvent += new CentraleActionDelegate(mConnector_PwdUpdateCompleteEvent);
				mConnector.RootPwd(false);
				mCcd.ShowDialog();
			}
			return true;
		}

		void mConnector_PwdUpdateCompleteEvent(int option, int result) {
			// StopRunning is called before the thread check, so it may run on the connector's
			// thread and runs again when the call is re-entered through Invoke.
			mCcd.StopRunning();
			
			if (this.InvokeRequired) {
				// Invoke is synchronous, so the connector's thread waits until the UI thread has
				// handled the result.
				Invoke(new CentraleActionDelegate(mConnector_PwdUpdateCompleteEvent), new object[] { option, result });
			} else {
				
				// Unsubscribing here makes each subscription handle one completion.
				mConnector.PwdUpdateCompleteEvent -= mConnector_PwdUpdateCompleteEvent;
				Thread.Sleep(100);
				// Result 0 means success: options 4 and 5 set the reset flag, 2 and 3 set
				// protection, 1 clears it, and other options change no flag.
				if (result == 0) {
					mOldPassWord = "";
					TTMessageBox.Show(RsmText.GetString("msbText86"));
					switch (option) {
						case 4:
							WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.mEnablePwdReset = true;
							break;
						case 5:
							WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.mEnablePwdReset = false;
							break;
						case 2:
						case 3:
							WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.mPwdProtect = true;
							break;
						case 1:
							WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.mPwdProtect = false;
							break;
					}
					if (mSaveAfterPwdEvent) ForceSaveFileOnPwdChange(RsmText.GetString("msbText87")); 
				} else {
					// On failure the hash saved by AskForPassWord is restored.
					mPassWord = mOldPassWord;
					mOldPassWord = "";
					TTMessageBox.Show(RsmText.GetString("msbText88"));
				}
				if (mOptionForm != null) mOptionForm.PwdUpdateCompleted(option, result);
			}
		}

		internal bool CheckPwdHash(String pwd) {
			// An exact, case-sensitive comparison with the stored hash; a null pwd throws.
			return pwd.Equals(mPassWord);
		}

		private void ForceSaveFileOnPwdChange(String message) {
			Saved = false;
			// The loop only ends once a save sets Saved, so cancelling Save As shows the message
			// and the dialog again.
			while (!Saved) {
				TTMessageBox.Show(message, MessageBoxButtons.OK, MessageBoxIcon.Information);
				saveAsToolStripMenuItem_Click(null, null);
			}
		}

		internal void SetPasswordFromCentral(String pass) {
			mPassWord = pass;
		}

		internal void GetRoot(IPassWordRequester ipass, int i) {
			if (this.InvokeRequired) {
				BeginInvoke(new CentraleConnectionIndexedEventHandler(GetRoot), new object[] { ipass, i });
			} else {
				// i counts failed attempts: at 3 this thread waits 60 seconds and returns without
				// asking again; 1 or 2 show a retry message before the dialog.
				if (i == 3) {
					TTMessageBox.Show("Too many failed attempts, please wait one minute");
					try {
						Thread.Sleep(60000);
					} catch (Exception ex) { }
					return;
				}
				if (i > 0) {
					TTMessageBox.Show("Invalid password, please try again");
				}
				CredentialDialog ccd = new CredentialDialog();
				DialogResult result = ccd.ShowDialog(this);
				if (result == DialogResult.OK) {
					mPassWord = ccd.mHash;
					ipass.SetPwd(ccd.mHash);
					ipass.Resume(false);
				} else if (result == DialogResult.Cancel) {
					// On cancel the Simulator skips the protected action and resumes; other modes
					// stop and clear the connector and return to the start screen.
					if (WorkspaceContext.Current.ConnectionMode == ConnectionMode.Simulator){
						ipass.CancelProtectedAction();
						ipass.Resume(false);
					} else{
						mConnector.StopAndClear(true);
						ShowStartScreen();
					}
				}
			}
		}

		public void DisconnectFromWorkspace() {	
			// Listeners stop first; BuildToolStrip then clears the panel and rebuilds from
			// whatever connections the connector still returns.
			mConnector.StopToolstripListeners();
			BuildToolStrip();
			ShowStartScreen();
		}

		bool FunctionIsParent(TreeNode trnode, int fnc, int ld) {
			// Only functions 9 and 3 can have a parent of the same kind; any other function
			// returns false at once.
			if (fnc != 9 && fnc != 3) return false;
			// The walk starts at the parent, so the node itself is never compared; each ancestor's
			// Tag is read as {function, ld}, up to and including the root.
			while (trnode.Level != 0) {
				trnode = trnode.Parent;
				if (trnode.Tag != null) {
					int[] mDat = (int[])trnode.Tag;
					if (mDat[0] == fnc && mDat[1] == ld) return true;
				}
			}
			return false;
		}

		private void FillConnectionStatusLabels() {

			// Only static fields, the enum's members, that carry a ResourceLocationAttribute are
			// kept; members without it have no label.
			var constants =  from member in typeof(ConnectionStatus).GetFields()
				where member.IsStatic
				from resourceAtt in member.GetCustomAttributes(typeof(ResourceLocationAttribute), true)
				select new {Name = member.Name, ResourceLocationAttribute = resourceAtt as ResourceLocationAttribute };

			// Each member name is parsed back to its enum value and mapped to the resource text; a
			// member with two such attributes would give a duplicate key and ToDictionary would
			// throw.
			_connectionStatusLabels = constants.ToDictionary(x => (ConnectionStatus)Enum.Parse(typeof(ConnectionStatus), x.Name), x => Resources.ConnectionStateRsm.GetString(x.ResourceLocationAttribute.ResourcePropertyName));


		}

		private void outputsToolStripMenuItem_Click(object sender, EventArgs e) {
			SetTechGuiInvisible();
			FormList fs = new FormList(this, 204);
			fs.ShowDialog(this);
			fs.Dispose();
		}

		private void Outputs_Click(object sender, EventArgs e) {
			outputsToolStripMenuItem_Click(sender, e);
		}

		private void Inputs_Click(object sender, EventArgs e) {
			inputsandOthersToolStripMenuItem_Click(sender, e);
		}

		private void inputsandOthersToolStripMenuItem_Click(object sender, EventArgs e) {
			SetTechGuiInvisible();
			FormList fs = new FormList(this, 203);
			fs.ShowDialog();
			fs.Dispose();
		}

		private void roomsToolStripMenuItem_Click(object sender, EventArgs e) {
			SetTechGuiInvisible();
			FormList fs = null;
			// Rooms opened through PassThroughEventArgs hand their DataObject to the list form;
			// plain clicks open it without one.
			var args = e as PassThroughEventArgs;
			if (args == null) fs = new FormList(this, 101);
			else fs = new FormList(this, 101, args.DataObject);

			fs.ShowDialog();
			fs.Dispose();
		}

		private void ExportVoiceConfig_Click(object sender, EventArgs e) {
			
			// The first input interface that is a VoiceInterface over VoiceTable is used.
			var activeVoiceInterface = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.ToList().Select(x=>x.Value).OfType<VoiceInterface<VoiceTable.VoiceTable>>().FirstOrDefault();

			// Filtering and export work on a clone, not on the interface's own OpusTable.
			var voiceSettingsTable = activeVoiceInterface.OpusTable.Clone() as VoiceTable.VoiceTable;
			var stringBuilder = voiceSettingsTable.FilterNonVisibleElements().ToStringExport(WorkspaceContext.Current.TranslationResourceService);
			// The export goes to the clipboard, after which a confirmation text is shown.
			Clipboard.SetDataObject(stringBuilder);

			TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText112"));
		}
	}
}
