/*
 * A WinForms user control that edits the motion-detection settings of one sensor interface. The
 * interface either defines its own motion detector (with an output function, a hold time, a light
 * threshold and, for ceiling sensors, a second star-light detector) or links to the detectors of
 * another AURUS sense or ceiling sensor. SetData must run first: it stores the table and
 * interface, adds the bindings and loads working detectors. Edits go to clones or newly built
 * TTMotionDetector objects cached in private fields, and ConfirmData later writes them into or
 * removes them from the table's motionDetectors dictionary. OnPropertyChangend raises
 * PropertyChanged so the Value and Enabled bindings re-read this control's properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip.interfaces;

namespace be.cyladex.prosoft.usercontrols
{
    public partial class AURUS_Motion_Detector : UserControl, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// These strings name properties of this control and serve both as data-binding member
        /// names and as PropertyChanged names, so each must match its property name exactly or the
        /// binding cannot resolve.
        /// </summary>
        public static string MOTION_TIME = "MotionTime";
        public static string MOTION_LIGHT = "MotionLight";
        public static string STAR_LIGHT_TIME = "StarLightTime";
        public static string MOTION_HAS_STAR_LIGHT = "MotionHasStarLight";
        public static string MOTION_HAS_OUTPUT = "MotionHasOutput";

        /// <summary>
        /// Both events are re-raised from fncSelector1's buttons by the forwarding handlers near
        /// the end of the class.
        /// </summary>
        public event FncSelectorHandler New_Button_Clicked;
        public event FncSelectorHandler Edit_Button_Clicked;

        /// <summary>
        /// The delay in seconds is shown as a time of day on 1 Jan 2000 so dateTimePicker1 can bind
        /// to it; a Delay of 90 becomes 2000-01-01 00:01:30. With no interface, or when the
        /// detector is linked to another sensor, a fixed 60 seconds is reported.
        /// </summary>
        public DateTime MotionTime
        {
            get
            {
                DateTime inst= new DateTime(2000,1,1);
                if (mInterface == null || mInterface.DetectorLinkedWithOther)
                {
                    inst = inst.AddSeconds(60);    
                } else
                    inst = inst.AddSeconds(GetMotionDetector().Delay);
                return inst;
            }
            set
            {
                if (GetMotionDetector() == null)
                    return;
                // The date part is ignored and only hours, minutes and seconds count, so 00:02:30
                // gives 0*3600 + 2*60 + 30 = 150. The constructor caps the picker at 12:00, which
                // bounds the value at 43200.
                int val = value.Hour * 3600 + value.Minute * 60 + value.Second;
                if (GetMotionDetector().Delay != val)
                {
                    GetMotionDetector().Delay = val;
                    // The star-light detector keeps its BaseDelay equal to the motion delay.
                    // SetData and ConfirmData store the same value as "span".
                    if (GetStarLightMotionDetector() != null)
                        GetStarLightMotionDetector().BaseDelay = val; 
                    // The notification fires only when the delay actually changes, so a write-back
                    // of the same value does not loop through the binding.
                    OnPropertyChangend(MOTION_TIME);
                }
                    
            }
        }

        /// <summary>
        /// Reports the star-light detector's own Delay in the same 2000-01-01 time form. It reports
        /// midnight (0 s) when linked, or when no star-light detector exists.
        /// </summary>
        public DateTime StarLightTime
        {
            get
            {
                DateTime inst = new DateTime(2000, 1, 1);
                if (mInterface == null || mInterface.DetectorLinkedWithOther)
                    inst = inst.AddSeconds(0);
                else if (GetStarLightMotionDetector() != null)
                    inst = inst.AddSeconds(GetStarLightMotionDetector().Delay);
                return inst;
            }
            set
            {
                if (GetStarLightMotionDetector() == null)
                    return;
                // Uses the same conversion as MotionTime; only the time of day is kept.
                int val = value.Hour * 3600 + value.Minute * 60 + value.Second;
                if (GetStarLightMotionDetector().Delay != val)
                {
                    GetStarLightMotionDetector().Delay = val;
                    OnPropertyChangend(STAR_LIGHT_TIME);
                }
                    
            }
        }

        /// <summary>
        /// The value is the index into dudLight's items. Indexes 0 to 200 are light levels, and 201
        /// is the "None" entry, meaning no light condition.
        /// </summary>
        public int MotionLight
        {
            get
            {
                // With no interface, a linked detector or no light condition, the getter falls
                // back to 201 (None).
                if (mInterface != null && !mInterface.DetectorLinkedWithOther && GetMotionDetector().HasLightCondition())
                    return GetMotionDetector().LightCondition.Lvl;
                return 201;
            }
            set
            {
                // An early return when nothing changes stops a binding write-back from rebuilding
                // the condition.
                int oldLight = MotionLight;
                if (oldLight == value)
                    return;
                // A light condition must exist before its Lvl can be written. If none exists,
                // CheckMotionDetectorCondition creates one that refers to the light sensor.
                CheckMotionDetectorCondition();
                // -1 arrives when dudLight has no selected item, for example after free text
                // entry. The text is then parsed as a number and turned into a level through the
                // light sensor. If parsing or the conversion fails, the previous level stays in
                // oldLight.
                if (value == -1)
                {
                    try
                    {
                        float lxVal = (float)(NumberHelper.GetDoubleFromText(dudLight.Text));
                        oldLight = GetLightSensor().GetTDSValueFromLevel(lxVal, 28);
                    }
                    catch (Exception) { }
                }
                else
                    oldLight = value;
                // Choosing None replaces the condition with a fresh, empty TTFncSet instead of
                // storing a level.
                if (oldLight == 201)       //no condition selected
                    GetMotionDetector().LightCondition = new TTFncSet();
                                    else
                    GetMotionDetector().LightCondition.Lvl = (byte)oldLight;
                // Setting the index again snaps typed text to the matching list entry.
                dudLight.SelectedIndex = oldLight;
            }
        }

        /// <summary>
        /// Bound to the Enabled property of the time, light and star-light checkbox controls. It is
        /// true only when the interface defines its own detector and that detector has an output
        /// function.
        /// </summary>
        public bool MotionHasOutput
        {
            get
            {
                return (mInterface != null && mInterface.DefineMotionDetector && GetMotionDetector().HasOutput());
            }

        }

        /// <summary>
        /// Bound to dateTimePicker2.Enabled; updateStarLightPanelsEditability also sets that
        /// Enabled directly.
        /// </summary>
        public bool MotionHasStarLight
        {
            get
            {
                return (checkBoxStarLightFollowsMotion.Checked);
            }

        }


        /// <summary>
        /// Set true for the duration of SetData so that fncSelector1_Changed ignores the selector
        /// changes caused by loading data.
        /// </summary>
        private bool mInit = false;

        #endregion

        #region Private variables

        /// <summary>
        /// mInterface is assigned only once, by the first SetData call; later calls replace only
        /// mTable.
        /// </summary>
        private MotionInterface mInterface;
        private DoipTable mTable;
        /// <summary>
        /// Working copies are created lazily by GetMotionDetector and GetStarLightMotionDetector
        /// and stay cached for the life of the control.
        /// </summary>
        private TTMotionDetector mMotionDetector;
        private TTMotionDetector mStarLightMotionDetector;
        private TTSensor mLightSensor;

        #endregion

        #region Constructor
        public AURUS_Motion_Detector()
        {
            InitializeComponent();
            // The Designer sets both MinDate and MaxDate to midnight; raising MaxDate lets the
            // hold time range from 0 to 12 hours.
            dateTimePicker1.MaxDate = new DateTime(2000, 1, 1, 12, 0, 0);

            #region Tooltips
            ResourceManager resources = new ResourceManager("be.cyladex.resources.Resources.TwoFunctionForm",
                                  typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            toolTip1.SetToolTip(lblLightLevel, resources.GetString("SmartLightTip"));
            toolTip1.SetToolTip(dudLight, resources.GetString("SmartLightTip"));

            #endregion
            // The loop adds 201 items so that each item's index equals its level, 0 to 200. "None"
            // then lands at index 201, the value MotionLight uses for no condition.
            for (int i = 0; i <= 200; i++)
                dudLight.Items.Add(new DudObject(i, 4));
            dudLight.Items.Add(new CmbObject(201, "None"));
            fncSelector1.Changed += fncSelector1_Changed;
            fncSelector1.New_Button_Clicked += fncSelector1_New_Button_Clicked;
            fncSelector1.Edit_Button_Clicked += fncSelector1_Edit_Button_Clicked;

            // The selector is enabled only while the own-detector radio button is checked. The
            // last line in this block ties the link combo box to the other radio button in the
            // same way.
            fncSelector1.DataBindings.Add("Enabled", rdbMotionDetector, "Checked");
            // These controls follow MotionHasOutput, with formatting on and updates taken when the
            // property changes. Each notification for MOTION_HAS_OUTPUT refreshes them.
            lblLightLevel.DataBindings.Add("Enabled", this, MOTION_HAS_OUTPUT, true, DataSourceUpdateMode.OnPropertyChanged);
            lblTime.DataBindings.Add("Enabled", this, MOTION_HAS_OUTPUT, true, DataSourceUpdateMode.OnPropertyChanged);
            dudLight.DataBindings.Add("Enabled", this, MOTION_HAS_OUTPUT, true, DataSourceUpdateMode.OnPropertyChanged);
            dateTimePicker1.DataBindings.Add("Enabled", this, MOTION_HAS_OUTPUT, true, DataSourceUpdateMode.OnPropertyChanged);
            checkBoxStarLightFollowsMotion.DataBindings.Add("Enabled", this, MOTION_HAS_OUTPUT, true, DataSourceUpdateMode.OnPropertyChanged);
            
            dateTimePicker2.DataBindings.Add("Enabled", this, MOTION_HAS_STAR_LIGHT, true, DataSourceUpdateMode.OnPropertyChanged);

            cmbLinkedToInterface.DataBindings.Add("Enabled", rdbLinkWithOtherSense, "Checked");
        }

        #endregion

        #region Databinding
        /// <summary>
        /// set the interface and the table, to enbale the databinding
        /// </summary>
        /// <param name="interf"></param>
        public void SetData(MotionInterface interf, DoipTable table)
        {
            // The table is replaced on every call, but everything that depends on the interface is
            // set up only once.
            mTable = table;
            // The bindings are added only on the first call. Adding a second binding to the same
            // control property throws in WinForms, and any later interf argument is ignored.
            if (mInterface == null)
            {
                mInterface = interf;
                // The combo box is filled before the radio buttons are bound, so
                // rdbLinkWithOtherSense.Enabled already reflects whether any link target exists.
                FillCmbOtherAurusSense();
                rdbLinkWithOtherSense.DataBindings.Add("Checked", mInterface,"DetectorLinkedWithOther", true, DataSourceUpdateMode.OnPropertyChanged);
                rdbMotionDetector.DataBindings.Add("Checked", mInterface, "DefineMotionDetector", true, DataSourceUpdateMode.OnPropertyChanged);
                dateTimePicker1.DataBindings.Add("Value", this, MOTION_TIME, true, DataSourceUpdateMode.OnPropertyChanged);
                dateTimePicker2.DataBindings.Add("Value", this, STAR_LIGHT_TIME, true, DataSourceUpdateMode.OnPropertyChanged);
                dudLight.DataBindings.Add("SelectedIndex", this, MOTION_LIGHT, true, DataSourceUpdateMode.OnPropertyChanged);
            }

            // Syncing the checkbox from DefineStarLight can raise its CheckedChanged event, which
            // writes DefineStarLight back and updates the editability of the star-light controls.
            updateStarLightPanelsVisibility();
            updateStarLightPanelsEditability();

            mInit = true;
            fncSelector1.setParentIndex(2);
            fncSelector1.setParentFnc(12);
            fncSelector1.setTables(table);
            if (mInterface.DefineMotionDetector)
            {
                TTMotionDetector mm = GetMotionDetector();
                if (mm != null)
                {
                    // Loads the detector's current output into the selector while mInit suppresses
                    // the selector's Changed handler.
                    fncSelector1.setFncSet(GetMotionDetector().Output, -1);
                }
                if (mInterface.DefineStarLight)
                {
                    TTMotionDetector str = GetStarLightMotionDetector();
                    // The key uses the same Address.GetHashCode scheme that keys InputInterfaces
                    // and the combo items.
                    int interfaceKey = mInterface.GetInputInterface().Address.GetHashCode();
                    
                    if (str != null)
                    {
                        // str is the working clone or a new object; orgstr is the copy stored in
                        // the table, or null when none is stored yet.
                        TTMotionDetector orgstr = table.motionDetectors.GetDeviceWithKey(str.mAdres.mNr);

                        // span is the current motion delay in seconds, for example 120 for
                        // 00:02:00.
                        int span = (int)MotionTime.Subtract(new DateTime(2000, 1, 1)).TotalSeconds;
                        //converte old starlight based on delta delay
                        if (orgstr != null && orgstr.BaseDelay == 0)
                        {
                            // A stored BaseDelay of 0 marks the older format, where Delay is
                            // reduced by the motion delay. For example, 300 with a span of 120
                            // becomes 180.
                            str.Delay = orgstr.Delay - span;
                        }//new starlights are based in actual delay
                        else if (orgstr != null)
                        {
                            str.Delay = orgstr.Delay;
                        }
                        //if its an old sense sensor and the starlight does not exists anymore ...
                        else if (table.InputInterfaces.ContainsKey(interfaceKey) && orgstr == null)
                        {
                            mInterface.DefineStarLight = false;
                        }
                        // BaseDelay is recorded as the motion delay, whichever branch ran above.
                        str.BaseDelay = span;
                        if (orgstr != null)
                        {
                            str.Output = orgstr.Output;
                        }
                        if (mm != null)
                        {
                            // The star-light detector takes the motion detector's light condition,
                            // which is the same rule ConfirmData follows.
                            str.LightCondition = mm.LightCondition;
                        }
                    }



                }
            } 
            // This call runs while mInit is still true, so the show and hide calls it makes cannot
            // trigger a store of the output.
            updatePanelsAccordingToLinkedRdbSelection();
            mInit = false;
        }

        

        /// <summary>
        /// Fills The cmbLinkedAurusSense with all aurusSenses -wich have aurussense output or coiling sens for star lights
        /// </summary>
        private void FillCmbOtherAurusSense()
        {
            // -1 means no preselection. It matches the Designer's default SelectedKey.
            int foundKey=-1;
            cmbLinkedToInterface.ClearItems();
            foreach (InputInterface inputf in mTable.InputInterfaces.Values)
            {
                // An AURUS sense other than this interface is offered only if it is not linked
                // itself and owns a motion detector or, failing that, a star-light detector. It is
                // preselected when this interface is linked and shares that detector's address.
                if (inputf is AURUS_SENSE_Interface && !inputf.Equals(mInterface.GetInputInterface()))
                {
                    AURUS_SENSE_Interface sense = (AURUS_SENSE_Interface)inputf;
                    MotionInterface senseMotionInterface = sense.MotionInterface;
                    if (!senseMotionInterface.DetectorLinkedWithOther && senseMotionInterface.MotionDetectorAddress != null)
                    {
                        cmbLinkedToInterface.AddItem(new CmbObject(sense.Address.GetHashCode(), sense.Name));
                        if (mInterface.DetectorLinkedWithOther && senseMotionInterface.MotionDetectorAddress.Equals(mInterface.MotionDetectorAddress))
                            foundKey = sense.Address.GetHashCode();
                    }
                    else
                        if (!senseMotionInterface.DetectorLinkedWithOther && senseMotionInterface.StarLightMotionDetectorAddress != null)
                    {
                        cmbLinkedToInterface.AddItem(new CmbObject(sense.Address.GetHashCode(), sense.Name));
                        if (mInterface.DetectorLinkedWithOther && senseMotionInterface.StarLightMotionDetectorAddress.Equals(mInterface.StarLightMotionDetectorAddress))
                            foundKey = sense.Address.GetHashCode();
                    }

                }
                // Ceiling sensors get exactly the same test as the AURUS sense branch above.
                if (inputf is CEILING_SENSOR_Interface && !inputf.Equals(mInterface.GetInputInterface()))
                {
                    CEILING_SENSOR_Interface sense = (CEILING_SENSOR_Interface)inputf;
                    MotionInterface senseMotionInterface = sense.MotionInterface;
                    if (!senseMotionInterface.DetectorLinkedWithOther && senseMotionInterface.MotionDetectorAddress != null)
                    {
                        cmbLinkedToInterface.AddItem(new CmbObject(sense.Address.GetHashCode(), sense.Name));
                        if (mInterface.DetectorLinkedWithOther && senseMotionInterface.MotionDetectorAddress.Equals(mInterface.MotionDetectorAddress))
                            foundKey = sense.Address.GetHashCode();
                    }
                    else
                        if (!senseMotionInterface.DetectorLinkedWithOther && senseMotionInterface.StarLightMotionDetectorAddress != null)
                    {
                        cmbLinkedToInterface.AddItem(new CmbObject(sense.Address.GetHashCode(), sense.Name));
                        if (mInterface.DetectorLinkedWithOther && senseMotionInterface.StarLightMotionDetectorAddress.Equals(mInterface.StarLightMotionDetectorAddress))
                            foundKey = sense.Address.GetHashCode();
                    }

                }
                
            }
            // With no candidates, the link option cannot be chosen.
            rdbLinkWithOtherSense.Enabled = cmbLinkedToInterface.ItemCount > 0;
            if (foundKey != -1)
                cmbLinkedToInterface.SelectedKey = foundKey;
            
        }

        /// <summary>
        /// Commits the working state into mTable. original is the interface state from before
        /// editing, and it is used to remove detectors the interface no longer owns.
        /// </summary>
        public void ConfirmData(MotionInterface original)
        {
            //check deletion of starlight interface ...
            if (original.GetInputInterface() is CEILING_SENSOR_Interface)
                StarLights.Remove((CEILING_SENSOR_Interface)original.GetInputInterface());
            // This return comes after the StarLights removal, so that removal happens even when
            // SetData was never called.
            if (mInterface == null || mTable == null)
                return;
            
            
            if (mInterface.DefineMotionDetector)            //a motion detector has been defined at a certain point
            {

                if (GetMotionDetector().HasOutput())    //motion detector is made and we need to save it
                {
                    GetMotionDetector().InterfaceAddress = mInterface.GetInputInterface().Address;     //set the datafrom the sense to the motionDetector
                    mInterface.MotionDetectorAddress = GetMotionDetector().mAdres;                     //set the address into the associated motiondedector
                    // This is an insert-or-replace keyed by detector number, so confirming twice
                    // does not add a duplicate.
                    if (mTable.motionDetectors.ContainsKey(GetMotionDetector().mAdres.mNr))            //add it to the collection  
                        mTable.motionDetectors[GetMotionDetector().mAdres.mNr] = GetMotionDetector();
                    else
                        mTable.motionDetectors.Add(GetMotionDetector().mAdres.mNr, GetMotionDetector());
                    ResourceManager resources = new ResourceManager("be.cyladex.resources.Resources.InputDefForm",
                                                  typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
                    // The name is rebuilt from the interface's current name each time, so a
                    // renamed sensor renames its detectors.
                    GetMotionDetector().Name = string.Format(resources.GetString("AURUS_SENSE_DETECTOR_NAME"), mInterface.GetInputInterface().Name);

                    if (mInterface.DefineStarLight)     //insert star light
                    {
                        GetStarLightMotionDetector().Name = string.Format(resources.GetString("AURUS_SENSE_STARLIGHT_DETECTOR_NAME"), mInterface.GetInputInterface().Name);
                    }




                } else              // not any intrested ... so delete ...
                {
                    // A detector with no output is removed along with its star-light detector. The
                    // checkbox is cleared, which through CheckedChanged also sets DefineStarLight
                    // to false.
                    if (mTable.motionDetectors.ContainsKey(GetMotionDetector().mAdres.mNr))
                    {
                        mTable.motionDetectors.Remove(GetMotionDetector().mAdres.mNr);
                        if (GetStarLightMotionDetector() != null)
                            mTable.motionDetectors.Remove(GetStarLightMotionDetector().mAdres.mNr);
                        checkBoxStarLightFollowsMotion.Checked = false;
                    }
                        // The address is cleared even when the detector was never stored in the
                        // table.
                        mInterface.MotionDetectorAddress = null;
                }



                if (mInterface.DefineStarLight)     //check starlight (file fix)
                {
                    
                   if (GetStarLightMotionDetector().HasOutput())    //motion detector is made and we need to save it
                   {
                        GetStarLightMotionDetector().InterfaceAddress = mInterface.GetInputInterface().Address;     //set the datafrom the sense to the motionDetector
                        
                        //stor the base delay ...
                        int span = (int)MotionTime.Subtract(new DateTime(2000, 1, 1)).TotalSeconds;
                        GetStarLightMotionDetector().BaseDelay = span;
                        if (GetMotionDetector() != null)
                        { 
                            GetStarLightMotionDetector().LightCondition = GetMotionDetector().LightCondition;
                        }
                        

                        // This uses the same insert-or-replace by detector number as the main
                        // motion detector above.
                        mInterface.StarLightMotionDetectorAddress = GetStarLightMotionDetector().mAdres;                     //set the address into the associated motiondedector
                        if (mTable.motionDetectors.ContainsKey(GetStarLightMotionDetector().mAdres.mNr))            //add it to the collection  
                            mTable.motionDetectors[GetStarLightMotionDetector().mAdres.mNr] = GetStarLightMotionDetector();
                        else
                            mTable.motionDetectors.Add(GetStarLightMotionDetector().mAdres.mNr, GetStarLightMotionDetector());
                    } else {
                        // A star-light detector without output is dropped from the table and the
                        // interface forgets its address.
                        if (mTable.motionDetectors.ContainsKey(GetStarLightMotionDetector().mAdres.mNr))            //remove it from the collection    
                            mTable.motionDetectors.Remove(GetStarLightMotionDetector().mAdres.mNr);
                       
                        mInterface.StarLightMotionDetectorAddress = null;

                    }
                  }
                
                else if (mStarLightMotionDetector != null)
                {
                    // Star light has been turned off, so any star-light detector loaded earlier is
                    // removed from the table.
                    if (mTable.motionDetectors.ContainsKey(mStarLightMotionDetector.mAdres.mNr))            //remove starlight 
                        mTable.motionDetectors.Remove(mStarLightMotionDetector.mAdres.mNr);
                }


            } else      //detector linked with another sensor
            {
                
                // Linking drops the detectors the interface owned before, then copies both
                // detector addresses from the chosen AURUS sense or ceiling sensor.
                CheckDeleteOriginalMotorFunction(original);
                try
                {
                    // SelectedKey is an Address.GetHashCode value, the same key used by
                    // InputInterfaces.
                    if (mTable.InputInterfaces[cmbLinkedToInterface.SelectedKey] is AURUS_SENSE_Interface)
                    {
                        mInterface.MotionDetectorAddress = ((AURUS_SENSE_Interface)mTable.InputInterfaces[cmbLinkedToInterface.SelectedKey]).MotionInterface.MotionDetectorAddress;
                        mInterface.StarLightMotionDetectorAddress = ((AURUS_SENSE_Interface)mTable.InputInterfaces[cmbLinkedToInterface.SelectedKey]).MotionInterface.StarLightMotionDetectorAddress;
                    } else
                        if (mTable.InputInterfaces[cmbLinkedToInterface.SelectedKey] is CEILING_SENSOR_Interface)
                        {
                            mInterface.MotionDetectorAddress = ((CEILING_SENSOR_Interface)mTable.InputInterfaces[cmbLinkedToInterface.SelectedKey]).MotionInterface.MotionDetectorAddress;
                            mInterface.StarLightMotionDetectorAddress = ((CEILING_SENSOR_Interface)mTable.InputInterfaces[cmbLinkedToInterface.SelectedKey]).MotionInterface.StarLightMotionDetectorAddress;
                        }
                } catch (Exception)
                {
                    // Any exception from the lookup, such as no matching key when nothing is
                    // selected, leaves this interface with no detector addresses.
                    mInterface.MotionDetectorAddress = null;
                    mInterface.StarLightMotionDetectorAddress = null;
                }



            }
        }

        /// <summary>
        /// Removes from mTable the motion detector and the star-light detector that the original
        /// interface defined, each keyed by its mNr. GetDevice is used first to check that each one
        /// is present.
        /// </summary>
        private void CheckDeleteOriginalMotorFunction(MotionInterface original)
        {
            if (original == null || mTable == null)
                return;
            if (original.DefineMotionDetector)      //the originalsense had a motion detecotor interface, check deletion of the motiondetector
            {
                
                if (mTable.GetDevice(original.MotionDetectorAddress) != null)
                    mTable.motionDetectors.Remove(original.MotionDetectorAddress.mNr);
                if (original.DefineStarLight)
                    if (mTable.GetDevice(original.StarLightMotionDetectorAddress) != null)
                        mTable.motionDetectors.Remove(original.StarLightMotionDetectorAddress.mNr);
                

            }
        }

        /// <summary>
        /// Return the a motiondetector instance, or null if we need a new
        /// </summary>
        /// <returns></returns>
        private TTMotionDetector GetMotionDetector()
        {
            // Returns null until SetData has provided both the table and the interface, and always
            // while the detector is linked to another sensor.
            if (mTable == null || mInterface == null)
                return null;
            if (mInterface.DetectorLinkedWithOther)
                return null;
            if (mMotionDetector != null)
                return mMotionDetector;
            else
            {
                try
                {
                    if (mInterface.MotionDetectorAddress == null)
                    {
                        
                            // A new detector takes the first address returned by
                            // GetNextFunctionAdresses and is named after the interface. It is not
                            // put into the table until ConfirmData runs.
                            short address = mTable.GetNextFunctionAdresses((byte)12, 0, 2, false)[0];
                            ResourceManager resources = new ResourceManager("be.cyladex.resources.Resources.InputDefForm",
                                                  typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
                            mMotionDetector = new TTMotionDetector(string.Format(resources.GetString("AURUS_SENSE_DETECTOR_NAME"), mInterface.GetInputInterface().Name), address);
                            

                        
                    }
                    else
                    {
                        
                        // The table entry is cloned so edits stay off the table until ConfirmData.
                        // If GetDevice yields null, Clone throws and the catch returns null.
                        mMotionDetector = (TTMotionDetector)mTable.GetDevice(mInterface.MotionDetectorAddress).Clone();
                    }
                    return mMotionDetector;
                }
                catch (Exception) { return null; }
            }


        }

        /// <summary>
        /// Follows the same rules as GetMotionDetector, and also returns null when DefineStarLight
        /// is off.
        /// </summary>
        private TTMotionDetector GetStarLightMotionDetector()
        {
            if (mTable == null || mInterface == null)
                return null;
            if (mInterface.DetectorLinkedWithOther)
                return null;
            if (!mInterface.DefineStarLight)
                return null;
            if (mStarLightMotionDetector != null)
                return mStarLightMotionDetector;
            else
            {
                try
                {
                    if (mInterface.StarLightMotionDetectorAddress == null)
                    {
                        TTMotionDetector mdetector = GetMotionDetector();
                        if (mdetector != null)
                        {
                            // A new star-light detector takes the next number after the motion
                            // detector, for example 40 becomes 41.
                            short address = (short)((mdetector.mAdres.mNr) + 1);
                            ResourceManager resources = new ResourceManager("be.cyladex.resources.Resources.InputDefForm",
                                                  typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
                            mStarLightMotionDetector = new TTMotionDetector(string.Format(resources.GetString("AURUS_SENSE_STARLIGHT_DETECTOR_NAME"),
                                                                            mInterface.GetInputInterface().Name),address,0);

                            byte centralUnit = (byte)mInterface.GetInputInterface().Address.CentralUnit;
                            // Its output is a type-8 function at 5000 plus the motion detector
                            // number (40 gives 5040), on the interface's central unit.
                            short outputAdress = (short)((5000) + mdetector.mAdres.mNr);
                            TTFncSet output = new TTFncSet((byte)8, outputAdress,centralUnit);
                            mStarLightMotionDetector.Output = output;
                            // If there is no motion detector, nothing is built and null is
                            // returned and not cached.
                            mStarLightMotionDetector.LightCondition = mdetector.LightCondition;
                        }

                        
                    }
                    else
                    {
                        mStarLightMotionDetector = (TTMotionDetector)mTable.GetDevice(mInterface.StarLightMotionDetectorAddress).Clone();
                    }
                    return mStarLightMotionDetector;
                }
                catch (Exception) { return null; }
            }


        }

        /// <summary>
        /// Gets the LightSensor
        /// </summary>
        /// <returns></returns>
        private TTSensor GetLightSensor()
        {
            if ((mTable == null) || (mInterface == null))
                return null;
            else
            {
                if (mLightSensor != null)
                    return mLightSensor;
                else
                {
                    // The light sensor sits at sensor index 1 on an AURUS sense and at index 0 on
                    // any other interface.
                    int sensor;
                    if (mInterface.GetInputInterface() is AURUS_SENSE_Interface)
                    {
                        sensor = 1;
                    }
                    else
                    {
                        sensor = 0;
                    }
                    int sensNumber = mInterface.GetInputInterface().GetSensNumberForIndex(sensor);
                    // An existing table sensor is reused as is; only a missing one is created
                    // here.
                    if (mTable.Sensors.ContainsKey(sensNumber))
                        mLightSensor = mTable.Sensors[sensNumber];
                    else
                    {
                        // The new sensor is named from the first 8 characters of the interface's
                        // TDS name and numbered SensStart plus the index. It gets type 4 and the
                        // NIGHT preset limits.
                        mLightSensor = new TTSensor(mInterface.GetInputInterface().GetInterfaceTDSName().Substring(0, 8) + ": Light sensor " + (short)(mInterface.GetInputInterface().SensStart + sensor),
                                                            mInterface.GetInputInterface().Address.CentralUnit, (short)(mInterface.GetInputInterface().SensStart + sensor));
                        mLightSensor.SetType((byte)4);
                        mLightSensor.SetSensMinTemp((short)mLightSensor.GetSensPresetMin(Presets.NIGHT));
                        mLightSensor.SetSensMaxTemp((short)mLightSensor.GetSensPresetMax(Presets.NIGHT));

                        // The new sensor is not added to mTable.Sensors here. Subscribers to
                        // SensorAdded receive it together with its index.
                        if (SensorAdded != null)
                            SensorAdded(mLightSensor, sensor); 
                    }
                    return mLightSensor;
                }
            }
        }

        /// <summary>
        /// This must run before LightCondition.Lvl is written. When there is no condition, it
        /// builds a default one on the light sensor's address.
        /// </summary>
        private void CheckMotionDetectorCondition()
        {
            if (!GetMotionDetector().HasLightCondition())
            {
                TTSensor lightSensor = GetLightSensor();
                GetMotionDetector().LightCondition = new TTFncSet(lightSensor.mAdres, 28, 0, 0, new byte[] { 2 });
            }
        }

        #endregion

        #region Event Handlers

        private void fncSelector1_Changed(FncSelector sender)
        {
            // Selector changes caused by SetData loading data are ignored.
            if (mInit)
                return;
            GetMotionDetector().Output = sender.GetTTFncSet();
            // The notification refreshes the Enabled bindings that depend on MotionHasOutput.
            OnPropertyChangend(MOTION_HAS_OUTPUT);
            // Mono does not refresh the Enabled bindings on MotionHasOutput, so they are set here too.
            lblTime.Enabled = dateTimePicker1.Enabled = lblLightLevel.Enabled = dudLight.Enabled = checkBoxStarLightFollowsMotion.Enabled = MotionHasOutput;

            // On a ceiling sensor, giving the detector an output also turns star light on, through
            // the checkbox's CheckedChanged handler.
            if (mInterface.GetInputInterface() is CEILING_SENSOR_Interface && checkBoxStarLightFollowsMotion.Enabled)
            {
                checkBoxStarLightFollowsMotion.Checked = true;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no one is subscribed. Otherwise the data bindings re-read the named
        /// property.
        /// </summary>
        private void OnPropertyChangend(string propertyName)
        {

            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); 
        }

        private void pnlStarLightTime_Paint(object sender, PaintEventArgs e)
        {

        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void dateTimePicker2_ValueChanged(object sender, EventArgs e)
        {

        }

        private void lblTime_Click(object sender, EventArgs e)
        {

        }

        private void label1_Click_1(object sender, EventArgs e)
        {

        }

        private void checkBoxStarLightFollowsMotion_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox is the only place in the shown code that sets DefineStarLight from user
            // input, and it does so immediately, before ConfirmData.
            mInterface.DefineStarLight = checkBoxStarLightFollowsMotion.Checked;
            updateStarLightPanelsEditability();
        }



        #endregion

        private void rdbMotionDetector_CheckedChanged(object sender, EventArgs e)
        {
            // Fires for both radio buttons, since checking one unchecks the other.
            updatePanelsAccordingToLinkedRdbSelection();
        }

        private void updateStarLightPanelsEditability()
        {
            // Sets Enabled directly, alongside the binding of dateTimePicker2 to
            // MotionHasStarLight.
            if (checkBoxStarLightFollowsMotion.Checked)
            {
                lblStarLightTime.Enabled = true;
                dateTimePicker2.Enabled = true;
            }
            else
            {
                lblStarLightTime.Enabled = false;
                dateTimePicker2.Enabled = false;
            }
        }

        /// <summary>
        /// Returns true when some table detector has the same Autobus and AutobusAddress as this
        /// interface and its name contains "star", ignoring case.
        /// </summary>
        private bool interfaceHasStarLight()
        {
            BusAdres address = mInterface.GetInputInterface().Address;
            foreach (KeyValuePair<int,TTMotionDetector> pair in mTable.motionDetectors)
            {
                if (pair.Value.InterfaceAddress.Autobus == address.Autobus && pair.Value.InterfaceAddress.AutobusAddress == address.AutobusAddress && pair.Value.Name.ToLower().Contains("star")) {
                    return true;
                }
            }
            return false;
        }

        private void updateStarLightPanelsVisibility()
        {

            // AURUS sense interfaces never show the star-light controls. Only ceiling sensors show
            // them again in updatePanelsAccordingToLinkedRdbSelection.
            if (mInterface.GetInputInterface() is AURUS_SENSE_Interface)
            {
                lblStarLightTime.Hide();
                dateTimePicker2.Hide();
                checkBoxStarLightFollowsMotion.Hide();
            }
            // Setting Checked raises CheckedChanged only when the value actually changes.
            checkBoxStarLightFollowsMotion.Checked = mInterface.DefineStarLight;
        }

        private void updatePanelsAccordingToLinkedRdbSelection()
        {
            // The own-detector mode shows the detector editors, and the star-light controls too on
            // ceiling sensors. The linked mode hides all of them and shows only the target combo
            // box.
            if (rdbMotionDetector.Checked)
            {

                if (mInterface.GetInputInterface() is CEILING_SENSOR_Interface)
                {
                    
                    lblStarLightTime.Show();
                    dateTimePicker2.Show();
                    checkBoxStarLightFollowsMotion.Show();
                }

                lblTime.Show();
                fncSelector1.Show();
                dateTimePicker1.Show();
                dudLight.Show();
                lblLightLevel.Show();
                cmbLinkedToInterface.Hide();
            }
            else
            {
                lblTime.Hide();
                fncSelector1.Hide();
                checkBoxStarLightFollowsMotion.Hide();
                lblStarLightTime.Hide();
                dateTimePicker1.Hide();
                lblLightLevel.Hide();
                dudLight.Hide();
                dateTimePicker2.Hide();
                cmbLinkedToInterface.Show();
            }
        }


        private void lblLightLevel_Click(object sender, EventArgs e)
        {
        }



        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void fncSelector1_Load(object sender, EventArgs e)
        {

        }

        private void rdbLinkWithOtherSense_CheckedChanged(object sender, EventArgs e)
        {
            // The candidate list is rebuilt each time linking is chosen, so it reflects the
            // current table.
            if (rdbLinkWithOtherSense.Checked)
            {
                FillCmbOtherAurusSense();
            }
        }

        private void fncSelector1_Edit_Button_Clicked(FncSelector sender)
        {
            // Re-raises the selector's button events to this control's subscribers; nothing
            // happens when there are none.
            if (Edit_Button_Clicked != null)
                Edit_Button_Clicked(sender);

        }

        private void fncSelector1_New_Button_Clicked(FncSelector sender)
        {
            if (New_Button_Clicked != null)
                New_Button_Clicked(sender);

        }

        private void pnlTime_Paint(object sender, PaintEventArgs e)
        {

        }

        private void pnlStarLightTime_Paint_1(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// raised when a new light sensor is created for this interface
        /// </summary>
        internal event SensorAddedHandler SensorAdded;


    }
}
