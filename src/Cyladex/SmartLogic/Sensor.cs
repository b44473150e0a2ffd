/*
 * Holds the settings and live state of one logic-controller sensor or output, and turns its raw
 * integer readings into short display strings. A raw reading goes into GetDisplayVal(int), which
 * first filters out status codes. It then picks a conversion by mType (temperature, humidity,
 * analog, pulse, otherwise light) and hands the number to a formatter that applies mDecimals and
 * the unit and caps the length. The analog and pulse conversions share storage: mMin, mMax and
 * mSignal hold the range and signal kind for analog meters, but pulses-per-unit,
 * real-time-units-per-unit and time base for pulse counters, so the constructor used decides their
 * meaning. Static helpers convert dimmer, temperature, humidity and lux values in both directions.
 */
using System;


using be.cyladex.nbtbase;
using System.Xml.Serialization;
using be.cyladex.nbtbase.constants;

namespace Cyladex.SmartLogic
{
    public class Sensor
    {


        public string mName;
        public bool mShowRealTime;

        public int mType;                   //Type of sensor

        // Sensor kinds, as the switches below and nbtbase's Sensors enum number them.
        public const int TYPE_TEMPERATURE_SENSOR = 1;
        public const int TYPE_LIGHT_SENSOR_U = 3;
        public const int TYPE_LIGHT_SENSOR_NU = 4;
        public const int TYPE_LIGHT_SENSOR_UV = 5;
        public const int TYPE_TEMPERATURE_SENSOR_485 = 6;
        public const int TYPE_DAILY_VARYING_ANALOG_METER = 7;
        public const int TYPE_PULSE_COUNTER = 8;
        public const int TYPE_24h_PULSE_COUNTER = 9;
        public const int TYPE_TEMPERATURE_SENSOR_UPDATABLE_MEM = 101;
        public const int TYPE_WIND_SPEED_SENSOR = 102;
        public const int TYPE_WIND_DIRECTION_SENSOR = 108;
        public const int TYPE_RAIN_SENSOR = 109;

        /// <summary>
        /// Also serves as TimeBase for pulse counters; for analog meters ConvertSensValToAnalog
        /// reads 0 or 1, 2 and 3 as the signal kind.
        /// </summary>
        public int mSignal;                 //Type of signal 
        public int mDecimals;               //Decimals behind the comma

        /// <summary>
        /// Shared storage: the analog range minimum, or PulseCountPerTotalUnit for pulse counters.
        /// </summary>
        private float mMin;                 //Viewdependent on sensor type
        /// <summary>
        /// Shared storage: the analog range maximum, or RTUnitsPerTotalUnit for pulse counters.
        /// </summary>
        private float mMax;                 //Viewdependent on sensor type

        public int[] mFnc;              //Out from smartlogic
        public int[] mLd1;              //Out from smartlogic  
        public int[] mLd2;
        public int[] mLd3;

        public int mLevel;              //Nonfixed
        public int mMode;               //nonfixed
        public int mPreset;             //nonfixed
        public int mTarget;             //nonfixed
        public int mValue;              //Nonfixed

        public bool mProtection;            //Nonfixed

        public int mSpeedcount;             //Nonfixed, Fan-speed preset count
        public int mCurrentSpeed;           //Nonfixed, Current fan speed

        public float PulseCountPerTotalUnit
        {
            get { return mMin; }
            set { mMin = value; }
        }
        public float RTUnitsPerTotalUnit
        {
            get { return mMax; }
            set { mMax = value; }
        }
        public int TimeBase
        {
            get { return mSignal; }
            set { mSignal = value; }
        }
        public string mUnit = "";
        public string mRTUnit = "";

        /// <summary>
        /// For entries without a measuring range: mMin, mMax, mSignal and mDecimals stay 0 and both
        /// units stay empty.
        /// </summary>
        public Sensor(string name, int type, int[] fnc, int[] ld1, int[] ld2, int[] ld3, int speedcount)
        {
            mName = name;
            mType = type;
            mFnc = fnc;
            mLd1 = ld1;
            mLd2 = ld2;
            mLd3 = ld3;
            mSpeedcount = speedcount;         
        }

