/*
 * Decodes raw bytes as UTF-8 text and passes the resulting string to a wrapped string
 * deserializer, so that byte sources can reuse the text-parsing stage.
 */
using System.Text;
using be.cyladex.nbtbase.interfaces;

namespace Table.Generator.Deserializer
{
public class BytesToStringGenerator<T> : ITableDeserializer<T, byte[]>
{
    private readonly ITableDeserializer<T, string> _instance;

    public BytesToStringGenerator(ITableDeserializer<T, string> deserializer) { _instance = deserializer; }

    public T GetTable(byte[] opusTableAsBytes)
    {
        string tableAsString = Encoding.UTF8.GetString(opusTableAsBytes);
        return _instance.GetTable(tableAsString);
    }
}
}
