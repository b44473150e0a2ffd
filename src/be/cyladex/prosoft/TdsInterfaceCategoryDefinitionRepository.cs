/*
 * Supplies TDS interface category definitions read from an XML document, given either as a file or
 * as a stream, or an empty list when built with no input.
 */
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.interfaces;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace be.cyladex.prosoft
{
    public class TdsInterfaceCategoryDefinitionRepository : ITdsInterfaceCategoryRepository
    {
        private List<TdsInterfaceCategorieDefinition> _tdsInterfaceCategoryDefinitionRepo;

        public TdsInterfaceCategoryDefinitionRepository()
        {
            _tdsInterfaceCategoryDefinitionRepo = new List<TdsInterfaceCategorieDefinition>();
        }

        public TdsInterfaceCategoryDefinitionRepository(FileInfo tdsInterfaceCategoryDefinitionFile) : this(tdsInterfaceCategoryDefinitionFile.OpenRead())
        {
        }

        /// <summary>
        /// The finally block closes the stream whether deserialization succeeds or throws; the file
        /// constructor relies on this to close the stream it opens.
        /// </summary>
        public TdsInterfaceCategoryDefinitionRepository(Stream tdsInterfaceCategoryDefinitionStream)
        {
            try
            {
                var xmlSerializer = XmlSerializer.FromTypes(new[] { typeof(TdsInterfaceCategorieDefinitions) })[0];
                var tdsInterfaceCategoryDefinitions = (TdsInterfaceCategorieDefinitions)xmlSerializer.Deserialize(tdsInterfaceCategoryDefinitionStream);
                _tdsInterfaceCategoryDefinitionRepo = tdsInterfaceCategoryDefinitions.TdsInterfaceCategories;
            }
            finally
            {
                tdsInterfaceCategoryDefinitionStream.Close();
            }
        }

        /// <summary>
        /// Returns the stored list itself, so changes made by one caller are seen by later callers.
        /// </summary>
        public List<TdsInterfaceCategorieDefinition> GetTdsInterfaceCategorieDefinitions()
        {
            return _tdsInterfaceCategoryDefinitionRepo;
        }
    }
}