        /// <summary>
        /// Analog constructor: min and max are the endpoints that ConvertSensValToAnalog maps raw
        /// counts onto, and sign picks the signal kind.
        /// </summary>
        public Sensor(string name, int type, int[] fnc, int[] ld1, int[] ld2, int[] ld3, float min, float max, string unit, int dec, int sign)
        {
            mName = name;
            mType = type;
            mFnc = fnc;
            mLd1 = ld1;
            mLd2 = ld2;
            mLd3 = ld3;

            mMax = max;
            mMin = min;
            mUnit = unit;
            mDecimals = dec;
            mSignal = sign;
        }

        /// <summary>
        /// Pulse-counter constructor: it writes through the properties, so the int pulses-per-unit
        /// and real-time-units-per-unit land in mMin and mMax as floats, and timebase lands in
        /// mSignal.
        /// </summary>
        public Sensor(string name, int type, int[] fnc, int[] ld1, int[] ld2, int[] ld3, int pulseperunit, string unit, string rtunit, int dec, 
            bool showRt, int rtunitsperunit, int timebase)
        {
            mName = name;
            mType = type;
            mFnc = fnc;
            mLd1 = ld1;
            mLd2 = ld2;
            mLd3 = ld3;
            PulseCountPerTotalUnit = pulseperunit;
            mUnit = unit;
            mRTUnit = rtunit;
            mDecimals = dec;
            mShowRealTime = showRt;
            RTUnitsPerTotalUnit = rtunitsperunit;
            TimeBase = timebase;
        }

        /// <summary>
        /// Maps the numeric mode code in mMode to a short label, e.g. 95 gives "HEAT"; any unlisted
        /// code gives "MODE".
        /// </summary>
        public string getModeString()
        {
            switch (mMode)
            {
                case 107: return "HEAT +";
                case 95: return "HEAT";
                case 105: return "VENT";
                case 96: return "COOL";
                case 94: return "AUTO";
                case 106: return "STOP";
                case 108: return "DRY";
                default: return "MODE";
            }

        }

        public bool IsTempSensor()
        {
            if (this.mType == TYPE_TEMPERATURE_SENSOR || this.mType == TYPE_TEMPERATURE_SENSOR_485 || this.mType == TYPE_TEMPERATURE_SENSOR_UPDATABLE_MEM) return true;
            else return false;
        }
        /// <summary>
        /// Formats a value already in physical units, so unlike the int overload it neither checks
        /// status codes nor converts; type 2 is truncated to a whole percent and any unlisted type
        /// is shown as lux.
        /// </summary>
        public string GetDisplayVal(double value)
        {
            string retVal = "";
            switch (this.mType)
            {
                case TYPE_TEMPERATURE_SENSOR:
                case TYPE_TEMPERATURE_SENSOR_485:
                case TYPE_TEMPERATURE_SENSOR_UPDATABLE_MEM:
                    retVal = value.ToString("0.0") + "°C"; break;
                case 2:
                    retVal = ((int)value).ToString() + "%"; break;
                case TYPE_DAILY_VARYING_ANALOG_METER:
                case TYPE_WIND_SPEED_SENSOR:
                    retVal = GetAnalogDisplayVal(value); break;
                case TYPE_PULSE_COUNTER:
                case TYPE_24h_PULSE_COUNTER:
                    retVal = GetPulseDisplayVal(value); break;
                default:
                    retVal = GetLuxString(value); break;
            }
            return retVal;
        }

