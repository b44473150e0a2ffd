/*
 * Pairs two FncSelector controls, one in the short group box and one in the long group box, as the
 * editors for an input's two function sets. Setters pass the shared context (table, sensor zones,
 * parent function, option and bus address) to both selectors, except ParentIndex, which gives the
 * second selector the index plus one. When the user changes the first selector, a matching second
 * set may be derived, such as an off action, an inverse sensor action or a paired audio action.
 * That set is written into the second selector, ShortFncSetChangedEvent is raised, and SetLayout
 * runs again so group titles and visibility follow the new sets. Button, table and
 * interface-needed events from both selectors are re-raised through the container's own events.
 * SetLayout(InputInterface, bool) must run first so the layout knows the interface kind and edge
 * mode; until then they stay at zero and false.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using be.cyladex.nbtfile.doip;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.usercontrols;



namespace be.cyladex.nbtfile.userControls
{
    public partial class DualFncSelector : FncSelectorContainer
    {
        /// <summary>
        /// Marks a function set whose Load has no device; CompatibleFncSets and the zone-off branch
        /// both test Load against it.
        /// </summary>
        private const int NOT_ASSIGNED = -1;

        /// <summary>
        /// Interface kinds compared with mInterfaceType, the value cached from
        /// InputInterface.GetKind(); SetLayout uses them to pick group titles, and
        /// CompatibleFncSets uses the call-button kind to rule out a second function.
        /// </summary>
        private const int INTERFACETYPE_INTERNALSIGNAL = 13;
        private const int INTERFACETYPE_CALLBUTTON = 24;
        private const int INTERFACETYPE_WINDOW = 25;
        private const int INTERFACETYPE_GATE = 35;
        private const int INTERFACETYPE_MOTIONSIGNAL = 52;
        private const int INTERFACETYPE_MOTIONSIGNALINVERTED = 64;

        /// <summary>
        /// Function codes compared with TTFncSet.mFnc; FNC_NONE means the set holds no function,
        /// which CompatibleFncSets treats as a free second slot.
        /// </summary>
        private const int FNC_NONE = 0;
        private const int FNC_ALLUMAGE = 2;
        private const int FNC_SENSOR = 6;
        private const int FNC_LOCALMOOD = 8;
        private const int FNC_AUDIOMOOD = 20;
        private const int FNC_AUDIO = 31;
        private const int FNC_AUDIOMOOD_ALT = 65;
        private const int FNC_DOUBLERPS = 217;
        private const int FNC_ALLUMAGEMOOD = 220;

        /// <summary>
        /// Action written into the automatically derived second sets for FNC_ALLUMAGE,
        /// FNC_ALLUMAGEMOOD and FNC_LOCALMOOD.
        /// </summary>
        private const int ACT_OFF = 16;

        /// <summary>
        /// Sensor action codes; fncSelector1_Changed pairs PIR, brightness and temperature with
        /// their inverse codes for the second selector.
        /// </summary>
        private const int ACT_SENSOR_PIR = 6;
        private const int ACT_SENSOR_TEMPERATURE = 7;
        private const int ACT_SENSOR_BRIGHTNESS = 8;
        private const int ACT_SENSOR_INV_TEMPERATURE = 9;
        private const int ACT_SENSOR_INV_BRIGHTNESS = 10;
        private const int ACT_SENSOR_FORWARD_LUX = 14;
        private const int ACT_SENSOR_INV_PIR = 17;

        /// <summary>
        /// Audio-mood actions; when a second set is derived, power-on pairs with power-off and
        /// volume-up with volume-down.
        /// </summary>
        private const int ACT_AUDIOMOOD_POWERON = 21;
        private const int ACT_AUDIOMOOD_VOLUMEUP = 22;
        private const int ACT_AUDIOMOOD_VOLUMEDOWN = 25;
        private const int ACT_AUDIOMOOD_POWEROFF = 26;

        /// <summary>
        /// Audio action codes; the automatic pairing maps several of these to an off or stop
        /// counterpart for the second selector.
        /// </summary>
        private const int ACT_AUDIO_VOLUMEUP = 32;
        private const int ACT_AUDIO_VOLUMEDOWN = 33;
        private const int ACT_AUDIO_SELECTZONE = 34;
        private const int ACT_AUDIO_POWEROFF = 35;
        private const int ACT_AUDIO_SELECTSOURCE = 36;
        private const int ACT_AUDIO_ZONEOFF = 37;
        private const int ACT_AUDIO_RANDOM = 38;
        private const int ACT_AUDIO_REPEAT = 39;
        private const int ACT_AUDIO_LOUDNESS = 40;
        private const int ACT_AUDIO_MONO = 41;
        private const int ACT_AUDIO_POWERTOGGLE = 42;
        private const int ACT_AUDIO_STEREO = 43;
        private const int ACT_AUDIO_ALLOFF = 46;
        private const int ACT_AUDIO_RANDOMOFF = 47;
        private const int ACT_AUDIO_REPEATOFF = 48;
        private const int ACT_AUDIO_LOUDNESSOFF = 49;
        private const int ACT_AUDIO_SCAN = 71;
        private const int ACT_AUDIO_REWIND = 72;
        private const int ACT_AUDIO_FASTFORWARD = 73;
        private const int ACT_AUDIO_SCANSTOP = 74;
        private const int ACT_AUDIO_REWINDOFF = 75;
        private const int ACT_AUDIO_FASTFORWARDOFF = 76;

        /// <summary>
        /// Loaded in the constructor; it supplies every group box title that SetLayout writes.
        /// </summary>
        ResourceManager RsmInt;
        /// <summary>
        /// Backing field for Table; the local-mood and zone-off branches of fncSelector1_Changed
        /// read devices from it, so it must be set before the user edits the first selector.
        /// </summary>
        DoipTable mTable;
        /// <summary>
        /// Interface kind and edge mode cached by SetLayout(InputInterface, bool) so that the
        /// parameterless SetLayout can run again after each change.
        /// </summary>
        int mInterfaceType = 0;
        bool mEdgeTriggered = false;

        /// <summary>
        /// Raised after a user change with the first set, the second set derived for it (null if
        /// none) and whether the first selector reported a new function set.
        /// </summary>
        public event FncSetChangedHandler ShortFncSetChangedEvent;
        public event FncSetChangedHandler LongFncSetChangedEvent;
        /// <summary>
        /// Forwarded from either inner selector, with that selector as sender.
        /// </summary>
        public event FncSelectorHandler InterfaceNeedsToBeAddedEvent;

        /// <summary>
        /// Builds the designer layout, loads the title resources and wires both inner selectors;
        /// DataChangedByUser starts true, so changes are acted on at once. New, Edit and
        /// TableChanged go to the shared forwarding handlers in FncSelectorContainer, while each
        /// selector's Changed event has its own handler.
        /// </summary>
        public DualFncSelector()
        {
            InitializeComponent();
            RsmInt = new ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            DataChangedByUser = true;

            fncSelector1.Changed += new FncSelectorHandler(fncSelector1_Changed);
            fncSelector2.Changed += new FncSelectorHandler(fncSelector2_Changed);
            fncSelector1.New_Button_Clicked += new FncSelectorHandler(fncSelector_New_Button_Clicked);
            fncSelector2.New_Button_Clicked += new FncSelectorHandler(fncSelector_New_Button_Clicked);
            fncSelector1.Edit_Button_Clicked += new FncSelectorHandler(fncSelector_Edit_Button_Clicked);
            fncSelector2.Edit_Button_Clicked += new FncSelectorHandler(fncSelector_Edit_Button_Clicked);
            fncSelector1.TableChanged += new FncSelectorHandler(fncSelector_TableChanged);
            fncSelector2.TableChanged += new FncSelectorHandler(fncSelector_TableChanged);
            fncSelector1.InterfaceNeedsToBeAddedEvent += new FncSelectorHandler(fncSelector_InterfaceNeedsToBeAddedEvent);
            fncSelector2.InterfaceNeedsToBeAddedEvent += new FncSelectorHandler(fncSelector_InterfaceNeedsToBeAddedEvent);
        }

        /// <summary>
        /// Re-raises the request unchanged and does nothing when there are no subscribers.
        /// </summary>
        void fncSelector_InterfaceNeedsToBeAddedEvent(FncSelector sender)
        {
            if (InterfaceNeedsToBeAddedEvent != null)
                InterfaceNeedsToBeAddedEvent(sender);
        }

        /// <summary>
        /// While false, both Changed handlers ignore selector changes, so no second set is derived,
        /// no event is raised and the layout is not refreshed; a caller can clear it while loading
        /// values.
        /// </summary>
        public bool DataChangedByUser
        {
            get;
            set;
        }

        public DoipTable Table
        {
            get { return mTable; }
            // A null value is ignored and leaves the previous table in place; otherwise both
            // selectors get the same table.
            set
            {
                if (value == null)
                    return;
                mTable = value;
                fncSelector1.setTables(value);
                fncSelector2.setTables(value);
            }
        }

        /// <summary>
        /// Reads and writes go straight to the first selector; the setter passes -1 to setFncSet,
        /// as every setFncSet call in this control does.
        /// </summary>
        public TTFncSet ShortTTFncSet
        {
            get { return fncSelector1.GetTTFncSet(); }
            set { fncSelector1.setFncSet(value, -1); }
        }

        public TTFncSet LongTTFncSet
        {
            get { return fncSelector2.GetTTFncSet(); }
            set { fncSelector2.setFncSet(value, -1); }
        }

        public TTDeviceList<int, TTSensor> SensorZones
        {
            set
            {
                fncSelector1.setSensorZones(value);
                fncSelector2.setSensorZones(value);
            }
        }

        public Functions ParentFnc
        {
            set
            {
                fncSelector1.setParentFnc((int)value);
                fncSelector2.setParentFnc((int)value);
            }
        }

        /// <summary>
        /// The second selector gets the parent index plus one, so a parent index of 4 gives the
        /// first selector 4 and the second 5.
        /// </summary>
        public int ParentIndex
        {
            set
            {
                fncSelector1.setParentIndex(value);
                fncSelector2.setParentIndex(value + 1);
            }
        }

        public int ParentOption
        {
            set
            {
                fncSelector1.setParentOpt(value);
                fncSelector2.setParentOpt(value);
            }
        }

        public BusAdres ParentBusAddress
        {
            set
            {
                fncSelector1.setParentBusAdres(value);
                fncSelector2.setParentBusAdres(value);
            }
        }

        /// <summary>
        /// Enables or disables only the short group box and the selector inside it; the long group
        /// is untouched.
        /// </summary>
        public bool EnableShortFncSelector
        {
            set { grbShort.Enabled = value; }
        }

        public bool ShowShort
        {
            set { grbShort.Visible = value; }
        }

        /// <summary>
        /// These visibility setters act directly on the group boxes, and a later SetLayout call can
        /// change grbLong.Visible again.
        /// </summary>
        public bool ShowLong
        {
            set { grbLong.Visible = value; }
        }

        /// <summary>
        /// Caches the interface kind and edge mode, then applies the layout; the change handlers
        /// reuse these cached values later.
        /// </summary>
        public void SetLayout(InputInterface inputInterface, bool isEdgeTriggered)
        {
            mInterfaceType = inputInterface.GetKind();
            mEdgeTriggered = isEdgeTriggered;

            SetLayout();
        }

        /// <summary>
        /// Sets the group titles and whether the second group is shown, from the cached interface
        /// kind and edge mode and from the two current sets.
        /// </summary>
        private void SetLayout()
        {
            // When edge-triggered, a first set that needs edge triggering, with no function in the
            // second selector, collapses the pair into one group titled Function; any function in
            // the second selector keeps both groups shown.
            if (mEdgeTriggered)
            {
                bool replacing = false;
                if (fncSelector1.GetTTFncSet().IsEdgeTriggeredRequired())
                {
                    replacing = true;
                    if (fncSelector2.GetTTFncSet().mFnc != FNC_NONE)
                        replacing = false;
                }
                if (replacing)
                {
                    grbShort.Text = RsmInt.GetString("Function");
                    grbLong.Visible = false;
                }
                else if (mInterfaceType == INTERFACETYPE_MOTIONSIGNAL || mInterfaceType == INTERFACETYPE_MOTIONSIGNALINVERTED)
                {
                    // Motion interfaces, plain or inverted, title the two groups by the start and
                    // end of motion.
                    grbShort.Text = RsmInt.GetString("ON_MOTION_START");
                    grbLong.Text = RsmInt.GetString("ON_MOTION_END");
                    grbLong.Visible = true;
                }
                else
                {
                    // Any other edge-triggered interface titles them by closing and opening.
                    grbShort.Text = RsmInt.GetString("ON_CLOSING");
                    grbLong.Text = RsmInt.GetString("ON_OPENING");
                    grbLong.Visible = true;
                }
                
            }
            else
            {
                // Shown by default so that leaving the call-button case restores it; only the
                // call-button branch hides it again.
                grbLong.Visible = true;
                if (mInterfaceType == INTERFACETYPE_CALLBUTTON)
                {
                    grbShort.Text = RsmInt.GetString("Function");
                    grbLong.Visible = false;
                }
                else if (mInterfaceType == INTERFACETYPE_WINDOW || mInterfaceType == INTERFACETYPE_GATE)
                {
                    // Window and gate interfaces retitle only the second group; the first keeps
                    // whatever title it had before.
                    grbLong.Text = RsmInt.GetString("DoorFunction");
                }
                else if (mInterfaceType == INTERFACETYPE_INTERNALSIGNAL)
                {
                    // Internal signals retitle only the first group and keep the second shown.
                    grbShort.Text = RsmInt.GetString("Function");
                }
                else
                {
                    grbShort.Text = RsmInt.GetString("Short");
                    grbLong.Text = RsmInt.GetString("Long");
                }
            }
            
        }

        /// <summary>
        /// Handles a user change in the first selector: decides whether the second selector should
        /// get a new set, writes it, then notifies listeners and refreshes the layout. Throughout,
        /// a null oLongTTFncSet means the second selector is left as it is.
        /// </summary>
        private void fncSelector1_Changed(object sender)
        {
            if (DataChangedByUser)
            {
                TTFncSet oShortTTFncSet = fncSelector1.GetTTFncSet();
                TTFncSet oLongTTFncSet = null;
                bool newValueLong = false;
                // A new function set in the first selector may trigger automatic filling of the
                // second; otherwise only an existing sensor pairing is kept in step.
                if (fncSelector1.GetNewFncSet())
                {
                    // Reported to listeners as true even when no second set ends up derived.
                    newValueLong = true;
                    //checking if there are some common functions
                    if (CompatibleFncSets())
                    {
                        // Stays -1 unless an audio action maps to a paired action, and -1 means no
                        // second set is built.
                        int newAct = -1;
                        switch (oShortTTFncSet.mFnc)
                        {
                            case FNC_ALLUMAGE:
                                // Copies load and central unit from the first set, with ACT_OFF
                                // and level 255; mAutoFilled marks the set as derived, so later
                                // changes may overwrite or clear it.
                                oLongTTFncSet = new TTFncSet(FNC_ALLUMAGE, oShortTTFncSet.Load, oShortTTFncSet.Centrale, ACT_OFF, 255, 0);
                                oLongTTFncSet.mAutoFilled = true;
                                break;
                            case FNC_ALLUMAGEMOOD:
                                oLongTTFncSet = new TTFncSet(FNC_ALLUMAGEMOOD, oShortTTFncSet.Load, oShortTTFncSet.Centrale, ACT_OFF, 0xff, 0);
                                oLongTTFncSet.mAutoFilled = true;
                                break;
                            case FNC_LOCALMOOD:
                                // Looks up the device behind the first set's address and casts it
                                // to TTLocalMood; a mood that is not dimmable leaves the second
                                // selector as it was.
                                if (((TTLocalMood)Table.GetDevice(oShortTTFncSet.GetTTAdres())).Dimmable)
                                {
                                    oLongTTFncSet = new TTFncSet(FNC_LOCALMOOD, oShortTTFncSet.Load, oShortTTFncSet.Centrale, ACT_OFF, 0xff, 0);
                                    oLongTTFncSet.mAutoFilled = true;
                                }
                                break;
                            case FNC_SENSOR:
                                // A sensor set is paired with the inverse PIR action, whatever the
                                // first set's action is.
                                oLongTTFncSet = new TTFncSet(FNC_SENSOR, oShortTTFncSet.Load, oShortTTFncSet.Centrale, ACT_SENSOR_INV_PIR, 0xff, 0);
                                oLongTTFncSet.mAutoFilled = true;
                                break;
                            case FNC_AUDIO:
                                // Maps the first audio action to its paired action; volume up and
                                // volume down each map to themselves, while select zone, power
                                // off, select source and any unlisted action leave newAct at -1.
                                switch(oShortTTFncSet.Act)
                                {
                                    case ACT_AUDIO_POWERTOGGLE:
                                        newAct = ACT_AUDIO_POWEROFF;
                                        break;
                                    case ACT_AUDIO_REPEAT:
                                        newAct = ACT_AUDIO_REPEATOFF;
                                        break;
                                    case ACT_AUDIO_VOLUMEDOWN:
                                        newAct = ACT_AUDIO_VOLUMEDOWN;
                                        break;
                                    case ACT_AUDIO_RANDOM:
                                        newAct = ACT_AUDIO_RANDOMOFF;
                                        break;
                                    case ACT_AUDIO_ZONEOFF:
                                        // Zone-off is paired only when the load is assigned; an
                                        // unassigned load derives nothing.
                                        if (oShortTTFncSet.Load != NOT_ASSIGNED)
                                        {
                                            // Finds the audio zone by central unit and load, then
                                            // looks through the input interfaces for the first one
                                            // that lists the zone by its hash code.
                                            TTAudioZone oTTAudioZone = Table.audiozones[TTAudioZone.GenerateLookUpKey(oShortTTFncSet.Centrale, oShortTTFncSet.Load)];
                                            //first we need to find out the soft device, if there's one
                                            bool isSoft = false;
                                            TTSerialDevice softDevice = null;
                                            foreach (InputInterface oInputInterface in Table.InputInterfaces.Values)
                                            {
                                                if (oInputInterface.mAudZones.ContainsKey(oTTAudioZone.GetHashCode()))
                                                {
                                                    // If that interface is a soft AV interface, its IR
                                                    // table outputs are scanned for the first serial
                                                    // device serving the zone; either way, the search
                                                    // stops at the first interface that holds the zone.
                                                    if (oInputInterface.IsAVSoftInterface())
                                                    {
                                                        isSoft = true;
                                                        foreach (SerialOutput oSerialOutput in oInputInterface.mIRtable.mOutputs)
                                                        {
                                                            foreach (TTSerialDevice oTTSerialDevice in oSerialOutput.mDevices)
                                                            {
                                                                if (oTTSerialDevice.mZones.Contains(oTTAudioZone.GetHashCode()))
                                                                {
                                                                    softDevice = oTTSerialDevice;
                                                                    break;
                                                                }
                                                            }
                                                            if (softDevice != null)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                            // With a soft device found, all-off is used only if
                                            // its amplifier type has a nonzero mAllOff and a zone
                                            // code for all-off on this zone; otherwise nothing is
                                            // derived. Without a soft interface, or when none of
                                            // its devices serves the zone, all-off is used
                                            // directly.
                                            if (isSoft && softDevice != null)
                                            {
                                                SerialBrand oBrand = SerialLibrary.mSerialBrands[softDevice.mBrand];
                                                SerialTypeAmplifier oSerialDevice = (SerialTypeAmplifier)oBrand.mTypes[softDevice.mType];
                                                if (oSerialDevice.mAllOff != 0 && oSerialDevice.GetZoneCodeFor((Actions)ACT_AUDIO_ALLOFF, oTTAudioZone.mParam, false) != null)
                                                {
                                                    newAct = ACT_AUDIO_ALLOFF;
                                                }
                                            }
                                            else
                                                newAct = ACT_AUDIO_ALLOFF;
                                        }
                                        break;
                                    case ACT_AUDIO_SCAN:
                                        newAct = ACT_AUDIO_SCANSTOP;
                                        break;
                                    case ACT_AUDIO_REWIND:
                                        newAct = ACT_AUDIO_REWINDOFF;
                                        break;
                                    case ACT_AUDIO_FASTFORWARD:
                                        newAct = ACT_AUDIO_FASTFORWARDOFF;
                                        break;
                                    case ACT_AUDIO_LOUDNESS:
                                        newAct = ACT_AUDIO_LOUDNESSOFF;
                                        break;
                                    case ACT_AUDIO_VOLUMEUP:
                                        newAct = ACT_AUDIO_VOLUMEUP;
                                        break;
                                    case ACT_AUDIO_MONO:
                                        newAct = ACT_AUDIO_STEREO;
                                        break;
                                    case ACT_AUDIO_SELECTZONE:
                                        break;
                                    case ACT_AUDIO_POWEROFF:
                                        break;
                                    case ACT_AUDIO_SELECTSOURCE:
                                        break;
                                }
                                if (newAct != -1)
                                {
                                    // The derived audio set keeps the first set's load, central
                                    // unit and level; only the action changes.
                                    oLongTTFncSet = new TTFncSet(FNC_AUDIO, oShortTTFncSet.Load, oShortTTFncSet.Centrale, (byte)newAct, oShortTTFncSet.Lvl, 0);
                                    oLongTTFncSet.mAutoFilled = true;
                                }
                                break;
                            case FNC_AUDIOMOOD:
                            case FNC_AUDIOMOOD_ALT:
                                // Both audio-mood codes are handled alike, and the derived set is
                                // built with FNC_AUDIOMOOD in either case.
                                switch (oShortTTFncSet.Act)
                                {
                                    case ACT_AUDIOMOOD_POWERON:
                                        newAct = ACT_AUDIOMOOD_POWEROFF;
                                        break;
                                    case ACT_AUDIOMOOD_VOLUMEUP:
                                        newAct = ACT_AUDIOMOOD_VOLUMEDOWN;
                                        break;
                                }
                                if (newAct != -1)
                                {
                                    oLongTTFncSet = new TTFncSet(FNC_AUDIOMOOD, oShortTTFncSet.Load, oShortTTFncSet.Centrale, (byte)newAct, oShortTTFncSet.Lvl, 0);
                                    oLongTTFncSet.mAutoFilled = true;
                                }
                                break;
                        }
                    }
                    //functions arent compatible
                    else
                    {
                        // When the two sets cannot coexist, the second selector is cleared to an
                        // empty set only if it held an auto-filled set or the first set needs edge
                        // triggering; a set the user chose is otherwise kept.
                        if (fncSelector2.GetTTFncSet().mAutoFilled || oShortTTFncSet.IsEdgeTriggeredRequired())
                        {
                            oLongTTFncSet = new TTFncSet();
                        }
                    }
                }
                else
                {
                    // For an edited (not new) sensor set, a second set is written back below even
                    // when its function or load differ, in which case it goes back unchanged.
                    if (oShortTTFncSet.mFnc == FNC_SENSOR)
                    {
                        oLongTTFncSet = fncSelector2.GetTTFncSet();
                        if (oLongTTFncSet.mFnc == oShortTTFncSet.mFnc && oLongTTFncSet.Load == oShortTTFncSet.Load)
                        {
                            // The second set is rewritten only if it was auto-filled or already
                            // holds an inverse sensor action, so a different choice by the user is
                            // not overwritten.
                            bool AcceptableValue = false;
                            if (oLongTTFncSet.Act == ACT_SENSOR_INV_PIR || oLongTTFncSet.Act == ACT_SENSOR_INV_BRIGHTNESS || oLongTTFncSet.Act == ACT_SENSOR_INV_TEMPERATURE)
                                AcceptableValue = true;
                            if (oLongTTFncSet.mAutoFilled | AcceptableValue)
                            {
                                // PIR, brightness and temperature switch the same second-set
                                // object to their inverse actions, forward-lux clears the second
                                // selector, and any other action sets oLongTTFncSet to null so
                                // nothing is written.
                                switch (oShortTTFncSet.Act)
                                {
                                    case ACT_SENSOR_PIR:
                                        oLongTTFncSet.Act = ACT_SENSOR_INV_PIR;
                                        break;
                                    case ACT_SENSOR_BRIGHTNESS:
                                        oLongTTFncSet.Act = ACT_SENSOR_INV_BRIGHTNESS;
                                        break;
                                    case ACT_SENSOR_TEMPERATURE:
                                        oLongTTFncSet.Act = ACT_SENSOR_INV_TEMPERATURE;
                                        break;
                                    case ACT_SENSOR_FORWARD_LUX:
                                        oLongTTFncSet = new TTFncSet();
                                        break;
                                    default:
                                        oLongTTFncSet = null;
                                        break;
                                }
                            }
                        }
                    }
                }

                // The second selector is written before listeners are told, so handlers that read
                // LongTTFncSet see the derived set.
                if (oLongTTFncSet != null)
                    fncSelector2.setFncSet(oLongTTFncSet, -1);

                if (ShortFncSetChangedEvent != null)
                    ShortFncSetChangedEvent(oShortTTFncSet, oLongTTFncSet, newValueLong);
                // SetLayout runs last because its replacing check reads both selectors' current
                // sets.
                SetLayout();
            }
        }

        /// <summary>
        /// A user change in the second selector derives nothing; it only reports both current sets
        /// and whether the second selector reported a new set, then refreshes the layout.
        /// </summary>
        private void fncSelector2_Changed(object sender)
        {
            if (DataChangedByUser)
            {
                if (LongFncSetChangedEvent != null)
                    LongFncSetChangedEvent(fncSelector1.GetTTFncSet(), fncSelector2.GetTTFncSet(), fncSelector2.GetNewFncSet());
                SetLayout();
            }
        }

        /// <summary>
        /// check if we can have both a short and a long function
        /// </summary>
        /// <returns></returns>
        private bool CompatibleFncSets()
        {
            // Checks in order: a call button or an unassigned first load never allows a second
            // function, and an empty or unassigned second set always does. Otherwise the codes
            // must match, and only FNC_ALLUMAGE, FNC_DOUBLERPS, FNC_SENSOR, FNC_AUDIO and both
            // audio-mood codes qualify; for example, FNC_ALLUMAGE with FNC_LOCALMOOD gives false,
            // and two FNC_AUDIO sets give true.
            if (mInterfaceType == INTERFACETYPE_CALLBUTTON)
                return false;

            else if (fncSelector1.GetTTFncSet().Load == NOT_ASSIGNED)
                return false;

            else if (fncSelector2.GetTTFncSet().mFnc == FNC_NONE)//zero
                return true;

            else if (fncSelector2.GetTTFncSet().Load == NOT_ASSIGNED)
                return true; //also true if second is set to "disabled"

            //if first function is an allumage function the second one has to be one too
            else if (fncSelector1.GetTTFncSet().mFnc == FNC_ALLUMAGE)
            {
                if (fncSelector2.GetTTFncSet().mFnc == FNC_ALLUMAGE)
                    return true;
                else
                    return false;
            }
            else if (fncSelector1.GetTTFncSet().mFnc == FNC_DOUBLERPS)
            {
                if (fncSelector2.GetTTFncSet().mFnc == FNC_DOUBLERPS)
                    return true;
                else
                    return false;
            }
            else
            {
                // Matching codes outside the accepted list, such as FNC_ALLUMAGEMOOD or
                // FNC_LOCALMOOD, fall through to false.
                if (fncSelector2.GetTTFncSet().mFnc == fncSelector1.GetTTFncSet().mFnc)
                    if ((fncSelector1.GetTTFncSet().mFnc == FNC_SENSOR
                    || fncSelector1.GetTTFncSet().mFnc == FNC_AUDIO || fncSelector1.GetTTFncSet().mFnc == FNC_AUDIOMOOD_ALT)
                    || fncSelector1.GetTTFncSet().mFnc == FNC_AUDIOMOOD)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// Replaces each set that has no device with an empty TTFncSet through the property
        /// setters, which write it into the matching selector.
        /// </summary>
        public void CheckFunctionSets()
        {
            if(!ShortTTFncSet.HasDevice())
                ShortTTFncSet = new TTFncSet();
            if(!LongTTFncSet.HasDevice())
                LongTTFncSet = new TTFncSet();
        }

        /// <summary>
        /// True when at least one of the two sets has a device.
        /// </summary>
        public bool HasDevice()
        {
            return ShortTTFncSet.HasDevice() || LongTTFncSet.HasDevice();
        }
    }

    public partial class FncSelectorContainer : UserControl
    {
        /// <summary>
        /// Shared forwarding events: DualFncSelector subscribes the handlers below to both inner
        /// selectors, so subscribers receive the inner selector as sender.
        /// </summary>
        public event FncSelectorHandler New_Button_Clicked;
        public event FncSelectorHandler Edit_Button_Clicked;
        public event FncSelectorHandler TableChanged;

        /// <summary>
        /// Virtual, so a derived container can change how table changes are forwarded; the other
        /// two handlers are not virtual.
        /// </summary>
        protected virtual void fncSelector_TableChanged(FncSelector sender)
        {
            if (TableChanged != null)
                TableChanged(sender);
        }

        /// <summary>
        /// Re-raises with the original selector as sender, and does nothing when there are no
        /// subscribers.
        /// </summary>
        protected void fncSelector_Edit_Button_Clicked(FncSelector sender)
        {
            if (Edit_Button_Clicked != null)
                Edit_Button_Clicked(sender);
        }

        /// <summary>
        /// Same forwarding pattern as the Edit handler, used for both selectors' New buttons.
        /// </summary>
        protected void fncSelector_New_Button_Clicked(FncSelector sender)
        {
            if (New_Button_Clicked != null)
                New_Button_Clicked(sender);
        }
    }
}
