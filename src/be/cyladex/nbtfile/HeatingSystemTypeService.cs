/*
 * Loads all heating system types from the repository once, in the constructor, into a dictionary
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
    public class HeatingSystemTypeService : IHeatingSystemTypeService
    {
        private readonly IDictionary<int, HeatingSystemType> _heatingTypeRepo;

        public HeatingSystemTypeService(IHeatingSystemTypeRepository heatingSystemRepo)
        {
            if (heatingSystemRepo == null)
            {
                _heatingTypeRepo = new Dictionary<int, HeatingSystemType>();
                return;
            }
            // ToDictionary throws if two types share an Id.
            _heatingTypeRepo = heatingSystemRepo.GetHeatingSystemTypes().ToDictionary(x => x.Id, x => x);
        }      

        public HeatingSystemType GetHeatingSystemType(int heatingSystemTypeId)
        {
            // An unknown id returns null instead of throwing.
            if (!_heatingTypeRepo.ContainsKey(heatingSystemTypeId))
                return null;
            return _heatingTypeRepo[heatingSystemTypeId];
        }

        public List<HeatingSystemType> GetHeatingSystemTypes()
        {
            return _heatingTypeRepo.Values.ToList();
        }
    }
}
