/*
 * Week view of the overview graph. SetDates aligns the range to whole weeks from a Monday,
 * DrawLabels writes seven day labels per scroll grid and shades alternate days, and each of the
 * seven buttons raises DayButtonClicked with its day number. TTGraph handles that event by moving
 * its first displayed date forward by index - 1 days and switching to the day view.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
namespace GUISOFT.Grafieken
{
    public class WeekOverviewGraph : OverviewGraph
    {
        protected Button btnMonday;
        protected Button btnTuesday;
        protected Button btnWednesday;
        protected Button btnThursday;
        protected Button btnFriday;
        protected Button btnSaturday;
        protected Button btnSunday;

        /// <summary>
        /// Raised only when a handler is attached; the argument is the day number from 1 to 7.
        /// </summary>
        public event ButtonClickHandler DayButtonClicked;

        public WeekOverviewGraph()
        {
            // Set before the layout is built; DrawLabels divides the width by this count to get
            // the width per day.
            mPointCount = 7;
            BuildLayout();
            // Created in Monday-to-Sunday order, matching the indices 1 through 7 the handlers
            // below pass.
            btnMonday = AddButton(btnMonday_Click);
            btnTuesday = AddButton(btnTuesday_Click);
            btnWednesday = AddButton(btnWednesday_Click);
            btnThursday = AddButton(btnThursday_Click);
            btnFriday = AddButton(btnFriday_Click);
            btnSaturday = AddButton(btnSaturday_Click);
            btnSunday = AddButton(btnSunday_Click);
        }

        /// <summary>
        /// TTGraph calls this with today as endDate and the first logged day as startDate; both are
        /// cut to midnight first. On an exception it is logged, and whatever was already assigned
        /// is kept.
        /// </summary>
        public override void SetDates(DateTime endDate, DateTime startDate)
        {
            try
            {
                mEndDate = endDate.Date;
                mStartDate = startDate.Date;

                // The week view always starts on a Monday, moving back as far as needed.
                while (mStartDate.DayOfWeek != DayOfWeek.Monday)
                    mStartDate = mStartDate.Subtract(new TimeSpan(1, 0, 0, 0));

                // The end is pushed out until the range covers at least seven days, so one full
                // week can always be drawn. Example: start and end both on a Monday gives an end
                // one week later.
                while (mEndDate.Subtract(mStartDate).TotalDays < 7)
                    mEndDate = mEndDate.AddDays(1);
            }
            catch (Exception) { be.cyladex.logger.TTLogger.Log("Exception in weak overview graph while setting dates"); }
        }

        protected override void DrawLabels(Grid[] scrollGrid, Grid[] drawGrid)
        {
            try
            {
                // d is not reset per grid, so grid j starts at mStartDate plus 7 * j days. Because
                // mStartDate is a Monday, each grid's first label falls on a Monday.
                DateTime d = mStartDate.Date;
                for (int j = 0; j < scrollGrid.Length; j++)
                {
                    // Seven day labels per scroll grid, with the date running on across grids.
                    for (int i = 0; i < 7; i++)
                    {
                        Label l = new Label();
                        l.HorizontalAlignment = HorizontalAlignment.Left;
                        l.VerticalAlignment = VerticalAlignment.Bottom;
                        l.Background = mLabelBrush;
                        l.Foreground = mLabelTextBrush;
                        l.HorizontalContentAlignment = HorizontalAlignment.Center;
                        l.VerticalContentAlignment = VerticalAlignment.Center;
                        // The weekday abbreviation follows the current culture and is uppercased,
                        // then day/month follows, for example "MON 3/6" for 3 June under an
                        // English culture.
                        l.Content = string.Format("{0:ddd} ", d).ToUpper() + d.Day.ToString() + "/" + d.Month.ToString();
                        l.FontSize = 11;
                        l.BorderThickness = new Thickness(0, 0, 1, 0);
                        l.BorderBrush = mLabelBorderBrush;
                        l.Height = btnHeight;
                        l.Width = mLabelWidth;
                        // Labels sit side by side by left margin, label i starting i label widths
                        // from the grid's left edge.
                        l.Margin = new Thickness(mLabelWidth * i, 0, 0, 0);
                        l.Padding = new Thickness(0);

                        scrollGrid[j].Children.Add(l);
                        d = d.AddDays(1);
                    }
                }

                // Width per day is the control width split over the seven points.
                mWidthPerDay = this.ActualWidth / (double)mPointCount;

                // One brush is shared by every shaded grid; starting the loop at 1 shades the
                // second, fourth and sixth draw grids, and so on.
                SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(255,240,240,240));
                // Every second draw grid gets a light grey background so alternating days stand
                // apart.
                for(int i = 1; i < drawGrid.Length; i+=2)
                {
                    Grid g = new Grid();
                    g.VerticalAlignment = VerticalAlignment.Stretch;
                    g.HorizontalAlignment = HorizontalAlignment.Stretch;
                    g.Background = brush;
                    drawGrid[i].Children.Add(g);
                }
            }
            catch (Exception) { be.cyladex.logger.TTLogger.Log("Exception in weak overview graph while drawing labels"); }
        }

        protected override double GetLabelWidth()
        {
 	        // ActualWidth is 0 until the control has been laid out, so this returns 0 before then.
 	        return this.ActualWidth / 7.0;
        }

        protected override string GetDateText(DateTime begin,DateTime end)
        {
            // The text is also kept in mLastdateText. It uses the current culture's short date
            // format, for example "3/6/2024 - 9/6/2024".
            mLastdateText = begin.ToShortDateString() + " - " + end.ToShortDateString();
            return mLastdateText;
        }


        /// <summary>
        /// Day buttons pass 1 for Monday through 7 for Sunday; TTGraph adds index - 1 days.
        /// </summary>
        protected void btnMonday_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber the click does nothing.
            if (DayButtonClicked != null)
                DayButtonClicked(1);
        }

        protected void btnTuesday_Click(object sender, RoutedEventArgs e)
        {
            if (DayButtonClicked != null)
                DayButtonClicked(2);
        }

        protected void btnWednesday_Click(object sender, RoutedEventArgs e)
        {
            if (DayButtonClicked != null)
                DayButtonClicked(3);
        }

        protected void btnThursday_Click(object sender, RoutedEventArgs e)
        {
            if (DayButtonClicked != null)
                DayButtonClicked(4);
        }

        protected void btnFriday_Click(object sender, RoutedEventArgs e)
        {
            if (DayButtonClicked != null)
                DayButtonClicked(5);
        }

        protected void btnSaturday_Click(object sender, RoutedEventArgs e)
        {
            if (DayButtonClicked != null)
                DayButtonClicked(6);
        }

        protected void btnSunday_Click(object sender, RoutedEventArgs e)
        {
            if (DayButtonClicked != null)
                DayButtonClicked(7);
        }
    }
}
