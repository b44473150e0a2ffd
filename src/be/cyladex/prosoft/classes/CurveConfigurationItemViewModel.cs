/*
 * Plain data row for a curve setting: a start time, a Kelvin value and flags marking it as minimum
 * or maximum.
 */
using System;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.prosoft.Classes
{
    public class CurveConfigurationItemViewModel
    {
        public TimeSpan StartTime { get; set; }
        public short Kelvin { get; set; }
        public bool IsMinimumKelvin { get; set; }
        public bool IsMaxiumKelvin { get; set; }
    }
}
