using System.Windows.Forms;

using be.cyladex.nbtbase.classes;

namespace be.cyladex.nbtfile.doip.service
{
    /// <summary>
    /// Class that presents the Cardsoft log service device (pseudo device).
    /// </summary>
    public class CardsoftLogService : ServiceDevice
    {
        /// <summary>
        /// Has no behaviour of its own; everything comes from ServiceDevice.
        /// </summary>
        public CardsoftLogService(string name, TTAdres address) : base(name, address) { }
    }
}
