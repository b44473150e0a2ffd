/*
 * Gives voice assistant interfaces their generators. Each call builds a folder under the work
 * folder from "VOICE" and the interface's ConfigurationFolderName, and creates it if needed. It
 * then asks ArtifactGeneratorFactory for a generator bound to that folder and to the interface's
 * ConfigurationName. GetArtifactGenerator and GetFileGenerator share that folder and differ only
 * in the factory method they call.
 */
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.doip.interfaces;
using System.IO;
using VoiceTable.Generator;

namespace be.cyladex.prosoft.Classes
{
    /// <summary>
    /// Supplies generators that write the files of a voice assistant interface under the work folder,
    /// as OpusArtifactGeneratorProvider does for an OPUS interface.
    /// </summary>
    public class VoiceArtifactGeneratorProvider : IArtifactGeneratorProviderT<VoiceTable.VoiceTable, IOpusInterface<VoiceTable.VoiceTable>>
    {
        /// <summary>
        /// The work folder root is read at each call, so a change in WorkFolderPath applies to the
        /// next generator.
        /// </summary>
        private WorkFolderService WorkFolderService { get; set; }

        private IDoipTableManager DoipTableManager { get; set; }

        public VoiceArtifactGeneratorProvider(WorkFolderService workFolderService, IDoipTableManager doipTableManager)
        {
            WorkFolderService = workFolderService;
            DoipTableManager = doipTableManager;
        }

        public ITableArtifactGeneratorT<FileInfo, VoiceTable.VoiceTable, IOpusInterface<VoiceTable.VoiceTable>> GetArtifactGenerator(IOpusInterface<VoiceTable.VoiceTable> voiceInterface)
        {
            // Joined with forward slashes; a folder name "Kitchen" becomes WorkFolderPath +
            // "/VOICE/Kitchen".
            var path = WorkFolderService.WorkFolderPath + "/VOICE/" + voiceInterface.ConfigurationFolderName;

            // Directory.CreateDirectory also creates missing parents, so the VOICE folder appears
            // on first use.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // The artifact generator is bound to the folder and the configuration name.
            return ArtifactGeneratorFactory.CreateTableArtifactGenerator(path, voiceInterface.ConfigurationName);
        }

        public ITableArtifactGeneratorT<FileInfo, VoiceTable.VoiceTable, IOpusInterface<VoiceTable.VoiceTable>> GetFileGenerator(IOpusInterface<VoiceTable.VoiceTable> voiceInterface)
        {
            var path = WorkFolderService.WorkFolderPath + "/VOICE/" + voiceInterface.ConfigurationFolderName;

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // The same folder and name as above, but through the factory's file generator.
            return ArtifactGeneratorFactory.CreateTableFileGenerator(path, voiceInterface.ConfigurationName);
        }
    }
}
