/*
 * Copies the curve types from the repository into a dictionary keyed by Id in the constructor,
 * with a null repository giving an empty set. Lookups and lamp-type filtering are served from that
 * snapshot.
 */
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile
{
    public class CurveTypeService : ICurveTypeService
    {
        private IDictionary<int, CurveType> _curveTypeRepo;

        public CurveTypeService(ICurveTypeRepository curveTypeRepository)
        {
            if (curveTypeRepository == null)
            {
                _curveTypeRepo = new Dictionary<int, CurveType>();
                return;
            }
            _curveTypeRepo = curveTypeRepository.GetCurveTypes().ToDictionary(x => x.Id, x => x);
        }

        public List<CurveType> GetValidCurveTypes(LampType lampType)
        {
            // A curve type with a null SupportedLampTypes list fits every lamp; otherwise one
            // entry must share the lamp type's Id. For example, a list with Ids 2 and 5 matches
            // lamp Id 5 but not lamp Id 3.
            return _curveTypeRepo.Values.Where(x => x.SupportedLampTypes == null || x.SupportedLampTypes.Any(y => y.Id == lampType.Id)).ToList();
        }

        public List<CurveType> GetCurveTypes()
        {
            return _curveTypeRepo.Values.ToList();
        }

        public CurveType GetCurveType(int curveTypeId)
        {
            if (!_curveTypeRepo.ContainsKey(curveTypeId))
                return null;
            return _curveTypeRepo[curveTypeId];
        }
    }
}
