using System;
using System.IO;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Classes.Exceptions;
using Xunit;

namespace Tests
{
	// The program's workspace and services: the credential store the workspace loads at start.
	// The store writes cloud.ini and device.ini under the machine's common application data
	// folder, the same files the program uses, so every test leaves them cleared.
	public class CredentialStoreTests
	{
		private static void EnsureStoreFolder()
		{
			Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CYLADEX", "PROSOFT"));
		}

		// The cloud login and the device login are protected (DPAPI; Mono's managed
		// ProtectedData on Linux) and read back as saved; clearing removes them. Both
		// passwords hold ';', the separator of the stored pairs.
		[Fact]
		public void CredentialStoreKeepsCloudAndDeviceLoginsUntilCleared()
		{
			EnsureStoreFolder();
			var store = new CredentialStore();
			try
			{
				store.SaveCloudUserCredentials("installer@example.org", "pa;ss;word");
				store.SaveDeviceCredentials(42, "installer@example.org", "ui_15000_42", "device;Pass;word");

				var cloud = store.GetSavedCloudUserCredentials();
				long id;
				var device = store.GetSavedDeviceCredentials(out id);

				Assert.Equal("installer@example.org", cloud.UserName);
				Assert.Equal("pa;ss;word", cloud.Password);
				Assert.Equal("ui_15000_42", device.UserName);
				Assert.Equal("device;Pass;word", device.Password);
				Assert.Equal(42, id);
				Assert.DoesNotContain("device;Pass;word", File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CYLADEX", "PROSOFT", "device.ini")));
			}
			finally
			{
				store.ClearPersistancyCloudCredentials();
				store.ClearPersistancyDeviceCredentials();
			}

			Assert.False(store.HasCloudCredentialsStored());
			Assert.Null(store.GetSavedCloudUserCredentials());
		}

		// A device login belongs to the cloud user that stored it: another user gets the
		// mismatch, with the stored device id.
		[Fact]
		public void DeviceLoginOfAnotherCloudUserIsRefused()
		{
			EnsureStoreFolder();
			var store = new CredentialStore();
			try
			{
				store.SaveCloudUserCredentials("first@example.org", "one");
				store.SaveDeviceCredentials(7, "first@example.org", "ui_15000_7", "two");
				store.SaveCloudUserCredentials("second@example.org", "three");

				long id;
				var ex = Assert.Throws<StoredDeviceCredentialsMissMatchException>(() => store.GetSavedDeviceCredentials(out id));
				Assert.Equal(7, ex.SavedDeviceId);
				Assert.Equal("first@example.org", ex.SavedCloudUserAttachedToDevice);
			}
			finally
			{
				store.ClearPersistancyCloudCredentials();
				store.ClearPersistancyDeviceCredentials();
			}
		}

		// A device login left behind once the cloud login is cleared belongs to no user: none is
		// given.
		[Fact]
		public void DeviceLoginWithoutACloudLoginIsNotGiven()
		{
			EnsureStoreFolder();
			var store = new CredentialStore();
			try
			{
				store.SaveCloudUserCredentials("first@example.org", "one");
				store.SaveDeviceCredentials(7, "first@example.org", "ui_15000_7", "two");
				store.ClearPersistancyCloudCredentials();

				long id;
				Assert.Null(store.GetSavedDeviceCredentials(out id));
				Assert.Equal(0, id);
			}
			finally
			{
				store.ClearPersistancyCloudCredentials();
				store.ClearPersistancyDeviceCredentials();
			}
		}
	}
}
