using System.Windows;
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

        /// <summary>
        /// Panels are made while the window initializes, after App has made it the main window.
        /// </summary>
        public PopUpPanel()
        {
            mWindow = Application.Current.MainWindow as GUISOFT.Windows.GuiWindow;
        }

        public virtual void RefreshData()
        {
        }

        public virtual TTAdres GetKey()
        {
            return null;
        }
    }
}
