/*
 * Wraps a generator that produces a file. After the inner generator writes its file, that file is
 * compressed into a single-entry zip named FileName.zip inside Path. The original file is then
 * deleted, so the caller receives only the zip.
 */
using System;
using System.IO;
using be.cyladex.nbtbase.interfaces;
using ICSharpCode.SharpZipLib.Zip;

namespace Table.Generator.Serializer
{
public class FileToZipGenerator<U, I> : ITableArtifactGeneratorT<FileInfo, U, I>
        where U : class
    {
        private ITableArtifactGeneratorT<FileInfo, U, I> _instance;

        public FileToZipGenerator(string path, string fileName, ITableArtifactGeneratorT<FileInfo, U, I> instance)
        {
            _instance = instance;

            Path = path;
            FileName = fileName;
        }

        public string FileName { get; private set; }
        /// <summary>
        /// Unlike FileName, Path has a public setter, so the output folder can be changed between
        /// calls.
        /// </summary>
        public string Path { get; set; }

        public FileInfo GetArtifact(U table, I inputInterface)
        {
            FileInfo artifact = _instance.GetArtifact(table, inputInterface);

            FileInfo zipFileLocation = new FileInfo($"{Path}/{FileName}.zip");
            using (FileStream fsRead = artifact.OpenRead())
            {
                using (FileStream fsOut = zipFileLocation.Create())
                {
                    using (ZipOutputStream zipStream = new ZipOutputStream(fsOut))
                    {
                        // The zip entry keeps the inner file's name, so extracting the archive
                        // restores the original file name.
                        zipStream.PutNextEntry(new ZipEntry(artifact.Name));

                        fsRead.CopyTo(zipStream);
                    }
                }
            }

            // Delete the original file, only the zip is kept
            File.Delete(artifact.FullName);
            return zipFileLocation;
        }
    }
}
