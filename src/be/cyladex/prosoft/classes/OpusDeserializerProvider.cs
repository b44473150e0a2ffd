/*
 * Supplies Opus table deserializers by asking ArtifactGeneratorFactory for a new file deserializer
 * on each request.
 */
using System.IO;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.interfaces;
using OpusTable;
using OpusTable.Generator;

namespace be.cyladex.prosoft.Classes
{
    public class OpusDeserializerProvider : IDeserializerProviderT<OpusTable.OpusTable, FileInfo, FileInfo>
    {
        public ITableDeserializer<OpusTable.OpusTable, FileInfo> GetTableDeserializer(FileInfo source)
        {
            return ArtifactGeneratorFactory.CreateTableFileDeserializer();
        }
    }
}
