/*
 * Hands out Opus table generators that write into "<work folder>/OPUS/<ConfigurationFolderName>"
 * and creates that folder first. GetArtifactGenerator passes the interface, its configuration name
 * and the DoipTable held by the table manager, along with a log callback that discards every
 * entry. GetFileGenerator passes the folder and the fixed name "OPUS".
 */
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.doip.interfaces;
using OpusTable;
using System.IO;
using be.cyladex.nbtbase.classes;
using OpusTable.Generator;

namespace be.cyladex.prosoft.Classes
{
    public class OpusArtifactGeneratorProvider : IArtifactGeneratorProviderT<OpusTable.OpusTable, IOpusInterface<OpusTable.OpusTable>>
    {
        private WorkFolderService WorkFolderService { get; set; }

        private IDoipTableManager DoipTableManager { get; set; }

        public OpusArtifactGeneratorProvider(WorkFolderService workFolderService, IDoipTableManager doipTableManager)
        {
            WorkFolderService = workFolderService;
            DoipTableManager = doipTableManager;
        }

        public ITableArtifactGeneratorT<FileInfo, OpusTable.OpusTable, IOpusInterface<OpusTable.OpusTable>> GetArtifactGenerator(IOpusInterface<OpusTable.OpusTable> opusInterface)
        {
            var path = WorkFolderService.WorkFolderPath + "/OPUS/" + opusInterface.ConfigurationFolderName;

            // Directory.CreateDirectory also creates missing parent folders, so the OPUS folder
            // need not exist beforehand.
            if(!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // The table is taken from the manager at the moment the generator is requested.
            return ArtifactGeneratorFactory.CreateTableArtifactGenerator(path, opusInterface.ConfigurationName, opusInterface, DoipTableManager.DoipTable, delegate(LogEntry x)
            {
            });
        }

        public ITableArtifactGeneratorT<FileInfo, OpusTable.OpusTable, IOpusInterface<OpusTable.OpusTable>> GetFileGenerator(IOpusInterface<OpusTable.OpusTable> opusInterface)
        {
            var path = WorkFolderService.WorkFolderPath + "/OPUS/" + opusInterface.ConfigurationFolderName;

            if(!Directory.Exists(path))
                Directory.CreateDirectory(path);

            return ArtifactGeneratorFactory.CreateTableFileGenerator(path, "OPUS");
        }
    }
}
