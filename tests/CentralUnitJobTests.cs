using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft;
using be.cyladex.prosoft.connections;
using be.cyladex.prosoft.forms;
using NBTTABLE;
using Xunit;

namespace Tests
{
	// The central unit jobs as the program joins them: FormMain's CentraleConnector keeps one
	// CentraleConnection per unit of the project (ConnectionFactory → the communication library's SSH connection), and
	// FormCom hands them the jobs; here against the stand-in (stubs/centralunit, 127.0.0.1:55955).
	public class CentralUnitJobTests : IClassFixture<CentralUnitStandIn>
	{
		private static bool Pump(Func<bool> done, int seconds)
		{
			for (int i = 0; i < seconds * 20 && !done(); i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			return done();
		}

		private static ConnectionDisplay Row(Form form)
		{
			return form.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<ConnectionDisplay>()).First();
		}

		private static string RowText(Form form)
		{
			return string.Join("|", Row(form).Controls.OfType<Label>().Select(l => l.Text));
		}

		// Transmit reads the interface binaries from the bin folder the program is installed with,
		// the SD card check its Scripts, all beside its exe (here the test runner's, where tests/run
		// links the zoneinfo folder), and the factory reset its connection tester: this project has no
		// interface binaries, and the scripts and the tester are the program's build output.
		private static void InstallFolders()
		{
			Directory.CreateDirectory(Path.Combine(Application.StartupPath, "bin"));
			Directory.CreateDirectory(Path.Combine(Application.StartupPath, "Scripts"));
			foreach (var script in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Scripts")))
				File.Copy(script, Path.Combine(Application.StartupPath, "Scripts", Path.GetFileName(script)), true);
			Directory.CreateDirectory(Path.Combine(Application.StartupPath, "ConnectionTester"));
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConnectionTester", "TFTPConnectionTester.jar"), Path.Combine(Application.StartupPath, "ConnectionTester", "TFTPConnectionTester.jar"), true);
		}

		// Program.Main's start with a new MICROS project (FormMain.NewNBT) whose unit 1 is the stand-in (a MICROS
		// unit); dialogs opened on the way are answered by closing them.
		private static FormMain OpenNewProjectOnStandIn(Timer closer)
		{
			InstallFolders();
			closer.Interval = 300;
			closer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
					if (f.Modal) f.Close();
			};
			closer.Start();
			WorkspaceContext.Current = WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			var main = new FormMain();
			main.StartPosition = FormStartPosition.Manual;
			main.Show();
			main.mConnector = new CentraleConnector(main);
			main.NewNBT(3);
			var unit = WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales[1];
			unit.Name = "Hall";
			unit.IpAdres = "127.0.0.1";
			unit.PortNr = 55955;
			return main;
		}

		private static void Close(FormMain main, Timer closer)
		{
			main.mConnector.StopAndClear(true);
			main.Dispose();
			WorkspaceContext.Current.Dispose();
			closer.Stop();
		}

		// Transmit from the transmit dialog (FormCom) once unit 1 is connected; the dialog stays open on the job's end.
		private static FormCom Transmit(FormMain main)
		{
			var connection = main.mConnector.GetConnectionForKey(1);
			Assert.True(Pump(connection.IsConnectedOrRunning, 60), "connected: " + connection.ConnectionStatus);
			var com = new FormCom(WorkspaceContext.Current.DoipTableManager, main);
			main.mFrmSsh = com;
			com.Show();
			com.TransmiteFile();
			Assert.True(Pump(() => RowText(com).Contains("Transmit done") || RowText(com).Contains("Transmit failed"), 120), RowText(com));
			return com;
		}

		// Convert (FormHardware) of unit 1, its question answered with the button named; the closer is stopped meanwhile.
		private static void ConvertUnit(FormMain main, UiDriver closer, string answer)
		{
			closer.Stop();
			var answers = new UiDriver { Interval = 300 };
			answers.Tick += (s, e) =>
			{
				var box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
				if (box != null) box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == answer).PerformClick();
			};
			try
			{
				var form = new FormHardware(main);
				form.Show();
				answers.Start();
				((Button)form.Controls.Find("btnConvert", true)[0]).PerformClick();
				Assert.True(form.IsDisposed, "the form closes once converted");
			}
			finally
			{
				answers.Stop();
				closer.Start();
			}
		}

