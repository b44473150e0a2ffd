/*
 * Maps an XML CurveTypes root to a list holding one item per CurveType element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.classes
{
    [XmlRoot("CurveTypes")]
    public class CurveTypeDefinitions
    {
        [XmlElement("CurveType")]
        public List<CurveType> CurveTypes { get; set; }
    }
}
