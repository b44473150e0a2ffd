/*
 * Source contract that returns the full list of curve types.
 */
using System.Collections.Generic;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.interfaces
{
    public interface ICurveTypeRepository
    {
        List<CurveType> GetCurveTypes();
    }
}
