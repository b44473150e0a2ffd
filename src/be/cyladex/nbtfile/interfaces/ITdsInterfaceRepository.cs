/*
 * Declares one method that returns the TdsInterfaceDefinition objects as a list.
 */
using System.Collections.Generic;
using be.cyladex.nbtfile.doip.Definitions;

namespace be.cyladex.nbtfile.interfaces
{
    public interface ITdsInterfaceRepository
    {
        List<TdsInterfaceDefinition> GetTdsInterfaceDefinitions();
    }
}
