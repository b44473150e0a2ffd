using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using be.cyladex.prosoft;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Classes.cloud;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Classes.cloud.rest;
using be.cyladex.prosoft.Classes.Exceptions;
using be.cyladex.communication.Exceptions;
using be.cyladex.communication.Extensions;
using RestSharp;
using Xunit;

namespace Tests
{
	// The cloud stand-in (stubs/cloud/cloud.py) on a free port, with one test user and the resource
	// paths of the program's settings (App.config, which the tests run with); wmic's stand-in on
	// PATH for the machine id the device registration sends.
	public class CloudStandIn : IDisposable
	{
		public const string Email = "installer@example.org", Password = "s3cret";
		// The relay server's host key (ed25519 public key, its key bytes 1..32).
		public const string RelayKey = "AAAAC3NzaC1lZDI1NTE5AAAAIAECAwQFBgcICQoLDA0ODxAREhMUFRYXGBkaGxwdHh8g";
		private readonly Process _process;
		private readonly string _keyFile = Path.GetTempFileName();
		public string BaseUrl { get; private set; }
		public Func<string, string> Setting { get; private set; }

		public CloudStandIn()
		{
			var root = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(root, "stubs", "cloud"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
			Environment.SetEnvironmentVariable("PATH", Path.Combine(root, "stubs", "wmic") + ":" + Environment.GetEnvironmentVariable("PATH"));
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			File.WriteAllText(_keyFile, "ssh-ed25519 " + RelayKey + " relay\n");
			var config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			var settings = XDocument.Load(config).Descendants("add").ToDictionary(x => (string)x.Attribute("key"), x => (string)x.Attribute("value"));
			Setting = key => settings[key];
			_process = Process.Start(new ProcessStartInfo("python3", $"{Path.Combine(root, "stubs", "cloud", "cloud.py")} {port} --user {Email}:{Password} --relay 127.0.0.1={_keyFile} --settings {config}")
			{ UseShellExecute = false, RedirectStandardOutput = true });
			_process.StandardOutput.ReadLine();
			BaseUrl = $"http://127.0.0.1:{port}/";
		}

		public void Dispose()
		{
			_process.Kill();
			_process.WaitForExit();
			File.Delete(_keyFile);
		}
	}

	// The cloud jobs through the program's CloudService and CredentialManager, built with the
	// REST clients and resource paths of the program's settings, against the stand-in.
	public class CloudServiceTests : IClassFixture<CloudStandIn>
	{
		private readonly CloudStandIn _cloud;
		private readonly CredentialManager _credentials;
		private readonly CloudService _service;

		public CloudServiceTests(CloudStandIn cloud)
		{
			_cloud = cloud;
			var token = new XsrfTokenSupplier();
			Func<string, string> s = cloud.Setting;
			_credentials = new CredentialManager(new CloudDeviceRestClient(cloud.BaseUrl, s("CloudDeviceResource"), token), int.Parse(s("TdsNumber")));
			_service = new CloudService(_credentials,
				new CloudUserRestClient(cloud.BaseUrl, s("CloudUserResource"), token),
				new CloudInstallationRestClient(cloud.BaseUrl, s("CloudInstallationResource"), token),
				new CloudCentralUnitRestClient(cloud.BaseUrl, s("CloudCentralUnitResource"), s("CloudCentralUnitStatusResource"), token),
				new CloudRelayServerRestClient(cloud.BaseUrl, s("CloudSshRelayServerResource"), s("CloudSshRelayServerFingerResource"), token),
				new CloudServiceSubscriptionDataSourceClient(cloud.BaseUrl, s("CloudServiceSubscriptionResource"), token),
				new CloudInstallationChannelRestClient(cloud.BaseUrl, s("CloudInstallationChannelResource"), token));
		}

