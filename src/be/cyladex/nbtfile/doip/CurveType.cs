/*
 * Holds one curve option taken from XML attributes, together with the lamp types that support it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.nbtfile.doip
{
    public class CurveType : IResourceItem
    {
        [XmlAttribute("id")]
        public int Id { get; set; }

        /// <summary>
        /// Here the alias attribute fills Description, while the heating and cooling types keep it
        /// in Alias.
        /// </summary>
        [XmlAttribute("alias")]
        public string Description { get; set; }

        [XmlAttribute("prosoftTranslationId")]
        public string TranslationId { get; set; }

        [XmlAttribute("resourceLocation")]
        public string ResourceLocation { get; set; }

        [XmlAttribute("value")]
        public int Value { get; set; }

        [XmlAttribute("order")]
        public int Order { get; set; }

        /// <summary>
        /// This has no attribute, so XmlSerializer writes it as a SupportedLampTypes element with a
        /// LampType child for each item.
        /// </summary>
        public List<LampType> SupportedLampTypes { get; set; }
    }
}
