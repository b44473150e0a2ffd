using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Cyladex.SmartLogic;

namespace GUISOFT.Controls
{
    /// <summary>
    /// A button on a page that shows its device's state as an animation; a click sends the item's
    /// level to its device and waits for the report.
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

        protected void Button_Click(object sender, RoutedEventArgs e)
        {
            if (mItem == null || mItem.mReadOnly || mWaiting)
                return;
            mWaiting = true;
            IsEnabled = false;
            if (mWaitRect != null)
                mWaitRect.Visibility = Visibility.Visible;
            mItem.mInstallation.SetItem(mItem.GetTTAdres(), (byte)mItem.mLvl, mItem.mData);
        }
    }
}
