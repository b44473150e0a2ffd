/*
 * Binds an IconConfigurations root whose IconConfiguration elements sit directly beneath it, with
 * no wrapper element, each giving a category id, description, UI sorting key and default icon as
 * attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace be.cyladex.nbtfile.doip.Definitions
{
    [XmlRoot("IconConfigurations")]
    public class IconConfigurations
    {
        [XmlElement("IconConfiguration")]
        public List<IconConfiguration> IconConfigurationList { get; set; }
    }

    public class IconConfiguration
    {
        [XmlAttribute("categorie_id")]
        public int CategorieId { get; set; }
        [XmlAttribute("description")]
        public string Description { get; set; }
        [XmlAttribute("ui_sorting")]
        public string UiSorting { get; set; }
        [XmlAttribute("default_icon")]
        public string DefaultIcon { get; set; }
    }
}