        public string GetDisplayVal(int value)
        {
            string retVal = "";
            // Raw values of 32512 and above, plus 16126, are status codes rather than readings:
            // 16126 shows blank, the listed codes show their label and all others show "Error".
            if (value >= 32512 || value == 16126)
            {
                switch (value)
                {
                    case 16126: retVal = ""; break;
                    case 32767: retVal = "Data?"; break;
                    case 32762: retVal = "Loop?"; break;
                    case 32763: retVal = "Wait."; break;
                    case 32766: retVal = "Sens?"; break;
                    case 32764: retVal = "Power?"; break;
                    case 32752: retVal = "Version?"; break;

                    default: retVal = "Error"; break;
                }

                return retVal;
            }

            double convVal;
            switch (mType)
            {
                case TYPE_TEMPERATURE_SENSOR:
                case TYPE_TEMPERATURE_SENSOR_485:
                case TYPE_TEMPERATURE_SENSOR_UPDATABLE_MEM:
                    retVal = Sensor.ConvertSensValToTemp(value).ToString("0.0") + "°C"; break;
                case 2:
                    retVal = ConvertSensValToHum(value).ToString() + "%"; break;
                case TYPE_DAILY_VARYING_ANALOG_METER:
                case TYPE_WIND_SPEED_SENSOR:
                    // The value is rounded to mDecimals here, and the formatter then applies its
                    // own fixed format on top.
                    convVal = Math.Round(ConvertSensValToAnalog(value), this.mDecimals);
                    retVal = GetAnalogDisplayVal(convVal); break;
                case TYPE_PULSE_COUNTER:
                case TYPE_24h_PULSE_COUNTER:
                    convVal = Math.Round(ConvertSensValToPulse(value), this.mDecimals);
                    retVal = GetPulseDisplayVal(convVal); break;
                // Light sensor types and any other unlisted type, such as wind direction or rain,
                // fall through to the lux conversion.
                default:
                    double lux = ConvertSensValToLux(value);
                    retVal = GetLuxString(lux); break;
            }

            return retVal;
        }

        /// <summary>
        /// Picks precision by size: whole numbers above 20, one decimal from 1 to 20, two decimals
        /// below 1, and zero keeps its default text. From 10000 the label shortens to "L", e.g.
        /// 12345.6 gives "12346L" and 0.456 gives "0.46Lux". The decimal separator follows the
        /// current culture.
        /// </summary>
        private string GetLuxString(double lux)
        {
            string luxLabel = "Lux";
            // This initial text is what remains for zero, or if rounding throws, since the catch
            // leaves retVal as set here.
            string retVal = lux.ToString() ?? "";
            if (lux >= 10000)
                luxLabel = "L";

            try
            {
                if (lux > 20)
                {
                    retVal = Math.Round(lux, 0).ToString()??"";
                }
                else if (lux >= 1)
                {
                    retVal = Math.Round(lux, 1).ToString()??"";
                }
                else if (lux == 0)
                    lux = 0;
                else
                {
                    retVal = Math.Round(lux, 2).ToString()??"";
                }
            }
            catch (Exception)
            {
            }
            return retVal + luxLabel;
        }

        /// <summary>
        /// Only 1 and 2 decimals get a fixed format; any other mDecimals truncates toward zero to
        /// an integer. With the unit appended, text over six characters becomes "OVERFL", e.g.
        /// 123.45 with unit "m3" is eight characters.
        /// </summary>
        private string GetAnalogDisplayVal(double value)
        {
            string retVal = "";

            if (mDecimals == 2)
                retVal = value.ToString("0.00");
            else if (mDecimals == 1)
                retVal = value.ToString("0.0");
            else
                retVal = ((int)value).ToString() ?? "";
            retVal += mUnit;

            if (retVal.Length > 6)
            {
                retVal = "OVERFL";
            }

            return retVal;
        }
        /// <summary>
        /// Appends mRTUnit in real-time mode and mUnit otherwise. If the result is over six
        /// characters the unit is dropped, and if the number alone still exceeds six, "HIGH" is
        /// shown. E.g. "1234.5" plus "kWh" is nine characters, so "1234.5" is shown without its
        /// unit.
        /// </summary>
        private string GetPulseDisplayVal(double value)
        {
            string retVal = "";
            if (mDecimals == 2)
                retVal = value.ToString("0.00");
            else if (mDecimals == 1)
                retVal = value.ToString("0.0");
            else
                retVal = ((int)value).ToString() ?? "";
            if (this.mShowRealTime)
                retVal += mRTUnit;
            else
                retVal += mUnit;

            if (retVal.Length > 6)
            {
                // Replace removes every occurrence of the unit text, not only the trailing one.
                if (this.mShowRealTime && !string.IsNullOrEmpty(mRTUnit))
                    retVal = retVal.Replace(mRTUnit, "");
                else if (!this.mShowRealTime && !string.IsNullOrEmpty(mUnit))
                    retVal = retVal.Replace(mUnit, "");

                if (retVal.Length > 6)
                {
                    retVal = "HIGH";
                }
            }

            return retVal;
        }

