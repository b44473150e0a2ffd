/*
 * Builds and pads a day-long colour temperature schedule of segments timed in minutes from
 * midnight. GetConfigurationItems makes two segments from the table's curve start and stop times,
 * rising from minimum to maximum Kelvin at the midpoint and falling back, then optionally passes
 * them to AutoCompleteConfiguration. That method either adds flat filler segments so the list
 * spans minute 0 to Midnight, or, once fillers exist, realigns the first and last items to their
 * neighbours, changing the list in place.
 */
using System.Collections.Generic;
using System.Linq;

namespace be.cyladex.nbtfile.doip.CurveConfiguration
{ 
    public class SinusCurveConfiguratorGenerator
    {
        /// <summary>
        /// Minutes in a day (1440), the stop time every completed schedule reaches.
        /// </summary>
        public static int Midnight = 24 * 60;

        public List<SinusCurveConfigurationItem> AutoCompleteConfiguration(List<SinusCurveConfigurationItem> listToComplete)
        {
            // A list already holding a filler is resynced rather than padded again, so repeated
            // calls add no new fillers; the first and last items are overwritten whichever item is
            // the filler, and a list of fewer than two items throws at listToComplete[1].
            if (listToComplete.Any(x => x.IsFiller))
            {
                //Set start of the configuration
                SinusCurveConfigurationItem item = listToComplete.First();
                // The leading item becomes a flat segment ending where the second begins, using
                // the second item's start Kelvin and start coupling for both of its ends.
                item.StopTime = listToComplete[1].StartTime;
                item.StartKelvin = listToComplete[1].StartKelvin;
                item.StopKelvin = listToComplete[1].StartKelvin;
                item.IsStartKelvinCoupledToMiniumKelvin = listToComplete[1].IsStartKelvinCoupledToMiniumKelvin;
                item.IsStartKelvinCoupledToMaximumKelvin = listToComplete[1].IsStartKelvinCoupledToMaximumKelvin;
                item.IsStopKelvinCoupledToMiniumKelvin = listToComplete[1].IsStartKelvinCoupledToMiniumKelvin;
                item.IsStopKelvinCoupledToMaximumKelvin = listToComplete[1].IsStartKelvinCoupledToMaximumKelvin;
                
                //Set midnight adjustment
                SinusCurveConfigurationItem lastItem = listToComplete.Last();
                // Mirror of the start: the trailing item begins at the previous item's stop and
                // holds that item's stop Kelvin and coupling up to its own stop time.
                lastItem.StartTime = listToComplete[listToComplete.Count -2].StopTime;
                lastItem.StartKelvin = listToComplete[listToComplete.Count - 2].StopKelvin;
                lastItem.StopKelvin = listToComplete[listToComplete.Count - 2].StopKelvin;
                lastItem.IsStartKelvinCoupledToMiniumKelvin = listToComplete[listToComplete.Count - 2].IsStopKelvinCoupledToMiniumKelvin;
                lastItem.IsStartKelvinCoupledToMaximumKelvin = listToComplete[listToComplete.Count - 2].IsStopKelvinCoupledToMaximumKelvin;
                lastItem.IsStopKelvinCoupledToMiniumKelvin = listToComplete[listToComplete.Count - 2].IsStopKelvinCoupledToMiniumKelvin;
                lastItem.IsStopKelvinCoupledToMaximumKelvin = listToComplete[listToComplete.Count - 2].IsStopKelvinCoupledToMaximumKelvin;
            }
            else
            {
                // Without fillers the first item is read directly, so an empty list throws here. A
                // first segment starting at, say, minute 420 gets a filler from 0 to 420 at that
                // segment's start Kelvin, coupled to the minimum.
                if (listToComplete[0].StartTime != 0)
                {
                    SinusCurveConfigurationItem item = new SinusCurveConfigurationItem()
                    {
                        StartKelvin = listToComplete[0].StartKelvin,
                        StopKelvin = listToComplete[0].StartKelvin,
                        StartTime = 0,
                        StopTime = listToComplete[0].StartTime,
                        IsStartKelvinCoupledToMiniumKelvin = true,
                        IsStartKelvinCoupledToMaximumKelvin = false,
                        IsStopKelvinCoupledToMiniumKelvin = true,
                        IsStopKelvinCoupledToMaximumKelvin = false,
                        IsFiller = true
                    };

                    listToComplete.Insert(0, item);
                }

                // Last() runs after any insert above, so the trailing filler follows the real last
                // segment, for example from 1260 to 1440 at its stop Kelvin.
                if (listToComplete.Last().StopTime != Midnight)
                {
                    SinusCurveConfigurationItem item = listToComplete.Last();
                    SinusCurveConfigurationItem newItem = new SinusCurveConfigurationItem()
                    {
                        StartKelvin = item.StopKelvin,
                        StopKelvin = item.StopKelvin,
                        StartTime = item.StopTime,
                        StopTime = Midnight,
                        IsStartKelvinCoupledToMiniumKelvin = true,
                        IsStartKelvinCoupledToMaximumKelvin = false,
                        IsStopKelvinCoupledToMiniumKelvin = true,
                        IsStopKelvinCoupledToMaximumKelvin = false,
                        IsFiller = true
                    };

                    listToComplete.Add(newItem);
                }
            }

            return listToComplete;
        }

