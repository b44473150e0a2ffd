/*
 * Describes one heating system option that XmlSerializer reads from or writes to XML. Each
 * property maps to an attribute, and the class implements IResourceItem.
 */
using System.Xml.Serialization;
using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.nbtfile.doip
{
    public class HeatingSystemType : IResourceItem
    {
        [XmlAttribute("id")]
        public int Id { get; set; }

        [XmlAttribute("value")]
        public int Value { get; set; }

        [XmlAttribute("alias")]
        public string Alias { get; set; }

        [XmlAttribute("prosoftTranslationId")]
        public string TranslationId { get; set; }

        [XmlAttribute("resourceLocation")]
        public string ResourceLocation { get; set; }

        [XmlAttribute("order")]
        public int Order { get; set; }

        /// <summary>
        /// Read as an XML boolean, and false when the attribute is absent.
        /// </summary>
        [XmlAttribute("isDefault")]
        public bool IsDefault { get; set; }
    }
}
