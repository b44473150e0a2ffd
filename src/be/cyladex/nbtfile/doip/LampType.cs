/*
 * Defines a lamp type read from XML attributes, with an optional LampSettings child element mapped
 * to LampTypeSettings. That settings class records whether the curve and edge types are fixed,
 * their ids, and a minimum dim level.
 */
using System.Xml.Serialization;
using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.nbtfile.doip
{
    public class LampType : IResourceItem
    {
        [XmlAttribute("id")]
        public int Id { get; set; }

        [XmlAttribute("alias")]
        public string Description { get; set; }

        [XmlAttribute("prosoftTranslationId")]
        public string TranslationId { get; set; }

        [XmlAttribute("resourceLocation")]
        public string ResourceLocation { get; set; }

        [XmlAttribute("isDefault")]
        public bool IsDefault { get; set; }

        [XmlElement("LampSettings")]
        public LampTypeSettings LampTypeSettings { get; set; }
    }

    public class LampTypeSettings
    {
        [XmlAttribute("isCurveTypeFixed")]
        public bool IsCurveTypeFixed { get; set; }

        [XmlAttribute("isEdgeTypeFixed")]
        public bool IsEdgeTypeFixed { get; set; }

        /// <summary>
        /// EdgeType and CurveTypeId are child elements rather than attributes, and they carry only
        /// numeric ids.
        /// </summary>
        [XmlElement("EdgeType")]
        public int EdgeTypeId { get; set; }

        [XmlElement("CurveTypeId")]
        public int CurveTypeId { get; set; }

        /// <summary>
        /// Excluded from XML, so this stays null after deserialization unless it is assigned
        /// separately.
        /// </summary>
        [XmlIgnore]
        public CurveType CurveType { get; set; }

        [XmlElement("MinimumDimLevel")]
        public int MinimumDimLevel { get; set; }
    }
}
