/*
 * Offers the lamp type list plus a lookup of one lamp type by integer id.
 */
using System.Collections.Generic;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.interfaces
{
    public interface ILampTypeService
    {
        List<LampType> GetLampTypes();
        LampType GetLampType(int lampTypeId);
    }
}
