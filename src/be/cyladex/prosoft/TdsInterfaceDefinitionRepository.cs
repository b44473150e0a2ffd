/*
 * Builds the list of TDS interface definitions from four XML streams and fills in their
 * cross-references. The definitions, other-interface definitions, interface configurations and
 * HVAC configurations are each deserialized first. Each configuration entry is then matched by Id
 * to a definition. Its possible types get their full HVAC configuration plus the alias, resource
 * location and translation id of the matching TDS or other interface. The resulting type and
 * option lists are attached to that definition. Categories come from ITdsInterfaceCategoryService.
 * All four streams are closed whether or not loading succeeds.
 */
using be.cyladex.prosoft.Classes.Exceptions;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.interfaces;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace be.cyladex.prosoft
{
    public class TdsInterfaceDefinitionRepository : ITdsInterfaceRepository
    {
        /// <summary>
        /// Filled by the stream constructor, or empty when the parameterless constructor is used.
        /// </summary>
        private List<TdsInterfaceDefinition> _tdsInterfaceDefinitionRepo;
        private List<OtherInterfaceDefinition> _otherInterfaceDefinitionRepo;
        private List<HvacConfigurationDefinition> _hvacConfigurationDefinitions;

        /// <summary>
        /// Leaves the other-interface and HVAC lists null; only the definition list is usable.
        /// </summary>
        public TdsInterfaceDefinitionRepository()
        {
            _tdsInterfaceDefinitionRepo = new List<TdsInterfaceDefinition>();
        }

        /// <summary>
        /// Opens each file for reading and hands the streams to the stream constructor, which
        /// closes them.
        /// </summary>
        public TdsInterfaceDefinitionRepository(FileInfo tdsInterfaceDefinitionFile, FileInfo otherInterfaceDefinitionFile, FileInfo tdsInterfaceConfigurationFile, FileInfo hvacConfigurationsFile, ITdsInterfaceCategoryService tdsInterfaceCategoryService)
            : this(tdsInterfaceDefinitionFile.OpenRead(), otherInterfaceDefinitionFile.OpenRead(), tdsInterfaceConfigurationFile.OpenRead(), hvacConfigurationsFile.OpenRead(), tdsInterfaceCategoryService)
        {
        }

        public TdsInterfaceDefinitionRepository(Stream tdsInterfaceDefinitionStream, Stream otherInterfaceDefinitionStream, Stream tdsInterfaceConfigurationStream, Stream hvacConfigurationDefinitions, ITdsInterfaceCategoryService tdsInterfaceCategoryService)
        {
            try
            {
                // FromTypes returns one serializer per type given, so index 0 is the serializer
                // for the single type.
                var tdsInterfaceDefinitionSerializer = XmlSerializer.FromTypes(new[] {typeof (TdsInterfaceDefinitions)})[0];
                var tdsInterfaceDefinitions = (TdsInterfaceDefinitions) tdsInterfaceDefinitionSerializer.Deserialize(tdsInterfaceDefinitionStream);

                var otherInterfaceDefinitionSerializer = XmlSerializer.FromTypes(new[] { typeof(OtherInterfaceDefinitions) })[0];
                var otherInterfaceDefinitions = (OtherInterfaceDefinitions)otherInterfaceDefinitionSerializer.Deserialize(otherInterfaceDefinitionStream);
                _otherInterfaceDefinitionRepo = otherInterfaceDefinitions.OtherInterfaces;
                var tdsInterfaceConfigurationSerializer = XmlSerializer.FromTypes(new[] {typeof (TdsInterfaceConfigurationDefinitions)})[0];
                var tdsInterfacesFromConfiguration = (TdsInterfaceConfigurationDefinitions) tdsInterfaceConfigurationSerializer.Deserialize(tdsInterfaceConfigurationStream);

                var hvacSerializer = XmlSerializer.FromTypes(new[] { typeof(HVACConfigurationDefinitions) })[0];
                var hvacConfigurations = (HVACConfigurationDefinitions) hvacSerializer.Deserialize(hvacConfigurationDefinitions);
                _hvacConfigurationDefinitions = hvacConfigurations.HVACConfigurations;

                foreach (var config in tdsInterfacesFromConfiguration.TdsInterfaces)
                {
                    // First throws InvalidOperationException if a configuration Id has no
                    // definition; the finally block still closes the streams.
                    var originalTdsInterface = tdsInterfaceDefinitions.TdsInterfaces.First(x => x.Id == config.Id);
                    foreach (var possibleType in config.PossibleTdsInterfaceTypes)
                    {
                        // Replaces the HVAC reference read from the configuration with the full
                        // definition that has the same Id. An unknown Id throws.
                        var hvacConfigurationDefinition = _hvacConfigurationDefinitions.First(x => x.Id == possibleType.HVACConfiguration.Id);
                        possibleType.HVACConfiguration = hvacConfigurationDefinition;

                        // TdsNumber takes precedence: a type is matched on Id plus TdsNumber in
                        // the TDS definitions, otherwise on Id plus OtherNumber in the other
                        // definitions. When both numbers are null, its alias, resource location
                        // and translation id stay as deserialized.
                        if (possibleType.TdsNumber != null)
                        {
                            var tdsInterfaceDefinition = tdsInterfaceDefinitions.TdsInterfaces.First(x => x.Id == possibleType.Id && x.TdsNumber == possibleType.TdsNumber);
                            possibleType.Alias = tdsInterfaceDefinition.Alias;
                            possibleType.ResourceLocation = tdsInterfaceDefinition.ResourceLocation;
                            possibleType.TranslationId = tdsInterfaceDefinition.TranslationId;
                        }
                        else if (possibleType.OtherNumber != null)
                        {
                            var otherInterfaceDefinition = _otherInterfaceDefinitionRepo.First(x => x.Id == possibleType.Id && x.OtherNumber == possibleType.OtherNumber);
                            possibleType.Alias = otherInterfaceDefinition.Alias;
                            possibleType.ResourceLocation = otherInterfaceDefinition.ResourceLocation;
                            possibleType.TranslationId = otherInterfaceDefinition.TranslationId;
                        }
                    }
                    // The configuration's lists replace whatever the definition file held for this
                    // interface.
                    originalTdsInterface.PossibleTdsInterfaceTypes = config.PossibleTdsInterfaceTypes;
                    originalTdsInterface.TdsInterfaceOptions = config.TdsInterfaceOptions;
                }

                // A CategoryId of zero or less means no category, so those definitions are left
                // without a category definition.
                foreach (var tdsInterfaceDefinition in tdsInterfaceDefinitions.TdsInterfaces.Where(x => x.CategoryId > 0))
                    tdsInterfaceDefinition.TdsInterfaceCategorieDefinition = tdsInterfaceCategoryService.GetTdsInterfaceCategorieDefinition(tdsInterfaceDefinition.CategoryId);
                _tdsInterfaceDefinitionRepo = tdsInterfaceDefinitions.TdsInterfaces;
            }
            finally
            {
                tdsInterfaceDefinitionStream.Close();
                otherInterfaceDefinitionStream.Close();
                tdsInterfaceConfigurationStream.Close();
                hvacConfigurationDefinitions.Close();
            }
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so callers' changes affect later calls.
        /// </summary>
        public List<TdsInterfaceDefinition> GetTdsInterfaceDefinitions()
        {
            return _tdsInterfaceDefinitionRepo;
        }
    }
}
