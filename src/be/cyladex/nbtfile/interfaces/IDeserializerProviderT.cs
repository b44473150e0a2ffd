/*
 * Gives a table deserializer for the cloneable T and for U, built from a source of type V.
 */
using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.nbtfile.interfaces
{
    public interface IDeserializerProviderT<T, U, V> where T : System.ICloneable
    {
        ITableDeserializer<T, U> GetTableDeserializer(V source);
    }
}
