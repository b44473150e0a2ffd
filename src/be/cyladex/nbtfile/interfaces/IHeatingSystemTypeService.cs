/*
 * Returns all heating system types, or a single one looked up by its integer id.
 */
using System.Collections.Generic;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.interfaces
{
    public interface IHeatingSystemTypeService
    {
        List<HeatingSystemType> GetHeatingSystemTypes();

        HeatingSystemType GetHeatingSystemType(int heatingSystemTypeId);
    }


}
