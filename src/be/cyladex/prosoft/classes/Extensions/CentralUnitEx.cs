/*
 * Copies a CentralUnit's TdsType, serial number (through GetSerialNumberAsInt), Nr and password
 * into a new CentralUnitInfo cloud model.
 */
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.Extensions
{
    public static  class CentralUnitEx
    {
        public static CentralUnitInfo ToCentralUnitInfo(this CentralUnit centralUnit) => new CentralUnitInfo()
        {
            TdsNumber = centralUnit.TdsType,
            SerialNumber = centralUnit.GetSerialNumberAsInt(),
            IdInProsoft = centralUnit.Nr,
            Password = centralUnit.GetPassword()
        };
    }
}
