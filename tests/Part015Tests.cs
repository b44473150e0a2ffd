using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using be.cyladex.communication;
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.socket;
using be.cyladex.prosoft;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Communication;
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

	// Issue 15: "Open location" as FormRemoteConnection joins the program's classes: a workspace of the
	// factory in Remote mode holding the cloud installation with its unit, RegisterAmqpService asking the
	// cloud for this device's channel, then ConnectionFactory's connections for the unit, over the broker
	// to the unit's AMQP side (stubs/centralunit/amqp.py) and through the relay to its SSH side.
	public class Part015Tests : IClassFixture<RemoteStandIns>
	{
		private readonly RemoteStandIns _standIns;

		public Part015Tests(RemoteStandIns standIns) { _standIns = standIns; }

		// Signs in (registering this PC as a device), adds an installation with the unit, starts the
		// unit's AMQP side and registers for AMQP, as FormRemoteConnection does before connecting.
		private IWorkspaceContext OpenLocation(string serial, out CentralUnitInfo unit, out Process unitSide)
		{
			var workspace = WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			workspace.ConnectionMode = ConnectionMode.Remote;
			workspace.CredentialManager.RequestNewDeviceCredentialsOnCloudUserChanged = true;
			workspace.CredentialManager.SetCloudUserCredentials(new NetworkCredential(RemoteStandIns.Email, RemoteStandIns.Password));
			Assert.True(workspace.CloudService.VerifyCurrentCredentials());
			var installation = workspace.CloudService.AddInstallation("Remote " + serial, new List<CentralUnitInfo>());
			workspace.CloudService.AddCentralUnit(installation, new CentralUnitInfo { SerialNumber = int.Parse(serial), TdsNumber = 14042, IdInProsoft = 1, Password = "unitPassword" });
			workspace.Installation = workspace.CloudService.GetInstallation(installation.InstallationId);
			unit = workspace.Installation.CentralUnits.Single();

			unitSide = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"{Path.Combine(_standIns.Root, "stubs", "centralunit", "amqp.py")} {serial} unitPassword {installation.InstallationId} {RemoteStandIns.UnitPort} /run/relay/unit_key")
			{ UseShellExecute = false, RedirectStandardOutput = true });
			Assert.StartsWith("central unit cu_" + serial, unitSide.StandardOutput.ReadLine());
			workspace.RegisterAmqpService.RegisterToAmqp();
			return workspace;
		}

		private void Close(IWorkspaceContext workspace, Process unitSide)
		{
			unitSide.Kill();
			workspace.CredentialManager.ForceRemoveCredentials();
			workspace.Dispose();
		}

		// The TDS connection (ConnectionFactory's AMQP branch; internal, so reached by reflection) sends
		// the handshake through the broker; the unit acks it and the connection runs and keeps alive.
		// No licence is asked on AMQP.
		[Fact]
		public void AmqpConnectionReachesUnitThroughBrokerAndHandshakeCompletes()
		{
			CentralUnitInfo unit;
			Process unitSide;
			var workspace = OpenLocation("123456788", out unit, out unitSide);
			try
			{
				var iid = workspace.Installation.InstallationId;
				var create = typeof(ConnectionFactory).GetMethod("GetTdsCentralConnection", BindingFlags.NonPublic | BindingFlags.Static);
				var manager = (ITdsConnectionService)create.Invoke(null, new object[] { workspace, ConnectionMode.Remote, null, workspace.TdsNumber, unit.IdInProsoft });
				Assert.IsType<TdsAmqpConnectionManager>(manager);

				Assert.StartsWith($"{iid}.1.p_handshake.{workspace.CredentialManager.GetAmqpCredentials().UserName} p_handshake;{iid}.1.ackhandshake.Q.ui_{workspace.TdsNumber}_", unitSide.StandardOutput.ReadLine());
				for (int i = 0; i < 100 && manager.ConnectionStatus != ConnectionStatus.Running; i++) Thread.Sleep(100);
				Assert.Equal(ConnectionStatus.Running, manager.ConnectionStatus);
				Assert.StartsWith($"{iid}.1.kal.", unitSide.StandardOutput.ReadLine());
				manager.Dispose();
			}
			finally { Close(workspace, unitSide); }
		}

		// The SSH connection (ConnectionFactory's AMQP branch): asked over AMQP, the unit opens its
		// reverse tunnel to the relay and posts it to the cloud; the program forwards through the relay
		// (its host key pinned to the cloud's fingerprint), checks the unit's serial number and
		// receives the unit's project.
		[Fact]
		public void ProjectOfUnitComesThroughRelayTunnel()
		{
			CentralUnitInfo unit;
			Process unitSide;
			var workspace = OpenLocation(RemoteStandIns.Serial, out unit, out unitSide);
			try
			{
				var unitRoot = RemoteStandIns.UnitDir + "/root";
				File.WriteAllText(unitRoot + "/cyladex/jprosoft/local.ini", "[central]\nnr=1\nname=Remote\n");
				File.WriteAllText(unitRoot + "/cyladex/jprosoft/description.ini", "[description]\nname=Remote\n");
				File.WriteAllBytes(unitRoot + "/data/log/prosoft/backup.nbt", new byte[] { 0x50, 0x4B, 0x05, 0x06, 0, 0, 0, 0 });
				using (var connection = (ReverseTunnelSshConnectionManager)ConnectionFactory.GetCentralConnection(workspace, workspace.ConnectionMode, workspace.CloudService, unit.IdInProsoft, unit))
				{
					var dir = Path.Combine(Path.GetTempPath(), "p015-" + Guid.NewGuid().ToString("N"));
					Directory.CreateDirectory(dir);
					connection.GetNbtFileFromCentralAsync(dir, new CentralConnectionStatusInfo()).Wait();

					Assert.Equal(File.ReadAllText(unitRoot + "/cyladex/jprosoft/local.ini"), File.ReadAllText(Path.Combine(dir, "local.ini")));
					Assert.Equal(File.ReadAllBytes(unitRoot + "/data/log/prosoft/backup.nbt"), File.ReadAllBytes(Path.Combine(dir, "backup.nbt")));
					Assert.Equal(ConnectionMode.Tunnel, connection.ConnectionInfo.ConnectionMode);
				}
			}
			finally { Close(workspace, unitSide); }
		}
	}
}
