using System.Windows.Controls;
using be.cyladex.nbtbase.classes;

namespace GUISOFT.PopUpPanels
{
    /// <summary>
    /// A panel that pops up over a page for one device; the log interpreter refreshes it when new
    /// data for its device arrives.
    /// </summary>
    public class PopUpPanel : UserControl
    {
        protected GUISOFT.Windows.GuiWindow mWindow;

        public virtual void RefreshData()
        {
        }

        public virtual TTAdres GetKey()
        {
            return null;
        }
    }
}
