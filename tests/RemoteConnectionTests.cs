using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using be.cyladex.communication;
using be.cyladex.prosoft;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.forms;
using be.cyladex.prosoft.forms.cloud;
using Xunit;

namespace Tests
{
	// The remote connection's stand-ins: the AMQP broker (stubs/amqp/start: rabbitmq-server on the
	// settings' AmqpServerPort, installed first if missing), the SSH relay (stubs/relay/start,
	// 127.0.0.1:22), a central unit's SSH side reached remotely (stubs/centralunit/start as
	// cu_<serial> on 127.0.0.1:55957), and the cloud stand-in on the settings' CloudServerUrl, handing
	// out the relay's host key and keeping the broker's exchanges and logins (--amqp). Stopped after.
	public sealed class RemoteStandIns : IDisposable
	{
		public const string Email = "remote@example.org", Password = "s3cret", Serial = "123456789";
		public const int UnitPort = 55957;
		public const string UnitDir = "/run/centralunit-remote";
		public readonly string Root, Config;
		private readonly Process _cloud;

		public RemoteStandIns()
		{
			Root = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(Root, "stubs", "amqp"))) Root = Path.GetDirectoryName(Root.TrimEnd('/'));
			Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs", "wmic") + ":" + Environment.GetEnvironmentVariable("PATH"));
			Config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			Run("amqp/start");
			Run("relay/start");
			Run("centralunit/start", $"CU_DIR={UnitDir} CU_PORT={UnitPort} CU_USER=cu_{Serial} CU_PASSWORD={Setting("RemoteCentralUserPassword")} CU_SERIAL={Serial}");
			_cloud = Process.Start(new ProcessStartInfo("python3", $"{Path.Combine(Root, "stubs", "cloud", "cloud.py")} {new Uri(Setting("CloudServerUrl")).Port} --user {Email}:{Password} --settings {Config} --relay 127.0.0.1=/run/relay/ssh_host_ed25519_key.pub --amqp http://guest:guest@127.0.0.1:15672/")
			{ UseShellExecute = false, RedirectStandardOutput = true });
			_cloud.StandardOutput.ReadLine();
		}

		public string Setting(string key)
		{
			return XDocument.Load(Config).Descendants("add").Single(x => (string)x.Attribute("key") == key).Attribute("value").Value;
		}

		public void Dispose()
		{
			_cloud.Kill();
			_cloud.WaitForExit();
			Run("relay/stop");
			Run("centralunit/stop", $"CU_DIR={UnitDir} CU_PORT={UnitPort}");
			Run("amqp/stop");
		}

		private void Run(string script, string environment = "")
		{
			using (var process = Process.Start(new ProcessStartInfo("env", $"{environment} bash {Path.Combine(Root, "stubs", script)}") { UseShellExecute = false, RedirectStandardError = true }))
			{
				var error = process.StandardError.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode != 0) throw new InvalidOperationException(script + ": " + error);
			}
		}
	}

	// File > Open location as the program opens it after a sign-in. The program starts (no workspace,
	// nothing stored), the sign-in form at start takes the account (registering this PC as a device), the installation
	// holds the unit, and the main window opens FormRemoteConnection on it (FormInstallationsOfIntegrator's Connect). The
	// form's own workspace registers this PC with the installation for AMQP, the unit's AMQP side
	// (stubs/centralunit/amqp.py) gets the TDS handshake from this PC's login and opens its reverse tunnel to the relay,
	// and the unit's files come through the relay into the work folder: its project opens in the main window, whose
	// workspace is now the form's, in Remote mode.
	public class RemoteConnectionTests : IClassFixture<RemoteStandIns>
	{
		private readonly RemoteStandIns _standIns;

		public RemoteConnectionTests(RemoteStandIns standIns) { _standIns = standIns; }

		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		[Fact]
		public void OpenLocationAfterSignInRegistersThisPcAndOpensTheUnitsProjectThroughTheRelay()
		{
			// As at the program's start: no workspace yet, the stored logins not read yet, none stored,
			WorkspaceContext.Current = null;
			typeof(WorkspaceContext).GetField("_hasStoredCredentialsBeenProcessed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			// and no main window yet: those of earlier tests in this process no longer follow the workspace's cloud service.
			typeof(be.cyladex.nbtfile.DoipEventBroadCast).GetField("PreviewPropertyChanged", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CYLADEX", "PROSOFT"));
			new CredentialStore().ClearPersistancyCloudCredentials();
			new CredentialStore().ClearPersistancyDeviceCredentials();

			var messages = new List<string>();
			var started = DateTime.Now;
			var driver = new UiDriver(() => string.Join(" | ", messages));
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().LastOrDefault();
				if (top is FormLogin && Field<Button>(top, "btnLogin").Enabled)
				{
					Field<Control>(top, "infoTextBox1").Text = RemoteStandIns.Email;
					Field<Control>(top, "txbPassword").Text = RemoteStandIns.Password;
					Field<Button>(top, "btnLogin").PerformClick();
				}
				else if (top != null && top.GetType().Name == "MessageBoxForm")
				{
					messages.Add(Field<string>(top, "msgbox_text"));
					top.Close();
				}
				else if (top is FormRemoteConnection && DateTime.Now - started > TimeSpan.FromSeconds(120)) top.Close();
			};
			driver.Start();
			var main = ProgramUiTests.OpenMainWindow(3);
			var signedIn = WorkspaceContext.Current;
			Process unitSide = null;
			try
			{
				// The project the unit holds: the new one with its unit renamed, saved by the program's writer.
				var unitRoot = RemoteStandIns.UnitDir + "/root";
				var table = signedIn.DoipTableManager.DoipTable;
				table.Centrales[1].Name = "Remote unit";
				Assert.True(((ProsoftWorkspaceContext)signedIn).DoipWriter.WriteToDisk(unitRoot + "/data/log/prosoft/backup.nbt", signedIn.DoipTableManager, signedIn.IconConfigurationRepository));
				table.Centrales[1].Name = "Local unit";
				// The work folder of the form's workspace (named after the program's product) as an earlier open or receive
				// leaves it: a project's backup.nbt in its root.
				var workFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), typeof(FormMain).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product)).FullName;
				Assert.True(((ProsoftWorkspaceContext)signedIn).DoipWriter.WriteToDisk(Path.Combine(workFolder, "backup.nbt"), signedIn.DoipTableManager, signedIn.IconConfigurationRepository));
				// In the unit's folder there, an earlier download of its project that ended part way: longer, no keyword at its end.
				File.WriteAllBytes(Directory.CreateDirectory(Path.Combine(workFolder, RemoteStandIns.Serial)).FullName + "/backup.nbt", new byte[65536]);
				File.WriteAllText(unitRoot + "/cyladex/jprosoft/local.ini", "[central]\nnr=1\nname=Remote unit\n");
				File.WriteAllText(unitRoot + "/cyladex/jprosoft/description.ini", "[description]\nname=Remote\n");

				// The installation with the unit, as Communication > Cloud adds it for the signed-in account.
				var installation = signedIn.CloudService.AddInstallation("Home C", new List<CentralUnitInfo>());
				signedIn.CloudService.AddCentralUnit(installation, new CentralUnitInfo { SerialNumber = int.Parse(RemoteStandIns.Serial), TdsNumber = 10012, IdInProsoft = 1, Password = "unitPassword" });
				installation = signedIn.CloudService.GetInstallation(installation.InstallationId);
				var iid = installation.InstallationId;

				var received = new List<string>();
				unitSide = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"{Path.Combine(_standIns.Root, "stubs", "centralunit", "amqp.py")} {RemoteStandIns.Serial} unitPassword {iid} {RemoteStandIns.UnitPort} /run/relay/unit_key")
				{ UseShellExecute = false, RedirectStandardOutput = true });
				Assert.StartsWith("central unit cu_" + RemoteStandIns.Serial, unitSide.StandardOutput.ReadLine());
				var reader = unitSide.StandardOutput;
				new System.Threading.Thread(() => { string line; while ((line = reader.ReadLine()) != null) lock (received) received.Add(line); }) { IsBackground = true }.Start();

				main.ShowRemoteConnectionForm(installation);

				Assert.Empty(messages);
				var remote = WorkspaceContext.Current;
				Assert.NotSame(signedIn, remote);
				Assert.Equal(ConnectionMode.Remote, remote.ConnectionMode);
				Assert.Equal("Remote unit", remote.DoipTableManager.DoipTable.Centrales[1].Name);
				Assert.Equal(File.ReadAllText(unitRoot + "/cyladex/jprosoft/local.ini"), File.ReadAllText(Path.Combine(((ProsoftWorkspaceContext)remote).WorkFolderService.WorkFolderPath, RemoteStandIns.Serial, "local.ini")));
				var device = remote.CredentialManager.GetAmqpCredentials().UserName;
				lock (received)
				{
					Assert.Contains(received, line => line.StartsWith($"{iid}.1.p_handshake.{device} p_handshake;{iid}.1.ackhandshake.Q.ui_{remote.TdsNumber}_"));
					Assert.Contains(received, line => line.StartsWith($"{iid}.1.request_tunnel"));
				}
			}
			finally
			{
				if (unitSide != null) unitSide.Kill();
				main.Dispose();
				WorkspaceContext.Current.CredentialManager.ForceRemoveCredentials();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}
	}
}
