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

        /// <summary>
        /// The item whose value by selector is closest to target; on a tie the earlier item;
        /// empty input gives default.
        /// </summary>
        public static T Closest<T>(this IEnumerable<T> list, Func<T, float> selector, float target)
        {
            return list.OrderBy(item => Math.Abs(selector(item) - target)).FirstOrDefault();
        }

        /// <summary>The first item of each key, in input order (as .NET 6's DistinctBy).</summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> list, Func<T, TKey> key)
        {
            var seen = new HashSet<TKey>();
            foreach (T item in list)
                if (seen.Add(key(item)))
                    yield return item;
        }
    }
}
