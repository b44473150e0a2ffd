/*
 * Splits a sequence lazily into runs of neighbouring elements. The predicate gets the previous
 * element and the current one, so a run goes on while each consecutive pair passes. Example:
 * 1,2,4,5,6,9 with (a,b) => b == a + 1 yields [1,2], [4,5,6], [9]. An empty source yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace be.cyladex.nbtfile.doip.Extensions
{
    public static class LinqEx
    {
        /// <summary>
        /// Enumerable Extension Method that can divide groups of 
        /// values into adjacent groups dependent on a given predicate.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> GroupAdjacentBy<T>(this IEnumerable<T> source, Func<T,T,bool> predicate)
        {
            using (var e = source.GetEnumerator())
            {
                if (e.MoveNext())
                {
                    var list = new List<T> {e.Current};
                    var pred = e.Current;
                    while (e.MoveNext())
                    {
                        if (predicate(pred, e.Current))
                        {
                            list.Add(e.Current);
                        }
                        else
                        {
                            yield return list;
                            list = new List<T> { e.Current };
                        }
                        pred = e.Current;
                    }
                    // The last run has no failing pair to close it, so it is emitted after the
                    // loop.
                    yield return list;
                }
            }
        }
    }
}
