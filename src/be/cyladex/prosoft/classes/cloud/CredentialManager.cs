using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Subjects;
using System.Security.Cryptography;
using be.cyladex.communication;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.cloud
{
    /// <summary>
    /// Holds the cloud user, device, central, remote central and SSH relay credentials. Changing
    /// the cloud user or device can delete or add a device in the cloud, synchronously on the
    /// calling thread.
    /// </summary>
    public class CredentialManager : ICredentialManager, INotifyPropertyChanged, IDisposable, ILogProvider
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Late subscribers still receive entries logged in the last 30 seconds. Older entries are
        /// dropped from the replay buffer.
        /// </summary>
        private ReplaySubject<LogEntry> _relayLogStream = new ReplaySubject<LogEntry>(TimeSpan.FromSeconds(30)); //30 sec replay buffer window

        /// <summary>Used as a local cache to contain the active cloud user credentials</summary>
        // CloudUser
        private string _cloudUserName;
        private string _cloudUserPassword;
        private User _cloudUser;

        // DeviceInfo
        private DeviceInfo _device;
        private string _deviceUserName;
        private string _devicePassword;
        private int _tdsNumber;
        private const int _randomDevicePasswordLength = 16;

        private static char[] _validRandomCharacters = "abchefghjkmnpqrstuvwxyz0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ@&\"'(stop)$*%=+:/;.,?<>#".ToCharArray();

        /// <summary>Creates a new instance of the <see cref="CredentialManager"/> class.</summary>
        /// <param name="cloudDeviceDataSourceClient">An instance of the cloud device client.</param>
        /// <param name="tdsNumber">TDS Site ID Number.</param>
        public CredentialManager(ICloudDeviceDataSourceClient cloudDeviceDataSourceClient, int tdsNumber)
        {
            // Each setting falls back to its built-in default when the key is missing or empty, so
            // an empty credential can never be configured.
            CentralUserName = ConfigurationManager.AppSettings["CentralUserName"];
            if (string.IsNullOrEmpty(CentralUserName))
                CentralUserName = Constants.DefaultCentralUserName;
            CentralUserPassword = ConfigurationManager.AppSettings["CentralPassword"];
            if (string.IsNullOrEmpty(CentralUserPassword))
                CentralUserPassword = Constants.DefaultCentralPassword;
            SshRelayServerUserName = ConfigurationManager.AppSettings["SshRelayServerUserName"];
            if (string.IsNullOrEmpty(SshRelayServerUserName))
                SshRelayServerUserName = Constants.DefaultSshRelayServerUserName;
            SshRelayServerPassword = ConfigurationManager.AppSettings["SshRelayServerPassword"];
            if (string.IsNullOrEmpty(SshRelayServerPassword))
                SshRelayServerPassword = Constants.DefaultSshRelayServerPassword;
            RemoteCentralUserPassword = ConfigurationManager.AppSettings["RemoteCentralUserPassword"];
            if (string.IsNullOrEmpty(RemoteCentralUserPassword))
                RemoteCentralUserPassword = Constants.DefaultRemoteCentralPassword;

            // Used in the device user name and sent with every new device registration.
            _tdsNumber = tdsNumber;
            CloudDeviceDataSourceClient = cloudDeviceDataSourceClient;
        }

        /// <summary>
        /// Gets a data stream that can be used by other objects to receive new log objects
        /// </summary>
        public IObservable<LogEntry> LogStream
        {
            get { return _relayLogStream; }
        }

        /// <summary>
        /// Gets or Sets a boolean indication for the DeviceManager to request a new device on cloud user change
        /// </summary>
        public bool RequestNewDeviceCredentialsOnCloudUserChanged { get; set; }
        private string CentralUserName { get; set; }
        private string CentralUserPassword { get; set; }
        private string RemoteCentralUserPassword { get; set; }
        /// <summary>Gets or sets the username used to connect to the ssh reverse connection relay server</summary>
        private string SshRelayServerUserName { get; set; }
        /// <summary>Gets or sets the password used to connect to the ssh reverse connection relay server</summary>
        private string SshRelayServerPassword { get; set; }

        /// <summary>Gets the active device</summary>
        public DeviceInfo Device
        {
            get
            {
                return _device;
            }
            private set
            {
                // Assigning an equal value skips the cloud delete and the change notification.
                if (_device == value)
                {
                    // no change
                    return;
                }

                // The old device is deleted while _device still refers to it. Only then is it
                // replaced, and listeners are notified last.
                BeforeDeviceChanged();
                _device = value;
                AfterDeviceChanged();
                OnPropertyChanged(nameof(Device));
            }
        }

        /// <summary>Gets or sets the active cloud user</summary>
        public User CloudUser
        {
            get
            {
                return _cloudUser;
            }

            set
            {
                if (_cloudUser == value)
                {
                    // no change
                    return;
                }

                // Before runs with the old user still set, and may clear and delete the device.
                // After runs once the new user is stored. If requesting a new device throws, the
                // new user stays assigned and no notification is raised.
                BeforeCloudUserChanged();
                _cloudUser = value;
                AfterCloudUserChanged();
                OnPropertyChanged(nameof(CloudUser));
            }
        }

        /// <summary>Gets the cloud user password</summary>
        public string CloudUserPassword
        {
            get
            {
                return _cloudUserPassword;
            }

            private set
            {
                if (_cloudUserPassword == value)
                {
                    // Do nothing
                    return;
                }

                // Store value
                _cloudUserPassword = value;

                // Notify
                OnPropertyChanged(nameof(CloudUserPassword));
            }
        }

        /// <summary>Gets the cloud user name</summary>
        public string CloudUserName
        {
            get
            {
                return _cloudUserName;
            }

            private set
            {
                if (_cloudUserName == value)
                {
                    // Do nothing
                    return;
                }

                // Store value
                _cloudUserName = value;

                // Notify
                OnPropertyChanged(nameof(CloudUserName));
            }
        }

        /// <summary>Gets the device username</summary>
        public string DeviceUserName
        {
            get
            {
                return _deviceUserName;
            }

            private set
            {
                _deviceUserName = value;
            }
        }

        /// <summary>Gets the device password</summary>
        public string DevicePassword
        {
            get
            {
                return _devicePassword;
            }

            private set
            {
                _devicePassword = value;
            }
        }

        /// <summary>Gets or sets a reference to a cloud device data source client</summary>
        private ICloudDeviceDataSourceClient CloudDeviceDataSourceClient { get; set; }

        /// <summary> Dispose the credential manager object.</summary>
        public void Dispose()
        {
        }

        /// <summary> Gets invoked to remove the current associated cloud user credentials</summary>
        public void ForceRemoveCredentials()
        {
            // Only the user object is cleared. The stored user name and password are kept.
            _relayLogStream.OnNext(new LogEntry(Origin.PROSOFT, "Credentials", GetType().Name, string.Format("Recieved request to purge the current credenials for user {0}", CloudUserName), EventLogEntryType.Information));
            // Deletes the device when RequestNewDeviceCredentialsOnCloudUserChanged is set,
            // through BeforeCloudUserChanged.
            CloudUser = null;
        }

        /// <summary> Generates a random password</summary>
        /// <returns>A random password, based on the alphabet of the <see cref="_validRandomCharacters"/> field</returns>
        public static string GenerateRandomDeviceUserPassword(int length)
        {
            int index;
            // A length of zero or less returns an empty string.
            string password = "";
            byte[] buffer = new byte[4];
            // Four fresh random bytes per character. The unsigned remainder keeps the index
            // non-negative and below the array length, so a length of 16 yields 16 characters.
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                for (int i = 0; i < length; i++)
                {
                    random.GetBytes(buffer);
                    index = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)(_validRandomCharacters.Length - 1));
                    password = password + _validRandomCharacters[index].ToString();
                }
            }
            return password;
        }

        /// <summary>Gets the network credential object that should be used to connect to the AMQP channels</summary>
        public NetworkCredential GetAmqpCredentials()
        {
            return GetDeviceCredentials();
        }

        /// <summary>Gets the device credentials</summary>
        private NetworkCredential GetDeviceCredentials()
        {
            return new NetworkCredential(DeviceUserName, DevicePassword);
        }

        /// <summary>Gets the network credential object that should be used to call the device information</summary>
        public NetworkCredential GetCentralCredentials()
        {
            return new NetworkCredential(CentralUserName, CentralUserPassword);
        }

        /// <summary>Gets the network credential object that should be used to call the device information for the given central</summary>
        public NetworkCredential GetRemoteCentalCredentials(string serialNumber)
        {
            // One shared password for all remote centrals. The user name is derived from the
            // serial, e.g. "12345" gives "cu_12345".
            return new NetworkCredential("cu_" + serialNumber, RemoteCentralUserPassword);
        }

        /// <summary>Gets the network credential object that should be used to call device information</summary>
        /// <returns>The device credentials if the device userdata is not null, otherwise the user credentials</returns>
        public NetworkCredential GetCloudCredentials()
        {
            // Falls back to the user credentials when either device field is null or empty, such
            // as before registration or after the device was cleared.
            if (string.IsNullOrEmpty(_deviceUserName) || string.IsNullOrEmpty(_devicePassword))
                return GetUserCredentials();
            return GetDeviceCredentials();
        }

        /// <summary>Gets the user credentials</summary>
        public NetworkCredential GetUserCredentials()
        {
            return new NetworkCredential(CloudUserName, CloudUserPassword);
        }

        /// <summary>Gets the network credential used to connect to the ssh reverse connection relay server</summary>
        public NetworkCredential GetSshRelayServerCredentials()
        {
            return new NetworkCredential(SshRelayServerUserName, SshRelayServerPassword);
        }

        /// <summary> Returns wether or not the cloud user credentials are valid (not empty).</summary>
        /// <returns> True if <see cref="CloudUserName"/> and <see cref="CloudUserPassword"/> are valid, otherwise False</returns>
        public bool HasCloudUserCredentialsAvailable()
        {
            if (CloudUserName == null || CloudUserName.Equals(string.Empty))
                return false;
            if (CloudUserPassword == null || CloudUserPassword.Equals(string.Empty))
                return false;

            return true;
        }

        /// <summary> Gets the actual requesting of a new device credentials </summary>
        private void RequestNewDeviceCredentials()
        {
            // The locally generated password is only sent with the request. The stored
            // DevicePassword is the one returned by the server.
            string generatedPassword = GenerateRandomDeviceUserPassword(_randomDevicePasswordLength);
            DeviceInfo info = new DeviceInfo
            {
                Name = Environment.MachineName,
                User = CloudUser,
                TdsNumber = _tdsNumber,
                Password = generatedPassword,
                MachineIdentifier = GetMachineUUID()
            };
            // Authorised with the user credentials. If this call throws, the device fields are
            // left unchanged.
            DeviceInfo registeredDevice = CloudDeviceDataSourceClient.AddDevice(info, GetUserCredentials());
            // Example: TDS number 42 and device id 7 give "ui_42_7".
            DeviceUserName = string.Format("ui_{0}_{1}", _tdsNumber, registeredDevice.DeviceId);
            DevicePassword = registeredDevice.Password;
            Device = registeredDevice;
        }

        /// <summary> Sets the device credentials with the specified username and password which are send from an external source without checking the server</summary>
        public void SetCloudUserCredentials(NetworkCredential credential)
        {
            // credential must not be null. Identical credentials return early, so the current user
            // and device are kept.
            if (credential.UserName == CloudUserName && credential.Password == CloudUserPassword)
            {
                // No change
                return;
            }
            CloudUserName = credential.UserName;
            CloudUserPassword = credential.Password;
            // Raised once for the pair, on top of the per-property notifications. Listeners must
            // match this exact name.
            OnPropertyChanged("CloudUserCredentials");
            // Clearing the user forces it to be resolved again. With auto-request on, this also
            // deletes the current device.
            CloudUser = null;
        }

        /// <summary> Sets the device credentials and id based on the specified credentials and id send from an external source without checking the server</summary>
        public void SetDeviceCredentials(NetworkCredential credential, long id)
        {
            // Stored first so GetDeviceDetails is authorised with them. If the lookup throws,
            // these credentials stay stored while Device is unchanged.
            DeviceUserName = credential.UserName;
            DevicePassword = credential.Password;
            Device = CloudDeviceDataSourceClient.GetDeviceDetails(id, GetDeviceCredentials());
            _relayLogStream.OnNext(new LogEntry(Origin.PROSOFT, "Credentials", GetType().Name, string.Format("Sucessfully retrieved the device for user {0}", CloudUserName), EventLogEntryType.Information));
        }

        /// <summary>
        /// Runs "wmic csproduct get UUID" and waits for all of its output. Returns the first
        /// GUID-shaped token, or null when none matches. Only uppercase hex is accepted; braces,
        /// parentheses and hyphens are optional.
        /// </summary>
        private string GetMachineUUID()
        {
            Process process = new Process();
            process.StartInfo.FileName = "wmic";
            process.StartInfo.Arguments = "csproduct get UUID";
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.CreateNoWindow = true;
            process.Start();

            var result = process.StandardOutput.ReadToEnd();

            return System.Text.RegularExpressions.Regex
                .Matches(result, @"[{(]?[0-9A-F]{8}[-]?([0-9A-F]{4}[-]?){3}[0-9A-F]{12}[)}]?")
                .Cast<System.Text.RegularExpressions.Match>()
                .Select(m => m.Value)
                .FirstOrDefault();
        }

        /// <summary> Gets invoked when the the reference of the device property has changed.
        /// If the property value is null, some data members should be reset.</summary>
        private void AfterDeviceChanged()
        {
            // Clearing the device also clears its credentials, so GetCloudCredentials falls back
            // to the user credentials.
            if (Device == null)
            {
                DeviceUserName = null;
                DevicePassword = null;
            }
        }

        /// <summary> Gets invoked when the reference in the <see cref="CloudUser"/> property has changed.
        /// If the user changed, and an auto request of a new device credentials is requested, a new device is requested from the cloud. This
        /// is an actual server call which will be invoked in the current thread.</summary>
        private void AfterCloudUserChanged()
        {
            // Clearing the user never requests a new device.
            if (CloudUser == null) return;
            if (!RequestNewDeviceCredentialsOnCloudUserChanged) return;
            // a new device is needed if a new cloud user is specified
            RequestNewDeviceCredentials();
        }

        /// <summary> Gets invoked before the reference in the <see cref="CloudUser"/> property changed.
        /// If an auto request of a new device credentials is requested, the device will be removed from the cloud</summary>
        private void BeforeCloudUserChanged()
        {
            // Runs even when the new user is null, so clearing the user also deletes the device.
            if (!RequestNewDeviceCredentialsOnCloudUserChanged) return;
            Device = null;
        }

        /// <summary> Gets invoked before the reference of the device property changed. The current device should be removed from the cloud</summary>
        private void BeforeDeviceChanged()
        {
            if (Device == null) return;

            try
            {
                // A failed delete is logged and swallowed, so the device reference is still
                // replaced.
                CloudDeviceDataSourceClient.DeleteDevice(Device.DeviceId, GetCloudCredentials());
            }
            catch (Exception ex)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.PROSOFT, "Credentials", GetType().Name, string.Format("Failed to delete the device for user {0}. {1}", Device.User.FirstName, ex.Message), EventLogEntryType.Error, DateTime.Now));
            }
        }

        /// <summary> Notifies listeners that the value of the specified property has changed</summary>
        /// <param name="property">The name of the property that has changed</param>
        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }
}
