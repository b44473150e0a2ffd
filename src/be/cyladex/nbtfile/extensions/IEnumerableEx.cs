/*
 * Runs the given action on each item in enumeration order, so a collection can be handled in one
 * call.
 */
using System;
using System.Collections.Generic;

namespace be.cyladex.nbtfile.extensions
{
    public static class IEnumerableEx
    {
        public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            foreach (var item in collection)
                action(item);
        }
    }
}
