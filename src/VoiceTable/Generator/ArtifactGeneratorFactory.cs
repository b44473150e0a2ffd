/*
 * Builds the generator chains that turn a DoipTable or an existing VoiceTable into an output file,
 * and the deserializers that read a FileInfo back into a VoiceTable. Each chain is assembled from
 * the inside out. Every generator receives the next one as its inner step, and the outermost
 * object is returned to the caller. All writing chains share the output path, artifact name,
 * extension and encoding. The two deserializers follow the two shapes of chain, with and without
 * the unzip and bytes-to-string steps.
 */
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using System.IO;
using System.Text;
using Table.Generator.Deserializer;
using Table.Generator.Serializer;
using VoiceTable.Generator.Extensions;

namespace VoiceTable.Generator
{
    public static class ArtifactGeneratorFactory
    {
        /// <summary>
        /// Passed to every StringToFileGenerator built here, without a leading dot.
        /// </summary>
        private const string VOICE_FILE_EXTENSION = "json";

        /// <summary>
        /// With encoderShouldEmitUTF8Identifier set to false, no byte order mark is written before
        /// the text; this single instance is shared by every chain.
        /// </summary>
        private static readonly Encoding utf8WithoutBom = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);

        public static ITableArtifactGeneratorT<FileInfo, DoipTable, IOpusInterface<VoiceTable>> CreateTableArtifactGenerator(
            string opusArtifactOuputPath, string opusArtifactName, DoipTable doipTable)
        {
            // The innermost step comes from CreateTableGenerater, so this chain accepts a
            // DoipTable and converts it to a VoiceTable before the string step runs.
            var tableToStringGenerator = new TableToStringGenerator<VoiceTable, DoipTable, IOpusInterface<VoiceTable>>(CreateTableGenerater());

            var stringToFileGenerator = new StringToFileGenerator<DoipTable, IOpusInterface<VoiceTable>>(
                                                opusArtifactOuputPath, opusArtifactName, VOICE_FILE_EXTENSION, utf8WithoutBom, tableToStringGenerator);

            // The zip step wraps the file step and is given the same output path and artifact
            // name.
            var fileToZipGenerator = new FileToZipGenerator<DoipTable, IOpusInterface<VoiceTable>>(
                                                opusArtifactOuputPath, opusArtifactName, stringToFileGenerator);

            return fileToZipGenerator;
        }

        /// <summary>
        /// This overload has the same zip and file steps as the DoipTable overload, but its input
        /// is already a VoiceTable, so there is no conversion step.
        /// </summary>
        public static ITableArtifactGeneratorT<FileInfo, VoiceTable, IOpusInterface<VoiceTable>> CreateTableArtifactGenerator(
            string opusArtifactOuputPath, string opusArtifactName)
        {
            // Inside the string step, two coercion steps wrap a TableContainer: one replaces the
            // table with the result of Clone cast back to VoiceTable, the other applies
            // FilterNonVisibleElements; both lambdas ignore their first and third arguments.
            var fileToZipGenerator = new FileToZipGenerator<VoiceTable, IOpusInterface<VoiceTable>>(
                                                opusArtifactOuputPath, opusArtifactName,
                    new StringToFileGenerator<VoiceTable, IOpusInterface<VoiceTable>>(
                            opusArtifactOuputPath, opusArtifactName,
                            VOICE_FILE_EXTENSION, utf8WithoutBom,
                            new TableToStringGenerator<VoiceTable, VoiceTable, IOpusInterface<VoiceTable>>(
                                    new CoercionArtifactGenerator<VoiceTable, VoiceTable, IOpusInterface<VoiceTable>>(
                                            (u, x, i) => x.FilterNonVisibleElements(),
                                            new CoercionArtifactGenerator<VoiceTable, VoiceTable, IOpusInterface<VoiceTable>>(
                                                    (u, x, i) => (VoiceTable)x.Clone(),
                                                    new TableContainer<VoiceTable, VoiceTable, IOpusInterface<VoiceTable>>())))));

            return fileToZipGenerator;
        }

        /// <summary>
        /// This chain uses the TableContainer directly, with no clone, visibility filter or zip
        /// step.
        /// </summary>
        public static ITableArtifactGeneratorT<FileInfo, VoiceTable, IOpusInterface<VoiceTable>> CreateTableFileGenerator(
            string opusArtifactOuputPath, string opusArtifactName)
        {
            return new StringToFileGenerator<VoiceTable, IOpusInterface<VoiceTable>>(opusArtifactOuputPath, opusArtifactName,
                            VOICE_FILE_EXTENSION, utf8WithoutBom,
                            new TableToStringGenerator<VoiceTable, VoiceTable, IOpusInterface<VoiceTable>>(
                                    new TableContainer<VoiceTable, VoiceTable, IOpusInterface<VoiceTable>>()));
        }

        public static ITableArtifactGeneratorT<VoiceTable, DoipTable, IOpusInterface<VoiceTable>> CreateTableGenerater()
        {
            return new DoipTableToVoiceTableGenerator();
        }

        /// <summary>
        /// The nesting reads inward: unzip to bytes, then bytes to string, then string to
        /// VoiceTable.
        /// </summary>
        public static ITableDeserializer<VoiceTable, FileInfo> CreateTableArtifactDeserializer()
        {
            return new UnZipToBytesGenerator<VoiceTable>(
                                    new BytesToStringGenerator<VoiceTable>(
                                    new TableAsStringToOpusTable<VoiceTable>()));
        }

        public static ITableDeserializer<VoiceTable, FileInfo> CreateTableFileDeserializer()
        {
            // This reader hands the file's bytes straight to the string-to-table step, with no
            // unzip step.
            return new FileToBytesGenerator<VoiceTable>(new TableAsStringToOpusTable<VoiceTable>());
        }
    }
}
