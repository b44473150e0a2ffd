/*
 * Shared graph types: handler delegates, a timestamped state value, and a FrameworkElement that
 * passes an animatable HorizontalOffset on to a ScrollViewer. The mediator keeps the offset in its
 * own dependency property. Whenever either the offset or the target viewer changes, it calls
 * ScrollToHorizontalOffset, so the order in which the two are set does not matter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GUISOFT.Grafieken
{
    public delegate void DateChangedHandler(string text, DateTime from, DateTime to, int days);
    public delegate void ButtonClickHandler(int index);
    public delegate void TTHorizontalOffSetChangedHandler(double offset);
    public delegate void NullHandler();
    public delegate void AddLineToLayoutRootHandler(double x, double y, SolidColorBrush brush, string text);
    public delegate void SetRectangleDelegate(ImageBrush brush, double w, double h, double scrollinterval);
    public delegate void SetRectangleArrayDelegate(ImageBrush[] brush, double w, double h, double scrollinterval, double scrollTo);

    /// <summary>
    /// A logged state of a device and the moment it was reached.
    /// </summary>
    public class StateObject
    {
        /// <summary>
        /// These are public fields, not properties, so they cannot be targets of WPF data binding.
        /// </summary>
        public DateTime mDateTime;
        public double mState;

        public StateObject(DateTime dateTime, double state)
        {
            mDateTime = dateTime;
            mState = state;
        }
    }

    /// <summary>
    /// Lets an animation drive a ScrollViewer's horizontal offset, which has no settable
    /// dependency property of its own.
    /// </summary>
    public class ScrollViewerOffsetMediator : FrameworkElement
    {
        public static readonly DependencyProperty ScrollViewerProperty = DependencyProperty.Register(
            "ScrollViewer", typeof(ScrollViewer), typeof(ScrollViewerOffsetMediator),
            new PropertyMetadata(OnScrollViewerChanged));

        public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register(
            "HorizontalOffset", typeof(double), typeof(ScrollViewerOffsetMediator),
            new PropertyMetadata(0.0, OnHorizontalOffsetChanged));

        public ScrollViewer ScrollViewer
        {
            get { return (ScrollViewer)GetValue(ScrollViewerProperty); }
            set { SetValue(ScrollViewerProperty, value); }
        }

        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        private static void OnScrollViewerChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var mediator = (ScrollViewerOffsetMediator)o;
            var viewer = e.NewValue as ScrollViewer;
            // A newly attached viewer is moved at once to the offset already held, so an offset
            // set or animated before the viewer arrives is not lost.
            if (viewer != null)
                viewer.ScrollToHorizontalOffset(mediator.HorizontalOffset);
        }

        private static void OnHorizontalOffsetChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var viewer = ((ScrollViewerOffsetMediator)o).ScrollViewer;
            // Without a viewer the new offset is only stored; OnScrollViewerChanged applies it
            // later.
            if (viewer != null)
                viewer.ScrollToHorizontalOffset((double)e.NewValue);
        }
    }
}

namespace GUISOFT.Grafieken
{
    /// <summary>
    /// Function numbers of the log folders the graphs read beside those of nbtbase's Functions.
    /// </summary>
    public enum enumFunctions : byte
    {
        /// <summary>
        /// The enum is backed by byte, so a value converts directly to a one-byte function number.
        /// </summary>
        PULSE_COUNTER_KW = 251
    }
}
