/*
 * Converts a TTSensor into a Function record by copying its identity fields and building a
 * SensorInfo that says how the sensor is shown and charted. ToFunction fills the SensorInfo in
 * three separate passes: one for pulse counters, one for sense types 7, 102 and 107, and one for
 * temperature sensors. One sensor can match more than one pass. GetSensorTypeForOpus supplies the
 * SensorType.
 */
namespace OpusTable.Generator.Extensions
{
    using be.cyladex.nbtbase.constants;
    using be.cyladex.nbtfile.doip;
    using be.cyladex.nbtbase.classes;

    public static class TTSensorEx
    {
        public static Function ToFunction(this TTSensor sensor)
        {
            // Sensor functions are always visible and subscribable, and Category comes from
            // GetOPUSIcon rather than from an Icon field.
            var function = new Function()
            {
                Central = sensor.Centrale,
                FunctionType = sensor.Fnc,
                Load = sensor.Load,
                Category= (Icons)sensor.GetOPUSIcon(),
                Name = sensor.Name,
                IsVisible = true,
                IsSubscribable=true
            };

            // HasChart is true only for a positive ChartIndex, so 0 gives false. ChartType starts
            // at 1 and only the pulse branch changes it.
            var sensorInfo = new SensorInfo()
            {
                SensorType = sensor.GetSensorTypeForOpus(),
                IsControlled = sensor.IsControlledForOPUS(),
                IsHeating = sensor.IsHeating(),
                IsCooling = sensor.IsCooling(),
                HasChart = sensor.ChartIndex > 0,
                ChartType = 1
            };


            // Fill in Pulse Values
            if (sensor.IsPulseCounter())
            {
                sensorInfo.PulsePerUnit = be.cyladex.nbtbase.classes.NumberHelper.FloatToCultureInvariantString(sensor.PulseCountPerTotalUnit);
                sensorInfo.SensorRTUnit = sensor.mRTUnit;
                sensorInfo.Decimals = sensor.mDecimals;
                sensorInfo.ShowRealTime = sensor.ShowRealTime;
                sensorInfo.RtUnitsperunit = be.cyladex.nbtbase.classes.NumberHelper.FloatToCultureInvariantString(sensor.RTUnitsPerTotalUnit);
                sensorInfo.TimeBase = sensor.TimeBase;
                sensorInfo.SensorMeasurementUnit = sensor.mUnit;


                // Not in Analyse for the Energy Counter
                if (!sensor.mUnit.ToLower().Equals("w"))
                {
                    sensorInfo.ChartType = 2;
                }
            }

            // Fill in Analog Values
            if (sensor.GetSensType() == 7 || sensor.GetSensType() == 102 ||
                sensor.GetSensType() == 107)
            {
                // This runs after the pulse branch, so a sensor matching both writes
                // SensorMeasurementUnit and Decimals twice, from the same sensor fields.
                sensorInfo.Minimum = NumberHelper.FloatToCultureInvariantString(sensor.mMinimum);
                sensorInfo.Maximum = NumberHelper.FloatToCultureInvariantString(sensor.mMaximum);
                sensorInfo.SensorMeasurementUnit = sensor.mUnit;
                sensorInfo.Decimals = sensor.mDecimals;
                sensorInfo.SignalType = sensor.mSignalType;
            }

            // Fill in Temperature Values
            if (sensor.IsTemperatureSensor())
                sensorInfo.Resolution = sensor.StepSize;

            function.Sensor = sensorInfo;

            return function;
        }

        /// <summary>
        /// The seven listed cases ignore the sensor and return whatever ClsGlb.GetTempScale gives
        /// at that moment. Sense type 11 becomes 5 and 107 becomes 7. Any other value, such as 3,
        /// passes through unchanged.
        /// </summary>
        public static int GetSensorTypeForOpus(this TTSensor sensor)
        {
            switch (sensor.GetSensType())
            {
                // Temperature
                case 1:
                case 6:
                case 12:
                case 101:
                case 104:
                case 105:
                case 106:
                    return ClsGlb.GetTempScale();
                case 11:
                    return 5;
                case 107:
                    return 7;
                default:
                    return sensor.GetSensType();
            }
        }
    }
}
