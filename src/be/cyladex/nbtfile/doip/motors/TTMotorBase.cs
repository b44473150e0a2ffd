/*
 * Holds the settings shared by DoIP motor outputs: runtimes, level indication with its corrections
 * and up/down positions, sun and wind function sets with their positions and hold times, and two
 * limit switch function sets. It turns them into NBT lines, screen bytes, GUI XML attributes and
 * printed sections. WriteToNbt emits a subclass definition line, then an "o" option line built by
 * GetOptionLineData, then function set lines. ProcesLineFromNbt reads them back, with
 * ProcesBaseOptionLineFromNbt parsing the same field order by index. Setting LevelIndication to
 * anything but Calculated resets the corrections and positions, so it must be assigned before
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;
using System.Xml;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.viewModels;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.print.print;

namespace be.cyladex.nbtfile.doip.motors
{
    /// <summary>
    /// Base for the motors of DoIP
    /// </summary>
    public abstract class TTMotorBase : TTOutput, INbtWritable, IPrintable
    {
        /// <summary>
        /// Sun and wind defaults. The delays and hold times are seconds when printed, so 300, 1200
        /// and 1800 show as "5min 0s", "20min 0s" and "30min 0s". Sun 100 prints as HundredText and
        /// wind 0 as ZeroText.
        /// </summary>
        public const int DEFAULT_SUN_POSITION = 100;
        public const int DEFAULT_ACTION_DELAY = 300;
        public const int DEFAULT_MINIMUM_HOLD_TIME_SUN = 1200;
        public const int DEFAULT_WIND_POSITION = 0;
        public const int DEFAULT_MINIMUM_HOLD_TIME_WIND = 1800;

        /// <summary>
        /// Runtimes are seconds as printed (60 gives "1min 0s"). mTotalSlatTime is printed in
        /// milliseconds and only for motor types with slats. It is not part of the option line.
        /// </summary>
        internal int mTotalSlatTime = 0,
            mRuntimeUp = 60,
            mRuntimeDown = 60;

        /// <summary>
        /// Printed only when CanAdjustRuntimes is true. It is not written to the option line.
        /// </summary>
        internal bool mAutoAdjustRunTimes = true;

        /// <summary>
        /// Printed as times only while LevelIndication is Calculated. The LevelIndication setter
        /// zeroes them for every other type.
        /// </summary>
        internal int mCorrectionZero = 0,
            mCorrectionHundred = 0;

        /// <summary>
        /// Percent positions. GetNameForLevel compares levels against them. GetScreenNameBytes
        /// stores each as one byte, keeping only the low 8 bits. Both are reset to 0 and 100 when
        /// level indication is not Calculated.
        /// </summary>
        public int mPositionUp = 0,
            mPositionDown = 100;

        /// <summary>
        /// Assigned through the LevelIndication property in the constructor and parser so that its
        /// reset rule applies.
        /// </summary>
        private MotorLevelIndicationTypes mLevelIndication = MotorLevelIndicationTypes.Calculated;
        internal TTFncSet mFunctionSetSun = new TTFncSet(), mFunctionSetWind = new TTFncSet();
        internal int mPositionSun = DEFAULT_SUN_POSITION, mActionDelay = DEFAULT_ACTION_DELAY, mMinimumHoldTimeSun = DEFAULT_MINIMUM_HOLD_TIME_SUN,
            mPositionWind = DEFAULT_WIND_POSITION, mMinimumHoldTimeWind = DEFAULT_MINIMUM_HOLD_TIME_WIND;

        public MotorType mMotorType = MotorType.GetDefaultMotorType();
        internal bool mInvertDirection = false;
        /// <summary>
        /// Each field gets its own default set: mode 52 with load -1. WriteFunctionSets compares
        /// against this default to decide whether to write the set.
        /// </summary>
        private TTFncSet mLimitSwitchZero = GetDefaultLimitSwitchFunctionSet(), mLimitSwitchHundred = GetDefaultLimitSwitchFunctionSet();

        /// <summary>
        /// Uses a power of 0.
        /// </summary>
        public TTMotorBase(string name, TTAdres address, int room, int icon) : this(name, address, room, icon, 0) { }

        public TTMotorBase(string name, TTAdres address, int room, int icon, int power)
            : base(name, address, room, icon, power) { }

        /// <summary>
        /// LevelIndication is assigned before the corrections and positions. Any reset its setter
        /// does is then overwritten by the explicit arguments, so the values given here always end
        /// up stored.
        /// </summary>
        public TTMotorBase(string name, TTAdres address, int room, int icon, int power, MotorType motorType, int totalSlatTime,
            int runtimeUp, int runtimeDown, bool invertDirection, bool autoAdjustRuntimes, MotorLevelIndicationTypes levelIndication,
            int correctionZero, int correctionHundred, TTFncSet functionSetSun, int positionSun, int actionDelay, int minimumHoldTimeSun,
            TTFncSet functionSetWind, int positionWind, int minimumHoldTimeWind, TTFncSet limitSwitchZero, TTFncSet limitSwitchHundred,
            int positionUp, int positionDown) : this(name, address, room, icon, power)
        {
            mMotorType = motorType;
            mTotalSlatTime = totalSlatTime;
            mRuntimeUp = runtimeUp;
            mRuntimeDown = runtimeDown;
            mInvertDirection = invertDirection;
            mAutoAdjustRunTimes = autoAdjustRuntimes;
            LevelIndication = levelIndication;
            mCorrectionZero = correctionZero;
            mCorrectionHundred = correctionHundred;
            mFunctionSetSun = functionSetSun;
            mPositionSun = positionSun;
            mActionDelay = actionDelay;
            mMinimumHoldTimeSun = minimumHoldTimeSun;
            mFunctionSetWind = functionSetWind;
            mPositionWind = positionWind;
            mMinimumHoldTimeWind = minimumHoldTimeWind;
            // A limit switch set whose mFnc is 0 is ignored, so the default set stays. Otherwise
            // it goes through the property, which turns load 0 into -1.
            if (limitSwitchZero.mFnc != 0)
                LimitSwitchZero = limitSwitchZero;
            if (limitSwitchHundred.mFnc != 0)
                LimitSwitchHundred = limitSwitchHundred;
            mPositionUp = positionUp;
            mPositionDown = positionDown;
        }

        /// <summary>
        /// Used as the initial limit switch value, as the comparison target in WriteFunctionSets
        /// and as the reset value in RemoveButtonShortFunction. Changing any of these three
        /// constants changes all three behaviours.
        /// </summary>
        private static TTFncSet GetDefaultLimitSwitchFunctionSet()
        {
            const byte limitSwitchMode = 52;
            const byte onDuringTime = 0; //Always on
            const short defaultLoad = -1;
            return new TTFncSet(limitSwitchMode, defaultLoad, onDuringTime);
        }

        /// <summary>
        /// The button number becomes the load and the central unit the third argument. Both are
        /// narrowed by the casts (short and byte), keeping only their low bits.
        /// </summary>
        private static TTFncSet GetLimitSwitchFunctionSet(int nr, int cen)
        {
            const byte limitSwitchMode = 52;
            return new TTFncSet(limitSwitchMode, (short)nr, (byte)cen);
        }

        /// <summary>
        /// Operator precedence makes this (hundredArrow &lt;&lt; 4) | (zeroArrow &amp; 15). With a
        /// hundred arrow of 2 and a zero arrow of 3 the result is 0x23 = 35. Only the zero arrow is
        /// masked to 4 bits, and demo is not used.
        /// </summary>
        public override ushort GetScreenOptionShort(bool demo)
        {
            var arrows =
                GetArrowForScreen(MotorType.GetCorrespondingArrow(mMotorType.ArrowTowardsZero)) << 4 |
                GetArrowForScreen(mMotorType.ArrowTowardsZero) & 15;
            return (ushort)arrows;
        }

        /// <summary>
        /// Both arrow attributes pass through GetArrowForScreen, so a subclass remapping changes
        /// the XML in the same way as the screen option short.
        /// </summary>
        internal void WriteMotorTypeInfoToGui(XmlTextWriter writer)
        {
            writer.WriteAttributeString("zeroText", mMotorType.ZeroText);
            writer.WriteAttributeString("hundredText", mMotorType.HundredText);
            writer.WriteAttributeString("zeroArrow", GetArrowForScreen(mMotorType.ArrowTowardsZero).ToString());
            writer.WriteAttributeString("hundredArrow", GetArrowForScreen(MotorType.GetCorrespondingArrow(mMotorType.ArrowTowardsZero)).ToString());
            writer.WriteAttributeString("upPosition", mPositionUp.ToString());
            writer.WriteAttributeString("downPosition", mPositionDown.ToString());
            writer.WriteAttributeString("levelIndication", ((int)mLevelIndication).ToString());
            writer.WriteAttributeString("motorType", ((int)mMotorType.TypeOfMotor).ToString());
        }

        public virtual int GetArrowForScreen(Arrows arrow)
        {
            return (int)arrow;
        }

        /// <summary>
        /// Keeps the whole block within 100 bytes by cutting the name first. With a 4-char hundred
        /// text (8 bytes) and a 2-char zero text (4 bytes), stringsLength is 8 + 4 + 8 = 20, so the
        /// name keeps at most 80 bytes (40 UTF-16 chars). stringsLength is always even, so the cut
        /// never splits a character. A cut name yields exactly 100 bytes.
        /// </summary>
        protected override IEnumerable<byte> GetScreenNameBytes()
        {
            var nameBytes = base.GetScreenNameBytes().ToArray();
            var hundredBytes = Encoding.Unicode.GetBytes(mMotorType.HundredText);
            var zeroBytes = Encoding.Unicode.GetBytes(mMotorType.ZeroText);
            var stringsLength = hundredBytes.Length + zeroBytes.Length + 4 * 2; //3 zero terminators of 2 bytes UNICODE and 2 position bytes

            var bytes = new List<byte>();
            if (nameBytes.Length > 100 - stringsLength)
            {
                var tempBytes = new byte[100 - stringsLength];
                Array.Copy(nameBytes, tempBytes, 100 - stringsLength);
                bytes.AddRange(tempBytes);
            }
            else bytes.AddRange(nameBytes);

            // Each of the name, hundred text and zero text is followed by a two-byte UTF-16
            // terminator, then come the up and down position bytes.
            bytes.Add(0);
            bytes.Add(0);
            bytes.AddRange(hundredBytes);
            bytes.Add(0);
            bytes.Add(0);
            bytes.AddRange(zeroBytes);
            bytes.Add(0);
            bytes.Add(0);
            bytes.Add((byte)mPositionUp);
            bytes.Add((byte)mPositionDown);
            return bytes;
        }

        public int RequiredPages { get { return 1; } }

        /// <summary>
        /// Any value other than Calculated forces corrections to 0 and positions to 0 and 100.
        /// Callers that restore saved values must therefore set this property first.
        /// </summary>
        internal MotorLevelIndicationTypes LevelIndication
        {
            get { return mLevelIndication; }
            set
            {
                mLevelIndication = value;
                if (mLevelIndication != MotorLevelIndicationTypes.Calculated)
                {
                    mCorrectionHundred = 0;
                    mCorrectionZero = 0;
                    mPositionDown = 100;
                    mPositionUp = 0;
                }
            }
        }

        public TTFncSet FunctionSetSun
        {
            get { return mFunctionSetSun; }
        }

        public TTFncSet FunctionSetWind
        {
            get { return mFunctionSetWind; }
        }

        /// <summary>
        /// A load of 0 is stored as -1, matching the load of the default limit switch set.
        /// </summary>
        internal TTFncSet LimitSwitchZero
        {
            get { return mLimitSwitchZero; }
            set
            {
                if (value.Load == 0) value.Load = -1;
                mLimitSwitchZero = value;
            }
        }

        internal TTFncSet LimitSwitchHundred
        {
            get { return mLimitSwitchHundred; }
            set
            {
                if (value.Load == 0) value.Load = -1;
                mLimitSwitchHundred = value;
            }
        }

        /// <summary>
        /// Reads return whichever value the setter stored. The setter maps Blind, BlindVertical and
        /// Shutter all to Shutter and every other value to Default, so only those two values can be
        /// stored here.
        /// </summary>
        public override int Icon
        {
            get
            {
                return base.Icon;
            }
            set
            {
                if (value == (int)Icons.Blind || value == (int)Icons.BlindVertical || value == (int)Icons.Shutter)
                    base.Icon = (int)Icons.Shutter;
                else
                    base.Icon = (int)Icons.Default;
            }
        }

        public virtual bool CanInvertDirection
        {
            get { return true; }
        }

        public virtual bool CanAdjustRuntimes
        {
            get { return true; }
        }

        /// <summary>
        /// Subclass-specific code, for example 24 or 25 in the two motor variants.
        /// </summary>
        internal abstract int getMotorFunctionType();

        /// <summary>
        /// The "o" line comes from GetOptionLineData between the subclass definition line and the
        /// function set lines.
        /// </summary>
        public void WriteToNbt(NbtStreamWriter stwr, DoipTable table)
        {
            WriteMotorDefinitionLine(stwr, table);
            stwr.WriteData(GetOptionLineData());
            WriteFunctionSets(stwr, table);
        }

        protected abstract void WriteMotorDefinitionLine(NbtStreamWriter stwr, DoipTable table);

        /// <summary>
        /// Sun and wind sets are always written. A limit switch is written only when it differs
        /// from the default, so reading a file without "z" or "h" lines leaves the defaults in
        /// place.
        /// </summary>
        protected virtual void WriteFunctionSets(NbtStreamWriter stwr, DoipTable table)
        {
            mFunctionSetSun.WriteToNbt(stwr, 's');
            mFunctionSetWind.WriteToNbt(stwr, 'w');
            if(!mLimitSwitchZero.Equals(GetDefaultLimitSwitchFunctionSet()))
                LimitSwitchZero.WriteToNbt(stwr, 'z');
            if(!mLimitSwitchHundred.Equals(GetDefaultLimitSwitchFunctionSet()))
                LimitSwitchHundred.WriteToNbt(stwr, 'h');
        }

        /// <summary>
        /// The list order fixes the indexes read by ProcesBaseOptionLineFromNbt: "o" at 0, Room at
        /// 1, MotorArea at 19, and positions up and down at 20 and 21. Subclasses that override
        /// this must keep that order and append after it.
        /// </summary>
        protected virtual List<object> GetOptionLineData()
        {
            return new List<object>
            {
                "o",
                Room,
                Icon,
                mMotorType.Index,
                mMotorType.ZeroText,
                mMotorType.HundredText,
                (int)mMotorType.ArrowTowardsZero,
                mRuntimeUp,
                mRuntimeDown,
                mInvertDirection,
                (int)LevelIndication,
                mCorrectionZero,
                mCorrectionHundred,
                mPositionSun,
                mActionDelay,
                mMinimumHoldTimeSun,
                mPositionWind,
                mMinimumHoldTimeWind,
                mMotorType.MotorAxisDiameter,
                mMotorType.MotorArea,
                mPositionUp,
                mPositionDown
            };
        }

        public  void ProcesLineFromNbt(DoipTable table, string line, int version, bool fixAudioZoneLoad = false)
        {
            // Empty entries are dropped here; option lines are split again keeping inner empty
            // entries, so an empty text field does not shift every later index by one.
            var sets = line.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            // An empty or separator-only line leaves no entries, so sets[0] throws
            // IndexOutOfRangeException. First fields other than "o" and "-" are ignored.
            switch (sets[0])
            {
                case "o":
                    // Trailing separators are stripped first, so the split does not create a
                    // phantom empty field after the last value.
                    ProcesOptionLineFromNbt(line.TrimEnd(';').Split(';'), version);
                    break;
                case "-":
                    ProcesFunctionSetFromNbt(sets, version);
                    break;
            }
        }

        /// <summary>
        /// The second field selects the target using the same letters WriteFunctionSets uses. Limit
        /// switches go through their properties, so load 0 becomes -1. Unknown letters are ignored.
        /// </summary>
        protected virtual void ProcesFunctionSetFromNbt(string[] sets, int version)
        {
            switch (sets[1])
            {
                case "s":
                    mFunctionSetSun = new TTFncSet(sets, true);
                    break;
                case "w":
                    mFunctionSetWind = new TTFncSet(sets, true);
                    break;
                case "z":
                    LimitSwitchZero = new TTFncSet(sets, true);
                    break;
                case "h":
                    LimitSwitchHundred = new TTFncSet(sets, true);
                    break;
            }
        }

        protected abstract int ProcesOptionLineFromNbt(string[] sets, int version);

        /// <summary>
        /// Reads the fields in GetOptionLineData order and returns the index of the last base field
        /// consumed, so the subclass reads its extra fields from the returned index + 1. The
        /// version argument is not used here.
        /// </summary>
        protected int ProcesBaseOptionLineFromNbt(string[] sets, int version, int minimumExtraParameters)
        {
            var point = 19;
            // Icon passes through its setter, so a stored Blind becomes Shutter after loading.
            Room = int.Parse(sets[1]);
            Icon = int.Parse(sets[2]);
            mMotorType = new MotorType((MotorType.MotorTypes)int.Parse(sets[3]), sets[4], sets[5], (Arrows)int.Parse(sets[6]));
            mRuntimeUp = int.Parse(sets[7]);
            mRuntimeDown = int.Parse(sets[8]);
            mInvertDirection = bool.Parse(sets[9]);
            // Set before corrections and positions. Corrections are then always taken from the
            // line. Positions keep the setter's 0 and 100 when they are absent and the type is not
            // Calculated.
            LevelIndication = (MotorLevelIndicationTypes)int.Parse(sets[10]);
            mCorrectionZero = int.Parse(sets[11]);
            mCorrectionHundred = int.Parse(sets[12]);
            mPositionSun = int.Parse(sets[13]);
            mActionDelay = int.Parse(sets[14]);
            mMinimumHoldTimeSun = int.Parse(sets[15]);
            mPositionWind = int.Parse(sets[16]);
            mMinimumHoldTimeWind = int.Parse(sets[17]);
            mMotorType.MotorAxisDiameter = byte.Parse(sets[18]);
            mMotorType.MotorArea = short.Parse(sets[point]);

            // Positions exist only when there are more than 20 + minimumExtraParameters fields.
            // With 2 extra parameters, 22 fields means no positions and 19 is returned. 24 fields
            // means positions at 20 and 21, 21 is returned, and the extras sit at 22 and 23.
            if (sets.Length > point + minimumExtraParameters + 1)
            {
                mPositionUp = int.Parse(sets[point + 1]);
                mPositionDown = int.Parse(sets[point + 2]);
                point += 2;
            }
            return point;
        }

        public abstract void InitFromNbt(string line, int version);

        public override List<Icons> GetSupportedIcons()
        {
            // Extends the base output's list with Shutter, matching the Icon setter's result.
            var icons = base.GetSupportedIcons();
            icons.Add(Icons.Shutter);
            return icons;
        }

        internal virtual bool SupportsLevelIndication(MotorLevelIndicationTypes motorLevelIndicationType)
        {
            return true;
        }

        /// <summary>
        /// True for every level indication type except None.
        /// </summary>
        public bool HashFeedback()
        {
            return LevelIndication != MotorLevelIndicationTypes.None;
        }

        /// <summary>
        /// Only sun and wind. The limit switch sets are not listed here.
        /// </summary>
        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            return new List<TTFncSet>
            {
                mFunctionSetSun,
                mFunctionSetWind
            };
        }

        /// <summary>
        /// Down actions ask the motor type for the arrow name with true, Up actions with false.
        /// Every other action gets an empty string.
        /// </summary>
        public override string GetArrow(Actions action)
        {
            switch (action)
            {
                case Actions.Down:
                case Actions.DownDirect:
                    return mMotorType.GetOledArrowName(true);
                case Actions.Up:
                case Actions.UpDirect:
                    return mMotorType.GetOledArrowName(false);
                default:
                    return "";
            }
        }

        /// <summary>
        /// Removing first clears a limit switch the old function set had assigned before the new
        /// one may set it again.
        /// </summary>
        internal override void UpdateButtonShortFunction(int buttonNumber, int centrale, TTFncSet oldFncSet, TTFncSet newFncset, DoipTable table)
        {
            RemoveButtonShortFunction(buttonNumber, centrale, oldFncSet, table);
            SetButtonShortFunction(buttonNumber, centrale, newFncset, table);
        }

        /// <summary>
        /// Only SetOutput actions matter. Level 202 belongs to the zero limit switch and 203 to the
        /// hundred one, and either is reset to the default set.
        /// </summary>
        internal override void RemoveButtonShortFunction(int buttonNumber, int centrale, TTFncSet oldFncSet, DoipTable table)
        {
            if (oldFncSet.Act != (int)Actions.SetOutput)
                return;
            if (oldFncSet.Lvl == 202)
                LimitSwitchZero = GetDefaultLimitSwitchFunctionSet();
            else if (oldFncSet.Lvl == 203)
                LimitSwitchHundred = GetDefaultLimitSwitchFunctionSet();
        }

        /// <summary>
        /// Mirrors RemoveButtonShortFunction, but stores a mode-52 set that carries this button
        /// number and central unit.
        /// </summary>
        internal override void SetButtonShortFunction(int buttonNumber, int centrale, TTFncSet newFncset, DoipTable table)
        {
            if (newFncset.Act != (int)Actions.SetOutput)
                return;
            if (newFncset.Lvl == 202)
                LimitSwitchZero = GetLimitSwitchFunctionSet(buttonNumber, centrale);
            else if (newFncset.Lvl == 203)
                LimitSwitchHundred = GetLimitSwitchFunctionSet(buttonNumber, centrale);
        }

        /// <summary>
        /// The 10 percent open and close actions are allowed only when the motor type has slats.
        /// Every other action is allowed.
        /// </summary>
        internal virtual bool SupportsAction(Actions action)
        {
            switch (action)
            {
                case Actions.Open10Percent:
                case Actions.Close10Percent:
                    return mMotorType.HasSlats;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Ignores the action and the short-function flag and depends only on IsDirectionEnabled.
        /// </summary>
        public override bool CanUseCoupledOledButtons(Actions act, bool shortFunction)
        {
            return IsDirectionEnabled();
        }

        public virtual bool IsDirectionEnabled()
        {
            return true;
        }

        internal virtual bool SupportsLvlGoToPostion(int level)
        {
            return true;
        }

        /// <summary>
        /// A motor with an empty name prints nothing. Labels come from a resource set loaded from
        /// the entry assembly, and the sections are printed in a fixed order separated by blank
        /// lines.
        /// </summary>
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            if (Name.Equals(""))
                return;
            var rsm = new ResourceManager("be.cyladex.prosoft.usercontrols.MotorDefinition",
                System.Reflection.Assembly.GetEntryAssembly());
            PrintDescription(rsm, element, tabel);
            element.AddBlankLine(6);
            PrintOptions(rsm, element, tabel);
            element.AddBlankLine(6);
            PrintAdvanced(rsm, element, tabel);
            element.AddBlankLine(6);
            PrintSunfunction(rsm, element, tabel);
            element.AddBlankLine(6);
            PrintWindProtection(rsm, element, tabel);
            element.AddBlankLine(6);
            PrintLimitSwitches(rsm, element, tabel);
            element.AddBlankLine(3);
        }

        protected virtual void PrintDescription(ResourceManager rsm, PrintElement element, DoipTable tabel)
        {
            element.AddData(GetDisplayString(false, true, tabel), "", 3, 1);
        }

        private void PrintOptions(ResourceManager rsm, PrintElement element, DoipTable tabel)
        {
            element.AddText(rsm.GetString("tabOptions.Text"), 5, 1);
            element.AddText(new[] { mMotorType.ToString() }, new[] { 20 }, 5);
            element.AddText(new[] { "0%", mMotorType.ZeroText }, new[] { 20, 8 }, 5);
            element.AddText(new[] { "100%", mMotorType.HundredText }, new[] { 20, 8 }, 5);

            PrintRunTimes(rsm, element, tabel);
        }

        /// <summary>
        /// Runtimes are formatted in minutes and seconds. Slat time is shown in milliseconds and
        /// only for motor types with slats.
        /// </summary>
        protected virtual void PrintRunTimes(ResourceManager rsm, PrintElement element, DoipTable tabel)
        {
            element.AddText(new[] { rsm.GetString("lblRuntimeDown.Text"), GetPrintTextForTime(mRuntimeDown) }, new[] { 20, 8 }, 5);
            element.AddText(new[] { rsm.GetString("lblRuntimeUp.Text"), GetPrintTextForTime(mRuntimeUp) }, new[] { 20, 8 }, 5);
            if (mMotorType.HasSlats)
                element.AddText(new[] { rsm.GetString("lblPulseTime.Text"), mTotalSlatTime + " mSec" }, new[] { 20, 8 }, 5);
        }

        private void PrintAdvanced(ResourceManager rsm, PrintElement element, DoipTable tabel)
        {
            element.AddText(rsm.GetString("tabAdvanced.Text"), 5, 1);
            if (CanInvertDirection)
                element.AddText(new[] { rsm.GetString("chbInvertDirection.Text"), mInvertDirection.ToString() }, new[] { 20, 8 }, 5);
            if (CanAdjustRuntimes)
                element.AddText(new[] { rsm.GetString("chbAutomaticallyAdjustRunTimes.Text"), mAutoAdjustRunTimes.ToString() }, new[] { 20, 8 }, 5);

            // Looks up the display object for the current level indication among all level
            // indications and prints its text.
            var l = TTMotorModel.GetCmbObjectFromList(TTMotorModel.GetAllLevelIndications(), (int)LevelIndication).ToString();
            element.AddText(new[] { rsm.GetString("lblPositionIndication.Text"), l }, new[] { 20, 8 }, 5);
            // Corrections and the up/down limits are printed only for Calculated, the only type
            // that keeps them non-default.
            if (LevelIndication == MotorLevelIndicationTypes.Calculated)
            {
                element.AddText(new[] { rsm.GetString("lblCorrectionZero.Text"), GetPrintTextForTime(mCorrectionZero) }, new[] { 20, 8 }, 5);
                element.AddText(new[] { rsm.GetString("lblCorrectionHundred.Text"), GetPrintTextForTime(mCorrectionHundred) }, new[] { 20, 8 }, 5);
                var motorViewModel = new TTMotorModel(this);
                element.AddText(new[] { motorViewModel.LimitUpDownText, mPositionUp + "% " + rsm.GetString("lblLimitUpDownAnd.Text") + " " + mPositionDown + "%" }, new[] { 20, 8 }, 5);
            }
        }

        /// <summary>
        /// The whole section is skipped when the sun function set has no device.
        /// </summary>
        private void PrintSunfunction(ResourceManager rsm, PrintElement element, DoipTable tabel)
        {
            if (!mFunctionSetSun.HasDevice())
                return;
            element.AddText(rsm.GetString("tabSunSensor.Text"), 5, 1);
            var sunSensorStrings = GetFunctionSetPrintTexts(mFunctionSetSun, tabel, 0);
            element.AddText(sunSensorStrings.ToArray(), new[] { 20, 8, 3 }, 5);
            element.AddText(new[] { rsm.GetString("lblMotorPositionSun.Text"), GetPrintTextForPosition(mPositionSun) }, new[] { 20, 8 }, 5);
            element.AddText(new[] { rsm.GetString("lblActionDelay.Text"), GetPrintTextForTime(mActionDelay) }, new[] { 20, 8 }, 5);
            element.AddText(new[] { rsm.GetString("lblMinimumHoldTimeSun.Text"), GetPrintTextForTime(mMinimumHoldTimeSun) }, new[] { 20, 8 }, 5);
        }

        /// <summary>
        /// Skipped when no wind device is set. The variable name is shared with the sun section,
        /// but here it holds the wind texts.
        /// </summary>
        private void PrintWindProtection(ResourceManager rsm, PrintElement element, DoipTable tabel)
        {
            if (!mFunctionSetWind.HasDevice())
                return;
            element.AddText(rsm.GetString("tabWindSensor.Text"), 5, 1);
            var sunSensorStrings = GetFunctionSetPrintTexts(mFunctionSetWind, tabel, 0);
            element.AddText(sunSensorStrings.ToArray(), new[] { 20, 8, 3 }, 5);
            element.AddText(new[] { rsm.GetString("lblMotorPositionWind.Text"), GetPrintTextForPosition(mPositionWind) }, new[] { 20, 8 }, 5);
            element.AddText(new[] { rsm.GetString("lblMinimumHoldTimeWind.Text"), GetPrintTextForTime(mMinimumHoldTimeWind) }, new[] { 20, 8 }, 5);
        }

        /// <summary>
        /// The section appears when at least one limit switch has a device, and then both lines are
        /// printed.
        /// </summary>
        private void PrintLimitSwitches(ResourceManager rsm, PrintElement element, DoipTable tabel)
        {
            if (!mLimitSwitchHundred.HasDevice() && !mLimitSwitchZero.HasDevice())
                return;
            element.AddText(rsm.GetString("TabLimitSwitches.Text"), 5, 1);
            element.AddText(new[] { rsm.GetString("lblLimitSwitchZero.Text"), tabel.GetDisplayString(mLimitSwitchZero) }, new[] { 20, 8 }, 5);
            element.AddText(new[] { rsm.GetString("lblLimitSwitchHundred.Text"), tabel.GetDisplayString(mLimitSwitchHundred) }, new[] { 20, 8 }, 5);
        }

        /// <summary>
        /// Clamps to the motor type texts at the ends: -5 and 0 give ZeroText, 100 and 120 give
        /// HundredText, and 37 gives "37%".
        /// </summary>
        private string GetPrintTextForPosition(int pos)
        {
            if (pos <= 0)
                return mMotorType.ZeroText;
            if (pos >= 100)
                return mMotorType.HundredText;
            return pos + "%";
        }

        /// <summary>
        /// Values of 60 and more split into minutes and seconds: 125 gives "2min 5s", 60 gives
        /// "1min 0s", 45 gives "45s".
        /// </summary>
        protected string GetPrintTextForTime(int seconds)
        {
            if (seconds >= 60)
                return (seconds / 60) + "min " + (seconds % 60) + "s";
            return seconds + "s";
        }

        /// <summary>
        /// Maps 201 to 0 and 200 to 100 before the general rule, which subtracts 100 from anything
        /// above 100 (137 becomes 37). With the default positions, 201 yields ZeroText, 200 yields
        /// HundredText and 137 yields "37%". If both positions are equal, the up match wins.
        /// isSletPosition swaps the texts for "0%" and "100%".
        /// </summary>
        internal string GetNameForLevel(int level, bool isSletPosition = false)
        {
            switch (level)
            {
                case 201:
                    level = 0;
                    break;
                case 200:
                    level = 100;
                    break;
                default:
                    if (level > 100)
                        level -= 100;
                    break;
            }

            if (level == mPositionUp)
                return isSletPosition ? "0%" : mMotorType.ZeroText;
            if (level == mPositionDown)
                return isSletPosition ? "100%" : mMotorType.HundredText;
            return level + "%";
        }
    }
}
