using System;

namespace be.cyladex.irtable.irtable
{
    /// <summary>
    /// One byte of a TDS14042 IR code holds one interval: the high nibble is an exponent, the low
    /// nibble a mantissa, and the interval is (16 + mantissa) shifted left by the exponent, in ticks
    /// of the learner's timer (1.10592 µs). 0xFF ends a code, so it is never produced here.
    /// </summary>
    internal static class IRCodeCodec
    {
        private const double TICK_MICROSECONDS = 1.10592;

        private static int GetTicks(byte code)
        {
            return (16 + (code & 0x0F)) << (code >> 4);
        }

        public static int CodeLow(byte code)
        {
            return GetTicks(code) & 0xFF;
        }

        public static int CodeHigh(byte code)
        {
            return (GetTicks(code) >> 8) & 0xFF;
        }

        public static int CodeOver(byte code)
        {
            return (GetTicks(code) >> 16) & 0xFF;
        }

        /// <summary>
        /// Replaces a time in µs by the code byte closest to it, and returns how many µs the
        /// code is longer (positive) or shorter (negative) than the time asked for.
        /// </summary>
        public static int ConvertTimeToCode(ref int time)
        {
            double ticks = time / TICK_MICROSECONDS;
            int best = 0;
            for (int code = 1; code < 0xFF; code++)
            {
                if (Math.Abs(GetTicks((byte)code) - ticks) < Math.Abs(GetTicks((byte)best) - ticks))
                    best = code;
            }
            int error = (int)Math.Round(GetTicks((byte)best) * TICK_MICROSECONDS) - time;
            time = best;
            return error;
        }
    }
}