		// FormLogin: a wrong password faults with the 401 the form shows as unauthorized; the
		// right one signs in and loads the user.
		[Fact]
		public void SignInRefusesWrongPasswordAndAcceptsRightOne()
		{
			_credentials.SetCloudUserCredentials(new NetworkCredential(CloudStandIn.Email, "wrong"));
			var refused = Assert.Throws<AggregateException>(() => _service.VerifyCurrentCredentialsAsync().Wait());
			Assert.True(refused.InnerExceptions[0].IsBadCredentialsExcecption());
			Assert.Equal("Bad credentials", refused.InnerExceptions[0].Message);
			Assert.Throws<NonValidCredentialsFoundException>(() => _service.GetSystemIntegratorInstallations());

			_credentials.SetCloudUserCredentials(new NetworkCredential(CloudStandIn.Email, CloudStandIn.Password));
			Assert.True(_service.VerifyCurrentCredentialsAsync().Result);
			Assert.Equal(CloudStandIn.Email, _credentials.CloudUser.Email);
		}

		// Signing in registers this PC as a device and later calls use its login; the next start
		// signs in with the stored device login; signing out deletes the device.
		[Fact]
		public void SignInRegistersDeviceWhoseLoginServesNextStartUntilSignOut()
		{
			_credentials.RequestNewDeviceCredentialsOnCloudUserChanged = true;
			_credentials.SetCloudUserCredentials(new NetworkCredential(CloudStandIn.Email, CloudStandIn.Password));
			Assert.True(_service.VerifyCurrentCredentials());
			var device = _credentials.Device;
			Assert.Equal($"ui_{_cloud.Setting("TdsNumber")}_{device.DeviceId}", _credentials.GetCloudCredentials().UserName);

			var nextStart = new CredentialManager(new CloudDeviceRestClient(_cloud.BaseUrl, _cloud.Setting("CloudDeviceResource"), new XsrfTokenSupplier()), int.Parse(_cloud.Setting("TdsNumber")));
			nextStart.SetDeviceCredentials(new NetworkCredential(_credentials.DeviceUserName, _credentials.DevicePassword), device.DeviceId);
			Assert.Equal(Environment.MachineName, nextStart.Device.Name);

			_credentials.ForceRemoveCredentials();
			Assert.Null(_credentials.Device);
			var gone = Assert.ThrowsAny<Exception>(() => nextStart.SetDeviceCredentials(nextStart.GetCloudCredentials(), device.DeviceId));
			Assert.Contains("No device with that authentication", gone.Message);
		}

		// FormInstallation / FormInstallationsOfIntegrator: create an installation, list it, add
		// and delete a central unit, add users and groups, delete the installation.
		[Fact]
		public void InstallationIsListedAndHoldsUnitsUsersAndGroupsUntilDeleted()
		{
			_credentials.SetCloudUserCredentials(new NetworkCredential(CloudStandIn.Email, CloudStandIn.Password));
			Assert.True(_service.VerifyCurrentCredentials());
			var installation = _service.AddInstallation("Home", new List<CentralUnitInfo>());
			Assert.Contains(_service.GetSystemIntegratorInstallations(), i => i.InstallationId == installation.InstallationId && i.Name == "Home");

			var unit = _service.AddCentralUnit(installation, new CentralUnitInfo { SerialNumber = 123456, TdsNumber = 14042, IdInProsoft = 1 });
			Assert.Equal(123456, _service.GetCentralUnitInfo(unit.CentralUnitId).SerialNumber);
			Assert.Single(_service.GetExistingInstallationForSerialAsync("123456").Result);
			_service.DeleteCentralUnitAsync(installation, unit).Wait();
			Assert.Empty(_service.GetInstallation(installation.InstallationId).CentralUnits);

			_service.AddInstallationGroup(installation, new InstallationGroup { Name = "Family", IdInProsoft = 2 });
			_service.AddInstallationUser(installation, new InstallationUser { Name = "Anna", IdInProsoft = 3 });
			Assert.Equal("Family", _service.GetInstallationGroupAsync(installation.InstallationId).Result.Single().Name);
			Assert.Equal("Anna", _service.GetInstallationUsers(installation.InstallationId).Single().Name);

			_service.RemoveInstallation(installation.InstallationId);
			Assert.DoesNotContain(_service.GetSystemIntegratorInstallations(), i => i.InstallationId == installation.InstallationId);
		}

