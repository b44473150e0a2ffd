/*
 * Maps an XML LampTypes root to a list holding one item per LampType element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.classes
{
    [XmlRoot("LampTypes")]
    public class LampTypeDefinitions
    {
        [XmlElement("LampType")]
        public List<LampType> LampTypes { get; set; }
    }
}
