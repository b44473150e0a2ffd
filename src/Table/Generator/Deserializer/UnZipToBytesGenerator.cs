/*
 * Opens a zip archive, copies the uncompressed contents of its first entry into memory, and passes
 * those bytes to a wrapped byte deserializer.
 */
using System.IO;
using System.Linq;
using be.cyladex.nbtbase.interfaces;
using ICSharpCode.SharpZipLib.Zip;

namespace Table.Generator.Deserializer
{
public class UnZipToBytesGenerator<T> : ITableDeserializer<T, FileInfo>
{
    private readonly ITableDeserializer<T, byte[]> _instance;

    public UnZipToBytesGenerator(ITableDeserializer<T, byte[]> deserializer) { _instance = deserializer; }

    public T GetTable(FileInfo zipLocation)
    {
        using (ZipInputStream inputStream = new ZipInputStream(zipLocation.OpenRead()))
        {
            ZipEntry file;
            // Only the first entry is used, because the method returns inside this loop and never
            // reaches any later entries.
            while ((file = inputStream.GetNextEntry()) != null)
            {
                using (MemoryStream outputStream = new MemoryStream())
                {
                    int size = 2048;
                    byte[] data = new byte[2048];
                    while (true)
                    {
                        // Read returns 0 at the end of the current entry, which ends the copy;
                        // data moves through a 2048-byte buffer.
                        size = inputStream.Read(data, 0, data.Length);
                        if (size > 0)
                            outputStream.Write(data, 0, size);
                        else
                            break;
                    }

                    return _instance.GetTable(outputStream.ToArray());
                }
            }
        }

        // Reached only when the archive has no entries; for reference types this gives null.
        return default(T);
    }
}
}
