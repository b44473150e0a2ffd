/*
 * Reads the whole file at the given path as text, letting File.ReadAllText detect the encoding,
 * and hands that string to the wrapped string deserializer.
 */
using System.IO;
using be.cyladex.nbtbase.interfaces;

namespace Table.Generator.Deserializer
{
public class FileToBytesGenerator<T> : ITableDeserializer<T, FileInfo>
{
    private readonly ITableDeserializer<T, string> _instance;

    public FileToBytesGenerator(ITableDeserializer<T, string> deserializer) { _instance = deserializer; }

    public T GetTable(FileInfo zipLocation)
    {
        string text = File.ReadAllText(zipLocation.FullName);

        return _instance.GetTable(text);
    }
}
}
