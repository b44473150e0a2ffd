/*
 * Cloud calls that create, read and delete installations and their central units, users and
 * groups. Each call takes a NetworkCredential, and calls that work inside an installation also
 * take its InstallationInfo or id. Most calls come in a blocking form and a Task form, but some
 * exist only as a Task. Add calls return the created object.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.cloud.Interfaces
{
    /// <summary>
    /// Installations in the cloud, with their central units, users and groups.
    /// </summary>
    public interface ICloudInstallationDataSourceClient
    {
        /// <summary>
        /// A central unit is added under a given installation, and the stored unit is returned.
        /// </summary>
        CentralUnitInfo AddCentralUnit(InstallationInfo installation, CentralUnitInfo centralUnitInfo, NetworkCredential credentials);

        Task<CentralUnitInfo> AddCentralUnitAsync(InstallationInfo installation, CentralUnitInfo centralUnitInfo, NetworkCredential credentials);

        /// <summary>
        /// Deleting a central unit exists only as a Task, and it returns a CentralUnitInfo.
        /// </summary>
        Task<CentralUnitInfo> DeleteCentralUnitAsync(InstallationInfo installation, CentralUnitInfo centralUnitInfo, NetworkCredential credentials);

        InstallationInfo AddInstallation(InstallationInfo installation, NetworkCredential credentials);

        Task<InstallationInfo> AddInstallationAsync(InstallationInfo installation, NetworkCredential credentials);

        InstallationGroup AddInstallationGroup(InstallationInfo installation, InstallationGroup installationGroup, NetworkCredential credentials);

        Task<InstallationGroup> AddInstallationGroupAsync(InstallationInfo installation, InstallationGroup installationGroup, NetworkCredential credentials);

        InstallationUser AddInstallationUser(InstallationInfo installation, InstallationUser installationUser, NetworkCredential credentials);

        Task<InstallationUser> AddInstallationUserAsync(InstallationInfo installation, InstallationUser installationUser, NetworkCredential credentials);

        /// <summary>
        /// Deletion by id returns an InstallationInfo.
        /// </summary>
        InstallationInfo DeleteInstallation(long installationId, NetworkCredential credentials);

        Task<InstallationInfo> DeleteInstallationAsync(long installationId, NetworkCredential credentials);

        /// <summary>
        /// Only a Task form exists; a serial number can match several installations, hence the
        /// list.
        /// </summary>
        Task<List<InstallationInfo>> GetExistingInstallationForSerialAsync(string serialnumber, NetworkCredential networkCredentials);

        InstallationInfo GetInstallationDetails(long installationId, NetworkCredential credentials);

        Task<InstallationInfo> GetInstallationDetailsAsync(long installationId, NetworkCredential credentials);

        /// <summary>
        /// systemIntegratorInstallationsOnly narrows the result to the integrator's own
        /// installations.
        /// </summary>
        IEnumerable<InstallationInfo> GetInstallations(NetworkCredential credentials, bool systemIntegratorInstallationsOnly);

        Task<IEnumerable<InstallationInfo>> GetInstallationsAsync(NetworkCredential credentials, bool systemIntegratorInstallationsOnly);

        /// <summary>
        /// Users can be read blocking or as a Task, while groups below can only be read as a Task.
        /// </summary>
        Task<IEnumerable<InstallationUser>> GetInstallationUsersAsync(long installationId, NetworkCredential credentials);

        Task<IEnumerable<InstallationGroup>> GetInstallationGroupsAsync(long installationId, NetworkCredential credentials);

        IEnumerable<InstallationUser> GetInstallationUsers(long installationId, NetworkCredential credentials);
    }
}
