/*
 * Offers the TdsInterfaceDefinition list plus two single lookups, one by integer id and one by a
 * tdsNumber string.
 */
using System.Collections.Generic;
using be.cyladex.nbtfile.doip.Definitions;

namespace be.cyladex.nbtfile.interfaces
{
    public interface ITdsInterfaceService
    {
        List<TdsInterfaceDefinition> GetTdsInterfaceDefinitions();

        TdsInterfaceDefinition GetTdsInterfaceDefinition(int tdsInterfaceId);

        TdsInterfaceDefinition GetTdsInterfaceDefinition(string tdsNumber);
    }
}
