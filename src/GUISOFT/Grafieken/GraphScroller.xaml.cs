/*
 * Implements drag-and-flick horizontal scrolling over a wide graph image, with snapping to a fixed
 * interval and a bounce at the ends. Button-down stops any running animation and records where and
 * when the drag started; mouse-move scrolls the viewer directly; button-up picks between a long
 * eased flick and a short snap animation. Both animations are run through Mediator's
 * HorizontalOffsetProperty, and mAnimationBusy tracks whether one is in flight. SetRectangle and
 * SetRectangleArray replace the scrolled content from any thread by re-posting themselves to the
 * dispatcher, then restore a comparable scroll position. Both pad the content left and right by
 * the control's own width, and every scroll target is clamped between that padding and
 * ScrollableWidth minus it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace GUISOFT.Grafieken
{
    /// <summary>
    /// Interaction logic for GraphScroller.xaml
    /// </summary>
    public partial class GraphScroller : UserControl
    {
        /// <summary>
        /// Wires the viewer's mouse events; press and release use the Preview (tunnelling) events
        /// so they arrive before child elements can handle them.
        /// </summary>
        public GraphScroller()
        {
            InitializeComponent();

            // Stop animation: applying an animation whose BeginTime is null removes the property's
            // current animations and holds its present value, which is how a running flick is
            // frozen.
            mStopAnim = new DoubleAnimation();
            mStopAnim.BeginTime = null;

            // MouseMove and MouseLeave are bubbling events, unlike the press and release hooks
            // below.
            viewer.MouseMove += new System.Windows.Input.MouseEventHandler(viewer_MouseMove);
            viewer.MouseLeave += new System.Windows.Input.MouseEventHandler(viewer_MouseLeave);

            viewer.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(viewer_MouseLeftButtonDown);
            viewer.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(viewer_MouseLeftButtonUp);

        }

        /// <summary>
        /// Last pointer X during a drag; -1 means no drag, and MouseMove only acts while it is
        /// above zero.
        /// </summary>
        private double mX = -1;
        /// <summary>
        /// Pointer X at button-down, used to measure the whole drag distance on release.
        /// </summary>
        private double mOrgX = -1;
        /// <summary>
        /// Flick thresholds: at least 50 px of travel, released within 500 ms, at more than 0.3 px
        /// per millisecond.
        /// </summary>
        private double mMinFlickDist = 50;
        private double mMaxFlickTime = 500;
        private double mMinFlickSpeed = 0.3;
        /// <summary>
        /// Scales flick speed (px/ms) to scroll distance in pixels.
        /// </summary>
        private double mMutiplyFactor = 2000;
        /// <summary>
        /// Padding on each side of the content, reset to the control width whenever content is
        /// replaced; offsets are kept within [mBorderWidth, ScrollableWidth - mBorderWidth].
        /// </summary>
        public double mBorderWidth;
        private double mTarget;
        /// <summary>
        /// Snapping step in pixels, set by the SetRectangle methods; non-bounce targets are rounded
        /// to multiples of it.
        /// </summary>
        private double mScrollInterval;
        /// <summary>
        /// True while the running flick ends on a clamped border, so it uses a back-ease overshoot.
        /// </summary>
        private bool mBounce = false;
        private Grid mRectangle;
        private bool mAnimationBusy = false;
        private DoubleAnimation mAnimation;
        private DateTime mDateTime;
        private DoubleAnimation mStopAnim;

        public event TTHorizontalOffSetChangedHandler GraphScrollerChanged;
        /// <summary>
        /// Forwards the viewer's new horizontal offset to any GraphScrollerChanged subscribers.
        /// </summary>
        private void value_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (GraphScrollerChanged != null)
            {
                GraphScrollerChanged(e.HorizontalOffset);
            }
        }

        /// <summary>
        /// Only mouse down needs to be handled, startpoint and current point is enough
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void viewer_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Drags by the movement since the previous event rather than since the press, so each
            // step only needs the last point.
            if (mX > 0)
            {
                double t_point = e.GetPosition(viewer).X;
                double delta = t_point - mX;
           
                // Content moves opposite to the pointer: dragging right by 30 px lowers the offset
                // by 30.
                double from = viewer.ContentHorizontalOffset;
                double to = from - delta;

                // Clamps so a drag never shows more of the padding than the border limits allow.
                if (to < mBorderWidth) to = mBorderWidth;
                else if (to > viewer.ScrollableWidth - mBorderWidth) to = viewer.ScrollableWidth - mBorderWidth;

                viewer.ScrollToHorizontalOffset(to);
                // Storing the new point makes the next event's delta incremental.
                mX = t_point;
            }
        }

        /// <summary>
        /// Starts a drag, first halting any flick or snap still running.
        /// </summary>
        private void viewer_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (mAnimationBusy)
            {
                // Detaching Completed first keeps the halted animation from clearing
                // mAnimationBusy later.
                mAnimation.Completed -= new EventHandler(mAnimation_Completed);
                Mediator.BeginAnimation(ScrollViewerOffsetMediator.HorizontalOffsetProperty, mStopAnim);
                // A halted bounce could leave the view outside the border limits, so it jumps
                // straight to the clamped target.
                if (mBounce)
                {
                    if (viewer.HorizontalOffset != mTarget) viewer.ScrollToHorizontalOffset(mTarget);
                    mBounce = false;
                }
                mAnimationBusy = false;
            }
            // Both the running point and the origin start at the press position; the time stamp
            // feeds flick speed on release.
            mX = (e.GetPosition(viewer).X);
            mOrgX = mX;
            mDateTime = DateTime.Now;
        }

        /// <summary>
        /// Ends a drag: a quick, long, fast release flicks, and anything else snaps to the nearest
        /// interval in the drag direction.
        /// </summary>
        private void viewer_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            double t_timeElapsed = DateTime.Now.Subtract(mDateTime).TotalMilliseconds;
            bool t_sliding = false;

            double t_point = e.GetPosition(viewer).X;
            double t_delta = t_point - mOrgX;

            // The elapsed time is measured from button-down to release, not from the last
            // movement.
            if (t_timeElapsed < mMaxFlickTime)
            {
                //Flicking
                double t_from = viewer.ContentHorizontalOffset;

                // Example: dragging 200 px left in 250 ms gives speed -0.8 px/ms, so the target is
                // the current offset plus 0.8 × 2000 = 1600.
                double t_speed = t_delta / t_timeElapsed;

                if (Math.Abs(t_delta) > mMinFlickDist && Math.Abs(t_speed) > mMinFlickSpeed)
                {
                    t_sliding = true;
                    mBounce = false;

                    //Calculate target, begin and end point
                    mTarget = t_from - (t_speed * mMutiplyFactor);

                    //Check borders
                    if (mTarget < mBorderWidth || mTarget > viewer.ScrollableWidth - mBorderWidth)
                    {
                        // Out-of-range targets are pinned to the nearer border and marked to
                        // bounce.
                        if (mTarget < mBorderWidth) mTarget = mBorderWidth;
                        else mTarget = viewer.ScrollableWidth - mBorderWidth;
                        mBounce = true;
                    }

                    if (mBounce == false)
                    {
                        // Rounds down to the interval: target 2630 with interval 100 becomes 2600.
                        double t_mod = mTarget % mScrollInterval;
                        mTarget -= t_mod;
                    }

                    // The previous animation's Completed handler is removed so only the new one
                    // can clear the busy flag.
                    if (mAnimation != null) mAnimation.Completed -= new EventHandler(mAnimation_Completed);

                    // Two-second flick whose second half decelerates; bounce flicks also get a
                    // BackEase that overshoots the border slightly before settling.
                    mAnimation = new DoubleAnimation(t_from, mTarget, new Duration(new TimeSpan(0, 0, 2)));
                    mAnimation.Completed += new EventHandler(mAnimation_Completed);
                    mAnimation.AccelerationRatio = 0.0;
                    mAnimation.DecelerationRatio = 0.5;

                    if (mBounce)
                    {
                        BackEase t_ease = new BackEase();
                        t_ease.Amplitude = 0.5;
                        t_ease.EasingMode = EasingMode.EaseOut;

                        mAnimation.EasingFunction = t_ease;
                    }
                    // Animates the mediator property rather than the viewer, since the viewer's
                    // offset can only be set through its scroll methods.
                    Mediator.BeginAnimation(ScrollViewerOffsetMediator.HorizontalOffsetProperty, mAnimation);
                    mAnimationBusy = true;
                }
            }

            //None flick
            if (!t_sliding)
            {
                // Snap direction follows the whole drag: offset 1030, interval 100 snaps to 1100
                // after a leftward drag (delta < 0) and to 1000 otherwise; at an exact multiple, a
                // leftward drag still advances one full interval.
                double t_mod = (viewer.ContentHorizontalOffset % mScrollInterval);

                if (t_delta < 0) mTarget = viewer.ContentHorizontalOffset + (mScrollInterval - t_mod);
                else mTarget = viewer.ContentHorizontalOffset - t_mod;

                // The snapped target is clamped to the border limits but does not bounce.
                if (mTarget < mBorderWidth || mTarget > viewer.ScrollableWidth - mBorderWidth)
                {
                    if (mTarget < mBorderWidth) mTarget = mBorderWidth;
                    else mTarget = viewer.ScrollableWidth - mBorderWidth;
                }

                // Any exception while starting the snap is swallowed, leaving the view where the
                // drag left it.
                try
                {
                    if (mAnimation != null) mAnimation.Completed -= new EventHandler(mAnimation_Completed);
                    mAnimation = new DoubleAnimation(viewer.ContentHorizontalOffset, mTarget, new Duration(new TimeSpan(0, 0, 0, 0, 500)));
                    mAnimation.Completed += new EventHandler(mAnimation_Completed);

                    Mediator.BeginAnimation(ScrollViewerOffsetMediator.HorizontalOffsetProperty, mAnimation);
                    mAnimationBusy = true;
                }
                catch (Exception)
                {
                }

            }
            // Ends the drag so later mouse moves without a press do nothing.
            mX = -1;
        }

        /// <summary>
        /// Leaving the viewer ends the drag; no snap runs in this case.
        /// </summary>
        private void viewer_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            mX = -1;
        }

        /// <summary>
        /// Marks the animation finished and detaches itself, so a later press has nothing to stop.
        /// </summary>
        private void mAnimation_Completed(object sender, EventArgs e)
        {
            mAnimation.Completed -= new EventHandler(mAnimation_Completed);
            mAnimationBusy = false;
        }

        /// <summary>
        /// Replaces the content with one w×h panel painted by brush, sets the snapping step, and
        /// keeps the view at the same distance from the right end.
        /// </summary>
        public void SetRectangle(ImageBrush brush, double w, double h, double scrollinterval)
        {
            // Called off the UI thread, it re-posts itself asynchronously with the same arguments
            // and returns immediately.
            if (!this.Dispatcher.CheckAccess())
            {
                              
                try
                {
                    SetRectangleDelegate d = new SetRectangleDelegate(this.SetRectangle);
                    this.Dispatcher.BeginInvoke(d, new object[] { brush, w, h, scrollinterval });
                }
                catch (System.Threading.ThreadInterruptedException)
                {
                }
                return;
            }

            // Builds the new panel before touching the old one, since the position is computed
            // from both.
            Grid t_rectangle = new Grid();
            t_rectangle.Width = w;
            t_rectangle.Height = h;

            t_rectangle.Background = brush;

            double t_offset;
            // -1 marks the first content, which scrolls to the end instead.
            if (mRectangle == null) t_offset = -1;
            else
            {
                // Example: ScrollableWidth 5000 and offset 4000 leave 1000 px to the end; a new
                // 6000 px panel with 800 px borders gives 6000 + 1600 - 1000 = 6600.
                double t_vw = viewer.ScrollableWidth - viewer.HorizontalOffset;
                t_offset = t_rectangle.Width + (2 * mBorderWidth) - t_vw;
            }

            // The old background's ImageSource is cast to RenderTargetBitmap and cleared, so
            // brushes passed in must wrap one or the cast throws.
            if (mRectangle != null && mRectangle.Background is ImageBrush) ((RenderTargetBitmap)((ImageBrush)mRectangle.Background).ImageSource).Clear();

            mScrollInterval = scrollinterval;
            mRectangle = t_rectangle;

            // The borders equal the control width, so padding on both sides lets either content
            // edge be scrolled to the viewport edge.
            mBorderWidth = (this.ActualWidth);
            mRectangle.Margin = new Thickness(mBorderWidth, 0, mBorderWidth, 0);

            // All children of the host grid are removed, not only the previous panel.
            grid.Children.Clear();
            grid.Children.Add(mRectangle);

            // Forces a layout pass so ScrollableWidth reflects the new content before scrolling.
            this.UpdateLayout();

            if (t_offset == -1)
            {
                ScrollToEnd();
            }
            else
            {
                viewer.ScrollToHorizontalOffset(t_offset);
            }
       }

        /// <summary>
        /// Same as the five-argument overload with no requested position.
        /// </summary>
        public void SetRectangleArray(ImageBrush[] brush, double w, double h, double scrollinterval)
        {
            SetRectangleArray(brush, w, h, scrollinterval, -1);
        }

        /// <summary>
        /// Replaces the content with brush.Length panels of w×h laid side by side, and scrolls to
        /// scrollTo when given and in range.
        /// </summary>
        public void SetRectangleArray(ImageBrush[] brush, double w, double h, double scrollinterval, double scrollTo)
        {
            // Off the UI thread, re-posts itself asynchronously via the dispatcher and returns.
            if (!this.Dispatcher.CheckAccess())
            {
                try
                {
                    SetRectangleArrayDelegate d = new SetRectangleArrayDelegate(this.SetRectangleArray);
                    this.Dispatcher.BeginInvoke(d, new object[] { brush, w, h, scrollinterval, scrollTo });
                }
                catch (System.Threading.ThreadInterruptedException)
                {
                }
                return;
            }

            Grid t_rectangle = new Grid();
            // Total width is w times the brush count; an empty array gives a zero-width panel.
            t_rectangle.Width = w * brush.Length;
            t_rectangle.Height = h;

            for (int i = 0; i < brush.Length;i++)
            {
                Grid t_elem = new Grid();
                t_elem.Width = w;
                t_elem.Height = h;
                t_elem.Background = brush[i];

                t_elem.HorizontalAlignment = HorizontalAlignment.Left;
                t_elem.VerticalAlignment = VerticalAlignment.Top;

                // Each tile is left-aligned and pushed right by its index: tile 2 of width 400
                // starts at 800.
                t_elem.Margin = new Thickness(w * i, 0, 0, 0);
                t_rectangle.Children.Add(t_elem);
            }

            // Lays out the new panel so its measured size is ready before the offset is computed.
            t_rectangle.UpdateLayout();

            double t_offset;
            if (mRectangle == null) t_offset = -1;
            else
            {
                // Uses the same keep-distance-to-end rule as SetRectangle.
                double t_vw = viewer.ScrollableWidth - viewer.HorizontalOffset;
                t_offset = t_rectangle.Width + (2 * mBorderWidth) - t_vw;
                // Out-of-range results fall back to -1, which scrolls to the end.
                if (t_offset < this.ActualWidth || t_offset > t_rectangle.Width) t_offset = -1; // When scrolling to end of rect, we need this!
            }

            if (mRectangle != null)
            {
                // ToList takes a snapshot so children can be removed while iterating; each old
                // tile's bitmap is cleared first, which requires RenderTargetBitmap sources.
                foreach (Grid i in mRectangle.Children.OfType<Grid>().ToList())
                {
                    if (i.Background is ImageBrush) ((RenderTargetBitmap)((ImageBrush)i.Background).ImageSource).Clear();
                    mRectangle.Children.Remove(i);
                }
            }

            // Only the previous panel leaves the host grid here, unlike SetRectangle, which clears
            // every child.
            grid.Children.Remove(mRectangle);
            

            mScrollInterval = scrollinterval;
            mRectangle = t_rectangle;

            // Borders are recalculated from the current control width on every replacement.
            mBorderWidth = (this.ActualWidth);
            mRectangle.Margin = new Thickness(mBorderWidth, 0, mBorderWidth, 0);

            grid.Children.Add(mRectangle);

            // Layout is refreshed so the scroll calls below see the new ScrollableWidth.
            this.UpdateLayout();

            // An explicit scrollTo wins only inside [ActualWidth, panel width]; otherwise the
            // computed offset or the end is used.
            if (scrollTo != -1 && (scrollTo >= this.ActualWidth && scrollTo <= t_rectangle.Width))
            {
                viewer.ScrollToHorizontalOffset(scrollTo);
            }
            else
            {
                if (t_offset == -1)
                {
                    ScrollToEnd();
                }
                else
                {
                    viewer.ScrollToHorizontalOffset(t_offset);
                }
            }
        }

        #region Helpers

        /// <summary>
        /// Scrolls to the right border limit and records it as mTarget; Dispatcher.Invoke on the UI
        /// thread runs the action immediately.
        /// </summary>
        internal void ScrollToEnd()
        {
            mTarget = viewer.ScrollableWidth - mBorderWidth;
            Dispatcher.Invoke(new Action(() =>
            {
                viewer.ScrollToHorizontalOffset(mTarget);
            }));

        }

        #endregion
    }
}
