/*
 * Gets an object from an inner generator and serializes it to a JSON string with the default
 * Newtonsoft.Json settings, feeding string-based stages such as StringToFileGenerator.
 */
using be.cyladex.nbtbase.interfaces;
using Newtonsoft.Json;

namespace Table.Generator.Serializer
{
public class TableToStringGenerator<T, U, I> : ITableArtifactGeneratorT<string, U, I>
    {
        private ITableArtifactGeneratorT<T, U, I> _instance;

        public TableToStringGenerator(ITableArtifactGeneratorT<T, U, I> instance)
        {
            _instance = instance;
        }

        public string GetArtifact(U table, I inputInterface)
        {
            T json = _instance.GetArtifact(table, inputInterface);
            return JsonConvert.SerializeObject(json);
        }
    }
}
