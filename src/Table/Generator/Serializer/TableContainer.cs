/*
 * Passes the table through as T; the as cast gives null when the table is not a T.
 */
using be.cyladex.nbtbase.interfaces;

namespace Table.Generator.Serializer
{
public class TableContainer<T, U, I> : ITableArtifactGeneratorT<T, U, I>
        where T : class
        where U : class
    {
        public T GetArtifact(U table, I inputInterface)
        {
            return table as T;
        }
    }
}
