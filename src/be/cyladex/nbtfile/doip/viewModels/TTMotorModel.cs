/*
 * Wraps one TTMotorBase as a bindable view model. Each property reads or writes a motor field
 * directly, skips unchanged values and raises a change notification using the name constants, plus
 * notifications for properties derived from that field. Durations are stored as whole seconds and
 * shown as times of day on a fixed reference date, and slat time is stored as twenty times the
 * displayed value. The up and down runtimes stay linked while they are equal, and every runtime
 * write clamps both end corrections to 40 % of the shorter runtime. The level-indication list is
 * built at construction from the options the motor supports.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Reflection;

using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using System.Collections;

namespace be.cyladex.nbtfile.doip.viewModels
{
    ///<summary>
    /// ModelClass for all types of motors, contains general model implementation
    ///</summary>
    public class TTMotorModel : ViewModelBase
    {
        #region members
        /// <summary>
        /// The wrapped motor; the properties read and write its fields directly, so the model keeps
        /// no values of its own apart from the runtime edit flags and the level-indication list.
        /// </summary>
        protected TTMotorBase mMotor;

        #region DisplayStrings
        /// <summary>
        /// Names passed to OnPropertyChanged; some differ from the field they describe, e.g.
        /// PULSETIME_PROPERTY names TotalSlatTime.
        /// </summary>
        public const string RUNTIME_UP_PROPERTY = "RunTimeUp";
        public const string RUNTIME_DOWN_PROPERTY = "RunTimeDown";
        public const string PULSETIME_PROPERTY = "TotalSlatTime";
        public const string INVERT_DIRECTION_PROPERTY = "InvertDirection";
        public const string CAN_INVERT_DIRECTION_PROPERTY = "CanInvertDirection";
        public const string CAN_AUTO_ADJUST_RUNTIMES_PROPERTY = "CanAutoAdjustRuntimes";
        public const string AUTO_ADJUST_RUNTIMES_PROPERTY = "AutoAdjustRunTimes";
        public const string LEVEL_INDICATION_PROPERTY = "LevelIndication";
        public const string CORRECTION_ZERO_PROPERTY = "CorrectionZero";
        public const string CORRECTION_HUNDRED_PROPERTY = "CorrectionHundred";
        public const string CORRECTIONS_VISIBLE_PROPERTY = "CorrectionsVisible";
        public const string MAX_CORRECTION_PROPERTY = "MaxCorrection";
        public const string POSITION_UP_PROPERTY = "PositionUp";
        public const string POSITION_DOWN_PROPERTY = "PositionDown";
        public const string POSITION_UP_PERCENT_EQUALS_PROPERTY = "PostionUpPercentEquals";
        public const string POSITION_DOWN_PERCENT_EQUALS_PROPERTY = "PostionDownPercentEquals";
        public const string LIMIT_UP_DOWN_TEXT_PROPERTY = "LimitUpDownText";
        public const string POSITION_SUN_PROPERTY = "PositionSun";
        public const string ACTION_DELAY_PROPERTY = "ActionDelay";
        public const string MINIMUM_HOLD_TIME_SUN = "MinimumHoldTimeSun";
        public const string HAS_SUN_PROTECTION_PROPERTY = "HasSunProtection";
        public const string POSITION_WIND_PROPERTY = "PositionWind";
        public const string MINIMUM_HOLD_TIME_WIND = "MinimumHoldTimeWind";
        public const string HAS_WIND_PROTECTION_PROPERTY = "HasWindProtection";
        public const string PROTECTION_ENABLED_PROPERTY = "ProtectionEnabled";
        public const string MOTOR_TYPE_HAS_SLATS_PROPERTY = "MotorTypeHasSlats";
        public const string MOTOR_TYPE_PROPERTY = "MotorType";
        public const string MOTOR_TYPE_DESCRIPTION_PROPERTY = "MotorTypeDescription";
        public const string MOTOR_TYPE_ZERO_PROPERTY = "MotorTypeZeroText";
        public const string MOTOR_TYPE_HUNDRED_PROPERTY = "MotorTypeHundredText";
        public const string MOTOR_TYPE_ARROW_TO_ZERO = "ArrowToZero";
        public const string MOTOR_TYPE_ARROW_TO_HUNDRED = "ArrowToHundred";
        public const string SUPPORTS_DOUBLE_RUNTIME_PROPERTY = "SupportsDoubleRuntime";
        public const string SUPPORTS_SINGLE_RUNTIME_PROPERTY = "SupportsSingleRuntime";
        #endregion
        #endregion

        #region constructor
        public TTMotorModel(TTMotorBase motor)
            : base(motor)
        {
            mMotor = motor;
            // Runs after the base constructor, so the level-indication list already matches the
            // motor's capabilities when the constructor returns.
            InitValidLevelIndications();
        }
        #endregion

        #region General
        public override void RestoreModelState()
        {
        }

        #region Properties
        public TTAdres MotorAddress
        {
            get { return mMotor.mAdres; }
        }
        #endregion
        #endregion

        #region runtimes
        /// <summary>
        /// Each flag is set when its direction is edited, and both are cleared only when a separate
        /// edit leaves the runtimes equal; an edit changes both directions only while the other
        /// direction's flag is clear and the runtimes are equal.
        /// </summary>
        private bool mRuntimeDownChanged = false;
        private bool mRuntimeUpChanged = false;


        /// <summary>
        /// RunTime for Motor UP
        /// </summary>
        public DateTime RunTimeUp
        {
            get { DateTime dt = IntToDateTimeRef2000(mMotor.mRuntimeUp); return dt; }
            set
            {
                // Only the time-of-day part of the picker value counts; it is converted to seconds
                // before being compared with the stored runtime.
                int newTime = DateTimeToInt(value);

                if (mMotor.mRuntimeUp == newTime)
                    return;

                mRuntimeUpChanged = true;

                // Example: with both runtimes at 60 s and no flag set, setting up to 90 s sets
                // both to 90 s; the up flag stays set, so a later down edit to 50 s changes only
                // down, and from then on edits change one direction until the two are equal again.
                if (OtherDirectionTimeShouldChange(mRuntimeDownChanged))
                {
                    SetRuntimes(newTime);
                }
                else
                {
                    SetRuntimeUp(newTime);
                    // Clears both flags when this edit made the runtimes equal, so the next edit
                    // of either direction changes both again.
                    LinkRunTimesIfEqual();
                }
            }
        }

        /// <summary>
        /// RunTime for Motor DOWN
        /// </summary>
        public DateTime RunTimeDown
        {
            get { DateTime dt = IntToDateTimeRef2000(mMotor.mRuntimeDown); return dt; }
            set
            {
                int newTime = DateTimeToInt(value);

                if (mMotor.mRuntimeDown == newTime)
                    return;

                
                mRuntimeDownChanged = true;

                // Mirror of RunTimeUp: linked only when up has not been edited separately and the
                // runtimes are equal.
                if (OtherDirectionTimeShouldChange(mRuntimeUpChanged))
                {
                    SetRuntimes(newTime);
                }
                else
                {
                    SetRuntimeDown(newTime);
                    LinkRunTimesIfEqual();
                }
            }
        }

        public decimal TotalSlatTime
        {
            // Stored as twenty times the shown value: a stored 30 displays as 1.5.
            get { return (decimal)mMotor.mTotalSlatTime / 20; }
            set
            {
                // The cast truncates, so 1.57 becomes 31, which reads back as 1.55.
                int newTime = (int)(value * 20);

                if (mMotor.mTotalSlatTime == newTime)
                    return;

                mMotor.mTotalSlatTime = newTime;
                OnPropertyChanged(PULSETIME_PROPERTY);
            }
        }

        /// <summary>
        /// INVERT DIRECTION
        /// </summary>
        public bool InvertDirection
        {
            get { return mMotor.mInvertDirection; }
            set { if (mMotor.mInvertDirection == value) { return; } mMotor.mInvertDirection = value; OnPropertyChanged(INVERT_DIRECTION_PROPERTY); }
        }

        public bool CanInvertDirection
        {
            get { return mMotor.CanInvertDirection; }
        }

        public bool CanAutoAdjustRuntimes
        {
            get { return mMotor.CanAdjustRuntimes; }
        }

        /// <summary>
        /// AUTO ADJUST RUN TIMES
        /// </summary>
        public bool AutoAdjustRunTimes
        {
            get { return mMotor.mAutoAdjustRunTimes; }
            set { if (mMotor.mAutoAdjustRunTimes == value) { return; } mMotor.mAutoAdjustRunTimes = value; OnPropertyChanged(AUTO_ADJUST_RUNTIMES_PROPERTY); }
        }

        public CmbObject LevelIndication
        {
            get
            {
                // The listed entry, so the combo bound to ValidLevelIndications can select it.
                return GetCmbObjectFromList(mValidLevelIndications, (int)mMotor.LevelIndication) ?? new CmbObject((int)mMotor.LevelIndication, "");
            }
            set
            {
                // Compared by Index only, so another CmbObject instance with the same index counts
                // as no change.
                if ((int)mMotor.LevelIndication == value.Index)
                    return;

                mMotor.LevelIndication = (MotorLevelIndicationTypes)value.Index;
                OnPropertyChanged(LEVEL_INDICATION_PROPERTY);
                // CorrectionsVisible depends on the level indication being ALL, so bindings are
                // told to re-read it.
                OnPropertyChanged(CORRECTIONS_VISIBLE_PROPERTY);
            }
        }

        #region Corrections
        public DateTime CorrectionZero
        {
            get
            {
                return IntToDateTimeRef2000(mMotor.mCorrectionZero);
            }
            set
            {
                // The value is stored as given; it is limited to MaxCorrection only when a runtime
                // is written and CheckCorrections runs.
                SetCorrectionZero(DateTimeToInt(value));
            }
        }

        public DateTime CorrectionHundred
        {
            get
            {
                return IntToDateTimeRef2000(mMotor.mCorrectionHundred);
            }
            set
            {
                SetCorrectionHundred(DateTimeToInt(value));
            }
        }

        public bool CorrectionsVisible
        {
            get
            {
                return mMotor.LevelIndication == MotorLevelIndicationTypes.ALL;
            }
        }
    
        public DateTime MaxCorrection
        {
            // Derived from the runtimes; CheckCorrections raises its notification whenever a
            // runtime is set.
            get { return IntToDateTimeRef2000(GetMaxCorrection()); }
        }
        #endregion
        #endregion

        #region Positions
        public event EventHandler OnUpDownPositionChanged = null;

        public CmbObject PositionUp
        {
            // A new entry with empty text on each read; only Index identifies the position, and
            // the setter compares only that.
            get { return new CmbObject(mMotor.mPositionUp, ""); }
            // After the property notification, also raises OnUpDownPositionChanged.
            set { if (value.Index == mMotor.mPositionUp) { return; } mMotor.mPositionUp = value.Index; OnPropertyChanged(POSITION_UP_PROPERTY); if (OnUpDownPositionChanged != null) { OnUpDownPositionChanged(this, new EventArgs()); } }
        }

        public CmbObject PositionDown
        {
            get { return new CmbObject(mMotor.mPositionDown, ""); }
            set { if (value.Index == mMotor.mPositionDown) { return; } mMotor.mPositionDown = value.Index; OnPropertyChanged(POSITION_DOWN_PROPERTY); if (OnUpDownPositionChanged != null) { OnUpDownPositionChanged(this, new EventArgs()); } }
        }

        public string PostionUpPercentEquals
        {
            get
            {
                // Example: a position of 20 gives "20% = ".
                return mMotor.mPositionUp.ToString() + "% = ";
            }
        }

        public string PostionDownPercentEquals
        {
            get
            {
                return mMotor.mPositionDown.ToString() + "% = ";
            }
        }

        public string LimitUpDownText
        {
            get
            {
                // Loads the format string from the entry assembly on every read and passes the
                // current zero and hundred texts as format arguments 0 and 1.
                ResourceManager res = new ResourceManager("be.cyladex.prosoft.usercontrols.MotorDefinition", Assembly.GetEntryAssembly());

                return String.Format(res.GetString("lblLimitUpDown.Text"),
                                            MotorTypeZeroText,
                                            MotorTypeHundredText);
            }
        }
            #endregion

        #region Protection
        public int PositionSun
        {
            get { return mMotor.mPositionSun; }
            set { if (value == mMotor.mPositionSun) { return; } mMotor.mPositionSun = value; OnPropertyChanged(POSITION_SUN_PROPERTY); }
        }

        public DateTime ActionDelay
        {
            get { DateTime dt = IntToDateTimeRef2000(mMotor.mActionDelay); return dt; }
            set
            {
                int newTime = DateTimeToInt(value);

                if (mMotor.mActionDelay == newTime)
                    return;

                mMotor.mActionDelay = newTime;
                OnPropertyChanged(ACTION_DELAY_PROPERTY);
            }
        }

        public DateTime MinimumHoldTimeSun
        {
            get
            {
                return IntToDateTimeRef2000(mMotor.mMinimumHoldTimeSun);
            }
            set
            {
                int newTime = DateTimeToInt(value);

                if (mMotor.mMinimumHoldTimeSun == newTime)
                    return;

                mMotor.mMinimumHoldTimeSun = newTime;
                OnPropertyChanged(MINIMUM_HOLD_TIME_SUN);
            }
        }

        public bool HasSunProtection
        {
            // Derived from the sun function set, which is why the FunctionSetSun setter raises
            // this name.
            get { return mMotor.mFunctionSetSun.HasDevice(); }
        }

        public TTFncSet FunctionSetSun
        {
            get { return mMotor.mFunctionSetSun; }
            // No equality check, so every assignment notifies HasSunProtection.
            set
            {
                mMotor.mFunctionSetSun = value;
                OnPropertyChanged(HAS_SUN_PROTECTION_PROPERTY);
            }
        }

        public CmbObject PositionWind
        {
            get
            {
                return new CmbObject(mMotor.mPositionWind, "");
            }
            set
            {
                if (mMotor.mPositionWind == value.Index)
                    return;

                mMotor.mPositionWind = value.Index;
                OnPropertyChanged(POSITION_WIND_PROPERTY);
            }
        }

        public DateTime MinimumHoldTimeWind
        {
            get
            {
                return IntToDateTimeRef2000(mMotor.mMinimumHoldTimeWind);
            }
            set
            {
                int newTime = DateTimeToInt(value);

                if (mMotor.mMinimumHoldTimeWind == newTime)
                    return;

                mMotor.mMinimumHoldTimeWind = newTime;
                OnPropertyChanged(MINIMUM_HOLD_TIME_WIND);
            }
        }

        public bool HasWindProtection
        {
            get { return mMotor.mFunctionSetWind.HasDevice(); }
        }

        public bool ProtectionEnabled
        {
            get
            {
                // True when the motor supports going to 0 % or to 100 %.
                if (mMotor.SupportsLvlGoToPostion(0) || mMotor.SupportsLvlGoToPostion(100))
                    return true;
                return false;
            }
            // The assigned value is discarded; setting this only makes bindings read the getter
            // again.
            set
            {
                OnPropertyChanged(PROTECTION_ENABLED_PROPERTY);
            }
        }

        public TTFncSet FunctionSetWind
        {
            get { return mMotor.mFunctionSetWind; }
            set
            {
                mMotor.mFunctionSetWind = value;
                OnPropertyChanged(HAS_WIND_PROTECTION_PROPERTY);
            }
        }

        public TTFncSet FunctionSetLimitSwitchZero
        {
            get
            {
                return mMotor.LimitSwitchZero;
            }
            // Writes through to the motor without any change notification, as does the hundred
            // counterpart.
            set
            {
                mMotor.LimitSwitchZero = value;
            }
        }


        public TTFncSet FunctionSetLimitSwitchHundred
        {
            get
            {
                return mMotor.LimitSwitchHundred;
            }
            set
            {
                mMotor.LimitSwitchHundred = value;
            }
        }

        #endregion

        #region Motor Types
        public bool MotorTypeHasSlats { get { return mMotor.mMotorType.HasSlats; } }

        public be.cyladex.nbtfile.classes.MotorType MotorType
        {
            get { return mMotor.mMotorType; }
            set
            {
                // Types are compared by Index, so assigning another instance with the same Index
                // is ignored and the existing object is kept.
                if (mMotor.mMotorType.Index == value.Index)
                    return;

                mMotor.mMotorType = value;

                // The description, end texts and slat flag are read from the new type, so each is
                // notified.
                OnPropertyChanged(MOTOR_TYPE_DESCRIPTION_PROPERTY);
                OnPropertyChanged(MOTOR_TYPE_ZERO_PROPERTY);
                OnPropertyChanged(MOTOR_TYPE_HUNDRED_PROPERTY);
                OnPropertyChanged(MOTOR_TYPE_HAS_SLATS_PROPERTY);
            }
        }

        public string MotorTypeDescription
        {
            get { return MotorType.Description; }
            set
            {
                if (MotorType.Description == value)
                    return;

                // Changes the MotorType object held by the motor in place, so every holder of that
                // object sees the new description.
                MotorType.Description = value;

                OnPropertyChanged(MOTOR_TYPE_DESCRIPTION_PROPERTY);
            }
        }

        public event EventHandler OnMotorZeroTextChanged = null;

        /// <summary>
        /// Edits the motor's type object in place; LimitUpDownText and TextForZeroPercent read this
        /// text.
        /// </summary>
        public string MotorTypeZeroText
        {
            get { return MotorType.ZeroText; }
            set
            {
                if (MotorType.ZeroText == value)
                    return;

                MotorType.ZeroText = value;

                OnPropertyChanged(MOTOR_TYPE_ZERO_PROPERTY);

                if (OnMotorZeroTextChanged != null)
                {
                    OnMotorZeroTextChanged(this, new EventArgs());
                }
            }
        }

        public event EventHandler OnMotorHundredTextChanged = null;

        public string MotorTypeHundredText
        {
            get { return MotorType.HundredText; }
            set
            {
                if (MotorType.HundredText == value)
                    return;

                MotorType.HundredText = value;

                OnPropertyChanged(MOTOR_TYPE_HUNDRED_PROPERTY);

                if (OnMotorHundredTextChanged != null)
                {
                    OnMotorHundredTextChanged(this, new EventArgs());
                }
            }
        }

        public ImageComboboxObject ArrowToZero
        {
            get
            {
                // Only the arrow's Index matters; the text and image are left empty.
                return new ImageComboboxObject((int)MotorType.ArrowTowardsZero, "", null);
            }
            set
            {
                if ((int)MotorType.ArrowTowardsZero == value.Index)
                    return;

                MotorType.ArrowTowardsZero = (Arrows)value.Index;

                OnPropertyChanged(MOTOR_TYPE_ARROW_TO_ZERO);
                // ArrowToHundred is derived from the zero arrow, so it is notified too.
                OnPropertyChanged(MOTOR_TYPE_ARROW_TO_HUNDRED);
            }
        }

        public ImageComboboxObject ArrowToHundred
        {
            get
            {
                // Computed from ArrowTowardsZero through MotorType.GetCorrespondingArrow; no
                // hundred arrow is stored and there is no setter.
                return new ImageComboboxObject((int)be.cyladex.nbtfile.classes.MotorType.GetCorrespondingArrow(MotorType.ArrowTowardsZero), "", null);
            }
        }

        public virtual bool SupportsSlattedTypes
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Subclasses may override this; SupportsSingleRuntime is always its negation.
        /// </summary>
        public virtual bool SupportsDoubleRuntime
        {
            get
            {
                return true;
            }
        }

        public bool SupportsSingleRuntime
        {
            get
            {
                return !(SupportsDoubleRuntime);
            }
        }

        public bool InvertDirectionVisible
        {
            get
            {
                return mMotor.CanInvertDirection;
            }
        }
        #endregion

        #region Utility methods
        private int DateTimeToInt(DateTime value)
        {
            // Uses only the time of day, so days and milliseconds are dropped: 01:30:15 gives
            // 5415, and the range is 0 to 86399.
            return value.Hour * 3600 + value.Minute * 60 + value.Second;
        }

        private DateTime IntToDateTimeRef2000(int seconds)
        {
            // Inverse of DateTimeToInt for values under one day: 5415 seconds gives 01:30:15 on
            // the fixed reference date.
            return new DateTime(2000, 1, 1).AddSeconds(seconds);
        }

        private bool OtherDirectionTimeShouldChange(bool otherTimeChanged)
        {
            // An earlier separate edit of the other direction keeps the runtimes unlinked even
            // when they are equal now.
            if (otherTimeChanged)
                return false;

            //check if runtimes are equal
            return RuntimeUpAndDownAreEqual();
        }

        private bool RuntimeUpAndDownAreEqual()
        {
            return mMotor.mRuntimeDown == mMotor.mRuntimeUp;
        }

        /// <summary>
        /// Down is set before up; each setter clamps the corrections and notifies, so MaxCorrection
        /// is raised twice.
        /// </summary>
        private void SetRuntimes(int time)
        {
            SetRuntimeDown(time);
            SetRuntimeUp(time);
        }

        private void SetRuntimeUp(int time)
        {
            mMotor.mRuntimeUp = time;

            CheckCorrections();

            OnPropertyChanged(RUNTIME_UP_PROPERTY);
        }

        private void SetRuntimeDown(int time)
        {
            mMotor.mRuntimeDown = time;

            CheckCorrections();

            OnPropertyChanged(RUNTIME_DOWN_PROPERTY);
        }

        private void LinkRunTimesIfEqual()
        {
            if (RuntimeUpAndDownAreEqual())
            {
                mRuntimeDownChanged = false;
                mRuntimeUpChanged = false;
            }
        }

        private void SetCorrectionZero(int time)
        {
            if (mMotor.mCorrectionZero == time)
                return;

            mMotor.mCorrectionZero = time;
            OnPropertyChanged(CORRECTION_ZERO_PROPERTY);
        }

        private void SetCorrectionHundred(int time)
        {
            if (mMotor.mCorrectionHundred == time)
                return;

            mMotor.mCorrectionHundred = time;
            OnPropertyChanged(CORRECTION_HUNDRED_PROPERTY);
        }

        private int GetMaxCorrection()
        {
            // 40 % of the shorter runtime, truncated to whole seconds: min(100, 75) * 0.4 = 30.
            return (int)(Math.Min(mMotor.mRuntimeUp, mMotor.mRuntimeDown) * 0.4);
        }

        /// <summary>
        /// Runs after every runtime write. It lowers either correction to the new maximum through
        /// its setter, so that correction's notification fires, and it always notifies
        /// MaxCorrection. Example: with corrections of 40 s (hundred) and 20 s (zero) and a maximum
        /// of 30 s, they become 30 s and 20 s.
        /// </summary>
        private void CheckCorrections()
        {
            int max = GetMaxCorrection();

            if (mMotor.mCorrectionHundred > max)
            {
                SetCorrectionHundred(max);
            }
            if (mMotor.mCorrectionZero > max)
            {
                SetCorrectionZero(max);
            }
            OnPropertyChanged(MAX_CORRECTION_PROPERTY);
        }

        #endregion

        #region ToString
        public override string ToString()
        {
            return mMotor.Name;
        }
        #endregion

        #region level indication
        /// <summary>
        /// Filled in the constructor in the order NONE, ALL, ONLY_0_AND_100, as far as the motor
        /// supports each; UpdateLevelIndication adds or removes single entries.
        /// </summary>
        protected BindingList<CmbObject> mValidLevelIndications = new BindingList<CmbObject>();

        public BindingList<CmbObject> ValidLevelIndications
        {
            get { return mValidLevelIndications; }
        }
        /// <summary>
        /// The text for the "hundred" who appears in the NBT preview. The motor type text is only shown when the position is the maximum.
        /// </summary>
        public string TextForHundredPercent
        {
            get
            {
                // The motor type text stands in for 100 % only when the down position is exactly
                // 100; a down position of 90, for example, gives "100%".
                if (mMotor.mPositionDown == 100) return this.MotorTypeHundredText;
                return "100%";
            }
        }

        public string TextForZeroPercent
        {
            get
            {
                // Likewise, the zero text is used only when the up position is exactly 0.
                if (mMotor.mPositionUp == 0) return this.MotorTypeZeroText;
                return "0%";
            }
        }

        protected void InitValidLevelIndications()
        {
            // The target indices assume the full list; when an earlier entry is unsupported, the
            // insert falls back to appending. Example: a motor without ALL gets NONE at 0 and
            // ONLY_0_AND_100 appended at 1.
            UpdateLevelIndication(MotorLevelIndicationTypes.NONE, 0);
            UpdateLevelIndication(MotorLevelIndicationTypes.ALL, 1);
            UpdateLevelIndication(MotorLevelIndicationTypes.ONLY_0_AND_100, 2);
        }

        protected void UpdateLevelIndication(MotorLevelIndicationTypes motorLevelIndicationType, int index)
        {
            CmbObject cmbObj = GetCmbObjectFromList(mValidLevelIndications, (int)motorLevelIndicationType);

            if (mMotor.SupportsLevelIndication(motorLevelIndicationType))
            {
                // Already present: returning here keeps repeated calls from adding duplicates.
                if (cmbObj != null)
                    return;

                // Takes a fresh, localized entry from the full list; if the type is not listed
                // there, nothing is added.
                cmbObj = GetCmbObjectFromList(GetAllLevelIndications(), (int)motorLevelIndicationType);

                if (cmbObj == null)
                    return;

                TTMotorModel.InsertCmbObjectInList(mValidLevelIndications, cmbObj, index);
            }
            else
            {
                // Unsupported types are removed, so calling this again after the motor's
                // capabilities change brings the list back in line.
                if (cmbObj != null)
                    mValidLevelIndications.Remove(cmbObj);
            }
        }

        public static void InsertCmbObjectInList(IList list, CmbObject c, int index)
        {
            // Appends when the index is at or past the end, since IList.Insert throws for an index
            // greater than Count.
            if (list.Count <= index)
                list.Add(c);
            else
                list.Insert(index, c);
        }

        public static CmbObject GetCmbObjectFromList(IList list, int key)
        {
            // Returns the first entry with a matching Index, or null when none matches; the
            // foreach casts each element to CmbObject.
            foreach (CmbObject c in list)
                if (c.Index == key)
                    return c;

            return null;
        }

        public static List<CmbObject> GetAllLevelIndications()
        {
            // Builds new entries, with names from the OutputDefForm resources, on every call.
            ResourceManager ProsoftNamesResManager = new ResourceManager("be.cyladex.resources.Resources.OutputDefForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            List<CmbObject> allMotorLevelIndications = new List<CmbObject>();

            allMotorLevelIndications.Add(new CmbObject((int)MotorLevelIndicationTypes.NONE, ProsoftNamesResManager.GetString("MotorLevelIndicationTypes_NONE")));
            allMotorLevelIndications.Add(new CmbObject((int)MotorLevelIndicationTypes.ALL, ProsoftNamesResManager.GetString("MotorLevelIndicationTypes_ALL")));
            allMotorLevelIndications.Add(new CmbObject((int)MotorLevelIndicationTypes.ONLY_0_AND_100, ProsoftNamesResManager.GetString("MotorLevelIndicationTypes_ONLY_0_AND_100")));

            return allMotorLevelIndications;
        }
        #endregion

        #region supports modes
        public bool SupportsLvlGoToPostion(int position)
        {
            return mMotor.SupportsLvlGoToPostion(position);
        }
        #endregion
    }
}
