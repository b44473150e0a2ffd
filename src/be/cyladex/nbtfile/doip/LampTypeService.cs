/*
 * Loads all lamp types once at construction into a dictionary keyed by Id and serves lookups from
 * that snapshot. A null repository gives an empty service, and an unknown id returns null.
 */
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.nbtfile.doip {
    public class LampTypeService: ILampTypeService {
        private readonly IDictionary<int, LampType> _lampTypeRepo;

        public LampTypeService(ILampTypeRepository lampTypeRepository) {
            if (lampTypeRepository == null) {
                _lampTypeRepo = new Dictionary<int, LampType>();
                return;
            }
            // ToDictionary throws ArgumentException if two lamp types share an Id. Later
            // repository changes are not seen.
            _lampTypeRepo = lampTypeRepository.GetLampTypes().ToDictionary(x => x.Id, x => x);
        }

        public LampType GetLampType(int lampTypeId) {
            if (!_lampTypeRepo.ContainsKey(lampTypeId)) {
                return null;
            }
            return _lampTypeRepo[lampTypeId];
        }

        /// <summary>
        /// Returns a new list on each call, so callers may modify it without touching the cache.
        /// </summary>
        public List<LampType> GetLampTypes() {
            return _lampTypeRepo.Values.ToList();
        }
    }
}
