/*
 * Final deserialization stage: parses a JSON string into an instance of T with the default
 * Newtonsoft.Json settings.
 */
using be.cyladex.nbtbase.interfaces;
using Newtonsoft.Json;

namespace Table.Generator.Deserializer
{
public class TableAsStringToOpusTable<T> : ITableDeserializer<T, string>
    {
        public T GetTable(string opusTableAsString) { return JsonConvert.DeserializeObject<T>(opusTableAsString); }
    }
}
