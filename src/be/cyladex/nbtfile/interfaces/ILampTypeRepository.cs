/*
 * Declares one method that returns the lamp types as a list.
 */
using System.Collections.Generic;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.interfaces
{
    public interface ILampTypeRepository
    {
        List<LampType> GetLampTypes();
    }
}
