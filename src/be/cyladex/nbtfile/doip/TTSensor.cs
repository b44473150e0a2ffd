using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Windows.Forms;

using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.Extensions;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.exceptions;
using be.cyladex.print.print;
using be.cyladex.resources.Resources;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Slot 0 of mFnc, mLd1, mLd2 and mLd3 is the heating side and slot 1 the cooling side. The
    /// capability getters and IsControlled index both slots directly, so every array needs at least
    /// two entries. Non-temperature sensors read, write and print only slot 0's function and
    /// outputs.
    /// </summary>
    public class TTSensor : TTMultiRoomScreenDevice, ICloneable, IPrintable
    {
        /// <summary>Sensor kinds (mType) as the writer and the function selector name them.</summary>
        public enum SensorType
        {
            /// <summary>
            /// Members taken from Sensors carry the same numbers as those Sensors values; the
            /// literal members do not come from Sensors. Nothing in this class reads SensorType;
            /// mType is always compared against Sensors.
            /// </summary>
            HEATEDFLOOR = Sensors.UnderFloor, ENERGY = Sensors.POWER,
            ELEGRO = 216, VENTILCONVECTOR = 217, AIRCONDITION = 218, HEATINGP = 219,
            ST_NO = Sensors.NO, ST_STD = Sensors.TEMP, ST_Generic = 220, ST_ELAPSED_1_SECOND = 221
        }

        /// <summary>Functions a heating or cooling output can be driven by (Functions values).</summary>
        private enum Fncs { LOCAL_MOOD = Functions.LMD, FLAG = Functions.FLAG }

        /// <summary>Screen categories: a thermostat's icon 11 counts as 15 (TTScreenDevice), a plain sensor's icon is 3.</summary>
        private enum IconFamily { GRAY_SENSOR = Icons.SENSOR, TEMP_SENSOR = 15 }

        #region Sensorwaarden

        /// <summary>
        /// Both limits start at 0 and only reach the clamped ranges once a setter runs, for example
        /// through SetSensMaxTemp while reading or through Clone. Until then, GetSensPresetMax,
        /// GetSensPresetMin and InitPresetUpDownControl see 0 for own temperature sensors.
        /// </summary>
        private float mSensMaxTemp = 0;
        private float mSensMinTemp = 0;

        public float SensMaxTemp
        {
            get { return mSensMaxTemp; }
            set
            {
                if (mSensMaxTemp == value)
                    return;

                // Setting a value outside the range clamps it: the maximum to 20–40 °C and the
                // minimum (below) to 5–30 °C. The equality check compares the unclamped value, so
                // a repeat out-of-range set still raises the change event.
                if (value < 20f)
                    mSensMaxTemp = 20f;
                else if (value > 40f) mSensMaxTemp = 40f; else mSensMaxTemp = value;

                // Raised after the store, so a listener that reads SensMaxTemp sees the clamped
                // value, for example 40 after setting 45.
                OnPropertyChanged("SensMaxTemp");
            }
        }

        /// <summary>
        /// Clamped on its own to 5–30 °C. The setter does not compare the new minimum with
        /// SensMaxTemp, so the two allowed ranges overlap between 20 and 30.
        /// </summary>
        public float SensMinTemp
        {
            get { return mSensMinTemp; }
            set
            {
                if (mSensMinTemp == value)
                    return;

                // Example: setting 3 stores 5, setting 31 stores 30, and setting 18.5 stores 18.5.
                if (value < 5f)
                    mSensMinTemp = 5f;
                else if (value > 30f) mSensMinTemp = 30f; else mSensMinTemp = value;

                OnPropertyChanged("SensMinTemp");
            }
        }
        #endregion

        /// <summary>Sensor kinds (GetSensType) under the names the input form uses.</summary>
        public const int TEMPERATURESENS = (int)Sensors.TEMP;
        /// <summary>
        /// Each constant is the int value of a Sensors member, so it can be compared directly with
        /// GetSensType(), which returns mType unchanged.
        /// </summary>
        public const int TEMPERATURE_AIRZONE_SENSOR = (int)Sensors.AIRZ;
        public const int TEMPERATURESENS_UFH = (int)Sensors.UnderFloor;
        public const int SWITCH_PT100_SENSOR = (int)Sensors.PT100;
        public const int TEMPERATURE_IR_COOKIE = (int)Sensors.IR_COOKIE;
        public const int TEMPERATURE_HVAC_SENSOR = (int)Sensors.TDSIP_HVAC;
        public const int TEMPERATURE_MODBUS_SENSOR = (int)Sensors.Modbus;
        public const int PULSESENS = (int)Sensors.PULSE;
        public const int PWRSENS = (int)Sensors.POWER;
        public const int GAS_VOC_SENSOR = (int)Sensors.VOC_Sensor;
        /// <summary>Signal types (mSignalType): 0 4-20mA, 1 0-10V, 2 0-5V, 3 1-5V; a pulse input is none of these.</summary>
        public const int STYPE_0TO10V = 1;
        /// <summary>
        /// 4 lies outside the 0–3 signal types that the scaling code switches on.
        /// GetSensorValueString and InitPresetUpDownControl then fall back to the 1023 full scale,
        /// while GetTDSValueFromLevel matches no branch and returns 0 for any in-range setpoint.
        /// </summary>
        public const int STYPE_PULSE = 4;
        /// <summary>Time bases of a counter (TimeBase).</summary>
        public const int TIMEBASE_MINUTE = (int)Sensors.TIMEBASE_MIN;
        /// <summary>
        /// The TimeBase switches in this class use the literal cases 1 to 4, giving 1, 60, 3600 and
        /// 86400 seconds. Any other time base keeps 1.
        /// </summary>
        public const int TIMEBASE_HOUR = (int)Sensors.TIMEBASE_UUR;

        /// <summary>
        /// Cooling-night setpoint in °C. It starts at 30 while the other presets start at 0. It is
        /// only encoded in the kelvin short form (GetCoolingNightShort), and Print shows it as the
        /// cooling night value.
        /// </summary>
        private float mCoolNight = 30;

        /// <summary>
        /// Sensor kind as a Sensors value, assigned only by SetType, which also picks the Icon.
        /// Nearly every getter, encoder and writer switches on it, so changing the type changes how
        /// stored presets are read and written.
        /// </summary>
        private int mType = 0;
        /// <summary>
        /// The day, night and standby presets hold °C for temperature types and the sensor's own
        /// unit otherwise. Standby is a difference: Print subtracts it from the day value for
        /// heating and adds it for cooling.
        /// </summary>
        private float mDay = 0;
        private float mNight = 0;
        private float mStandby = 0;
        /// <summary>
        /// Temperature offset. Its byte form carries a sign bit (GetCompensationByte), and the
        /// preset lists limit it to -5 to 5.
        /// </summary>
        private float mCompensation = 0;
        /// <summary>
        /// Function code per side, 0 heating and 1 cooling; 0 or less means no function
        /// (IsControlled). The field is null until a constructor runs: the short constructor makes
        /// two zeros, and the long one keeps the caller's array.
        /// </summary>
        private int[] mFnc = null;
        /// <summary>
        /// Output addresses per side. Ld1 is the switched output, the fan coil key or the low step;
        /// Ld2 is the analog output or the middle step; Ld3 is the high step. An Ld1 of -1 is
        /// skipped when writing, and -1 marks a free step slot when reading.
        /// </summary>
        private int[] mLd1 = null;
        private int[] mLd2 = null;
        private int[] mLd3 = null;

        /// <summary>
        /// Defaults to 1. It picks the full scale for analog scaling: 0 and 1 use 1023 steps, 2
        /// uses 880, and 3 uses 704 with a raw offset of 176.
        /// </summary>
        public int mSignalType = 1;

        /// <summary>
        /// Unit appended to analog values and, for pulse counters, to totals.
        /// </summary>
        public string mUnit = "";
        /// <summary>
        /// Unit appended to the real-time rate of a pulse counter.
        /// </summary>
        public string mRTUnit = "";
        /// <summary>
        /// Analog scale end points: the values shown for raw 0 and for full scale. Setpoints must
        /// lie strictly between them. Pulse counters reuse both fields under other names.
        /// </summary>
        public float mMinimum = 0;
        public float mMaximum = 100;
        /// <summary>
        /// Number of decimal places used to round and format analog and pulse values. The setpoint
        /// lists round to two places more.
        /// </summary>
        public int mDecimals = 0;

        /// <summary>
        /// Zone and system or group numbers on an external climate interface. They are written on
        /// the "o;" line and formatted by GetExternalSensZoneStr. Pulse counters reuse them as
        /// TimeBase and the ShowRealTime flag.
        /// </summary>
        public int mExternalZoneNr = 0;
        public int mSystemNr = 0;

        #region wordt enkel bij dubbele temp sensor gebruikt.
        /// <summary>
        /// WriteTempSensorFunctionSet writes these as the "c;h" and "c;k" lines, through each
        /// type's Value, together with the matching UseDefault flag.
        /// </summary>
        private CoolingSystemType mCoolingSystemType;
        private HeatingSystemType mHeatingSystemType;

        /// <summary>
        /// 0 means no chart was chosen. Any non-zero index makes ShowChart return true.
        /// </summary>
        private int mChartIndex = 0;

        /// <summary>
        /// Both start true and change only through their properties, which raise a change event.
        /// </summary>
        private bool mUseDefaultHeatingType = true;
        private bool mUseDefaultCoolingType = true;
        #endregion

        #region wordt gebruikt in cookie sensoren

        /// <summary>
        /// Stored step size in tenths of a degree. The StepSize getter returns it only for IRCookie
        /// and IRCookieSens.
        /// </summary>
        private int mStepSize = 5;
        /// <summary>
        /// Speed count filled from a fan coil (SetFanCoilLd, UpdateOutput) or from a cookie
        /// (SetIrCookieLd). The SpeedCount getter returns it for fan-coil functions and for
        /// external types other than Airzone.
        /// </summary>
        private int mSpeedCount;
        /// <summary>
        /// Read only for IRCookie_For_GUI. IRCookieSens reports swing whatever this field holds.
        /// </summary>
        private bool mHasSwing;
        /// <summary>
        /// Auto speed and auto mode as reported by the external unit. Both are written on the
        /// cookie "o;" lines, and auto speed also gates HasAutoSpeed for the GUI cookie type.
        /// </summary>
        public bool mExternalAutoSpeed = false;
        public bool mExternalAutoMode = false;
        #endregion

        /// <summary>
        /// Mode capabilities copied from a fan coil or a cookie. The Allow* getters consult them
        /// only for cookie types and, for own sensors, when a side uses SetFanCoil; otherwise the
        /// getters derive the answer from mType and mFnc.
        /// </summary>
        private bool mAllowHeating = true;
        private bool mAllowCooling = true;
        private bool mAllowVentilation = true;
        private bool mAllowDry = true;

        /// <summary>
        /// Print fills a single page.
        /// </summary>
        public int RequiredPages { get { return 1; } }

        #region HasPresetsAvailable

        /// <summary>
        /// Cookie and Airzone types always have presets. Temperature sensors need a heating or
        /// cooling function, other sensors need function 0.
        /// </summary>
        public bool HasPresetsAvailable()
        {
            // Example: a PT100 with mFnc {0, 4} has presets because the cooling side is set; a
            // HUMIDITY_SENSOR with mFnc[0] of 0 has none. Types without a case, such as
            // BUS_SENSOR, return false.
            switch ((Sensors)mType)
            {
                case Sensors.IRCookie_For_GUI:
                case Sensors.Airzone:
                case Sensors.IRCookie:
                case Sensors.IRCookieSens:
                    return true;
                case Sensors.Underfloor:
                case Sensors.TEMP_SENSOR_NORMAL:
                case Sensors.PT100:
                    return GetFnc(0) != 0 || GetFnc(1) != 0;
                case Sensors.LIGHT_SENSOR:
                case Sensors.LIGHT_SENSOR_NORMAL:
                case Sensors.SUN:
                case Sensors.ColorLight:
                case Sensors.HUMIDITY_SENSOR:
                case Sensors.WIND_SENSOR:
                case Sensors.INPUT_INTERFACE:
                case Sensors.INPUT_INTERFACE_WITH_MEM:
                case Sensors.INPUT_INTERFACE_INCREM:
                case Sensors.INPUT_INTERFACE_DECREM:
                    return GetFnc(0) != 0;
            }
            return false;
        }
        #endregion

        #region properties

        /// <summary>
        /// Raises a change event only when the value actually changes. WriteTempSensorFunctionSet
        /// writes it on the "c;h" line.
        /// </summary>
        public bool UseDefaultHeatingType
        {
            get { return mUseDefaultHeatingType; }
            set
            {
                if (mUseDefaultHeatingType == value)
                    return;
                mUseDefaultHeatingType = value;
                OnPropertyChanged("UseDefaultHeatingType");
            }
        }

        /// <summary>
        /// The event name repeats the property name as spelled, so bindings to
        /// UseDeafultCoolingType receive it. The value goes on the "c;k" line.
        /// </summary>
        public bool UseDeafultCoolingType
        {
            get { return mUseDefaultCoolingType; }
            set
            {
                if (mUseDefaultCoolingType == value)
                    return;
                mUseDefaultCoolingType = value;
                OnPropertyChanged("UseDeafultCoolingType");
            }
        }

        /// <summary>
        /// Setting the same value raises no event. WriteTempSensorFunctionSet writes the type's
        /// Value.
        /// </summary>
        public CoolingSystemType CoolingSystemType
        {
            get { return mCoolingSystemType; }
            set
            {
                if (mCoolingSystemType == value)
                    return;
                mCoolingSystemType = value;
                OnPropertyChanged("CoolingSystemType");
            }
        }

        public HeatingSystemType HeatingSystemType
        {
            get { return mHeatingSystemType; }
            set
            {
                if (mHeatingSystemType == value)
                    return;
                mHeatingSystemType = value;
                OnPropertyChanged("HeatingSystemType");
            }
        }

        /// <summary>
        /// This setter raises no change event.
        /// </summary>
        public int ChartIndex
        {
            get { return mChartIndex; }
            set
            {
                // Values outside 0–100 reset the chart index to 0, which means no chart.
                if (value < 0 || value > 100)
                    mChartIndex = 0;
                else
                    mChartIndex = value;
            }
        }

        /// <summary>
        /// The getter ignores mStepSize except for IRCookie and IRCookieSens. For other types,
        /// setting StepSize raises the event but does not change what is read back. Example: an
        /// Underfloor sensor always returns 5 (0.5 °C), the GUI cookie 10 and a light sensor 1.
        /// </summary>
        public int StepSize
        {
            get
            {
                if (mType == (byte)Sensors.IRCookie || mType == (byte)Sensors.IRCookieSens)
                    return mStepSize;
                if (mType == (byte)Sensors.IRCookie_For_GUI)
                    return 10;
                if (IsTemperatureSensor())
                    return 5;
                return 1;
            }
            set
            {
                mStepSize = value;
                OnPropertyChanged("StepSize");
            }
        }

        /// <summary>
        /// Temperature sensors only. A fan-coil function returns the stored speed count, a step
        /// function returns 3, and any other controlled function returns 1.
        /// </summary>
        public int SpeedCount
        {
            get
            {
                if (!IsTemperatureSensor())
                    return 0;
                if (!IsControlled())
                    return 0;
                if (IsCyladexTemperatureSensor())
                {
                    // mFnc has to hold at least 2 entries. The first constructor takes the array
                    // as given, without checking its length.
                    if (mFnc[0] == (int)Actions.SetFanCoil || mFnc[1] == (int)Actions.SetFanCoil)
                        return mSpeedCount;
                    if (mFnc[0] == (int)Actions.StepsAnd || mFnc[0] == (int)Actions.StepsOr
                        || mFnc[1] == (int)Actions.StepsAnd || mFnc[1] == (int)Actions.StepsOr)
                        return 3;
                    return 1;
                }
                // Airzone always reports one speed. IRCookie, IRCookieSens and IRCookie_For_GUI
                // return the stored count, which comes from the cookie or from Clone.
                if (mType == (byte)Sensors.Airzone)
                    return 1;
                return mSpeedCount;
            }
            // Stores the raw count even when the getter would compute a different value for the
            // current function.
            set { mSpeedCount = value; }
        }

        /// <summary>
        /// Only the GUI cookie type has no measured value; every other type reports one, including
        /// non-temperature sensors.
        /// </summary>
        public bool HasMeasuredValue
        {
            get { return mType != (byte)Sensors.IRCookie_For_GUI; }
        }

        /// <summary>
        /// Auto speed needs at least 2 speeds. The GUI cookie type offers it only when the external
        /// unit reports it.
        /// </summary>
        public bool HasAutoSpeed
        {
            get
            {
                // SpeedCount is read twice here, and for own sensors it is computed from mFnc each
                // time. Example: StepsOr on the heating side gives 3, so auto speed is offered; a
                // single plain function gives 1, so it is not.
                if (SpeedCount == 0 || SpeedCount == 1)
                    return false;
                if (mType == (byte)Sensors.IRCookie_For_GUI)
                    return mExternalAutoSpeed;
                return true;
            }
        }

        public bool HasSwing
        {
            get
            {
                // Setting HasSwing stores mHasSwing for any type, but only IRCookie_For_GUI reads
                // it back.
                switch ((Sensors)mType)
                {
                    case Sensors.IRCookieSens:
                        return true;
                    case Sensors.IRCookie_For_GUI:
                        return mHasSwing;
                }
                return false;
            }
            set { mHasSwing = value; }
        }

        public bool AllowDry
        {
            get
            {
                // Own temperature sensors never report dry here, even with a fan coil;
                // AllowAutoHeatCool reads mAllowDry directly instead.
                switch ((Sensors)mType)
                {
                    case Sensors.IRCookieSens:
                    case Sensors.IRCookie:
                    case Sensors.IRCookie_For_GUI:
                        return mAllowDry;
                }
                return false;
            }
            set { mAllowDry = value; }
        }

        public bool AllowVentilation
        {
            get
            {
                switch ((Sensors)mType)
                {
                    case Sensors.IRCookieSens:
                    case Sensors.IRCookie:
                    case Sensors.IRCookie_For_GUI:
                        return mAllowVentilation;
                    case Sensors.Airzone:
                        return true;
                    case Sensors.TEMP_SENSOR_NORMAL:
                    case Sensors.PT100:
                    case Sensors.Underfloor:
                        // Reads both mFnc slots, so mFnc must hold two entries. Without a fan coil
                        // on either side, own sensors report no ventilation.
                        if (mFnc[1] == (int)Actions.SetFanCoil || mFnc[0] == (int)Actions.SetFanCoil)
                            return mAllowVentilation;
                        break;
                }
                return false;
            }
            set { mAllowVentilation = value; }
        }

        /// <summary>
        /// Temperature sensors can cool whenever a cooling function is set. With a fan coil, the
        /// fan coil's own cooling flag decides.
        /// </summary>
        public bool AllowCooling
        {
            get
            {
                switch ((Sensors)mType)
                {
                    case Sensors.IRCookieSens:
                    case Sensors.IRCookie:
                    case Sensors.IRCookie_For_GUI:
                        return mAllowCooling;
                    case Sensors.Airzone:
                        return true;
                    case Sensors.TEMP_SENSOR_NORMAL:
                    case Sensors.PT100:
                    case Sensors.Underfloor:
                        // Only the cooling slot decides. Example: mFnc {1, 0} gives false and {0,
                        // 1} gives true. SetFanCoil in slot 1 returns the flag copied from the fan
                        // coil.
                        if (mFnc[1] == (int)Actions.SetFanCoil)
                            return mAllowCooling;
                        return mFnc[1] != 0;
                }
                return false;
            }
            set { mAllowCooling = value; }
        }

        public bool AllowHeating
        {
            get
            {
                switch ((Sensors)mType)
                {
                    case Sensors.IRCookieSens:
                    case Sensors.IRCookie:
                    case Sensors.IRCookie_For_GUI:
                        return mAllowHeating;
                    case Sensors.Airzone:
                        return true;
                    case Sensors.TEMP_SENSOR_NORMAL:
                    case Sensors.PT100:
                    case Sensors.Underfloor:
                        // Mirror of AllowCooling, on heating slot 0.
                        if (mFnc[0] == (int)Actions.SetFanCoil)
                            return mAllowHeating;
                        return mFnc[0] != 0;
                }
                return false;
            }
            set { mAllowHeating = value; }
        }

        /// <summary>
        /// Heat/cool auto mode needs both heating and cooling. When a fan coil is used, it follows
        /// the dry flag, which is the inverter setting.
        /// </summary>
        public bool AllowAutoHeatCool
        {
            get
            {
                // For cookie and Airzone types the fan-coil check still runs on mFnc. Example: an
                // own sensor with plain functions on both sides returns true; with SetFanCoil on
                // either side it returns mAllowDry, which SetFanCoilLd set from the inverter
                // check.
                if (AllowCooling && AllowHeating)
                {
                    if (mFnc[1] == (int)Actions.SetFanCoil || mFnc[0] == (int)Actions.SetFanCoil)
                        return mAllowDry;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Pulse counters reuse mMinimum as pulses per total unit, mMaximum as RT units per total
        /// unit, mExternalZoneNr as the time base and mSystemNr as the real-time flag.
        /// </summary>
        public float PulseCountPerTotalUnit
        {
            get { return mMinimum; }
            set { mMinimum = value; }
        }

        public float RTUnitsPerTotalUnit
        {
            get { return mMaximum; }
            set { mMaximum = value; }
        }

        /// <summary>
        /// The switches in GetSensorValueString, GetTDSValueFromLevel and InitPresetUpDownControl
        /// read this as 1 to 4.
        /// </summary>
        public int TimeBase
        {
            get { return mExternalZoneNr; }
            set { mExternalZoneNr = value; }
        }

        public bool ShowRealTime
        {
            // Any positive mSystemNr counts as showing real time. Setting the value stores only 1
            // or 0.
            get { return mSystemNr > 0; }
            set
            {
                if (value)
                    mSystemNr = 1;
                else
                    mSystemNr = 0;
            }
        }
        #endregion

        #region public constructor

        /// <summary>
        /// SetType runs first, so Icon follows the type. The four arrays are stored as given, not
        /// copied, so the caller and this sensor share them; Clone passes fresh arrays. Limits,
        /// zone numbers and capability flags not in the parameter list keep their field defaults.
        /// </summary>
        public TTSensor(int Type, float Compensation, float Day, float Night, float Standby, float cNight, int[] Fnc, int[] Ld1, int[] Ld2, int[] Ld3, string name, int cen, short load, int sigtype, string unit, float min, float max, int decimals, string rtUnit)
            : base(name, 3, new List<int>(), (byte)cen, 20, load)
        {
            SetType(Type);
            mCompensation = Compensation;
            mDay = Day;
            mNight = Night;
            mStandby = Standby;
            mFnc = Fnc;
            mLd1 = Ld1;
            mLd2 = Ld2;
            mLd3 = Ld3;
            this.Centrale = (byte)cen;
            mSignalType = sigtype;
            mUnit = unit;
            mMaximum = max;
            mMinimum = min;
            mDecimals = decimals;
            mCoolNight = cNight;
            mRTUnit = rtUnit;
        }
        #endregion

        #region public constructor
        /// <summary>
        /// All four arrays get two zero entries, so the getters that read both slots work at once.
        /// SetType is not called: mType stays 0 and Icon keeps the value the base constructor set.
        /// </summary>
        public TTSensor(string name, int cen, short load)
            : base(name, 3, new List<int>(), (byte)cen, 20, load)
        {
            mFnc = new int[2];
            mLd1 = new int[2];
            mLd2 = new int[2];
            mLd3 = new int[2];
            this.Centrale = (byte)cen;
        }
        #endregion

        #region GetHashCode override
        /// <summary>
        /// Example: central unit 2 and number 5 give (2 &lt;&lt; 12) | 5 = 8197 (0x2005), which
        /// getZoneAdres splits back into 2 and 5.
        /// </summary>
        public override int GetHashCode()
        {
            return GetHashCode(Centrale, mAdres.mNr);
        }
        #endregion

        #region static hashcode method
        public static int GetHashCode(byte cen, short nr)
        {
            // Central unit in the top 4 bits, address number below. The cast to short drops the
            // sign bit for centrales of 8 and above.
            return (short)(cen << 12) | nr;
        }
        #endregion

        #region GetSensType

        /// <summary>
        /// Returns mType unchanged. The switches in WriteToNbt, ReadFncSetFromNbt and the preset
        /// limits compare it against Sensors values cast to byte.
        /// </summary>
        public int GetSensType()
        {
            return mType;
        }
        #endregion

        #region je hebt 2 soorten sensoren: interne tabel en deze class en extern moet je overal werken met nieuw aangemaakte types

        /// <summary>
        /// Maps internal sensor types onto the type numbers the screen GUI expects. Several
        /// internal types share one GUI number.
        /// </summary>
        internal int GetSensTypeForGUI()
        {
            // Example: Underfloor and PT100 both map to 1, and IRCookie and IRCookie_For_GUI both
            // map to 101. Any other type, including IRCookieSens, passes through as mType.
            switch ((Sensors)mType)
            {
                case Sensors.IRCookie:
                case Sensors.IRCookie_For_GUI:
                    return 101;
                case Sensors.Underfloor:
                    return 1;
                case (Sensors.PT100):
                    return 1;
                case Sensors.ColorLight:
                    return 5;
                case Sensors.INPUT_INTERFACE:
                    return 7;
                default:
                    return mType;
            }
        }


        #endregion

        #region IsIntergratedHeatCoolOutput

        /// <summary>
        /// True when heating and cooling use the same function on the same outputs, so they can be
        /// written as one integrated output. The outputs compared depend on the function: analog
        /// compares Ld2; the two step functions compare all three outputs.
        /// </summary>
        private bool IsIntegratedHeatCoolOutput()
        {
            // Only equal functions on both sides can be integrated. Example: function 1 on both
            // sides with mLd1 {12, 12} gives true; with mLd1 {12, 13} the sides stay separate.
            if (mFnc[0] == mFnc[1])
            {
                switch (mFnc[0])
                {
                    case 2: //analoge output
                        if (mLd2[0] == mLd2[1])
                            return true;
                        break;
                    case 56: //vent verwarming
                    case 57:  //vent koeling
                        if (mLd1[0] == mLd1[1] && mLd2[0] == mLd2[1] && mLd3[0] == mLd3[1])
                            return true;
                        break;
                    default: //Alle andere
                        //Enkel integreren als het hetzelfde adres is.
                        if (mLd1[0] == mLd1[1])
                            return true;
                        break;
                }

            }
            return false;
        }
        #endregion

        #region GetFunctie

        /// <summary>
        /// Index 0 is heating and 1 is cooling. Other indexes throw IndexOutOfRangeException on
        /// two-entry arrays.
        /// </summary>
        public int GetFnc(int index)
        {
            return mFnc[index];
        }
        /// <summary>
        /// Writes only the function; the outputs in mLd1 to mLd3 keep their values.
        /// HeatControlMethode and CoolingControlMethode are raised for slots 0 and 1 only.
        /// </summary>
        public void SetFnc(int index, int fnc)
        {
            mFnc[index] = fnc;

            if (index == 0)
                OnPropertyChanged("HeatControlMethode");
            else if (index == 1)
                OnPropertyChanged("CoolingControlMethode");
        }
        #endregion

        #region GetOPUSIcon

        /// <summary>
        /// Uses IsThermostat, which also needs a function, while SetType chose Icon from the type
        /// alone. An uncontrolled temperature sensor therefore has Icon 11 but an OPUS icon of 3.
        /// </summary>
        public int GetOPUSIcon()
        {
            if (IsThermostat())
                return 11;
            return 3;
        }
        #endregion

        #region Type-Compensatie-Basis-Fnc-Ld

        public float GetCompensation()
        {
            return mCompensation;
        }
        /// <summary>
        /// Icon is chosen once, here. Later changes to mFnc do not update it.
        /// </summary>
        public void SetType(int type)
        {
            this.mType = type;

            if (IsTemperatureSensor())
                this.Icon = 11;
            else
                this.Icon = 3;
        }
        public void SetCompensation(float comp)
        {
            mCompensation = comp;
        }
        public void SetDay(float day)
        {
            mDay = day;
        }
        public void SetNight(float night)
        {
            mNight = night;
        }
        public void SetStandby(float standby)
        {
            mStandby = standby;
        }
        public void SetCoolingNight(float cnight)
        {
            mCoolNight = cnight;
        }
        public int GetLd1(int ld)
        {
            return mLd1[ld];
        }
        public void SetFanCoilLd(int index, int ld, TTFanCoil fc)
        {
            // Sets the output and copies the fan coil's mode capabilities. A null fan coil allows
            // every mode except dry.
            mLd1[index] = ld;

            // When fc is null, mSpeedCount keeps its old value; only a real fan coil replaces it.
            if (fc == null)
            {
                mAllowHeating = true;
                mAllowCooling = true;
                mAllowVentilation = true;
                // Dry is only allowed when the fan coil has an inverter fan control.
                mAllowDry = false;
            }
            else
            {
                mAllowHeating = fc.mAllowHeating;
                mAllowCooling = fc.mAllowCooling;
                mAllowVentilation = fc.mAllowVentilation;
                mAllowDry = fc.VentilationControlType == FanControlType.Inverter;
                mSpeedCount = (int)fc.SupportedFanSpeeds;
            }
        }
        public void SetIrCookieLd(int index, int ld, IR_Cookie_HVAC irCookie)
        {
            mLd1[index] = ld;

            // A null cookie resets to heat, cool and ventilation, with no dry, no swing and no
            // auto speed.
            if (irCookie == null)
            {
                mAllowHeating = true;
                mAllowCooling = true;
                mAllowVentilation = true;
                mAllowDry = false;

                // Set through the HasSwing property, which stores mHasSwing for any type.
                HasSwing = false;
                mExternalAutoSpeed = false;
            }
            else
            {
                mAllowHeating = irCookie.AllowHeating;
                mAllowCooling = irCookie.AllowCooling;
                mAllowVentilation = irCookie.AllowVentilation;
                mAllowDry = irCookie.AllowDry;
                // As with fan coils, a null cookie leaves mSpeedCount unchanged.
                mSpeedCount = irCookie.SupportedFanSpeeds;

                HasSwing = irCookie.HasSwing;
                mExternalAutoSpeed = irCookie.HasAutoSpeed;
            }
        }
        public void SetLd1(int index, int ld)
        {
            // Function 22 does not accept a plain Ld1; calling this for it throws.
            if (mFnc[index] == 22)
                throw new Exception();

            mLd1[index] = ld;
        }
        public int GetLd2(int ld)
        {
            return mLd2[ld];
        }
        /// <summary>
        /// Unlike SetLd1, Ld2 and Ld3 are stored with no function check.
        /// </summary>
        public void SetLd2(int index, int ld)
        {
            mLd2[index] = ld;
        }
        public int GetLd3(int ld)
        {
            return mLd3[ld];
        }
        public void SetLd3(int index, int ld)
        {
            mLd3[index] = ld;
        }
        public float GetStandby()
        {
            return mStandby;
        }
        public float GetDay()
        {
            return mDay;
        }
        public float GetNight()
        {
            return mNight;
        }
        public float GetCoolingNight()
        {
            return mCoolNight;
        }
        #endregion

        #region Clone

        public override object Clone()
        {
            // The constructor receives fresh two-entry arrays, so the clone's functions and
            // outputs can change without touching this sensor; only slots 0 and 1 are copied.
            // Fields outside the constructor's parameter list are set below.
            TTSensor csen = new TTSensor(mType, mCompensation,
                mDay, mNight, mStandby, mCoolNight, new int[]{ mFnc[0], mFnc[1] }, new int[] { mLd1[0], mLd1[1] },
                new int[] { mLd2[0], mLd2[1] }, new int[] { mLd3[0], mLd3[1] },
                new string(Name.ToCharArray()), (int)Centrale, mAdres.mNr,
                mSignalType, mUnit, mMinimum, mMaximum, mDecimals, string.Copy(mRTUnit));

            csen.mExternalZoneNr = mExternalZoneNr;
            csen.mSystemNr = mSystemNr;
            // Set through the property, so the clone gets the computed speed count rather than the
            // stored field.
            csen.SpeedCount = SpeedCount;
            csen.mExternalAutoSpeed = mExternalAutoSpeed;
            csen.mExternalAutoMode = mExternalAutoMode;
            csen.mAllowHeating = mAllowHeating;
            csen.mAllowCooling = mAllowCooling;
            csen.mAllowVentilation = mAllowVentilation;
            csen.mAllowDry = mAllowDry;
            // Goes through the ChartIndex setter. The stored value is already within 0–100, so it
            // copies unchanged.
            csen.ChartIndex = ChartIndex;
            // Copied as a field, so no StepSize event is raised and the stored value carries over
            // even for types whose getter ignores it.
            csen.mStepSize = mStepSize;
            // Reads the field, not the property, so the clone gets the stored flag rather than the
            // value the getter computes.
            csen.HasSwing = mHasSwing;

            // These setters raise change events on the new object only where the values differ
            // from its defaults.
            csen.UseDeafultCoolingType = mUseDefaultCoolingType;
            csen.UseDefaultHeatingType = mUseDefaultHeatingType;
            csen.CoolingSystemType = mCoolingSystemType;
            csen.HeatingSystemType = mHeatingSystemType;
            // Copied through the setters, so the clamping is applied again.
            csen.SensMaxTemp = SensMaxTemp;
            csen.SensMinTemp = SensMinTemp;
            return csen;
        }
        #endregion

        #region Presets
        #region GetByte

        /// <summary>
        /// Byte form of the day preset. GetByteValue holds the per-type encoding.
        /// </summary>
        public byte GetDayByte()
        {
            return GetByteValue(mDay, false);
        }
        /// <summary>
        /// The same five-type list appears in GetSensMaxTemp, GetSensMinTemp and GetNightShort, so
        /// a new raw-valued type has to be added to all four. The raw cast drops the fraction, so
        /// 12.7 is written as 12.
        /// </summary>
        public short GetDayShort()
        {
            if (mType == (byte)Sensors.INPUT_INTERFACE || mType == (byte)Sensors.WIND_SENSOR || mType == (byte)Sensors.INPUT_INTERFACE_WITH_MEM || mType == (byte)Sensors.INPUT_INTERFACE_INCREM || mType == (byte)Sensors.INPUT_INTERFACE_DECREM)
            {
                return (short)mDay;
            }
            // The short encoding is tenths of a kelvin: ×10 + 2730. Example: 21.5 °C becomes 2945.
            // Analog, wind and pulse types store the raw value unchanged.
            return (short)(mDay * 10 + 2730);
        }
        /// <summary>
        /// Reads through SensMaxTemp, so the clamped value is encoded. Example: 25 °C gives 25 × 10
        /// + 2730 = 2980.
        /// </summary>
        public short GetSensMaxTemp()
        {
            if (mType == (byte)Sensors.INPUT_INTERFACE || mType == (byte)Sensors.WIND_SENSOR || mType == (byte)Sensors.INPUT_INTERFACE_WITH_MEM || mType == (byte)Sensors.INPUT_INTERFACE_INCREM || mType == (byte)Sensors.INPUT_INTERFACE_DECREM)
            {
                return (short)SensMaxTemp;
            }
            return (short)(SensMaxTemp * 10 + 2730);
        }
        public short GetSensMinTemp()
        {
            if (mType == (byte)Sensors.INPUT_INTERFACE || mType == (byte)Sensors.WIND_SENSOR || mType == (byte)Sensors.INPUT_INTERFACE_WITH_MEM || mType == (byte)Sensors.INPUT_INTERFACE_INCREM || mType == (byte)Sensors.INPUT_INTERFACE_DECREM)
            {
                return (short)SensMinTemp;
            }
            return (short)(SensMinTemp * 10 + 2730);
        }
        /// <summary>
        /// Byte form of the night preset, encoded the same way as the day value.
        /// </summary>
        public byte GetNightByte()
        {
            return GetByteValue(mNight, false);
        }
        public short GetNightShort()
        {
            if (mType == (byte)Sensors.INPUT_INTERFACE || mType == (byte)Sensors.WIND_SENSOR || mType == (byte)Sensors.INPUT_INTERFACE_WITH_MEM || mType == (byte)Sensors.INPUT_INTERFACE_INCREM || mType == (byte)Sensors.INPUT_INTERFACE_DECREM)
            {
                return (short)mNight;
            }
            return (short)(mNight * 10 + 2730);
        }
        public short GetCoolingNightShort()
        {
            // Always uses the kelvin encoding, whatever the sensor type.
            return (short)(mCoolNight * 10 + 2730);
        }
        /// <summary>
        /// Standby is passed as a delta, so a temperature sensor gets half degrees without the 80
        /// offset: 1.5 becomes 3.
        /// </summary>
        public byte GetStandbyByte()
        {
            return GetByteValue(mStandby, true);
        }
        public short GetStandbyShort()
        {
            // Standby is a difference, so it is stored in tenths with no 2730 offset. Example: 1.5
            // becomes 15.
            return (short)(mStandby * 10);
        }
        public byte GetCompensationByte()
        {
            // The sign is kept in bit 4 and the magnitude in the lower 4 bits. Example: -2.5 gives
            // 5 | 16 = 21. Magnitudes of 8 or more (16 or more once doubled) run into the sign
            // bit.
            if (mCompensation < 0)
                return (byte)((GetByteValue((mCompensation * -1), true) | 16));
            return GetByteValue((mCompensation), true);
        }

        public byte GetByteValue(float val, bool delta)
        {
            // Example: 21.3 °C gives (int)42.6 = 42, plus 80 = 122, which reads back as 21.0,
            // because the cast truncates instead of rounding. For light, 9 lux gives log10(10) ×
            // 40 = 40.
            if (IsTemperatureSensor())
            {
                // Absolute temperatures are stored as half degrees plus 80. Deltas are stored as
                // half degrees with no offset.
                if (!delta) return (byte)((int)(2 * val) + 80);
                else return (byte)(int)(2 * val);
            }
            switch (mType)
            {
                case (byte)Sensors.LIGHT_SENSOR:
                case (byte)Sensors.LIGHT_SENSOR_NORMAL:
                case (byte)Sensors.SUN:
                    // Log-scale lux encoding, the same as in GetTDSValueFromLevel.
                    return (byte)Math.Round(Math.Log10(val + 1) * 40, 0);
                default:
                    // Humidity, analog, wind and pulse values are cast straight to a byte, which
                    // drops any fraction.
                    return (byte)val;
            }
        }
        #endregion

        #region SetByte

        /// <summary>
        /// The byte overloads go through ProsoftClass.GetFloatValue with mType, and the short
        /// overloads use the local GetFloatValue, so the argument type chooses the decode path.
        /// </summary>
        public void SetDayByte(byte b)
        {
            mDay = GetFloatValue(b, false);
        }
        public void SetDayShort(short s)
        {
            mDay = GetFloatValue(s, false);
        }
        /// <summary>
        /// Stores through SensMaxTemp, so a decoded value outside 20–40 °C is clamped. Example:
        /// 2980 gives 25.
        /// </summary>
        public void SetSensMaxTemp(short s)
        {
            SensMaxTemp = GetFloatValue(s, false);
        }
        public void SetSensMinTemp(short s)
        {
            SensMinTemp = GetFloatValue(s, false);
        }
        public void SetNightByte(byte b)
        {
            mNight = GetFloatValue(b, false);
        }
        public void SetNightShort(short s)
        {
            mNight = GetFloatValue(s, false);
        }
        public void SetStandbyByte(byte b)
        {
            mStandby = GetFloatValue(b, true);
        }
        public void SetStandbyShort(short s)
        {
            mStandby = GetFloatValue(s, true);
        }
        public void SetCoolingNightShort(short s)
        {
            mCoolNight = GetFloatValue(s, false);
        }
        public void SetCompensationByte(byte b)
        {
            // This mirrors GetCompensationByte: bit 4 is the sign and bits 0–3 hold the
            // half-degree magnitude.
            if ((byte)(b & 16) == 16)
                mCompensation = (GetFloatValue((byte)(b & 15), true) * -1);
            else
                mCompensation = GetFloatValue((byte)(b & 15), true);
        }
        #endregion

        #region GetFloatValue
        /// <summary>
        /// Byte decoding is handed to ProsoftClass together with mType, so its rules live there
        /// rather than next to GetByteValue.
        /// </summary>
        public float GetFloatValue(byte b, bool delta)
        {
            return ProsoftClass.GetFloatValue(b, delta, mType);
        }
        /// <summary>
        /// Example: 2945 gives (2945 - 2730) / 10 = 21.5 °C, and a delta of 15 gives 1.5.
        /// </summary>
        internal float GetFloatValue(short b, bool delta)
        {
            if (IsTemperatureSensor()) //temp sens
            {
                // This reverses the ×10 + 2730 encoding. Delta values such as standby carry no
                // offset.
                if (!delta) return (float)((b - 2730) / 10f);
                else return b / 10f;
            }
            switch (mType)
            {
                case (byte)Sensors.LIGHT_SENSOR:
                case (byte)Sensors.LIGHT_SENSOR_NORMAL:
                case (byte)Sensors.SUN:
                    // Inverse of the log encoding. Example: 80 gives 10^2 - 1 = 99 lux, rounded to
                    // 2 decimals.
                    return (float)Math.Round((float)(Math.Pow(10, b / 40d) - 1), 2);
                // Humidity, analog, wind and pulse shorts come back unchanged, matching the raw
                // cast in GetDayShort.
                default:
                    return b;
            }
        }
        #endregion
        #endregion

        #region GetSensorValueString

        /// <summary>
        /// Same as passing special = false: status codes are decoded and temperatures are converted
        /// to °C.
        /// </summary>
        public string GetSensorValueString(int val)
        {
            return GetSensorValueString(val, false);
        }
        public string GetSensorValueString(int val, bool special)
        {
            // Values above 32512 or below 0 are status codes, not measurements. Pulse counters
            // shown in special mode skip this and are formatted as numbers.
            if (val > 32512 || val < 0)
            {
                // && binds tighter than ||, so this reads (not a pulse counter) || !special.
                // Example: an INPUT_INTERFACE_INCREM value of 32767 with special set skips the
                // status labels and is formatted as a pulse total.
                if (mType != (byte)Sensors.INPUT_INTERFACE_INCREM && mType != (byte)Sensors.INPUT_INTERFACE_DECREM || !special)
                {
                    // Each known code maps to a five-character label. Any other out-of-range
                    // value, including every negative one, gives "error".
                    if (val == 32767)
                        return "data?";
                    if (val == 32766)
                        return "sens?";
                    if (val == 32764)
                        return "pow? ";
                    if (val == 32763)
                        return "wait.";
                    if (val == 32762)
                        return "loop?";
                    if (val == 32765)
                        return "prog?";
                    if (val == 32752)
                        return "vers?";
                    return "error";
                }
            }
            // A new NumberFormatInfo is culture-independent, so "N" uses a dot for decimals and a
            // comma for thousands. Example: 2945 gives 294.5 - 273 = 21.5, shown as "21.5 °C".
            var nr = new System.Globalization.NumberFormatInfo();
            if (IsTemperatureSensor())
            {
                // Temperatures are tenths of a kelvin. When special is set, the value is printed
                // in tenths with no subtraction of 273.
                if (val > 16127) return "error";
                nr.NumberDecimalDigits = 1;
                double temp = ((double)val) / 10;
                if (!special)
                    temp = temp - 273;

                return temp.ToString("N", nr) + " °C";
            }
            switch (mType)
            {
                case (byte)Sensors.LIGHT_SENSOR:
                case (byte)Sensors.LIGHT_SENSOR_NORMAL:
                case (byte)Sensors.SUN:
                    // Raw light values above 200 count as an error, so the check against 240 below
                    // is always true here.
                    if (val > 200)
                        return "error";
                    double lux = 0;
                    if (val <= 240)
                    {
                        // Example: 80 gives 10^2 - 1 = 99, shown as "99Lx"; 20 gives about 2.16,
                        // rounded to 2.2; 0 gives "0Lx".
                        lux = Math.Pow(10, ((double)val) / 40) - 1;
                        if (lux == 255) lux = 254;
                        if (lux > 20)
                            lux = Math.Round(lux, 0);
                        else if (lux >= 1)
                            lux = Math.Round(lux, 1);
                        else
                            lux = Math.Round(lux, 2);
                    }
                    return lux + "Lx";
                case ((byte)Sensors.HUMIDITY):
                    if (val > 100)
                        return "error";

                    return val + "%";
                case (byte)Sensors.INPUT_INTERFACE:
                case (byte)Sensors.WIND_SENSOR:
                case (byte)Sensors.INPUT_INTERFACE_WITH_MEM:
                    if (val > 1023) return "error";

                    // The full-scale count depends on the signal type: 1023 by default, 880 for
                    // type 2, 704 for type 3. Unlike the setpoint conversion, no 176 offset is
                    // removed here.
                    double frange = 1023;
                    switch (mSignalType)
                    {
                        case 2:
                            frange = 880;
                            break;
                        case 3:
                            frange = 704;
                            break;
                    }
                    // Example: signal type 1, minimum 0, maximum 100 and raw 512 give 100 / 1023 ×
                    // 512 ≈ 50.05. That shows as "50.0" with one decimal or "50" with none.
                    double venalVal = (((mMaximum - mMinimum) / frange) * ((double)val)) + mMinimum;
                    venalVal = Math.Round(venalVal, mDecimals);
                    nr = new System.Globalization.NumberFormatInfo();
                    nr.NumberDecimalDigits = mDecimals;

                    return venalVal.ToString("N", nr) + " " + mUnit;
                case (byte)Sensors.INPUT_INTERFACE_INCREM:
                case (byte)Sensors.INPUT_INTERFACE_DECREM:

                    nr = new System.Globalization.NumberFormatInfo();
                    nr.NumberDecimalDigits = mDecimals;

                    // Unknown time bases keep 1 second.
                    double time = 1;

                    switch (TimeBase)
                    {
                        case 1:
                            time = 1;
                            break;
                        case 2:
                            time = 60;
                            break;
                        case 3:
                            time = 3600;
                            break;
                        case 4:
                            time = 86400;
                            break;
                    }

                    if (!special)
                    {
                        // Rate shown in RT units: pulses × RT units × time-base seconds / (3600 ×
                        // pulses per unit). This is the inverse of the real-time branch of
                        // GetTDSValueFromLevel.
                        double nv = val * RTUnitsPerTotalUnit * time / (3600 * PulseCountPerTotalUnit);
                        // Example: 7200 pulses, 1 RT unit per total unit, time base 2 (60 s) and
                        // 1000 pulses per unit give 7200 × 1 × 60 / 3,600,000 = 0.12.
                        nv = Math.Round(nv, mDecimals);
                        return nv.ToString("N", nr) + " " + mRTUnit;
                    }
                    // Special mode shows the running total, which is the pulse count divided by
                    // pulses per unit. Example: 500 pulses at 100 per unit gives "5". A
                    // PulseCountPerTotalUnit of 0 gives infinity through float division rather
                    // than an exception.
                    double nv2 = val / PulseCountPerTotalUnit;
                    nv2 = Math.Round(nv2, mDecimals);
                    return nv2.ToString("N", nr) + " " + mUnit;
            }
            // Types with no case here, such as ColorLight or BUS_SENSOR, always show "error".
            return "error";
        }
        #endregion

        #region ExternalZone naar string

        /// <summary>
        /// Callers pass an Interfaces value cast to byte; Print passes the kind of the interface it
        /// found. More examples for the first format: 5 gives "1:1-05" and 63 gives "1:4-15".
        /// </summary>
        public string GetExternalSensZoneStr(int interfaceType)
        {

            if (interfaceType == (byte)Interfaces.DAIKINLAN)
            {
                # region interface format = daikin

                // In the Daikin format, zones 0–63 go to line 1 and zones 64 and up go to line 2.
                // There are 16 zones per group, with groups starting at 1. Example: 70 becomes
                // "2:1-06".
                int v = mExternalZoneNr;
                string zoneStr = "";

                if (v < 64)
                    zoneStr += "1:";
                else
                {
                    zoneStr += "2:";
                    v -= 64;
                }
                int group = (v / 16) + 1;

                string zone = ((v % 16) + "");
                zone = zone.PadLeft(2, '0');

                zoneStr += group + "-" + zone;

                return zoneStr;
                #endregion
            }
            if (interfaceType == (byte)Interfaces.MITSUBISHILAN)
            {
                // Shown as system number, a dash, and the zone number padded to 2 digits, for
                // example "3-05".
                return mSystemNr + "-" + (mExternalZoneNr + "").PadLeft(2, '0');
            }
            // Any other interface shows the bare zone number.
            return mExternalZoneNr + "";
        }
        #endregion

        #region Print

        /// <summary>
        /// Builds one printed section. It starts with a zone header decoded from key and a type
        /// line, then either the temperature presets with per-side control methods or the
        /// non-temperature presets and function, and it ends with two blank lines. Each call
        /// creates its own two resource managers.
        /// </summary>
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            var sString = new ShortNames();
            var resMan = new System.Resources.ResourceManager("be.cyladex.resources.Resources.InputDefForm",
                typeof(ProsoftNames).Assembly);
            var ResManP = new System.Resources.ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes",
                typeof(ProsoftNames).Assembly);

            element.AddData(ResManP.GetString("IDS_Sensorzone") + " " + getZoneAdres(key, tabel) + ":", Name, 4, 1);
            element.AddBlankLine();

            // May be null. Every use below either checks for null or uses a type test, which is
            // false for null.
            var iface = tabel.GetInputInterface(this);

            var typeStr = "";

            // The input-interface, color-light and wind types have empty cases, so their type line
            // is printed with an empty value.
            switch (mType)
            {
                case (byte)Sensors.IRCookieSens:

                    var sensCookie = tabel.GetInputInterface(this);
                    typeStr = "IP sensor";

                    if (sensCookie != null)
                    {
                        if (sensCookie.Kind == Interfaces.DAIKINLAN)
                            typeStr = resMan.GetString("DaikinSensor");
                        else if (sensCookie.Kind == Interfaces.MITSUBISHILAN)
                            typeStr = resMan.GetString("MitsubishiSensor"); ;
                    }
                    break;
                case (byte)Sensors.IRCookie:
                    typeStr = resMan.GetString("ModbusSensor");
                    break;
                case (byte)Sensors.Airzone:
                    typeStr = resMan.GetString("AirzoneSensor");
                    break;
                case (byte)Sensors.HUMIDITY_SENSOR:
                    typeStr = resMan.GetString("HumSensor");
                    break;
                case (byte)Sensors.PT100:
                    typeStr = resMan.GetString("PT100");
                    break;
                case (byte)Sensors.TEMP_SENSOR_NORMAL:
                    if (iface is AURUSInterface)
                        typeStr = resMan.GetString("AURUS_TEMPSENS");
                    else
                        typeStr = resMan.GetString("TempSensor");
                    break;
                case (byte)Sensors.LIGHT_SENSOR:
                    typeStr = resMan.GetString("LightSensDark");
                    break;
                case (byte)Sensors.LIGHT_SENSOR_NORMAL:
                    if (iface is AURUSInterface)
                        typeStr = resMan.GetString("AURUS_LIGHTSENS");
                    else
                        typeStr = resMan.GetString("LightSensNormal");
                    break;
                case (byte)Sensors.SUN:
                    typeStr = resMan.GetString("LightSensSun");
                    break;
                case (byte)Sensors.Underfloor:
                    typeStr = resMan.GetString("UnderfloorSensor");
                    break;
                case (byte)Sensors.IRCookie_For_GUI:
                    typeStr = resMan.GetString("IR_COOKIE_SENSOR");
                    break;

                case (byte)Sensors.INPUT_INTERFACE:
                    break;
                case (byte)Sensors.INPUT_INTERFACE_WITH_MEM:
                    break;
                case (byte)Sensors.INPUT_INTERFACE_INCREM:
                    break;
                case (byte)Sensors.INPUT_INTERFACE_DECREM:
                    break;
                case (byte)Sensors.ColorLight:
                    break;
                case (byte)Sensors.WIND_SENSOR:
                    break;
            }

            element.AddData(ResManP.GetString("SensType"), typeStr, 5);

            if (IsTemperatureSensor())
            {
                // Cooling presets are printed as heating presets shifted by this delta. Example:
                // day 21, delta 2 and standby 1.5 print heating day 21, cooling day 23, heating
                // standby 19.5 and cooling standby 24.5.
                var delta = tabel.GlbVar.getDeltaTempVal();

                string[] xdata;
                // External types print their address first: Airzone and IRCookie as system and
                // zone, and IRCookieSens as a zone formatted for its interface kind.
                if(mType == (byte)Sensors.Airzone)
                {
                    xdata = new[]{"Airzone System address: " + mSystemNr , "Airzone zone: " + mExternalZoneNr};
                    element.AddText(xdata, new[] { 10, 4 }, 5);
                    element.AddBlankLine();
                }
                else if (mType == (byte)Sensors.IRCookie)
                {
                    xdata = new[]{resMan.GetString("HVAC_GROUP") + " " + mSystemNr, resMan.GetString("HVAC_ZONE") + mExternalZoneNr};
                    element.AddText(xdata, new[] { 10, 4 }, 5);
                    element.AddBlankLine();
                }
                else if(mType == (byte)Sensors.IRCookieSens)
                {
                    string titleStr = "";
                    string valStr = "";
                    
                    if (iface != null && iface.Kind == Interfaces.DAIKINLAN)
                    {
                        titleStr = resMan.GetString("lblDaikinZoneNr") + " ";
                        valStr = GetExternalSensZoneStr((byte)Interfaces.DAIKINLAN);
                    }
                    else if (iface != null && iface.Kind == Interfaces.MITSUBISHILAN)
                    {
                        titleStr = resMan.GetString("MitsubishiZoneNr") + " ";
                        valStr = GetExternalSensZoneStr((byte)Interfaces.MITSUBISHILAN);
                    }
                    else
                    {
                        titleStr = "IP Zone: ";
                        valStr = mExternalZoneNr+"";
                    }

                    element.AddData(titleStr, valStr, 5, 10);
                    element.AddBlankLine();
                }

                // With cooling, each preset row has a heating column and a cooling column. The
                // night row's cooling column is mCoolNight, not a value derived from the day
                // preset.
                if (AllowCooling)
                {
                    xdata = new[]{resMan.GetString("DayTemp"),
                                    resMan.GetString("AtHeating")+" "+mDay + "°C",
                                    resMan.GetString("AtCooling")+" "+((float)(mDay + delta)) + "°C"};

                    element.AddText(xdata, new[] {1, 4, 5}, 5);

                    xdata = new[]{resMan.GetString("StandbyPreset"),
                                    resMan.GetString("AtHeating")+" "+((float)(mDay-mStandby)) + "°C",
                                    resMan.GetString("AtCooling")+" "+((float)(mDay + delta+mStandby)) + "°C"};

                    element.AddText(xdata, new[] {1, 4, 5}, 5);

                    xdata = new[]{resMan.GetString("NightTemp"), resMan.GetString("AtHeating")+" "+mNight + "°C",
                                    resMan.GetString("AtCooling")+" "+mCoolNight + "°C"};

                    element.AddText(xdata, new[] {1, 4, 5}, 5);
                }
                else
                {
                    xdata = new[]{resMan.GetString("DayTemp"), resMan.GetString("AtHeating")+" "+mDay + "°C"};

                    element.AddText(xdata, new[] {1, 4}, 5);

                    xdata = new[]{resMan.GetString("StandbyPreset"), resMan.GetString("AtHeating")+" "+((float)(mDay-mStandby)) + "°C"};

                    element.AddText(xdata, new[] {1, 4}, 5);

                    xdata = new[]{resMan.GetString("NightTemp"), resMan.GetString("AtHeating")+" "+mNight + "°C"};

                    element.AddText(xdata, new[] {1, 4}, 5);
                }
                var methode = "";
                // Only own temperature sensors list control methods. The loop stops after heating
                // when cooling is not allowed.
                if (IsCyladexTemperatureSensor())
                {
                    element.AddBlankLine();

                    for (var j = 0; j < 2; j++)
                    {
                        if (j == 0)
                            element.AddText(ResManP.GetString("Heating"), 5);
                        else
                        {
                            if (AllowCooling)
                            {
                                element.AddBlankLine();
                                element.AddText(ResManP.GetString("Cooling"), 5);
                            }
                            else
                            {
                                break;
                            }
                        }

                        // Function codes with no case print only the side heading. Codes 8 and 15
                        // pass the Fncs value and -1 to MakeString, while the others pass 1 or 2
                        // and Centrale. Codes 56 and 57 print three outputs, the same codes
                        // IsIntegratedHeatCoolOutput compares over all three outputs.
                        switch (mFnc[j])
                        {
                            case 0:
                                methode = resMan.GetString("None");
                                element.AddData(ResManP.GetString("Control_Method"), methode, 5, 10);
                                break;
                            case 1:
                                methode = resMan.GetString("StandardRelay");
                                element.AddData(ResManP.GetString("Control_Method"), methode, 5, 10);
                                element.AddData(ResManP.GetString("ON_OFF") + ":", tabel.MakeString(1, mLd1[j], (int)Centrale), 5, 10);
                                break;
                            case 2:
                                methode = resMan.GetString("AnalogControl");
                                element.AddData(ResManP.GetString("Control_Method"), methode, 5, 10);
                                element.AddData(ResManP.GetString("ON_OFF") + ":", tabel.MakeString(1, mLd1[j], (int)Centrale), 5, 10);
                                element.AddData("Analog output", tabel.MakeString(2, mLd2[j], (int)Centrale), 5, 10);
                                break;
                            case 56:
                            case 57:
                                if (mFnc[j] == 56)
                                    methode = resMan.GetString("StepsAND");
                                else
                                    methode = resMan.GetString("StepsOR");
                                element.AddData(ResManP.GetString("Control_Method"), methode, 5, 10);
                                element.AddData(ResManP.GetString("SPLOW"), tabel.MakeString(1, mLd1[j], (int)Centrale), 5, 10);
                                element.AddData(ResManP.GetString("SPMED"), tabel.MakeString(1, mLd2[j], (int)Centrale), 5, 10);
                                element.AddData(ResManP.GetString("SPHIGH"), tabel.MakeString(1, mLd3[j], (int)Centrale), 5, 10);
                                break;
                            case 8:
                                methode = resMan.GetString("LocalMood");
                                element.AddData(ResManP.GetString("Control_Method"), methode, 5, 10);
                                element.AddData(ResManP.GetString("ON_OFF") + ":", tabel.MakeString((int)Fncs.LOCAL_MOOD, mLd1[j], -1), 5, 10);
                                break;
                            case 15:
                                methode = resMan.GetString("Flag");
                                element.AddData(ResManP.GetString("Control_Method"), methode, 5, 10);
                                element.AddData(ResManP.GetString("ON_OFF") + ":", tabel.MakeString((int)Fncs.FLAG, mLd1[j], -1), 5, 10);
                                break;
                        }
                    }
                }
                else if (mType == (byte)Sensors.IRCookie || mType == (byte)Sensors.IRCookieSens)
                {
                    element.AddBlankLine();

                    string modes = "";
                    if (AllowHeating)
                        modes += resMan.GetString("ModeHeat") + ", ";
                    if (AllowCooling)
                        modes += resMan.GetString("ModeCool") + ", ";
                    if (AllowVentilation)
                        modes += resMan.GetString("ModeVentilation") + ", ";
                    if (AllowDry)
                        modes += resMan.GetString("ModeDry") + ", ";
                    // Strips the trailing ", " from the last mode added.
                    if (modes.Length > 2)
                        modes = modes.Substring(0, modes.Length - 2);

                    element.AddData(resMan.GetString("HVAC_Modes") + " ", modes, 5);


                    string speeds = "";

                    // Reads mSpeedCount directly, not SpeedCount. A count other than 1 to 3 gives
                    // an empty speed text, and auto speed can still be appended to it.
                    switch (mSpeedCount)
                    {
                        case 1:
                            speeds = resMan.GetString("SPEED_NOCONTROL");
                            break;
                        case 2:
                            speeds = resMan.GetString("SPEED_LOWHIGH");
                            break;
                        case 3:
                            speeds = resMan.GetString("SPEED_LOWMEDHIGH");
                            break;
                    }

                    if (mExternalAutoSpeed)
                        speeds += ", " + resMan.GetString("HVAC_AutoSpeed");

                    element.AddData(resMan.GetString("HVAC_Speeds") + " ", speeds, 5);

                }
            }
            else
            {
                var meting = "Lux";
                // Type 2 is printed with a percent unit. Every other non-temperature sensor is
                // printed in lux.
                if (mType == 2) meting = "%";

                element.AddData(resMan.GetString("PresetDay"), mDay + meting, 5);
                element.AddData(resMan.GetString("PresetNight"), mNight + meting, 5);
                // FncShort is indexed by the raw function code, and MakeString gets the same code
                // together with slot 0's Ld1.
                element.AddData("Function:",

                        sString.FncShort[mFnc[0]] + " " + tabel.MakeString(mFnc[0], mLd1[0], (int)Centrale),
                        5);
            }

            element.AddBlankLine();
            element.AddBlankLine();
        }

        public static string getZoneAdres(int key, DoipTable tabel)
        {

            // The key packs the central unit into bits 12–15 and the number into bits 0–11, the
            // same layout as GetHashCode. The unit name is shown only when the table has more than
            // one central unit.
            int cen = (key & 0xF000) >> 12;
            int nr = key & 0x0FFF;

            // Example: key 0x2005 prints the name of central unit 2 followed by 5 when the table
            // has several central units, or just "5" when it has one.
            if (tabel.Centrales.Count > 1)
                return CentralUnit.GetCentralUnitName(cen) + " " + (nr);
            return nr + "";
        }
        #endregion

        #region Get ScreenOptionShort

        /// <summary>
        /// Example: a controlled own temperature sensor with a chart index gives the scale value |
        /// 0x0500 (step 5) | 0x0080 | 0x4000. Only bits 8–11 of the shifted step survive the mask,
        /// so a step of 16 would become 0.
        /// </summary>
        public override ushort GetScreenOptionShort(bool demo)
        {
            var res = (ushort)GetSensTypeForGUI();

            if (IsTemperatureSensor())
            {
                res = (ushort)ClsGlb.GetTempScale();
            }
            // The step size sits in bits 8–11 (masked to 0xFFF). Bit 14 means a chart is shown and
            // bit 7 means the sensor is controlled. For temperature sensors, the low bits hold the
            // temperature scale instead of the GUI type.
            res = (ushort)(res | ((StepSize << 8) & 0xFFF));

            if (ShowChart(demo)) res |= 0x4000;
            if (IsControlled()) res |= 0x80;

            return res;

        }
        #endregion

        #region GetHasChart

        private bool ShowChart(bool demo)
        {
            // A chart index set by the user always shows the chart. In demo mode, temperature
            // sensors and analog sensors with memory also get one.
            if (mChartIndex != 0) return true;
            if (!demo) return false;
            if (IsTemperatureSensor())
                return true;
            if (mType == (byte)Sensors.INPUT_INTERFACE_WITH_MEM)
                return true;
            return false;
        }
        #endregion

        #region is*

        public bool IsCyladexTemperatureSensor()
        {
            switch ((Sensors)mType)
            {
                case Sensors.TEMP_SENSOR_NORMAL:
                case (Sensors.PT100):
                case (Sensors.Underfloor):
                    return true;
            }
            return false;
        }

        /// <summary>
        /// This list and IsCyladexTemperatureSensor decide most branches in the class. A new
        /// temperature type also needs cases in WriteToNbt, ReadFncSetFromNbt, the preset limits
        /// and InitPresetUpDownControl.
        /// </summary>
        public bool IsTemperatureSensor()
        {
            switch ((Sensors)mType)
            {
                case Sensors.TEMP_SENSOR_NORMAL:
                case (Sensors.PT100):
                case (Sensors.Underfloor):
                case (Sensors.Airzone):
                case (Sensors.IRCookieSens):
                case (Sensors.IRCookie):
                case (Sensors.IRCookie_For_GUI):
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Example: a step function gives a SpeedCount of 3, so the result is true; a single plain
        /// function gives 1, so it is false.
        /// </summary>
        public bool IsMultiSpeed()
        {
            if (!IsTemperatureSensor())
                return false;
            return SpeedCount != 1;
        }

        /// <summary>
        /// Example: Airzone allows heating, cooling and ventilation, so the count is 3 and the
        /// result is true. An own sensor with only a heating function counts 1 and returns false.
        /// </summary>
        public bool IsMultiMode()
        {
            if (!IsTemperatureSensor())
                return false;

            int count = 0;

            if (AllowHeating) count++;
            if (AllowCooling) count++;
            if (AllowDry) count++;
            if (AllowVentilation) count++;

            return count > 1;
        }

        /// <summary>
        /// Includes ColorLight, while the log-scale lux encoding in GetByteValue, GetFloatValue and
        /// GetTDSValueFromLevel covers only LIGHT_SENSOR, LIGHT_SENSOR_NORMAL and SUN.
        /// </summary>
        public bool IsLightSensor()
        {
            switch ((Sensors)mType)
            {
                case (Sensors.LIGHT_SENSOR):
                case (Sensors.LIGHT_SENSOR_NORMAL):
                case (Sensors.SUN):
                case (Sensors.ColorLight):
                    return true;
            }
            return false;
        }

        public bool IsWindSensor()
        {
            return mType == (int)Sensors.WIND_SENSOR;
        }
        /// <summary>
        /// WIND_SENSOR is scaled the same way elsewhere but is not counted here.
        /// </summary>
        public bool IsAnalogSensor()
        {
            return mType == (byte)Sensors.INPUT_INTERFACE || mType == (byte)Sensors.INPUT_INTERFACE_WITH_MEM;
        }
        public bool IsHumiditySensor()
        {
            return mType == (byte)Sensors.HUMIDITY_SENSOR;
        }

        public bool IsPulseCounter()
        {
            switch (mType)
            {
                case (byte)Sensors.INPUT_INTERFACE_INCREM://incrementele pulsen
                case (byte)Sensors.INPUT_INTERFACE_DECREM:
                    return true;
            }
            return false;
        }

        #region IsRoom Or NrInRoom

        /// <summary>
        /// Accepts every room number.
        /// </summary>
        internal override bool CheckRoom(int roomNr)
        {
            return true;
        }
        #endregion

        public bool IsControlled()
        {
            // External climate types always count as controlled. Own sensors need a positive
            // heating or cooling function.
            if (mFnc[0] <= 0 && mFnc[1] <= 0 && mType != (byte)Sensors.Airzone
                && mType != (byte)Sensors.IRCookieSens
                && mType != (byte)Sensors.IRCookie
                && mType != (byte)Sensors.IRCookie_For_GUI)
                return false;
            // Example: a PT100 with mFnc {0, 0} is not controlled, while {0, 3} is; negative codes
            // count as unset.
            return true;
        }
        /// <summary>
        /// The listed measuring types are never controlled for OPUS. The climate types in the
        /// second group, and any type without a case, fall back to IsControlled.
        /// </summary>
        public bool IsControlledForOPUS()
        {
            switch (mType)
            {
                case (byte)Sensors.HUMIDITY_SENSOR:
                case (byte)Sensors.LIGHT_SENSOR:
                case (byte)Sensors.LIGHT_SENSOR_NORMAL:
                case (byte)Sensors.SUN:
                case (byte)Sensors.INPUT_INTERFACE:
                case (byte)Sensors.INPUT_INTERFACE_WITH_MEM:
                case (byte)Sensors.INPUT_INTERFACE_INCREM:
                case (byte)Sensors.INPUT_INTERFACE_DECREM:
                case (byte)Sensors.ColorLight:
                case (byte)Sensors.WIND_SENSOR:
                    return false;

                case (byte)Sensors.PT100:
                case (byte)Sensors.Underfloor:
                case (byte)Sensors.Airzone:
                case (byte)Sensors.IRCookieSens:
                case (byte)Sensors.IRCookie:
                    return IsControlled();

            }

            return IsControlled();
        }
        /// <summary>
        /// Both need IsControlled first, which is true for cookie and Airzone types whatever mFnc
        /// holds; the slot then decides. Example: Airzone with mFnc {0, 0} is controlled but is
        /// neither heating nor cooling.
        /// </summary>
        public bool IsHeating()
        {
            if (!IsControlled()) return false;
            return mFnc[0] > 0;
        }
        public bool IsCooling()
        {
            if (!IsControlled()) return false;
            return mFnc[1] > 0;
        }
        public bool IsThermostatOnCentralUnit(int nr)
        {
            return (IsThermostat()) && (Centrale == nr);
        }
        #endregion

        #region GetTDSValueFromLevel

        /// <summary>
        /// Converts a user setpoint into the raw value sent to the device; throws
        /// InvalidValueException when the value is outside the range allowed for this sensor type.
        /// </summary>
        public int GetTDSValueFromLevel(float value, byte act)
        {
            // Stays 0 for types without a case, so those types accept any setpoint without
            // throwing.
            var res = 0;
            if (IsTemperatureSensor())
            {
                var min = -40f;

                var max = 80f;

                // Only the cooling-night action gets the wide range of -40 to 80 °C. Every other
                // temperature action is limited to 5–30 °C.
                if (act != (byte)Actions.SetCoolNight)
                {
                    min = 5f;
                    max = 30f;
                }

                // Example: 35 °C is accepted only for Actions.SetCoolNight, where it encodes as 2
                // × 35 + 80 = 150; any other action throws for it.
                if (value >= min && value <= max)
                {
                    // This rounds the temperature to the nearest half degree. Doubling turns each
                    // 0.5 step into a whole number, so Math.Round works on it. The offset is
                    // removed again on the next lines. Example: 21.3 becomes 82.6, which rounds to
                    // 83, which gives back 21.5.
                    value = (2 * (value - 60) + 200);
                    value = (float)Math.Round(value, 0);
                    value = ((value - 200) / 2 + 60);

                    // The device byte holds half degrees, offset by 80, so 21.5 °C becomes 123.
                    // This matches GetByteValue when delta is false.
                    res = (int)(2 * value + 80);
                }
                else throw new InvalidValueException();

                return res;
            }
            // Non-temperature types are not rounded to half steps; each case applies its own
            // scale.
            switch (mType)
            {
                case (byte)Sensors.LIGHT_SENSOR:
                case (byte)Sensors.LIGHT_SENSOR_NORMAL:
                case (byte)Sensors.SUN:


                    // Light is stored on a log scale: the raw value is log10(lux + 1) × 40,
                    // rounded. Example: 99 lux gives 80. Raw values above 200 are rejected.
                    var b = (int)Math.Round(Math.Log10((value) + 1) * 40, 0);

                    if (!(b >= 0) || !(b <= 200))
                        throw new InvalidValueException();
                    res = b;
                    // The value is recalculated from the rounded raw value here, but the result is
                    // not used after this point.
                    value = (float)(Math.Pow(10, res / 40f) - 1);
                    break;

                case (byte)Sensors.HUMIDITY_SENSOR:

                    // The humidity percentage is sent as is and must lie within 0–100.
                    res = (int)value;
                    // The cast truncates, so 45.7 becomes 45 before the range check.
                    if (!(res >= 0) || !(res <= 100))
                        throw new InvalidValueException();
                    break;
                case (byte)Sensors.INPUT_INTERFACE:
                case (byte)Sensors.WIND_SENSOR:
                case (byte)Sensors.INPUT_INTERFACE_WITH_MEM:
                    // Both bounds are exclusive, so a setpoint exactly equal to mMinimum or
                    // mMaximum throws.
                    if (value < mMaximum && value > mMinimum)
                    {
                        if (mSignalType == 1 || mSignalType == 0)
                        {
                            // Maps the value onto a full scale of 1023 steps. Example: min 0, max
                            // 100, value 50 gives 512 (rounded).
                            res = (int)Math.Round(((value - mMinimum) / ((mMaximum - mMinimum) / 1023f)), 0);
                        }
                        else if (mSignalType == 2)
                        {
                            res = (int)Math.Round(((value - mMinimum) / ((mMaximum - mMinimum) / 880f)), 0);
                        }
                        else if (mSignalType == 3)
                        {
                            // Signal type 3 uses 704 steps plus an offset of 176, so the raw range
                            // runs from 176 to 880. InitPresetUpDownControl adds the same 176
                            // offset.
                            res = (int)Math.Round(((value - mMinimum) / ((mMaximum - mMinimum) / 704f) + 176), 0);
                        }

                        value = res;
                    }
                    else throw new InvalidValueException();
                    break;
                case (byte)Sensors.INPUT_INTERFACE_INCREM:
                case (byte)Sensors.INPUT_INTERFACE_DECREM:
                    // ShowRealTime decides whether the setpoint is a rate or a pulse total, and
                    // the two accept different input ranges: a rate below 32500, or a total below
                    // 32000 pulses.
                    if (ShowRealTime)
                    {
                        if (value >= 0 && value < 32500)
                        {
                            var ipt = (double)this.PulseCountPerTotalUnit;
                            var uni = (double)this.RTUnitsPerTotalUnit;
                            double time = 1;

                            switch (TimeBase)
                            {
                                case 1:
                                    time = 1;
                                    break;
                                case 2:
                                    time = 60;
                                    break;
                                case 3:
                                    time = 3600;
                                    break;
                                case 4:
                                    time = 86400;
                                    break;
                            }

                            // Converts a real-time rate into a pulse count per hour window.
                            // Example: 1000 pulses per unit, 1 RT unit per unit, time base 1
                            // (seconds), value 2 gives 2 × 3600 × 1000 / 1 = 7,200,000, and the
                            // (int) cast does not check that this fits.
                            res = (int)(value * 3600 * ipt / (uni * time));
                        }
                        else throw new InvalidValueException();
                    }
                    else
                    {
                        // The upper limit is 32000 pulses. A PulseCountPerTotalUnit of 0 makes the
                        // limit infinite and the result 0.
                        if (value >= 0 && value < (32000 / this.PulseCountPerTotalUnit))
                        {
                            // Example: with 100 pulses per unit the limit is 32000 / 100 = 320. A
                            // value of 12.345 gives 12.345 × 100 = 1234.5, which truncates to 1234
                            // and is then rounded down to 1200.
                            res = (int)(value * this.PulseCountPerTotalUnit);
                            // Rounds the pulse count down to a multiple of 100, to match the
                            // 100-step list built in InitPresetUpDownControl.
                            res = res - (res % 100);
                        }
                        else throw new InvalidValueException();
                    }
                    break;
            }

            // Light, humidity, analog and pulse results are raw device values; temperatures
            // already returned from the branch above.
            return res;
        }
        #endregion

        #region SupportsShortPreset

        /// <summary>
        /// The same type set as the raw-valued branches of the Get*Short methods, plus every
        /// temperature type. Light and humidity are not included.
        /// </summary>
        internal bool SupportsShortPreset()
        {
            switch (mType)
            {
                case (byte)Sensors.INPUT_INTERFACE:
                case (byte)Sensors.WIND_SENSOR:
                case (byte)Sensors.INPUT_INTERFACE_WITH_MEM:
                case (byte)Sensors.INPUT_INTERFACE_INCREM:
                case (byte)Sensors.INPUT_INTERFACE_DECREM:
                    return true;
            }
            if (IsTemperatureSensor())
                return true;
            return false;
        }
        #endregion

        #region WriteToNbt

        internal void WriteToNbt(NbtStreamWriter stwr, DoipTable table)
        {
            // Temperature types write system-type lines, an "o;" line and per-side function sets.
            // Light and humidity write one function set, and external types write only an "o;"
            // line. BUS_SENSOR and any type without a case write nothing. Bool fields concatenate
            // as "True" or "False".
            switch (GetSensType())
            {
                case (byte)Sensors.TEMP_SENSOR_NORMAL:
                case (byte)Sensors.PT100:
                case (byte)Sensors.Underfloor:
                    WriteTempSensorFunctionSet(stwr, table);
                    break;
                case (byte)Sensors.HUMIDITY_SENSOR:
                case (byte)Sensors.LIGHT_SENSOR:
                case (byte)Sensors.LIGHT_SENSOR_NORMAL:
                case (byte)Sensors.SUN:
                    WriteSensorFunctionSet(stwr);
                    break;
                case (byte)Sensors.Airzone:
                    // Each external type writes its own field order on the "o;" line. The read
                    // side has to parse exactly the same order.
                    stwr.WriteLine("o;" + mSystemNr + ";" + mExternalZoneNr + ";" + GetSensMaxTemp()
                        + ";" + GetSensMinTemp());
                    break;
                case (byte)Sensors.IRCookie:
                    // IRCookie puts mSystemNr first and has no swing field; IRCookieSens and
                    // IRCookie_For_GUI put it after HasSwing. SpeedCount, StepSize and the Allow*
                    // entries are the computed property values, not the raw fields.
                    stwr.WriteLine("o;" + mSystemNr + ";" + mExternalZoneNr
                                   + ";" + SpeedCount + ";" + mExternalAutoSpeed + ";" +
                          this.AllowHeating + ";" + AllowCooling + ";" + AllowVentilation + ";" + AllowDry + ";" + mExternalAutoMode
                          + ";" + StepSize + ";" + GetSensMaxTemp()
                        + ";" + GetSensMinTemp());
                    break;
                case (byte)Sensors.IRCookieSens:
                    stwr.WriteLine("o;" + mExternalZoneNr
                                   + ";" + SpeedCount + ";" + mExternalAutoSpeed + ";" +
                        this.AllowHeating + ";" + AllowCooling + ";" + AllowVentilation + ";" + AllowDry + ";" + mExternalAutoMode
                        + ";" + StepSize + ";" + HasSwing
                        + ";" + mSystemNr + ";" + GetSensMaxTemp()
                        + ";" + GetSensMinTemp());

                    break;
                case (byte)Sensors.IRCookie_For_GUI:
                    stwr.WriteLine("o;" + mExternalZoneNr
                                   + ";" + SpeedCount + ";" + mExternalAutoSpeed + ";" +
                        this.AllowHeating + ";" + AllowCooling + ";" + AllowVentilation + ";" + AllowDry + ";" + mExternalAutoMode
                        + ";" + StepSize + ";" + HasSwing
                        + ";" + mSystemNr + ";" + GetSensMaxTemp()
                        + ";" + GetSensMinTemp());

                    break;
                case (byte)Sensors.ColorLight:
                case (byte)Sensors.WIND_SENSOR:
                case (byte)Sensors.INPUT_INTERFACE:
                case (byte)Sensors.INPUT_INTERFACE_WITH_MEM:
                    // Analog types write their signal type, decimals, unit and scale on an "o"
                    // record before their single function set.
                    stwr.WriteData("o", mSignalType, mDecimals, mUnit, mMinimum.FloatToCultureInvariantString(),
                        mMaximum.FloatToCultureInvariantString());
                    WriteSensorFunctionSet(stwr);
                    break;
                case (byte)Sensors.INPUT_INTERFACE_INCREM://incrementele pulsen
                case (byte)Sensors.INPUT_INTERFACE_DECREM:
                    stwr.WriteData("o", PulseCountPerTotalUnit, mDecimals, mUnit, mRTUnit, ShowRealTime, RTUnitsPerTotalUnit, TimeBase);
                    WriteSensorFunctionSet(stwr);
                    break;
                case (byte)Sensors.BUS_SENSOR:
                    break;
            }
        }
        /// <summary>
        /// Writes slot 0 only, with mLd2[0] as the option byte. ReadFncSetFromNbt stores
        /// fs.GetOpt() back into Ld2, so the two stay paired.
        /// </summary>
        private void WriteSensorFunctionSet(NbtStreamWriter stwr)
        {
            WriteFncSet(new TTFncSet(
                (byte)GetFnc(0),
                (short)GetLd1(0), Centrale, 0, 255, (byte)GetLd2(0)),
                stwr, 'f');
        }
        private void WriteTempSensorFunctionSet(NbtStreamWriter stwr, DoipTable table)
        {
            // The heating and cooling system lines are written before the "o;" line.
            stwr.WriteLine($"c;h;{UseDefaultHeatingType};{HeatingSystemType.Value}");
            stwr.WriteLine($"c;k;{UseDeafultCoolingType};{CoolingSystemType.Value}");

            // An integrated output replaces the heating function with Actions.Integrated and keeps
            // only the cooling function.
            if (IsIntegratedHeatCoolOutput())
                stwr.WriteLine("o;" + (int)Actions.Integrated
                               + ";" + GetFnc(1) + ";" + GetCompensationByte()
                               + ";" + GetSensMaxTemp()
                               + ";" + GetSensMinTemp());
            else
                stwr.WriteLine("o;" + GetFnc(0) + ";" + GetFnc(1) + ";" + GetCompensationByte()
                               + ";" + GetSensMaxTemp()
                               + ";" + GetSensMinTemp());
            // Heating sets are always written before cooling sets, also when the "o;" line
            // declared an integrated output.
            WriteTempSensorFunctionSet(stwr, true, table);
            WriteTempSensorFunctionSet(stwr, false, table);
        }
        private void WriteTempSensorFunctionSet(NbtStreamWriter stwr, bool heat, DoipTable table)
        {
            var index = 1;
            var type = 'c';

            if (heat)
            {
                index = 0;
                type = 'h';
            }


            // Cooling uses slot 1 with tag 'c', heating slot 0 with tag 'h'. Single-output
            // functions skip only an Ld1 of -1, while analog and step outputs are skipped at 0 or
            // below.
            switch (GetFnc(index))
            {
                case (int)Actions.Set:
                case (int)Actions.Set2nd:
                case (int)Actions.Flag:
                case (int)Actions.SetFanCoil:
                    // An Ld1 of -1 means no output is assigned, so nothing is written for it.
                    if (!(GetLd1(index) == -1))
                        WriteFncSet(new TTFncSet((byte)GetFnc(index), (short)GetLd1(index), Centrale), stwr, type);
                    break;
                case (int)Actions.AnalogControl:
                    // Both analog outputs carry the same tag. SetTempSensorFunctionSet tells them
                    // apart by the written function: Set for Ld1 and Dim for Ld2.
                    if (GetLd1(index) > 0) WriteFncSet(new TTFncSet((byte)(int)Actions.Set, (short)GetLd1(index), Centrale), stwr, type);
                    if (GetLd2(index) > 0) WriteFncSet(new TTFncSet((byte)(int)Actions.Dim, (short)GetLd2(index), Centrale), stwr, type);
                    break;
                case (int)Actions.StepsAnd:
                case (int)Actions.StepsOr:
                    // Each step is written as Set and tagged with its speed character, so the
                    // reader can put it back in the right slot.
                    if (GetLd1(index) > 0) WriteFncSet(new TTFncSet((byte)(int)Actions.Set, (short)GetLd1(index), Centrale), stwr, GetNbtCharSpeed(1, heat));
                    if (GetLd2(index) > 0) WriteFncSet(new TTFncSet((byte)(int)Actions.Set, (short)GetLd2(index), Centrale), stwr, GetNbtCharSpeed(2, heat));
                    if (GetLd3(index) > 0) WriteFncSet(new TTFncSet((byte)(int)Actions.Set, (short)GetLd3(index), Centrale), stwr, GetNbtCharSpeed(3, heat));
                    break;
            }
        }
        /// <summary>
        /// Speed outputs are tagged '1' to '3' for heating and '4' to '6' for cooling.
        /// SetTempSensorFunctionSet reads these characters back.
        /// </summary>
        private char GetNbtCharSpeed(int speed, bool heat)
        {
            // 48 is the character code of '0', so heating speed 1 becomes '1' and cooling speed 1
            // becomes '4'.
            if (heat)
                return (char)(48 + speed);
            else
                return (char)(48 + speed + 3);
        }
        private void WriteFncSet(TTFncSet fs, NbtStreamWriter stwr, char type)
        {
            fs.WriteToNbt(stwr, type);
        }
        #endregion

        #region ReadFromIni

        /// <summary>
        /// type is compared against the tag characters that WriteToNbt writes.
        /// </summary>
        internal void ReadFncSetFromNbt(FncSet fs, string type, DoipTable table)
        {
            switch (GetSensType())
            {
                case (byte)Sensors.TEMP_SENSOR_NORMAL:
                case (byte)Sensors.PT100:
                case (byte)Sensors.Underfloor:
                    SetTempSensorFunctionSet(fs, type, table);
                    break;
                case (byte)Sensors.HUMIDITY_SENSOR:
                case (byte)Sensors.LIGHT_SENSOR:
                case (byte)Sensors.LIGHT_SENSOR_NORMAL:
                case (byte)Sensors.SUN:
                    // SetFnc runs before SetLd1 because SetLd1 checks the function already stored
                    // in the slot.
                    SetFnc(0, fs.GetFnc());
                    SetLd1(0, fs.GetLd());
                    SetLd2(0, fs.GetOpt());
                    break;
                // External types write their settings only on the "o;" line, and any function sets
                // for them are ignored here.
                case (byte)Sensors.Airzone:
                    break;
                case (byte)Sensors.IRCookieSens:
                    break;
                case (byte)Sensors.IRCookie:
                    break;
                case (byte)Sensors.WIND_SENSOR:
                case (byte)Sensors.INPUT_INTERFACE:
                case (byte)Sensors.INPUT_INTERFACE_WITH_MEM:
                case (byte)Sensors.INPUT_INTERFACE_INCREM:
                case (byte)Sensors.INPUT_INTERFACE_DECREM:
                    SetFnc(0, fs.GetFnc());
                    SetLd1(0, fs.GetLd());
                    SetLd2(0, fs.GetOpt());
                    break;
                case (byte)Sensors.BUS_SENSOR:
                    break;
                case (byte)Sensors.ColorLight:
                    break;
                case (byte)Sensors.IRCookie_For_GUI:
                    break;
            }
        }
        private void SetTempSensorFunctionSet(FncSet fs, string type, DoipTable table)
        {
            // The type character decides heat or cool: 'h' and '1' to '3' are heating (index 0),
            // 'c' and '4' to '6' are cooling (index 1). Anything else throws
            // IniFileCorruptException.
            int index;
            switch (type)
            {
                case "4":
                case "5":
                case "6":
                case "c":
                    index = 1;
                    break;
                case "1":
                case "2":
                case "3":
                case "h":
                    index = 0;
                    break;
                default:
                    throw new IniFileCorruptException();
            }

            // The function must already be set before this runs, because the output a function set
            // fills depends on the function stored for that index.
            switch (GetFnc(index))
            {
                case (byte)Actions.Set:
                case (byte)Actions.Set2nd:
                case (byte)Actions.Flag:
                    SetLd1(index, fs.GetLd());
                    break;
                case (int)Actions.SetFanCoil:
                    // An output of 0 means no fan coil. Any other value is looked up in the table,
                    // and that fan coil's mode and speed settings are copied in.
                    if (fs.GetLd() != 0)
                        SetFanCoilLd(index, fs.GetLd(), table.fanCoilFunctions[fs.GetLd()]);
                    break;

                // An analog side expects two sets: Set fills Ld1 and Dim fills Ld2. Any other
                // function is ignored.
                case (byte)Actions.AnalogControl:
                    if (fs.GetFnc() == (byte)Actions.Set)
                    {
                        SetLd1(index, fs.GetLd());
                    }
                    else if (fs.GetFnc() == (byte)Actions.Dim)
                        SetLd2(index, fs.GetLd());
                    break;
                case (byte)Actions.StepsAnd:
                case (byte)Actions.StepsOr:
                    // Tags '1' to '6' choose the slot directly, whatever index was derived above.
                    // 'h' and 'c' fall through to the free-slot search on that index.
                    switch (type)
                    {
                        case "1":
                            SetLd1(0, fs.GetLd());
                            break;
                        case "2":
                            SetLd2(0, fs.GetLd());
                            break;
                        case "3":
                            SetLd3(0, fs.GetLd());
                            break;
                        case "4":
                            SetLd1(1, fs.GetLd());
                            break;
                        case "5":
                            SetLd2(1, fs.GetLd());
                            break;
                        case "6":
                            SetLd3(1, fs.GetLd());
                            break;
                        default:
                            // Untagged step outputs fill the first free slot, where -1 means free.
                            // A fourth output throws.
                            if (GetLd1(index) == -1)
                            {
                                SetLd1(index, fs.GetLd());
                            }
                            else if (GetLd2(index) == -1)
                                SetLd2(index, fs.GetLd());
                            else if (GetLd3(index) == -1)
                                SetLd3(index, fs.GetLd());
                            else
                            {
                                throw new InvalidValueException();
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Refreshes the speed count from the table. When both sides use a fan coil, the heating
        /// one takes priority.
        /// </summary>
        internal void UpdateOutput(DoipTable tabel)
        {
            if (IsTemperatureSensor())
            {
                // A missing fan coil entry is ignored, and the previous speed count is kept.
                try
                {
                    if (mFnc[0] == (int)Actions.SetFanCoil)
                    {
                        var foc = tabel.fanCoilFunctions[mLd1[0]];
                        mSpeedCount = foc.GetSpeedCount();
                    }
                    else if (mFnc[1] == (int)Actions.SetFanCoil)
                    {
                        var foc = tabel.fanCoilFunctions[mLd1[1]];
                        mSpeedCount = foc.GetSpeedCount();
                    }
                }
                catch (Exception)
                {

                }
            }
        }
        #endregion

        #region OLED & COUPLED_OLED
        /// <summary>
        /// Only the three listed actions can use coupled OLED buttons, and only for a short
        /// function.
        /// </summary>
        public override bool CanUseCoupledOledButtons(Actions act, bool shortFunction)
        {
            switch (act)
            {
                case Actions.SetSoftTps:
                case Actions.SetNoPause:
                case Actions.SetWithLongPresOnly:
                    return shortFunction;
            }
            return false;
        }
        #endregion

        #region GetMin & MaxTDSTarget

        /// <summary>
        /// Minimum and maximum raw targets in tenths of a kelvin: 2780 and 2890 are 5 °C and 16 °C,
        /// 3130 is 40 °C.
        /// </summary>
        internal int GetMinimumTdsTarget()
        {
            // Only IRCookieSens and IRCookie_For_GUI use the higher floor; IRCookie and the own
            // sensors share 2780.
            switch (mType)
            {
                case (byte)Sensors.IRCookieSens:
                case (byte)Sensors.IRCookie_For_GUI:
                    return 2890;
            }
            return 2780;
        }
        internal int GetMaxTdsTarget()
        {
            return 3130;
        }
        #endregion

        #region GetMin & MaxPreSet

        public float GetSensPresetMin(Presets prst)
        {
            // Standby and compensation have fixed ranges whatever the sensor type.
            if (prst == Presets.STANDY) return 0.5f;
            else if (prst == Presets.COMPENSATION) return -5f;
            else
            {
                // Per-type floors for the day, night and cooling-night presets. Cookie types use
                // SensMinTemp, apart from fixed cooling-night floors.
                switch (GetSensType())
                {
                    case (byte)Sensors.TEMP_SENSOR_NORMAL:
                    case (byte)Sensors.PT100:
                    case (byte)Sensors.Underfloor:
                        return SensMinTemp;
                    case (byte)Sensors.Airzone:
                        // Example: the Airzone cooling night starts at 20 °C and its other presets
                        // at 5 °C.
                        if (prst == Presets.COOLNIGHT)
                            return 20f;
                        return 5f;
                    case (byte)Sensors.IRCookie_For_GUI:
                        if (prst == Presets.COOLNIGHT)
                            return 21f;
                        return SensMinTemp;
                    case (byte)Sensors.IRCookieSens:
                        return SensMinTemp;
                    case (byte)Sensors.IRCookie:
                        if (prst == Presets.COOLNIGHT)
                            return 20f;
                        return SensMinTemp;
                    case (byte)Sensors.HUMIDITY_SENSOR:
                        return 0;
                    case (byte)Sensors.LIGHT_SENSOR:
                    case (byte)Sensors.LIGHT_SENSOR_NORMAL:
                    case (byte)Sensors.SUN:
                    case (byte)Sensors.ColorLight:
                        return 0;
                    case (byte)Sensors.INPUT_INTERFACE:
                    case (byte)Sensors.WIND_SENSOR:
                    case (byte)Sensors.INPUT_INTERFACE_WITH_MEM:
                        return mMinimum;
                    case (byte)Sensors.INPUT_INTERFACE_INCREM:
                    case (byte)Sensors.INPUT_INTERFACE_DECREM:
                        return 0;

                }
                return 0;
            }
        }
        public float GetSensPresetMax(Presets prst)
        {
            // The fixed ranges are 0.5 to 5 for standby and -5 to 5 for compensation.
            // InitPresetUpDownControl applies the same pairs again.
            if (prst == Presets.STANDY) return 5;
            else if (prst == Presets.COMPENSATION) return 5f;
            else
            {
                switch (GetSensType())
                {
                    case (byte)Sensors.TEMP_SENSOR_NORMAL:
                    case (byte)Sensors.PT100:
                    case (byte)Sensors.Underfloor:
                        return SensMaxTemp;
                    case (byte)Sensors.Airzone:
                        return 32f;
                    case (byte)Sensors.IRCookie:
                        return SensMaxTemp;
                    case (byte)Sensors.IRCookieSens:
                        return SensMaxTemp;
                    case (byte)Sensors.IRCookie_For_GUI:
                        if (prst == Presets.COOLNIGHT)
                            return 30f;
                        return SensMaxTemp;
                    case (byte)Sensors.HUMIDITY_SENSOR:
                        return 100;
                    case (byte)Sensors.LIGHT_SENSOR:
                    case (byte)Sensors.LIGHT_SENSOR_NORMAL:
                    case (byte)Sensors.SUN:
                    case (byte)Sensors.ColorLight:
                        return 200;
                    case (byte)Sensors.INPUT_INTERFACE:
                    case (byte)Sensors.WIND_SENSOR:
                    case (byte)Sensors.INPUT_INTERFACE_WITH_MEM:
                        return mMaximum;
                    case (byte)Sensors.INPUT_INTERFACE_INCREM:
                    case (byte)Sensors.INPUT_INTERFACE_DECREM:
                        // Pulse counters have effectively no upper limit for setpoints.
                        return 2000000000;
                }
                // Types without a case get a maximum of 1.
                return 1;
            }
        }
        #endregion

        #region InitPresetUpDown

        public void InitPresetUpDownControl(DomainUpDown dud, Presets prst)
        {
            // The list and its text are cleared first, so calling again for another preset
            // rebuilds the list.
            dud.Items.Clear();
            dud.Text = "";

            var min = 0f;
            var max = 0f;

            // Own temperature sensors take their range from the stored sensor limits. Other types
            // use the fixed per-type limits.
            if (IsCyladexTemperatureSensor())
            {
                //values van botsensor zelf
                min = this.SensMinTemp;
                max = this.SensMaxTemp;
            }
            else//anders zelf uit hardcode halen
            {
                min = GetSensPresetMin(prst);
                max = GetSensPresetMax(prst);
            }

            // These fixed ranges override the own-sensor limits chosen just above.
            if (prst == Presets.COMPENSATION)
            {
                min = -5f;
                max = 5f;
            }
            else if (prst == Presets.STANDY)
            {
                min = 0.5f;
                max = 5f;
            }

            switch (GetSensType())
            {
                case (byte)Sensors.TEMP_SENSOR_NORMAL:
                case (byte)Sensors.Airzone:
                case (byte)Sensors.IRCookie:
                case (byte)Sensors.IRCookieSens:
                case (byte)Sensors.PT100:
                case (byte)Sensors.Underfloor:
                case (byte)Sensors.IRCookie_For_GUI:
                    // StepSize is in tenths of a degree, so 5 gives 0.5 °C steps. The list runs
                    // from the maximum down to the minimum.
                    var step = StepSize / 10f;

                    // Example: min 16, max 30 and step 0.5 give 29 items, from 30 down to 16. Each
                    // item is built from the displayed value j itself.
                    for (var j = max; j >= min; j -= step)
                    {
                        dud.Items.Add(new DudObject(j, GetSensType(), true));
                    }
                    break;
                case (byte)Sensors.HUMIDITY_SENSOR:
                    // Whole percentages only, so 0 to 100 gives 101 items.
                    for (var j = max; j >= min; j--)
                        dud.Items.Add(new DudObject(j, GetSensType(), true));
                    break;
                case (byte)Sensors.LIGHT_SENSOR:
                case (byte)Sensors.LIGHT_SENSOR_NORMAL:
                case (byte)Sensors.SUN:
                case (byte)Sensors.ColorLight:
                    // Light list items go through the 0–200 raw scale and are converted to lux for
                    // display.
                    for (var j = max; j >= min; j--)
                    {
                        var res = (float)(Math.Pow(10, j / 40f) - 1);
                        res = (float)Math.Round(res, 2);
                        dud.Items.Add(new DudObject(res, GetSensType(), true));
                    }

                    break;
                case (byte)Sensors.INPUT_INTERFACE:
                case (byte)Sensors.WIND_SENSOR:
                case (byte)Sensors.INPUT_INTERFACE_WITH_MEM:

                    var range = (double)1023;
                    switch (mSignalType)
                    {
                        case 2:
                            range = 880;
                            break;
                        case 3:
                            range = 704;
                            break;
                    }
                    var unit = mUnit;

                    // Example: signal type 1, min 0 and max 100 give a factor of 100 / 1023, so j
                    // = 1023 shows 100 and j = 0 shows 0. Each item carries the raw value j, and
                    // its text shows the scaled value.
                    var factor = (max - min) / range;

                    // One item per raw step, from full scale down to 0. Signal type 3 shifts the
                    // raw value by 176 to match GetTDSValueFromLevel.
                    for (var j = (int)range; j >= 0; j--)
                    {
                        var x = max - (factor * (range - j));
                        x = Math.Round(x, mDecimals + 2);

                        if (mSignalType == 3)
                            dud.Items.Add(new DudObject(j + 176, GetSensType(), x + " " + unit));
                        else
                            dud.Items.Add(new DudObject(j, GetSensType(), x + " " + unit));

                    }
                    break;
                case (byte)Sensors.INPUT_INTERFACE_INCREM:
                case (byte)Sensors.INPUT_INTERFACE_DECREM:

                    var RTunit = mRTUnit;
                    var ipt = (double)this.PulseCountPerTotalUnit;
                    var uni = (double)this.RTUnitsPerTotalUnit;
                    double time = 1;


                    switch (TimeBase)
                    {
                        case 1:
                            time = 1;
                            break;
                        case 2:
                            time = 60;
                            break;
                        case 3:
                            time = 3600;
                            break;
                        case 4:
                            time = 86400;
                            break;
                    }

                    if (ShowRealTime)
                    {
                        // The real-time list has 32501 entries, one per raw rate value.
                        for (var x = 32500; x >= 0; x--)
                        {
                            // Same rate formula as GetSensorValueString. Example: x = 7200 with 1
                            // RT unit, time base 2 and 1000 pulses per unit shows 0.12.
                            double s = x * uni * time / (3600 * ipt);
                            s = Math.Round(s, mDecimals + 2);
                            dud.Items.Add(new DudObject(x, GetSensType(), s + " " + RTunit));
                        }
                    }
                    else
                    {
                        // The pulse-count list steps by 100 up to 32000, matching the rounding in
                        // GetTDSValueFromLevel.
                        for (var x = 32000; x >= 0; x = x - 100)
                        {
                            // Example: 100 pulses per unit turns x = 32000 into "320", and the
                            // list has 321 items.
                            dud.Items.Add(new DudObject(x, GetSensType(), (x / PulseCountPerTotalUnit) + " " + mUnit));
                        }
                    }
                    break;

            }
        }
        #endregion

        /// <summary>
        /// True for a temperature type that is also controlled. Cookie and Airzone types always
        /// qualify.
        /// </summary>
        public bool IsThermostat()
        {
            if (IsTemperatureSensor() && IsControlled()) return true;
            return false;
        }

        /// <summary>
        /// Controlled temperature types report TEMP_SENSOR (15), and all others report GRAY_SENSOR.
        /// </summary>
        public override int GetCategory()
        {
            if (IsThermostat()) return (int)IconFamily.TEMP_SENSOR;
            else return (int)IconFamily.GRAY_SENSOR;
        }
    }
}
