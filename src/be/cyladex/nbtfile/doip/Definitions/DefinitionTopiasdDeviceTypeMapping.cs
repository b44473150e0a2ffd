/*
 * Declares the XML-bound definitions for interface types, their categories, options, HVAC settings
 * and speed lists, read and written by XmlSerializer. Each XmlAttribute property maps to an
 * attribute of the given name. An XmlArray with XmlArrayItem maps a list to a wrapper element
 * holding one child per item, and a public member with no XML attribute becomes a child element
 * named after the member. A TdsInterfaceDefinition nests its possible types and options, and a
 * TdsInterfaceTypeDefinition can nest one HVAC configuration with its speed lists.
 */
using be.cyladex.nbtbase.interfaces;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace be.cyladex.nbtfile.doip.Definitions
{
    /// <summary>
    /// Entry keyed by otherNumber; the C# name TranslationId is bound to the prosoftTranslationId
    /// attribute, as in the other resource items here.
    /// </summary>
    public class OtherInterfaceDefinition : IResourceItem
    {
        [XmlAttribute("id")]
        public int Id { get; set; }
        [XmlAttribute("order")]
        public int Order { get; set; }
        [XmlAttribute("otherNumber")]
        public string OtherNumber { get; set; }
        [XmlAttribute("prosoftTranslationId")]
        public string TranslationId { get; set; }
        [XmlAttribute("resourceLocation")]
        public string ResourceLocation { get; set; }
        [XmlAttribute("alias")]
        public string Alias { get; set; }
    }

    /// <summary>
    /// Id and display text pair, listed under SupportedSpeeds/Speed in an HVAC configuration and
    /// referenced by CyladexSpeed entries.
    /// </summary>
    public class SupportedSpeedDefinition
    {
        [XmlAttribute("id")]
        public int Id { get; set; }
        [XmlAttribute("text")]
        public string Text { get; set; }

    }

    /// <summary>
    /// The value attribute is parsed as an int, so a non-numeric value makes deserialization fail.
    /// </summary>
    public class TdsInterfaceOptionDefinitionAsInt : IResourceItem
    {
        [XmlAttribute("id")]
        public int Id { get; set; }
        [XmlAttribute("value")]
        public int Value { get; set; }
        [XmlAttribute("order")]
        public int Order { get; set; }
        [XmlAttribute("alias")]
        public string Alias { get; set; }
        [XmlAttribute("resourceLocation")]
        public string ResourceLocation { get; set; }
        [XmlAttribute("prosoftTranslationId")]
        public string TranslationId { get; set; }

    }

    public class CyladexSpeedDefinition
    {
        [XmlAttribute("alias")]
        public string Alias { get; set; }
        [XmlAttribute("supportedSpeedId")]
        public int SupportedSpeedId { get; set; }
    }

    /// <summary>
    /// Absent integer attributes deserialize as 0 and absent booleans as false, so an omitted
    /// enableCustomMapping leaves custom mapping off.
    /// </summary>
    public class HvacConfigurationDefinition
    {
        [XmlAttribute("id")]
        public int Id { get; set; }
        [XmlAttribute("driverName")]
        public string DriverName { get; set; }
        [XmlAttribute("maximumSensorZones")]
        public int MaximumSensorZones { get; set; }
        /// <summary>
        /// The C# name differs from the XML name; the defaultSensorSpeed attribute fills this
        /// property.
        /// </summary>
        [XmlAttribute("defaultSensorSpeed")]
        public int DefaultdefaultSensorSpeed { get; set; }
        [XmlAttribute("minimumTemperature")]
        public int MinimumTemperature { get; set; }
        [XmlAttribute("maximumTemperature")]
        public int MaximumTemperature { get; set; }
        /// <summary>
        /// XmlSerializer parses this as an xs:float, so the decimal separator is a dot whatever the
        /// current culture.
        /// </summary>
        [XmlAttribute("defaultResolution")]
        public float DefaultResolution { get; set; }
        [XmlAttribute("brandName")]
        public string BrandName { get; set; }
        [XmlArray("SupportedSpeeds")]
        [XmlArrayItem("Speed")]
        public List<SupportedSpeedDefinition> SupportedSpeeds { get; set; }
        /// <summary>
        /// Each CyladexSpeed entry links an alias to a SupportedSpeeds id.
        /// </summary>
        [XmlArray("SpeedMapping")]
        [XmlArrayItem("CyladexSpeed")]
        public List<CyladexSpeedDefinition> CyladexSpeeds { get; set; }

        [XmlAttribute("enableCustomMapping")]
        public bool EnableCustomMapping { get; set; }
        [XmlAttribute("zoneProsoftTranslationId")]
        public string ZoneTranslationId { get; set; }
        [XmlAttribute("zoneResourceLocation")]
        public string ZoneResourceLocation { get; set; }
        [XmlAttribute("sensorTypeProsoftTranslationId")]
        public string SensorTypeTranslationId { get; set; }
        [XmlAttribute("sensorTypeResourceLocation")]
        public string SensorTypeResourceLocation { get; set; }
    }

    public class TdsInterfaceCategorieDefinition : IResourceItem
    {
        [XmlAttribute("id")]
        public int Id { get; set; }
        [XmlAttribute("order")]
        public int Order { get; set; }
        [XmlAttribute("group")]
        public string Group { get; set; }
        [XmlAttribute("alias")]
        public string Alias { get; set; }
        [XmlAttribute("prosoftTranslationId")]
        public string TranslationId { get; set; }
        [XmlAttribute("resourceLocation")]
        public string ResourceLocation { get; set; }
    }

    public class TdsInterfaceDefinition : IResourceItem
    {
        [XmlAttribute("id")]
        public int Id { get; set; }

        [XmlAttribute("order")]
        public int Order { get; set; }

        [XmlAttribute("tdsNumber")]
        public string TdsNumber { get; set; }

        /// <summary>
        /// Numeric category id read from the attribute; the TdsInterfaceCategorieDefinition
        /// property below is a separate member that XmlSerializer treats as a child element and
        /// does not fill from this id.
        /// </summary>
        [XmlAttribute("categoryId")]
        public int CategoryId { get; set; }

        [XmlAttribute("isActive")]
        public bool IsActive { get; set; }

        [XmlAttribute("prosoftTranslationId")]
        public string TranslationId { get; set; }

        [XmlAttribute("resourceLocation")]
        public string ResourceLocation { get; set; }

        [XmlAttribute("alias")]
        public string Alias { get; set; }

        [XmlArray("PossibleTdsInterfaceTypes")]
        [XmlArrayItem("TdsInterfaceType")]
        public List<TdsInterfaceTypeDefinition> PossibleTdsInterfaceTypes { get; set; }

        [XmlArray("TdsInterfaceTypeOptions")]
        [XmlArrayItem("TdsInterfaceTypeOption")]
        public List<TdsInterfaceOptionDefinitionAsInt> TdsInterfaceOptions { get; set; }

        public TdsInterfaceCategorieDefinition TdsInterfaceCategorieDefinition { get; set; }
    }

    public class TdsInterfaceTypeDefinition : IResourceItem
    {
        [XmlAttribute("id")]
        public int Id { get; set; }
        [XmlAttribute("order")]
        public int Order { get; set; }
        [XmlAttribute("isActive")]
        public bool IsActive { get; set; }
        /// <summary>
        /// With no XmlAttribute, TranslationId and ResourceLocation map to child elements, unlike
        /// the prosoftTranslationId and resourceLocation attributes on the other definitions.
        /// </summary>
        public string TranslationId { get; set; }
        public string ResourceLocation { get; set; }
        [XmlAttribute("tdsNumber")]
        public string TdsNumber { get; set; }
        [XmlAttribute("otherNumber")]
        public string OtherNumber { get; set; }
        [XmlAttribute("categoryId")]
        public int CategoryId { get; set; }
        [XmlAttribute("defaultIpPort")]
        public int DefaultIpPort { get; set; }

        /// <summary>
        /// Optional single child element; when it is absent the property stays null.
        /// </summary>
        [XmlElement("HVACConfiguration")]
        public HvacConfigurationDefinition HVACConfiguration { get; set; }

        public TdsInterfaceCategorieDefinition TdsInterfaceCategorieDefinition { get; set; }

        /// <summary>
        /// A public field, which XmlSerializer still handles, as a child element named Alias.
        /// </summary>
        public string Alias;
    }
}