        /// <summary>
        /// Seconds in one period of a time-base code: 1 gives 1, 2 gives 60, 3 gives 3600, 4 and 5
        /// give 86400, and unknown codes count as 1.
        /// </summary>
        private int SecondsPerTimeBase(int timebase)
        {
            switch (timebase)
            {
                case 1: return 1;
                case 2: return 60;
                case 3: return 3600;
                case 4: return 86400;
                case 5: return 86400;
                default: return 1;
            }
        }

        /// <summary>
        /// Looks the dimmer value up in the table and returns its index as the percentage. Value 3,
        /// absent from the table, returns 255, and any other value outside it is scaled linearly,
        /// e.g. 100 gives round(39.2) = 39.
        /// </summary>
        public static int ConvertDimValToPerc(int val)
        {

            int[] valArray = {0,2,5,7,10,12,15,17,20,22,25,28,30,33,35,38,40,43,45,48,51,53,56,58,61,63,66,68,71,73,76,79,
				81,84,86,89,91,94,96,99,102,104,107,109,112,114,117,119,122,124,127,130,132,135,137,140,142,145,147,
				150,153,155,158,160,163,165,168,170,173,175,178,181,183,186,188,191,193,196,198,201,204,206,209,211,
				214,216,219,221,224,226,229,232,234,237,239,242,244,247,249,252,255};
            for (int i = 0; i < valArray.Length; i++)
            {
                if (val == valArray[i]) return i;
            }

            if (val == 3) return 255;
            else return (int)Math.Round((double)val / 255 * 100);
        }

        /// <summary>
        /// A percentage from 0 to 100 indexes the table directly, 255 returns 3 so that code
        /// survives a round trip through ConvertDimValToPerc, and any other input returns 0.
        /// </summary>
        public static int ConvertPercToDimVal(int val)
        {
            int[] valArray = {0,2,5,7,10,12,15,17,20,22,25,28,30,33,35,38,40,43,45,48,51,53,56,58,61,63,66,68,71,73,76,79,
				81,84,86,89,91,94,96,99,102,104,107,109,112,114,117,119,122,124,127,130,132,135,137,140,142,145,147,
				150,153,155,158,160,163,165,168,170,173,175,178,181,183,186,188,191,193,196,198,201,204,206,209,211,
				214,216,219,221,224,226,229,232,234,237,239,242,244,247,249,252,255, 3};

            if (val >= 0 && val <= 100) return valArray[val];
            else if (val == 255) return 3;
            else return 0;
        }

        /// <summary>
        /// Divides the raw value by 10 and subtracts 273, e.g. 2931 gives 20.1; values from 32765
        /// up are returned unconverted.
        /// </summary>
        public static double ConvertSensValToTemp(int val)
        {
            if (val < 32765)
                return (double)val / 10 - 273;

            return val;
        }

