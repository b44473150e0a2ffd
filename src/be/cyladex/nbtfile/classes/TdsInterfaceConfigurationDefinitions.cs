/*
 * Maps an XML TdsInterfaceConfiguration root to a list holding one item per TdsInterface element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using be.cyladex.nbtfile.doip.Definitions;

namespace be.cyladex.nbtfile.classes
{
    [XmlRoot("TdsInterfaceConfiguration")]
    public class TdsInterfaceConfigurationDefinitions
    {
        [XmlElement("TdsInterface")]
        public List<TdsInterfaceDefinition> TdsInterfaces { get; set; }
    }
}
