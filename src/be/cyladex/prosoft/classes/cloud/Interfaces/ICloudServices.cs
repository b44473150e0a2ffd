/*
 * Declares the cloud operations the application can request: adding, reading and removing
 * installations and central units, adding channels, groups and users, checking and verifying
 * credentials, and listing subscriptions, system-integrator installations and SSH relay
 * fingerprints. Many operations come as a blocking method plus a Task-returning twin with the same
 * parameters, so a caller can pick either; a few exist in only one form. Installations and central
 * units are addressed by long ids. INotifyPropertyChanged lets implementations report property
 * changes to listeners.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.cloud.Interfaces
{
    public interface ICloudServices : INotifyPropertyChanged
    {
        bool HasValidCloudCredentials { get; }
        CentralUnitInfo AddCentralUnit(InstallationInfo installation, CentralUnitInfo centralUnitInfo);

        Task<CentralUnitInfo> AddCentralUnitAsync(InstallationInfo installation, CentralUnitInfo centralUnitInfo);

        /// <summary>
        /// Deletion exists only in async form and takes both the installation and the unit, not
        /// just an id.
        /// </summary>
        Task<CentralUnitInfo> DeleteCentralUnitAsync(InstallationInfo installation, CentralUnitInfo centralUnitInfo);

        /// <summary>
        /// Takes a DeviceInfo rather than a ChannelInfo and has no async form.
        /// </summary>
        ChannelInfo AddChannelInfo(InstallationInfo installation, DeviceInfo device);

        InstallationInfo AddInstallation(string installationName, List<CentralUnitInfo> centralUnitInfos);

        Task<InstallationInfo> AddInstallationAsync(string installationName, List<CentralUnitInfo> centralUnitInfos);

        InstallationGroup AddInstallationGroup(InstallationInfo installation, InstallationGroup installationGroup);

        Task<InstallationGroup> AddInstallationGroupAsync(InstallationInfo installation, InstallationGroup installationGroup);

        InstallationUser AddInstallationUser(InstallationInfo installation, InstallationUser installationUser);

        /// <summary>
        /// The async counterpart of AddInstallationUser carries this name, with the same parameters
        /// and result type.
        /// </summary>
        Task<InstallationUser> installationUserAsync(InstallationInfo installation, InstallationUser installationUser);

        bool HasCredentials();

        bool IsCentralUnitConnectedToCloud(long id);

        Task<bool> IsCentralUnitConnectedToCloudAsync(long id);

        bool IsCurrentCredentialsVerified();

        bool IsCurrentCredentialsValid();

        CentralUnitInfo GetCentralUnitInfo(long id);

        Task <CentralUnitInfo> GetCentralUnitInfoAsync(long id);

        /// <summary>
        /// This is the only lookup keyed by a string serial number, and it can yield several
        /// installations.
        /// </summary>
        Task<IEnumerable<InstallationInfo>> GetExistingInstallationForSerialAsync(string serialnumber);

        InstallationInfo GetInstallation(long id);

        Task<InstallationInfo> GetInstallationAsync(long id);

        IEnumerable<ServiceSubscriptionDetailInfo> GetServiceSubscriptions();

        Task<IEnumerable<ServiceSubscriptionDetailInfo>> GetServiceSubscriptionsAsync();
        

        IEnumerable<SshServerInfo> GetSshRelayServerFingerPrints();

        Task<IEnumerable<SshServerInfo>> GetSshRelayServerFingerPrintsAsync();
        
        IEnumerable<InstallationInfo> GetSystemIntegratorInstallations();

        Task<IEnumerable<InstallationInfo>> GetSystemIntegratorInstallationsAsync();

        IEnumerable<InstallationUser> GetInstallationUsers(long installationId);
        
        Task<IEnumerable<InstallationUser>> GetInstallationUsersAsync(long installationId);

        /// <summary>
        /// Groups can only be listed asynchronously, unlike GetInstallationUsers.
        /// </summary>
        Task<IEnumerable<InstallationGroup>> GetInstallationGroupAsync(long installationId);

        void RemoveInstallation(long id);

        Task RemoveInstallationAsync(long id);

        void RemoveCentralUnitTunnelInfo(long centralUnitId);

        Task RemoveCentralUnitTunnelInfoAsync(long centralUnitId);

        bool VerifyCurrentCredentials();

        Task<bool> VerifyCurrentCredentialsAsync();
    }
}
