/*
 * A view model exposes a fan coil's name, fan control type, supported speeds, switch-on and
 * switch-off delays, always-on flags, valve protection and allowed modes to a bound editor. Each
 * setter writes through to the wrapped TTFanCoil and raises a change event only when the stored
 * value actually differs. Delays are kept on the device as whole seconds and shown as a time of
 * day, so they pass through the two conversion helpers in both directions. Mode check boxes are
 * ModeModel rows that hold a reference back to this model and read and write the device's allow
 * flags through GetModeEnabled and SetModeEnabled, keyed by integer mode values. RestoreModelState
 * undoes edits by copying the saved ModelState onto the live device.
 */
using System;
using System.Text;
using be.cyladex.nbtfile.doip.viewModels;
using be.cyladex.resources;
using be.cyladex.resources.Resources;
using System.ComponentModel;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.nbtfile.doip.viewModels
{
    /// <summary>
    /// Editing model for a fan coil; it writes straight into the device, and RestoreModelState
    /// copies the saved state back to undo changes.
    /// </summary>
    public class TTFanCoilModel : ViewModelBase
    {
        /// <summary>
        /// The members take the sensor mode constants as values, so casting to int gives the
        /// numbers the switch statements below compare against.
        /// </summary>
        private enum TTMode { HEATING = Sensors.MODE_HEAT, COOLING = Sensors.MODE_COOL, VENTILATION = Sensors.MODE_VENT }

        /// <summary>
        /// The live device: every property reads and writes it directly, so edits take effect at
        /// once and only RestoreModelState reverts them.
        /// </summary>
        private TTFanCoil mFcu;

        public TTFanCoilModel(TTFanCoil fcu) : 
            base(fcu)
        {
            mFcu = fcu;
            // Created before the Add calls below, because Modes returns this field and would
            // otherwise be null.
            mModes = new BindingList<ModeModel>();

            // Only heating and cooling are offered in the mode list, though ventilation is handled
            // in the mode get and set methods.
            System.Resources.ResourceManager Rsm = new System.Resources.ResourceManager("be.cyladex.resources.Resources.InputDefForm",
                typeof(ProsoftNames).Assembly);
            // Each row gets this model as its owner, so ticking it sets mAllowHeating on the
            // device through SetModeEnabled, and the cooling row below sets mAllowCooling.
            Modes.Add(new ModeModel(this, (int)TTMode.HEATING, (string)Rsm.GetString("ModeHeat")));
            Modes.Add(new ModeModel(this, (int)TTMode.COOLING, (string)Rsm.GetString("ModeCool")));
        }

        public const string NAME_PROPERTY = "Name";

        public string Name
        {
            get
            {
                return mFcu.Name;
            }
            set
            {
                // Object.Equals accepts null on either side, so changing a null name to text, or
                // text back to null, still raises the event.
                if (!Object.Equals(mFcu.Name, value))
                {
                    mFcu.Name = value;

                    OnPropertyChanged(NAME_PROPERTY);
                }
            }
        }

        public const string CONTROLTYPE_PROPERTY = "ControlType";
        
        public int ControlType
        {
            get
            {
                return (int)mFcu.VentilationControlType;
            }
            set
            {
                if (((int)mFcu.VentilationControlType) != value)
                {
                    // The value is cut to a byte before the cast, so only the low eight bits reach
                    // the device.
                    mFcu.VentilationControlType = (FanControlType)(byte)value;

                    OnPropertyChanged(CONTROLTYPE_PROPERTY);
                }
            }
        }

        public const string SUPPORTEDSPEEDS_PROPERTY = "SupportedSpeeds";

        public int SupportedSpeeds
        {
            get
            {
                return (int)mFcu.SupportedFanSpeeds;
            }
            set
            {
                if ((int)mFcu.SupportedFanSpeeds != value)
                {
                    // As with ControlType, only the low eight bits of the value are stored.
                    mFcu.SupportedFanSpeeds = (FanSupportedSpeeds)(byte)value;
                    OnPropertyChanged(SUPPORTEDSPEEDS_PROPERTY);
                }
            }
        }

        public const string SWITCH_ON_DELAY_PROPERTY = "SwitchOnDelay";

        public DateTime SwitchOnDelay
        {
            get
            {
                return GetDateTimeFromSeconds(mFcu.mSwitchOnDelay);
            }
            set
            {
                // Converting before comparing means picker values that differ only in hours or
                // date map to the same seconds and raise no event; for example, 01:02:05 and
                // 00:02:05 both give 125.
                int seconds = GetSecondsFromDateTime(value);
                if (seconds != mFcu.mSwitchOnDelay)
                {
                    mFcu.mSwitchOnDelay = seconds;
                    OnPropertyChanged(SWITCH_ON_DELAY_PROPERTY);
                }
            }
        }

        public const string SWITCH_OFF_DELAY_PROPERTY = "SwitchOffDelay";

        public DateTime SwitchOffDelay
        {
            get
            {
                return GetDateTimeFromSeconds(mFcu.mSwitchOffDelay);
            }
            set
            {
                int seconds = GetSecondsFromDateTime(value);
                if (seconds != mFcu.mSwitchOffDelay)
                {
                    mFcu.mSwitchOffDelay = seconds;

                    OnPropertyChanged(SWITCH_OFF_DELAY_PROPERTY);
                }
            }
        }

        public bool FanCoolingAlwaysOn
        {
            get
            {
                return mFcu.FanCoolingAlwaysOn;
            }
            set
            {
                if (value != mFcu.FanCoolingAlwaysOn)
                {
                    mFcu.FanCoolingAlwaysOn = value;
                    // This property has no name constant, so the literal must match the property
                    // name for bindings to refresh.
                    OnPropertyChanged("FanCoolingAlwaysOn");
                }
            }
        }

        public bool FanHeatingAlwaysOn
        {
            get
            {
                return mFcu.FanHeatingAlwaysOn;
            }

            set
            {
                if (mFcu.FanHeatingAlwaysOn != value)
                {
                    mFcu.FanHeatingAlwaysOn = value;
                    OnPropertyChanged("FanHeatingAlwaysOn");
                }
            }
        }

        public const string VALVE_PROTECTION_PROPERTY = "ValveProtection";

        public bool ValveProtection
        {
            get
            {
                return mFcu.mValveProtection;
            }
            set
            {
                if (mFcu.mValveProtection != value)
                {
                    mFcu.mValveProtection = value;
                    OnPropertyChanged(VALVE_PROTECTION_PROPERTY);
                }
            }
        }

        private BindingList<ModeModel> mModes;
        /// <summary>
        /// The list is only read from outside; its rows raise their own change events, so no event
        /// here reports a mode change.
        /// </summary>
        public BindingList<ModeModel> Modes
        {
            get
            {
                return mModes;
            }
        }

        public override void RestoreModelState()
        {
            // The saved state is copied onto mFcu rather than replacing it, so the reference read
            // by this model and its mode rows stays the same; no change events are raised here.
            TTFanCoil fcu = (TTFanCoil)ModelState;
            fcu.CopyStateTo(mFcu);
        }

        /// <summary>
        /// Only minutes and seconds are used, so delays range from 0 to 3599 seconds; hours in the
        /// picker are ignored.
        /// </summary>
        private int GetSecondsFromDateTime(DateTime dt)
        {
            // Both parts range from 0 to 59, so the result is at most 59 * 60 + 59 = 3599; for
            // example, 00:02:05 gives 125.
            int seconds = dt.Minute * 60 + dt.Second;
            if (seconds < 0) return 0;
            if (seconds >= 3600) return 3599;
            return seconds;
        }

        /// <summary>
        /// A fixed date carries the delay as a time of day for the picker, for example 125 seconds
        /// becomes 00:02:05.
        /// </summary>
        private DateTime GetDateTimeFromSeconds(int seconds)
        {
            // The DateTime constructor rejects a minute of 60 or more, so seconds must stay within
            // 0 to 3599; 3599 gives 00:59:59.
            return new DateTime(2000, 1, 1, 0, seconds / 60, seconds % 60);
        }

        internal bool GetModeEnabled(int mode)
        {
            switch (mode)
            {
                case (int)TTMode.HEATING:
                    return mFcu.mAllowHeating;
                
                case (int)TTMode.COOLING:
                    return mFcu.mAllowCooling;
                
                case (int)TTMode.VENTILATION:
                    return mFcu.mAllowVentilation;
                
                // An unknown mode reads as disabled, and setting it does nothing.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Unlike the property setters, this method raises no event; the calling ModeModel raises
        /// ModeEnabled itself.
        /// </summary>
        internal void SetModeEnabled(int mode, bool value)
        {
            switch (mode)
            {
                case (int)TTMode.HEATING:
                    mFcu.mAllowHeating = value;
                    break;

                case (int)TTMode.COOLING:
                    mFcu.mAllowCooling = value;
                    break;

                case (int)TTMode.VENTILATION:
                    mFcu.mAllowVentilation = value;
                    break;
            }
        }
    }

    /// <summary>
    /// One check box row for a single fan coil mode, which reads and writes through the owning
    /// model.
    /// </summary>
    public class ModeModel : INotifyPropertyChanged
    {
        private TTFanCoilModel mModel;
        private int mMode;
        private string mName;

        public bool ModeEnabled
        {
            get
            {
                return mModel.GetModeEnabled(mMode);
            }
            set
            {
                // The current value is read through the owner first, so setting the value it
                // already has neither writes nor notifies.
                if (this.ModeEnabled != value)
                {
                    mModel.SetModeEnabled(mMode, value);
                    // The event is null while no handler is attached, hence the check before
                    // raising it.
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ModeEnabled"));
                }
            }
        }

        public string Name
        {
            get
            {
                return mName;
            }
        }

        /// <summary>
        /// The name is fixed at construction, and mode must be one of the TTMode values cast to
        /// int, or the row always reads as disabled.
        /// </summary>
        public ModeModel(TTFanCoilModel fanModel, int mode, string name)
        {
            mModel = fanModel;
            mMode = mode;
            mName = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