		// A new MICROS project with unit 1 at the stand-in is transmitted from the transmit dialog (the
		// files land in the unit's folders, the unit restarts), then received back from the receive
		// dialog, which opens what came back: the unit's name, the room and the modules' names are there again.
		[Fact]
		public void ProjectTransmittedFromTheDialogComesBackOnReceive()
		{
			var closer = new UiDriver();
			var main = OpenNewProjectOnStandIn(closer);
			try
			{
				var table = WorkspaceContext.Current.DoipTableManager.DoipTable;
				int roomKey = table.RoomFree();
				table.rooms.Add(roomKey, new Room("Kitchen"));
				var connection = main.mConnector.GetConnectionForKey(1);
				var com = Transmit(main);
				Assert.Contains("Transmit done", RowText(com));
				Assert.False(Pump(() => !RowText(com).Contains("Transmit done"), 25), "the end stays while the telegram port reconnects: " + RowText(com));
				com.Close();
				Assert.True(File.Exists(CentralUnitStandIn.UnitRoot + "/cyladex/jprosoft/local.ini"));
				Assert.True(File.Exists(CentralUnitStandIn.UnitRoot + "/data/log/prosoft/backup.nbt"));

				table.Centrales[1].Name = "Changed";
				table.rooms.Remove(roomKey);
				Assert.True(Pump(connection.IsConnectedOrRunning, 60), "connected again: " + connection.ConnectionStatus);
				com = new FormCom(WorkspaceContext.Current.DoipTableManager, main, false, false);
				main.mFrmSsh = com;
				com.Show();
				com.ReceiveNbtFile();
				Assert.True(Pump(() => com.IsDisposed || !com.Visible, 120), "the receive dialog closes with the project received");
				main.mFrmSsh = null;
				Assert.True(Pump(() => WorkspaceContext.Current.DoipTableManager.DoipTable != table, 30), "the received project is opened");
				var back = WorkspaceContext.Current.DoipTableManager.DoipTable;
				Assert.Equal("Hall", back.Centrales[1].Name);
				Assert.Equal("Kitchen", back.rooms[roomKey].Name);
				Assert.Equal(table.InputInterfaces.Values.Select(i => i.Name), back.InputInterfaces.Values.Select(i => i.Name));
			}
			finally
			{
				Close(main, closer);
			}
		}

