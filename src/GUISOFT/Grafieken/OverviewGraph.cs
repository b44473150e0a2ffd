/*
 * Draws a day-based overview chart for a sensor as a horizontally scrolling strip of pre-rendered
 * images, with value labels on the left that stay fixed while the images scroll. SetData splits
 * the day range into canvases of mPointCount days each and picks a rounded vertical scale. It
 * draws grid lines into every canvas and matching labels into mLayoutRoot, plots the series as
 * lines or bars, and hands the rendered bitmaps to the GraphScroller. Scrolling comes back through
 * mGraphScroller_GraphScrollerChanged, which turns the pixel offset into start and end dates and
 * raises DateChanged. The loading indicator and the scroller share visibility, and the layout
 * fields must be set by BuildLayout or by a constructor like SatinBlackExactGraph's before SetData
 * runs.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Cyladex.SmartLogic;
using be.cyladex.logger;
using System.Collections.Generic;

namespace GUISOFT.Grafieken
{
    /// <summary>
    /// Base control with virtual hooks (GetDateText, GetLabelWidth, DrawLabels, SetDates) that
    /// derived graphs fill in. The base versions return empty text or zero width, or do nothing, so
    /// a derived class must also set mWidthPerDay, mStartDate, mEndDate, mPointCount and mType for
    /// the drawing and scrolling maths to work.
    /// </summary>
    public class OverviewGraph : UserControl
    {
        /***********************************************************
         *  Inits
         ***********************************************************/

        #region sensoropera

        private SatinBlackLoadingIndicator _innerLoadingIndicator;
        /// <summary>
        /// Setting a new indicator subscribes its PropertyChanged to the visibility toggle below;
        /// setting the same instance again is ignored, so the handler is not attached twice.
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
        /// Runs on any property change of the indicator and copies its Running state into the
        /// scroller: running hides the graph and stopped shows it. ShowLoadingIndicator therefore
        /// hides the graph, and the finally block of SetData reveals the new drawing.
        /// </summary>
        void InnerLoadingIndicator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (InnerLoadingIndicator.Running) mGraphScroller.Visibility = Visibility.Hidden;
            else mGraphScroller.Visibility = Visibility.Visible;
        }
        #endregion

        #region SENSORBEHEER
        /// <summary>
        /// Sensor whose type chooses the grid-line rule for line graphs, and whose GetDisplayVal
        /// and mUnit format the axis labels.
        /// </summary>
        public Cyladex.SmartLogic.Sensor mSensor;
        private GraphScroller mGraphScroller;
        /// <summary>
        /// The setter moves the GraphScrollerChanged subscription from the old scroller to the new
        /// one, so only one scroller drives the date handler at a time.
        /// </summary>
        protected GraphScroller GraphScroller
        {
            get { return mGraphScroller; }
            set
            {
                if (value == mGraphScroller) return;
                if (mGraphScroller != null) mGraphScroller.GraphScrollerChanged -= mGraphScroller_GraphScrollerChanged;
                mGraphScroller = value;
                mGraphScroller.GraphScrollerChanged += mGraphScroller_GraphScrollerChanged;
            }
        }
        /// <summary>
        /// Root grid that holds the scroller, the button row, the loading indicator, and the fixed
        /// axis ticks and labels added by SetData.
        /// </summary>
        protected Grid mLayoutRoot;
        #endregion

        #region Graphic Inits
        /// <summary>
        /// lineStart is the x, left of the graph edge, where the tick lines begin, and its
        /// magnitude sets the label strip width. lblHeight lifts each label above its tick.
        /// btnHeight is the bottom band of each scroll image that is left out of the drawing grid.
        /// </summary>
        protected double lineStart = 0, lblHeight = 0, btnHeight = 0;

        /// <summary>
        /// Number of days per canvas, which is one control width of the scroller. SetData and the
        /// scroll handler divide by it, so it must be positive.
        /// </summary>
        protected int mPointCount;
        /// <summary>
        /// First and last day of the data. Day indexes count from mStartDate, and the canvas count
        /// comes from the inclusive span between both dates.
        /// </summary>
        protected DateTime mStartDate, mEndDate;

        protected ImageBrush mLabelBrush;
        protected SolidColorBrush mLabelTextBrush;

        protected Brush mLabelBorderBrush;

        /// <summary>
        /// Grey brush shared by all grid lines, tick lines and label text.
        /// </summary>
        protected Brush mLijnBrush;
        /// <summary>
        /// mLabelWidth is fetched from GetLabelWidth on each SetData and passed to the scroller.
        /// mWidthPerDay is the pixel width of one day in scroll offsets; it stays 0 until a derived
        /// class sets it, which keeps the scroll handler inert.
        /// </summary>
        protected double mLabelWidth = 0, mWidthPerDay = 0;

        /// <summary>
        /// Start and end dates last worked out by the scroll handler.
        /// </summary>
        public DateTime mLastStart, mLastEnd;
        public string mLastdateText = "";
        /// <summary>
        /// Graph kind, compared with the TTGraph line, block and on/off constants. It decides how
        /// SetData reads its input, scales the axis and draws the values.
        /// </summary>
        public int mType;
        #endregion

        /// <summary>
        /// Raised from the scroll handler with the date text, the visible start and end dates, and
        /// 2 when a canvas holds seven days or 3 otherwise.
        /// </summary>
        public virtual event DateChangedHandler DateChanged;

        /***********************************************************
         *  Set all Data
         ***********************************************************/

        #region Data
        public OverviewGraph() { }

        /// <summary>
        /// Single-row strip along the bottom of mLayoutRoot that holds the invisible buttons from
        /// AddButton; UniformGrid gives each button an equal share of the width.
        /// </summary>
        private System.Windows.Controls.Primitives.UniformGrid mButtonRow;

        /// <summary>
        /// Builds in code what SatinBlackExactGraph's XAML holds (scroller, a 32 px row of buttons
        /// along the bottom, loading indicator) and sets the same sizes and brushes.
        /// </summary>
        protected void BuildLayout()
        {
            mLayoutRoot = new Grid();
            GraphScroller = new GraphScroller();
            mButtonRow = new System.Windows.Controls.Primitives.UniformGrid { Rows = 1, Height = 32, VerticalAlignment = VerticalAlignment.Bottom };
            SatinBlackLoadingIndicator indicator = new SatinBlackLoadingIndicator();
            // Grid draws later children on top, so the button row lies over the scroller and the
            // loading indicator lies over both.
            mLayoutRoot.Children.Add(GraphScroller);
            mLayoutRoot.Children.Add(mButtonRow);
            mLayoutRoot.Children.Add(indicator);
            Content = mLayoutRoot;

            // btnHeight matches the 32 px button row, so the drawing grids stop just above it.
            lblHeight = 15;
            lineStart = -48;
            btnHeight = 32;
            // FindResource throws if a key is missing. Both brushes are frozen so they become
            // read-only and can be shared by every shape and used from any thread.
            mLabelBrush = (ImageBrush)FindResource("labelBrush");
            mLabelBrush.Freeze();
            mLabelTextBrush = new SolidColorBrush(Colors.White);
            mLabelTextBrush.Freeze();
            mLabelBorderBrush = (GradientBrush)FindResource("borderBrush");
            mLabelBorderBrush.Freeze();
            mLijnBrush = new SolidColorBrush(Color.FromArgb(255, 200, 200, 200));
            mLijnBrush.Freeze();

            // Assigned through the property so its PropertyChanged is hooked to the scroller's
            // visibility.
            InnerLoadingIndicator = indicator;
        }

        /// <summary>
        /// The labels are drawn in the scrolled image under the row, so its buttons are clear.
        /// </summary>
        protected Button AddButton(RoutedEventHandler click)
        {
            // Opacity 0 keeps the button clickable but invisible. The click handler is attached
            // before the button joins the row, and the button is returned so the caller can keep
            // it.
            Button button = new Button { Opacity = 0 };
            button.Click += click;
            mButtonRow.Children.Add(button);
            return button;
        }
        /// <summary>
        /// Picks the series by graph type. A line graph reads values[1] as the upper, red series
        /// and values[0] as the lower, blue one, so it needs at least two lists. Block and on/off
        /// graphs plot values[0] with an empty second list. Any other type draws nothing.
        /// </summary>
        public virtual void SetData(SortedList<DateTime, double>[] values)
        {
            switch (mType)
            {
                case TTGraph.TYPE_LINE:
                    SetData(values[1], values[0]);
                    break;
                case TTGraph.TYPE_BLOCK:
                case TTGraph.TYPE_ONOFF:
                    SetData(values[0], new SortedList<DateTime, double>());
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Builds all canvases for one data set: each is a Grid the size of the control, holding a
        /// drawing grid that leaves btnHeight free at the bottom. After scaling, it adds grid
        /// lines, fixed labels and the series, renders every canvas to a frozen ImageBrush and
        /// gives the array to the scroller. Any exception is logged, and the loading indicator is
        /// stopped in finally.
        /// </summary>
        protected virtual void SetData(SortedList<DateTime, double> maximums, SortedList<DateTime, double> minimums)
        {
            try
            {
                mLabelWidth = GetLabelWidth();
                ImageBrush[] mDrawingBrush;

                // With no points at all, a single image with a centred message is rendered at the
                // control's size and handed over, then the method returns; finally still stops the
                // indicator.
                if (maximums.Count == 0 && minimums.Count == 0)
                {

                    mDrawingBrush = new ImageBrush[1];
                    Grid myGrid = new Grid();
                    myGrid.Width = this.ActualWidth;
                    myGrid.Height = this.ActualHeight;
                    

                    Label l = new Label();
                    l.Content = "NO DATA AVAILABLE";
                    l.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    l.VerticalAlignment = System.Windows.VerticalAlignment.Center;

                    myGrid.Children.Add(l);

                    // The grid is not in the visual tree, so it has to be measured and arranged by
                    // hand before RenderTargetBitmap can draw it at that size.
                    Size size = new Size(myGrid.Width, myGrid.Height);
                    myGrid.InvalidateVisual();
                    myGrid.Measure(size);
                    myGrid.Arrange(new Rect(size));
                    myGrid.UpdateLayout();

                    // At 96 dpi one bitmap pixel equals one device-independent unit, so the image
                    // matches the control's width and height. Freezing the bitmap and the brush
                    // makes them read-only for the scroller.
                    RenderTargetBitmap rtb = new RenderTargetBitmap((int)myGrid.Width, (int)myGrid.Height, 96, 96, PixelFormats.Pbgra32);
                    rtb.Render(myGrid);
                    rtb.Freeze();
                    ImageBrush myBrush = new ImageBrush(rtb);
                    myBrush.Freeze();
                    mDrawingBrush[0] = myBrush;

                    mGraphScroller.SetRectangleArray(mDrawingBrush, this.ActualWidth, this.ActualHeight, mLabelWidth);

                    return;
                }
                // Inclusive day count: a start and end 29 days apart give 29 + 1 = 30.
                int range = (int)mEndDate.Subtract(mStartDate).TotalDays +1;
                int offset = (int)mEndDate.Subtract(DateTime.Now).TotalDays;

                //tetrisblok
                int canvascount = range / mPointCount;
                // Canvases needed to hold all days, rounded up: 30 days at 7 per canvas give 4
                // full canvases plus a remainder of 2, so 5, and the last one is partly empty.
                if (range % mPointCount != 0) canvascount++;

                // Each scroll grid is one control-wide image. Its drawing grid is aligned top-left
                // and is btnHeight shorter, so plotting stays clear of the bottom band.
                Grid[] mScrollGrid = new Grid[canvascount];
                Grid[] mDrawingGrid = new Grid[canvascount];
                for (int i = 0; i < canvascount; i++)
                {
                    mScrollGrid[i] = new Grid();
                    mScrollGrid[i].Width = this.ActualWidth;
                    mScrollGrid[i].Height = this.ActualHeight;

                    mDrawingGrid[i] = new Grid();
                    mDrawingGrid[i].Background = new SolidColorBrush(Colors.Transparent);
                    mDrawingGrid[i].Width = this.ActualWidth;
                    mDrawingGrid[i].Height = this.ActualHeight - btnHeight ;
                    mDrawingGrid[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    mDrawingGrid[i].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    mDrawingGrid[i].Margin = new Thickness(0, 0, 0, 0);
                    mScrollGrid[i].Children.Add(mDrawingGrid[i]);
                }
                //vindt de wisselwaarden en bepaalt de max/range
                double? Max = null, Min = null;
                // These loops leave Max holding the lowest value of both series and Min the
                // highest, so Min - Max below is the positive value span.
                foreach (double value in maximums.Values) { if (Max == null || (value < Max && Max != null)) Max = value; if (Min == null || (value > Min && Min != null)) Min = value; }
                foreach (double value in minimums.Values) { if (Max == null || (value < Max && Max != null)) Max = value; if (Min == null || (value > Min && Min != null)) Min = value; }

                // A flat series, and any block graph, is drawn from 0 upward: the lower bound
                // becomes 0.
                if (Max == Min || mType == TTGraph.TYPE_BLOCK) Max = 0;

                // start and end are the integer lower and upper bounds; only the line branch
                // changes them.
                int start=(int)Max, end=(int)Min;
                
                // Line bounds go onto multiples of 10 spanning at least 30. start rounds down and
                // end rounds up; since the C# remainder keeps its sign, -13 steps down to -20 as
                // start and up to -10 as end. The span then widens downward while start is
                // positive, and upward otherwise. Values 12..25 give 10..30, widened to 0..30.
                if (mType == TTGraph.TYPE_LINE)
                {
                    //round to units of 10
                    while (start%10!=0) start--;
                    while (end%10!=0) end++;
                    while (end-start<30)
                    {
                        if (start > 0) start -= 10; else end += 10;
                    }
                    // If end - 10 plus a tenth of the span still lies above the highest value and
                    // start is positive, the window moves down 10. Values 42..52 give 40..60,
                    // widened to 30..60; 53 > 52 then shifts it to 20..50. Afterwards Min holds
                    // the top bound and Max the bottom.
                    if (end - 10 + (end - start) / 10.0 > Min)
                    {
                        if (start > 0)
                        {
                            start -= 10;
                            end -= 10;
                        }
                    }
                    Min = end;
                    Max = start;
                }
                // The drawn window adds 10% of the span below and above: minmin is the value at
                // the bottom edge, and range3 grows by a fifth to the full drawn span. Bounds
                // 0..30 give minmin -3 and range3 36. Non-line graphs keep minmin at 0 or above,
                // so a block graph topping at 50 draws 0..60.
                double? range2 = Min - Max;
                double range3 = range2.Value;
                double minmin = Max.Value - range3 / 10.0;
                if (!(mType == TTGraph.TYPE_LINE))
                {
                    if (minmin < 0) minmin = 0;
                }
                range3 += range3 / 5.0;

                // Derived classes draw their date labels into the canvases before the value axis
                // is rebuilt.
                DrawLabels(mScrollGrid, mDrawingGrid);

                // Old ticks and labels are removed from mLayoutRoot first, so each SetData leaves
                // a single set. The call runs on the control's dispatcher thread, which owns
                // mLayoutRoot.
                this.Dispatcher.Invoke(new NullHandler(ClearLinesAndLabelsFromLayoutRoot));

                double range2_33 = 0, firstPos=0;
                int aantallijnen=0, offSetStart=0;
                // Divisors that shrink the power-of-ten base step until at least three grid lines
                // fit.
                int[] multi = new int[] { 1, 2, 4, 10, 20, 40, 100, 200, 400, 1000 };
                int counter = 0;
                double multivalue=0.0;
                switch (mType)
                {
                    case TTGraph.TYPE_LINE:
                        // Only the plain, 485 and updatable-memory temperature sensor types use
                        // fixed lines every 10 units from start to end; every other line graph
                        // falls through to the computed step below.
                        if (!(mSensor.mType != Cyladex.SmartLogic.Sensor.TYPE_TEMPERATURE_SENSOR && mSensor.mType != Cyladex.SmartLogic.Sensor.TYPE_TEMPERATURE_SENSOR_485) || mSensor.mType == Cyladex.SmartLogic.Sensor.TYPE_TEMPERATURE_SENSOR_UPDATABLE_MEM)
                        {
                            for (int i = start; i <= end; i += 10)
                            {
                                double xpos = lineStart;
                                // Values map to y with minmin at the bottom and minmin + range3 at
                                // the top. With height 200, minmin -3 and range3 36, the value 0
                                // lands at 200 - 200*3/36 ≈ 183.3 and 30 at about 16.7.
                                double ypos = (mDrawingGrid[0].Height - (mDrawingGrid[0].Height * (i - (double)minmin)) / (double)range3);
                                string displayVal = mSensor.GetDisplayVal(i);

                                // The tick and label go into mLayoutRoot through the dispatcher,
                                // outside the scrolled images, so they stay put while the graph
                                // scrolls. The same y then gets a full-width line in every canvas.
                                this.Dispatcher.Invoke(new AddLineToLayoutRootHandler(this.AddLineAndLableToLayoutRoot), new object[] { xpos, ypos, mLijnBrush, displayVal });

                                for (int drawCounter = 0; drawCounter < mDrawingGrid.Length; drawCounter++)
                                {
                                    Line l = new Line();
                                    l.X1 = 0;
                                    l.Y1 = ypos;
                                    l.X2 = mDrawingGrid[drawCounter].Width;
                                    l.Y2 = ypos;
                                    l.Stroke = mLijnBrush;
                                    l.StrokeThickness = 1;
                                    mDrawingGrid[drawCounter].Children.Add(l);
                                }
                            }
                            break;
                        }

                        // The base step is 10 raised to the integer part of log10 of the drawn
                        // span, and never below 10. A span of 360 has log 2.55, so the step is
                        // 100; spans below 100 give 10.
                        range2_33=(int)Math.Log10(range3);
                        if (range2_33<=0) range2_33=1.0;
                        range2_33=(int)Math.Pow(10.0,range2_33);
                        
                        // Tries the base divided by 1, 2, 4, 10 and so on until three or more
                        // lines fall inside the window; if all ten divisors fail, the last step
                        // and its count are kept. The first line is minmin truncated toward zero
                        // to a multiple of the step, plus one step. With minmin -30 and range3
                        // 360, a step of 100 gives lines at 100, 200 and 300, below the top at
                        // 330.
                        while (aantallijnen < 3 && counter < multi.Length)
                        {
                            multivalue = range2_33 / multi[counter];
                            firstPos = minmin - minmin % multivalue + multivalue;
                            double val = firstPos;

                            aantallijnen = 0;
                            while (true)
                            {
                                val = firstPos + multivalue * aantallijnen;
                                if (val > minmin + range3) break;
                                aantallijnen++;
                            }

                            counter++;
                        }

                        // From here on range2_33 holds the chosen step.
                        range2_33=multivalue;

                        // Lines sit at firstPos plus whole steps and are labelled through the
                        // sensor's GetDisplayVal.
                        for (int i = 0; i < aantallijnen; i++)
                        {
                            double xpos = lineStart;
                            double ypos = (mDrawingGrid[0].Height - (mDrawingGrid[0].Height * (firstPos + (i * range2_33) - (double)minmin)) / (double)range3);
                            string displayVal = mSensor.GetDisplayVal(firstPos + (i * range2_33));

                            this.Dispatcher.Invoke(new AddLineToLayoutRootHandler(this.AddLineAndLableToLayoutRoot), new object[] { xpos, ypos, mLijnBrush, displayVal });

                            for (int drawCounter = 0; drawCounter < mDrawingGrid.Length; drawCounter++)
                            {
                                Line l = new Line();
                                l.X1 = 0;
                                l.Y1 = ypos;
                                l.X2 = mDrawingGrid[drawCounter].Width;
                                l.Y2 = ypos;
                                l.Stroke = mLijnBrush;
                                l.StrokeThickness = 1;
                                mDrawingGrid[drawCounter].Children.Add(l);
                            }
                        }

                        break;

                    // Block and on/off graphs use the same step search, but each label is the
                    // plain number followed by H for on/off graphs or by the sensor's unit
                    // otherwise.
                    case TTGraph.TYPE_BLOCK:
                    case TTGraph.TYPE_ONOFF:
                        string eenheid="";
                        if(mType==TTGraph.TYPE_ONOFF) eenheid="H";
                        else eenheid=mSensor.mUnit;
                        

                        // Same base-step rule as above: 10 to the integer log10 of the span, never
                        // below 10.
                        range2_33=(int)Math.Log10(range3);
                        if (range2_33 <= 1.0) range2_33 = 1.0;
                        range2_33=(int)Math.Pow(10.0,range2_33);
                        
                        while (aantallijnen < 3 && counter < multi.Length)
                        {
                            multivalue = range2_33 / multi[counter];
                            firstPos = minmin - minmin % multivalue + multivalue;
                            double val = firstPos;

                            aantallijnen = 0;
                            while (true)
                            {
                                val = firstPos + multivalue * aantallijnen;
                                if (val > minmin + range3) break;
                                aantallijnen++;
                            }

                            counter++;
                        }

                        range2_33=multivalue;

                        for (int i = 0; i < aantallijnen; i++)
                        {
                            double xpos = lineStart;
                            double ypos = (mDrawingGrid[0].Height - (mDrawingGrid[0].Height * (firstPos + (i * range2_33) - (double)minmin)) / (double)range3);
                            string displayVal=(firstPos + (i * range2_33)).ToString() + eenheid;

                            this.Dispatcher.Invoke(new AddLineToLayoutRootHandler(this.AddLineAndLableToLayoutRoot), new object[] { xpos, ypos, mLijnBrush, displayVal });

                            for (int drawCounter = 0; drawCounter < mDrawingGrid.Length; drawCounter++)
                            {
                                Line l = new Line();
                                l.X1 = 0;
                                l.Y1 = ypos;
                                l.X2 = mDrawingGrid[drawCounter].Width;
                                l.Y2 = ypos;
                                l.Stroke = mLijnBrush;
                                l.StrokeThickness = 1;
                                mDrawingGrid[drawCounter].Children.Add(l);
                            }
                        }
                        break;

                }
                // Upper series in red, then lower in blue, both drawn into the same canvases on
                // the same scale. For block and on/off graphs the lower list is empty and returns
                // at once.
                SetData(maximums, Colors.Red, minmin, range3, mDrawingGrid);
                SetData(minimums, Colors.Blue, minmin, range3, mDrawingGrid);

                // Each whole canvas, including the bottom label band, is laid out by hand and
                // rendered at 96 dpi into a frozen brush. The brushes keep canvas order, which is
                // the order the scroller receives.
                mDrawingBrush = new ImageBrush[mScrollGrid.Length];
                for (int i = 0; i < mScrollGrid.Length; i++)
                {
                    Size size = new Size(mScrollGrid[i].Width, mScrollGrid[i].Height);
                    mScrollGrid[i].InvalidateVisual();
                    mScrollGrid[i].Measure(size);
                    mScrollGrid[i].Arrange(new Rect(size));
                    mScrollGrid[i].UpdateLayout();

                    RenderTargetBitmap rtb = new RenderTargetBitmap((int)mScrollGrid[i].Width, (int)mScrollGrid[i].Height, 96, 96, PixelFormats.Pbgra32);
                    rtb.Render(mScrollGrid[i]);
                    rtb.Freeze();
                    ImageBrush myBrush = new ImageBrush(rtb);
                    myBrush.Freeze();
                    mDrawingBrush[i] = myBrush;
                }

                // The scroller gets the images together with the control's size and the label
                // width from GetLabelWidth.
                mGraphScroller.SetRectangleArray(mDrawingBrush, this.ActualWidth, this.ActualHeight, mLabelWidth);
            }
            catch (Exception)
            {
                // Errors are only logged; SetRectangleArray is then not reached for this data.
                TTLogger.Log("Exception inf overview graph Set min max data");
            }
            finally
            {

                // The indicator is stopped on its dispatcher, also after the empty-data return or
                // an exception; the handler above then shows the scroller again when the indicator
                // reports the change.
                this.Dispatcher.Invoke(new Action(() => InnerLoadingIndicator.Running = false));
            }
        }
        /// <summary>
        /// Plots one series into the canvases; minmin is the value at the bottom edge and range the
        /// drawn span, both from the caller. An empty list draws nothing, and errors are logged
        /// with their message.
        /// </summary>
        private void SetData(SortedList<DateTime, double> values, Color kleur, double minmin, double range, Grid[] mDrawingRect)
        {
            try
            {
                if (values.Count == 0) return;
                switch (mType)
                {
                    // Line graphs join consecutive points, with each point in the centre of its
                    // day column in the canvas that holds its day. With width 700 and 7 days per
                    // canvas, day 9 goes in canvas 1, column 2, at x = 2*100 + 50 = 250.
                    case TTGraph.TYPE_LINE:
                        
                        Point? firstPoint=null;
                        int dikte = 3;

                        SolidColorBrush brush = new SolidColorBrush(kleur);
                        int prevday = 0;
                        int prevcanvaspos = 0;
                        for (int i = 0; i < values.Count; i++)
                        {
                            double xpos = 0;
                            DateTime d = values.Keys[i];
                            d = d.Date;
                            // The day index counts whole days from mStartDate using only the date
                            // part, and canvaspos is the canvas that holds that day.
                            int day = (int)d.Subtract(mStartDate).TotalDays;
                            int canvaspos = day / mPointCount;
                            xpos = (day % mPointCount) * this.ActualWidth / mPointCount + this.ActualWidth / ((mPointCount * 2.0));
                            double xpos2 = day * this.ActualWidth / mPointCount + this.ActualWidth / ((mPointCount * 2.0));
                            double ypos = 0;

                            double waarde = values.Values[i] - minmin;
                            // Here ypos counts up from the bottom; it is flipped to screen y as
                            // Height - ypos when a line is drawn.
                            ypos = mDrawingRect[canvaspos].Height * waarde / range;
                            Point p = new Point(xpos, ypos);
                            // The first point only starts the path; each later point draws a
                            // segment back to the previous one.
                            if (firstPoint != null)
                            {

                                Line l = new Line();
                                l.X2 = xpos;
                                l.Y2 = ((mDrawingRect[canvaspos].Height) - ypos);
                                // When a segment crosses canvases, the current point is moved into
                                // the previous canvas's coordinates by adding one width per canvas
                                // crossed. The straight line y = a*x + b through both points is
                                // then cut at each canvas edge: the end of the previous canvas,
                                // every whole canvas between, and the current one from x = 0.
                                if (prevcanvaspos != canvaspos)
                                {
                                    int disp = canvaspos - prevcanvaspos;
                                    Point p2 = new Point(xpos + this.ActualWidth * disp, ypos);
                                    // Example: previous point at x 650, height 40 in canvas 0, and
                                    // current point at x 50, height 60 in canvas 1. Then p2.X =
                                    // 750, a = 0.2 and b = -90, so both pieces meet at height 50
                                    // on the shared edge.
                                    double a = (p2.Y - firstPoint.Value.Y) / (p2.X - firstPoint.Value.X);
                                    double b = firstPoint.Value.Y - a * firstPoint.Value.X;
                                    double c = p2.Y - a * p2.X;
                                    Line lEnd = new Line();
                                    lEnd.X1 = firstPoint.Value.X;
                                    lEnd.X2 = this.ActualWidth;
                                    lEnd.Y1 = ((mDrawingRect[prevcanvaspos].Height) - firstPoint.Value.Y);
                                    lEnd.Y2 = ((mDrawingRect[prevcanvaspos].Height) - (a * this.ActualWidth + b));
                                    lEnd.Stroke = brush;
                                    lEnd.StrokeDashArray = GetLineStrokeDashArray(day, prevday);
                                    lEnd.StrokeThickness = dikte;
                                    mDrawingRect[prevcanvaspos].Children.Add(lEnd);
                                    // Canvases skipped entirely get a full-width piece; for canvas
                                    // prevcanvaspos + j, the line's x runs from j widths to j + 1
                                    // widths.
                                    for (int j = 1; j < disp; j++)
                                    {
                                        Line lMid = new Line();
                                        lMid.X1 = 0;
                                        lMid.X2 = this.ActualWidth;
                                        lMid.Y1 = ((mDrawingRect[prevcanvaspos + j].Height) - (a * this.ActualWidth * j + b));
                                        lMid.Y2 = ((mDrawingRect[prevcanvaspos + j].Height) - (a * this.ActualWidth * (j + 1) + b));
                                        lMid.Stroke = brush;
                                        lMid.StrokeDashArray = GetLineStrokeDashArray(day, prevday);
                                        lMid.StrokeThickness = dikte;
                                        mDrawingRect[prevcanvaspos + j].Children.Add(lMid);
                                    }
                                    l.X1 = 0;
                                    l.Y1 = ((mDrawingRect[canvaspos].Height) - (a * (disp * this.ActualWidth) + b));
                                }
                                else
                                {
                                    l.X1 = firstPoint.Value.X;
                                    l.Y1 = ((mDrawingRect[canvaspos].Height) - firstPoint.Value.Y);
                                }
                                l.Stroke = brush;
                                l.StrokeThickness = dikte;
                                // The segment is dashed when the previous point is not the day
                                // before, so days without data lie between them; every piece of a
                                // crossing segment follows the same rule.
                                l.StrokeDashArray = GetLineStrokeDashArray(day, prevday);
                                mDrawingRect[canvaspos].Children.Add(l);
                            }
                            // This point, its day and its canvas are kept as the start of the next
                            // segment.
                            firstPoint = p;
                            prevday = day;
                            prevcanvaspos = canvaspos;
                        }
                        break;
                    // Block and on/off graphs draw one bar per value, aligned to the bottom of its
                    // day column, with a height in proportion to the value above minmin.
                    case TTGraph.TYPE_BLOCK:
                    case TTGraph.TYPE_ONOFF:
                        // Each day column is split into 24 parts. The bar takes 20 of them, or 16
                        // when a canvas holds more than 10 days, and is centred by putting half of
                        // the rest on its left. At width 700 with 7 days, a column is 100 px, the
                        // bar 83.3 px and the left gap 8.3 px.
                        double width=20;
                        if (mPointCount > 10)width = 16;
                        double breedte = width * this.ActualWidth / (mPointCount * 24);
                        double beginposopere = ((24 - width) / 2) * this.ActualWidth / (mPointCount * 24);
                        // All bars share this brush; the colour argument is only used by line
                        // graphs.
                        SolidColorBrush yellow = new SolidColorBrush(Color.FromArgb(255, 122, 180, 197));
                        for (int i=0;i<values.Count;i++)
                        {
                            double xpos = 0;
                            
                            DateTime d = values.Keys[i];
                            d = d.Date;
                            int day = (int)d.Subtract(mStartDate).TotalDays;
                            int canvaspos = day / mPointCount;
                            
                            xpos = (day % mPointCount) * this.ActualWidth / mPointCount + beginposopere;

                            double ypos = 0;

                            //minmin is te winnen van het begin vd rectangle

                            double waarde = values.Values[i] - minmin;
                            ypos = mDrawingRect[canvaspos].Height * waarde / range;
                            
                            Grid g = new Grid();
                            g.Height = ypos;
                            // The left margin places the bar in its column inside the left-aligned
                            // drawing grid.
                            g.Margin = new Thickness(xpos, 0, 0, 0);
                            g.Background = yellow;
                            g.Width = breedte;
                            g.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            g.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                            mDrawingRect[canvaspos].Children.Add(g);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                TTLogger.Log("Exception inf overview graph Set data: "+e.Message);
            }
            
        }
        /// <summary>
        /// Returns an empty, solid pattern when the two days are exactly one apart, and otherwise
        /// dashes of 2 on and 1 off, measured in multiples of the stroke thickness.
        /// </summary>
        private DoubleCollection GetLineStrokeDashArray(int dayoffset,int prevdayoffset)
        {
            if ((dayoffset - prevdayoffset) == 1) return new DoubleCollection();
            else
            {
                DoubleCollection d = new DoubleCollection(2);
                d.Add(2);
                d.Add(1);
                return d;
            }
        }

        /// <summary>
        /// Removes every Label and Line that sits directly in mLayoutRoot, not only those added by
        /// AddLineAndLableToLayoutRoot, so no other labels or lines placed there survive a redraw.
        /// </summary>
        protected void ClearLinesAndLabelsFromLayoutRoot()
        { 
            // remove any lines from the dynamically generated lines from the layoutroot.children list
            // this way, when we re-create the lines, we don't get duplicates and we don't get old weird lines any more
            List<System.Windows.Controls.Label> oldLabelList= mLayoutRoot.Children.OfType<System.Windows.Controls.Label>().ToList();
            // The matches are first copied to a list, because removing children while enumerating
            // the live collection would invalidate the enumeration.
            foreach (System.Windows.Controls.Label lineToRemove in oldLabelList)
                mLayoutRoot.Children.Remove(lineToRemove);

            List<System.Windows.Shapes.Line> oldLineList = mLayoutRoot.Children.OfType<System.Windows.Shapes.Line>().ToList();
            foreach (System.Windows.Shapes.Line lineToRemove in oldLineList)
                mLayoutRoot.Children.Remove(lineToRemove);
        }
        /// <summary>
        /// Draws one fixed tick from x to the graph's left edge at height y, with a label to its
        /// left. With lineStart -48, the label starts 48 px left of the control, is at least 48 px
        /// wide and right-aligns its text against the tick. Its top sits lblHeight + 5 = 20 px
        /// above the line, so y 183.3 gives a top margin of 163.3.
        /// </summary>
        protected void AddLineAndLableToLayoutRoot(double x, double y, SolidColorBrush brush, string text)
        {
            try
            {
                System.Windows.Shapes.Line l = new System.Windows.Shapes.Line();
                l.X1 = x;
                l.Y1 = y;
                l.X2 = 0;
                l.Y2 = y;
                l.Stroke = brush;
                l.StrokeThickness = 1;
                mLayoutRoot.Children.Add(l);
                Label lbl = new Label();
                lbl.Content = text;
                lbl.Foreground = brush;
                lbl.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                lbl.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                lbl.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                lbl.MinWidth = Math.Abs(x);
                lbl.Margin = new Thickness(-1 * Math.Abs(lineStart), y - (lblHeight + 5), 0, 0);
                mLayoutRoot.Children.Add(lbl);
            }
            catch (Exception e)
            {
                // The exception is logged without its message.
                TTLogger.Log("Exception in overview graph while adding line");
            }
        }

        #endregion

        /***********************************************************
         *  Methodes for the scrolling of the graph (interface-stuff)
         ***********************************************************/

        #region Scrollen
        
        public void SetPrevDates(DateTime firstdispDate, DateTime lastdispDate, bool fixedDate)
        {
            // offset is the position before scrolling. When the date is not fixed and the last
            // shown day is today or later, the view jumps to the end; otherwise it scrolls to
            // firstdispDate.
            try
            {
                double offset = mGraphScroller.viewer.HorizontalOffset;
                if (!fixedDate && !(lastdispDate.CompareTo(DateTime.Now.Date) < 0))
                    ShowLastDate();
                else
                    ShowDate(firstdispDate);

                // When scrolling leaves the offset unchanged, the handler is called directly so
                // DateChanged is still raised for the current view.
                if (offset == mGraphScroller.viewer.HorizontalOffset) mGraphScroller_GraphScrollerChanged(offset);
            }
            catch (Exception e)
            {
                TTLogger.Log("Exception in overview graph while setting previous date ");
            }
        }

        /// <summary>
        /// Turns a scroll offset into visible dates: the end day lies offset / mWidthPerDay - 1
        /// days after mStartDate, and the start day one control width earlier. Both are cut to
        /// whole days, moving to the next day only from 13:00 on. With 100 px per day and width
        /// 700, offset 1400 gives days 7 to 13 after mStartDate.
        /// </summary>
        public virtual void  mGraphScroller_GraphScrollerChanged(double offset)
        {
            try
            {
                // Nothing happens until a derived class sets mWidthPerDay, which also avoids
                // dividing by zero.
                if (mWidthPerDay == 0) return;
                DateTime newend = mStartDate.AddDays((offset / mWidthPerDay) - 1);
                if (newend.TimeOfDay.Hours > 12) newend = newend.AddDays(1).Date;
                else newend = newend.Date;

                offset = offset - this.ActualWidth;
                DateTime newstart = mStartDate.AddDays(offset / mWidthPerDay);
                if (newstart.TimeOfDay.Hours > 12) newstart = newstart.AddDays(1).Date;
                else newstart = newstart.Date;

                // The text comes from the derived GetDateText; the base version returns an empty
                // string.
                string dateText = GetDateText(newstart, newend);
                mLastStart = newstart;
                mLastEnd = newend;
                if (DateChanged != null)
                {
                    if (mPointCount == 7)
                        DateChanged(dateText, newstart, newend, 2);
                    else
                        DateChanged(dateText, newstart, newend, 3);
                }
            }
            catch (Exception e)
            {
                TTLogger.Log("Exception in overview graph scroller changed ");
            }
        }

        /// <summary>
        /// Empty in the base; derived graphs may override it.
        /// </summary>
        public virtual void SetDates(DateTime endDate, DateTime startDate)
        {
        }
        
        public virtual void ShowLastDate()
        {
            // Scrolls to the far right, where the last canvas holds the newest days.
            mGraphScroller.ScrollToEnd();
        }

        /// <summary>
        /// Computes the offset that the scroll handler reads back as firstDate: days from
        /// mStartDate times mWidthPerDay, plus one control width. It is clamped to at most
        /// ScrollableWidth minus one width and then to at least one width, so the lower clamp wins
        /// on a short range. Nine days at 100 px with width 700 give 1600.
        /// </summary>
        public virtual void ShowDate(DateTime firstDate)
        {
            double offset = firstDate.Subtract(mStartDate).TotalDays * mWidthPerDay;
            offset = offset + this.ActualWidth;
            if (offset > mGraphScroller.viewer.ScrollableWidth-this.ActualWidth) 
                offset = mGraphScroller.viewer.ScrollableWidth - this.ActualWidth;
            if (offset < this.ActualWidth) offset = this.ActualWidth;

            mGraphScroller.viewer.ScrollToHorizontalOffset(offset);
        }

        /// <summary>
        /// Hooks for derived graphs: the text sent with DateChanged, the label width handed to the
        /// scroller, and the date labels drawn into each canvas before the series.
        /// </summary>
        protected virtual string GetDateText(DateTime begin,DateTime end)
        { return ""; }
        protected virtual double GetLabelWidth()
        { return 0; }
        protected virtual void DrawLabels(Grid[] scrollgrid, Grid[] drawgrid)
        { }
        #endregion

        #region odds and ends
        public void ShowLoadingIndicator()
        {
            // Setting Running hides the scroller through the handler above until SetData ends;
            // before an indicator is set, this does nothing.
            if (InnerLoadingIndicator!=null)InnerLoadingIndicator.Running = true; ;
        }
        #endregion
    }
    /***********************************************************
     *  XAML.CS
     ***********************************************************/

    public partial class SatinBlackExactGraph : ExactGraph
    {
        /// <summary>
        /// Wires the controls created by InitializeComponent into the base fields and sets the same
        /// sizes and brushes as BuildLayout. InitializeComponent has to run first, because
        /// graphScroller, LayoutRoot and LoadingIndicator only exist after it.
        /// </summary>
        public SatinBlackExactGraph()
        {
            InitializeComponent();

            // This line assigns the field directly, not through the GraphScroller property, so it
            // subscribes nothing to GraphScrollerChanged by itself.
            mGraphScroller = graphScroller;
            mLayoutRoot = LayoutRoot;
            lblHeight = 15;
            lineStart = -48;
            btnHeight = 32;
            // Same resource lookup and freezing as in BuildLayout.
            mLabelBrush = (ImageBrush)FindResource("labelBrush");
            mLabelBrush.Freeze();
            mLabelTextBrush = new SolidColorBrush(Colors.White);
            mLabelTextBrush.Freeze();
            mLabelBorderBrush = (GradientBrush)FindResource("borderBrush");
            mLabelBorderBrush.Freeze();
            mLijnBrush = new SolidColorBrush(Color.FromArgb(255, 200, 200, 200));
            mLijnBrush.Freeze();

            InnerLoadingIndicator = LoadingIndicator;
        }
    }
}
