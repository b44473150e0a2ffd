/*
 * Offers the list of TdsInterfaceCategorieDefinition objects plus a lookup of a single definition
 * by integer category id.
 */
using System.Collections.Generic;
using be.cyladex.nbtfile.doip.Definitions;

namespace be.cyladex.nbtfile.interfaces
{
    public interface ITdsInterfaceCategoryService
    {
        List<TdsInterfaceCategorieDefinition> GetTdsInterfaceCategorieDefinitions();

        TdsInterfaceCategorieDefinition GetTdsInterfaceCategorieDefinition(int categorieId);

    }
}
