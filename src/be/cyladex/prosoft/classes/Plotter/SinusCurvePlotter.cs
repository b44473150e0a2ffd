/*
 * Computes color temperature in kelvin over a day from a list of sine segments, with time measured
 * in minutes since local midnight. getTemperatureColorInKelvin finds the segment covering a time,
 * evaluates its half sine and rounds the result to kelvinAccuracy. getNextTimeFrame walks the
 * segments from the current one onward, wrapping past the end, to find the first minute at which
 * the color has moved by a given amount. It returns the wait in seconds together with that minute.
 */
using System;
using System.Collections.Generic;
using be.cyladex.nbtfile.doip.CurveConfiguration;
using be.cyladex.prosoft.Classes.Extensions;

namespace be.cyladex.prosoft.Classes.Plotter
{
    public class SinusCurvePlotter
    {
        /// <summary>
        /// The number of minutes in a day (1440), used to wrap a target minute that falls after
        /// midnight.
        /// </summary>
        private static short MIDNIGHT = (24 * 60);
        private List<SinusCurveConfigurationItem> sinusCurveConfiguration;
        /// <summary>
        /// The rounding step for computed kelvin values. A value of 1 or less turns rounding off.
        /// </summary>
        private short kelvinAccuracy = 100;


        public SinusCurvePlotter()
        {
            sinusCurveConfiguration = new List<SinusCurveConfigurationItem>();
        }

        /// <summary>
        /// The caller's list is kept by reference, so later changes the caller makes to it affect
        /// this plotter.
        /// </summary>
        public SinusCurvePlotter(List<SinusCurveConfigurationItem> configuration)
        {
            sinusCurveConfiguration = configuration;
        }

        

        public Tuple<int, int> getNextTimeFrame(short currentColorInKelvin, short minimumDifferenceInKelvin)
        {
            var currentTime = getCurrentTimeInMinuits();
            return getNextTimeFrame(currentColorInKelvin, minimumDifferenceInKelvin, currentTime);
        }

        /// <summary>
        /// A falling segment targets currentColor − minimumDifference, and a rising one targets
        /// currentColor + minimumDifference. The first segment in future order whose [start, stop)
        /// kelvin range holds the target is solved from time if time lies inside it, and from its
        /// StartTime otherwise. Example: 3000 K, difference 200, falling segment 5000→2700 K gives
        /// target 2800, which is inside the range.
        /// </summary>
        public Tuple<int, int> getNextTimeFrame(short currentColorInKelvin, short minimumDifferenceInKelvin, int time)
        {
            SinusCurveConfigurationItem currentCurve = getCurveSegment(time);

            //lets check all timeframes
            SinusCurveConfigurationItem[] curvesToCheck = getFutureSinusCurveConfiguration(currentCurve);
            // The value stays −1 if no range holds the target, or if the matching segment's minute
            // comes before the search start. The loop breaks at the first match, so later segments
            // are not tried in that case.
            int nextTimeFrame = -1;

            foreach (var curveToCheck in curvesToCheck)
            {
                short targetKelvin;
                if (curveToCheck.isGoingDown())
                {
                    targetKelvin = (short) (currentColorInKelvin - minimumDifferenceInKelvin);
                    if (targetKelvin >= curveToCheck.StopKelvin && targetKelvin < curveToCheck.StartKelvin)
                    {
                        if (time >= curveToCheck.StartTime && time <= curveToCheck.StopTime)
                            nextTimeFrame = getNextTimeFrame(curveToCheck, targetKelvin, time);
                        else
                            nextTimeFrame = getNextTimeFrame(curveToCheck, targetKelvin, curveToCheck.StartTime);
                        break;
                    }
                }
                else
                {
                    targetKelvin = (short) (currentColorInKelvin + minimumDifferenceInKelvin);
                    
                    if (targetKelvin >= curveToCheck.StartKelvin && targetKelvin < curveToCheck.StopKelvin)
                    {
                        if (time >= curveToCheck.StartTime && time <= curveToCheck.StopTime)
                            nextTimeFrame = getNextTimeFrame(curveToCheck, targetKelvin, time);
                        else
                            nextTimeFrame = getNextTimeFrame(curveToCheck, targetKelvin, curveToCheck.StartTime);
                        break;
                    }

                }
            }

            
            if(nextTimeFrame==-1)
                throw new Exception("Could not find next time fragment");

            // Returns the seconds until the frame and the frame as a minute of the day.
            return new Tuple<int, int>(getTimeSpanInSeconds(time, nextTimeFrame), nextTimeFrame);
        }




        /// <summary>
        /// Orders segments as a ring that starts at startingPoint: the segment itself, then those
        /// after it in the list, then those before it. For example, [S1, S2, S3] with S2 gives [S2,
        /// S3, S1].
        /// </summary>
        private SinusCurveConfigurationItem[] getFutureSinusCurveConfiguration(
            SinusCurveConfigurationItem startingPoint)
        {
            var futureCurves = new SinusCurveConfigurationItem[sinusCurveConfiguration.Count];
            var curvesBefore = new List<SinusCurveConfigurationItem>();
            var curvesAfter = new List<SinusCurveConfigurationItem>();
            foreach (var nbtMathColorCurveItem in sinusCurveConfiguration)
            {
                if (nbtMathColorCurveItem != startingPoint)
                {
                    // futureCurves[0] serves as a flag, equal to startingPoint only once the loop
                    // has passed it.
                    if (futureCurves[0] != startingPoint)
                        curvesBefore.Add(nbtMathColorCurveItem);
                    else
                        curvesAfter.Add(nbtMathColorCurveItem);
                }
                else
                {
                    futureCurves[0] = startingPoint;
                }
            }

            var index = 1;
            foreach (var nbtMathColorCurveItem in curvesAfter)
            {
                futureCurves[index] = nbtMathColorCurveItem;
                ++index;
            }

            foreach (var nbtMathColorCurveItem in curvesBefore)
            {
                futureCurves[index] = nbtMathColorCurveItem;
                ++index;
            }

            return futureCurves;
        }


