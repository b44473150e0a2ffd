/*
 * Holds one segment of a sinus curve: a time span, start and stop kelvin values, four flags
 * coupling each end to a minimum or maximum kelvin, and a filler flag. The segment round-trips
 * through one semicolon-separated string. GetSerializedNbtOptions writes nine fields in a fixed
 * order and DeserializeNbtOptions reads them back by position, so the two must change together.
 */
using be.cyladex.nbtfile.interfaces;
using System;

namespace be.cyladex.nbtfile.doip.CurveConfiguration
{
    public class SinusCurveConfigurationItem : INbtOptionsSerializable, ICloneable
    {
        public bool IsFiller { get; set; }

        public int StartTime { get; set; }
        public int StopTime { get; set; }

        public short StartKelvin { get; set; }
        public short StopKelvin { get; set; }

        public bool IsStartKelvinCoupledToMiniumKelvin { get; set; }
        public bool IsStartKelvinCoupledToMaximumKelvin { get; set; }

        public bool IsStopKelvinCoupledToMiniumKelvin { get; set; }
        public bool IsStopKelvinCoupledToMaximumKelvin { get; set; }

        public object Clone()
        {
            return new SinusCurveConfigurationItem { IsFiller = IsFiller, StartTime = StartTime, StopTime = StopTime, StartKelvin = StartKelvin, StopKelvin = StopKelvin, IsStartKelvinCoupledToMiniumKelvin = IsStartKelvinCoupledToMiniumKelvin, IsStartKelvinCoupledToMaximumKelvin = IsStartKelvinCoupledToMaximumKelvin, IsStopKelvinCoupledToMiniumKelvin = IsStopKelvinCoupledToMiniumKelvin, IsStopKelvinCoupledToMaximumKelvin = IsStopKelvinCoupledToMaximumKelvin };
        }
        public void DeserializeNbtOptions(DoipTable table, string options)
        {
            // The table argument is not used. Fewer than nine fields throws
            // IndexOutOfRangeException, and an unparsable field throws FormatException with
            // earlier properties already assigned. Example:
            // "0;3600;2700;6500;True;False;False;True;False" gives StartTime 0, StopTime 3600,
            // StartKelvin 2700, StopKelvin 6500 and IsFiller false.
            var values = options.Split(';');
            StartTime = int.Parse(values[0]);
            StopTime = int.Parse(values[1]);

            StartKelvin = Int16.Parse(values[2]);
            StopKelvin = Int16.Parse(values[3]);

            IsStartKelvinCoupledToMiniumKelvin = Boolean.Parse(values[4]);
            IsStartKelvinCoupledToMaximumKelvin = Boolean.Parse(values[5]);

            IsStopKelvinCoupledToMiniumKelvin = Boolean.Parse(values[6]);
            IsStopKelvinCoupledToMaximumKelvin = Boolean.Parse(values[7]);
            IsFiller = Boolean.Parse(values[8]);
        }
        public string[] GetSerializedNbtOptions()
        {
            // Booleans are formatted as True or False, which Boolean.Parse accepts on the way
            // back, and IsFiller is written last although it is declared first.
            return new string[] { string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8}", StartTime, StopTime, StartKelvin, StopKelvin, IsStartKelvinCoupledToMiniumKelvin, IsStartKelvinCoupledToMaximumKelvin, IsStopKelvinCoupledToMiniumKelvin, IsStopKelvinCoupledToMaximumKelvin, IsFiller) };
        }


    }
}
