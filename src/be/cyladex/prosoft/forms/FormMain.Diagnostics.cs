/*
 * Builds and drives the diagnostics page of the main form. Category radio buttons and a context
 * menu each pick a function code, and SetLog/SetItems fill pnlItems with clones of the matching
 * devices from dTabel, ask the port for their group and individual state, and route incoming
 * reports to those clones. ActiveFunctionType is the state shared across this: ClearItems sends a
 * stop for the code still stored there before a new code replaces it, and the monitor and
 * interface modes set it to 255 and -1. Interface search loads a grey preview through
 * GetInterfaceInfos first, and only then subscribes mPort_IntReport for live reports and
 * interrupts the tester thread. Port callbacks may arrive off the UI thread and re-post themselves
 * through BeginInvoke.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Diagnostics;

using be.cyladex.communication;
using be.cyladex.communication.Messages;
using be.cyladex.communication.socket;

using be.cyladex.nbtbase.usercontrols;
using be.cyladex.prosoft.diagnostics;


using be.cyladex.nbtbase;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.Extensions;
using TaskEx = System.Threading.Tasks.Task;

using OpusTable;

using be.cyladex.prosoft.forms;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using Renci.SshNet;
using be.cyladex.prosoft;



namespace be.cyladex.prosoft.forms {
	public partial class FormMain : Form, INotifyPropertyChanged {

		///////////////////////////////////////////////////////
		// DIAGNOSTICS
		///////////////////////////////////////////////////////
		private void DrawMenuButtons() {
			// Buttons are stacked 30 pixels apart in the left panel. Most react to Click, but
			// Interfaces and Monitor react to CheckedChanged, so their handlers also run when
			// selecting another button unchecks them.
			btnRelais = new TTRadioButton();
			btnRelais.Text = RsmText.GetString("Relays");
			btnRelais.Appearance = Appearance.Button;
			btnRelais.Bounds = new Rectangle(10, 10, 130, 25);
			btnRelais.Click += new EventHandler(btnRelais_Click);
			this.spcDiagnosticsV.Panel1.Controls.Add(btnRelais);

			btnDimmer = new TTRadioButton();
			btnDimmer.Text = RsmText.GetString("Dimmers");
			btnDimmer.Bounds = new Rectangle(10, 40, 130, 25);
			btnDimmer.Appearance = Appearance.Button;
			btnDimmer.Click += new EventHandler(btnDimmer_Click);
			this.spcDiagnosticsV.Panel1.Controls.Add(btnDimmer);

			btnMotor = new TTRadioButton();
			btnMotor.Text = RsmText.GetString("Motors");
			btnMotor.Bounds = new Rectangle(10, 70, 130, 25);
			btnMotor.Appearance = Appearance.Button;
			btnMotor.Click += new EventHandler(btnMotor_Click);
			this.spcDiagnosticsV.Panel1.Controls.Add(btnMotor);

			btnDigInp = new TTRadioButton();
			btnDigInp.Text = RsmText.GetString("Digital_Inputs");
			btnDigInp.Bounds = new Rectangle(10, 100, 130, 25);
			btnDigInp.Appearance = Appearance.Button;
			btnDigInp.Click += new EventHandler(btnDigInp_Click);
			this.spcDiagnosticsV.Panel1.Controls.Add(btnDigInp);

			btnAnaInp = new TTRadioButton();
			btnAnaInp.Text = RsmText.GetString("Analog_Inputs");
			btnAnaInp.Bounds = new Rectangle(10, 130, 130, 25);
			btnAnaInp.Appearance = Appearance.Button;
			btnAnaInp.Click += new EventHandler(btnAnaInp_Click);
			this.spcDiagnosticsV.Panel1.Controls.Add(btnAnaInp);

			btnAudioZones = new TTRadioButton();
			btnAudioZones.Text = RsmText.GetString("LIST_AUDIO");
			btnAudioZones.Bounds = new Rectangle(10, 160, 130, 25);
			btnAudioZones.Appearance = Appearance.Button;
			btnAudioZones.Click += new EventHandler(btnAudioZones_Click);
			this.spcDiagnosticsV.Panel1.Controls.Add(btnAudioZones);

			btnOther = new TTRadioButton();
			btnOther.Text = RsmText.GetString("OtherFunction");
			btnOther.Bounds = new Rectangle(10, 190, 130, 25);
			btnOther.Appearance = Appearance.Button;
			btnOther.Click += new EventHandler(btnOther_Click);
			this.spcDiagnosticsV.Panel1.Controls.Add(btnOther);

			btnInterfaces = new TTRadioButton();
			btnInterfaces.Text = RsmText.GetString("Interfaces");
			btnInterfaces.Bounds = new Rectangle(10, 220, 130, 25);
			btnInterfaces.Appearance = Appearance.Button;
			// Because this is CheckedChanged, btnInterfaces_Click also runs on uncheck, which is
			// how picking another category stops a running search.
			btnInterfaces.CheckedChanged += new EventHandler(btnInterfaces_Click);
			this.spcDiagnosticsV.Panel1.Controls.Add(btnInterfaces);

			btnMonitor = new TTRadioButton();
			btnMonitor.Text = RsmText.GetString("Monitor");
			btnMonitor.Bounds = new Rectangle(10, 250, 130, 25);
			btnMonitor.Appearance = Appearance.Button;
			btnMonitor.CheckedChanged += new EventHandler(btnMonitor_CheckedChanged);
			this.spcDiagnosticsV.Panel1.Controls.Add(btnMonitor);
		}

		private void DrawMonitorPanel() {
			// The log panel fills the right panel and starts hidden; only
			// btnMonitor_CheckedChanged makes it visible.
			pnlLogs = new Panel();
			pnlLogs.BackColor = System.Drawing.SystemColors.Control;
			pnlLogs.Dock = DockStyle.Fill;
			this.spcDiagnosticsV.Panel2.Controls.Add(pnlLogs);
			pnlLogs.Visible = false;

			// btnCopy_Click casts every item to string, so only strings should be added to this
			// list.
			lsbLogs = new ListBox();
			lsbLogs.Dock = DockStyle.Fill;
			pnlLogs.Controls.Add(lsbLogs);
			lsbLogs.MultiColumn = false;

			// The button strip docks to the bottom and the list fills what it leaves.
			pnlLogBtns = new Panel();
			pnlLogBtns.Dock = DockStyle.Bottom;
			pnlLogs.Controls.Add(pnlLogBtns);

			btnClear = new Button();
			btnClear.Text = RsmText.GetString("Clear_window");
			btnClear.Bounds = new System.Drawing.Rectangle(10, 5, 200, 25);
			btnClear.Click += btnClear_Click;
			pnlLogBtns.Controls.Add(btnClear);

			btnCopy = new Button();
			btnCopy.Text = RsmText.GetString("Copy_to_clipboard");
			btnCopy.Bounds = new Rectangle(220, 5, 200, 25);
			btnCopy.Click += btnCopy_Click;
			pnlLogBtns.Controls.Add(btnCopy);

			// Height is taken after both buttons are added, so PreferredSize covers their bounds,
			// which end at y=30, plus a 5 pixel margin.
			pnlLogBtns.Height = pnlLogBtns.PreferredSize.Height + 5;
		}

		// BUTTON CLICK EVENTS
		private void btnRelais_Click(object sender, EventArgs e) {
			// Each category button passes its own fixed code to SetLog; Motors passes 6, the one
			// code SetItems treats specially.
			SetLog(1);
		}

		private void btnDimmer_Click(object sender, EventArgs e) {
			SetLog(2);
		}

		private void btnMotor_Click(object sender, EventArgs e) {
			SetLog(6);
		}

		private void btnDigInp_Click(object sender, EventArgs e) {
			SetLog(52);
		}

		private void btnAnaInp_Click(object sender, EventArgs e) {
			SetLog(20);
		}

		private void btnAudioZones_Click(object sender, EventArgs e) {
			SetLog(31);
		}

		private void btnOther_Click(object sender, EventArgs e) {
			// A new menu is built on every click and shown at the cursor, with RsmPS labels; each
			// item maps to one code through its own handler below.
			ContextMenuStrip menu = new ContextMenuStrip();

			ToolStripMenuItem tmiLmd = new ToolStripMenuItem(RsmPS.GetString("IDS_LMD"));
			tmiLmd.Click += tmiLmd_Click;
			menu.Items.Add(tmiLmd);

			ToolStripMenuItem tmiTlm = new ToolStripMenuItem(RsmPS.GetString("IDS_TLM"));
			tmiTlm.Click += tmiTlm_Click;
			menu.Items.Add(tmiTlm);

			ToolStripMenuItem tmiGmd = new ToolStripMenuItem(RsmPS.GetString("IDS_GMD"));
			tmiGmd.Click += tmiGmd_Click;
			menu.Items.Add(tmiGmd);

			menu.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem tmiRgb = new ToolStripMenuItem(RsmPS.GetString("IDS_RGB"));
			tmiRgb.Click += tmiRgb_Click;
			menu.Items.Add(tmiRgb);

			ToolStripMenuItem tmiTc = new ToolStripMenuItem(RsmPS.GetString("IDS_TC"));
			tmiTc.Click += tmiTc_Click;
			menu.Items.Add(tmiTc);

			menu.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem tmiClc = new ToolStripMenuItem(RsmPS.GetString("IDS_CLC"));
			tmiClc.Click += tmiClc_Click;
			menu.Items.Add(tmiClc);

			ToolStripMenuItem tmiCtc = new ToolStripMenuItem(RsmPS.GetString("IDS_CTC"));
			tmiCtc.Click += tmiCtc_Click;
			menu.Items.Add(tmiCtc);

			menu.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem tmiTimed = new ToolStripMenuItem(RsmPS.GetString("IDS_Timed"));
			tmiTimed.Click += tmiTimed_Click;
			menu.Items.Add(tmiTimed);

			ToolStripMenuItem tmiMotion = new ToolStripMenuItem(RsmPS.GetString("IDS_Motion"));
			tmiMotion.Click += tmiMotion_Click;
			menu.Items.Add(tmiMotion);

			ToolStripMenuItem tmiMessage = new ToolStripMenuItem(RsmPS.GetString("IDS_TpDisp"));
			tmiMessage.Click += tmiMessage_Click;
			menu.Items.Add(tmiMessage);

			menu.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem tmiFan = new ToolStripMenuItem(RsmPS.GetString("IDS_FanFnc"));
			tmiFan.Click += tmiFan_Click;
			menu.Items.Add(tmiFan);

			ToolStripMenuItem tmiVent = new ToolStripMenuItem(RsmPS.GetString("IDS_VENTILATION"));
			tmiVent.Click += tmiVent_Click;
			menu.Items.Add(tmiVent);

			ToolStripMenuItem tmiCond = new ToolStripMenuItem(RsmPS.GetString("IDS_Cond"));
			tmiCond.Click += tmiCond_Click;
			menu.Items.Add(tmiCond);

			ToolStripMenuItem tmiIfElseFnc = new ToolStripMenuItem(RsmPS.GetString("IDS_IfElseFnc"));
			tmiIfElseFnc.Click += tmiIfElseFnc_Click;
			menu.Items.Add(tmiIfElseFnc);

			ToolStripMenuItem tmiProces = new ToolStripMenuItem(RsmPS.GetString("IDS_ProcesFnc"));
			tmiProces.Click += tmiProces_Click;
			menu.Items.Add(tmiProces);

			ToolStripMenuItem tmiCalculation = new ToolStripMenuItem(RsmPS.GetString("Calculation"));
			tmiCalculation.Click += tmiCalculation_Click;
			menu.Items.Add(tmiCalculation);

			menu.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem tmiFlag = new ToolStripMenuItem(RsmPS.GetString("IDS_Flag"));
			tmiFlag.Click += tmiFlag_Click;
			menu.Items.Add(tmiFlag);

			menu.Show(MousePosition);
		}

		private void tmiCalculation_Click(object sender, EventArgs e) {
			// These handlers differ only in the code they pass; a code that is already active is
			// ignored by SetLog.
			SetLog(23);
		}
		private void tmiMessage_Click(object sender, EventArgs e) {
			SetLog(54);
		}
		private void tmiFan_Click(object sender, EventArgs e) {
			SetLog(7);
		}
		private void tmiVent_Click(object sender, EventArgs e) {
			SetLog(19);
		}
		private void tmiProces_Click(object sender, EventArgs e) {
			SetLog(3);
		}
		private void tmiIfElseFnc_Click(object sender, EventArgs e) {
			SetLog(4);
		}
		private void tmiCond_Click(object sender, EventArgs e) {
			SetLog(60);
		}
		private void tmiTimed_Click(object sender, EventArgs e) {
			SetLog(5);
		}
		private void tmiMotion_Click(object sender, EventArgs e) {
			SetLog(12);
		}
		private void tmiFlag_Click(object sender, EventArgs e) {
			SetLog(15);
		}
		private void tmiGmd_Click(object sender, EventArgs e) {
			SetLog(10);
		}
		private void tmiTc_Click(object sende, EventArgs e) {
			SetLog(220);
		}
		private void tmiRgb_Click(object sende, EventArgs e) {
			SetLog(217);
		}
		private void tmiClc_Click(object sende, EventArgs e) {
			SetLog(25);
		}
		private void tmiCtc_Click(object sende, EventArgs e) {
			SetLog(26);
		}

		private void tmiTlm_Click(object sender, EventArgs e) {
			SetLog(9);
		}

		private void tmiLmd_Click(object sender, EventArgs e) {
			SetLog(8);
		}

		// INTERFACES
		private void btnInterfaces_Click(object sender, EventArgs e) {
			// Checking shows the interface grid and starts a search; unchecking, by picking any
			// other category, stops the search thread.
			if (btnInterfaces.Checked) {
				// Skips the reset when the search button is already checked, so the combos are not
				// reset and no second search starts.
				if (!btnSearchInterfaces.Checked) {
					cmbBussen.SelectedIndex = 0;
					cmbInOuts.SelectedIndex = 0;
					cmbBussen.Enabled = true;
					cmbInOuts.Enabled = false;
					// ClearItems(0) empties the items and stops the current function log but
					// leaves ActiveFunctionType alone; SearchInterfacesClicked then sets it to -1.
					ClearItems(0);
					pnlInterfaces.Visible = true;
					pnlLogs.Visible = false;
					pnlItems.Visible = false;
					// Setting Checked fires btnSearchInterfaces_CheckChanged, which starts the
					// search, so the panels must be switched before this line.
					btnSearchInterfaces.Checked = true;
				}
			} else {
				// STOP INTEERFACE SEARCH
				Cursor = Cursors.WaitCursor;
				// The tester is asked to stop through its flag, interrupted out of any wait, and
				// joined for at most two seconds, so the UI thread blocks no longer than that.
				if (mITester != null) {
					if (IntThread != null && IntThread.IsAlive) {
						mITester.mStopRunning = true;
						IntThread.Interrupt();
						IntThread.Join(2000);
					}
				}
				// Unchecking also runs the stop branch of SearchInterfacesClicked, which clears
				// the label and re-enables both combos.
				btnSearchInterfaces.Checked = false;
				spcDiagnosticsV.Panel2.Refresh();
				Cursor = Cursors.Default;
				// DoEvents lets the refresh and cursor change be processed before the handler
				// returns.
				System.Windows.Forms.Application.DoEvents();
			}
		}

		private void btnSearchInterfaces_CheckChanged(Object sender, EventArgs e) {
			SearchInterfacesClicked();
		}

		private void dtgDiagnostics_CellClick(object sender, DataGridViewCellEventArgs e) {
			// Header clicks arrive with RowIndex -1 and are ignored.
			if (e.RowIndex < 0) return;
			switch(e.ColumnIndex) {
				case 4: // UPGRADE
					{
						// The Tag of the upgrade and status cells holds the row's InterfaceStatus;
						// a cell without a Tag does nothing.
						InterfaceStatus intStatus = (InterfaceStatus)dtgDiagnostics.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag;
						if (intStatus != null) {
							// currentUpgradeForm stays set while the modal dialog is open, so
							// mPort_UpgradeReport can route reports to its status; it is cleared
							// when the dialog closes.
							currentUpgradeForm = new be.cyladex.prosoft.diagnostics.FormUpgrade(intStatus);
							currentUpgradeForm.ShowDialog();
							currentUpgradeForm = null;
						}
						break;
					}
				case 6: // STATUS
					{
						InterfaceStatus intStatus = (InterfaceStatus)dtgDiagnostics.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag;
						if (intStatus != null) {
							// InterfaceStatusDetails stays set while open, so mPort_IntReport can
							// push a new register list when a report for the same address arrives.
							InterfaceStatusDetails = new FormErrorDetail(intStatus.GetRegisterStatusList(), null, "Interface status details", intStatus.mTDS, intStatus.mAdres);
							InterfaceStatusDetails.ShowDialog();
							InterfaceStatusDetails = null;
						}
						break;
					}
			}
		}

		private void btnMonitor_CheckedChanged(object sender, EventArgs e) {
			if (btnMonitor.Checked) {
				// ClearItems(0) sends the stop for the previously active code before
				// ActiveFunctionType is overwritten below.
				ClearItems(0);
				pnlInterfaces.Visible = false;
				pnlItems.Visible = false;
				pnlLogs.Visible = true;
			}
			// Runs on both check and uncheck. 255 matches no category code, so the Click that
			// follows an uncheck always rebuilds, and ClearItems sends no stop for it.
			ActiveFunctionType = 255;
		}

		// BUTTON CLICK EVENTS
		private void btnCopy_Click(object sender, EventArgs e) {
			String log = "";
			// Each item is followed by CRLF, so items "a" and "b" give "a\r\nb\r\n"; an empty list
			// copies an empty string.
			for (int i = 0; i < lsbLogs.Items.Count; i++) {
				string szLog = (string)lsbLogs.Items[i];
				log += szLog;
				log += "\r\n";
			}

			// Clipboard access can throw, for example while another process holds the clipboard;
			// the failure only goes to debug output.
			try {
				System.Windows.Forms.Clipboard.SetDataObject(log);
			} catch (Exception e1) {
				Debug.WriteLine("Error setting clipboard data: " + e1.Message);
			}
		}

		private void btnClear_Click(object sender, EventArgs e) {
			lsbLogs.Items.Clear();
		}

		// SET LOGS / MONITORS
		private void SetLog(int fnc) {
			// Don't create another monitor
			if (ActiveFunctionType == fnc) {
				return;
			}

			// A new code goes through SetItems, which stops the previous code's log via ClearItems
			// before storing the new one.
			SetItems(fnc);
		}

		private void ClearItems(int fnc) {
			// Empties the device panel and the pending update queue before any stop is sent.
			pnlItems.Clear();
			mDevUpdater.RemoveAll();
			switch (ActiveFunctionType) {
				case 0:	// there is no stopsign for this
				case 255:	// this needs no stopsign either
					break;
				default: // otherwise: send a stopsign and remove all devices
					mPort.SendFunctionLog(ActiveFunctionType, 0);
					break;
			}
			// For example, switching from 1 to 2 sends SendFunctionLog(1, 0) and then stores 2. A
			// fnc of 0 leaves the stored code alone, so callers switching modes set it themselves.
			if (fnc != 0) ActiveFunctionType = fnc;
		}



		// SET ITEMS
		private void SetItems(int fnc) {
			try {
				// Without a device table nothing is cleared and the old code stays stored, so the
				// same button can be tried again later.
				if (dTabel == null) {
					return;
				}
				ClearItems(fnc);
				// A fresh list replaces the old one; mPort_ExtReport and device_Click look devices
				// up here by TTAdres.
				filteredDiagDevices = new SortedList<TTAdres, TTDiagDevice>();
				// The menu is disabled while the panel is rebuilt so no other category can start
				// midway; both the normal path and the catch re-enable it.
				spcDiagnosticsV.Panel1.Enabled = false;
				pnlLogs.Visible = false;
				pnlInterfaces.Visible = false;
				pnlItems.Visible = true;
				pnlItems.SuspendLayout();

				SortedList<byte, List<int>> adreslijst = new SortedList<byte, List<int>>();
				foreach (TTDiagDevice dev in dTabel.GetDevices()) {
					if (dev.GetFunctionCategory() == fnc) {
						// The panel shows clones, so report states land on these copies and not on
						// the table's devices. SortedList.Add throws on a duplicate address, which
						// sends control to the catch.
						TTDiagDevice fdev = (TTDiagDevice)dev.Clone();
						filteredDiagDevices.Add(fdev.Address, fdev);
						pnlItems.Controls.Add(fdev);
						// Groups device numbers per central unit. For example, devices 3 and 7 on
						// unit 1 and device 2 on unit 2 give {1:[3,7], 2:[2]}, so one group
						// request goes to each unit.
						if (!adreslijst.ContainsKey(dev.Address.Centrale)) adreslijst.Add(dev.Address.Centrale, new List<int>());
						adreslijst[dev.Address.Centrale].Add(dev.Address.mNr);
					}
				}
				pnlItems.SetCount(filteredDiagDevices.Count);
				pnlItems.RepositionControls();
				pnlItems.Refresh();
				pnlItems.ResumeLayout();

				// for functions different from motors, we request a functiongroup get
				if (fnc != 6) {
					foreach (KeyValuePair<byte, List<int>> pair in adreslijst) {
						// Code 6 never gets a group request; every other code sends one per unit,
						// listing that unit's numbers.
						mPort.SendFunctionGroupGet(pair.Key, (byte)fnc, pair.Value);
					}
				}
				// in all cases we request an update for individual items
				foreach (TTDiagDevice dev in filteredDiagDevices.Values) {
					// Every shown address is queued; mPort_ExtReport removes an address from the
					// queue when its report arrives.
					mDevUpdater.Push(dev.Address);
				}
				spcDiagnosticsV.Panel1.Enabled = true;
			} catch (Exception ex) {
				System.Diagnostics.Debug.WriteLine("Error in SetItems:" + ex.Message);
				// Layout is resumed here too, so a failure after SuspendLayout does not leave the
				// panel frozen.
				pnlItems.ResumeLayout();
				spcDiagnosticsV.Panel1.Enabled = true;
			}
		}

		// CLICK DEVICE PANEL
		private void device_Click(TTAdres adr) {
			// Sends the device's current setting bytes as a function set to its address, then
			// queues the address again so the resulting state is requested.
			TTDiagDevice dev = filteredDiagDevices[adr];
			if (dev == null) return;
			byte[] state = dev.GetSetting();

			// A first byte of 16 is only logged; the bytes are sent unchanged in every case.
			if (state[0] == 16) Console.WriteLine("Motor calibrate clicked," + adr.ToString());
			mPort.SendFunctionSet(adr.Centrale, adr.mFnc, adr.mNr, state);
			mDevUpdater.Push(adr);
		}

		private void SearchInterfacesClicked() {
			// -1 matches no button code, so the next SetLog always rebuilds the item panel.
			ActiveFunctionType = -1;

			if (btnSearchInterfaces.Checked) {
				// A combo entry with Index -1 ends the start early, leaving the combos enabled and
				// no tester running.
				SearchedBus = ((CmbObject)cmbBussen.SelectedItem).Index;
				if (SearchedBus == -1) {
					return;
				}

				bool[] bussen = GetBusses();
				cmbBussen.Enabled = false;
				cmbInOuts.Enabled = false;

				// STARTEN
				dtgDiagnostics.Rows.Clear();

				// The preview is requested before the tester thread exists; ProcessInterfaceList
				// interrupts that thread once the preview is in.
				GenerateInterfacePreview((byte)SearchedBus, bussen);

				SearchedTypeIO = cmbInOuts.SelectedIndex;

				// The tester thread runs only when the connection is not remote. Remotely, both
				// search buttons are disabled and the label is changed by a continuation after 20
				// seconds.
				if (WorkspaceContext.Current.ConnectionMode != ConnectionMode.Remote) {                          
					mITester = new InterfaceTester(mPort, bussen, this, SearchedTypeIO);
					IntThread = new Thread(new ThreadStart(mITester.run));
					// Any exception from naming the thread is ignored, and the thread still
					// starts.
					try {
						IntThread.Name = "Search interfaces";
					} catch (Exception) {
					}

					IntThread.Start();
				} else {
					btnSearchInterfaces.Enabled = false;
					btnStopSearch.Enabled = false;
					TaskEx.Delay(20000).ContinueWith(x => SetDiagNosticsLabel("Active interface searche not available for remote service"));
				}
			} else {
				// STOP INTEERFACE SEARCH
				Cursor = Cursors.WaitCursor;
				// Same stop sequence as in btnInterfaces_Click, but this branch also clears the
				// label and re-enables both combos.
				if (mITester != null) {
					if (IntThread != null && IntThread.IsAlive) {
						mITester.mStopRunning = true;
						IntThread.Interrupt();
						// WACHTEN OP STOPPEN THREAD
						IntThread.Join(2000);
					}
				}
				lblDiagnostics.Text = " ";

				cmbInOuts.Enabled = true;
				cmbBussen.Enabled = true;
				Cursor = Cursors.Default;
			}
		}

		private bool[] GetBusses() {
			bool[] bussen;
			// SearchedBus 0 returns dTabel.mBussen itself, not a copy. Any other n returns a new
			// five-entry array with only bus n set; for example, 3 gives
			// {false,false,true,false,false}.
			if (0 == SearchedBus) {
				bussen = dTabel.mBussen;
			} else {
				bussen = new bool[5];
				for (int i = 0; i < 5; i++) {
					bussen[i] = false;
				}
				bussen[SearchedBus - 1] = true;
			}
			return bussen;
		}

		private void GenerateInterfacePreview(byte bus, bool[] bussen) {
			// mGeneratingPreview stays true until ProcessInterfaceList finishes, making
			// mPort_IntReport append grey rows instead of replacing rows.
			mDtgvrList.Clear();
			mGeneratingPreview = true;
			SetDiagNosticsLabel("Getting previous information");
			dtgDiagnostics.Rows.Clear();

			// Live reports are unsubscribed so they cannot interleave with the preview; this also
			// keeps the += in ProcessInterfaceList from stacking a second subscription on later
			// searches.
			mPort.InterfaceReport -= new TDSPortReportEventHandler(mPort_IntReport);
			// The continuation runs on the UI synchronization context, so it can touch the grid
			// directly.
			mPort.GetInterfaceInfos(bus)
				.ContinueWith(ProcessInterfaceList, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void ProcessInterfaceList(Task<List<InterfaceInfoMessage>> result) {
			try {
				// A canceled or failed request adds no rows, but the finally still ends preview
				// mode, resubscribes and interrupts the tester.
				if (result.IsCanceled || result.IsFaulted) { return; }

				foreach (var interfaceInfo in result.Result) {
					// Preview messages go through the same handler as live reports, using their
					// original bytes.
					mPort_IntReport(interfaceInfo.OriginalMessage);
				}
			} finally {
				mGeneratingPreview = false;
				mPort.InterfaceReport += new TDSPortReportEventHandler(mPort_IntReport);
				if (IntThread != null) {
					IntThread.Interrupt();
				}
			}
		}

		internal void UpgradeInterface(BusAdres adres, short param) {
			// When the active central unit's connection reports GetUpDownGrade, the user is told
			// and the interface status is requested again instead of an upgrade; param then goes
			// unused.
			if (mConnector.GetConnectionForKey(ActiveCentrale.Nr).GetUpDownGrade()) {
				TTMessageBox.Show("Central unit needs to be upgraded before the interface can be upgraded");
				mPort.SendInterfaceGet((byte)adres.CentralUnit, (byte)adres.Autobus, (byte)adres.AutobusAddress);
			} else mPort.SendInterfaceUpgrade((byte)adres.CentralUnit, (byte)adres.Autobus, (byte)adres.AutobusAddress, param);
		}

		private void status_UpgradeFinishedEvent(BusAdres adres) {
			// After an upgrade finishes, the interface's status is requested again so a fresh
			// report can update its row.
			mPort.SendInterfaceGet((byte)adres.CentralUnit, (byte)adres.Autobus, (byte)adres.AutobusAddress);
		}

		// PORT REPORT EVENTS
		private void mPort_ExtReport(Int32 cen, Int32 fnc, Int32 ld, Byte err, byte[] data) {
			try {
				// Anders moeten we het invoke gebruiken
				if (InvokeRequired) {
					// Calls from another thread are re-posted to the UI thread with the same
					// arguments and handled there.
					ExtReportEventHandler de = mPort_ExtReport;
					BeginInvoke(de, cen, fnc, ld, err, data);
					return;
				}

				// The address is built by narrowing the Int32 values to byte, byte and short.
				TTAdres adr = new TTAdres((byte)cen, (byte)fnc, (short)ld);
				if (filteredDiagDevices.ContainsKey(adr)) {
					TTDiagDevice dev = filteredDiagDevices[adr];
					dev.SetState(err, data);
				}
				// The address leaves the update queue whether or not a panel device matches it.
				mDevUpdater.Remove(adr);

			} catch (Exception) { Console.WriteLine("Error receiving update report for diag device: " + cen + "-" + fnc + "-" + ld); }
		}

		private void mPort_IntReport(byte[] data) {
			try {
				// Anders moeten we het invoke gebruiken
				if (this.InvokeRequired) {
					TDSPortReportEventHandler de = mPort_IntReport;
					this.BeginInvoke(de, data);
					return;
				}



				// The report is parsed, then dropped if it belongs to another central unit, to a
				// bus outside the searched set, or to an address outside the range for the
				// searched I/O type.
				InterfaceStatus status = new InterfaceStatus(data);

				// the centrale doesn't care or not the ip address is set up correctly
				// interfaces that do not belong to this centralunit are filtered.
				if (status.mAdres.CentralUnit != ActiveCentrale.Nr) {
					return;
				}

				bool[] bussen = this.GetBusses();
				// a centrale can check the bus when the changes are made
				// it only checks the bus from the project as it can't 
				// access the addresses from the other projekts
				if (!bussen[status.mAdres.Autobus - 1]) {
					return;
				}

				// first we check the searched type of the interface
				// a auxiliary checks only for auxiliary
				if (status.mAdres.AutobusAddress < InterfaceTester.GetMinimumAdres(SearchedTypeIO) ||
					status.mAdres.AutobusAddress > InterfaceTester.GetMaximumAdres(SearchedTypeIO)) {
					return;
				}

				// The DOIP table is keyed by the address hash; a known entry gets its version from
				// GetVersion(0) before the row is built.
				if (WorkspaceContext.Current.DoipTableManager.DoipTable.servussen.ContainsKey(status.mAdres.GetHashCode())) {
					WorkspaceContext.Current.DoipTableManager.DoipTable.servussen[status.mAdres.GetHashCode()].version = status.GetVersion(0);
				}
				// Links the status to the project's interface at that address, or to null when the
				// project has none.
				TTInterface localIntf = dTabel.GetInterface(status.mAdres);
				if (localIntf != null) {
				    status.SetInterface(localIntf);
				} else {
					status.SetInterface(null);
				}
				// the discard is made in the DataGridViewRow creation! 
				// in all cases we want the preview, only the discarding is different!
				DataGridViewRow dgvr = status.GetDataGridViewRow();
				if (dgvr != null) {
					// The Tag holds the BusAdres, which RemoveDataGridViewRow's scan compares to
					// find an insert position.
					dgvr.Tag = status.mAdres;
				}
				if (dgvr == null) {
					// we only remove from the list/panel when the preview has been finished!
					// as we don't know the order of the list, we don't know if there are duplicates
					// in the message list.
					if (!mGeneratingPreview) {
						RemoveDataGridViewRow(status.mAdres);
					}
					return;
				}

				// The status raises these events, and this form answers by sending the upgrade or
				// a new status request.
				status.UpgradeStartEvent += this.UpgradeInterface;
				status.UpgradeFinishedEvent += this.status_UpgradeFinishedEvent;

				// Remove faulty or duplicated interface
				// Insert right one

				if (mGeneratingPreview) {
					// Preview rows are grey and appended in arrival order.
					DataGridViewCellStyle style = new DataGridViewCellStyle();
					style.BackColor = Color.LightGray;
					style.Tag = status.mAdres;


					dtgDiagnostics.SuspendLayout();
					dgvr.DefaultCellStyle = style;
					dtgDiagnostics.Rows.Add(dgvr);
					dgvr.Selected = false; //when sorted you always get a new row selected
					dtgDiagnostics.ResumeLayout();

				} else {
					dtgDiagnostics.SuspendLayout();
					// Live rows take the index of the earlier row for the same address, or an
					// address-ordered slot, and are shown white.
					int ip = RemoveDataGridViewRow(status.mAdres);
					DataGridViewCellStyle style = new DataGridViewCellStyle();
					style.BackColor = Color.White;
					style.Tag = status.mAdres;
					dgvr.DefaultCellStyle = style;
					dtgDiagnostics.Rows.Insert(ip, dgvr);
					dgvr.Selected = false; //when sorted you always get a new row selected
					dtgDiagnostics.ResumeLayout();
				}


				// Both maps are keyed by BusAdres and updated together here with the new status
				// and row.
				if (mStatusList.ContainsKey(status.mAdres)) mStatusList[status.mAdres] = status;
				else mStatusList.Add(status.mAdres, status);

				if (mDtgvrList.ContainsKey(status.mAdres)) mDtgvrList[status.mAdres] = dgvr;
				else mDtgvrList.Add(status.mAdres, dgvr);

				// An open status-details dialog for the same address gets the new register list.
				if (InterfaceStatusDetails != null) {
					if ((InterfaceStatusDetails.Adres).Equals(status.mAdres)) {
						InterfaceStatusDetails.SetDataSource(status.GetRegisterStatusList());
					}
				}
			} catch (Exception) { System.Diagnostics.Debug.WriteLine("Error receiving update report for interface."); }
		}

		private int RemoveDataGridViewRow(BusAdres busAdres) {
			// Removes the recorded row for the address and returns its old index, so the
			// replacement goes in the same place.
			if (mDtgvrList.ContainsKey(busAdres)) {
				DataGridViewRow dgvr = mDtgvrList[busAdres];
				try {
					// If removal throws, the scan below still supplies an index.
					mDtgvrList.Remove(busAdres);
					mStatusList.Remove(busAdres);
					int dgvrIndex = dtgDiagnostics.Rows.IndexOf(dgvr);
					dtgDiagnostics.Rows.Remove(dgvr);
					return dgvrIndex;
				} catch (System.Exception) { }
			}

			// With no recorded row, nothing is removed and the result is the first row whose tag
			// address compares greater, or the row count. For example, tags 1, 3 and 5 with
			// address 4 give 2.
			for (int dgvrIndex = 0; dgvrIndex < dtgDiagnostics.Rows.Count; dgvrIndex++) {
				BusAdres dgvrAdres = dtgDiagnostics.Rows[dgvrIndex].Tag as BusAdres;
				if (dgvrAdres.CompareTo(busAdres) > 0) {
					return dgvrIndex;
				}
			}

			return dtgDiagnostics.Rows.Count;
		}

		private void mPort_UpgradeReport(byte[] data) {
			if (this.InvokeRequired) {
				TDSPortReportEventHandler de = mPort_UpgradeReport;
				this.BeginInvoke(de, data);
				return;
			}

			// Bytes 1 to 3 of the report give the central unit, bus and bus address.
			BusAdres busAdres = new BusAdres((int)data[1], (int)data[2], (int)data[3]);

			// A report goes to the listed status when no upgrade dialog is open or the dialog
			// shows that same object. Otherwise it goes to the dialog's own status only if the
			// addresses match and it is not the listed object, so each report is handled at most
			// once.
			if (mStatusList.ContainsKey(busAdres) &&
					(currentUpgradeForm == null || (currentUpgradeForm != null && currentUpgradeForm.Status == mStatusList[busAdres]))) {
				mStatusList[busAdres].ProcessUpgradeReport(data);
			} else {
				if (currentUpgradeForm != null && currentUpgradeForm.Status.mAdres.CompareTo(busAdres) == 0) {
					if (!mStatusList.ContainsKey(busAdres)) {
						currentUpgradeForm.Status.ProcessUpgradeReport(data);
					} else if (mStatusList[busAdres] != currentUpgradeForm.Status) {
						currentUpgradeForm.Status.ProcessUpgradeReport(data);
					}
				}
			}
		}
	}
}
