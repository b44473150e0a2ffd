/*
 * Holds a sensor's type, day, night and standby presets, a signed compensation and two-slot
 * function and load arrays, and moves these between three forms. The presets are stored as floats;
 * the byte setters and getters translate them to and from a one-byte encoding chosen by mType, so
 * mType must be set before any byte value is read or written. ConvertToTTSensor copies the first
 * two slots of each array into a TTSensor. Print writes a report whose layout depends on the type
 * and on whether a second function is set.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Text;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;
using be.cyladex.resources.Resources;
using be.cyladex.print.print;

namespace NBTTABLE
{
    /// <summary>
    /// Represents a sensor
    /// </summary>
    [Serializable]
    public class Sensor : TTObject,ICloneable,IPrintable
    {
        /// <summary>
        /// Type of sensor
        /// </summary>
        private Int32 mType;
        /// <summary>
        /// Day temperature
        /// </summary>
        private float mDay;
        /// <summary>
        /// Night temperature
        /// </summary>
        private float mNight;
        /// <summary>
        /// Standby preset
        /// </summary>
        private float mStandby;
        /// <summary>
        /// Compensation
        /// </summary>
        private float mCompensation;
        /// <summary>
        /// Function field
        /// </summary>
        private Int32[] mFnc;
        /// <summary>
        /// LD1 field
        /// </summary>
        private Int32[] mLd1;
        /// <summary>
        /// Ld2 field
        /// </summary>
        private Int32[] mLd2;
        /// <summary>
        /// Ld3 field
        /// </summary>
        private Int32[] mLd3;

        public Int32 RequiredPages { get { return 1; } }

        /// <summary>
        /// Constructor type 1
        /// </summary>
        /// <param name="Type">Type of sensor</param>
        /// <param name="Compensation">The compensation</param>
        /// <param name="Day">Day temperature</param>
        /// <param name="Night">Night temperture</param>
        /// <param name="Standby">Standby preset</param>
        /// <param name="Fnc">Function</param>
        /// <param name="Ld1">Load one</param>
        /// <param name="Ld2">Load two</param>
        /// <param name="Ld3">Load three</param>
        /// <param name="name">Name</param>
        public Sensor(Int32 Type, float Compensation, float Day, float Night, float Standby, Int32[] Fnc, Int32[] Ld1, Int32[] Ld2, Int32[] Ld3, String name):base(name)
        {
            mType = Type;
            mCompensation = Compensation;
            mDay = Day;
            mNight = Night;
            mStandby = Standby;
            // The four arrays are stored by reference, so later changes through SetFnc or
            // SetLd1..3 show in the caller's arrays, and the reverse.
            mFnc = Fnc;
            mLd1 = Ld1;
            mLd2 = Ld2;
            mLd3 = Ld3;
        }

        /// <summary>
        /// Constructor type 2
        /// </summary>
        /// <param name="Type">Type of sensor</param>
        /// <param name="Compensation">The compensation</param>
        /// <param name="Day">Day temperature</param>
        /// <param name="Night">Night temperture</param>
        /// <param name="Standby">Standby preset</param>
        /// <param name="Fnc">Function</param>
        /// <param name="Ld1">Load one</param>
        /// <param name="Ld2">Load two</param>
        /// <param name="Ld3">Load three</param>
        /// <param name="name">Name</param>
        public Sensor(Int32 Type, Byte Compensation, Byte Day, Byte Night, Byte Standby, Int32[] Fnc, Int32[] Ld1, Int32[] Ld2, Int32[] Ld3, String name)
            : base(name)
        {
            mType = Type;
            // These calls decode through GetFloatValue, which switches on mType, so mType has to
            // be assigned first; with the order swapped every preset would be decoded as type 0,
            // the plain byte-to-float default.
            this.SetCompensationByte(Compensation);
            this.SetDayByte(Day);
            this.SetNightByte(Night);
            this.SetStandbyByte(Standby);
            // As in the float constructor, the arrays are kept by reference.
            mFnc = Fnc;
            mLd1 = Ld1;
            mLd2 = Ld2;
            mLd3 = Ld3;
        }
        /// <summary>
        /// Constructor type 3
        /// </summary>
        /// <param name="name">Name</param>
        public Sensor(String name)
            : base(name)
        {
            // Only the arrays are sized here, two slots each, matching the two slots that
            // ConvertToTTSensor and Print read; mType and all presets stay 0, so byte conversions
            // take the default branch until SetType is called.
            mFnc = new Int32[2];
            mLd1 = new Int32[2];
            mLd2 = new Int32[2];
            mLd3 = new Int32[2];
        }

        /// <summary>
        /// Get the sensor type
        /// </summary>
        /// <returns></returns>
        public Int32 GetSensType()
        {
            return mType;
        }
        /// <summary>
        /// Get the function on the given index
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns></returns>
        public Int32 GetFnc(Int32 index)
        {
            // No range check: an index outside the array (0..1 for an object from the name-only
            // constructor) throws IndexOutOfRangeException. The Ld getters and setters below
            // behave the same.
            return mFnc[index];
        }
        /// <summary>
        /// Set function
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="fnc">Function</param>
        public void SetFnc(Int32 index, Int32 fnc)
        {
            mFnc[index]=fnc;
        }
        /// <summary>
        /// Get the compensation
        /// </summary>
        /// <returns></returns>
        public float GetCompensation()
        {
            return mCompensation;
        }
        /// <summary>
        /// Set the kind of sensor
        /// </summary>
        /// <param name="type">Kind</param>
        public void SetType(Int32 type)
        {
            mType=type;
        }

        /// <summary>
        /// Set the compensation
        /// </summary>
        /// <param name="comp">Compensation</param>
        public void SetCompensation(float comp)
        {
            this.mCompensation = comp;
        }
        /// <summary>
        /// Set the day temperature
        /// </summary>
        /// <param name="day">Day preset</param>
        public void SetDay(float day)
        {
            this.mDay = day;
        }
        /// <summary>
        /// Set the night temperature
        /// </summary>
        /// <param name="night">Night preset</param>
        public void SetNight(float night)
        {
            this.mNight = night;
        }
        /// <summary>
        /// Set the standby preset
        /// </summary>
        /// <param name="standby">Standby preset</param>
        public void SetStandby(float standby)
        {
            this.mStandby = standby;
        }

        /// <summary>
        /// Get Load index 1
        /// </summary>
        /// <param name="ld"></param>
        /// <returns></returns>
        public Int32 GetLd1(Int32 ld)
        {
            return mLd1[ld];
        }
        /// <summary>
        /// Set load index 1
        /// </summary>
        /// <param name="index"></param>
        /// <param name="ld"></param>
        public void SetLd1(Int32 index,Int32 ld)
        {
            mLd1[index]=ld;
        }
        /// <summary>
        /// Get lead index 2
        /// </summary>
        /// <param name="ld"></param>
        /// <returns></returns>
        public Int32 GetLd2(Int32 ld)
        {
            return mLd2[ld];
        }
        /// <summary>
        /// Set load index 2
        /// </summary>
        /// <param name="index"></param>
        /// <param name="ld"></param>
        public void SetLd2(Int32 index, Int32 ld)
        {
            mLd2[index] = ld;
        }
        /// <summary>
        /// Get load index 3
        /// </summary>
        /// <param name="ld"></param>
        /// <returns></returns>
        public Int32 GetLd3(Int32 ld)
        {
            return mLd3[ld];
        }
        /// <summary>
        /// Set load index 3
        /// </summary>
        /// <param name="index"></param>
        /// <param name="ld"></param>
        public void SetLd3(Int32 index, Int32 ld)
        {
            mLd3[index] = ld;
        }

        /// <summary>
        /// Get the standby preset
        /// </summary>
        /// <returns></returns>
        public float GetStandby()
        {
            return mStandby;
        }

        /// <summary>
        /// Get the day temperature
        /// </summary>
        /// <returns></returns>
        public float GetDay()
        {
            return mDay;
        }

        /// <summary>
        /// Get the night temperature
        /// </summary>
        /// <returns></returns>
        public float GetNight()
        {
            return mNight;
        }

        /// <summary>
        /// Clone the object
        /// </summary>
        /// <returns></returns>
        public Sensor Clone()
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            MemoryStream memoryStream = new MemoryStream();
            binaryFormatter.Serialize(memoryStream, this);
            memoryStream.Position = 0;
            return (Sensor)binaryFormatter.Deserialize(memoryStream);
        }

        internal TTSensor ConvertToTTSensor(Int32 load)
        {
            // Builds new two-element arrays from slots 0 and 1 of each field, so the TTSensor
            // shares no array with this object and any slot beyond 1 is dropped; an array with
            // fewer than two slots throws. The name is copied into a new string, load is narrowed
            // to short, and the remaining arguments are fixed values passed as shown.
            return new TTSensor(this.mType, this.mCompensation, this.mDay, this.mNight, this.mStandby, 30.0f, new int[] { this.mFnc[0], this.mFnc[1] }, new int[] { this.mLd1[0], this.mLd1[1] }, new int[] { this.mLd2[0], this.mLd2[1] }, new int[] { this.mLd3[0], this.mLd3[1] }, new String(Name.ToCharArray()), 1, (short)load, 0, "", 0.0f, 0.0f, 0, "");
        }

        /// <summary>
        /// Day and night presets use the absolute encoding (delta false); standby and compensation
        /// use the relative one (delta true).
        /// </summary>
        public Byte GetDayByte()
        {
            return GetByteValue(mDay,false);
        }

        public Byte GetNightByte() 
        {
            return GetByteValue(mNight,false);
        }

        public Byte GetStandbyByte()
        {
            return GetByteValue(mStandby,true);
        }

        public Byte GetCompensationByte()
        {
            // The magnitude is encoded as a delta and bit 0x10 marks a negative value. E.g. a
            // temperature sensor with -1.5 gives 2 * 1.5 = 3, then 3 | 0x10 = 0x13 (19).
            // SetCompensationByte reverses this only while the encoded magnitude fits in four
            // bits, 0..15, which for temperature means 0 to 7.5.
            if (mCompensation < 0) return (Byte)(GetByteValue(mCompensation*-1, true) | 0x10 );
            else return GetByteValue(mCompensation, true);
        }

        /// <summary>
        /// Shared encoder for the byte getters; the branch is chosen by mType, not by which preset
        /// is passed.
        /// </summary>
        private Byte GetByteValue(float val, Boolean delta)
        {
            switch (mType)
            {
                case 1:
                case 6:
                case 101: //Temperature
                    // Values are doubled and truncated toward zero, giving half-unit steps, and
                    // absolute presets are offset by 80. E.g. 21.5 -> 43 + 80 = 123, while 21.3 ->
                    // 42.6 -> 42 + 80 = 122, which decodes back to 21.0. A result outside 0..255,
                    // such as an absolute value below -40, keeps only its low eight bits in the
                    // default unchecked context.
                    if(delta)
                        return (Byte)(Int32)(2*val);
                    else
                        return (Byte)((Int32)(2 * val) + 80);
                case 3: //Light sensor Dark
                case 4: //Light sensor Normal
                case 5: //Light sensor Sun
                    // Logarithmic scale, round(log10(val + 1) * 40): 99 -> log10(100) = 2 -> 80,
                    // and 0 -> 0. Math.Round with no mode sends a midpoint to the even integer,
                    // and the delta flag is ignored for these types.
                    return  (Byte)(Int32)Math.Round(Math.Log10(val+1) * 40, 0);
                // Humidity is cast straight to a byte, dropping any fraction.
                case 2: //Humidity
                    return (Byte)val;
            }
            // Any other type, including 0 from the name-only constructor, uses the same plain
            // cast.
            return (Byte)val;
        }


        /// <summary>
        /// Set the day time preset
        /// </summary>
        /// <param name="b"></param>
        public void SetDayByte(Byte b)
        {
           // Each setter decodes with GetFloatValue, the inverse of GetByteValue for the same
           // mType and delta flag.
           mDay = GetFloatValue(b,false);
        }

        /// <summary>
        /// Set the night time preset
        /// </summary>
        /// <param name="b"></param>
        public void SetNightByte(Byte b)
        {
            mNight = GetFloatValue(b, false);
        }

        /// <summary>
        /// Set the standby preset
        /// </summary>
        /// <param name="b"></param>
        public void SetStandbyByte(Byte b)
        {
            mStandby = GetFloatValue(b, true);
        }
        /// <summary>
        /// Set the compensation
        /// </summary>
        /// <param name="b"></param>
        public void SetCompensationByte(Byte b)
        {
            // Bit 0x10 is the sign flag and only the low four bits (b & 0x0F) carry the magnitude,
            // so bits 0x20 and above are ignored. E.g. 0x13 on a temperature sensor: sign set, 3 /
            // 2 = 1.5, result -1.5.
            if ((Byte)(b & 0x10) == 0x10) mCompensation = GetFloatValue((Byte)(b & 0x0F), true) * -1;
            else
                mCompensation = GetFloatValue((Byte)(b & 0x0F), true);
        }

        /// <summary>
        /// Inverse of GetByteValue, selected by mType in the same way.
        /// </summary>
        internal float GetFloatValue(Byte b,Boolean delta)
        {
            switch (mType)
            {
                case 1:
                case 6:
                case 101: //Temperature
                    // Absolute: (b - 80) / 2, so 123 -> 21.5 and 80 -> 0; delta: b / 2, so 3 ->
                    // 1.5.
                    if (delta == false)
                        return (b - 80.0f) / 2.0f;
                    else
                        return b / 2.0f;
                case 3: //Light sensor Dark
                case 4: //Light sensor Normal
                case 5: //Light sensor Sun
                    // Inverse of the log scale, 10^(b / 40) - 1, so 80 -> 99; the double result is
                    // narrowed to float.
                    return (float)(Math.Pow(10, (b / 40.0)) - 1);
                case 2: //Humidity
                    return b;
            }

            // Unlisted types, like humidity, return the byte value as it is.
            return (float)b;
        }


        /// <summary>
        /// Writes the sensor-zone header and type, then either the temperature layout with heating
        /// and cooling columns or the preset and single-function layout for the other types, ending
        /// with two blank lines.
        /// </summary>
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ShortNames sn = new ShortNames();

            // Labels come from two resource sets: type names and preset captions from the first,
            // zone and control captions from the second.
            ResourceManager prosoftNames = new ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            ResourceManager nbtres = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

                element.AddData(nbtres.GetString("IDS_Sensorzone") + " " + key.ToString() + ":", Name, 4, 1);
                element.AddBlankLine();
                String stype = "";
                // A type not listed here leaves the type label empty.
                switch (mType)
                {
                    case 101:
                        stype = prosoftNames.GetString("DaikinSensor");
                        break;
                    case 6:
                        stype = prosoftNames.GetString("AirzoneSensor");
                        break;
                    case 2:
                        stype = prosoftNames.GetString("HumSensor");
                        break;
                    case 1:
                        stype = prosoftNames.GetString("TempSensor");
                        break;
                    case 3:
                        stype = prosoftNames.GetString("LightSensDark");
                        break;
                    case 4:
                        stype = prosoftNames.GetString("LightSensNormal");
                        break;
                    case 5:
                        stype = prosoftNames.GetString("LightSensSun");
                        break;
                }
                element.AddData(nbtres.GetString("SensType"), stype, 5, 1);

                // Types 1, 6 and 101 are the ones GetByteValue treats as temperature; every other
                // type takes the else branch below.
                if (mType == 1 || mType == 6 || mType == 101)
                {
                    // Cooling setpoints are printed as the heating setpoints shifted by this
                    // table-wide delta.
                    float delta = tabel.GlbVar.getDeltaTempVal();
                    String[] preset = new String[3];

                    // The condition reduces to mFnc[1] != 0 || mType == 6: cooling columns appear
                    // when a second function is set, and always for type 6.
                    if (!(mFnc[1] == 0 && mType != 6) || mType == 6)
                    {
                        // Example with mDay 21, mStandby 1.5 and delta 2: the day row prints 21
                        // for heating and 23 for cooling, the standby row 21 - 1.5 = 19.5 and 21 +
                        // 2 + 1.5 = 24.5; the night row never has a cooling value.
                        preset = new String[] { prosoftNames.GetString("DayTemp"), prosoftNames.GetString("AtHeating") + " " + this.mDay.ToString() + "°C", prosoftNames.GetString("AtCooling") + " " + (this.mDay + delta).ToString() + "°C" };
                        element.AddText(preset, new int[] { 1, 4, 5 }, 5);
                        preset = new String[] { prosoftNames.GetString("StandbyPreset"), prosoftNames.GetString("AtHeating") + " " + (this.mDay - this.mStandby).ToString() + "°C", prosoftNames.GetString("AtCooling") + " " + (this.mDay + delta + this.mStandby).ToString() + "°C" };
                        element.AddText(preset, new int[] { 1, 4, 5 }, 5);
                        preset = new String[] { prosoftNames.GetString("NightTemp"), prosoftNames.GetString("AtHeating") + " " + this.mNight.ToString() + "°C", prosoftNames.GetString("NoCooling") };
                        element.AddText(preset, new int[] { 1, 4, 5 }, 5);
                    }
                    else
                    {
                        // Heating-only rows: the same day, standby and night values without the
                        // cooling column.
                        preset = new String[] { prosoftNames.GetString("DayTemp"), prosoftNames.GetString("AtHeating") + " " + this.mDay.ToString() + "°C" };
                        element.AddText(preset, new int[] { 1, 4 }, 5);
                        preset = new String[] { prosoftNames.GetString("StandbyPreset"), prosoftNames.GetString("AtHeating") + " " + (this.mDay - this.mStandby).ToString() + "°C" };
                        element.AddText(preset, new int[] { 1, 4 }, 5);
                        preset = new String[] { prosoftNames.GetString("NightTemp"), prosoftNames.GetString("AtHeating") + " " + this.mNight.ToString() + "°C" };
                        element.AddText(preset, new int[] { 1, 4 }, 5);
                    }

                    //Extra
                    String st = "";
                    // The control-method detail is printed only for type 1; types 6 and 101 stop
                    // after the preset rows.
                    if (this.mType == 1)
                    {
                        element.AddBlankLine();

                        // Pass 0 describes heating from slot 0 of each array, pass 1 cooling from
                        // slot 1.
                        for (Int32 j = 0; j < 2; j++)
                        {
                            if (j == 0) element.AddText(nbtres.GetString("Heating"), 5, 1);
                            else
                            {
                                // For type 1 this is just mFnc[1] != 0; when it fails the loop
                                // ends after the heating pass.
                                if (!(mFnc[1] == 0 && mType != 6) || mType == 6)
                                {
                                    element.AddBlankLine();
                                    element.AddText(nbtres.GetString("Cooling"), 5, 1);
                                }
                                else break;
                            }
                            // The function code picks which load slots are printed and which
                            // function code MakeString gets for each; a code not handled here
                            // prints only the heading with no method line.
                            switch (mFnc[j])
                            {
                                case 0:
                                    st = prosoftNames.GetString("None");
                                    element.AddData(nbtres.GetString("Control_Method"), st, 5, 10);
                                    break;
                                case 1:
                                    st = prosoftNames.GetString("StandardRelay");
                                    element.AddData(nbtres.GetString("Control_Method"), st, 5, 10);
                                    element.AddData(nbtres.GetString("ON_OFF") + ":", tabel.MakeString(1, this.mLd1[j], -1), 5, 10);
                                    break;
                                // Analog control prints two loads: mLd1 described as function 1
                                // and mLd2 as function 2.
                                case 2:
                                    st = prosoftNames.GetString("AnalogControl");
                                    element.AddData(nbtres.GetString("Control_Method"), st, 5, 10);
                                    element.AddData(nbtres.GetString("ON_OFF") + ":", tabel.MakeString(1, this.mLd1[j], -1), 5, 10);
                                    element.AddData("Analog output", tabel.MakeString(2, this.mLd2[j], -1), 5, 10);
                                    break;
                                // Codes 56 and 57 share the three-step layout and differ only in
                                // the method label; every step load is described with function
                                // code 1.
                                case 56:
                                case 57:
                                    if (mFnc[j] == 56) st = prosoftNames.GetString("StepsAND");
                                    else st = prosoftNames.GetString("StepsOR");
                                    element.AddData(nbtres.GetString("Control_Method"), st, 5, 10);
                                    element.AddData(nbtres.GetString("SPLOW"), tabel.MakeString(1, this.mLd1[j], -1), 5, 10);
                                    element.AddData(nbtres.GetString("SPMED"), tabel.MakeString(1, this.mLd2[j], -1), 5, 10);
                                    element.AddData(nbtres.GetString("SPHIGH"), tabel.MakeString(1, this.mLd3[j], -1), 5, 10);
                                    break;
                                // Codes 8 and 15 pass their own code to MakeString for the load in
                                // mLd1.
                                case 8:
                                    st = prosoftNames.GetString("LocalMood");
                                    element.AddData(nbtres.GetString("Control_Method"), st, 5, 10);
                                    element.AddData(nbtres.GetString("ON_OFF") + ":", tabel.MakeString(8, this.mLd1[j], -1), 5, 10);
                                    break;
                                case 15:
                                    st = prosoftNames.GetString("Flag");
                                    element.AddData(nbtres.GetString("Control_Method"), st, 5, 10);
                                    element.AddData(nbtres.GetString("ON_OFF") + ":", tabel.MakeString(15, this.mLd1[j], -1), 5, 10);
                                    break;
                            }

                        }
                    }
                }
                else
                {
                    // The unit is % for humidity and Lux for every other non-temperature type.
                    String St = "Lux";
                    if (mType == 2) St = "%";
                    element.AddData(prosoftNames.GetString("PresetDay"), this.mDay.ToString() + St, 5, 1);
                    element.AddData(prosoftNames.GetString("PresetNight"), this.mNight.ToString() + St, 5, 1);
                    // Only slot 0 is printed here: mFnc[0] indexes sn.FncShort and is described
                    // together with its mLd1[0] load.
                    element.AddData("Function:", sn.FncShort[mFnc[0]] + " " + tabel.MakeString(this.mFnc[0], this.mLd1[0], -1), 5, 1);
                }
                element.AddBlankLine();
                element.AddBlankLine();
        }
    }
}
