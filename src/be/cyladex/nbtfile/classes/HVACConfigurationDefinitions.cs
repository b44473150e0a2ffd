/*
 * Maps an XML Configuration root to a list holding one item per HVACConfiguration element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using be.cyladex.nbtfile.doip.Definitions;

namespace be.cyladex.nbtfile.classes
{
    [XmlRoot("Configuration")]
    public class HVACConfigurationDefinitions
    {
        [XmlElement("HVACConfiguration")]
        public List<HvacConfigurationDefinition> HVACConfigurations { get; set; }
    }
}
