/*
 * Loads curve types and lamp types from two XML documents and links each lamp's settings to its
 * curve. The Stream constructor reads curves first because the lamp pass needs them, then lamps,
 * then resolves the links, closing both streams whatever happens. The FileInfo constructor opens
 * both files, the parameterless one leaves both lists empty, and the getters return the stored
 * lists themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.prosoft
{
    public class LampRepository : ILampTypeRepository, ICurveTypeRepository
    {
        private List<LampType> _lampTypeRepo;
        private List<CurveType> _curveTypeRepo;

        public LampRepository()
        {
            _lampTypeRepo = new List<LampType>();
            _curveTypeRepo = new List<CurveType>();
        }

        public LampRepository(FileInfo curveTypeDefinitionFile, FileInfo lampTypeDefinitionFile) 
            : this(curveTypeDefinitionFile.OpenRead(), lampTypeDefinitionFile.OpenRead())
        {
        }

        public LampRepository(Stream curveTypeDefinitionStream, Stream lampTypeDefinitionStream)
        {
            try
            {
                var serializer = XmlSerializer.FromTypes(new Type[] {typeof(CurveTypeDefinitions)})[0];
                var result =(CurveTypeDefinitions)serializer.Deserialize(curveTypeDefinitionStream);
                _curveTypeRepo = result.CurveTypes;

                var lampSerializer = XmlSerializer.FromTypes(new Type[] {typeof(LampTypeDefinitions)})[0];
                var lampResult = (LampTypeDefinitions)lampSerializer.Deserialize(lampTypeDefinitionStream);
                _lampTypeRepo = lampResult.LampTypes;

                // Resolves CurveTypeId to the curve with the same Id, e.g. CurveTypeId 3 links the
                // curve whose Id is 3; lamps without settings are skipped, and an unknown id
                // leaves CurveType null.
                foreach (var lampType in _lampTypeRepo)
                {
                    if (lampType.LampTypeSettings != null)
                        lampType.LampTypeSettings.CurveType = _curveTypeRepo.FirstOrDefault(
                            x => x.Id == lampType.LampTypeSettings.CurveTypeId);
                }
            }
            finally
            {
                curveTypeDefinitionStream.Close();
                lampTypeDefinitionStream.Close();
            }
        }

        public List<LampType> GetLampTypes()
        {
            return _lampTypeRepo;
        }

        public List<CurveType> GetCurveTypes()
        {
            return _curveTypeRepo;
        }
    }
}
