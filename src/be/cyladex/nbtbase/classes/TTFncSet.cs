/*
 * Holds one task entry (function code, load, central unit, action, level, option and optional data
 * bytes) and converts it to and from a semicolon-separated line. Reading goes through the
 * string-array constructor, which parses the fields and then runs CheckTTFncSet to turn codes read
 * from file into the in-memory layout. Writing goes through WriteToNbt, which runs
 * CheckTTFncSetForWrite on a clone to undo several of those changes before GetNbtString formats
 * it. Setting mFnc or Act recomputes whether a comparison condition applies and raises
 * PropertyChanged when that flag changes; the condition itself lives in the first data byte. Extra
 * function sets for alarms are packed into mOpt, Lvl and two data bytes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.IO;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.constants;
namespace be.cyladex.nbtbase.classes
{
    public class TTFncSet : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for mFnc; assigning through the mFnc property instead runs its side
        /// effects.
        /// </summary>
        private byte mFunction = 0;
        private byte mAct = 0;
        private byte _lvl = 0;
        /// <summary>
        /// Public option byte; assigning it directly skips the condition refresh that mFnc and Act
        /// trigger.
        /// </summary>
        public  byte mOpt = 0;
        private byte _centrale = 1;
        /// <summary>
        /// -1 marks no load: HasDevice returns false for it, and the parameterless constructor
        /// leaves it so.
        /// </summary>
        private short _load = -1;
        /// <summary>
        /// Written as the ninth field of an NBT line and parsed back from it.
        /// </summary>
        public bool mAutoFilled = false;
        /// <summary>
        /// Public backing field of Data; Condition keeps its value in element 0, while several
        /// function codes give other elements their own meaning.
        /// </summary>
        public byte[] _data = null;

        #region interface variables

        #region Thread dialog settings

        public bool PrefilledByInterface { get; set; } = false;

        #endregion Thread dialog settings

        #endregion interface variables

       

        public char NbtType { get; set; } // m=makro, f=fnc, r=reload
        #region standard get and set

        #region mandatory get and set

        public byte mFnc
        {
            get { return mFunction; }
            set
            {
                mFunction = value;

                // Assigning a code can overwrite mOpt, Act and Data, so constructors and
                // CopyFromTTFncSet assign mFnc first and let the explicit values that follow win.
                switch (mFunction)
                {
                    case 2:
                        mOpt = 49;
                        // 2 as audio file in combination with no option --> link to file with localization id 0 means Input 1
                        Act = 2;
                        break;

                    case 217:
                        if (mFnc == 217)
                            mOpt = 49;
                        Act = 2;
                        // 217 as audio file in combination with no option --> link to file with localization id 0 means Input 1
                        Data = new byte[3];
                        break;

                    default:
                        // Other codes only refresh the cached condition flag, which raises the
                        // EnableCondition change event when it flips.
                        EnableCondition = IsExtendedCondition();
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a fresh TTAdres on every read.
        /// </summary>
        public bool IsMotorFunctionSet { get { return GetTTAdres().IsMotorFunction; } }

        public byte Act
        {
            get { return mAct; }
            set
            {
                if (mAct != value)
                    mAct = value;
                // The flag is refreshed even when the value is unchanged, because it depends on
                // both mFnc and Act.
                EnableCondition = IsExtendedCondition();
            }
        }

        public byte Lvl
        {
            get { return _lvl; }
            set
            {
                _lvl = value;
            }
        }

        public byte Centrale
        {
            get { return _centrale; }
            set { _centrale = value; }
        }

        public short Load
        {
            get { return _load; }
            set { _load = value; }
        }

        #endregion mandatory get and set

        #region optional get and set
        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }
        #endregion optional get and set
        #endregion standard get and set

        #region Bindings
        /// <summary>
        /// Property names raised through PropertyChanged by EnableCondition and Condition.
        /// </summary>
        public const string ENABLE_CONDITION_PROPERTY = "EnableCondition";
        public const string CONDITION_STRING_PROPERTY = "ConditionString";
        #endregion

        #region Constructors
        public TTFncSet()
        { }

        /// <summary>
        /// Act stays 0 unless the mFnc setter sets it, and the level is 255.
        /// </summary>
        public TTFncSet(byte fnc, short ld, byte centrale)
        {
            mFnc = fnc;
            Load = ld;
            Lvl = 255;
            Centrale = centrale;
        }

        public TTFncSet(byte fnc, short ld, byte centrale, byte act, byte lvl, byte opt)
            : this(fnc, ld, centrale, act, lvl, opt, null)
        {
        }

        /// <summary>
        /// Creates a TTFncSet with the given values
        /// </summary>
        public TTFncSet(byte fnc, short ld, byte centrale, byte act, byte lvl, byte opt, byte[] data, bool autoFilled)
        {
            // Order matters: the mFnc setter runs first, so for codes 2 and 217 the act, option
            // and data given here replace its defaults, and a null data argument leaves Data null
            // even for 217.
            mFnc = fnc;
            Load = ld;
            Lvl = lvl;
            Act = act;
            Centrale = centrale;
            mOpt = opt;
            Data = data;
            mAutoFilled = autoFilled;
        }

        public TTFncSet(byte fnc, short ld, byte centrale, byte act, byte lvl, byte opt, byte[] data)
            : this(fnc, ld, centrale, act, lvl, opt, data, false)
        { }

        /// <summary>
        /// The address number becomes the load.
        /// </summary>
        public TTFncSet(TTAdres address, byte act, byte lvl, byte opt)
            : this(address.mFnc, address.mNr, address.Centrale, act, lvl, opt)
        { }

        public TTFncSet(TTAdres address, byte act, byte lvl, byte opt, byte[] data)
            : this(address.mFnc, address.mNr, address.Centrale, act, lvl, opt, data)
        { }

        public TTFncSet(byte fnc, short ld, byte centrale, byte act, byte lvl, byte opt, bool autofilled)
            : this(fnc, ld, centrale, act, lvl, opt, null, autofilled)
        { }

        /// <summary>
        /// Creates a task from a *.nbt line array
        /// </summary>
        /// <param name="nbtLine"></param>
        public TTFncSet(String[] nbtLine, bool hackLoadOfSensor)
        {
            // Any parse, index or normalization failure is caught, and the object keeps its
            // parameterless defaults (Load -1) because the copy at the end is never reached.
            try
            {
                // Field layout matches GetNbtString: index 2 code, 3 central unit, 4 load, 5 act,
                // 6 level, 7 option, 8 auto-filled flag, 9 onward data bytes; indices 0 and 1 are
                // not read here.
                TTFncSet fncset = new TTFncSet(
                    byte.Parse(nbtLine[2]),
                    short.Parse(nbtLine[4]),
                    byte.Parse(nbtLine[3]),
                    byte.Parse(nbtLine[5]),
                    byte.Parse(nbtLine[6]),
                    byte.Parse(nbtLine[7]));
                // A line with exactly nine fields leaves Data null; with twelve fields, for
                // example, indices 9 to 11 become a three-byte Data.
                if (nbtLine.Length > 9)
                {
                    fncset.Data = new byte[nbtLine.Length - 9];
                    for (int t = 0; t < fncset.Data.Length; t++)
                    {
                        fncset.Data[t] = byte.Parse(nbtLine[9 + t]);
                    }
                }
                fncset.mAutoFilled = bool.Parse(nbtLine[8]);

                // Normalization runs on a temporary object, and only the result is copied into
                // this instance.
                fncset.CheckTTFncSet(hackLoadOfSensor);
                // Act 60 without data moves the option and level into a data array.
                if (fncset.Act == 60)
                    fncset.CorrectAudioLink();

                CopyFromTTFncSet(fncset);
            }
            catch (Exception) { }
        }

        private void CorrectAudioLink()
        {
            // Existing data is left untouched.
            if (Data is null || Data.Length == 0)
            {
                Data = new byte[3];
                Data[0] = mOpt;
                short localizationID = Lvl;
                // BitConverter uses the platform byte order: on a little-endian machine, Lvl 5 and
                // mOpt 7 give Data {7, 5, 0}, after which Lvl and mOpt are cleared.
                byte[] localizationIDBytesToAdd = BitConverter.GetBytes(localizationID);
                Array.Copy(localizationIDBytesToAdd, 0, Data, 1, localizationIDBytesToAdd.Length);
                Lvl = 0;
                mOpt = 0;
            }
        }

        public void CheckTTFncSet(bool hackLoadOfSensor = true)
        {
            // Converts values read from a file into the in-memory layout; CheckTTFncSetForWrite
            // undoes the changes for codes 6, 14, 20, 51, 118 and 216 when writing.
            switch (mFnc)
            {
                // options checkers
                case 14:
                case 30:
                    // Codes 14 and 30 carry their load in Act on file; a zero Act keeps the
                    // existing load.
                    if (Act != 0)
                    {
                        Load = Act;
                        Act = 0;
                    }
                    break;
                case 103:
                    mFnc = 6;
                    break;
                case 6:
                    break;
                case 20:
                    if (hackLoadOfSensor)
                        Load |= (short)(Centrale << 12);
                    break;
                case 51:
                    Load |= (short)(Centrale << 12);
                    break;
                case 5:
                    // Acts 5 and 12 become the function code itself, and Act is cleared.
                    if (Act == 5 || Act == 12)
                    {
                        mFnc = Act;
                        Act = 0;
                    }
                    break;

                case 18:
                    // Assigns through the setter; Lvl then reads Data[2], so acts 101 and 109 need
                    // at least three data bytes or the indexing throws.
                    mFnc = 216;
                    if (Act == 101 || Act == 109)
                        Lvl = Data[2];
                    break;

                case 53:
                    // A load of 0 or 1 moves into Act, and the load becomes 2.
                    if (Load == 0 || Load == 1)
                    {
                        Act = (byte)Load;
                        Load = 2;
                    }
                    break;

                case 220:
                    // A three-byte array is shifted right by one into four bytes, leaving element
                    // 0 zero.
                    if (Data != null && Data.Length == 3)
                    {
                        byte[] tmpData = new byte[4];
                        tmpData[1] = Data[0];
                        tmpData[2] = Data[1];
                        tmpData[3] = Data[2];
                        Data = tmpData;
                    }
                    break;

                case 118:
                    Lvl = Act;
                    Act = 0;
                    break;

                case 216:
                    // Needs at least two data bytes; the first two become act and level.
                    if (Data != null)
                    {
                        Act = Data[0];
                        Lvl = Data[1];
                    }
                    break;

                default:
                    break;
            }
        }

        public TTFncSet Clone()
        {
            // Copies through CopyFromTTFncSet, so data goes into a new array, a null or empty
            // source array is not copied, and PropertyChanged subscribers and NbtType are not
            // carried over.
            TTFncSet t = new TTFncSet();
            t.CopyFromTTFncSet(this);
            t.PrefilledByInterface = PrefilledByInterface;
            return t;
        }

        private void CopyFromTTFncSet(TTFncSet ttfs)
        {
            // mFnc comes first because its setter may set Act, mOpt and Data, which the following
            // lines overwrite; when the source has no data, whatever the setter put in Data stays.
            mFnc = ttfs.mFnc;
            Load = ttfs.Load;
            Centrale = ttfs.Centrale;
            Act = ttfs.Act;
            Lvl = ttfs.Lvl;
            mOpt = ttfs.mOpt;
            mAutoFilled = ttfs.mAutoFilled;
            if (ttfs.Data != null && ttfs.Data.Length > 0)
            {
                byte[] dt = new byte[ttfs.Data.Length];
                Array.Copy(ttfs.Data, dt, ttfs.Data.Length);
                Data = dt;
            }
        }

        /// <summary>
        /// returns an address based on the Cen, Fnc, and Load
        /// </summary>
        /// <returns></returns>
        public TTAdres GetTTAdres()
        {
            return new TTAdres(Centrale, mFnc, Load);
        }

        #endregion

        //*****************************************************************
        // Action : Compares if the addresses are the same
        // Args   : centrale, function number and load, load
        // Returns: boolean
        //*****************************************************************
        public bool AddresEquals(int cen, int fnc, int ld)
        {
            // Load and function code must match; passing -1 for cen matches any central unit.
            if (ld != this.Load)
                return false;
            if (fnc != this.mFnc)
                return false;
            if (cen == -1)
                return true;
            else
                return cen == this.Centrale;
        }

        //*****************************************************************
        // Action : Compares two functionsets
        // Args   : a function set
        // Returns: true if the addresses, act, lvl and opt are the same
        //*****************************************************************
        public override bool Equals(object obj)
        {
            // If parameter is null or of a different type return false.
            if (!(obj is TTFncSet))
                return false;

            // Data, mAutoFilled and PrefilledByInterface are not compared, so sets that differ
            // only in data bytes are equal.
            TTFncSet other = (TTFncSet)obj;

            if (this.Centrale != other.Centrale)
                return false;
            if (this.mFnc != other.mFnc)
                return false;
            if (this.Load != other.Load)
                return false;
            if (this.Lvl != other.Lvl)
                return false;
            if (this.mAct != other.mAct)
                return false;
            if (this.mOpt != other.mOpt)
                return false;

            return true;
        }

        //*****************************************************************
        // Action : Returns the function selector function of a task
        // Returns: A byte
        //*****************************************************************
        public byte GetFunctionSelectorFunction()
        {
            // Maps several codes to a different selector code; code 216 with act 112 uses its
            // option byte as the selector, and unlisted codes map to themselves.
            switch (mFnc)
            {
                case 40:
                    return 6;

                case 42:
                    return 220;

                case 41:
                    return 217;

                case 13:
                    return 8;

                case 216:
                    if (Act == 112)
                        return mOpt;
                    else
                        return 216;

                case 119:
                    return 129;

                default:
                    return mFnc;
            }
        }

        //*****************************************************************
        // Action : Returns the extra function set if there is any
        // Returns: A TTFncSet
        //*****************************************************************
        public TTFncSet GetExtraFncSet()
        {
            // Without two data bytes, an empty set with Load -1 is returned.
            if (Data == null || Data.Length < 2)
                return new TTFncSet();

            // Reverses SetExtraFunctionSet: the option is the function code, the level is the
            // central unit, and the first two data bytes form the load, high byte first.
            return new TTFncSet(mOpt, (short)((Data[0] << 8) | Data[1]), Lvl, 0, 0, 0);
        }

        //*****************************************************************
        // Action : Set an extra function set
        // Args   : function number, load and centrale
        // Remarks: used for calling alarms
        //*****************************************************************
        public void SetExtraFunctionSet(byte cen, byte fnc, short load)
        {
            mOpt = fnc;
            Lvl = cen;
            // The load is split high byte first: 291 (0x0123) gives {1, 35}, and -1 gives {255,
            // 255}, which GetExtraFncSet reassembles as 65535 and casts back to -1; any condition
            // byte in Data is replaced.
            Data = new byte[] { (byte)((load & 0xFF00) >> 8), (byte)(load & 0xFF) };
        }
        //*****************************************************************
        // Action : Creates a NBT String
        // Returns: a String
        //*****************************************************************
        public string GetNbtString(char type = 'f')
        {
            // Output is "-;type;fnc;centrale;load;act;lvl;opt;autofilled" followed by one ";value"
            // per data byte; an empty data array writes the same as null.
            if (Data == null)
                return "-;" + type + ";" + mFnc + ";" + Centrale + ";" + Load + ";" + Act + ";" + Lvl + ";" + mOpt + ";" + mAutoFilled;

            string data = "";
            for (int t = 0; t < Data.Length; t++)
            {
                data += ";" + Data[t];
            }

            return "-;" + type + ";" + mFnc + ";" + Centrale + ";" + Load + ";" + Act + ";" + Lvl + ";" + mOpt + ";" + mAutoFilled + data;
        }

        /// <summary>
        /// Same layout as the char overload, with the type written as given.
        /// </summary>
        public string GetNbtString(string type)
        {
            if (Data == null)
                return "-;" + type + ";" + mFnc.ToString() + ";" + Centrale.ToString() + ";" + Load.ToString() + ";"
                    + Act.ToString() + ";" + Lvl.ToString() + ";" + mOpt.ToString() + ";" + mAutoFilled.ToString();

            string data = "";
            for (int t = 0; t < Data.Length; t++)
            {
                data += ";" + Data[t];
            }

            return "-;" + type + ";" + mFnc.ToString() + ";" + Centrale.ToString() + ";" + Load.ToString() + ";" + Act.ToString() + ";"
                + Lvl.ToString() + ";" + mOpt.ToString() + ";" + mAutoFilled.ToString() + data;
        }
        // *****************************************************************
        // Condition functions
        // *****************************************************************
        #region condition functions

        #region bindable

        public byte Condition
        {
            set
            {
                // Reading or writing the condition allocates a one-byte Data when none exists, so
                // a set gains data just by reading this property.
                if (Data == null)
                    Data = new byte[1];
                if (Data[0] != value)
                {
                    Data[0] = value;
                    OnNotifyPropertyChanged(CONDITION_STRING_PROPERTY);
                }
            }
            get
            {
                if (Data == null)
                    Data = new byte[1];
                // The getter also writes: for sets without an extended condition it resets the
                // stored byte to 0.
                if (!IsExtendedCondition())
                    Data[0] = 0;
                return Data[0];
            }
        }
        public bool EnableCondition
        {
            // Reads recompute the condition; the cached field only decides when the setter raises
            // the change event.
            get { return IsExtendedCondition(); }
            private set
            {
                if (mEnableCondition != value)
                {
                    mEnableCondition = value;
                    OnNotifyPropertyChanged(ENABLE_CONDITION_PROPERTY);
                }
            }
        }

        #endregion

        private bool mEnableCondition = false;

        /// <summary>
        /// True for codes 2 and 23 with any act, for code 20 with acts 28, 87 or 111, for code 31
        /// with acts 59 or 60, and for code 6 with act 11.
        /// </summary>
        private bool IsExtendedCondition()
        {
            switch (mFnc)
            {
                case 2:
                case 23:
                    return true;

                case 20:
                    switch (Act)
                    {
                        case 28:
                        case 87:
                        case 111:
                            return true;
                        default:
                            break;
                    }
                    break;

                case 31:
                    switch (Act)
                    {
                        case 59:
                        case 60:
                            return true;
                        default:
                            break;
                    }
                    break;

                case 6:
                    switch (Act)
                    {
                        case 11:
                            return true;

                        default:
                            break;
                    }
                    break;

                default:
                    return false;
            }
            return false;
        }

        public void NextCondtion()
        {
            byte cond = Condition;
            // Cycles through the five operators 0 to 4; 4, or any larger value, wraps to 0.
            if (cond < 4)
            {
                cond++;
            }
            else cond = 0;
            Condition = cond;
        }

        public string ConditionString
        {
            get
            {
                // Index order is equal, greater, less, greater-or-equal, less-or-equal; any other
                // byte gives an empty string.
                switch (Condition)
                {
                    case 0: return "=";
                    case 1: return ">";
                    case 2: return "<";
                    case 3: return ">=";
                    case 4: return "<=";
                    default: return "";
                }
            }
        }
        #endregion


        // Events

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnNotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        public bool HasDevice()
        {
            // A set with no function code, or with the -1 no-load marker, has no device.
            if (mFnc == TTFunction.NONE || Load == -1)
                return false;
            else
                return true;


        }

        public bool IsEdgeTriggeredRequired()
        {
            // Casts the raw code to the Functions enum; sensors need act 92 and motors act 14, and
            // all other cases return false.
            switch ((Functions)mFnc)
            {
                case Functions.TRANS:
                case Functions.MOTION:
                case Functions.CLC:
                    return true;
                case Functions.SENSOR:
                case Functions.SENSEXT:
                    if (Act == 92)
                        return true;
                    break;
                case Functions.MOTOR:
                    if (Act == 14)
                        return true;
                    break;
            }
            return false;
        }



        public bool WriteToNbt(StreamWriter stwr, char type)
        {
            if (mFnc == TTFunction.NONE)
                return false;

            // Conversion happens on a clone, so this instance keeps its in-memory layout.
            TTFncSet ttfs = CheckTTFncSetForWrite();
            stwr.WriteLine(ttfs.GetNbtString(type));
            return true;
        }
        public bool WriteToNbt(StreamWriter stwr, string type)
        {
            if (mFnc == TTFunction.NONE)
                return false;

            TTFncSet ttfs = CheckTTFncSetForWrite();
            stwr.WriteLine(ttfs.GetNbtString(type));
            return true;
        }

        // *****************************************************************
        // Action : Prepares object(s) for data output
        // Returns: a TTFncSet
        // *****************************************************************
        public TTFncSet CheckTTFncSetForWrite()
        {
            TTFncSet opf = this.Clone();
            switch (opf.mFnc)
            {
                case 0:
                    break;
                case 6:
                case 55:
                    opf.mFnc = 103;
                    break;
                case 20:
                    // Strips the central unit that CheckTTFncSet packed into the top four bits.
                    opf.Load = (short)(opf.Load & 0xFFF);
                    break;
                case 118:
                    opf.Act = opf.Lvl;
                    opf.Lvl = 0xFF;
                    break;
                case 51:
                    opf.Load = (short)(opf.Load & 0xFFF);
                    break;
                case 14:
                    // The load moves back into Act, truncated to a byte, and the load and central
                    // unit are written as 0.
                    opf.Act = (byte)opf.Load;
                    opf.Load = 0;
                    opf.Centrale = 0;
                    break;
                case 216:
                    // Central unit 0 with a nonzero load writes act and level as data with act
                    // 101; central unit 0 with load 0 is written unchanged.
                    if (opf.Centrale == 0)
                    {
                        if (opf.Load != 0)
                        {
                            opf.Data = new byte[] { opf.Act, opf.Lvl };
                            opf.Lvl = 0;
                            opf.Act = 101;
                            opf.mOpt = 0;
                        }
                    }
                    else
                    {
                        // Other central units go back to code 18; acts 101 and 109 put the level
                        // into the third of three data bytes, which CheckTTFncSet reads back into
                        // Lvl.
                        opf.mFnc = 18;
                        if (opf.Act == 101 || opf.Act == 109)
                        {
                            opf.Data = new byte[] { 218, 0, opf.Lvl };
                            opf.Lvl = 0xFF;
                        }
                    }
                    break;
                default:
                    break;
            }
            return opf;
        }



        // Singleton

        public static TTFncSet Empty = new TTFncSet();

        /// <summary>
        /// Function codes of a set (mFnc) under the names the OLED coupling uses. Each takes the
        /// code whose actions or loads the coupling writes for it, as OLEDButton lays them out:
        /// dimmer acts 40/43/18/19, motor stops 7-10, thermostat 21/22/51, audio 32/33/88/89,
        /// ventilation 10/11, regime loads 121/122 (TTClockDev) and the local device's paired loads
        /// (GetCoupledLCDFncSet). Blocked has no number in the tree.
        /// </summary>
        public enum TTFnc
        {
            TTNoFunction = (int)Functions.NO,
            TTNonDimmableFnc = (int)Functions.DIM,
            TTDimmableFnc = (int)Functions.MOTOR,
            TTLocalDimmableFnc = (int)Functions.MOTORGROUP,
            TTMasterFnc = (int)Functions.SENSOR,
            TTMemoryMasterFnc = (int)Functions.AUDZONE,
            TTLocalDIO = (int)Functions.VENTILATION,
            TTDoIPProScript = (int)Functions.LCD,
            TTLCD = (int)Functions.REGIME,
            TTDoipRGBDimmerFnc = (int)Functions.RGB,
            TTDoipCDimmerFnc = (int)Functions.TW,
            TTDoipCDimmerGroupFnc = (int)Functions.TWGROUP,
            TTBlockedFnc = 239
        }


    }
}
