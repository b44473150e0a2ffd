/*
 * Plays a list of image brushes as an animation on a background thread, painting each frame into
 * imgGrid's background through the UI dispatcher. SetState loads the frames and their per-frame
 * times, and a null time list turns the control into a still image. The IsVisibleChanged handler
 * starts the animation when the control becomes visible and stops it when it is hidden. Stop ends
 * the thread by setting mStopAnimation and interrupting its sleep. The frame lists and the stop
 * flag are shared between the UI thread and the animation thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Ink;
using System.Threading;
using System.Windows.Threading;
using Cyladex.SmartLogic;
using be.cyladex.logger;

namespace GUISOFT.Controls
{
    public partial class UcAnimatedGif : UserControl
    {
        private delegate void SetBackGroundHandler(ImageBrush img);

        /// <summary>
        /// Fallback grid size, used when a still image's first brush is null.
        /// </summary>
        internal int mImgWidth;
        internal int mImgHeight;

        private int mActiveFrame = 0;
        private int mLoopCount = 0;

        private List<ImageBrush> mActiveImages = null;
        private List<int> mActiveTimes = null;

        /// <summary>
        /// At most one live animation thread; a finished or stopped thread is replaced on the next
        /// start.
        /// </summary>
        private Thread mAnimationThread = null;
        private bool mStopAnimation = false;

        private Item mItem;

        public UcAnimatedGif()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Hiding stops without waiting, so the UI thread is not blocked. Still images, whose time
        /// list is null, are ignored here.
        /// </summary>
        private void UcAnimatedGif_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (mActiveTimes == null) return;

            if (this.IsVisible)
                StartAnimation();
            else Stop(false);

        }

        internal void SetState(List<ImageBrush> imgList, List<int> timeList, int loopcount, Item item)
        {
            SetState(imgList, timeList, loopcount, true, item);
        }

        /// <summary>
        /// For a still image, imgList must hold at least one entry, since item 0 is read directly.
        /// While an animation thread is alive, a new animated state is ignored, so callers must
        /// Stop first to swap frames.
        /// </summary>
        internal void SetState(List<ImageBrush> imgList, List<int> timeList, int loopcount, bool start, Item item)
        {
            if (item == null) Console.WriteLine("item null");
            mItem = item;
            if (timeList == null)
            {
                //is not animated
                this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(UcAnimatedGif_IsVisibleChanged);
                // Ends any running animation before the still frame replaces it.
                Stop(false);
                mActiveImages = imgList;
                mActiveTimes = timeList;
                mLoopCount = loopcount;
                // A null first brush falls back to mImgWidth and mImgHeight for the grid size.
                if (mActiveImages[0] != null)
                {
                    this.imgGrid.Width = mActiveImages[0].ImageSource.Width;
                    this.imgGrid.Height = mActiveImages[0].ImageSource.Height;
                }
                else
                {
                    this.imgGrid.Width = mImgWidth;
                    this.imgGrid.Height = mImgHeight;
                }
                imgGrid.SetValue(Control.BackgroundProperty, mActiveImages[0]);
                return;
            }

            if (mAnimationThread == null || !mAnimationThread.IsAlive)
            {
                // Removing before adding keeps exactly one handler attached, however often
                // SetState is called.
                this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(UcAnimatedGif_IsVisibleChanged);
                this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(UcAnimatedGif_IsVisibleChanged);
                mActiveImages = imgList;
                mActiveTimes = timeList;
                mLoopCount = loopcount;
                // When the control is not yet visible, the visibility handler starts the animation
                // later.
                if (start && IsVisible)
                    StartAnimation();
            }
        }

        internal void StartAnimation()
        {
            if (mAnimationThread == null || !mAnimationThread.IsAlive)
            {
                mStopAnimation = false;
                mAnimationThread = new Thread(new ThreadStart(RunAnimation));
                mAnimationThread.Name = "icon animation";
                mAnimationThread.Start();
            }
        }

        protected void RunAnimation()
        {
            // Each run restarts at frame 0, and loop counts full passes. With mLoopCount 2 and 3
            // frames, six frames are shown and the thread ends with the last one still on screen.
            mActiveFrame = 0;
            int loop = 0;
            try
            {
                while (!mStopAnimation)
                {
                    SetBackGround(mActiveImages[mActiveFrame]);
                    try
                    {
                        if (mStopAnimation) return;
                        // Times are multiplied by 10 to get milliseconds, so a value of 5 sleeps
                        // 50 ms. An interrupt without the stop flag just moves on to the next
                        // frame early.
                        Thread.Sleep(mActiveTimes[mActiveFrame] * 10);
                    }
                    catch (ThreadInterruptedException) { if (mStopAnimation) return; }
                    mActiveFrame = mActiveFrame + 1;
                    if (mActiveFrame >= mActiveImages.Count)
                    {
                        mActiveFrame = 0;
                        loop = loop + 1;
                        if ((mLoopCount > 0) && (loop >= mLoopCount))
                        {
                            return;
                        }
                    }
                }
            }
            catch (ThreadInterruptedException) { }
            catch (Exception ex)
            {
                TTLogger.Log("Exception in MultiStateButton, RunAnimation " + ex.Message);
            }
        }

        /// <summary>
        /// Called from the animation thread, it re-enters itself on the UI thread through a
        /// blocking Invoke at Background priority. An interrupt while it waits drops that frame.
        /// </summary>
        private void SetBackGround(ImageBrush img)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                SetBackGroundHandler mydelegate = new SetBackGroundHandler(SetBackGround);
                try
                {
                    if (mStopAnimation) return;
                    this.Dispatcher.Invoke(mydelegate, System.Windows.Threading.DispatcherPriority.Background, (Object)img);
                }
                catch (ThreadInterruptedException) { }
                return;
            }

            // Skips frames that arrive after SetState has switched the control to a still image.
            if (mActiveTimes != null)
            {
                imgGrid.Width = img.ImageSource.Width;
                imgGrid.Height = img.ImageSource.Height;
                imgGrid.SetValue(Control.BackgroundProperty, img);
            }
        }


        /// <summary>
        /// Setting the flag before Interrupt lets the woken thread see it and return; with wait
        /// set, the call joins for at most 3 seconds.
        /// </summary>
        public void Stop(bool wait)
        {
            if (mAnimationThread != null)
            {
                if (mAnimationThread != null && mAnimationThread.IsAlive)
                {
                    mStopAnimation = true;
                    mAnimationThread.Interrupt();
                    if (wait) mAnimationThread.Join(3000);
                }
            }
        }
    }
}
