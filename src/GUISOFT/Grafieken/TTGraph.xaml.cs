/*
 * Shows a chart item's logged history in four stacked WPF views (a detailed day view, plus week,
 * month and year overviews), one visible at a time through a row of radio buttons. Once loaded,
 * RefreshData works out the item's log path and graph type, and SetData reads the daily, monthly
 * and full log files plus the interpreter's in-memory log lines of today, handing each series to
 * its view. The views report their shown interval back through DateChanged. That interval is kept
 * and handed to whichever view becomes visible next. The overview views' drill-down buttons move
 * that interval and switch the view.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using GUISOFT.Classes;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Threading;
using be.cyladex.logger;
using System.Windows.Input;
using Cyladex.SmartLogic;
using be.cyladex.nbtbase.classes;

namespace GUISOFT.Grafieken
{
    public class TTGraph : GUISOFT.PopUpPanels.PopUpPanel
    {
        /// <summary>
        /// Set by RefreshData, copied into each view's mType, and read by both file readers to pick
        /// how lines are parsed and how many series they give.
        /// </summary>
        public const int TYPE_LINE = 1;
        public const int TYPE_BLOCK = 2;
        public const int TYPE_ONOFF = 3;

        /// <summary>
        /// Values that the views pass as the last argument of DateChanged; mExactGraph_DateChanged
        /// maps each one to the view whose visibility it checks.
        /// </summary>
        public const int DAY = 1;
        public const int WEEK = 2;
        public const int MONTH = 3;
        public const int YEAR = 4;

        protected ExactGraph mExactGraph;
        protected MonthOverviewGraph mMonthGraph;
        protected WeekOverviewGraph mWeekGraph;
        protected YearOverviewGraph mYearGraph;
        protected Label lblInterval;

        /// <summary>
        /// Filled by SetData: the start is the first day in the daily log (or today when that log
        /// gives nothing), and the end is always today.
        /// </summary>
        public DateTime mStartDate;
        public DateTime mEndDate;

        protected RadioButton rdbYear;
        protected RadioButton rdbMonth;
        protected RadioButton rdbWeek;
        protected RadioButton rdbDay;

        /// <summary>
        /// The interval the visible view last reported, or the interval a drill-down button set,
        /// kept only as dates. It is handed to the next view that becomes visible.
        /// </summary>
        private DateTime mFirstDispDate;
        private DateTime mLastDispDate;
        /// <summary>
        /// Log path without suffix, set in RefreshData before the reader thread starts and read by
        /// SetData, which appends "-daily.log", "-monthly.log" or "-all.log".
        /// </summary>
        private string mBaseDir;

        /// <summary>
        /// True between a drill-down button click and the moment the target view becomes visible,
        /// so that view knows its dates came from a drill-down rather than a plain radio button
        /// switch.
        /// </summary>
        private bool mSpanButtonClicked = false;
        private int mGraphType;
        /// <summary>
        /// Set only when the item's function is 20. getDoubleSensorVal and the today-log filter in
        /// ReadDeviceFile read it.
        /// </summary>
        private Sensor mSensor = null;

        private SortedList<DateTime, double> mValues = new SortedList<DateTime, double>();

        protected Item mItem;

        /// <summary>
        /// Marks left clicks on the popup as handled, even for a popup built without an item.
        /// </summary>
        public TTGraph()
        {
            this.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(TTGraph_MouseLeftButtonDown);
        }

        /// <summary>
        /// The popup of a chart item (function 216, action 112), made by the window: the four
        /// views on top of each other, one shown at a time by its radio button, with the shown
        /// interval beside the buttons. It sits on the item's display rectangle, open from the
        /// start when the item says so, and reads its logs once laid out.
        /// </summary>
        public TTGraph(Item item) : this()
        {
            mItem = item;
            mExactGraph = new SatinBlackExactGraph();
            mWeekGraph = new WeekOverviewGraph();
            mMonthGraph = new MonthOverviewGraph();
            mYearGraph = new YearOverviewGraph();
            lblInterval = new Label();

            // All four views share one DateChanged handler; the opt argument tells it which view
            // is reporting.
            mExactGraph.DateChanged += mExactGraph_DateChanged;
            mWeekGraph.DateChanged += mExactGraph_DateChanged;
            mMonthGraph.DateChanged += mExactGraph_DateChanged;
            mYearGraph.DateChanged += mExactGraph_DateChanged;
            // Each view gets its own IsVisibleChanged handler, which passes the remembered
            // interval to it when it appears.
            mExactGraph.IsVisibleChanged += mExactGraph_IsVisibleChanged;
            mWeekGraph.IsVisibleChanged += mWeekGraph_IsVisibleChanged;
            mMonthGraph.IsVisibleChanged += mMonthGraph_IsVisibleChanged;
            mYearGraph.IsVisibleChanged += mYearGraph_IsVisibleChanged;
            // Drill-down chain: a month button on the year view opens the month view, a week
            // button on the month view opens the week view, and a day button on the week view
            // opens the day view.
            mYearGraph.MonthButtonClicked += mYearGraph_MonthButtonClicked;
            mMonthGraph.WeekButtonClicked += mMonthGraph_WeekButtonClicked;
            mWeekGraph.DayButtonClicked += mWeekGraph_DayButtonClicked;

            // Hidden, not collapsed: a view draws to its laid-out size while another is shown.
            // The 48 px margin holds the value labels the views draw left of themselves.
            UIElement[] graphs = { mExactGraph, mWeekGraph, mMonthGraph, mYearGraph };
            RadioButton[] buttons = { rdbDay = new RadioButton { Content = "Day" }, rdbWeek = new RadioButton { Content = "Week" },
                rdbMonth = new RadioButton { Content = "Month" }, rdbYear = new RadioButton { Content = "Year" } };
            StackPanel bar = new StackPanel { Orientation = Orientation.Horizontal };
            Grid area = new Grid { Margin = new Thickness(48, 0, 0, 0) };
            // The two arrays pair by index (Day with the exact view, Week, Month, Year), so their
            // orders must stay matched. graph is declared inside the loop so each delegate
            // captures its own view rather than the last one.
            for (int i = 0; i < graphs.Length; i++)
            {
                UIElement graph = graphs[i];
                graph.Visibility = Visibility.Hidden;
                buttons[i].Checked += delegate { graph.Visibility = Visibility.Visible; };
                buttons[i].Unchecked += delegate { graph.Visibility = Visibility.Hidden; };
                bar.Children.Add(buttons[i]);
                area.Children.Add(graph);
            }
            bar.Children.Add(lblInterval);
            // Checked only after the handlers are attached, so the exact view becomes visible.
            // Radio buttons sharing one parent panel uncheck each other, so checking any button
            // hides the previously shown view.
            rdbDay.IsChecked = true;
            DockPanel.SetDock(bar, Dock.Top);
            DockPanel panel = new DockPanel { Background = System.Windows.Media.Brushes.White };
            panel.Children.Add(bar);
            panel.Children.Add(area);
            Content = panel;

            // The popup is placed on a Canvas parent at the item's display rectangle and takes
            // that rectangle's size.
            Canvas.SetLeft(this, item.mDisplayRect.X);
            Canvas.SetTop(this, item.mDisplayRect.Y);
            Width = item.mDisplayRect.Width;
            Height = item.mDisplayRect.Height;
            Visibility = item.mDefaultOpen ? Visibility.Visible : Visibility.Hidden;
            // Data is read on Loaded, not in the constructor, so the views exist in the tree when
            // the loading indicators and data are set.
            Loaded += delegate { RefreshData(); };
        }

        /// <summary>
        /// Marking the click handled stops it bubbling to the elements behind the popup.
        /// </summary>
        protected void TTGraph_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Any view can raise DateChanged, including hidden ones whose dates were just set. Only
        /// the visible view's report is kept, so a hidden view cannot overwrite the label or the
        /// remembered interval. An opt outside DAY..YEAR skips the check and is always taken.
        /// </summary>
        protected void mExactGraph_DateChanged(string dateTime, DateTime first, DateTime last, int opt)
        {
            try
            {
                switch (opt)
                {
                    case DAY:
                        if (mExactGraph.Visibility != System.Windows.Visibility.Visible) return;
                        break;

                    case WEEK:
                        if (mWeekGraph.Visibility != System.Windows.Visibility.Visible) return;
                        break;

                    case MONTH:
                        if (mMonthGraph.Visibility != System.Windows.Visibility.Visible) return;
                        break;

                    case YEAR:
                        if (mYearGraph.Visibility != System.Windows.Visibility.Visible) return;
                        break;
                }

                lblInterval.Content = dateTime;
                // Only the dates are kept. The time of day is dropped so later AddDays and
                // AddMonths steps land on midnight.
                mFirstDispDate = first.Date;
                mLastDispDate = last.Date;
            }
            catch (Exception) 
            { TTLogger.Log("exception in graph date changed");  } 
        }

        protected void mYearGraph_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            // Visibility is the view's own setting. IsVisible also needs every ancestor to be
            // shown, so nothing is handed over while the popup itself is hidden.
            if (mYearGraph.Visibility == System.Windows.Visibility.Visible && mYearGraph.IsVisible)
            {
                mYearGraph.SetPrevDates(mFirstDispDate, mLastDispDate, mSpanButtonClicked);
                // Cleared at once, so a later plain radio button switch passes false.
                mSpanButtonClicked = false;
            }
        }

        /// <summary>
        /// Same handover as for the year view: remembered interval plus drill-down flag, then the
        /// flag is cleared.
        /// </summary>
        protected void mMonthGraph_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (mMonthGraph.Visibility == System.Windows.Visibility.Visible && mMonthGraph.IsVisible)
            {
                mMonthGraph.SetPrevDates(mFirstDispDate, mLastDispDate, mSpanButtonClicked);
                mSpanButtonClicked = false;
            }
        }

        /// <summary>
        /// Same handover for the week view.
        /// </summary>
        protected void mWeekGraph_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (mWeekGraph.Visibility == System.Windows.Visibility.Visible && mWeekGraph.IsVisible)
            {
                mWeekGraph.SetPrevDates(mFirstDispDate, mLastDispDate, mSpanButtonClicked);
                mSpanButtonClicked = false;
            }
        }

        /// <summary>
        /// Same handover for the day view. Drill-downs from the week view arrive here.
        /// </summary>
        protected void mExactGraph_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (mExactGraph.Visibility == System.Windows.Visibility.Visible && mExactGraph.IsVisible)
            {
                mExactGraph.SetPrevDates(mFirstDispDate, mLastDispDate, mSpanButtonClicked);
                mSpanButtonClicked = false;
            }
        }

        /// <summary>
        /// index is 1-based relative to the remembered first date. For example, index 3 moves the
        /// first date two months on, and the last date becomes one year after that new first date.
        /// The fields and flag are set before the radio button is checked, because checking it
        /// makes the month view visible and its handler reads them.
        /// </summary>
        protected void mYearGraph_MonthButtonClicked(int index)
        {
            mFirstDispDate = mFirstDispDate.AddMonths(index - 1);
            mLastDispDate = mFirstDispDate.AddYears(1);
            mSpanButtonClicked = true;
            rdbMonth.IsChecked = true;
        }

        /// <summary>
        /// index 2 moves the first date 7 days on, and the last date becomes 42 days (six weeks)
        /// after it. The fields are set before switching to the week view, as above.
        /// </summary>
        protected void mMonthGraph_WeekButtonClicked(int index)
        {
            mFirstDispDate = mFirstDispDate.AddDays((index-1) * 7);
            mLastDispDate = mFirstDispDate.AddDays(7*6);
            mSpanButtonClicked = true;
            rdbWeek.IsChecked = true;
        }

        /// <summary>
        /// index 4 moves the first date 3 days on, and the last date becomes 7 days after it. The
        /// fields are set before switching to the day view.
        /// </summary>
        protected void mWeekGraph_DayButtonClicked(int index)
        {
            mFirstDispDate = mFirstDispDate.AddDays(index -1);
            mLastDispDate = mFirstDispDate.AddDays(7);
            mSpanButtonClicked = true;
            rdbDay.IsChecked = true;
        }

        /// <summary>
        /// Resolves the item's chart address to a log path and a graph type, configures the four
        /// views, shows their loading indicators, and starts SetData on a background thread. It
        /// does nothing when graphics are disabled in the workspace settings or the interpreter has
        /// an empty log directory. Any exception is logged and the views keep their indicators.
        /// </summary>
        public override void RefreshData()
        {
            if (!WorkspaceContext.Current.CurrentSettings.EnableGraphics)
                return;

            try
            {
                byte cent, fnc;
                short nr;

                var adr = this.mItem.GetChartAddress();

                cent = adr.Centrale;
                fnc = adr.mFnc;
                nr = adr.mNr;

                // Centrale 0 means the first interpreter in mLogInterpreters' key order.
                if (cent == 0)
                    cent = (byte)mWindow.mLogInterpreters.Keys[0];

                if (mWindow.mLogInterpreters[cent].mLogDir == "")
                    return;

                // Function 20 items are sensors and need their Sensor entry. Without one the
                // method stops before any view is touched.
                if (fnc == 20)
                {
                    //---sensoren---
                    if (!mItem.mInstallation.mSensors.ContainsKey(adr))
                        return;
                    mSensor = mItem.mInstallation.mSensors[adr];
                    // Pulse counters and daily varying meters draw as blocks; every other sensor
                    // type, listed or not, draws as a line.
                    switch (mSensor.mType)
                    {
                        case Sensor.TYPE_TEMPERATURE_SENSOR:
                        case Sensor.TYPE_LIGHT_SENSOR_U:
                        case Sensor.TYPE_LIGHT_SENSOR_NU:
                        case Sensor.TYPE_LIGHT_SENSOR_UV:
                        case Sensor.TYPE_TEMPERATURE_SENSOR_485:
                            mGraphType = TTGraph.TYPE_LINE;
                            break;
                        case Sensor.TYPE_PULSE_COUNTER:
                        case Sensor.TYPE_DAILY_VARYING_ANALOG_METER:
                            mGraphType = TTGraph.TYPE_BLOCK;
                            break;
                        default:
                            mGraphType = TTGraph.TYPE_LINE;
                            break;
                    }
                    mExactGraph.mType = mGraphType;
                    mMonthGraph.mType = mGraphType;
                    mWeekGraph.mType = mGraphType;
                    mYearGraph.mType = mGraphType;
                    mExactGraph.mSensor = mSensor;
                    mWeekGraph.mSensor = mSensor;
                    mMonthGraph.mSensor = mSensor;
                    mYearGraph.mSensor = mSensor;
                }
                else
                {
                    //---relais & vsb---
                    mGraphType = TTGraph.TYPE_ONOFF;
                    mExactGraph.mType = mGraphType;
                    mMonthGraph.mType = mGraphType;
                    mWeekGraph.mType = mGraphType;
                    mYearGraph.mType = mGraphType;
                    mExactGraph.mFunction = fnc;
                }

                // Gives for example logDir\devices\20\1-5 for centrale 1, function 20, number 5.
                // The resolved centrale is used here, not a raw 0.
                mBaseDir = mWindow.mLogInterpreters[cent].mLogDir + @"\devices\" + fnc.ToString() + @"\" + cent.ToString() + @"-" + nr.ToString();

                // The indicators are shown before the thread starts, so they are up while the
                // files are read.
                mMonthGraph.ShowLoadingIndicator();
                mWeekGraph.ShowLoadingIndicator();
                mYearGraph.ShowLoadingIndicator();
                mExactGraph.ShowLoadingIndicator();


                // IsBackground lets the process exit without waiting for this thread. The thread
                // is single-threaded apartment.
                Thread t = new Thread(new ThreadStart(SetData));
                t.SetApartmentState(System.Threading.ApartmentState.STA);
                t.Name = "Graph, set Data";
                t.IsBackground = true;
                t.Start();

            }
            catch (Exception) { TTLogger.Log("Graph Exception in refresh data"); }
        }

        /// <summary>
        /// Runs on the thread started by RefreshData. Dispatcher.CurrentDispatcher there is a
        /// dispatcher for this new thread; the reading and the hand-off to the views run inside its
        /// Invoke, and then InvokeShutdown ends that dispatcher.
        /// </summary>
        private void SetData()
        {
            var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

            dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    SortedList<DateTime, double>[] sArray = ReadOverviewFile(mBaseDir + "-daily.log");
                    // A missing, short or empty daily log becomes two empty series and a start
                    // date of today, so the views still get a valid range and an array with two
                    // entries.
                    if (sArray == null || sArray[0].Count == 0)
                    {
                        sArray = new SortedList<DateTime, double>[] { new SortedList<DateTime, double>(), new SortedList<DateTime, double>() };
                        mStartDate = DateTime.Now.Date;
                    }
                    else
                        mStartDate = sArray[0].Keys[0].Date;

                    mEndDate = DateTime.Now.Date;
                    // SetDates takes the end date first and the start date second.
                    mExactGraph.SetDates(mEndDate, mStartDate);
                    mMonthGraph.SetDates(mEndDate, mStartDate);
                    mWeekGraph.SetDates(mEndDate, mStartDate);
                    mYearGraph.SetDates(mEndDate, mStartDate);

                    // The daily log feeds both the month and the week view; the year view gets the
                    // monthly log instead.
                    mMonthGraph.SetData(sArray);
                    mWeekGraph.SetData(sArray);

                    SortedList<DateTime, double>[] sArray2 = ReadOverviewFile(mBaseDir + "-monthly.log");
                    if (sArray2 == null)
                        sArray2 = new SortedList<DateTime, double>[] { new SortedList<DateTime, double>(), new SortedList<DateTime, double>() };
                    mYearGraph.SetData(sArray2);

                    // ReadDeviceFile can return null when it finds no lines at all, and that null
                    // is passed on to the exact view.
                    SortedList<DateTime, double> sArray3 = ReadDeviceFile(mBaseDir + "-all.log");
                    mExactGraph.SetData(sArray3);
                }
                catch (Exception ex) { TTLogger.Log("Graph Exception in set data msg:" + ex.Message); }
            }), null);
            dispatcher.InvokeShutdown();
        }

        /// <summary>
        /// Reads a daily or monthly overview log as lines of epoch milliseconds and values
        /// separated by ';'. It returns two series for line graphs (columns 1 and 2), one for block
        /// graphs (column 1), and one for on/off (column 1 scaled). It returns null when no file is
        /// found or it has fewer than two lines, and whatever was built before an exception
        /// otherwise.
        /// </summary>
        private SortedList<DateTime, double>[] ReadOverviewFile(string filename)
        {
            SortedList<DateTime, double>[] sArray = null;
            try
            {
                // For function 6 a missing file is looked up again under the PULSE_COUNTER_KW
                // function folder. The suffix after the last '-' (for example "-daily.log") is
                // kept, and centrale 0 is resolved to the first interpreter.
                if (!File.Exists(filename))
                {

                    var adres = this.mItem.GetChartAddress();
                    if (adres.mFnc == 6)
                    {
                        int adresCent = adres.Centrale == 0 ? mWindow.mLogInterpreters.Keys[0] : adres.Centrale;
                        filename = mWindow.mLogInterpreters[adresCent].mLogDir + @"\devices\" + ((short)enumFunctions.PULSE_COUNTER_KW).ToString() + @"\" + adresCent.ToString() + @"-" + adres.mNr.ToString() + filename.Substring(filename.LastIndexOf('-'));
                    }
                }
                if (!File.Exists(filename))
                    return null;

                var lines = File.ReadAllLines(filename);
                // A file with a single line is treated like a missing one.
                if (lines.Length < 2)
                    return null;


                // Column 0 is milliseconds since the Unix epoch in UTC. Each point is keyed by its
                // local time.
                DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

                //--- start op maandag ---
                DateTime refDate = new DateTime(DateTime.Now.Year - 2, 1, 1);
                // Points before the cutoff are dropped. The cutoff is 1 January two years back,
                // moved back to the Monday on or before it; for example, if that 1 January is a
                // Thursday, the loop steps back three days into the previous December.
                while (refDate.DayOfWeek != DayOfWeek.Monday)
                    refDate = refDate.Subtract(new TimeSpan(1, 0, 0, 0));
                // --- start op maandag ---
                switch (mGraphType)
                {
                    case (TTGraph.TYPE_LINE):
                        sArray = new SortedList<DateTime, double>[2];
                        sArray[0] = new SortedList<DateTime, double>();
                        sArray[1] = new SortedList<DateTime, double>();

                        for (int i = 0; i < lines.Length; i++)
                        {
                            string[] parts = lines[i].Split(';');

                            // A line with a non-numeric or missing field throws out of the loop
                            // into the outer catch, which ends the read and returns the series
                            // built so far.
                            DateTime d = start.AddMilliseconds(long.Parse(parts[0]));
                            DateTime local = d.ToLocalTime();

                            if (local.Date.CompareTo(refDate) >= 0)
                            {
                                // A point is kept only when both values convert. If either is NaN
                                // (out of range), the whole line is skipped, so both series always
                                // share the same timestamps.
                                double val1 = getDoubleSensorVal(int.Parse(parts[1]));
                                double val2 = getDoubleSensorVal(int.Parse(parts[2]));
                                if (!double.IsNaN(val1) && !double.IsNaN(val2))
                                {
                                    // SortedList.Add throws on a duplicate key. The empty catch
                                    // keeps the first value for a timestamp and ignores later
                                    // ones.
                                    try
                                    { sArray[0].Add(local, val1); }
                                    catch (Exception) { }
                                    try
                                    { sArray[1].Add(local, val2); }
                                    catch (Exception) { }
                                }
                            }
                        }
                        break;

                    case (TTGraph.TYPE_BLOCK):
                        sArray = new SortedList<DateTime, double>[1];
                        sArray[0] = new SortedList<DateTime, double>();

                        for (int i = 0; i < lines.Length; i++)
                        {
                            string[] parts = lines[i].Split(';');

                            DateTime d = start.AddMilliseconds(long.Parse(parts[0]));
                            DateTime local = d.ToLocalTime();

                            if (local.Date.CompareTo(refDate) >= 0)
                            {
                                // checkMax is false, so block values are not cut at the 0x7F00
                                // limit.
                                double val = getDoubleSensorVal(int.Parse(parts[1]),false);
                                if (!double.IsNaN(val))
                                {
                                    try
                                    { sArray[0].Add(local, val); }
                                    catch (Exception) { }
                                }
                            }
                        }
                        break;

                    case (TTGraph.TYPE_ONOFF):
                        // Column 1 is parsed before the date check and divided by 3600000, rounded
                        // to one decimal: for example, 5400000 becomes 1.5. Duplicate timestamps
                        // keep their first value.
                        double pulsesPerKW = 3600000;
                        sArray = new SortedList<DateTime, double>[1];
                        sArray[0] = new SortedList<DateTime, double>();

                        for (int i = 0; i < lines.Length; i++)
                        {
                            string[] parts = lines[i].Split(';');
                            DateTime d = start.AddMilliseconds(long.Parse(parts[0]));
                            DateTime local = d.ToLocalTime();

                            long val = long.Parse(parts[1]);

                            if (local.Date.CompareTo(refDate) >= 0)
                            {
                                try
                                {
                                    //--- totaal aantal pulsen -> kW ---    
                                    sArray[0].Add(local, Math.Round(val / pulsesPerKW, 1));
                                }
                                catch (Exception) { }
                            }
                        }
                        break;
                }
                // Null is returned by the early exits. After an exception the partially filled
                // array is returned, or null if the failure came before it was made.
                return sArray;
            }
            catch (Exception)
            { TTLogger.Log("Chart: Exception in ReadOverview file"); }
            return sArray;
        }

        /// <summary>
        /// Builds the exact view's series from the full device log plus the matching lines in the
        /// interpreter's in-memory today log. The file gives only lines containing ";L;V;", ";L;Q;"
        /// or ";L;S;", and both sources are then parsed alike by graph type. It returns null when
        /// no line was collected. Otherwise it returns the series, which may be empty after
        /// filtering or partly filled after an exception.
        /// </summary>
        private SortedList<DateTime, double> ReadDeviceFile(string filename)
        {
            SortedList<DateTime, double> sArray = new SortedList<DateTime, double>();

            try
            {
                byte cent, fnc;
                short nrm;

                var adr = this.mItem.GetChartAddress();

                cent = adr.Centrale;
                fnc = adr.mFnc;
                nrm = adr.mNr;

                if (!File.Exists(filename))
                {

                    // Same function 6 fallback as in ReadOverviewFile. Here fnc is also switched
                    // to the new function, and the later address match and on/off parsing use that
                    // new value.
                    if (adr.mFnc == 6)
                    {
                        int adrCent = adr.Centrale == 0 ? mWindow.mLogInterpreters.Keys[0] : adr.Centrale;
                        filename = mWindow.mLogInterpreters[adrCent].mLogDir + @"\devices\" + ((short)enumFunctions.PULSE_COUNTER_KW).ToString() + @"\" + adrCent.ToString() + @"-" + adr.mNr.ToString() + filename.Substring(filename.LastIndexOf('-'));
                        fnc = (byte)enumFunctions.PULSE_COUNTER_KW;
                    }
                }

                List<string> lines = new List<string>();
                // A missing file is not an error; the today log alone can still supply points.
                if (File.Exists(filename))
                    lines.AddRange(File.ReadAllLines(filename).Where(x => x.Contains(";L;V;") || x.Contains(";L;Q;") || x.Contains(";L;S;")));

                //---read todaylog---
                int interID = cent;
                // Centrale 0 picks the first interpreter for the today log. The address string
                // below still uses the raw centrale from the chart address.
                if (interID == 0)
                    interID = mWindow.mLogInterpreters.Keys[0];

                // The list's own lock is held for the whole loop while its lines are read.
                lock (mWindow.mLogInterpreters[interID].mLogsToday)
                {
                    // Matched against field 3 of each log line, in the form
                    // centrale,function,number, for example "1,20,5".
                    string address = adr.Centrale.ToString() + ',' + fnc.ToString() + ',' + nrm.ToString();
                    foreach (string line in mWindow.mLogInterpreters[interID].mLogsToday)
                    {
                        try
                        {
                            string[] parts = line.Split(';');
                            // Only lines whose field 1 is "L" are looked at. A line too short to
                            // index throws, is logged, and is skipped.
                            if (parts[1] == "L")
                            {
                                switch (parts[2])
                                {
                                    case ("V"):
                                        if (parts[3].Equals(address))
                                        {
                                            // V lines from today are taken only for a known sensor
                                            // that is not a 24-hour pulse counter or a daily
                                            // varying meter. For other items, today's V lines are
                                            // dropped.
                                            if ((mSensor != null) &&  (mSensor.mType != Sensor.TYPE_24h_PULSE_COUNTER) && (mSensor.mType != Sensor.TYPE_DAILY_VARYING_ANALOG_METER))
                                                lines.Add(line);
                                            //---bepaalde sensortypes worden niet gelogd ---
                                        }
                                        break;
                                    case ("Q"):
                                        if (parts[3].Equals(address)) lines.Add(line);
                                        break;
                                    case "S":
                                        // S lines are taken only for sensors (function 20). Q
                                        // lines are taken for any matching address.
                                        if ((fnc == 20) && parts[3].Equals(address)) lines.Add(line);
                                        break;
                                }
                            }
                        }
                        catch (Exception) { TTLogger.Log("Exception parsing log line: " + line); }
                    }
                }

                // No lines from either source gives null rather than an empty list.
                if (lines.Count == 0) return null;

                DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

                //--- start op maandag ---
                DateTime refDate = new DateTime(DateTime.Now.Year - 2, 1, 1); 
                while (refDate.DayOfWeek != DayOfWeek.Monday)
                    refDate = refDate.Subtract(new TimeSpan(1, 0, 0, 0));
                // --- start op maandag ---



                switch (mGraphType)
                {
                    // Every line has its own try block, so a bad line is skipped without ending
                    // the read. The value is in field 4, and a timestamp already present keeps its
                    // first value.
                    case (TTGraph.TYPE_LINE):
                        for (int i = 0; i < lines.Count; i++)
                        {
                            try
                            {
                                string[] parts = lines[i].Split(';');
                                DateTime d = start.AddMilliseconds(long.Parse(parts[0]));
                                DateTime local = d.ToLocalTime();
                                if (local.Date.CompareTo(refDate) >= 0)
                                {
                                    bool insert = true;
                                    switch (parts[2])
                                    {
                                        case "V":
                                            {
                                                if (mSensor != null)
                                                {
                                                    // For rain and wind direction sensors, V lines are
                                                    // left out and only Q and S lines are drawn.
                                                    if (mSensor.mType == Sensor.TYPE_RAIN_SENSOR || mSensor.mType == Sensor.TYPE_WIND_DIRECTION_SENSOR)
                                                        insert = false;
                                                }
                                            }
                                            break;
                                    }

                                    if (insert)
                                    {
                                        try
                                        {
                                            int analogVal = int.Parse(parts[4]);
                                            double measuredVal = getDoubleSensorVal(analogVal);
                                            if (!double.IsNaN(measuredVal))
                                            {
                                                try
                                                {
                                                    if (!sArray.ContainsKey(local))
                                                        sArray.Add(local, measuredVal);
                                                }
                                                catch (Exception) { }
                                            }
                                        }
                                        catch (Exception) { }
                                    }
                                }
                            }
                            catch (Exception) { }
                        }
                        break;

                    // Like the line case, but without the V-line exclusion and with checkMax
                    // false.
                    case (TTGraph.TYPE_BLOCK):
                        for (int i = 0; i < lines.Count; i++)
                        {
                            try
                            {
                                string[] parts = lines[i].Split(';');
                                DateTime d = start.AddMilliseconds(long.Parse(parts[0]));
                                DateTime local = d.ToLocalTime();
                                if (local.Date.CompareTo(refDate) >= 0)
                                {
                                        try
                                        {
                                            int analogVal = int.Parse(parts[4]);
                                            double measuredVal = getDoubleSensorVal(analogVal, false);
                                            if (!double.IsNaN(measuredVal))
                                            {
                                                try
                                                {
                                                    if (!sArray.ContainsKey(local))
                                                        sArray.Add(local, measuredVal);
                                                }
                                                catch (Exception) { }
                                            }
                                        }
                                        catch (Exception) { }
                                }
                            }
                            catch (Exception) { }
                        }
                        break;


                    // On/off values are taken as they are. For function 103 or 6 they come from
                    // field 5, and lines whose field 5 is 103 are skipped; any other function
                    // reads field 4.
                    case (TTGraph.TYPE_ONOFF):
                        for (int i = 0; i < lines.Count; i++)
                        {
                            try
                            {
                                string[] parts = lines[i].Split(';');
                                DateTime d = start.AddMilliseconds(long.Parse(parts[0]));
                                DateTime local = d.ToLocalTime();

                                if (local.Date.CompareTo(refDate) >= 0)
                                {
                                    if ((fnc == 103)||(fnc == 6))
                                    {
                                        if (int.Parse(parts[5]) == 103)
                                            continue;

                                        try
                                        {
                                            if (!sArray.ContainsKey(local)) 
                                                sArray.Add(local, (double)int.Parse(parts[5]));
                                        }
                                        catch (Exception) { }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            if (!sArray.ContainsKey(local))
                                                sArray.Add(local, (double)int.Parse(parts[4]));
                                        }
                                        catch (Exception) { }
                                    }
                                }

                            }
                            catch (Exception) { }
                        }
                        break;
                }
                
            }
            catch (Exception) {  TTLogger.Log("Chart, exception in ReadDeviceFile"); }

            return sArray;
        }

        /// <summary>
        /// Turns a raw log value into a display value by mSensor's type. Temperature types use
        /// value/10 - 273, rounded to one decimal: 2950 gives 22.0. Pulse counters and daily
        /// varying meters divide by the sensor's pulses per total unit: 2500 at 1000 per unit gives
        /// 2.5. Other types are passed through as they are. If anything throws (for example when
        /// mSensor is null) it logs and returns 0, which callers keep as a real value.
        /// </summary>
        private double getDoubleSensorVal(int ival, bool checkMax = true)
        {
            try
            {



                double dval = 0;
                if (checkMax)
                {
                    // With checkMax on, any value above 0x7F00 gives NaN, and callers then drop
                    // the point.
                    if (ival > 0x7F00)
                        return double.NaN;
                }

                switch (mSensor.mType)
                {

                    case Sensor.TYPE_TEMPERATURE_SENSOR:
                    case Sensor.TYPE_TEMPERATURE_SENSOR_485:
                    case Sensor.TYPE_TEMPERATURE_SENSOR_UPDATABLE_MEM:
                        dval = (((double)ival) / 10) - 273;
                        dval = Math.Round(dval, 1);
                        break;
                    case Sensor.TYPE_LIGHT_SENSOR_U:
                    case Sensor.TYPE_LIGHT_SENSOR_NU:
                    case Sensor.TYPE_LIGHT_SENSOR_UV:
                        dval = Sensor.ConvertSensValToLux(ival);
                        break;

                    case Sensor.TYPE_WIND_SPEED_SENSOR:
                    case Sensor.TYPE_WIND_DIRECTION_SENSOR:

                        // Wind sensors also reject values above 1023, whether checkMax is on or
                        // off.
                        if (ival > 1023)
                            return Double.NaN;
                        dval = mSensor.ConvertSensValToAnalog(ival);
                        break;

                    case Sensor.TYPE_PULSE_COUNTER:
                    case Sensor.TYPE_DAILY_VARYING_ANALOG_METER:
                        dval = ((double)ival / (double)mSensor.PulseCountPerTotalUnit);
                        break;
                    default:
                        dval = ((double)ival);
                        break;
                }
                return dval;
            }
            catch (Exception)
            { TTLogger.Log("Exception wile converting sensor value: " + ival.ToString() + ", checkmax = " + checkMax.ToString()); }
            return 0;
        }

        /// <summary>
        /// The key is the same for every instance and does not depend on mItem.
        /// </summary>
        public override TTAdres GetKey()
        {
            return new TTAdres(0, 0xd8, 112);
        }
    }
}
