/*
 * Source contract that returns the full list of heating system types.
 */
using System.Collections.Generic;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.interfaces
{
    public interface IHeatingSystemTypeRepository
    {
        List<HeatingSystemType> GetHeatingSystemTypes();
    }
}