        /// <summary>
        /// Inverts the sine. Here a is the target's fraction from StartKelvin to StopKelvin, and
        /// asin(1 − 2a) gives the share of the segment's time. Example: segment 0–600 min,
        /// 5000→3000 K, target 4000 gives a = 0.5, angle 0, share 0.5 and minute 300.
        /// </summary>
        private int getNextTimeFrame(SinusCurveConfigurationItem segmentToUse, short targetColorInKelvin,
            int currentTime)
        {
            var a = ((double) targetColorInKelvin - segmentToUse.StartKelvin) /
                    (segmentToUse.StopKelvin - segmentToUse.StartKelvin);
            var sineValue = 1.0 - 2.0 * a;
            var angle = Math.Asin(sineValue);
            var timeShare = -angle / Math.PI + 0.5;
            var minute = timeShare * (segmentToUse.StopTime - segmentToUse.StartTime) + segmentToUse.StartTime;
            // A minute earlier than currentTime gives −1. Otherwise the minute is truncated, so
            // 300.9 becomes 300.
            if (minute < currentTime)
                return -1;
            return (int) minute;
        }

        public short getTemperatureColorInKelvin()
        {
            var currentTime = getCurrentTimeInMinuits();
            return getTemperatureColorInKelvin(currentTime);
        }

        /// <summary>
        /// Example: a rising segment 0–600 min, 3000→5000 K, at time 300 gives B·300 + C = 0 and x
        /// = 0.5, so kelvin = 0.5·2000 + 3000 = 4000 before rounding.
        /// </summary>
        public short getTemperatureColorInKelvin(int time)
        {
            var curveSegment = getCurveSegment(time);
            var kelvin =
                (short)(
                    getSinusXCoordinate(time, curveSegment) *
                        Math.Abs(curveSegment.StartKelvin - curveSegment.StopKelvin) +
                        Math.Min(curveSegment.StartKelvin, curveSegment.StopKelvin));
            kelvin = roundKelvinValue(kelvin);
            // Rounding can overshoot StopKelvin, so the result is clamped to StopKelvin in the
            // direction the segment moves.
            if (curveSegment.isGoingDown() && kelvin < curveSegment.StopKelvin)
                return curveSegment.StopKelvin;
            if (!curveSegment.isGoingDown() && kelvin > curveSegment.StopKelvin)
                return curveSegment.StopKelvin;
            return kelvin;
        }

        private double getSinusXCoordinate(int time, SinusCurveConfigurationItem configuration)
        {
            return (Math.Sin(configuration.GetBValue() * time + configuration.GetCValue()) + 1.0) / 2.0;
        }

        /// <summary>
        /// The bounds are inclusive, so at a shared boundary the segment listed earlier wins. The
        /// result is null when no segment covers the time.
        /// </summary>
        private SinusCurveConfigurationItem getCurveSegment(int time)
        {
            SinusCurveConfigurationItem nbtMathColorCurveItem = null;
            foreach (var nbtMathColorCurveItem1 in sinusCurveConfiguration)
            {
                if (time >= nbtMathColorCurveItem1.StartTime && time <= nbtMathColorCurveItem1.StopTime)
                {
                    nbtMathColorCurveItem = nbtMathColorCurveItem1;
                    break;
                }
            }

            return nbtMathColorCurveItem;
        }


        /// <summary>
        /// Whole minutes since today's local midnight, so 13:45:30 gives 825.
        /// </summary>
        private int getCurrentTimeInMinuits()
        {
            var midnight = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            return (int) (DateTime.Now - midnight).TotalMinutes;
        }

        public void setKelvinAccuracy(short kelvinAccuracy)
        {
            this.kelvinAccuracy = kelvinAccuracy;
        }

        
        /// <summary>
        /// Rounds to the nearest step with integer math. With an accuracy of 100, 4049 + 50 gives
        /// 4000 and 4050 + 50 gives 4100.
        /// </summary>
        private short roundKelvinValue(short kelvinValue)
        {
            if (kelvinAccuracy <= 1)
                return kelvinValue;

            return (short) (((kelvinValue + (5 * (kelvinAccuracy / 10))) / kelvinAccuracy) * kelvinAccuracy);
        }

        

        /// <summary>
        /// A frame earlier than currentTime is taken to be after midnight. Current 1380 with next
        /// 60 gives (1440 − 1380 + 60)·60 = 7200 seconds.
        /// </summary>
        private int getTimeSpanInSeconds(int currentTime, int nextTimeFrame)
        {
            if (nextTimeFrame < currentTime)
                return (MIDNIGHT - currentTime + nextTimeFrame) * 60;
            else
                return (nextTimeFrame - currentTime) * 60;
        }
    }
}