		// The unit's network setup from the dialog of its row (FormConfigIP, static address): the
		// new setup lands in the unit's ipsetup.cf and resolv.conf, and the unit's ipsetup.sh puts
		// it into its network start-up; the project keeps the new address and connects to it again. A
		// subnet mask not in dotted form (a bare prefix "24") is refused first: the dialog stays open.
		[Fact]
		public void NewIpSetupFromTheDialogReachesTheUnit()
		{
			var closer = new UiDriver();
			var main = OpenNewProjectOnStandIn(closer);
			try
			{
				Assert.True(Pump(main.mConnector.GetConnectionForKey(1).IsConnectedOrRunning, 60), "connected");
				var com = new FormCom(WorkspaceContext.Current.DoipTableManager, main);
				main.mFrmSsh = com;
				com.Show();
				using (var config = new FormConfigIP(Row(com), false, 1, ((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService))
				{
					config.Show();
					((RadioButton)config.Controls.Find("rdbStaticIP", true)[0]).Checked = true;
					foreach (var field in new[] { "txbIpAdres:127.0.0.1", "txbSubnetMask:24", "txbGateway:127.0.0.254", "txbNameServer:127.0.0.53" })
						config.Controls.Find(field.Split(':')[0], true)[0].Text = field.Split(':')[1];
					((Button)config.Controls.Find("btnOK", true)[0]).PerformClick();
					Assert.NotEqual(DialogResult.OK, config.DialogResult);
					config.Controls.Find("txbSubnetMask", true)[0].Text = "255.0.0.0";
					((Button)config.Controls.Find("btnOK", true)[0]).PerformClick();
				}
				string rcInit = CentralUnitStandIn.UnitRoot + "/etc/rc.init";
				Assert.True(Pump(() => File.ReadAllText(rcInit).Contains("route add default gw 127.0.0.254"), 10), File.ReadAllText(rcInit));
				Assert.Contains("ifconfig eth0 127.0.0.1 netmask 255.0.0.0", File.ReadAllText(rcInit));
				Assert.Contains("IPADDR=127.0.0.1", File.ReadAllText(CentralUnitStandIn.UnitRoot + "/cyladex/system/ipsetup.cf"));
				Assert.Equal("nameserver 127.0.0.53", File.ReadAllText(CentralUnitStandIn.UnitRoot + "/etc/resolv.conf").Trim());
				Assert.Equal("127.0.0.1", WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales[1].IpAdres);
				Assert.True(Pump(main.mConnector.GetConnectionForKey(1).IsConnectedOrRunning, 60), "connected again at the new setup");
			}
			finally
			{
				main.mFrmSsh = null;
				Close(main, closer);
			}
		}

		// The unit list (Central units, FormHardware) with two units added: each shows in its row,
		// and a click on a row picks that unit, so Delete removes the one clicked.
		[Fact]
		public void UnitListPicksTheUnitClicked()
		{
			var closer = new UiDriver();
			var main = OpenNewProjectOnStandIn(closer);
			try
			{
				var table = WorkspaceContext.Current.DoipTableManager.DoipTable;
				using (var form = new FormHardware(main))
				{
					form.Show();
					var grid = (DataGridView)form.Controls.Find("dtgCentralUnits", true)[0];
					((Button)form.Controls.Find("btnNew", true)[0]).PerformClick();
					((Button)form.Controls.Find("btnNew", true)[0]).PerformClick();
					Assert.Equal(table.Centrales.Values.Select(c => c.Name), grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));
					table.Centrales[2].Name = "Garage";
					grid.CurrentCell = grid.Rows[1].Cells[1];
					Assert.Equal("Garage", form.Controls.Find("txbName", true)[0].Text);
					((Button)form.Controls.Find("btnDelete", true)[0]).PerformClick();
					Assert.Equal(new[] { 1, 3 }, table.Centrales.Keys);
				}
			}
			finally
			{
				Close(main, closer);
			}
		}

		// Convert (FormHardware) of the new MICROS project's unit, a MICROS unit like the stand-in, with
		// its bus-0 modules: Yes makes it a DOMUS G3, No a PALAS G3, with the
		// MICROS modules rebuilt as the new unit's (kinds: 152 TDS13510 relays, 204 TDS13609 dimmers,
		// 104, 105 and 106 the PICOS outputs 1 and 2 and dimmers).
		[Theory]
		[InlineData("Yes", 6, "DOMUS G3", "104 105 106 152")]
		[InlineData("No", 5, "PALAS G3", "152 152 152 204")]
		public void MicrosUnitConvertsWhole(string answer, int type, string name, string outputKinds)
		{
			var closer = new UiDriver();
			var main = OpenNewProjectOnStandIn(closer);
			try
			{
				var unit = WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales[1];
				Assert.Equal(3, unit.Type);
				ConvertUnit(main, closer, answer);
				Assert.Equal(type, unit.Type);
				Assert.Equal(name, unit.Name);
				var table = WorkspaceContext.Current.DoipTableManager.DoipTable;
				Assert.Equal(outputKinds, string.Join(" ", table.ointerfaces.Values.Select(o => o.GetKind()).OrderBy(k => k)));
				Assert.DoesNotContain(table.InputInterfaces.Values, i => i.GetKind() >= 17 && i.GetKind() <= 21);
			}
			finally
			{
				Close(main, closer);
			}
		}

		// Convert (FormHardware), Yes, of the new MICROS project's unit with a second dimmer module added at 107: it
		// becomes a DOMUS G3, its module at 105 the PICOS dimmers at 107 and the other one a TDS13609 on the bus.
		[Fact]
		public void MicrosUnitWithDimmerModulesAt105And107ConvertsToDomus()
		{
			var closer = new UiDriver();
			var main = OpenNewProjectOnStandIn(closer);
			try
			{
				var table = WorkspaceContext.Current.DoipTableManager.DoipTable;
				var dimmers = new OutputInterface("Dimmers", 252, new BusAdres(1, 0, 107), 0, 9, 0, 0);
				table.ointerfaces.Add(dimmers.Address.GetHashCode(), dimmers);
				ConvertUnit(main, closer, "Yes");
				Assert.Equal("DOMUS G3", table.Centrales[1].Name);
				Assert.Equal("104 105 106 152 204", string.Join(" ", table.ointerfaces.Values.Select(o => o.GetKind()).OrderBy(k => k)));
			}
			finally
			{
				Close(main, closer);
			}
		}

		// Transmit of the new MICROS project converted to a DOMUS G3 (Convert, Yes), whose PICOS input modules
		// (kinds 55-57, inputs from 1, 9 and 17) then get their offsets, to the stand-in as a DOMUS G3 unit (it reports
		// type 10009, which the connection maps to 6; the unit is first reached after the conversion, the address being set last).
		[Fact]
		public void ConvertedDomusProjectTransmittedFromTheDialog()
		{
			var closer = new UiDriver();
			var main = OpenNewProjectOnStandIn(closer);
			string typeFile = CentralUnitStandIn.UnitRoot + "/cyladex/system/type", micros = File.ReadAllText(typeFile);
			try
			{
				ConvertUnit(main, closer, "Yes");
				File.WriteAllText(typeFile, "10009\n");
				var com = Transmit(main);
				Assert.Contains("Transmit done", RowText(com));
				com.Close();
			}
			finally
			{
				File.WriteAllText(typeFile, micros);
				Close(main, closer);
			}
		}

		// The SD card check from the unit's row, on a unit whose log partition is (by the threshold
		// set) too full: the logs of all but the newest three months are removed by the program's
		// scripts, and as the partition stays above the threshold the card is reported corrupt.
		[Fact]
		public void SdCheckFreesOldLogsOfTheUnit()
		{
			var closer = new UiDriver();
			var main = OpenNewProjectOnStandIn(closer);
			try
			{
				var connection = main.mConnector.GetConnectionForKey(1);
				Assert.True(Pump(connection.IsConnectedOrRunning, 60), "connected");
				foreach (var month in new[] { "2024/11", "2024/12", "2025/01", "2025/02", "2025/03" })
					Directory.CreateDirectory(CentralUnitStandIn.UnitRoot + "/data/log/" + month);
				connection.SdCardFreeSpaceThreshold = 0;
				var com = new FormCom(WorkspaceContext.Current.DoipTableManager, main);
				main.mFrmSsh = com;
				com.Show();
				Row(com).Controls.OfType<Button>().First(b => b.Text == "Check SD").PerformClick();
				Assert.True(Pump(() => RowText(com).Contains("SD card "), 60), "the check ends");
				Assert.Contains("SD card is corrupt, format it", RowText(com));
				Assert.Equal(new[] { "2025/01", "2025/02", "2025/03" }, new[] { "2024", "2025" }
					.SelectMany(y => Directory.GetDirectories(CentralUnitStandIn.UnitRoot + "/data/log/" + y).Select(m => y + "/" + Path.GetFileName(m))).OrderBy(m => m));
			}
			finally
			{
				main.mFrmSsh = null;
				Close(main, closer);
			}
		}

		// The factory reset from its dialog (FormComFactoryReset, as the unit list opens it for a G3 unit
		// with a recent OS): the connection tester (the build's stand-in jar) runs on the unit and passes,
		// then the unit resets from its image server and reports each step on the network console (UDP
		// 6666 on this PC) to the end; the project on the unit is gone.
		[Fact]
		public void FactoryResetFromTheDialogRunsToItsEnd()
		{
			var closer = new UiDriver();
			var main = OpenNewProjectOnStandIn(closer);
			try
			{
				var connection = main.mConnector.GetConnectionForKey(1);
				Assert.True(Pump(connection.IsConnectedOrRunning, 60), "connected");
				File.WriteAllText(CentralUnitStandIn.UnitRoot + "/cyladex/jprosoft/local.ini", "[central]\n");
				using (var reset = new FormComFactoryReset(connection))
				{
					reset.Show();
					var start = (Button)reset.Controls.Find("btnStart", true)[0];
					start.PerformClick();
					Assert.True(Pump(() => start.Text == "Close", 120), "the reset ends");
					var rows = ((ListView)reset.Controls.Find("lsvResult", true)[0]).Items.Cast<ListViewItem>();
					Assert.Equal(6, rows.Count(r => r.ImageIndex == 1));
				}
				Assert.False(File.Exists(CentralUnitStandIn.UnitRoot + "/cyladex/jprosoft/local.ini"));
			}
			finally
			{
				Close(main, closer);
			}
		}

		// The unit's telegram port (its SSH port + 1): the unit asks for the licence as soon as the program
		// connects; the answer must be signed with the withheld key (TdsProsoftSignProvider), so signing
		// fails there, nothing goes back and the port never runs (diagnostics stay behind it).
		[Fact]
		public void TelegramPortStopsAtTheLicenceRequest()
		{
			var closer = new UiDriver();
			var main = OpenNewProjectOnStandIn(closer);
			var log = new List<LogEntry>();
			var telegram = Path.GetDirectoryName(CentralUnitStandIn.UnitRoot) + "/telegram.log";
			try
			{
				using (WorkspaceContext.Current.LogStream.Subscribe(e => { lock (log) log.Add(e); }))
				{
					Assert.True(Pump(() => File.Exists(telegram) && File.ReadAllText(telegram).Contains("licence request"), 60), "the unit asks for the licence");
					Assert.True(Pump(() => { lock (log) return log.Any(e => (e.StackTrace ?? "").Contains("TdsProsoftSignProvider.GetSignedKey")); }, 30), "signing fails");
				}
				Assert.NotEqual(be.cyladex.communication.ConnectionStatus.Running, main.mConnector.GetConnectionForKey(1).TdsPort.ConnectionStatus);
				Assert.DoesNotContain("licence '", File.ReadAllText(telegram));
			}
			finally
			{
				Close(main, closer);
			}
		}
	}
}
