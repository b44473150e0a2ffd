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
	// settings' AmqpServerPort, installed first if missing) and the cloud stand-in on the settings'
	// CloudServerUrl, keeping the broker's exchanges and logins (--amqp). Stopped after.
	public sealed class RemoteStandIns : IDisposable
	{
		public const string Email = "remote@example.org", Password = "s3cret";
		public readonly string Root;
		private readonly Process _cloud;

		public RemoteStandIns()
		{
			Root = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(Root, "stubs", "amqp"))) Root = Path.GetDirectoryName(Root.TrimEnd('/'));
			Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs", "wmic") + ":" + Environment.GetEnvironmentVariable("PATH"));
			Run("bash", Path.Combine(Root, "stubs", "amqp", "start"));
			var config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			var url = new Uri(XDocument.Load(config).Descendants("add").Single(x => (string)x.Attribute("key") == "CloudServerUrl").Attribute("value").Value);
			_cloud = Process.Start(new ProcessStartInfo("python3", $"{Path.Combine(Root, "stubs", "cloud", "cloud.py")} {url.Port} --user {Email}:{Password} --settings {config} --amqp http://guest:guest@127.0.0.1:15672/")
			{ UseShellExecute = false, RedirectStandardOutput = true });
			_cloud.StandardOutput.ReadLine();
		}

		public void Dispose()
		{
			_cloud.Kill();
			_cloud.WaitForExit();
			Run("bash", Path.Combine(Root, "stubs", "amqp", "stop"));
		}

		private static void Run(string file, string args)
		{
			using (var process = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardError = true }))
			{
				var error = process.StandardError.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode != 0) throw new InvalidOperationException(args + ": " + error);
			}
		}
	}

	// Issue 15: "Open location" as FormRemoteConnection joins the program's classes: a workspace of the
	// factory in Remote mode holding the cloud installation, RegisterAmqpService asking the cloud for
	// this device's channel, then ConnectionFactory's TDS connection for the unit (internal, so reached
	// by reflection) over the broker to the unit's AMQP side (stubs/centralunit/amqp.py).
	public class Part015Tests : IClassFixture<RemoteStandIns>
	{
		private readonly RemoteStandIns _standIns;

		public Part015Tests(RemoteStandIns standIns) { _standIns = standIns; }

		[Fact]
		public void AmqpConnectionReachesUnitThroughBrokerAndHandshakeCompletes()
		{
			using (var workspace = WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests"))
			{
				workspace.ConnectionMode = ConnectionMode.Remote;
				workspace.CredentialManager.RequestNewDeviceCredentialsOnCloudUserChanged = true;
				workspace.CredentialManager.SetCloudUserCredentials(new NetworkCredential(RemoteStandIns.Email, RemoteStandIns.Password));
				Assert.True(workspace.CloudService.VerifyCurrentCredentials());
				var installation = workspace.CloudService.AddInstallation("Remote", new List<CentralUnitInfo>());
				workspace.CloudService.AddCentralUnit(installation, new CentralUnitInfo { SerialNumber = 123456789, TdsNumber = 14042, IdInProsoft = 1, Password = "unitPassword" });
				workspace.Installation = workspace.CloudService.GetInstallation(installation.InstallationId);

				var unit = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"{Path.Combine(_standIns.Root, "stubs", "centralunit", "amqp.py")} 123456789 unitPassword {installation.InstallationId}")
				{ UseShellExecute = false, RedirectStandardOutput = true });
				try
				{
					Assert.StartsWith("central unit cu_123456789", unit.StandardOutput.ReadLine());
					workspace.RegisterAmqpService.RegisterToAmqp();
					var create = typeof(ConnectionFactory).GetMethod("GetTdsCentralConnection", BindingFlags.NonPublic | BindingFlags.Static);
					var manager = (ITdsConnectionService)create.Invoke(null, new object[] { workspace, ConnectionMode.Remote, null, workspace.TdsNumber, 1 });
					Assert.IsType<TdsAmqpConnectionManager>(manager);

					var handshake = unit.StandardOutput.ReadLine();
					Assert.StartsWith($"{installation.InstallationId}.1.p_handshake.{workspace.CredentialManager.GetAmqpCredentials().UserName} p_handshake;{installation.InstallationId}.1.ackhandshake.Q.ui_{workspace.TdsNumber}_", handshake);
					for (int i = 0; i < 100 && manager.ConnectionStatus != ConnectionStatus.Running; i++) Thread.Sleep(100);
					Assert.Equal(ConnectionStatus.Running, manager.ConnectionStatus);
					Assert.StartsWith($"{installation.InstallationId}.1.kal.", unit.StandardOutput.ReadLine());
					manager.Dispose();
				}
				finally
				{
					unit.Kill();
					workspace.CredentialManager.ForceRemoveCredentials();
				}
			}
		}
	}
}
