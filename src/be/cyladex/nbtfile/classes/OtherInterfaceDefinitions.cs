/*
 * Maps an XML OthersCatalog root to a list holding one item per OtherInterfaceType element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using be.cyladex.nbtfile.doip.Definitions;

namespace be.cyladex.nbtfile.classes
{
    [XmlRoot("OthersCatalog")]
    public class OtherInterfaceDefinitions
    {
        [XmlElement("OtherInterfaceType")]
        public List<OtherInterfaceDefinition> OtherInterfaces { get; set; }
    }
}
