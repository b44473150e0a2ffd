using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Cyladex.SmartLogic;

namespace GUISOFT.Controls
{
    /// <summary>
    /// A button on a page that shows its device's state as an animation; the window handles its
    /// clicks.
    /// </summary>
    public class MultiStateButton : UserControl
    {
        internal UcAnimatedGif mImageGrid;
        protected Rectangle mWaitRect;
        protected TTPage mPage;
        protected Item mItem;
        protected bool mWaiting;

        public virtual void SetState(bool state)
        {
            mWaiting = false;
            IsEnabled = true;
            if (mWaitRect != null)
                mWaitRect.Visibility = Visibility.Hidden;
        }

        internal virtual void Stop()
        {
            if (mImageGrid != null)
                mImageGrid.Stop(true);
        }

        /// <summary>
        /// A click goes to the window, as a click anywhere on the button does.
        /// </summary>
        protected void Button_Click(object sender, RoutedEventArgs e)
        {
            ((GUISOFT.Windows.GuiWindow)Window.GetWindow(this)).ItemClicked(mItem);
        }
    }
}
