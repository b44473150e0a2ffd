/*
 * Checkable row that pairs a TTMotorBase model with a room and a display name.
 */
using be.cyladex.nbtfile.doip.motors;

namespace be.cyladex.prosoft.Classes
{
    public class MotorSelectionItem
    {
        public bool IsSelected { get; set; }

        public string Room { get; set; }

        public string Name { get; set; }

        public TTMotorBase MotorModel { get; set; }
    }
}
