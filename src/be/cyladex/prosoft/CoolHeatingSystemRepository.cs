/*
 * Loads the heating and cooling system type lists from two XML definition documents and hands them
 * out through the two repository interfaces. The parameterless constructor leaves both lists
 * empty; the FileInfo constructor opens both files and passes the streams on to the Stream
 * constructor. That constructor deserializes heating first, then cooling, and closes both streams
 * whatever happens. The getters return the stored lists themselves, so changes made by one caller
 * are seen by later callers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.prosoft
{
    public class CoolHeatingSystemRepository : ICoolingSystemTypeRepository, IHeatingSystemTypeRepository
    {
        private List<CoolingSystemType> _coolingSystemTypeRepo;
        private List<HeatingSystemType> _heatingSystemTypeRepo;

        public CoolHeatingSystemRepository()
        {
            _coolingSystemTypeRepo = new List<CoolingSystemType>();
            _heatingSystemTypeRepo = new List<HeatingSystemType>();
        }

        public CoolHeatingSystemRepository(FileInfo coolingSystemTypeDefinitionFile, FileInfo heatingSystemTypeDefinitionFile) 
            : this(coolingSystemTypeDefinitionFile.OpenRead(), heatingSystemTypeDefinitionFile.OpenRead())
        {
        }

        public CoolHeatingSystemRepository(Stream coolingSystemTypeDefinitionStream, Stream heatingSystemTypeDefinitionStream)
        {
            try
            {
                // FromTypes returns one serializer per requested type, so index 0 is the one for
                // this root type; a malformed document throws out of the constructor after the
                // finally block closes both streams.
                var serializer = XmlSerializer.FromTypes(new Type[] {typeof(HeatingSystemTypeDefinitions)})[0];
                var result =(HeatingSystemTypeDefinitions)serializer.Deserialize(heatingSystemTypeDefinitionStream);
                _heatingSystemTypeRepo = result.HeatingSystemTypes;

                var coolingSerializer = XmlSerializer.FromTypes(new Type[] {typeof(CoolingSystemTypeDefinitions)})[0];
                var coolingResult = (CoolingSystemTypeDefinitions)coolingSerializer.Deserialize(coolingSystemTypeDefinitionStream);
                _coolingSystemTypeRepo = coolingResult.CoolingSystemTypes;
            }
            finally
            {
                coolingSystemTypeDefinitionStream.Close();
                heatingSystemTypeDefinitionStream.Close();
            }
        }

        public List<CoolingSystemType> GetCoolingSystemTypes()
        {
            return _coolingSystemTypeRepo;
        }

        public List<HeatingSystemType> GetHeatingSystemTypes()
        {
            return _heatingSystemTypeRepo;
        }
    }
}