        /// <summary>
        /// Uses a different scale from ConvertSensValToTemp: half-degree steps starting at -40,
        /// e.g. 20.0 gives (20 + 40) * 2 = 120. Temperatures outside -40 to 80 return 0, and the
        /// cast truncates fractions of a step.
        /// </summary>
        public static int ConvertTempToSensVal(double val)
        {
            if (val < -40.0 || val > 80.0) return 0;
            return (int)((val + 40.0) * 2);
        }

        /// <summary>
        /// The raw humidity is already a percentage; anything above 100 returns 0, while negative
        /// values pass through.
        /// </summary>
        public static int ConvertSensValToHum(int val)
        {
            if (val <= 100) return val;
            return 0;
        }

        /// <summary>
        /// Rejects values outside 0 to 100 with 0, otherwise rounds with banker's rounding, so 50.5
        /// gives 50.
        /// </summary>
        public static int ConvertHumToSensVal(double val)
        {
            if (val < 0 || val > 100) return 0;
            return (int)Math.Round(val, 0);
        }

        /// <summary>
        /// Raw light values are on a logarithmic scale, lux = 10^(val/40) - 1, e.g. 80 gives 99.
        /// Raw values from 0xF1 up give 0, and results are rounded in the same size bands that
        /// GetLuxString uses.
        /// </summary>
        public static double ConvertSensValToLux(int val)
        {
            double retVal = 0;
            if (val < 0xF1)
            {
                retVal = ((double)System.Math.Pow(10, ((double)val / 40)) - 1);
                if (retVal == 255) retVal = 254;
                if (retVal > 20)
                    retVal = System.Math.Round(retVal, 0);
                else if (retVal >= 1)
                    retVal = System.Math.Round(retVal, 1);
                else
                    retVal = System.Math.Round(retVal, 2);
            }

            return retVal;
        }

        public static int ConvertLuxToSensVal(double val)
        {
            if (val < 0) return 0;
            else if (val > 999999) return 0xF0;
            // Reverses the scale above with truncation: 99 lux gives log10(100) * 40 = 80.
            // Negatives give 0, and anything above 999999 is capped at 0xF0.
            return (int)(Math.Log10(val + 1) * 40);
        }

        /// <summary>
        /// Maps the raw count linearly onto the mMin..mMax range, with the divisor and offset
        /// chosen by mSignal. With min 0 and max 100, signal 1 maps 1023 to 100, and signal 3 maps
        /// 176 to 0 and 880 to 100; an unlisted signal returns 0.
        /// </summary>
        public double ConvertSensValToAnalog(int value)
        {
            double returnValue = 0.0;
            if (this.mSignal == 1 || this.mSignal == 0)  //0-10V & error
            {
                returnValue = (this.mMax - this.mMin) / 1023 * value + this.mMin;
            }
            else if (this.mSignal == 2)  //2-10V
            {
                returnValue = (this.mMax - this.mMin) / 880.0 * value + this.mMin;
            }
            else if (this.mSignal == 3)  //4-20mA
            {
                returnValue = (this.mMax - this.mMin) / 704 * (value - 176) + this.mMin;
            }
            return returnValue;
        }

        /// <summary>
        /// In total mode the pulses are divided by pulses per unit, e.g. 500 with 1000 gives 0.5.
        /// In real-time mode the result is also scaled by RT units per unit and by the time base's
        /// seconds over 3600: 500 pulses, 1000 per unit, RT factor 1 and time base 3 give 500 *
        /// 3600 / 3600000 = 0.5. A zero pulses-per-unit gives infinity or NaN, since the division
        /// is on doubles.
        /// </summary>
        public double ConvertSensValToPulse(int value)
        {
            double returnval = 0.0;
            if (this.mShowRealTime)
            {
                returnval = (double)value * ((double)RTUnitsPerTotalUnit * (double)SecondsPerTimeBase(this.TimeBase)) / (3600.0 * (double)PulseCountPerTotalUnit);
            }
            else
            {
                returnval = (double)value / (double)this.PulseCountPerTotalUnit;
            }
            return returnval;
        }
    }
}
