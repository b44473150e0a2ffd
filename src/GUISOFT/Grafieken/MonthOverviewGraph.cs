/*
 * Specialises the overview graph for months, each shown as six Monday-to-Sunday weeks (42 days)
 * per grid. SetDates and ShowDate align ranges to whole weeks, DrawLabels puts six week-range
 * labels per scroll grid and shades alternate calendar months across the draw grids, and
 * GetDateText builds the title for a begin/end pair. Six buttons raise WeekButtonClicked with
 * their week number 1 to 6. Most methods catch exceptions, log them, and continue.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GUISOFT.Grafieken
{
    /// <summary>
    /// Month view: 42 points per screen, six week labels, six week buttons.
    /// </summary>
    public class MonthOverviewGraph : OverviewGraph
    {
        /// <summary>
        /// Week buttons, created in order by AddButton in the constructor.
        /// </summary>
        protected Button btnWeek1;
        protected Button btnWeek2;
        protected Button btnWeek3;
        protected Button btnWeek4;
        protected Button btnWeek5;
        protected Button btnWeek6;

        /// <summary>
        /// Raised with 1 to 6 for the clicked week button.
        /// </summary>
        public event ButtonClickHandler WeekButtonClicked;

        /// <summary>
        /// mPointCount must be set before BuildLayout, which runs before the buttons are added.
        /// </summary>
        public MonthOverviewGraph()
        {
            // 42 = 6 weeks × 7 days.
            mPointCount = 42;
            BuildLayout();
            // The buttons are added in week order, 1 to 6.
            btnWeek1 = AddButton(btnWeek1_Click);
            btnWeek2 = AddButton(btnWeek2_Click);
            btnWeek3 = AddButton(btnWeek3_Click);
            btnWeek4 = AddButton(btnWeek4_Click);
            btnWeek5 = AddButton(btnWeek5_Click);
            btnWeek6 = AddButton(btnWeek6_Click);
        }

        /// <summary>
        /// Widens the range to whole weeks covering at least 42 days: the start moves back to a
        /// Monday, and the end moves forward to a Sunday at least 41 days later.
        /// </summary>
        public override void SetDates(DateTime endDate, DateTime startDate)
        {
            try
            {
                // Times of day are dropped so the day counts below are whole numbers; for example,
                // a start on Wednesday the 3rd moves back to Monday the 1st, and the end reaches
                // at least Sunday 41 days after that.
                mEndDate = endDate.Date;
                mStartDate = startDate.Date;

                while (mStartDate.DayOfWeek != DayOfWeek.Monday) mStartDate = mStartDate.Subtract(new TimeSpan(1, 0, 0, 0));
                while (mEndDate.DayOfWeek != DayOfWeek.Sunday || mEndDate.Subtract(mStartDate).TotalDays < 41) mEndDate = mEndDate.AddDays(1);
            }
            catch (Exception)
            {
                be.cyladex.logger.TTLogger.Log("Exception in month overview graph while setting dates ");
            }
        }

        /// <summary>
        /// Adds six week labels per scroll grid, then shades every second calendar month as
        /// light-gray bands across the draw grids, which are each one control width wide.
        /// </summary>
        protected override void DrawLabels(Grid[] scrollGrid, Grid[] drawGrid)
        {
            try
            {
                // Label dates continue across grids: grid 1 starts 42 days after grid 0.
                DateTime begin = mStartDate.Date;

                for (int i = 0; i < scrollGrid.Length; i++)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        Label t_label = new Label();

                        t_label.HorizontalAlignment = HorizontalAlignment.Left;
                        t_label.VerticalAlignment = VerticalAlignment.Bottom;

                        t_label.Background = mLabelBrush;
                        t_label.Foreground = mLabelTextBrush;

                        t_label.HorizontalContentAlignment = HorizontalAlignment.Center;
                        t_label.VerticalContentAlignment = VerticalAlignment.Center;

                        // Text is the start and end of the week as day/month, for example "28/4 -
                        // 4/5".
                        t_label.Content = begin.Day + "/" + begin.Month + " - " + begin.AddDays(6).Day + "/" + begin.AddDays(6).Month;
                        t_label.FontSize = 11;

                        t_label.BorderThickness = new Thickness(0, 0, 1, 0);
                        t_label.BorderBrush = mLabelBorderBrush;

                        t_label.Height = btnHeight;
                        t_label.Width = mLabelWidth;

                        // Labels are placed side by side at multiples of mLabelWidth.
                        t_label.Margin = new Thickness(mLabelWidth * j, 0, 0, 0);
                        t_label.Padding = new Thickness(0);

                        scrollGrid[i].Children.Add(t_label);
                        begin = begin.AddDays(7);
                    }
                }
            
                // Finds the first month to shade: the next 1st after the start, skipping the
                // start's own month when the range begins on a 1st.
                DateTime t_colorDate = mStartDate.Date;
                if (t_colorDate.Day == 1) t_colorDate = t_colorDate.AddDays(25);

                // The same light-gray brush is shared by every band.
                SolidColorBrush t_brush = new SolidColorBrush(Color.FromArgb(255, 240, 240, 240));

                while (t_colorDate.Day != 1) t_colorDate = t_colorDate.AddDays(1);

                // Pixels per day, assuming each grid shows 42 days at the control width.
                mWidthPerDay = this.ActualWidth / mPointCount;

                while (t_colorDate.CompareTo(mEndDate) < 0)
                {
                    // Day offsets from the start become pixels; integer grid indices pick the draw
                    // grid.
                    int begin_days = (int)t_colorDate.Subtract(mStartDate).TotalDays;
                    int end_days = (int)t_colorDate.AddMonths(1).Subtract(mStartDate).TotalDays;

                    double x = mWidthPerDay * begin_days;
                    double y = mWidthPerDay * end_days;

                    // Example: width 840 gives 20 px/day; a month from day 30 to day 61 gives x
                    // 600 in grid 0 and y 1220, which is 380 in grid 1.
                    int bgrid = (int)(x / this.ActualWidth);
                    double w1 = x - (bgrid * this.ActualWidth);

                    int egrid = (int)(y / this.ActualWidth);
                    double w2 = y - (egrid * this.ActualWidth);

                    // A month crossing grids gets a tail band from 0 to w2 in the later grid, and
                    // its head is widened to the right edge of its start grid.
                    if (bgrid != egrid)
                    {
                        // The tail is dropped when it falls past the last grid.
                        if (egrid < scrollGrid.Length)
                        {
                            Grid t_rectangle1 = new Grid();

                            t_rectangle1.VerticalAlignment = VerticalAlignment.Stretch;
                            t_rectangle1.HorizontalAlignment = HorizontalAlignment.Left;

                            t_rectangle1.Margin = new Thickness(0, 0, 0, 0);
                            t_rectangle1.Width = w2;
                            t_rectangle1.Background = t_brush;

                            drawGrid[egrid].Children.Add(t_rectangle1);
                        }
                        w2 = ActualWidth;
                    }

                    Grid t_rectangle = new Grid();
                    t_rectangle.VerticalAlignment = VerticalAlignment.Stretch;
                    t_rectangle.HorizontalAlignment = HorizontalAlignment.Left;

                    t_rectangle.Margin = new Thickness(w1, 0, 0, 0);
                    t_rectangle.Width = w2 - w1;
                    t_rectangle.Background = t_brush;

                    drawGrid[bgrid].Children.Add(t_rectangle);

                    // Skipping two months makes the shading alternate.
                    t_colorDate = t_colorDate.AddMonths(2);
                }
            }
            catch (Exception)
            {
                be.cyladex.logger.TTLogger.Log("Exception in month overview graph while drawing labels");
            }
        }

        /// <summary>
        /// Six labels fill one control width.
        /// </summary>
        protected override double GetLabelWidth()
        {
            return ((double)this.ActualWidth / 6);
        }

        /// <summary>
        /// Builds the range title and stores it in mLastdateText; any exception returns "unknown
        /// date".
        /// </summary>
        protected override string GetDateText(DateTime begin, DateTime end)
        {
            try
            {            
                // Adjacent months in one year show as "April - May 24"; a December-to-January pair
                // shows both years.
                if (end.Month - begin.Month == 1) mLastdateText = String.Format("{0:MMMM} - {1:MMMM} {0:yy}", begin, end);
                else if (end.Month - begin.Month == -11) mLastdateText = String.Format("{0:MMMM} {0:yy} - {1:MMMM} {1:yy}", begin, end);
                else
                {
                    // Any other span is titled with the month after begin.
                    DateTime t_datetime = begin.AddMonths(1);
                    mLastdateText = String.Format("{0:MMMM} {0:yy}", t_datetime);
                }

                return mLastdateText;
            }
            catch (Exception)
            {
                be.cyladex.logger.TTLogger.Log("Exception in month overview graph while getting date text");
                return "unknown date";
            }
        }

        /// <summary>
        /// Rewinds to the preceding Monday before handing over to the base class.
        /// </summary>
        public override void ShowDate(DateTime firstDate)
        {
            while (firstDate.DayOfWeek != DayOfWeek.Monday) firstDate = firstDate.Subtract(new TimeSpan(1, 0, 0, 0));
            base.ShowDate(firstDate);
        }

        #region buttons
        /// <summary>
        /// Each week handler raises WeekButtonClicked with its week number, if anyone subscribed.
        /// </summary>
        protected void btnWeek1_Click(object sender, RoutedEventArgs e)
        {
            if (WeekButtonClicked != null) WeekButtonClicked(1);
        }

        protected void btnWeek2_Click(object sender, RoutedEventArgs e)
        {
            if (WeekButtonClicked != null) WeekButtonClicked(2);
        }

        protected void btnWeek3_Click(object sender, RoutedEventArgs e)
        {
            if (WeekButtonClicked != null) WeekButtonClicked(3);
        }

        protected void btnWeek4_Click(object sender, RoutedEventArgs e)
        {
            if (WeekButtonClicked != null) WeekButtonClicked(4);
        }

        protected void btnWeek5_Click(object sender, RoutedEventArgs e)
        {
            if (WeekButtonClicked != null) WeekButtonClicked(5);
        }

        protected void btnWeek6_Click(object sender, RoutedEventArgs e)
        {
            if (WeekButtonClicked != null) WeekButtonClicked(6);
        }
        #endregion
    }
}
