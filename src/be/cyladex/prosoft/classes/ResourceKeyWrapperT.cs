/*
 * Extends ResourceKeyWrapper with a typed Data value, set once in the constructor and read-only
 * outside the class.
 */
using be.cyladex.nbtbase.classes;

namespace be.cyladex.prosoft.Classes {
    public class ResourceKeyWrapperT<T> : ResourceKeyWrapper {
        public T Data { get; private set;}

        public ResourceKeyWrapperT(string resourceLocation, string translationId, T data) : base (resourceLocation, translationId) {
            Data = data;
        }
    }
}
