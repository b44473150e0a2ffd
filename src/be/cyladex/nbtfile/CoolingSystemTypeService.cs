/*
 * Loads all cooling system types from the repository once, in the constructor, into a dictionary
 * keyed by Id, and answers every lookup from that snapshot. A null repository gives an empty
 * service instead of an error.
 */
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Definitions;

namespace be.cyladex.nbtfile
{
    public class CoolingSystemTypeService : ICoolingSystemTypeService
    {
        private readonly IDictionary<int, CoolingSystemType> _coolingTypeRepo;

        public CoolingSystemTypeService(ICoolingSystemTypeRepository coolingTypeSystemRepo)
        {
            if (coolingTypeSystemRepo == null)
            {
                _coolingTypeRepo = new Dictionary<int, CoolingSystemType>();
                return;
            }
            // ToDictionary throws if two types share an Id.
            _coolingTypeRepo = coolingTypeSystemRepo.GetCoolingSystemTypes().ToDictionary(x => x.Id, x => x);
        }      

        public CoolingSystemType GetCoolingSystemType(int coolingSystemTypeId)
        {
            // An unknown id returns null instead of throwing.
            if (!_coolingTypeRepo.ContainsKey(coolingSystemTypeId))
                return null;
            return _coolingTypeRepo[coolingSystemTypeId];
        }

        public List<CoolingSystemType> GetCoolingSystemTypes()
        {
            return _coolingTypeRepo.Values.ToList();
        }
    }
}
