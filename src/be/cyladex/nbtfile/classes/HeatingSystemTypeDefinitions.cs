/*
 * Maps an XML HeatingSystemTypes root to a list holding one item per HeatingSystemType element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.classes
{
    [XmlRoot("HeatingSystemTypes")]
    public class HeatingSystemTypeDefinitions
    {
        [XmlElement("HeatingSystemType")]
        public List<HeatingSystemType> HeatingSystemTypes { get; set; }
    }
}
