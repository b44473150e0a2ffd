using System.Threading.Tasks;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft
{
    /// <summary>
    /// The table manager of this program: the base manager plus linking the table to a cloud installation.
    /// </summary>
    public interface IProsoftDoipTableManager : IDoipTableManager
    {
        Task<InstallationInfo> AddInstallationToDoipAsync(string installationName, ICloudServices cloudService);
        Task RemoveDoipTableFromInstallationAsync(InstallationInfo installation, ICloudServices cloudService);
    }
}
