/*
 * Draws sensor samples as a graph of one bitmap per day for a horizontal scroller. A caller sets
 * the window with SetDates and then calls SetData, often on a background STA thread. SetData
 * filters the samples to the window and reshapes them per graph type. It then builds an off-screen
 * Grid per day with gridlines, three-hour labels and plotted shapes, and renders each Grid to a
 * frozen ImageBrush. Axis ticks and labels go into the shared layout root through the dispatcher.
 * The first non-empty data set is kept as the full range: navigation reloads a 42-day window from
 * it or just scrolls, and scroller movement is raised as a date range through DateChanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.ComponentModel;
using be.cyladex.logger;
using Cyladex.SmartLogic;

namespace GUISOFT.Grafieken
{
    /// <summary>
    /// mLayoutRoot, mGraphScroller, the label brushes, lblHeight, btnHeight, lineStart and
    /// InnerLoadingIndicator are never assigned in this class. They must be set before SetData or
    /// the navigation methods run, because those methods use them without null checks.
    /// </summary>
    public class ExactGraph : UserControl
    {
        #region Variables

        /// <summary>
        /// Grid that receives the axis tick lines and value labels; they live outside the scrolled
        /// day bitmaps, so they stay in place while the days scroll.
        /// </summary>
        protected Grid mLayoutRoot;
        /// <summary>
        /// Assigning a different indicator subscribes this control to its PropertyChanged, so the
        /// scroller hides while the indicator runs. Assigning the same instance again returns
        /// early, so the handler is not attached twice to it.
        /// </summary>
        protected SatinBlackLoadingIndicator InnerLoadingIndicator
        {
            get { return _innerLoadingIndicator; }
            set
            {
                if (_innerLoadingIndicator == value) return;
                _innerLoadingIndicator = value;
                _innerLoadingIndicator.PropertyChanged += InnerLoadingIndicator_PropertyChanged;
            }
        }

        /// <summary>
        /// Loaded window, both at midnight; day index 0 of the rendered bitmaps is mStartDate, and
        /// the window is at most 42 days long after SetDates.
        /// </summary>
        private DateTime mStartDate, mEndDate;
        protected GraphScroller mGraphScroller;
        /// <summary>
        /// X position of the axis ticks in mLayoutRoot; AddLineAndLableToLayoutRoot draws each tick
        /// from here to 0 and shifts its label left by the absolute value.
        /// </summary>
        protected double lineStart = 0;
        protected ImageBrush mLabelBrush;
        protected SolidColorBrush mLabelTextBrush;
        protected Brush mLabelBorderBrush;
        /// <summary>
        /// lblHeight lifts value labels above their tick; btnHeight is the height of the strip of
        /// three-hour labels at the bottom of each day, which is subtracted from the plot height.
        /// </summary>
        protected double lblHeight = 0, btnHeight = 0;
        protected SolidColorBrush mLijnBrush;

        /// <summary>
        /// Gap in minutes at which two samples count as separate in RemovePeaks, and the base of
        /// the corner length in RoundCorners.
        /// </summary>
        private double Hysteresis = 15;
        /// <summary>
        /// Multiplies Hysteresis for RoundCorners: 15 × 0.5 = 7.5 minutes as the threshold,
        /// truncated to 7 minutes for the inserted point.
        /// </summary>
        private double RoundFactor = 0.5;
        /// <summary>
        /// One eighth of ActualWidth once SetData has run, so eight three-hour labels fill a day;
        /// it stays 0 for an empty first data set.
        /// </summary>
        private double mLabelWidth = 0;

        /// <summary>
        /// mLastStart and mLastEnd are the date-only bounds last derived from the scroller
        /// position; mDisplayDate is not set in this class.
        /// </summary>
        public DateTime mDisplayDate, mLastStart, mLastEnd;
        /// <summary>
        /// First and last day of mOrgValues, used to clamp every requested window to the data that
        /// exists.
        /// </summary>
        private DateTime mOrgFirstDate, mOrgLastDate;
        /// <summary>
        /// Text last built for DateChanged, either one date or "date - next date".
        /// </summary>
        public string mLastdateText = "";
        public int mType;
        public int mFunction;

        public Sensor mSensor;

        private TimeSpan mZeroTimeSpan = new TimeSpan(0, 0, 0);
        /// <summary>
        /// Full sample set kept from the first non-empty SetData; later calls keep it, and ShowDate
        /// and ShowLastDate pass it to SetData again when they reload a window.
        /// </summary>
        private SortedList<DateTime, double> mOrgValues = null;

        /// <summary>
        /// Axis lines and labels added to mLayoutRoot by the last render, kept so
        /// ClearLinesAndLables can remove exactly these before new ones are added.
        /// </summary>
        private List<Line> mHorLines = new List<Line>();
        private List<Label> mHorLables = new List<Label>();

        /// <summary>
        /// Serialises SetData, since ShowDate and ShowLastDate each start it on a new thread and
        /// two renders would otherwise share the same fields.
        /// </summary>
        object mLockObject = new object();

        /// <summary>
        /// Becomes true after the first full render; until then ShowDate always reloads instead of
        /// scrolling.
        /// </summary>
        bool mRendered = false;

        /// <summary>
        /// Scroll offset to apply once the next render is handed to the scroller; -1 means no
        /// request, and SetData resets it after use.
        /// </summary>
        double mScrollToXafterSetData = -1;
        /// <summary>
        /// mPrevState is the last sample before the window and mNextState the first one after it;
        /// both are cleared at the start of every SetData.
        /// </summary>
        StateObject mPrevState;
        StateObject mNextState;
        #endregion
        private SatinBlackLoadingIndicator _innerLoadingIndicator;

        public ExactGraph()
        {
            
        }

        /// <summary>
        /// Raised from the scroller handler with the visible text, the start, start plus one day,
        /// and 1.
        /// </summary>
        public event DateChangedHandler DateChanged;

        /// <summary>
        /// Does nothing when no indicator is assigned.
        /// </summary>
        public void ShowLoadingIndicator()
        {
            if (InnerLoadingIndicator != null) InnerLoadingIndicator.Running = true;
        }
        /// <summary>
        /// Runs on every property change of the indicator, not just Running, and reads Running each
        /// time. Hidden keeps the scroller's layout space, unlike Collapsed.
        /// </summary>
        void InnerLoadingIndicator_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (InnerLoadingIndicator.Running) mGraphScroller.Visibility = Visibility.Hidden;
            else mGraphScroller.Visibility = Visibility.Visible;
        }

        #region GraphScroller Event
        /// <summary>
        /// Converts a horizontal scroll offset in pixels into a day position, one ActualWidth per
        /// day counted from mStartDate, and reports the range that is shown.
        /// </summary>
        private void mGraphScroller_GraphScrollerChanged(double offset)
        {
            try
            {
                DateTime datum = mStartDate.Date;
                // The scroller offset carries one leading width before day 0, which ShowDate also
                // adds. For example, with width 800 an offset of 2800 becomes 2000, which is 2.5
                // days after mStartDate.
                offset -= ActualWidth; //om startpositie aan het begin te hebben
                datum = datum.AddDays(offset / ActualWidth);
                // An offset that lands on a whole day gives midnight and a single-date text. A
                // fractional offset such as 2.5 days gives the date two days on and the next one,
                // joined by " - ".
                if (datum.TimeOfDay == mZeroTimeSpan)
                {
                    mLastdateText = datum.ToShortDateString();
                    mLastStart = datum.Date;
                    mLastEnd = datum.Date;
                }
                else
                {
                    mLastdateText = datum.ToShortDateString() + " - " + datum.AddDays(1).ToShortDateString();
                    mLastStart = datum.Date;
                    mLastEnd = datum.AddDays(1).Date;
                }
                if (DateChanged != null)
                {
                    // The end passed is always one day after datum, even when datum is midnight
                    // and the text names a single day.
                    DateChanged(mLastdateText, datum, datum.AddDays(1), 1);
                }
            }
            catch (Exception ex)
            {
                // Only a fixed message is logged; the exception details are dropped and the caller
                // sees no error.
                TTLogger.Log("Exception in exact graph while scroller changed");
            }
        }
        #endregion

        #region SetDates
        /// <summary>
        /// The end date comes first in the parameter list. Both are cut to their date, clamped to
        /// the data's first and last day once data exists, and then limited to 42 days by moving
        /// the start forward.
        /// </summary>
        public void SetDates(DateTime endDate, DateTime startDate)
        {
            try
            {
                mEndDate = endDate.Date;
                mStartDate = startDate.Date;

                if (mOrgValues != null)
                {
                    if (mOrgLastDate.CompareTo(mEndDate) < 0) mEndDate = mOrgLastDate;
                    if (mStartDate.CompareTo(mOrgFirstDate) < 0) mStartDate = mOrgFirstDate;
                }

                // The span is kept at the end: asking for 60 days ending on day E gives E minus 42
                // days to E, so 43 day bitmaps once SetData counts inclusively.
                if (mEndDate.Subtract(mStartDate).TotalDays > 42) mStartDate = mEndDate.Subtract(new TimeSpan(42, 0, 0, 0));
                else if (mEndDate.Subtract(mStartDate).TotalDays < 42 && mOrgValues != null)
                {
                    if (mOrgLastDate.CompareTo(mEndDate) < 0) mEndDate = mOrgLastDate;
                }
            }
            catch (Exception ex)
            {
                TTLogger.Log("Exception in exact graph while setting dates");
            }
        }
        #endregion

        #region SetData
        /// <summary>
        /// Matches ParameterizedThreadStart so the navigation methods can run SetData on a new
        /// thread; anything but a SortedList&lt;DateTime,double&gt; or null throws an
        /// InvalidCastException here, outside the try.
        /// </summary>
        public void SetData(object o)
        {
            SetData((SortedList<DateTime, double>)o);
        }
        /// <summary>
        /// Renders the current window. The steps are: filter the samples to mStartDate through
        /// mEndDate, reshape them with CalculateValues, build one Grid per day, set the vertical
        /// scale, add gridlines, labels and the plot, then render each Grid to a bitmap for the
        /// scroller. SetDates must have set the window first.
        /// </summary>
        public void SetData(SortedList<DateTime, double> vals)
        {
            try
            {
                // Held for the whole render, so a second thread calling SetData waits until the
                // first has handed its bitmaps to the scroller.
                lock (mLockObject)
                {
                    #region EmptyData
                    // The indicator belongs to the UI thread, so Running is set through
                    // Dispatcher.Invoke; the finally block clears it on every exit path, including
                    // the early return for empty data.
                    this.Dispatcher.Invoke(new Action(() => InnerLoadingIndicator.Running = true));
                    mPrevState = null;
                    mNextState = null;
                    // One frozen black brush strokes every data line; a frozen brush can be shared
                    // by all of them and used across threads.
                    SolidColorBrush scb = new SolidColorBrush(Colors.Black);

                    scb.Freeze();

                    // With no samples, a single bitmap with a centred "NO DATA AVAILABLE" label is
                    // rendered and given to the scroller. mOrgValues stays unset in that case, so
                    // the navigation methods keep returning early.
                    if (vals == null || vals.Count == 0)
                    {
                        ImageBrush[] ibs = new ImageBrush[1];
                        Grid g = new Grid();
                        g.Width = this.ActualWidth;
                        g.Height = this.ActualHeight;
                        Label l = new Label() { Content = "NO DATA AVAILABLE", HorizontalAlignment = System.Windows.HorizontalAlignment.Center, VerticalAlignment = System.Windows.VerticalAlignment.Center };
                        g.Children.Add(l);

                        // The Grid is never shown on screen, so it has to be measured and arranged
                        // by hand at its own size before RenderTargetBitmap can draw it.
                        Size g_size = new Size(g.Width, g.Height);
                        g.InvalidateVisual();
                        g.Measure(g_size);
                        g.Arrange(new Rect(g_size));
                        g.UpdateLayout();


                        RenderTargetBitmap i1 = new RenderTargetBitmap((int)g.Width, (int)g.Height, 96, 96, PixelFormats.Pbgra32);

                        i1.Render(g);
                        i1.Freeze();
                        ImageBrush b = new ImageBrush(i1);
                        b.Freeze();
                        ibs[0] = b;



                        mGraphScroller.SetRectangleArray(ibs, ActualWidth, ActualHeight, mLabelWidth);
                        return;
                    }
                    #endregion
                    #region Shorten Values
                    // Only the first non-empty set is stored, and its first and last keys give the
                    // data range. This relies on the list being sorted, which SortedList
                    // guarantees.
                    if (mOrgValues == null)
                    {
                        mOrgValues = vals;
                        mOrgFirstDate = mOrgValues.Keys[0].Date;
                        mOrgLastDate = mOrgValues.Keys[mOrgValues.Count - 1].Date;
                    }

                    SortedList<DateTime, double> schaalDatas = new SortedList<DateTime, double>();

                    // Index of the last sample before the window, or -1 when there is none.
                    int previndex = -1;

                    // The comparisons use only the key's date, so every sample on mEndDate itself
                    // is still inside the window. The first sample on a later day becomes
                    // mNextState and ends the loop, since the keys are ascending.
                    for (int i1 = 0; i1 < vals.Count; i1++)
                    {
                        if (vals.Keys[i1].Date.CompareTo(mStartDate) < 0)
                        {
                            previndex = i1;
                        }
                        else if (vals.Keys[i1].Date.CompareTo(mEndDate) > 0)
                        {
                            mNextState = new StateObject(vals.Keys[i1], vals.Values[i1]);
                            break;
                        }
                        else schaalDatas.Add(vals.Keys[i1], vals.Values[i1]);
                    }

                    // mPrevState lets the on/off plot draw the state that was active before the
                    // first sample in the window.
                    if (previndex >= 0)
                        mPrevState = new StateObject(vals.Keys[previndex], vals.Values[previndex]);

                    #endregion
                    #region GraphScrollerStuff
                    // Removing before adding keeps exactly one subscription no matter how many
                    // times SetData runs; removing a handler that is not attached does nothing.
                    mGraphScroller.GraphScrollerChanged -= mGraphScroller_GraphScrollerChanged;
                    mGraphScroller.GraphScrollerChanged += mGraphScroller_GraphScrollerChanged;
                    // Eight labels of three hours each fill one day's width.
                    mLabelWidth = ActualWidth / 8;
                    #endregion

                    // Filtering happens before reshaping, so peak removal, hourly totals and state
                    // mapping only see samples inside the window.
                    schaalDatas = CalculateValues(schaalDatas);

                    // Both dates are at midnight, so this counts whole days inclusively: a window
                    // from day D to D+2 gives 3 day grids.
                    int aantalDagen = (int)(mEndDate.Subtract(mStartDate).TotalDays) + 1;

                    if (aantalDagen > 0)
                    {
                        #region Generate RootGrids and DataGrids

                        // Each root grid is one day's bitmap; its data grid holds the plot and
                        // sits on top, leaving btnHeight at the bottom for the hour labels.
                        Grid[] //grids welke de afbeelding aanmaken
                            rootgridarray = new Grid[aantalDagen];

                        Grid[] //grids waarop de lijnen getekend worden
                            datagridarray = new Grid[aantalDagen];

                        //maak grids voor afbeelding
                        for (int i = 0; i < aantalDagen; i++)
                        {
                            rootgridarray[i] = new Grid();
                            rootgridarray[i].Width = ActualWidth;
                            rootgridarray[i].Height = this.ActualHeight;

                            datagridarray[i] = new Grid();
                            datagridarray[i].Background = new SolidColorBrush(Colors.Transparent);
                            datagridarray[i].Width = ActualWidth;
                            // The plot height excludes the label strip, and every y below is
                            // measured against this height.
                            datagridarray[i].Height = (this.ActualHeight - btnHeight);
                            datagridarray[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            datagridarray[i].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            datagridarray[i].Margin = new Thickness(0);

                            rootgridarray[i].Children.Add(datagridarray[i]);
                        }
                        #endregion

                        // With no samples left in the window the day grids are still rendered,
                        // blank and without axis labels.
                        if (schaalDatas.Count > 0)
                        {
                            #region Minimum and Maximum
                            // Nullable values so the first sample sets both bounds.
                            double? minVal = null, maxVal = null;

                            for (int i = 0; i < schaalDatas.Count; i++)
                            {
                                double val = schaalDatas.Values[i];
                                if (minVal == null || val < minVal) minVal = val;
                                if (maxVal == null || val > maxVal) maxVal = val;
                            }

                            // A flat series would give a range of zero, so the bottom is moved to
                            // 0. Bar graphs always start at 0.
                            if (minVal == maxVal || mType == TTGraph.TYPE_BLOCK)
                                minVal = 0;

                            int minValue = (int)minVal.Value;
                            int maxValue = (int)maxVal.Value;

                            // The line scale is widened to multiples of 10 spanning at least 30.
                            // For example, values from 17.3 to 22.8 truncate to 17 and 22, round
                            // out to 10 and 30, and then, since 20 is under 30 and 10 is positive,
                            // the bottom drops to 0.
                            if (mType == TTGraph.TYPE_LINE)
                            {
                                while (minValue % 10 != 0) minValue--;
                                while (maxValue % 10 != 0) maxValue++;
                                // The bottom moves down only while it is positive; at 0 or below
                                // the top grows instead, so a scale starting at 0 stays there.
                                while (maxValue - minValue < 30)
                                {
                                    if (minValue > 0) minValue -= 10;
                                    else maxValue += 10;
                                }
                                maxVal = maxValue;
                                minVal = minValue;
                            }

                            // Continuing the 0 to 30 example: result is 30 and the bottom
                            // minwaarde becomes 0 minus 3, which is -3, leaving 10% of the range
                            // below the lowest value.
                            double result = (maxVal - minVal).Value;
                            double minwaarde = (minVal - result / 10).Value;

                            // Only line and on/off graphs may go below zero; for bars minwaarde is
                            // 0 minus max/10, so it is always clamped back to 0 here.
                            if (mType != TTGraph.TYPE_LINE && mType != TTGraph.TYPE_ONOFF)
                            {
                                if (minwaarde < 0) minwaarde = 0;
                            }

                            // The visible span becomes 1.2 times the data range, 36 in the
                            // example, so it runs from -3 to 33 with headroom above the highest
                            // value.
                            result += result / 5;

                            // On/off graphs use a fixed scale instead: -10 to 110 for function 2,
                            // and -0.1 to 1.1 for all others, so values 0 and 1 sit a tenth of the
                            // range inside the edges.
                            if (mType == TTGraph.TYPE_ONOFF)
                            {
                                if (mFunction == 2)
                                {
                                    minwaarde = -10;
                                    result = 120;
                                }
                                else
                                {
                                    minwaarde = -0.1;
                                    result = 1.2;
                                }
                            }
                            #endregion
                            #region Add Horizontal Labels

                            // Adds the same eight labels to every day's root grid; index2 is the
                            // day's position from mStartDate.
                            for (DateTime date = mStartDate.Date; date.CompareTo(mEndDate) <= 0; date = date.AddDays(1))
                            {
                                int index2 = (int)date.Subtract(mStartDate).TotalDays;
                                for (int i = 0; i < 8; i++)
                                {
                                    Label lbl = new System.Windows.Controls.Label();
                                    lbl.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                    lbl.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                                    lbl.Background = this.mLabelBrush;
                                    lbl.Foreground = mLabelTextBrush;
                                    lbl.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                                    lbl.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                                    // The label texts run "0 - 3h" through "21 - 24h", with i from
                                    // 0 to 7.
                                    lbl.Content = ((i * 3).ToString() + " - " + ((i + 1) * 3).ToString() + "h");
                                    lbl.Width = mLabelWidth;
                                    lbl.FontSize = 11;
                                    lbl.BorderThickness = new Thickness(0, 0, 1, 0);
                                    lbl.BorderBrush = mLabelBorderBrush;
                                    lbl.Height = btnHeight;
                                    // Each label is placed by its left margin, i × mLabelWidth, so
                                    // the eight labels sit side by side across the day.
                                    lbl.Margin = new Thickness(mLabelWidth * i, 0, 0, 0);
                                    lbl.Padding = new Thickness(0);
                                    rootgridarray[index2].Children.Add(lbl);
                                }
                            }

                            #endregion
                            #region Add colored Grid for alternate days
                            // Odd-numbered days get a light grey backing. It is added before any
                            // line, and a Grid draws later children on top, so the gridlines and
                            // plot stay visible over it.
                            Brush b1 = new SolidColorBrush(Color.FromArgb(255, 240, 240, 240));

                            for (int i = 1; i < datagridarray.Length; i += 2)
                            {
                                Grid g = new Grid();
                                g.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                                g.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                                g.Background = b1;
                                datagridarray[i].Children.Add(g);
                            }

                            #endregion
                            #region Horizontal Coordinates

                            // Ticks and labels from the previous render sit in mLayoutRoot on the
                            // UI thread, so they are removed there before new ones are added.
                            this.Dispatcher.Invoke(new NullHandler(ClearLinesAndLables));

                            double startwaarde = 0, stap = 0;
                            int tempje = 0, waardeig = 0;
                            // Divisors for the step search: step = power of ten / divisor. The
                            // line branch tries only the first four, the bar branch all ten.
                            int[] arr = new int[] { 1, 2, 4, 10, 20, 40, 100, 200, 400, 1000 };
                            int index3 = 0;
                            if (mType == TTGraph.TYPE_LINE)
                            {
                                // Temperature scales get a gridline every 10 units from minValue
                                // to maxValue, which are already multiples of 10 here. The label
                                // text comes from the sensor.
                                if (mSensor.IsTempSensor())
                                {
                                    for (int i = minValue; i <= maxValue; i += 10)
                                    {
                                        double x1 = lineStart;
                                        // The y mapping puts minwaarde at the bottom of the plot
                                        // and minwaarde + result at the top. In the -3 to 33
                                        // example, 10 falls 13/36 of the height up from the
                                        // bottom.
                                        double y1 = datagridarray[0].Height - (datagridarray[0].Height * (i - minwaarde)) / result;
                                        string text = mSensor.GetDisplayVal(i);
                                        this.Dispatcher.Invoke(new AddLineToLayoutRootHandler(AddLineAndLableToLayoutRoot), x1, y1, mLijnBrush, text);

                                        for (int t = 0; t < datagridarray.Length; t++)
                                        {
                                            Line l = new Line();
                                            l.X1 = 0;
                                            l.Y1 = y1;
                                            l.X2 = datagridarray[t].Width;
                                            l.Y2 = y1;
                                            l.Stroke = mLijnBrush;
                                            l.StrokeThickness = 1;
                                            datagridarray[t].Children.Add(l);
                                        }
                                    }
                                }
                                else
                                {
                                    // Chooses a power of ten near the range. Log10 below 1, for
                                    // example range 36 giving 1.55, truncates to 1, and ranges
                                    // under 10 are also forced to 1, so the base is never below
                                    // 10.
                                    int macht = (int)Math.Log10(result);
                                    if (macht <= 0)
                                        macht = 1;

                                    #region Achsenabschnitte bestimmen wenn keine Temp
                                    macht = (int)Math.Pow(10, macht);

                                    // Tries steps of base/1, base/2, base/4 and base/10 until at
                                    // least three gridlines fit. With base 10 and minwaarde -3 the
                                    // first step of 10 starts at 10 and fits 10, 20 and 30 within
                                    // 33, so the search stops.
                                    while (waardeig < 3 && index3 < 4)
                                    {
                                        tempje = arr[index3];

                                        stap = (double)macht / tempje;
                                        // Moves to the first multiple of the step above minwaarde.
                                        // C# % keeps the sign, so -3 % 10 is -3 and the start is
                                        // 10. A minwaarde that is already a multiple, such as 0,
                                        // still moves up a full step.
                                        startwaarde = minwaarde - minwaarde % stap + stap; //runden naar boven

                                        double controleVal = startwaarde;
                                        waardeig = 0;
                                        while (true)
                                        {
                                            controleVal = startwaarde + stap * waardeig;

                                            // Counts how many values from startwaarde fit at or
                                            // below the top of the scale.
                                            if (controleVal > minwaarde + result)//afgelopen
                                            {
                                                break;
                                            }

                                            waardeig++;
                                        }

                                        index3++;
                                    }
                                    #endregion

                                    // Draws the lines found by the search; if all four tries gave
                                    // fewer than three, the last try's step and count are used.
                                    for (int i = 0; i < waardeig; i++)
                                    {
                                        double x1 = lineStart;
                                        double y1 = datagridarray[0].Height - (datagridarray[0].Height * (startwaarde + i * stap - minwaarde)) / result;

                                        string text = mSensor.GetDisplayVal(startwaarde + i * stap);

                                        this.Dispatcher.Invoke(new AddLineToLayoutRootHandler(AddLineAndLableToLayoutRoot), x1, y1, mLijnBrush, text);

                                        for (int t = 0; t < datagridarray.Length; t++)
                                        {
                                            Line l = new Line();
                                            l.X1 = 0;
                                            l.Y1 = y1;
                                            l.X2 = datagridarray[t].Width;
                                            l.Y2 = y1;
                                            l.Stroke = mLijnBrush;
                                            l.StrokeThickness = 1;
                                            datagridarray[t].Children.Add(l);
                                        }
                                    }
                                }
                            }
                            else if (mType == TTGraph.TYPE_ONOFF)
                            {
                                // For functions 1, 103, 6 and 15 two gridlines mark the 0 and 1
                                // levels on the -0.1 to 1.1 scale; functions 6 and 103 label them
                                // DOWN and UP, the others OFF and ON.
                                if (mFunction == 1 || mFunction == 103 || mFunction == 6 || mFunction == 15)
                                {
                                    double x1 = lineStart;
                                    // Level 0 on the fixed scale: 0.1 of 1.2 up from the bottom,
                                    // so about 8.3% of the height.
                                    double y1 = datagridarray[0].Height - (datagridarray[0].Height * 0.1) / 1.2;
                                    string offState = "OFF";
                                    if (mFunction == 6 || mFunction == 103)
                                        offState = "DOWN";
                                    this.Dispatcher.Invoke(new AddLineToLayoutRootHandler(AddLineAndLableToLayoutRoot), x1, y1, mLijnBrush, offState);

                                    double y2 = datagridarray[0].Height - (datagridarray[0].Height * 1.1) / 1.2;
                                    string onState = "ON";
                                    if (mFunction == 6 || mFunction == 103)
                                        onState = "UP";
                                    this.Dispatcher.Invoke(new AddLineToLayoutRootHandler(AddLineAndLableToLayoutRoot), x1, y2, mLijnBrush, onState);

                                    for (int t = 0; t < datagridarray.Length; t++)
                                    {
                                        Line l = new Line();
                                        l.X1 = 0;
                                        l.Y1 = y1;
                                        l.X2 = datagridarray[t].Width;
                                        l.Y2 = y1;
                                        l.Stroke = mLijnBrush;
                                        l.StrokeThickness = 1;
                                        datagridarray[t].Children.Add(l);

                                        Line l2 = new Line();
                                        l2.X1 = 0;
                                        l2.Y1 = y2;
                                        l2.X2 = datagridarray[t].Width;
                                        l2.Y2 = y2;
                                        l2.Stroke = mLijnBrush;
                                        l2.StrokeThickness = 1;
                                        datagridarray[t].Children.Add(l2);
                                    }
                                }
                                else
                                {
                                    // Other functions get gridlines at 0, 25, 50, 75 and 100
                                    // percent, placed with the fixed -10 and 120 scale of function
                                    // 2.
                                    for (int i = 0; i <= 100; i += 25)
                                    {
                                        double x1 = lineStart;
                                        double y1 = datagridarray[0].Height - (datagridarray[0].Height * (i - (-10))) / (120);
                                        string text = i.ToString() + "%";
                                        this.Dispatcher.Invoke(new AddLineToLayoutRootHandler(AddLineAndLableToLayoutRoot), x1, y1, mLijnBrush, text);

                                        for (int t = 0; t < datagridarray.Length; t++)
                                        {
                                            Line l = new Line();
                                            l.X1 = 0;
                                            l.Y1 = y1;
                                            l.X2 = datagridarray[t].Width;
                                            l.Y2 = y1;
                                            l.Stroke = mLijnBrush;
                                            l.StrokeThickness = 1;
                                            datagridarray[t].Children.Add(l);
                                        }
                                    }
                                }
                            }
                            else if (mType == TTGraph.TYPE_BLOCK)
                            {
                                // Bar labels are the raw step value followed by the sensor's unit
                                // text, with no conversion through the sensor.
                                string unit = mSensor.mUnit;

                                int macht = (int)Math.Log10(result);
                                if (macht <= 0)
                                    macht = 1;

                                #region Achsenabschnitte bestimmen
                                macht = (int)Math.Pow(10, macht);

                                // The same step search as for line graphs, but it may try all ten
                                // divisors before giving up, to reach at least three gridlines.
                                while (waardeig < 3 && index3 < arr.Length)
                                {
                                    tempje = arr[index3];

                                    stap = (double)macht / tempje;
                                    startwaarde = minwaarde - minwaarde % stap + stap; //runden naar boven

                                    double controleVal = startwaarde;
                                    waardeig = 0;
                                    while (true)
                                    {
                                        controleVal = startwaarde + stap * waardeig;

                                        if (controleVal > minwaarde + result)//afgelopen
                                        {
                                            break;
                                        }

                                        waardeig++;
                                    }

                                    index3++;

                                }
                                #endregion

                                for (int i = 0; i < waardeig; i++)
                                {
                                    double x1 = lineStart;
                                    // The same y mapping as the other branches: the value relative
                                    // to minwaarde over result, flipped so larger values sit
                                    // higher.
                                    double y1 = datagridarray[0].Height - (datagridarray[0].Height * (startwaarde + i * stap - minwaarde)) / result;
                                    double waarde = startwaarde + i * stap;
                                    string text = waarde.ToString() + unit;
                                    this.Dispatcher.Invoke(new AddLineToLayoutRootHandler(AddLineAndLableToLayoutRoot), x1, y1, mLijnBrush, text);

                                    for (int t = 0; t < datagridarray.Length; t++)
                                    {
                                        Line l = new Line();
                                        l.X1 = 0;
                                        l.Y1 = y1;
                                        l.X2 = datagridarray[t].Width;
                                        l.Y2 = y1;
                                        l.Stroke = mLijnBrush;
                                        l.StrokeThickness = 1;
                                        datagridarray[t].Children.Add(l);
                                    }
                                }

                            }


                            #endregion
                            #region Generate Items for Figure
                            // lastPoint holds the previous sample as x in pixels within its day
                            // and y measured up from the bottom of the plot; lastindex2 is that
                            // sample's day index.
                            Point? lastPoint = null;

                            double thickness = 3;
                            int lastindex2 = 0;
                            DateTime dat = new DateTime();

                            if (mType == TTGraph.TYPE_LINE)
                            {
                                for (int i = 0; i < schaalDatas.Count; i++)
                                {
                                    DateTime d = schaalDatas.Keys[i];

                                    // X is the time of day as a fraction of 86,400,000 ms times
                                    // the day width; a sample at 18:00 lands at 0.75 of the width.
                                    double x = d.TimeOfDay.TotalMilliseconds * ActualWidth / 86400000;

                                    // Day bitmap that receives the sample; the window filter keeps
                                    // this within the grid array.
                                    int index = (int)d.Date.Subtract(mStartDate).TotalDays; //geeft index in grid array terug
                                    dat = d.Date;

                                    double y = 0;
                                    double t = schaalDatas.Values[i];
                                    t -= minwaarde;
                                    // Y is stored measured up from the bottom, and every Line
                                    // below flips it with Height - y, because WPF y grows
                                    // downward.
                                    y = datagridarray[index].Height * (t) / result;
                                    Point p1 = new Point(x, y);


                                    // Each later sample is joined to the previous one by a
                                    // straight segment; a join that crosses midnight is split
                                    // across the day bitmaps it passes.
                                    if (lastPoint != null)
                                    {
                                        Line l = new Line();
                                        l.X2 = x;
                                        l.Y2 = datagridarray[index].Height - y;

                                        // When the previous sample lies on an earlier day, the
                                        // segment is treated as one line in a space where days sit
                                        // side by side, each ActualWidth wide, starting at the
                                        // previous day.
                                        if (lastindex2 != index)
                                        {
                                            int verschilIndexen = index - lastindex2; //verschil in aantal dagen tussen huidige en vorige punt
                                            // The current point is moved right by one width per
                                            // day between the two samples, so both points share
                                            // one coordinate space for the slope.
                                            Point p1_2 = new Point(x + ActualWidth * verschilIndexen, y); //moet groter zijn

                                            //schuin tot aan rand

                                            double n = (p1_2.Y - lastPoint.Value.Y) / (p1_2.X - lastPoint.Value.X);
                                            // Line y = n·x + m1 through both points. For example,
                                            // with a width of 800, a previous point at x 600, y 10
                                            // and a current point at x 200 one day later, y 20,
                                            // give n = 10/400. The crossing at x 800 is y 15.
                                            double m1 = lastPoint.Value.Y - n * lastPoint.Value.X;

                                            Line l2 = new Line();
                                            l2.X1 = lastPoint.Value.X;
                                            l2.X2 = ActualWidth; //eindpunt is rechterkant
                                            l2.Y1 = datagridarray[lastindex2].Height - lastPoint.Value.Y;
                                            // The previous day's piece ends at its right edge, at
                                            // the interpolated height where the line crosses
                                            // midnight.
                                            l2.Y2 = datagridarray[lastindex2].Height - (n * ActualWidth + m1);
                                            l2.Stroke = scb;
                                            l2.StrokeThickness = thickness;
                                            datagridarray[lastindex2].Children.Add(l2);

                                            // Each day fully skipped between the two samples gets
                                            // one full-width piece. Day k of the gap spans x from
                                            // k × width to (k+1) × width in the shared space.
                                            for (int k = 1; k < verschilIndexen; k++)
                                            {
                                                Line l3 = new Line();
                                                l3.X1 = 0;
                                                l3.X2 = ActualWidth;
                                                l3.Y1 = datagridarray[lastindex2 + k].Height - (n * ActualWidth * k + m1);
                                                l3.Y2 = datagridarray[lastindex2 + k].Height - (n * ActualWidth * (k + 1) + m1);
                                                l3.Stroke = scb;
                                                l3.StrokeThickness = thickness;
                                                datagridarray[lastindex2 + k].Children.Add(l3);
                                            }

                                            // The current day's piece starts at its left edge, at
                                            // the height the line reaches at that day's start.
                                            l.X1 = 0;
                                            l.Y1 = datagridarray[index].Height - (n * (verschilIndexen * ActualWidth) + m1);

                                        }
                                        else
                                        {
                                            l.X1 = lastPoint.Value.X;
                                            l.Y1 = datagridarray[index].Height - lastPoint.Value.Y;
                                        }


                                        l.Stroke = scb;
                                        l.StrokeThickness = thickness;
                                        datagridarray[index].Children.Add(l);
                                    }
                                    else //eerste waarde
                                    {
                                        //zo ver mogelijk 

                                        for (int u = 0; u < index; u++)
                                        {
                                            // Before the first sample the line is drawn flat at
                                            // that sample's level, across every earlier day in the
                                            // window and then up to the sample on its own day.
                                            Line l1 = new Line();
                                            l1.X1 = 0;
                                            l1.X2 = ActualWidth;
                                            l1.Y1 = datagridarray[u].Height - y;
                                            l1.Y2 = datagridarray[u].Height - y;
                                            l1.Stroke = scb;
                                            l1.StrokeThickness = thickness;
                                            datagridarray[u].Children.Add(l1);
                                        }

                                        Line l = new Line();
                                        l.X1 = 0;
                                        l.Y1 = datagridarray[index].Height - y;
                                        l.X2 = x;
                                        l.Y2 = datagridarray[index].Height - y;
                                        l.Stroke = scb;
                                        l.StrokeThickness = thickness;
                                        datagridarray[index].Children.Add(l);
                                    }

                                    lastPoint = p1;

                                    lastindex2 = index;
                                }

                                // After the last sample the line stays level: to the right edge,
                                // or only to the current time when that sample's day is today.
                                Line lastLine = new Line();
                                lastLine.X1 = lastPoint.Value.X;
                                lastLine.Y1 = datagridarray[lastindex2].Height - lastPoint.Value.Y;

                                DateTime now = DateTime.Now;

                                // dat holds the date of the last sample drawn, so only a last
                                // sample from today stops at the current time of day.
                                if (dat != now.Date)
                                {
                                    lastLine.X2 = datagridarray[lastindex2].Width; //eindpunt is rechterkant
                                }
                                else lastLine.X2 = now.TimeOfDay.TotalMilliseconds * ActualWidth / 86400000;

                                lastLine.Y2 = datagridarray[lastindex2].Height - lastPoint.Value.Y;
                                lastLine.Stroke = scb;
                                lastLine.StrokeThickness = thickness;
                                datagridarray[lastindex2].Children.Add(lastLine);

                                // Days after the last sample carry the same level across. The day
                                // that is today ends at the current time, while earlier and later
                                // days span their full width.
                                for (int l1 = lastindex2 + 1; l1 < datagridarray.Length; l1++)
                                {
                                    Line l = new Line();
                                    l.X1 = 0;

                                    if (dat.AddDays(l1 - lastindex2) != now.Date)
                                        l.X2 = datagridarray[l1].Width; //eindpunt is rechterkant
                                    else l.X2 = now.TimeOfDay.TotalMilliseconds * ActualWidth / 86400000;

                                    l.Y1 = datagridarray[l1].Height - lastPoint.Value.Y;
                                    l.Y2 = datagridarray[l1].Height - lastPoint.Value.Y;
                                    l.Stroke = scb;
                                    l.StrokeThickness = thickness;
                                    datagridarray[l1].Children.Add(l);
                                }
                            }
                            else if (mType == TTGraph.TYPE_ONOFF)
                            {
                                // On/off values are drawn as steps: a horizontal line at the
                                // previous level up to the new sample's time, then a vertical line
                                // to the new level.
                                for (int i = 0; i < schaalDatas.Count; i++)
                                {
                                    double x = 0;
                                    DateTime d = schaalDatas.Keys[i];
                                    dat = d.Date;
                                    x = d.TimeOfDay.TotalMilliseconds * ActualWidth / 86400000;

                                    int index = (int)d.Date.Subtract(mStartDate).TotalDays; //geeft index in grid array terug


                                    double y = 0;
                                    double t = schaalDatas.Values[i];
                                    t -= minwaarde;
                                    y = datagridarray[index].Height * (t) / result;
                                    Point p1 = new Point(x, y);

                                    if (lastPoint != null)
                                    {
                                        Line l = new Line();
                                        Line l1;

                                        // When the previous sample lies on an earlier day, its
                                        // level is carried to the end of that day and across every
                                        // full day in between, before the step on the current day.
                                        if (lastindex2 != index)
                                        {
                                            // Counts down over the days strictly between the two
                                            // samples; when they are on neighbouring days the loop
                                            // does not run.
                                            for (int t1 = index - lastindex2 - 1; t1 > 0; t1--)
                                            {
                                                Line l3 = new Line();

                                                l3.X1 = 0;
                                                l3.X2 = datagridarray[lastindex2 + t1].Width; //eindpunt is rechterkant
                                                l3.Y1 = datagridarray[lastindex2 + t1].Height - lastPoint.Value.Y;
                                                l3.Y2 = datagridarray[lastindex2 + t1].Height - lastPoint.Value.Y;
                                                l3.Stroke = scb;
                                                l3.StrokeThickness = thickness;
                                                datagridarray[lastindex2 + t1].Children.Add(l3);
                                            }

                                            l1 = new Line();
                                            l1.X1 = lastPoint.Value.X;
                                            l1.X2 = datagridarray[lastindex2].Width; //eindpunt is rechterkant
                                            l1.Y1 = datagridarray[lastindex2].Height - lastPoint.Value.Y;
                                            l1.Y2 = datagridarray[lastindex2].Height - lastPoint.Value.Y;
                                            l1.Stroke = scb;
                                            l1.StrokeThickness = thickness;
                                            datagridarray[lastindex2].Children.Add(l1);

                                            l.X1 = 0;
                                        }
                                        else
                                            l.X1 = lastPoint.Value.X;

                                        // The horizontal part uses the previous level, from the
                                        // left edge after a day change or from the previous x on
                                        // the same day.
                                        l.Y1 = datagridarray[index].Height - lastPoint.Value.Y;
                                        l.X2 = x;
                                        l.Y2 = l.Y1;
                                        l.Stroke = scb;
                                        l.StrokeThickness = thickness;
                                        datagridarray[index].Children.Add(l);

                                        // The vertical riser at the sample's time goes from the
                                        // previous level to the new one. Equal values give a
                                        // zero-length riser.
                                        l1 = new Line();
                                        l1.X1 = x;
                                        l1.Y1 = l.Y1;
                                        l1.X2 = x;
                                        l1.Y2 = datagridarray[index].Height - y;
                                        l1.Stroke = scb;
                                        l1.StrokeThickness = thickness;
                                        datagridarray[index].Children.Add(l1);


                                    }
                                    else
                                    {
                                        // Without a previous state nothing is drawn before the
                                        // first sample in the window, so the step graph begins at
                                        // that sample's time.
                                        if (mPrevState != null)
                                        {
                                            // mPrevState is mapped like the samples before scaling: 0 or 1, or a percentage capped at 100.
                                            double prevval = datagridarray[index].Height * (((mFunction == 1 || mFunction == 103 || mFunction == 6 || mFunction == 15) ? GetONOFFState(mPrevState.mState) : Math.Min(mPrevState.mState, 100)) - minwaarde) / result;

                                            // Days before the first sample are filled at the
                                            // previous state's level, walking backwards from the
                                            // day before it to day 0.
                                            for (int k = index - 1; k >= 0; k--)
                                            {
                                                Line l2 = new Line();
                                                l2.X1 = 0;
                                                l2.X2 = datagridarray[k].Width; //eindpunt is rechterkant
                                                l2.Y1 = datagridarray[k].Height - prevval;
                                                l2.Y2 = datagridarray[k].Height - prevval;
                                                l2.Stroke = scb;
                                                l2.StrokeThickness = thickness;
                                                datagridarray[k].Children.Add(l2);
                                            }

                                            // On the first sample's own day the previous level
                                            // runs from the left edge to the sample's time,
                                            // followed by the riser to the new level.
                                            Line l = new Line();
                                            l.X1 = 0;
                                            l.Y1 = datagridarray[index].Height - prevval;
                                            l.X2 = x;
                                            l.Y2 = l.Y1;
                                            l.Stroke = scb;
                                            l.StrokeThickness = thickness;
                                            datagridarray[index].Children.Add(l);

                                            Line l1 = new Line();
                                            l1.X1 = x;
                                            l1.Y1 = l.Y1;
                                            l1.X2 = x;
                                            l1.Y2 = datagridarray[index].Height - y;
                                            l1.Stroke = scb;
                                            l1.StrokeThickness = thickness;
                                            datagridarray[index].Children.Add(l1);
                                        }
                                    }

                                    lastindex2 = index;
                                    lastPoint = p1;
                                }

                                // The end of the step graph follows the same rule as the line
                                // graph: level to the right edge, or to the current time on today.
                                Line lastLine = new Line();
                                lastLine.X1 = lastPoint.Value.X;
                                lastLine.Y1 = datagridarray[lastindex2].Height - lastPoint.Value.Y;

                                DateTime now = DateTime.Now;

                                if (dat != now.Date)
                                    lastLine.X2 = datagridarray[lastindex2].Width; //eindpunt is rechterkant
                                else
                                {
                                    lastLine.X2 = now.TimeOfDay.TotalMilliseconds * ActualWidth / 86400000;
                                }

                                lastLine.Y2 = datagridarray[lastindex2].Height - lastPoint.Value.Y;
                                lastLine.Stroke = scb;
                                lastLine.StrokeThickness = thickness;
                                datagridarray[lastindex2].Children.Add(lastLine);

                                // Later days in the window repeat the last level, ending at the
                                // current time on the day that is today.
                                for (int l1 = lastindex2 + 1; l1 < datagridarray.Length; l1++)
                                {
                                    Line l = new Line();
                                    l.X1 = 0;

                                    if (dat.AddDays(l1 - lastindex2) != now.Date)
                                        l.X2 = datagridarray[l1].Width; //eindpunt is rechterkant
                                    else
                                    {
                                        l.X2 = now.TimeOfDay.TotalMilliseconds * ActualWidth / 86400000;
                                    }

                                    l.Y1 = datagridarray[l1].Height - lastPoint.Value.Y;
                                    l.Y2 = datagridarray[l1].Height - lastPoint.Value.Y;
                                    l.Stroke = scb;
                                    l.StrokeThickness = thickness;
                                    datagridarray[l1].Children.Add(l);
                                }

                            }
                            else if (mType == TTGraph.TYPE_BLOCK)
                            {
                                // Bars are hourly totals from GetHourTotals, one per hour in the
                                // window, placed at the start of their hour.
                                double width = 16;
                                int hourValues = 24;

                                // Width × ActualWidth / (24 × 24) is ActualWidth / 36, two thirds
                                // of an hour slot of ActualWidth / 24, which leaves a gap between
                                // neighbouring bars.
                                double breedte = ((width * ActualWidth) / (hourValues * 24));

                                SolidColorBrush scb1 = new SolidColorBrush(Color.FromArgb(255, 122, 180, 197));

                                for (int i = 0; i < schaalDatas.Count; i++)
                                {
                                    double x1 = 0;
                                    DateTime d = schaalDatas.Keys[i];
                                    // A total keyed at 13:00 starts at 13/24 of the day width.
                                    x1 = d.TimeOfDay.TotalMilliseconds * ActualWidth / 86400000;

                                    Console.WriteLine("x = " + x1.ToString());

                                    int index = (int)d.Date.Subtract(mStartDate).TotalDays; //geeft index in grid array terug


                                    double y = 0;
                                    double t = schaalDatas.Values[i];
                                    t -= minwaarde;
                                    // With minwaarde 0 and result 1.2 × max, the largest total
                                    // reaches 1/1.2, or about 83%, of the plot height.
                                    y = datagridarray[index].Height * (t) / result;

                                    Grid g = new Grid();
                                    // The bar's height is its value and it is bottom-aligned with
                                    // a left margin for its hour, so it grows up from the plot's
                                    // base.
                                    g.Height = y;
                                    g.Margin = new Thickness(x1, 0, 0, 0);
                                    g.Background = scb1;
                                    g.Width = breedte;
                                    g.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                    g.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                                    datagridarray[index].Children.Add(g);

                                }
                            }
                            #endregion
                        }

                        #region FillGraphScroller
                        // Each day's root grid, which holds the labels, the backing and the plot,
                        // is laid out off-screen and rendered to its own bitmap, one brush per day
                        // in day order.
                        ImageBrush[] ibsa = new ImageBrush[rootgridarray.Length];

                        for (int i = 0; i < rootgridarray.Length; i++)
                        {
                            Size g_size = new Size(rootgridarray[i].Width, rootgridarray[i].Height);
                            rootgridarray[i].InvalidateVisual();
                            rootgridarray[i].Measure(g_size);
                            rootgridarray[i].Arrange(new Rect(g_size));
                            rootgridarray[i].UpdateLayout();
                            // Pixel size is the grid size truncated to whole pixels, at 96 dpi, so
                            // one device-independent unit maps to one pixel.
                            RenderTargetBitmap a1 = new RenderTargetBitmap((int)rootgridarray[i].Width, (int)rootgridarray[i].Height, 96, 96, PixelFormats.Default);
                            a1.Render(rootgridarray[i]);
                            // Freezing the bitmap and brush makes them read-only and usable from
                            // any thread, which is needed because this render usually runs on a
                            // worker thread, not the UI thread.
                            a1.Freeze();
                            ImageBrush a2 = new ImageBrush(a1);
                            a1.Freeze();
                            a2.Freeze();
                            ibsa[i] = a2;
                        }

                        // The scroller gets the day brushes, the day size, the label width and any
                        // pending scroll offset from ShowDate.
                        mGraphScroller.SetRectangleArray(ibsa, ActualWidth, ActualHeight, mLabelWidth, mScrollToXafterSetData);
                        // The scroll request is consumed here, so later renders do not jump back
                        // to the same position.
                        mScrollToXafterSetData = -1;
                        mRendered = true;
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                TTLogger.Log("Exception in exact graph while setting data");

            }
            finally
            {
               // Runs after every exit, including the no-data return and a caught exception, so
               // the indicator never stays running after SetData ends.
               this.Dispatcher.Invoke(new Action(() => InnerLoadingIndicator.Running = false));
            }
        }
        #endregion

        #region Dispatcher Helpers

        /// <summary>
        /// Runs on the UI thread through the dispatcher. It removes only the ticks and labels this
        /// control recorded, then empties both lists for the next render.
        /// </summary>
        private void ClearLinesAndLables()
        {
            try
            {
                foreach (Label l in mHorLables)
                    mLayoutRoot.Children.Remove(l);

                foreach (Line l in mHorLines)
                    mLayoutRoot.Children.Remove(l);

                mHorLines.Clear();
                mHorLables.Clear();
            }
            catch (Exception ex)
            {
                TTLogger.Log("Exception in exact graph while clearing");
            }
        }
        /// <summary>
        /// Adds one axis tick and its value label to mLayoutRoot. It must run on the UI thread,
        /// which is why SetData calls it through Dispatcher.Invoke.
        /// </summary>
        private void AddLineAndLableToLayoutRoot(double x, double y, SolidColorBrush brush, string text)
        {
            try
            {
                Line l1 = new System.Windows.Shapes.Line();
                l1.X1 = x;
                l1.Y1 = y;
                // The tick runs from x to the left edge at 0, so with a negative lineStart it
                // extends into the margin left of the plot.
                l1.X2 = 0;
                l1.Y2 = y;
                l1.Stroke = brush;
                l1.StrokeThickness = 1;


                mLayoutRoot.Children.Add(l1);

                Label c = new Label();
                c.Content = text;
                c.Foreground = brush;
                c.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                c.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                c.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                // MinWidth equal to the tick length, together with right-aligned content, puts the
                // text's right end at the tick's inner end.
                c.MinWidth = Math.Abs(x);
                // The negative left margin moves the label into the margin by |lineStart|, and the
                // top margin puts it lblHeight + 5 above the line.
                c.Margin = new Thickness(-1 * Math.Abs(lineStart), y - (lblHeight + 5), 0, 0);

                mLayoutRoot.Children.Add(c);

                // Recorded so the next render's ClearLinesAndLables can remove them.
                mHorLables.Add(c);
                mHorLines.Add(l1);
            }
            catch (Exception ex)
            {
                TTLogger.Log("Exception in exact graph while adding lines ");
            }

        }
        #endregion

        #region Value Calculations
        /// <summary>
        /// Chooses the reshaping per graph type: peak removal for line graphs of temperature or
        /// wind speed, hourly totals for bars, and 0/1 states or capped percentages for on/off.
        /// Other line sensors, other types and any exception return the input unchanged.
        /// </summary>
        private SortedList<DateTime, double> CalculateValues(SortedList<DateTime, double> values)
        {
            try
            {
                if (mType == TTGraph.TYPE_LINE)
                {
                    if (mSensor.mType == Sensor.TYPE_TEMPERATURE_SENSOR)
                        return RemovePeaks(values);
                    else if (mSensor.mType == Sensor.TYPE_WIND_SPEED_SENSOR)
                        return RemovePeaks(values);
                }
                else if (mType == TTGraph.TYPE_BLOCK)
                {
                    return GetHourTotals(values);
                }
                else if (mType == TTGraph.TYPE_ONOFF)
                {
                    return GetDeviceStates(values);
                }
            }
            catch (Exception ex)
            {
                TTLogger.Log("Exception in exact graph while calculating values");
            }


            // Reached for line graphs of other sensor types, unknown graph types and after a
            // logged exception.
            return values;
        }
        /// <summary>
        /// Thins line data. The first sample is always kept, and a sample with a gap of 15 minutes
        /// or more to either neighbour is always kept. Temperature drops a one-sample change of
        /// direction, and wind speed keeps only the ends of each rising or falling run.
        /// </summary>
        private SortedList<DateTime, double> RemovePeaks(SortedList<DateTime, double> values)
        {
            SortedList<DateTime, double> schaal = new SortedList<DateTime, double>();
            try
            {
                // An empty input returns an empty list.
                if (values.Count > 0)
                    schaal.Add(values.Keys[0], values.Values[0]);

                bool isTemp = mSensor.IsTempSensor();
                // For other sensor types only the first sample is returned.
                if (!isTemp && mSensor.mType != Sensor.TYPE_WIND_SPEED_SENSOR)
                    return schaal;

                // Direction of the last kept step: 1 up, -1 down, 0 flat. It starts at 0, so a
                // first step that is flat counts as continuing the trend.
                int richting = 0;

                for (int i = 1; i < values.Count; i++)
                {
                    // Compares each sample with its raw predecessor, not with the last kept point.
                    int nieuweRichting = Richting(values.Values[i - 1], values.Values[i]);
                    // A gap of 15 minutes or more on either side, or being the last sample, marks
                    // a sample as separate; such samples are kept and reset the direction.
                    bool losVorige = values.Keys[i].Subtract(values.Keys[i - 1]).TotalMinutes >= Hysteresis;
                    bool losVolgende = i == values.Count - 1 ||
                        values.Keys[i + 1].Subtract(values.Keys[i]).TotalMinutes >= Hysteresis;

                    // Since this branch covers the last sample, the branches below can read
                    // values.Values[i + 1] without going past the end.
                    if (losVorige || losVolgende)
                    {
                        schaal.Add(values.Keys[i], values.Values[i]);
                        richting = nieuweRichting;
                    }
                    else if (nieuweRichting == richting)
                    {
                        // For wind speed the previous point of the same run is removed, so only
                        // the run's end stays; removing a key that was never added does nothing.
                        // Example: 3, 4, 5, 6, 4 at 5-minute steps leaves 3, 6, 4.
                        if (!isTemp)
                            schaal.Remove(values.Keys[i - 1]);
                        schaal.Add(values.Keys[i], values.Values[i]);
                    }
                    else if (!isTemp || Richting(values.Values[i], values.Values[i + 1]) == nieuweRichting)
                    {
                        // A change of direction is kept for wind speed. For temperature it is kept
                        // only when the next step goes the same way. Example: 20, 21, 22, 25, 22,
                        // 23 at 5-minute steps keeps 20, 21, 22, 25, 23 and drops the single dip
                        // to 22.
                        schaal.Add(values.Keys[i], values.Values[i]);
                        richting = nieuweRichting;
                    }
                }

                // Temperature data is passed through RoundCorners as well, so long gaps show a
                // level line followed by a short ramp.
                if (isTemp)
                    return RoundCorners(schaal);
            }
            catch (Exception ex)
            {
                TTLogger.Log("Exception in exact graph while removing peaks ");
            }
            return schaal;
        }
        /// <summary>
        /// Returns the sign of the change from van to naar: 1 for a rise, -1 for a fall, 0 for
        /// equal values.
        /// </summary>
        private static int Richting(double van, double naar)
        {
            if (naar > van) return 1;
            if (naar < van) return -1;
            return 0;
        }
        /// <summary>
        /// For each gap longer than 7.5 minutes it inserts a point 7 minutes before the later
        /// sample, holding the earlier value. The line then stays level and changes only over the
        /// last 7 minutes. Example: 20 and then 22 thirty minutes later gains a 20 at minute 23.
        /// </summary>
        private SortedList<DateTime, double> RoundCorners(SortedList<DateTime, double> values)
        {
            SortedList<DateTime, double> schaal = new SortedList<DateTime, double>();
            try
            {
                if (values.Count > 0)
                    schaal.Add(values.Keys[0], values.Values[0]);

                for (int i = 1; i < values.Count; i++)
                {
                    DateTime d = values.Keys[i];

                    // The threshold is 7.5 minutes but the inserted offset is truncated to 7, so
                    // the new key always falls strictly between the two samples and cannot collide
                    // with either.
                    if (d.Subtract(values.Keys[i - 1]).TotalMinutes > Hysteresis * RoundFactor)
                    {
                        schaal.Add(d.Subtract(new TimeSpan(0, (int)(Hysteresis * RoundFactor), 0)), values.Values[i - 1]);
                    }

                    schaal.Add(d, values.Values[i]);
                }
            }
            catch (Exception ex)
            {
                TTLogger.Log("Exception in exact graph while rounding corners");
            }
            return schaal;
        }
        /// <summary>
        /// Sums the values into hourly buckets keyed at the top of the hour, after first shifting
        /// each sample back by at least 8 minutes. Buckets before mStartDate are dropped, and the
        /// sums feed the bar graph.
        /// </summary>
        private SortedList<DateTime, double> GetHourTotals(SortedList<DateTime, double> values)
        {
            SortedList<DateTime, double> schaal = new SortedList<DateTime, double>();
            try
            {

                for (int i = 0; i < values.Count; i++)
                {
                    DateTime d = values.Keys[i];

                    // Position within the quarter hour, 0 to 14; seconds are removed on the next
                    // line.
                    int mins = d.Minute % 15;
                    d = new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, 0);

                    // Minutes 8 to 14 of a quarter move back to its start, and minutes 0 to 7 move
                    // back to the start of the previous quarter. For example, 10:44 becomes 10:30,
                    // 10:05 becomes 09:45 and 10:00 becomes 09:45, so the last two count toward
                    // the 09:00 hour.
                    if (mins > 7)
                        d = d.AddMinutes(-1 * (mins));
                    else d = d.AddMinutes(-1 * (mins + 15));

                    // Bucket key at the top of the shifted sample's hour.
                    DateTime d2 = d.Date.AddHours(d.Hour);

                    // A shifted sample from just after midnight on mStartDate can fall on the day
                    // before and is left out.
                    if (d2.Date.CompareTo(mStartDate) >= 0)
                    {
                        // Samples in the same hour are added together; the first one creates the
                        // bucket.
                        if (schaal.ContainsKey(d2))
                        {
                            schaal[d2] = schaal[d2] + values.Values[i];
                        }
                        else
                        {
                            schaal.Add(d2, values.Values[i]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TTLogger.Log("Exception in exact graph while getting totals ");
            }
            return schaal;
        }
        /// <summary>
        /// Maps on/off values to the plot's scale. For functions 1, 103, 6 and 15 any nonzero value
        /// is 1 and zero is 0. Other functions keep the value but cap it at 100; negative values
        /// pass through unchanged.
        /// </summary>
        private SortedList<DateTime, double> GetDeviceStates(SortedList<DateTime, double> values)
        {
            SortedList<DateTime, double> schaal = new SortedList<DateTime, double>();
            try
            {
                if (mFunction == 1 || mFunction == 103 || mFunction == 6 || mFunction == 15)
                {
                    for (int i = 0; i < values.Count; i++)
                    {
                        schaal.Add(values.Keys[i], GetONOFFState(values.Values[i]));
                    }
                }
                else
                {
                    for (int i = 0; i < values.Count; i++)
                    {
                        if (values.Values[i] <= 100)
                            schaal.Add(values.Keys[i], (values.Values[i]));
                        else schaal.Add(values.Keys[i], 100);
                    }
                }
            }
            catch (Exception ex)
            {
                TTLogger.Log("Exception in exact graph while getting device states");
            }
            return schaal;
        }
        /// <summary>
        /// Any nonzero value counts as on, including negatives and fractions such as 0.5; only
        /// exactly 0 maps to 0.
        /// </summary>
        private double GetONOFFState(double val)
        {
            if (val != 0)
            {
                return 1; //esp2.. hetzelfde voor momentary bij ON of UP - 103 kan nooit voorkomen
            }
            else
                return 0; //momentary DOWN hetzelfde
        }
        #endregion

        #region Button functions
        /// <summary>
        /// Navigates to a requested range. Both dates are clamped into the data's first and last
        /// day. Unless the date is fixed, a range reaching today shows the newest data; otherwise
        /// the first date is shown.
        /// </summary>
        internal void SetPrevDates(DateTime firstdispDate, DateTime lastdispDate, bool fixedDate)
        {
            try
            {
                if (mOrgValues == null)
                    return;

                // A first date past the end of the data is pulled back to the last day, so
                // navigation never leaves the data range.
                if (firstdispDate.CompareTo(mOrgFirstDate) < 0)
                    firstdispDate = mOrgFirstDate.Date;
                else if (firstdispDate.CompareTo(mOrgLastDate) > 0)
                    firstdispDate = mOrgLastDate.Date;

                if (lastdispDate.CompareTo(mOrgLastDate) > 0)
                    lastdispDate = mOrgLastDate.Date;
                else if (lastdispDate.CompareTo(mOrgFirstDate) < 0)
                    lastdispDate = mOrgFirstDate.Date;

                // Read before navigating so a move that leaves the scroller where it was can be
                // noticed.
                double prevOffset = mGraphScroller.viewer.HorizontalOffset;

                // Without a fixed date, a range ending today or later jumps to the newest data
                // instead of a particular day.
                if (!fixedDate && lastdispDate.CompareTo(DateTime.Now.Date) >= 0)
                    ShowLastDate();
                else ShowDate(firstdispDate);

                // If the offset did not change, the scroller raises no change of its own, so the
                // handler is called directly to raise DateChanged for the current position anyway.
                if (prevOffset == mGraphScroller.viewer.HorizontalOffset)
                    mGraphScroller_GraphScrollerChanged(prevOffset);
            }
            catch (Exception ex)
            {
                TTLogger.Log("Exception in exact graph while setting prev dates");
            }
        }

        /// <summary>
        /// Jumps to the newest data. If the loaded window ends before the data's last day, a window
        /// ending on that day is set and rendered on a new thread before scrolling to the end.
        /// </summary>
        public void ShowLastDate()
        {
            try
            {
                // mEndDate starts as the default DateTime, so before any window is set it is
                // always earlier and triggers a load.
                if (mEndDate.CompareTo(mOrgLastDate) < 0)
                {
                    SetDates(mOrgLastDate, mOrgFirstDate);
                    // The render runs on its own thread with the full original samples; SetDates
                    // clamps the window to the 42 days ending on the last day.
                    Thread thr = new Thread(new ParameterizedThreadStart(SetData));
                    // WPF elements can only be created on an STA thread, and SetData builds Grids,
                    // Labels and Lines there.
                    thr.SetApartmentState(ApartmentState.STA);
                    thr.Name = "Day graph, set Data";
                    thr.IsBackground = true;
                    thr.Start(mOrgValues);
                }

                // Called without waiting for the render thread to finish.
                mGraphScroller.ScrollToEnd();
            }
            catch (Exception ex)
            {
                TTLogger.Log("Exception in exact graph while showing last date");
            }
        }
        /// <summary>
        /// Shows the day firstdispDate. If it lies outside the loaded window, or nothing has been
        /// rendered yet, a 42-day window around it is loaded on a new thread and the scroll
        /// position is applied after the render. Otherwise it only scrolls.
        /// </summary>
        private void ShowDate(DateTime firstdispDate)
        {
            try
            {
                // mRendered false forces a load even when the date is inside the current window.
                if (firstdispDate.CompareTo(mStartDate) < 0 || mEndDate.CompareTo(firstdispDate) < 0 || !mRendered)
                {
                    // Asks for 21 days before and after the date; SetDates then clamps this to the
                    // data range, so near either end the window moves and the date is no longer
                    // centred.
                    SetDates(firstdispDate.AddDays(21), firstdispDate.Subtract(new TimeSpan(21, 0, 0, 0)));
                    // Computed after SetDates, so it uses the new mStartDate. A date 21 days after
                    // the start gives an offset of 22 widths, including the leading width that the
                    // scroller handler subtracts.
                    mScrollToXafterSetData = ((firstdispDate.Subtract(mStartDate.Date).TotalDays) * ActualWidth) + ActualWidth;

                    // Same worker setup as ShowLastDate: STA for the WPF elements, background so
                    // it does not keep the process alive, and the full original samples as input.
                    Thread thr = new Thread(new ParameterizedThreadStart(SetData));
                    thr.SetApartmentState(ApartmentState.STA);
                    thr.IsBackground = true;
                    thr.Name = "Day graph, set Data";
                    thr.Start(mOrgValues);
                }
                else
                {
                    // The date is already loaded, so the offset is applied at once; the resulting
                    // scroll change leads to DateChanged through the scroller handler.
                    double offs = ((firstdispDate.Subtract(mStartDate.Date).TotalDays) * ActualWidth) + ActualWidth;
                    mGraphScroller.viewer.ScrollToHorizontalOffset(offs);
                }
            }
            catch (Exception ex)
            {
                TTLogger.Log("Exception in exact graph while showing date " + firstdispDate.ToShortDateString() + " " + firstdispDate.ToShortTimeString());
            }
        }
        #endregion

    }
}
