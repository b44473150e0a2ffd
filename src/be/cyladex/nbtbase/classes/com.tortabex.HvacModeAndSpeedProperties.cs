/*
 * Holds an HVAC unit's options for data binding: four mode flags, swing, speed count and auto
 * speed. The mode flags live in Modes, whose entries are found by their Sensors value and read or
 * written through Checked. Swing depends on heating or cooling, and auto speed on the speed count,
 * so setters check each other and raise PropertyChanged using the name constants.
 */
using System;
using System.Text;
using System.ComponentModel;  //for BindingList
using System.Resources;

using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtbase.classes 
{
    public class HvacModeAndSpeedProperties : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Filled by the constructor; a mode whose entry is removed reads as false and SetMode
        /// ignores it.
        /// </summary>
        public BindingList<CheckBoxObject> Modes { get; set; }
        public bool HasCooling
        {
            // Cooling is stored under Sensors.TEMP, heating under NO, ventilation under VOCHT and
            // dry under DARK.
            get { return GetMode(Sensors.TEMP); }
        }
        public  bool HasHeating
        {
            get { return GetMode(Sensors.NO);  }
        }
        public  bool HasVentilation
        {
            get { return GetMode(Sensors.VOCHT); }
        }
        public  bool HasDry
        {
            get { return GetMode(Sensors.DARK); }
        }

        private bool mHasSwing = false;
        public  bool HasSwing
        {
            get
            {
                // A stored true is hidden, not cleared, while both heating and cooling are off,
                // and it reappears if a check box is re-ticked directly.
                if (!this.HasHeating && !this.HasCooling)
                    return false;

                return mHasSwing;
            }
            set
            {
                // Without heating or cooling the value is forced to false and the event is still
                // raised, so a bound control is reset.
                if (!this.HasHeating && !this.HasCooling)
                    value = false;
                else if (this.mHasSwing == value)
                    return;

                mHasSwing = value;
                OnPropertyChanged(HAS_SWING_PROPERTY);   
            }
        }

        private SensorSpeeds mSpeedCount = SensorSpeeds.SPEED_LOWMEDHIGH;
        public SensorSpeeds SpeedCount 
        {
            get { return this.mSpeedCount; }
            set 
            { 
                if (this.mSpeedCount != value) 
                {
                    mSpeedCount = value;
                    OnPropertyChanged(SPEED_COUNT_PROPERTY); 

                    // mSpeedCount is already assigned here, so CanHaveAutoSpeed is false and
                    // setting false passes HasAutoSpeed's check.
                    if (this.mSpeedCount == SensorSpeeds.SPEED_NOCONTROL)
                        this.HasAutoSpeed = false; 
                     
                    OnPropertyChanged(CAN_HAVE_AUTOSPEED_PROPERTY); 
                }
            }
        }


        private bool mHasAutoSpeed;
        public bool HasAutoSpeed
        {
            get { return mHasAutoSpeed; }
            set
            {
                // A true request that is not allowed leaves the value unchanged but raises the
                // event, so a bound check box reads back false.
                if (!this.CanHaveAutoSpeed && value)
                    OnPropertyChanged(HAS_AUTO_SPEED_PROPERTY);
                else
                {
                    if (this.mHasAutoSpeed != value)
                    {
                        this.mHasAutoSpeed = value;
                        OnPropertyChanged(HAS_AUTO_SPEED_PROPERTY);
                    }
                }
            }
        }


        /// <summary>
        /// Clears the flag without raising PropertyChanged; SetMode calls it after each real mode
        /// change.
        /// </summary>
        public void UpdateSwingProperty()
        {
            if (!this.HasHeating && !this.HasCooling)
                this.mHasSwing = false;
        }


        public bool CanHaveAutoSpeed
        {
            get { return (this.SpeedCount != SensorSpeeds.SPEED_NOCONTROL); }
        }


        public const string HAS_AUTO_SPEED_PROPERTY = "HasAutoSpeed";
        public const string CAN_HAVE_AUTOSPEED_PROPERTY = "CanHaveAutoSpeed";
        public const string SPEED_COUNT_PROPERTY = "SpeedCount";
        public const string HAS_SWING_PROPERTY = "HasSwing";

        public HvacModeAndSpeedProperties()
        {
            Modes = new BindingList<CheckBoxObject>();

            // ResourceManager.GetString returns null for a missing key, giving that entry a null
            // label.
            ResourceManager resourceManager = new ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

            this.Modes.Add(new CheckBoxObject(resourceManager.GetString("ModeHeat"), Sensors.NO, true));
            this.Modes.Add(new CheckBoxObject(resourceManager.GetString("ModeCool"), Sensors.TEMP, true));
            this.Modes.Add(new CheckBoxObject(resourceManager.GetString("ModeVentilation"), Sensors.VOCHT, true));
            this.Modes.Add(new CheckBoxObject(resourceManager.GetString("ModeDry"), Sensors.DARK, true));
        }

        private bool GetMode(Sensors mode)
        {
            CheckBoxObject cbModeValidation = GetCheckBoxObject(mode);
            if (cbModeValidation == null)
                return false;
            return cbModeValidation.Checked;
       }

        public void SetMode(Sensors mode, bool value)
        {
            CheckBoxObject cbModeValidation = GetCheckBoxObject(mode);

            if (cbModeValidation == null)
                return;
            // For example, turning heating off while cooling is already off clears swing.
            if (cbModeValidation.Checked != value)
            {
                cbModeValidation.Checked = value;
                UpdateSwingProperty();
            }
        }

        /// <summary>
        /// CheckBoxObject for respective mode
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private CheckBoxObject GetCheckBoxObject(Sensors mode)
        {
            foreach (CheckBoxObject checkBoxObject in Modes)
            {
                // An entry whose Value is not a Sensors value throws on the unbox; the first match
                // wins.
                if ((Sensors)checkBoxObject.Value == mode)
                    return checkBoxObject;
            }

            return null;
        }

        #region "Notify property changed helper functions"

        // Create the OnPropertyChanged method to raise the event
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        public object Clone()
        {
            // The copy builds its own Modes list and has no PropertyChanged subscribers; only
            // option values are copied.
            HvacModeAndSpeedProperties properties = new HvacModeAndSpeedProperties();

            properties.HasAutoSpeed = this.HasAutoSpeed;
            properties.HasSwing = this.HasSwing;
            // Copying SpeedCount last can only clear auto speed, which is already false when the
            // source has no speed control.
            properties.SpeedCount = this.SpeedCount;

            // Modes are set after HasSwing, so UpdateSwingProperty clears swing if neither heating
            // nor cooling ends up on.
            properties.SetMode(Sensors.TEMP, this.HasCooling);
            properties.SetMode(Sensors.NO, this.HasHeating);
            properties.SetMode(Sensors.DARK, this.HasDry);
            properties.SetMode(Sensors.VOCHT, this.HasVentilation);

            return properties;
        }
    }
}
