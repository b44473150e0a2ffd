/*
 * Caches the cloud installations belonging to the system integrator, keyed by InstallationId.
 * Reload swaps in a fresh set from the cloud service and raises PropertyChanged. Reload runs on a
 * pool thread whenever the service reports a change of HasValidCloudCredentials, so reads and
 * reloads can overlap. Every access therefore locks the dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft
{
    /// <summary>
    /// Keeps the system integrator's cloud installations keyed by InstallationId, refilled on
    /// Reload and whenever the cloud credentials become valid again.
    /// </summary>
    public class InstallationsRepository : IInstallationsRepository
    {
        /// <summary>
        /// Also serves as the lock object, because Reload runs on a pool thread while the UI reads.
        /// </summary>
        private readonly IDictionary<long, InstallationInfo> _installationDictionary = new Dictionary<long, InstallationInfo>();
        private ICloudServices CloudService { get; set; }

        public InstallationInfo this[long installationId]
        {
            get
            {
                // Returns null for an unknown id instead of throwing a KeyNotFoundException.
                lock (_installationDictionary)
                    return _installationDictionary.ContainsKey(installationId) ? _installationDictionary[installationId] : null;
            }
        }

        public InstallationsRepository(ICloudServices cloudService)
        {
            CloudService = cloudService;
            CloudService.PropertyChanged += CloudService_PropertyChanged;
        }

        public List<InstallationInfo> GetInstallations()
        {
            // Returns a copied list, so callers can iterate it while a Reload clears the
            // dictionary.
            lock (_installationDictionary)
                return _installationDictionary.Values.ToList();
        }

        /// <summary>
        /// Fetches the installations again; a failed fetch empties the set. Listeners are notified
        /// either way.
        /// </summary>
        public void Reload()
        {
            // Stays null when the credentials are not valid or the fetch throws, which leaves the
            // set empty after the clear below.
            IEnumerable<InstallationInfo> installations = null;
            try
            {
                if (CloudService.HasValidCloudCredentials)
                    installations = CloudService.GetSystemIntegratorInstallations().ToList();
            }
            catch (Exception)
            {
            }

            lock (_installationDictionary)
            {
                // Clearing before filling drops installations that no longer come back from the
                // cloud; if two entries share an id, the later one wins.
                _installationDictionary.Clear();
                foreach (var installation in installations ?? Enumerable.Empty<InstallationInfo>())
                    _installationDictionary[installation.InstallationId] = installation;
            }

            // Listeners receive the name "InstallationDictionary".
            OnPropertyChanged("InstallationDictionary");
        }

        void CloudService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of HasValidCloudCredentials triggers a reload.
            if (e.PropertyName != "HasValidCloudCredentials") return;
            // The cloud call runs on a thread-pool task so it does not block whoever raised the
            // event; PropertyChanged is then raised on that pool thread.
            Task.Factory.StartNew(Reload, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
