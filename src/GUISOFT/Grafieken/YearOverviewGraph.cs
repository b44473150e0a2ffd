/*
 * Draws a WPF year-overview graph with one column per calendar month. SetDates widens the
 * requested range to whole months covering at least a year. SetData then finds the value range,
 * picks gridline steps, draws month labels, year shading and the data, and renders it all into a
 * frozen bitmap for the GraphScroller. ShowDate and mGraphScroller_GraphScrollerChanged map
 * between scroll offsets and months through mWidthPerDay, which DrawLabels sets. Month buttons
 * report a month number through MonthButtonClicked. Failures are caught and logged.
 */
using be.cyladex.logger;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace GUISOFT.Grafieken
{
    /// <summary>
    /// One visible view width always stands for 12 months, because mPointCount is 12.
    /// </summary>
    public class YearOverviewGraph : OverviewGraph
    {
        #region Components
        protected Button btnJan;
        protected Button btnFeb;
        protected Button btnMar;
        protected Button btnApr;
        protected Button btnMay;
        protected Button btnJun;
        protected Button btnJul;
        protected Button btnAug;
        protected Button btnSep;
        protected Button btnOct;
        protected Button btnNov;
        protected Button btnDec;
        #endregion

        /// <summary>
        /// Raised with the clicked month number, 1 for January through 12 for December.
        /// </summary>
        public event ButtonClickHandler MonthButtonClicked;

        public YearOverviewGraph()
        {
            // Set before the layout and buttons are built; later drawing divides the view width by
            // it to get one month's column width.
            mPointCount = 12;
            BuildLayout();
            // The buttons are added in calendar order, and each is wired to a handler that reports
            // its own month number.
            btnJan = AddButton(btnJan_Click);
            btnFeb = AddButton(btnFeb_Click);
            btnMar = AddButton(btnMar_Click);
            btnApr = AddButton(btnApr_Click);
            btnMay = AddButton(btnMay_Click);
            btnJun = AddButton(btnJun_Click);
            btnJul = AddButton(btnJul_Click);
            btnAug = AddButton(btnAug_Click);
            btnSep = AddButton(btnSep_Click);
            btnOct = AddButton(btnOct_Click);
            btnNov = AddButton(btnNov_Click);
            btnDec = AddButton(btnDec_Click);
        }

        #region overrides
        /// <summary>
        /// Widens the range to whole months: the start moves back to the 1st and the end forward to
        /// the last day of its month. The span is then grown until it covers at least 364 days.
        /// </summary>
        public override void SetDates(DateTime endDate, DateTime startDate)
        {
            try
            {
                mEndDate = endDate.Date;
                mStartDate = startDate.Date;

                while (mStartDate.Day != 1)
                    mStartDate = mStartDate.Subtract(new TimeSpan(1, 0, 0, 0));
                while (mEndDate.Day != DateTime.DaysInMonth(mEndDate.Year, mEndDate.Month))
                    mEndDate = mEndDate.AddDays(1);

                // For example, mid-March to early June first becomes 1 March to 30 June. The start
                // then steps back to 1 January, after which the end advances month by month to 31
                // December, a span of 364 days.
                while (mEndDate.Subtract(mStartDate).TotalDays < 364)
                {
                    // The start only moves back within its own year; once it reaches January, the
                    // range can only grow at the end.
                    if (mStartDate.Month > 1)
                        mStartDate = mStartDate.AddMonths(-1);
                    else
                    {
                        // AddMonths can land before the month's last day (30 June plus one month
                        // gives 30 July), so the walk below pushes it back to month end.
                        mEndDate = mEndDate.AddMonths(1);
                        while (mEndDate.Day != DateTime.DaysInMonth(mEndDate.Year, mEndDate.Month))
                            mEndDate = mEndDate.AddDays(1);
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions are swallowed after logging, so the dates stay as far as they got.
                TTLogger.Log("Exception in year overview graph while setting dates");
            }
        }

        /// <summary>
        /// Builds a label row with one column per month, from mStartDate to mEndDate, and adds it
        /// to scrollGrid. It also sets mWidthPerDay, the width of one month column, and adds light
        /// shaded bands to drawGrid to mark alternate years.
        /// </summary>
        protected void DrawLabels(Grid scrollGrid, Grid drawGrid)
        {
            try {
                int datumS = 0;
                DateTime datumI = mStartDate.Date;

                Grid grid = new Grid();
                grid.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                grid.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                grid.Height = btnHeight;
                grid.Width = scrollGrid.Width;
                grid.Margin = new Thickness(0);
                // datumS ends up as the number of months, which is also the column count.
                while (datumI.CompareTo(mEndDate) <= 0)
                {

                    ColumnDefinition col = new ColumnDefinition();

                    grid.ColumnDefinitions.Add(col);

                    Label lbl = new Label();
                    lbl.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                    lbl.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                    lbl.Background = mLabelBrush;
                    lbl.Foreground = mLabelTextBrush;
                    lbl.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                    lbl.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                    // The month is shown by its abbreviated name in the current culture.
                    lbl.Content = string.Format("{0:MMM}", datumI);
                    lbl.FontSize = 11;
                    lbl.BorderThickness = new Thickness(0, 0, 1, 0);
                    lbl.BorderBrush = mLabelBorderBrush;
                    lbl.Margin = new Thickness(0);
                    lbl.Padding = new Thickness(0);

                    grid.Children.Add(lbl);

                    Grid.SetColumn(lbl, datumS);

                    datumI = datumI.AddMonths(1);
                    datumS++;
                }

                scrollGrid.Children.Add(grid);

                DateTime actualDate = mStartDate.Date;
                int rectDate = 0;
                // When the range starts in January, that January gets no band; the first band
                // begins at the next January.
                if (actualDate.Month == 1)
                {
                    actualDate = actualDate.AddMonths(1);
                    rectDate++;
                }

                SolidColorBrush scb = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 240, 240, 240));
                scb.Freeze();

                // rectDate counts months from the start to the first band. For example, a March
                // start gives rectDate 10, the following January.
                while (actualDate.Month != 1)
                {
                    actualDate = actualDate.AddMonths(1);
                    rectDate++;
                }

                // mWidthPerDay is the width of one month column, despite its name; ShowDate and
                // the scroll handler rely on it.
                mWidthPerDay = drawGrid.Width / datumS;

                while (actualDate.CompareTo(mEndDate) < 0)
                {
                    double offset = mWidthPerDay * rectDate;
                    // Each band is one view width wide, which is 12 months, and is clipped at the
                    // drawing's right edge.
                    double width = offset + this.ActualWidth;

                    if (width > drawGrid.Width)
                        width = drawGrid.Width;

                    Grid rect = new Grid();
                    rect.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                    rect.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    rect.Margin = new Thickness(offset, 0, 0, 0);
                    rect.Width = width - offset;
                    rect.Background = scb;

                    drawGrid.Children.Add(rect);

                    // Bands sit 24 months apart, so every other year is shaded.
                    actualDate = actualDate.AddYears(2);
                    rectDate += 24;
                }
            }
            catch (Exception)
            {
                TTLogger.Log("Exception in year overview graph while drawing labels");
            }
        }

        /// <summary>
        /// One month is one twelfth of the visible width.
        /// </summary>
        protected override double GetLabelWidth()
        {
            return this.ActualWidth / 12;
        }

        /// <summary>
        /// Returns a single year, or "start - end" when the range spans two years. The text is also
        /// kept in mLastdateText.
        /// </summary>
        protected override string GetDateText(DateTime begin, DateTime end)
        {
            if (end.Year == begin.Year)
                mLastdateText = begin.Year.ToString();
            else
            {
                mLastdateText = begin.Year.ToString() + " - " + end.Year.ToString();
            }

            return mLastdateText;
        }

        /// <summary>
        /// Renders the whole graph into a bitmap. It finds the value range, adds 10% padding above
        /// and below, draws gridlines with labels, draws labels and year bands through DrawLabels,
        /// plots maximums in red and minimums in blue, then hands the frozen brush to
        /// GraphScroller. The finally block stops the loading indicator on every path, including
        /// the early no-data return.
        /// </summary>
        protected override void SetData(SortedList<DateTime, double> maximums, SortedList<DateTime, double> minimums)
        {
            try {
                mLabelWidth = GetLabelWidth();

                // With both lists empty, a "NO DATA AVAILABLE" label the size of the control is
                // rendered and passed on as the only rectangle.
                if (maximums.Count == 0 && minimums.Count == 0)
                {
                    ImageBrush[] arrayRec = new ImageBrush[1];

                    Grid drawingRectNoData = new Grid();
                    drawingRectNoData.Width = this.ActualWidth;
                    drawingRectNoData.Height = this.ActualHeight;

                    Label noData = new Label();
                    noData.Content = "NO DATA AVAILABLE";
                    noData.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    noData.VerticalAlignment = System.Windows.VerticalAlignment.Center;

                    drawingRectNoData.Children.Add(noData);

                    Size sizeNoData = new Size(drawingRectNoData.Width, drawingRectNoData.Height);
                    drawingRectNoData.InvalidateVisual();

                    drawingRectNoData.Measure(sizeNoData);
                    drawingRectNoData.Arrange(new Rect(sizeNoData));
                    drawingRectNoData.UpdateLayout();

                    RenderTargetBitmap bmpNoData = new RenderTargetBitmap((int)drawingRectNoData.Width,
                                                                   (int)drawingRectNoData.Height,
                                                                   96.0,
                                                                   96.0,
                                                                   PixelFormats.Pbgra32);

                    bmpNoData.Render(drawingRectNoData);
                    bmpNoData.Freeze(); // allow the rendering between threads (GUI -> here)

                    ImageBrush ib2 = new ImageBrush(bmpNoData);
                    ib2.Freeze();
                    arrayRec[0] = ib2;

                    // Keeps mWidthPerDay usable for scrolling even when DrawLabels never runs.
                    mWidthPerDay = sizeNoData.Width / 12;

                    GraphScroller.SetRectangleArray(arrayRec, this.ActualWidth, this.ActualHeight, mLabelWidth);
                    return;
                }

                int aantalMaanden = 0;

                DateTime actualdate = mStartDate.Date;

                // Counts months from mStartDate until passing mEndDate. For a January-to-December
                // range this gives 12.
                while (actualdate <= mEndDate)
                {
                    actualdate = actualdate.AddMonths(1);
                    aantalMaanden++;
                }

                Grid mDrawingRect = new Grid();
                // Scales width so that 12 months fill exactly one view width; 24 months would be
                // two view widths.
                mDrawingRect.Width = (this.ActualWidth * aantalMaanden) / mPointCount;
                mDrawingRect.Height = this.ActualHeight;

                Grid grid = new Grid();
                grid.Background = new SolidColorBrush(Colors.Transparent);
                grid.Width = mDrawingRect.Width;
                // The bottom btnHeight is left free for the month label row that DrawLabels adds.
                grid.Height = this.ActualHeight - btnHeight;
                grid.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                grid.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                grid.Margin = new Thickness(0);

                mDrawingRect.Children.Add(grid);

                // Despite their names, Maximum collects the smallest value and Minimum the largest
                // across both lists.
                double? Maximum = null;
                double? Minimum = null;
                foreach (double timeMax in maximums.Values)
                {
                    if (Maximum == null || timeMax < Maximum)
                        Maximum = timeMax;
                    if (Minimum == null || timeMax > Minimum)
                        Minimum = timeMax;
                }
                foreach (double timeMin in minimums.Values)
                {
                    if (Maximum == null || timeMin < Maximum)
                        Maximum = timeMin;
                    if (Minimum == null || timeMin > Minimum)
                        Minimum = timeMin;
                }

                // Block graphs, and ranges where all values are equal, use 0 as the lower bound.
                if (Minimum == Maximum || mType == TTGraph.TYPE_BLOCK)
                    Maximum = 0;

                // The int casts truncate, so 21.7 becomes 21 and -3.4 becomes -3.
                int MinMin = (int)Maximum;
                int MaxMax = (int)Minimum;

                if (mType == TTGraph.TYPE_LINE)
                {
                    // The lower bound is rounded down and the upper bound up to multiples of 10.
                    // Values from 21.4 to 24.8 give 20 and 30.
                    while (MinMin % 10 != 0)
                        MinMin--;
                    while (MaxMax % 10 != 0)
                        MaxMax++;

                    // Widens the span to at least 30. It lowers the bottom while it is above 0 and
                    // raises the top otherwise, so 20–30 becomes 10–30 and then 0–30.
                    while (MaxMax - MinMin < 30)
                    {
                        if (MinMin > 0)
                            MinMin -= 10;
                        else
                            MaxMax += 10;
                    }

                    // If the top value sits low within the rounded range and the bottom is still
                    // positive, the whole range shifts down by 10.
                    if ((MaxMax - 10) + (MaxMax - MinMin) / 10.0 > Minimum)
                    {
                        if (MinMin > 0)
                        {
                            MinMin -= 10;
                            MaxMax -= 10;
                        }
                    }

                    // The names are reused: Minimum now holds the rounded top and Maximum the
                    // rounded bottom.
                    Minimum = MaxMax;
                    Maximum = MinMin;
                }

                double range = (double)Minimum.Value - (double)Maximum.Value;
                // minmin, the value drawn at the bottom edge, sits one tenth of the span below the
                // lower bound. With bounds 0–30 it is -3.
                double minmin = (double)Maximum.Value - range / 10;

                // Non-line graphs never go below 0 at the bottom edge.
                if (mType != TTGraph.TYPE_LINE)
                {
                    if (minmin < 0)
                        minmin = 0;
                }

                // Adding one fifth makes the top edge one tenth above the upper bound. With bounds
                // 0–30, range becomes 36 and the top edge is 33.
                range += range / 5;

                // DrawLabels must run before the gridlines because it sets mWidthPerDay and adds
                // the label row and year bands.
                DrawLabels(mDrawingRect, grid);

                //remove previous borders
                this.Dispatcher.Invoke(new NullHandler(ClearLinesAndLabelsFromLayoutRoot));

                double linepos = 0;
                int tel = 0;

                // Divisors tried in order to split a power-of-ten step into 1, 1/2, 1/4, 1/10 and
                // finer steps.
                int[] N = { 1, 2, 4, 10, 20, 40, 100, 200, 400, 1000 };
                int n = 0;
                double res = 0;

                switch (mType)
                {
                    case TTGraph.TYPE_LINE:
                        double y;
                        // Temperature sensors get a gridline at every multiple of 10 between the
                        // rounded bounds.
                        if (mSensor.IsTempSensor())
                        {
                            for (int x = MinMin; x <= MaxMax; x += 10)
                            {

                                double xpos = lineStart;
                                // Maps a value to a y coordinate: minmin sits at the bottom of
                                // grid and minmin + range at the top, because WPF y grows
                                // downward.
                                double ypos = grid.Height - (grid.Height * (x - minmin) / range);
                                string text = mSensor.GetDisplayVal(x);

                                // Each gridline is drawn twice: a line and label in the layout
                                // root on the UI thread, and a Line inside grid so it is baked
                                // into the bitmap.
                                this.Dispatcher.Invoke(new AddLineToLayoutRootHandler(AddLineAndLableToLayoutRoot), xpos, ypos, mLijnBrush, text);

                                Line borderLine = new Line();
                                borderLine.X1 = 0;
                                borderLine.Y1 = ypos;
                                borderLine.X2 = grid.Width;
                                borderLine.Y2 = ypos;
                                borderLine.Stroke = mLijnBrush;
                                borderLine.StrokeThickness = 1;

                                grid.Children.Add(borderLine);
                            }
                        }
                        else
                        {
                            // The base step is 10 raised to the truncated log10 of range, and is
                            // at least 10. A range of 36 gives 10.
                            y = (int)Math.Log10(range);
                            if (y <= 0)
                                y = 1;
                            y = (int)Math.Pow(10, y);

                            // Tries ever finer steps until at least three gridlines fit, or the
                            // divisors run out.
                            while (tel < 3 && n < N.Length)
                            {
                                res = y / N[n];
                                // linepos is the first multiple of res above minmin. With minmin
                                // -3 and res 10, -3 % 10 is -3, so linepos is 10.
                                linepos = minmin - (minmin % res) + res;
                                double pos = linepos;
                                tel = 0;
                                while (true)
                                {
                                    pos = linepos + (res * tel);
                                    // tel counts gridlines up to the top edge. With linepos 10,
                                    // res 10 and top 33, it stops at 3 (10, 20, 30), which ends
                                    // the outer loop.
                                    if (pos > (minmin + range))
                                    {
                                        break;
                                    }
                                    tel++;
                                }
                                n++;
                            }
                            // y now holds the chosen step, so the lines below sit at linepos,
                            // linepos + y, and so on.
                            y = res;

                            for (int x = 0; x < tel; x++)
                            {
                                double xpos = lineStart;
                                double ypos = grid.Height - (double)(grid.Height * (((double)linepos + (x * y)) - minmin) / range);
                                string text = mSensor.GetDisplayVal(linepos + (x * y));

                                this.Dispatcher.Invoke(new AddLineToLayoutRootHandler(AddLineAndLableToLayoutRoot), xpos, ypos, mLijnBrush, text);
                                Line borderLine = new Line();
                                borderLine.X1 = 0;
                                borderLine.Y1 = ypos;
                                borderLine.X2 = grid.Width;
                                borderLine.Y2 = ypos;
                                borderLine.Stroke = mLijnBrush;
                                borderLine.StrokeThickness = 1;

                                grid.Children.Add(borderLine);
                            }
                        }
                        break;

                    case TTGraph.TYPE_BLOCK:
                    case TTGraph.TYPE_ONOFF:
                        // On/off graphs label lines with "H"; block graphs use the sensor's unit.
                        string kind = "";

                        if (mType == TTGraph.TYPE_ONOFF)
                            kind = "H";
                        else
                            kind = mSensor.mUnit;

                        // Same step search as for line graphs; here minmin was clamped to 0 at the
                        // bottom.
                        y = (int)Math.Log10(range);
                        if (y <= 0)
                            y = 1;
                        y = (int)Math.Pow(10, y);

                        while (tel < 3 && n < N.Length)
                        {
                            res = y / N[n];
                            linepos = minmin - (minmin % res) + res;
                            double pos = linepos;
                            tel = 0;
                            while (true)
                            {
                                pos = linepos + (res * tel);
                                if (pos > (minmin + range))
                                {
                                    break;
                                }
                                tel++;
                            }
                            n++;
                        }
                        y = res;

                        for (int x = 0; x < tel; x++)
                        {
                            double xpos = lineStart;
                            double ypos = grid.Height - (double)(grid.Height * (((double)linepos + (x * y)) - minmin) / range);
                            // Block and on/off labels show the raw number with its suffix, not a
                            // value formatted by the sensor.
                            string text = "" + (linepos + (x * y)) + kind;

                            this.Dispatcher.Invoke(new AddLineToLayoutRootHandler(AddLineAndLableToLayoutRoot), xpos, ypos, mLijnBrush, text);
                            Line borderLine = new Line();
                            borderLine.X1 = 0;
                            borderLine.Y1 = ypos;
                            borderLine.X2 = grid.Width;
                            borderLine.Y2 = ypos;
                            borderLine.Stroke = mLijnBrush;
                            borderLine.StrokeThickness = 1;

                            grid.Children.Add(borderLine);
                        }
                        break;
                }

                // Both series share the same minmin and range, so they plot on one scale.
                SetData(maximums, Colors.Red, minmin, range, grid);
                SetData(minimums, Colors.Blue, minmin, range, grid);

                // The drawing is not in the visual tree, so it must be measured and arranged by
                // hand before it can be rendered.
                Size mDrawingSize = new Size(mDrawingRect.Width, mDrawingRect.Height);
                mDrawingRect.Measure(mDrawingSize);
                mDrawingRect.Arrange(new Rect(mDrawingSize));

                // The bitmap uses 96 DPI, so its pixel size matches the layout size in
                // device-independent units.
                RenderTargetBitmap bmp = new RenderTargetBitmap((int)mDrawingRect.Width,
                                                               (int)mDrawingRect.Height,
                                                               96.0,
                                                               96.0,
                                                               PixelFormats.Pbgra32);

                bmp.Render(mDrawingRect);
                bmp.Freeze(); // allow the rendering between threads (GUI -> here)

                ImageBrush ib = new ImageBrush(bmp);
                ib.Freeze();

                // After the image is set, the view scrolls to the end, which shows the latest
                // months.
                GraphScroller.SetRectangle(ib, mDrawingRect.Width, this.ActualHeight, mLabelWidth);
                GraphScroller.ScrollToEnd();
            } catch (Exception) {
                TTLogger.Log("Exception in year overview graph while setting minmax data");
            } finally {
                // Runs through the dispatcher because SetData may run off the UI thread.
                this.Dispatcher.Invoke(new Action(() => InnerLoadingIndicator.Running = false));
            }
        }

        /// <summary>
        /// Plots one series into grid, which is passed in as mDrawingRect. A line graph joins
        /// points at column centers; block and on/off graphs draw bottom-aligned bars. An empty
        /// list draws nothing.
        /// </summary>
        private void SetData(SortedList<DateTime, double> values, Color kleur, double minmin, double range, Grid mDrawingRect)
        {
            try {
                if (values.Count == 0)
                    return;

                Point? previous = null;
                int thickness = 3;
                // lastX holds the month index of the previous point, and is used to spot gaps
                // between points.
                double lastX = -100;

                switch (mType)
                {
                    case TTGraph.TYPE_LINE:
                        SolidColorBrush scb = new SolidColorBrush(kleur);
                        scb.Freeze();

                        for (int x = 0; x < values.Count; x++)
                        {
                            double xpos = 0;
                            int tel = -1;
                            DateTime date = mStartDate.Date;
                            // tel becomes the month index of the key relative to mStartDate. With
                            // a 1 January start, a 15 March key gives 2.
                            while (date <= values.Keys[x].Date)
                            {
                                date = date.AddMonths(1);
                                tel++;
                            }

                            // Places the point in the middle of its month column: tel columns in,
                            // plus half a column.
                            xpos = tel * this.ActualWidth / mPointCount + this.ActualWidth / (mPointCount * 2);

                            double ypos = 0;

                            var dikte = values.Values[x] - minmin;
                            // Height above the bottom edge, in proportion to where the value falls
                            // between minmin and minmin + range.
                            ypos = mDrawingRect.Height * dikte / range;

                            var newpoint = new Point(xpos, ypos);
                            if (previous != null)
                            {
                                Line RectLine = new Line();
                                RectLine.X1 = previous.Value.X;
                                // Heights are turned into WPF y coordinates by subtracting them
                                // from the grid height.
                                RectLine.Y1 = mDrawingRect.Height - previous.Value.Y;
                                RectLine.X2 = xpos;
                                RectLine.Y2 = mDrawingRect.Height - ypos;
                                RectLine.Stroke = scb;
                                RectLine.StrokeThickness = thickness;

                                // A segment that skips one or more months is dashed (2 on, 1 off),
                                // so missing months show as gaps.
                                if (tel - lastX != 1)
                                {
                                    DoubleCollection doll = new DoubleCollection(2);
                                    doll.Add(2);
                                    doll.Add(1);
                                    RectLine.StrokeDashArray = doll;
                                }
                                mDrawingRect.Children.Add(RectLine);
                            }

                            previous = newpoint;

                            lastX = tel;
                        }
                        break;

                    case TTGraph.TYPE_BLOCK:
                    case TTGraph.TYPE_ONOFF:
                        // Each column is split into 24 parts. Because mPointCount is 12, bars take
                        // 16 of them.
                        double spaceBetween = 20;
                        if (mPointCount > 10)
                            spaceBetween = 16;
                        double width = (spaceBetween * this.ActualWidth) / (mPointCount * 24);
                        // Centers the bar: (24 − 16) / 2 = 4 parts of space on each side.
                        double offset = ((24 - spaceBetween) / 2 * this.ActualWidth) / (mPointCount * 24);

                        SolidColorBrush grijs = new SolidColorBrush(Color.FromArgb(255, 122, 180, 197));
                        grijs.Freeze();

                        for (int x = 0; x < values.Count; x++)
                        {
                            double xpos = 0;
                            int tel = -1;

                            DateTime date = mStartDate.Date;
                            while (date <= values.Keys[x].Date)
                            {
                                date = date.AddMonths(1);
                                tel++;
                            }

                            xpos = tel * this.ActualWidth / mPointCount + offset;

                            double height = 0;

                            var dikte = values.Values[x] - minmin;
                            // Bar height uses the same scale as the gridlines; with minmin clamped
                            // to 0, it grows from zero.
                            height = mDrawingRect.Height * dikte / range;

                            Grid rect = new Grid();
                            rect.Height = height;
                            rect.Margin = new Thickness(xpos, 0, 0, 0);
                            rect.Background = grijs;
                            rect.Width = width;

                            rect.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            // Bottom alignment makes bars grow upward from the baseline.
                            rect.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;

                            mDrawingRect.Children.Add(rect);
                        }
                        break;
                }
            } catch (Exception) {
                TTLogger.Log("Exception in year overview graph while set data");
            }
        }

        /// <summary>
        /// Scrolls so the month holding firstDate comes into view, unless it already lies within
        /// the last reported visible range.
        /// </summary>
        public override void ShowDate(DateTime firstDate)
        {
            try {
                if (mLastStart.CompareTo(firstDate) <= 0 && firstDate.CompareTo(mLastEnd) <= 0)
                    return;

                int ind = -1;

                DateTime actDate = mStartDate.Date;

                // ind ends as the number of month starts before firstDate, minus one. With a 1
                // January start, 10 March gives 2.
                while (actDate.CompareTo(firstDate) < 0)
                {
                    actDate = actDate.AddMonths(1);
                    ind++;
                }

                firstDate = actDate;

                double pos = ind * mWidthPerDay;

                // One view width is added, and the position is clamped between one view width and
                // the scrollable width minus one view width.
                pos += this.ActualWidth;
                if (pos > this.GraphScroller.viewer.ScrollableWidth - this.ActualWidth)
                    pos = this.GraphScroller.viewer.ScrollableWidth - this.ActualWidth;

                if (pos < this.ActualWidth)
                    pos = this.ActualWidth;

                GraphScroller.viewer.ScrollToHorizontalOffset(pos);
            } catch (Exception) {
                TTLogger.Log("Exception in year overview graph while showing date ");
            }
        }

        public override event DateChangedHandler DateChanged;
        /// <summary>
        /// Turns a scroll offset into the visible month range. offset is read as the right edge,
        /// and the start lies one view width (12 months) earlier.
        /// </summary>
        public override void mGraphScroller_GraphScrollerChanged(double offset)
        {
            // An offset of 0 is ignored and raises no event.
            if (offset == 0)
                return;

            // With mWidthPerDay 100 and view width 1200, offset 2400 gives last = start plus 23
            // months and start = start plus 12 months.
            DateTime last = mStartDate.AddMonths((int)(offset / mWidthPerDay - 1));
            offset -= this.ActualWidth;
            DateTime start = mStartDate.AddMonths((int)(offset / mWidthPerDay));

            string dateText = GetDateText(start, last);

            mLastStart = start;
            mLastEnd = last;

            // The end passed on is one month after the last visible month, so it is exclusive. The
            // range is also kept for ShowDate.
            if (DateChanged != null)
                DateChanged(dateText, start, last.AddMonths(1), 4);
        }
        #endregion

        #region buttons
        /// <summary>
        /// Each month handler raises MonthButtonClicked with its month number, and does nothing
        /// without subscribers.
        /// </summary>
        protected void btnDec_Click(object sender, RoutedEventArgs e)
        {
            if (MonthButtonClicked != null)
                MonthButtonClicked(12);
        }

        protected void btnNov_Click(object sender, RoutedEventArgs e)
        {
            if (MonthButtonClicked != null)
                MonthButtonClicked(11);
        }

        protected void btnOct_Click(object sender, RoutedEventArgs e)
        {
            if (MonthButtonClicked != null)
                MonthButtonClicked(10);
        }

        protected void btnSep_Click(object sender, RoutedEventArgs e)
        {
            if (MonthButtonClicked != null)
                MonthButtonClicked(9);
        }

        protected void btnAug_Click(object sender, RoutedEventArgs e)
        {
            if (MonthButtonClicked != null)
                MonthButtonClicked(8);
        }

        protected void btnJul_Click(object sender, RoutedEventArgs e)
        {
            if (MonthButtonClicked != null)
                MonthButtonClicked(7);
        }

        protected void btnJun_Click(object sender, RoutedEventArgs e)
        {
            if (MonthButtonClicked != null)
                MonthButtonClicked(6);
        }

        protected void btnMay_Click(object sender, RoutedEventArgs e)
        {
            if (MonthButtonClicked != null)
                MonthButtonClicked(5);
        }

        protected void btnApr_Click(object sender, RoutedEventArgs e)
        {
            if (MonthButtonClicked != null)
                MonthButtonClicked(4);
        }

        protected void btnMar_Click(object sender, RoutedEventArgs e)
        {
            if (MonthButtonClicked != null)
                MonthButtonClicked(3);
        }

        protected void btnFeb_Click(object sender, RoutedEventArgs e)
        {
            if (MonthButtonClicked != null)
                MonthButtonClicked(2);
        }

        protected void btnJan_Click(object sender, RoutedEventArgs e)
        {
            if (MonthButtonClicked != null)
                MonthButtonClicked(1);
        }
        #endregion
    }
}
