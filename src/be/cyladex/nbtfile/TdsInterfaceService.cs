/*
 * Loads every TDS interface definition once from the repository into a dictionary keyed by Id, and
 * then answers all lookups from that in-memory copy. A null repository gives an empty dictionary,
 * so both lookups return null and the list is empty. The list is rebuilt on each call, so changing
 * it does not change the cached definitions.
 */
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.doip.Definitions;

namespace be.cyladex.nbtfile
{
    public class TdsInterfaceService : ITdsInterfaceService
    {
        private readonly IDictionary<int, TdsInterfaceDefinition> _tdsInterfaceDefinitionRepo;

        /// <summary>
        /// Repository data is read only here. Definitions added to the repository later are not
        /// seen, and duplicate Ids make ToDictionary throw an ArgumentException.
        /// </summary>
        public TdsInterfaceService(ITdsInterfaceRepository tdsInterfaceRepository)
        {
            if (tdsInterfaceRepository == null)
            {
                _tdsInterfaceDefinitionRepo = new Dictionary<int, TdsInterfaceDefinition>();
            }
            else
                _tdsInterfaceDefinitionRepo = tdsInterfaceRepository.GetTdsInterfaceDefinitions().ToDictionary(x => x.Id, x => x);
        }

        public TdsInterfaceDefinition GetTdsInterfaceDefinition(int tdsInterfaceId)
        {
            // An unknown id returns null rather than throwing a KeyNotFoundException.
            if (!_tdsInterfaceDefinitionRepo.ContainsKey(tdsInterfaceId))
                return null;
            return _tdsInterfaceDefinitionRepo[tdsInterfaceId];
        }

        public TdsInterfaceDefinition GetTdsInterfaceDefinition(string tdsNumber)
        {
            // Scans every definition and returns the first whose TdsNumber equals the argument, or
            // null if none does.
            return _tdsInterfaceDefinitionRepo.Values.FirstOrDefault(x => x.TdsNumber == tdsNumber);
        }

        public List<TdsInterfaceDefinition> GetTdsInterfaceDefinitions()
        {
            return _tdsInterfaceDefinitionRepo.Values.ToList();
        }
    }
}
