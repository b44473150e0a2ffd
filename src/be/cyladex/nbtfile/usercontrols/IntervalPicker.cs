/*
 * A compact hours:minutes:seconds picker made of three spin boxes laid side by side. Hours run
 * from 0 to 99, and minutes and seconds from 0 to 59. SetInterval splits a count of seconds across
 * the boxes and GetInterval adds them back up, so the boxes hold the only state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.nbtfile.usercontrols
{
    /// <summary>
    /// Picks a time interval in seconds (the service's no-action delay) as hours, minutes and
    /// seconds; GetIntervalString shows it as h:mm:ss.
    /// </summary>
    public class IntervalPicker : UserControl
    {
        private readonly NumericUpDown nudHours = new NumericUpDown { Maximum = 99, Width = 44 };
        private readonly NumericUpDown nudMinutes = new NumericUpDown { Maximum = 59, Width = 44 };
        private readonly NumericUpDown nudSeconds = new NumericUpDown { Maximum = 59, Width = 44 };

        public IntervalPicker()
        {
            var x = 0;
            foreach (var part in new[] { nudHours, nudMinutes, nudSeconds })
            {
                // Each box sits 4 pixels to the right of the previous one; the final x becomes the
                // control's width.
                part.Location = new Point(x, 0);
                Controls.Add(part);
                x += part.Width + 4;
            }
            Size = new Size(x, nudHours.Height);
        }

        public void SetInterval(int seconds)
        {
            // Clamps the value to 0..359999 (99:59:59), the largest value the boxes can show,
            // because NumericUpDown.Value throws when set outside its Minimum..Maximum.
            seconds = Math.Max(0, Math.Min(seconds, 99 * 3600 + 59 * 60 + 59));
            nudHours.Value = seconds / 3600;
            // Whole minutes, then the remainder within the hour; for 3725 seconds this gives 3725
            // / 3600 = 1 hour, 3725 / 60 % 60 = 62 % 60 = 2 minutes and 3725 % 60 = 5 seconds.
            nudMinutes.Value = seconds / 60 % 60;
            nudSeconds.Value = seconds % 60;
        }

        public int GetInterval()
        {
            return (int)nudHours.Value * 3600 + (int)nudMinutes.Value * 60 + (int)nudSeconds.Value;
        }

        public string GetIntervalString()
        {
            // Minutes and seconds are padded to two digits and hours are not, so 3725 seconds
            // shows as "1:02:05".
            return string.Format("{0}:{1:00}:{2:00}", nudHours.Value, nudMinutes.Value, nudSeconds.Value);
        }
    }
}
