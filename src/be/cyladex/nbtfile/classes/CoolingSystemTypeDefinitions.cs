/*
 * Maps an XML document rooted at CoolingSystemTypes to a list holding one item per
 * CoolingSystemType element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.classes
{
    [XmlRoot("CoolingSystemTypes")]
    public class CoolingSystemTypeDefinitions
    {
        [XmlElement("CoolingSystemType")]
        public List<CoolingSystemType> CoolingSystemTypes { get; set; }
    }
}
