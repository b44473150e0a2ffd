/*
 * Returns all cooling system types, or a single one looked up by its integer id.
 */
using System.Collections.Generic;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.interfaces
{
    public interface ICoolingSystemTypeService
    {
        List<CoolingSystemType> GetCoolingSystemTypes();                        

        CoolingSystemType GetCoolingSystemType(int coolingSystemTypeId);
    }


}
