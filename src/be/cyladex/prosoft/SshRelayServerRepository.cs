/*
 * Keeps an in-memory cache of SSH relay server details keyed by server name, and looks up host-key
 * fingerprints from it. The cache follows the HasValidCloudCredentials property of an
 * ICloudServices instance. The constructor fetches asynchronously when credentials are valid.
 * Later credential changes either clear the cache or refetch on the thread pool. Both fetches
 * finish in ProcessRecievedSshServerInfo, which merges or clears entries under a lock on the
 * dictionary and then raises "SshRelayServerDictionary". GetSshFinger reads a server through the
 * indexer and uses reflection to pick the SshServerInfo property whose KeySignatureAttribute
 * matches the requested host-key name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using be.cyladex.communication.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Attribute;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Classes.Exceptions;

namespace be.cyladex.prosoft
{
    public class SshRelayServerRepository : ISshRelayServerRepository, INotifyPropertyChanged, ISshFingerProvider
    {
        /// <summary>
        /// Keyed by ServerName; the instance also serves as the lock object for all access.
        /// </summary>
        private readonly IDictionary<string, SshServerInfo> _sshRelayServerDictionary = new Dictionary<string, SshServerInfo>();
        private ICloudServices CloudService { get; set; }

        /// <summary>
        /// Returns null for an unknown server name.
        /// </summary>
        public SshServerInfo this[string serverName]
        {
            get
            {
                lock (_sshRelayServerDictionary)
                    return _sshRelayServerDictionary.ContainsKey(serverName) ? _sshRelayServerDictionary[serverName] : null;
            }
        }

        public SshRelayServerRepository(ICloudServices cloudService)
        {
            CloudService = cloudService;
            if(CloudService.HasValidCloudCredentials)
                CloudService.GetSshRelayServerFingerPrintsAsync().ContinueWith(ProcessRecievedSshServerInfo);
            CloudService.PropertyChanged += CloudService_PropertyChanged;
        }

        /// <summary>
        /// Entries are overwritten by server name and never removed on success, so servers missing
        /// from a new result stay cached. A faulted task clears everything.
        /// </summary>
        private void ProcessRecievedSshServerInfo(Task<IEnumerable<SshServerInfo>> result)
        {
            try
            {
                if(result.Exception != null)
                {
                    lock (_sshRelayServerDictionary)
                        _sshRelayServerDictionary.Clear();
                    return;
                }
                lock (_sshRelayServerDictionary)
                    foreach (SshServerInfo sshServerInfo in result.Result)
                        _sshRelayServerDictionary[sshServerInfo.ServerName] = sshServerInfo;
            }
            finally
            {
                // In finally so the notification fires on every outcome, including an exception
                // while copying.
                OnPropertyChanged("SshRelayServerDictionary");
            }
        }

        /// <summary>
        /// Returns null when the server is not cached, and throws when the server is known but no
        /// fingerprint matches the key type.
        /// </summary>
        public string GetSshFinger(string serverName, string hostKeyName)
        {
            var sshServerDetail = this[serverName];
            if (sshServerDetail == null)
                return null;
            // Scans the public properties of SshServerInfo that carry KeySignatureAttribute. It
            // keeps those whose KeySignatureType text occurs in the lowercased hostKeyName.
            // Because Contains is case-sensitive, only lowercase type text can match; for example
            // "ssh-RSA" becomes "ssh-rsa", which matches a type printing as "rsa". The first such
            // property's value, as a string, is returned.
            var fingerSignature = typeof(SshServerInfo).GetProperties()
                .SelectMany(prop => prop.GetCustomAttributes(true), (prop, att) => new {prop, att})
                .Select(a => new { a, keySignAtt = a.att as KeySignatureAttribute })
                .Where(a => a.keySignAtt != null)
                .Where(a => hostKeyName.ToLower().Contains(a.keySignAtt.KeySignatureType.ToString()))
                .Select(a => a.a.prop.GetValue(sshServerDetail, new object[0]).ToString()).FirstOrDefault();
            if(fingerSignature == null)
                throw new FingerPrintForKeySignatureNotFoundException(string.Format("Could not find the correct finger print for {0} key signature type for server {1}", hostKeyName,serverName), hostKeyName,serverName);
            return fingerSignature;
        }

        void CloudService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "HasValidCloudCredentials") return;
            if (!CloudService.HasValidCloudCredentials)
            {
                lock (_sshRelayServerDictionary)
                    _sshRelayServerDictionary.Clear();
                OnPropertyChanged("SshRelayServerDictionary");
            } else
                Task.Factory.StartNew(() => CloudService.GetSshRelayServerFingerPrints(),
                                      CancellationToken.None,
                                      TaskCreationOptions.None,
                                      TaskScheduler.Default).ContinueWith(ProcessRecievedSshServerInfo);
        }

        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
