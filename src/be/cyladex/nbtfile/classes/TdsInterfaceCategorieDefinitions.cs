/*
 * Maps an XML InterfaceCategories root to a list holding one item per InterfaceCategorie element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using be.cyladex.nbtfile.doip.Definitions;

namespace be.cyladex.nbtfile.classes
{
    [XmlRoot("InterfaceCategories")]
    public class TdsInterfaceCategorieDefinitions
    {
        [XmlElement("InterfaceCategorie")]
        public List<TdsInterfaceCategorieDefinition> TdsInterfaceCategories { get; set; }
    }
}
