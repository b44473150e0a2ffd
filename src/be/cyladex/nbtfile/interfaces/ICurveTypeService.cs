/*
 * Lists all curve types, only those valid for a given lamp type, or one by id.
 */
using System.Collections.Generic;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.interfaces
{
    public interface ICurveTypeService
    {
        List<CurveType> GetCurveTypes();

        List<CurveType> GetValidCurveTypes(LampType lampType);

        CurveType GetCurveType(int curveTypeId);
    }


}
