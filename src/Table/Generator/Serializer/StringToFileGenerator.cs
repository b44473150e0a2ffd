/*
 * Writes the string produced by an inner generator to a file built from Path, FileName and
 * FileExtension, using the given encoding. It returns that file so that later stages, such as
 * zipping, can consume it.
 */
using System.IO;
using System.Text;
using be.cyladex.nbtbase.interfaces;

namespace Table.Generator.Serializer
{
public class StringToFileGenerator<U, I> : ITableArtifactGeneratorT<FileInfo, U, I>
        where U : class
    {
        private ITableArtifactGeneratorT<string, U, I> _instance;

        private Encoding _encoding;

        public StringToFileGenerator(string path, string fileName, string fileExtension, Encoding encoding,
            ITableArtifactGeneratorT<string, U, I> instance)
        {
            _instance = instance;
            _encoding = encoding;
            FileName = fileName;
            Path = path;
            FileExtension = fileExtension;
        }

        public string FileName { get; private set; }
        public string Path { get; private set; }
        public string FileExtension { get; private set; }

        public FileInfo GetArtifact(U table, I inputInterface)
        {
            // For example, Path "out", FileName "table" and FileExtension "json" give
            // out\table.json; File.Create overwrites any existing file at that location.
            string fileLocation = $@"{Path}\{FileName}.{FileExtension}";
            using (FileStream stream = File.Create(fileLocation))
            {
                StreamWriter writer = new StreamWriter(stream, _encoding);
                string json = _instance.GetArtifact(table, inputInterface);
                writer.Write(json);
                // Flush pushes the writer's buffered text into the stream before the using block
                // closes the stream.
                writer.Flush();
            }

            return new FileInfo(fileLocation);
        }
    }
}
