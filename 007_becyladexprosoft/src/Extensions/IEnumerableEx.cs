using System;
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.prosoft.Extensions
{
    public static class IEnumerableEx
    {
        /// <summary>
        /// Returns the item whose float index is closest to val; on a tie the earlier item wins
        /// because OrderBy is stable; empty input gives default.
        /// </summary>
        public static DudObject GetNearestValue(this IEnumerable<DudObject> list, float val)
        {
            return list.Select(item =>
                new
                {
                    item,
                    floatValue = item.GetFloatIndex()
                }
            )
            .OrderBy(a => Math.Abs(a.floatValue - val))
            .Select(a => a.item)
            .FirstOrDefault();
        }
    }
}
