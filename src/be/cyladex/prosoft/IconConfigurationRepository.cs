/*
 * Loads the icon configuration list from one XML document and returns it through the repository
 * interface; the parameterless constructor gives an empty list and the FileInfo constructor opens
 * the file and hands its stream on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.prosoft
{
    public class IconConfigurationRepository : IIconConfigurationsRepository
    {
        private List<IconConfiguration> _iconConfigurationRepo;

        public IconConfigurationRepository()
        {
            _iconConfigurationRepo = new List<IconConfiguration>();
        }

        public IconConfigurationRepository(FileInfo iconConfigurationFile) : this(iconConfigurationFile.OpenRead())
        {
        }

        public IconConfigurationRepository(Stream iconConfigurationStream)
        {
            try
            {
                var serializer = XmlSerializer.FromTypes(new Type[] {typeof(IconConfigurations)})[0];
                var result =(IconConfigurations)serializer.Deserialize(iconConfigurationStream);
                _iconConfigurationRepo = result.IconConfigurationList;
            }
            finally
            {
                // The stream is closed even when deserialization throws, so callers need not
                // dispose it.
                iconConfigurationStream.Close();
            }
        }

        public List<IconConfiguration> GetIconConfigurations()
        {
            // Returns the stored list itself, not a copy.
            return _iconConfigurationRepo;
        }
    }
}
