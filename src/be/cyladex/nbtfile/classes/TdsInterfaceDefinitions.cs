/*
 * Maps an XML TdsCatalog root to a list holding one item per TdsInterface element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using be.cyladex.nbtfile.doip.Definitions;

namespace be.cyladex.nbtfile.classes
{
    [XmlRoot("TdsCatalog")]
    public class TdsInterfaceDefinitions
    {
        [XmlElement("TdsInterface")]
        public List<TdsInterfaceDefinition> TdsInterfaces { get; set; }
    }
}