        public List<SinusCurveConfigurationItem> GetConfigurationItems(DoipTable doipTable, bool autoComplete)
        {
            // The cast drops seconds, so 07:00:59 becomes minute 420.
            int start = (int)doipTable.GlbVar.CtcStartTime.TotalMinutes;
            int stop = (int)doipTable.GlbVar.CtcStopTime.TotalMinutes;
            // Defaults kept when the table has no tcDimmers; otherwise the smallest warm-white and
            // largest cold-white values across dimmers replace them.
            short minKelvin = 2500;
            short maxKelvin = 8000;

            if (doipTable.tcDimmers.Values.Any())
            {
                minKelvin = doipTable.tcDimmers.Values.Select(x => x.GetWarmWhiteKelvin()).Min();
                maxKelvin = doipTable.tcDimmers.Values.Select(x => x.GetColdWhiteKelvin()).Max();
            }

            // Start, peak and end Kelvin: the curve rises from minimum to maximum and returns to
            // minimum.
            short[] kelvinSettings = { minKelvin, maxKelvin, minKelvin };

            // Integer midpoint: start 420 and stop 1261 give 420 + 841/2 = 840, so the second half
            // can be one minute longer.
            int middleTimestamp = (start + (stop - start) / 2);
            SinusCurveConfigurationItem item1 = new SinusCurveConfigurationItem()
            {
                StartKelvin = kelvinSettings[0],
                StopKelvin = kelvinSettings[1],
                StartTime = start,
                StopTime = middleTimestamp,
                IsStartKelvinCoupledToMiniumKelvin = true,
                IsStartKelvinCoupledToMaximumKelvin = false,
                IsStopKelvinCoupledToMiniumKelvin = false,
                IsStopKelvinCoupledToMaximumKelvin = true,
                IsFiller = false
            }; 

            SinusCurveConfigurationItem item2 = new SinusCurveConfigurationItem()
            {
                StartKelvin = kelvinSettings[1],
                StopKelvin = kelvinSettings[2],
                StartTime = middleTimestamp,
                StopTime = stop,
                IsStartKelvinCoupledToMiniumKelvin = false,
                IsStartKelvinCoupledToMaximumKelvin = true,
                IsStopKelvinCoupledToMiniumKelvin = true,
                IsStopKelvinCoupledToMaximumKelvin = false,
                IsFiller = false
            };

            List<SinusCurveConfigurationItem> list = new List<SinusCurveConfigurationItem>();
            list.Add(item1);
            list.Add(item2);
            if(autoComplete)
                list = AutoCompleteConfiguration(list);
            return list;
        }

        public bool IsSegmentAutoGenerated(SinusCurveConfigurationItem configuration, List<SinusCurveConfigurationItem> configurations)
        {
            return false;
        }
    }
}
