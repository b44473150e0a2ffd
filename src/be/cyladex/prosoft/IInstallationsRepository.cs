using System.Collections.Generic;
using System.ComponentModel;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft
{
    /// <summary>
    /// The cloud installations of the signed-in system integrator, by installation id. Raises
    /// PropertyChanged "InstallationDictionary" when the set is reloaded or cleared.
    /// </summary>
    public interface IInstallationsRepository : INotifyPropertyChanged
    {
        InstallationInfo this[long installationId] { get; }

        List<InstallationInfo> GetInstallations();

        void Reload();
    }
}
