/*
 * An installation counts as valid only when each of its central units has a serial number equal to
 * that of some project central unit, with project serials parsed by int.Parse. An installation
 * with no units is valid.
 */
using System.Linq;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.Extensions
{
    public static class InstallationInfoEx
    {
        public static bool isInstallationValid(this InstallationInfo installation, TTSortedList<int,CentralUnit> centralUnitsInProject)
        {
            return installation.CentralUnits.All(x => centralUnitsInProject.Select(y=>y.Value).Any(y=>int.Parse(y.SerialNumber) == x.SerialNumber));
        }
    }
}