		// The availability poll started after a failed start finds the server through hello.
		[Fact]
		public void AvailabilityPollFindsServerThroughHello()
		{
			Assert.ThrowsAny<Exception>(() => new CloudMetaDataSourceClient("http://127.0.0.1:1/", _cloud.Setting("CloudMetaResource"), _cloud.Setting("CloudHelloResource")).GetCloudDataInfo());
			var poll = new CloudAvailabilityService(new CloudMetaDataSourceClient(_cloud.BaseUrl, _cloud.Setting("CloudMetaResource"), _cloud.Setting("CloudHelloResource")));
			poll.Start(CloudAvailabilityReasons.NetworkProblem);
			for (int i = 0; i < 50 && !poll.IsAvailable; i++) Thread.Sleep(100);
			poll.Stop();
			Assert.True(poll.IsAvailable);
		}

		// The start's load of the stored logins (WorkspaceContext) still reading them when the cloud comes back: the
		// reload waits for it, and the load keeps the store and this PC's device.
		[Fact]
		public void CloudBackDuringTheStartsLoadOfTheStoredLoginsWaitsForIt()
		{
			Func<string, string> s = _cloud.Setting;
			var signIn = new CredentialManager(new CloudDeviceRestClient(_cloud.BaseUrl, s("CloudDeviceResource"), new XsrfTokenSupplier()), int.Parse(s("TdsNumber"))) { RequestNewDeviceCredentialsOnCloudUserChanged = true };
			signIn.SetCloudUserCredentials(new NetworkCredential(CloudStandIn.Email, CloudStandIn.Password));
			signIn.CloudUser = new CloudUserRestClient(_cloud.BaseUrl, s("CloudUserResource"), new XsrfTokenSupplier()).GetUser(signIn.GetUserCredentials());
			var store = new HeldCredentialStore { CloudUser = signIn.GetUserCredentials(), Device = new NetworkCredential(signIn.DeviceUserName, signIn.DevicePassword), DeviceId = signIn.Device.DeviceId };
			var processed = typeof(WorkspaceContext).GetField("_hasStoredCredentialsBeenProcessed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
			var wasProcessed = processed.GetValue(null);
			processed.SetValue(null, true);
			var tables = WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests").DoipTableManager;
			var availability = new CloudAvailabilityService(null) { IsAvailable = false };
			processed.SetValue(null, false);
			try
			{
				new WorkspaceContext(tables, store, _credentials, _service, availability, null, null, null, null, null, null, null, int.Parse(s("TdsNumber")));
				Assert.True(store.Reading.Wait(10000));
				var back = new Thread(() => availability.IsAvailable = true);
				back.Start();
				back.Join(2000);
				var deviceSet = new ManualResetEventSlim();
				_credentials.PropertyChanged += (sender, e) => { if (e.PropertyName == "Device") deviceSet.Set(); };
				store.LetGo.Set();
				Assert.True(back.Join(10000) && deviceSet.Wait(10000));
				Assert.Equal(0, store.Cleared);
				Assert.True(_service.HasValidCloudCredentials);
			}
			finally
			{
				store.LetGo.Set();
				processed.SetValue(null, wasProcessed);
				((IDisposable)tables).Dispose();
			}
		}

		// Stored logins in memory; the first read of the device login waits until it is let go.
		private class HeldCredentialStore : ICredentialStore
		{
			public NetworkCredential CloudUser, Device;
			public long DeviceId;
			public int Cleared, Reads;
			public readonly ManualResetEventSlim Reading = new ManualResetEventSlim(), LetGo = new ManualResetEventSlim();
			public void ClearPersistancyCloudCredentials() { Cleared++; }
			public void ClearPersistancyDeviceCredentials() { Cleared++; }
			public NetworkCredential GetSavedCloudUserCredentials() { return CloudUser; }
			public NetworkCredential GetSavedDeviceCredentials(out long id)
			{
				id = DeviceId;
				if (Interlocked.Increment(ref Reads) == 1) { Reading.Set(); LetGo.Wait(); }
				return Device;
			}
			public bool HasCloudCredentialsStored() { return true; }
			public bool HasDeviceCredentialsStored() { return true; }
			public void SaveCloudUserCredentials(string cloudUserName, string cloudUserPassword) { }
			public void SaveDeviceCredentials(long deviceId, string cloudUserName, string deviceName, string devicePassword) { }
		}
	
		// The remote connection's cloud part: the relay's host key fingerprint as the repository hands it to
		// the SSH host key check (MD5 of the key, as SSH.NET reports it).
		[Fact]
		public void RelayServerFingerprintMatchesItsHostKey()
		{
			_credentials.SetCloudUserCredentials(new NetworkCredential(CloudStandIn.Email, CloudStandIn.Password));
			Assert.True(_service.VerifyCurrentCredentials());
			var relays = new SshRelayServerRepository(_service);
			for (int i = 0; i < 50 && relays["127.0.0.1"] == null; i++) Thread.Sleep(100);

			var finger = relays.GetSshFinger("127.0.0.1", "ssh-ed25519").Split(':').Select(x => Convert.ToByte(x, 16));
			Assert.Equal(System.Security.Cryptography.MD5.Create().ComputeHash(Convert.FromBase64String(CloudStandIn.RelayKey)), finger);
		}

		// The remote connection's cloud part: registering for AMQP asks for the installation's channel of
		// this device; the first time the cloud has none and the channel is created, then found.
		[Fact]
		public void ChannelOfDeviceIsCreatedOnceThenFound()
		{
			_credentials.RequestNewDeviceCredentialsOnCloudUserChanged = true;
			_credentials.SetCloudUserCredentials(new NetworkCredential(CloudStandIn.Email, CloudStandIn.Password));
			Assert.True(_service.VerifyCurrentCredentials());
			var installation = _service.AddInstallation("Remote", new List<CentralUnitInfo>());

			var created = _service.AddChannelInfo(installation, _credentials.Device);
			var found = _service.AddChannelInfo(installation, _credentials.Device);

			Assert.Equal(created.ChannelInfoId, found.ChannelInfoId);
			Assert.Equal(_credentials.Device.DeviceId, found.Device.DeviceId);
			_credentials.ForceRemoveCredentials();
		}
	
		// The remote connection's cloud part: the tunnel the central unit posted to the cloud reaches the
		// reverse-tunnel connection through SshTunnelService, and deleting it leaves no valid info.
		[Fact]
		public void TunnelPostedByUnitIsGivenToProgramUntilDeleted()
		{
			_credentials.SetCloudUserCredentials(new NetworkCredential(CloudStandIn.Email, CloudStandIn.Password));
			Assert.True(_service.VerifyCurrentCredentials());
			var installation = _service.AddInstallation("Tunnel", new List<CentralUnitInfo>());
			var unit = _service.AddCentralUnit(installation, new CentralUnitInfo { SerialNumber = 123457, TdsNumber = 14042, IdInProsoft = 1, Password = "unitPassword" });

			// The central unit's side: sign in with its password, post its reverse tunnel.
			var unitClient = new RestClient(_cloud.BaseUrl);
			var token = unitClient.Execute(new RestRequest(_cloud.Setting("CloudMetaResource") + _cloud.Setting("CloudHelloResource"))).Cookies.First(c => c.Name == "XSRF-TOKEN").Value;
			var post = new RestRequest(_cloud.Setting("CloudCentralUnitResource") + "ssh_tunnel/", Method.POST) { Credentials = new NetworkCredential("cu_123457", "unitPassword") };
			post.AddHeader("X-XSRF-TOKEN", token);
			post.AddCookie("XSRF-TOKEN", token);
			post.AddJsonBody(new { sshTunnelHost = "127.0.0.1", sshTunnelPort = 40022 });
			Assert.Equal(HttpStatusCode.OK, unitClient.Execute(post).StatusCode);

			var tunnels = new SshTunnelService(_service);
			var info = tunnels.GetSshTunnelInfo(unit.CentralUnitId).Validate(null);
			Assert.Equal("127.0.0.1", info.SshRelayServerName);
			Assert.Equal(40022, info.SshRelayServerPort);
			Assert.True(_service.IsCentralUnitConnectedToCloud(unit.CentralUnitId));

			tunnels.DeleteSshTunnelInfo(unit.CentralUnitId);
			Assert.Throws<InvalidTunnelInfoException>(() => tunnels.GetSshTunnelInfo(unit.CentralUnitId).Validate(null));
		}
	}
}
