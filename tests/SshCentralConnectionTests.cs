using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using be.cyladex.communication;
using be.cyladex.communication.socket;
using ICSharpCode.SharpZipLib.Zip;
using Renci.SshNet.Common;
using Xunit;

namespace Tests
{
	// Starts the central unit stand-in (stubs/centralunit/start: sshd on 127.0.0.1:55955, the
	// unit's tree under /run/centralunit/root) for the tests of this class, and stops it after.
	public sealed class CentralUnitStandIn : IDisposable
	{
		public const string UnitRoot = "/run/centralunit/root";

		public CentralUnitStandIn() { Run("start"); }

		public void Dispose() { Run("stop"); }

		private static void Run(string script)
		{
			var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (dir != null && !File.Exists(Path.Combine(dir.FullName, "stubs", "centralunit", script)))
				dir = dir.Parent;
			if (dir == null) throw new FileNotFoundException("stubs/centralunit/" + script);
			var info = new ProcessStartInfo("bash", Path.Combine(dir.FullName, "stubs", "centralunit", script)) { UseShellExecute = false, RedirectStandardError = true };
			using (var process = Process.Start(info))
			{
				var error = process.StandardError.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode != 0) throw new InvalidOperationException("stubs/centralunit/" + script + ": " + error);
			}
		}
	}

	// The communication library's SSH connection to a central unit, as the program opens it for transmit, receive and logs
	// (ConnectionFactory.GetSshCentralConnection): the project's unit address and SSH port (a
	// CentralUnit's PortNr, 55955 by default) and the login from the program's settings.
	public class SshCentralConnectionTests : IClassFixture<CentralUnitStandIn>
	{
		private static SshCentralConnection Connect()
		{
			var settings = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Descendants("add").ToDictionary(x => (string)x.Attribute("key"), x => (string)x.Attribute("value"));
			var login = new NetworkCredential(settings["CentralUserName"], settings["CentralPassword"]);
			return new SshCentralConnection("127.0.0.1", 55955, login, false, null, 1);
		}

		private static string NewFolder()
		{
			var dir = Path.Combine(Path.GetTempPath(), "prosoft-unit-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		// Receive from a unit that holds no project: local.ini is required, so the SCP error
		// comes through instead of an empty project.
		[Fact]
		public void ReceiveWithoutProjectOnTheUnitFails()
		{
			using (var connection = Connect())
			{
				connection.GetSshClient(new CentralConnectionStatusInfo()).RunCommand("rm -f /cyladex/jprosoft/local.ini");
				var error = Assert.Throws<AggregateException>(() => connection.GetNbtFileFromCentralAsync(NewFolder(), new CentralConnectionStatusInfo()).Wait());
				Assert.IsType<ScpException>(error.InnerException);
			}
		}

		// Receive from a unit that keeps its backup.nbt (the project) only in /data/prosoft, the second
		// place looked at: the backup comes with the other files.
		[Fact]
		public void ReceiveTakesTheBackupFromItsSecondPlace()
		{
			string root = CentralUnitStandIn.UnitRoot, dir = NewFolder();
			File.WriteAllText(root + "/cyladex/jprosoft/local.ini", "[central]\nnr=1\n");
			File.WriteAllText(root + "/cyladex/jprosoft/description.ini", "[description]\n");
			File.Delete(root + "/data/log/prosoft/backup.nbt");
			File.WriteAllBytes(root + "/data/prosoft/backup.nbt", new byte[] { 1, 2, 3 });
			try
			{
				using (var connection = Connect())
					connection.GetNbtFileFromCentralAsync(dir, new CentralConnectionStatusInfo()).Wait();
				Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dir, "backup.nbt")));
			}
			finally
			{
				File.Delete(root + "/data/prosoft/backup.nbt");
				File.Delete(root + "/cyladex/jprosoft/description.ini");
				File.Delete(root + "/cyladex/jprosoft/local.ini");
			}
		}

		// The unit's logs: today's log goes into the zip, the logs of past days into the doip
		// log folder (year/month/doip-day.log), found through getlogdiroutput.sh.
		[Fact]
		public void LogsOfTheUnitAreRead()
		{
			var dir = NewFolder();
			var doipLogs = Path.Combine(dir, "doip");
			using (var connection = Connect())
			using (var logs = new CentralUnitLogService(connection, dir, doipLogs, 120))
			{
				var zip = Path.Combine(dir, "logs.zip");
				Assert.Equal(CentralUnitLogService.LOG_SUCCES, logs.GetLogs(zip, int.MaxValue, new LogServiceStatusInfo()));

				using (var archive = new ZipFile(zip))
				{
					var today = archive.GetEntry("today.log");
					Assert.NotNull(today);
					Assert.Equal(File.ReadAllText(CentralUnitStandIn.UnitRoot + "/cyladex/httpdir/gui_data/templog/doip.log"), new StreamReader(archive.GetInputStream(today)).ReadToEnd());
					Assert.NotNull(archive.GetEntry("cyladex.log"));
				}
				Assert.Equal(File.ReadAllText(CentralUnitStandIn.UnitRoot + "/cyladex/httpdir/gui_data/2025/06/doip-15.log"), File.ReadAllText(Path.Combine(doipLogs, "2025", "06", "doip-15.log")));
				Assert.True(File.Exists(Path.Combine(doipLogs, "2025", "06", "doip-14.log")));
			}
		}

		// Factory reset: the unit is told in /boot (moved there through sudo) where to report its
		// progress (this PC, UDP 6666) and which image to reset from.
		[Fact]
		public void FactoryResetLeavesItsOrdersInBoot()
		{
			using (var connection = Connect())
				connection.StartFactoryReset("127.0.0.1").Wait();
			Assert.Equal("127.0.0.1:6666", File.ReadAllText(CentralUnitStandIn.UnitRoot + "/boot/network_console.txt"));
			Assert.True(File.Exists(CentralUnitStandIn.UnitRoot + "/boot/factory_reset.txt"));
		}

		// The unit's identity and OS: getsn.sh prints "SN:<serial>" (the prefix is cut),
		// getdoipid.sh the doip GUID; /etc/os-release names a G3 unit and dates its OS in
		// VERSION_ID (third '-' part), which decides the log and reset paths.
		[Fact]
		public void UnitIdentityAndOsComeFromTheUnit()
		{
			using (var connection = Connect())
			{
				Assert.Equal(File.ReadAllText(CentralUnitStandIn.UnitRoot + "/sys/devices/soc0/serial_number").Trim(), connection.GetSerialNumber());
				Assert.Equal(Guid.Parse(File.ReadAllText(CentralUnitStandIn.UnitRoot + "/cyladex/system/doipid")), connection.GetDoipIdentifier());
				Assert.True(connection.IsG3Central().Result);
				Assert.Equal(CentralUnitOSVersion.G3, connection.GetCentralUnitOSVersion());
				Assert.Equal(new DateTime(2024, 1, 15), connection.GetCentralUnitOsVersionDateAsync().Result);
			}
		}
	}
}
