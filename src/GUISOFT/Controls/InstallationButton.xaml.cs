/*
 * Builds a multi-state button from three stacked image layers (normal, error and alarm), each an
 * animated-image grid filled by AnimatedGifHelper. The constructor loads all three layers and
 * sizes the error and alarm images relative to the normal one. Only the normal layer is allowed to
 * start animating by itself. SetError, ClearError, SetAlarm and ClearAlarm queue their work on the
 * UI dispatcher and return at once. The matching Sync methods then run on the UI thread and show
 * or hide a layer while starting or stopping its animation thread.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Ink;
using Cyladex.SmartLogic;
using be.cyladex.logger;

namespace GUISOFT.Controls
{
    public partial class InstallationButton : MultiStateButton
    {
        /// <summary>
        /// Frames and per-frame times for the normal, error and alarm layers, as AnimatedGifHelper
        /// returns them; a null time list makes a layer show a still image.
        /// </summary>
        private List<ImageBrush> mImage;
        private List<ImageBrush> mErrorImage;
        private List<ImageBrush> mAlarmImage;
        private List<int> mImageTimes;
        private List<int> mErrorTimes;
        private List<int> mAlarmTimes;

        /// <summary>
        /// Loop counts handed to each layer; zero or less makes the layer repeat until it is
        /// stopped.
        /// </summary>
        private int mImageLoopCount;
        private int mErrorLoopCount;
        private int mAlarmLoopCount;

        /// <summary>
        /// Designer constructor: it only loads the XAML, so the layers get no images and every list
        /// stays null.
        /// </summary>
        public InstallationButton()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// b and h are the requested image width and height; they also size the wait rectangle.
        /// </summary>
        public InstallationButton(String img, String errorImg, String alarmImg, String mIdleImg, int b, int h, TTPage page, Item item)
        {
            this.InitializeComponent();

            mImageGrid = ImageGrid;
            mImageGrid.mImgHeight = h;
            mImageGrid.mImgWidth = b;
            ErrorGrid.mImgHeight = h;
            ErrorGrid.mImgWidth = b;
            AlarmGrid.mImgWidth = b;
            AlarmGrid.mImgHeight = h;
            mWaitRect = RechtHoek;
            int actualWidth = 0;
            int actualHeight = 0;
            // The item's mAct value picks the source: 101 loads img and any other value loads
            // mIdleImg. Either call also reports the size the image actually has.
            if (item.mAct == 101) AnimatedGifHelper.GetImages(img, out mImage, out mImageTimes, out mImageLoopCount, b, h, out actualWidth, out actualHeight);
            else AnimatedGifHelper.GetImages(mIdleImg, out mImage, out mImageTimes, out mImageLoopCount, b, h, out actualWidth, out actualHeight);

            // Ratios of requested to actual size, passed to the double overload for the error and
            // alarm images; for example, b = 80 against an actual width of 160 gives 0.5.
            double width = (double)b / (double)actualWidth;
            double height = (double)h / (double)actualHeight;
            AnimatedGifHelper.GetImages(errorImg, out mErrorImage, out mErrorTimes, out mErrorLoopCount, width, height);
            AnimatedGifHelper.GetImages(alarmImg, out mAlarmImage, out mAlarmTimes, out mAlarmLoopCount, width, height);

            // page and item
            mPage = page;
            mItem = item;

            // The normal layer uses the four-argument SetState, which starts animating once the
            // layer is visible. Error and alarm pass false, so they stay still until SetError or
            // SetAlarm starts them.
            mImageGrid.SetState(mImage, mImageTimes, mImageLoopCount, mItem);
            ErrorGrid.SetState(mErrorImage, mErrorTimes, mErrorLoopCount, false, mItem);
            AlarmGrid.SetState(mAlarmImage, mAlarmTimes, mAlarmLoopCount, false, mItem);
            SetState(true); // first state

            RechtHoek.Width = b;
            RechtHoek.Height = h;
        }

        // for correct handling of animation stops
        internal override void Stop()
        {
            // Stop(true) joins each layer's thread for up to 3 seconds, so this call can block its
            // caller for about 9 seconds.
            mImageGrid.Stop(true);
            ErrorGrid.Stop(true);
            AlarmGrid.Stop(true);
        }

        private delegate void DispatchHandler();

        /// <summary>
        /// BeginInvoke returns before the layer changes; calls made one after another still run on
        /// the dispatcher in the order they were made.
        /// </summary>
        public void ClearError()
        {
            this.Dispatcher.BeginInvoke(new DispatchHandler(ClearErrorSync));
        }

        private void ClearErrorSync()
        {
            ErrorGrid.Stop(true);
            ErrorGrid.Visibility = Visibility.Hidden;
        }

        public void SetError()
        {
            this.Dispatcher.BeginInvoke(new DispatchHandler(SetErrorSync));
        }

        /// <summary>
        /// Clears the alarm first, so an error replaces a showing alarm; SetAlarm does not clear
        /// the error in turn.
        /// </summary>
        private void SetErrorSync()
        {
            ClearAlarmSync();
            ErrorGrid.Visibility = Visibility.Visible;
            ErrorGrid.StartAnimation();
        }

        public void SetAlarm()
        {
            this.Dispatcher.BeginInvoke(new DispatchHandler(SetAlarmSync));
        }

        private void SetAlarmSync()
        {
            AlarmGrid.Visibility = Visibility.Visible;
            AlarmGrid.StartAnimation();
        }

        public void ClearAlarm()
        {
            this.Dispatcher.BeginInvoke(new DispatchHandler(ClearAlarmSync));
        }

        private void ClearAlarmSync()
        {
            AlarmGrid.Stop(true);
            AlarmGrid.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Ends any waiting display: clears mWaiting, re-enables input and hides the wait
        /// rectangle.
        /// </summary>
        public override void SetState(bool state)
        {
            //we just return to the standard animation
            mWaiting = false;
            this.IsEnabled = true;
            mWaitRect.Visibility = Visibility.Hidden;
        }

    }
}
