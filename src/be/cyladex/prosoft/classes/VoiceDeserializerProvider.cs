using System.IO;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.interfaces;
using VoiceTable.Generator;

namespace be.cyladex.prosoft.Classes
{
    /// <summary>
    /// Reads a voice table back from its file, as OpusDeserializerProvider does for an OPUS table.
    /// </summary>
    public class VoiceDeserializerProvider : IDeserializerProviderT<VoiceTable.VoiceTable, FileInfo, FileInfo>
    {
        public ITableDeserializer<VoiceTable.VoiceTable, FileInfo> GetTableDeserializer(FileInfo source)
        {
            return ArtifactGeneratorFactory.CreateTableFileDeserializer();
        }
    }
}
