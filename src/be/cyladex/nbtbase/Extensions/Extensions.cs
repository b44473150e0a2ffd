using System;
using System.Drawing;
using System.Threading.Tasks;

namespace be.cyladex.nbtbase.Extensions
{
    public static class IntEx
    {
        /// <summary>
        /// A task that completes after this many milliseconds.
        /// </summary>
        public static Task Delay(this int milliseconds)
        {
            return Task.Delay(milliseconds);
        }

        /// <summary>
        /// The colour of white light at this colour temperature in kelvin (approximation of the
        /// black-body curve, valid from 1000 K to 40000 K).
        /// </summary>
        public static Color ToRGBColorfromTemperature(this int kelvin)
        {
            double t = Math.Max(1000, Math.Min(40000, kelvin)) / 100.0;
            double r, g, b;
            if (t <= 66)
            {
                r = 255;
                g = 99.4708025861 * Math.Log(t) - 161.1195681661;
                b = t <= 19 ? 0 : 138.5177312231 * Math.Log(t - 10) - 305.0447927307;
            }
            else
            {
                r = 329.698727446 * Math.Pow(t - 60, -0.1332047592);
                g = 288.1221695283 * Math.Pow(t - 60, -0.0755148492);
                b = 255;
            }
            return Color.FromArgb(Clamp(r), Clamp(g), Clamp(b));
        }

        private static int Clamp(double value)
        {
            return (int)Math.Max(0, Math.Min(255, Math.Round(value)));
        }
    }

    public static class FloatEx
    {
        /// <summary>The value with a '.' decimal point whatever the culture, as the .nbt readers parse it.</summary>
        public static string FloatToCultureInvariantString(this float value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public static class LongEx
    {
        /// <summary>
        /// Milliseconds since 1970-01-01 UTC (as the central unit and cloud send them) to local time.
        /// </summary>
        public static DateTime UnixTicksToDateTime(this long milliseconds)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(milliseconds).ToLocalTime();
        }
    }

    public static class ColorEx
    {
        /// <summary>
        /// The grey of the same brightness (ITU-R BT.601 luma weights).
        /// </summary>
        public static Color GetGrayScaleColor(this Color color)
        {
            int grey = (int)Math.Round(color.R * 0.299 + color.G * 0.587 + color.B * 0.114);
            return Color.FromArgb(color.A, grey, grey, grey);
        }
    }

    public static class TaskTimeoutEx
    {
        /// <summary>
        /// The task's result, or a TimeoutException when it has not finished within the time.
        /// </summary>
        public static async Task<T> TimeoutAfter<T>(this Task<T> task, int milliseconds)
        {
            if (await Task.WhenAny(task, Task.Delay(milliseconds)).ConfigureAwait(false) != task)
                throw new TimeoutException();
            return await task.ConfigureAwait(false);
        }
    }

    public static class TTFncSetEx
    {
        /// <summary>
        /// The load of a function set that points at a sensor: the sensor's load with the
        /// central unit in bits 12 and up (as TTFncSet.CheckTTFncSet builds it).
        /// </summary>
        public static short GetHashForFncSet(short load, byte centrale)
        {
            return (short)(load | (centrale << 12));
        }
    }
}
