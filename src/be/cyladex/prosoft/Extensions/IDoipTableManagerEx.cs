/*
 * Collects the interface definitions used by a project's DOIP table, one of each.
 */
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.prosoft.Extensions
{
    public static class IDoipTableManagerEx
    {
        public static IList<TdsInterfaceDefinition> GetDistinctInterfaceTypesDefinedInProject(this IDoipTableManager doipTableManager)
        {
	        // Each input and output interface is mapped by its kind to a definition. Kinds without
	        // one yield null and are dropped, and Union plus Distinct leave each definition once,
	        // with inputs first.
	        return doipTableManager.DoipTable.InputInterfaces.Select(ttInterface => doipTableManager.TdsInterfaceService.GetTdsInterfaceDefinition(ttInterface.Value.GetKind()))
		        .Union(doipTableManager.DoipTable.ointerfaces.Select(ttInterface => doipTableManager.TdsInterfaceService.GetTdsInterfaceDefinition(ttInterface.Value.GetKind())))
		        .Where(x => x != null).Distinct()
		        .ToList();
        }
    }
}
