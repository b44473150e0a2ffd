/*
 * Checkable row that pairs a TTRGBDimmerBase with a room and a display name.
 */
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.Classes
{
    public class RgbSelectionItem
    {
        public bool IsSelected { get; set; }

        public string Room { get; set; }

        public string Name { get; set; }

        public TTRGBDimmerBase RgbDimmer { get; set; }
    }
}
