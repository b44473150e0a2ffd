/*
 * Builds, copies, loads and saves input interfaces held in a DoipTable. The factory turns a
 * numeric kind code into a concrete subclass. This shared base keeps the keyed button list, the
 * sensor and audio mappings, the packed option flags and the display lists. Construction sets the
 * name, then the counts, then the buttons, and optionally fills default function sets; the static
 * helpers build a throwaway instance only to read per-kind facts. ProcesLineFromNbt decodes "o"
 * option lines, and WriteToNbt writes header, options, inputs, sensors, audio zones and display
 * data in a fixed order. Short-press function-set edits are mirrored into the devices they target
 * in the table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Threading;
using be.cyladex.irtable.irtable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.print.print;
using be.cyladex.resources.Resources;
using OpusTable;
using VoiceTable;
using System.Xml;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Abstract base for every input interface kind; subclasses override the virtual hooks for
    /// counts, button type, naming, display handling and NBT output, while this class supplies the
    /// button, sensor, option and copy logic they share.
    /// </summary>
    public abstract class InputInterface : Interface, ICloneable, IPrintable
    {
        #region Fields

        /// <summary>
        /// Zone numbers written and read as the first three fields after "o" in the option line,
        /// and looked up by central unit when printing.
        /// </summary>
        public int mAudiozone = 0;
        public int mSensorzone = 0;
        public int mRgbZone = 0;

        /// <summary>
        /// Shared by reference between an interface and its clones; Clone assigns the same instance
        /// rather than copying it.
        /// </summary>
        public SerialTable mIRtable = null;

        /// <summary>
        /// These three flags and the orientation are packed into the options byte by getOptions and
        /// unpacked by setOptions; all three flags start true, and setOptions only ever clears the
        /// first two.
        /// </summary>
        private bool IREnable = true;
        private bool BeepOnIR = true;
        private bool AuditiveFeedback = true;
        private int mOrientation = 0;

        protected int mDisplayTimeOut = 1;
        public bool mFeedBackLedsOFF = false;
        /// <summary>
        /// Null means the interface keeps no sensor display list; CheckDisplayInfo refreshes the
        /// list only when it is non-null, and an LCD option line creates it on demand.
        /// </summary>
        internal List<LcdInfo> mSensorDisplayInfo = null;
        protected List<LcdInfo> mAudioDisplayInfo = null;

        #endregion

        #region Constructors

        /// <summary>
        /// The calls are ordered: the name comes from the abstract GetTDS, InitializeCounts must
        /// set mInpCount before CreateButtons loops over it, and defaults need the buttons to
        /// exist. Overrides run before the derived constructor body, so they can rely only on field
        /// initialisers. Pass false when the caller will overwrite buttons and offsets afterwards,
        /// as the loading factory and Clone do.
        /// </summary>
        protected InputInterface(int kind, bool fillDefaults)
            : base(kind)
        {
            Name = GetInterfaceDefaultName();
            InitializeCounts();
            CreateButtons();
            if (fillDefaults) FillDefaultFunctionSets();
        }

        #endregion

        /// <summary>
        /// The catalog number of this kind; it builds the resource key for the default name and the
        /// "TDSn: " prefix of GetInterfaceTDSName.
        /// </summary>
        public abstract int GetTDS();

        #region Factory

        /// <summary>
        /// Factory used when loading: no default function sets are filled, because the file
        /// supplies them, and the name, address and start offsets come from the caller.
        /// </summary>
        public static InputInterface CreateInputInterface(string name, int kind, BusAdres ba, int inpStart, int senStart, int audZoneStart, int audSourceStart, int otherstart)
        {
            var i = CreateInputInterface(kind, false);
            i.Name = name;
            i.Address = ba;
            i.SetStartOffsets(new InputStartOffsets(inpStart, senStart, audZoneStart, audSourceStart, otherstart));
            return i;
        }

        /// <summary>
        /// Builds a fully defaulted instance; the static count, extra, TDS, display-action and LCD
        /// queries below use it as a throwaway probe.
        /// </summary>
        internal static InputInterface CreateInputInterface(int kind)
        {
            return CreateInputInterface(kind, true);
        }

        private static InputInterface CreateInputInterface(int kind, bool fillDefaults)
        {
            // Maps kind codes to subclasses. Kinds 2, 4 and 8 are all built with kind 8, so the
            // stored kind is normalised. Kinds 58, 59 and 60 pass no kind because those subclasses
            // fix their own. Any unlisted code falls back to OldTouchPanelInterface with the code
            // unchanged.
            switch (kind)
            {
                case 38:
                case 39:
                case 43:
                case 44:
                    return new LATUSInterface(kind, fillDefaults);
                case 11:
                case 12:
                case 21:
                case 246:
                case 247:
                case 258:
                    return new AnalogInputInterface(kind, fillDefaults);
                case 58:
                    return new AnalogPicosInputInterface(fillDefaults);
                case 59:
                    return new IR_Cookie_HVAC(fillDefaults);
                case 9:
                case 10:
                case 17:
                case 18:
                case 19:
                case 20:
                case 30:
                case 31:
                case 34:
                case 55:
                case 56:
                case 57:
                case 63:
                case 264:
                    return new DigitalInputInterface(kind, fillDefaults);
                case 29:
                case 32:
                case 33:
                    return new ServusIllusInterface(kind, fillDefaults); 
                case 25:
                case 35:
                    return new CardInputInterface(kind, fillDefaults);
                case 14:
                case 15:
                case 22:
                case 23:
                case 27:
                case 28:
                case 36:
                case 37:
                case 40:
                case 41:
                    return new IRSoftInterface(kind, fillDefaults);
                case 13:
                    return new TeletouchInterface(kind, fillDefaults);
                case 207:
                case 220:
                case 221:
                case 244:
                case 245:
                    return new CookieInputInterface(kind, fillDefaults);
                case 2:
                case 4:
                case 8:
                    return new OldTouchPanelInterface(8, fillDefaults);
                case 6:
                case 16:
                    return new OldTouchPanelInterface(kind, fillDefaults);
                case 46:
                case 240:
                    return new AVSoftInterface(kind, fillDefaults);
                case 60:
                    return new IR_Cookie_AV(fillDefaults);
                case 42:
                    return new AirzoneInterface(kind,fillDefaults);
                case 45:
                case 49:
                case 241:
                case 256:
                    return new HVACInputInterface(kind, fillDefaults);
                case 1:
                    return new RemoteControlInterface(kind, fillDefaults);
                case 24:
                    return new GalaxyInputInterface(kind, fillDefaults);                
                case 5:
                case 26:
                    return new OCTO_PENTO_DisplayInterface(kind, fillDefaults);                   
                case 47:
                case 50:
                case 53:
                case 61:
                case 81:
                    return new AURUSInterface(kind, fillDefaults);
                case 48:
                    return new AURUS_OLED_Interface(kind, fillDefaults);
                case 62:
                    return new AURUS_OLED_PLUS_Interface(kind, fillDefaults);
                case 51:
                    return new AURUS_TFT_Interface(kind, fillDefaults);                   
                case 52:
                    return new AURUS_SENSE_Interface(kind, fillDefaults);                   
                case 64:
                    return new CEILING_SENSOR_Interface(kind, fillDefaults);
                case 54:
                    return new AURUS_4_TEMP_Interface(kind, fillDefaults);                    
                case 82:
                    return new AURUS_6_TEMP_Interface(kind, fillDefaults);                  
                case 260:
                    return new OpusInterface<OpusTable.OpusTable>(kind, fillDefaults);                   
                case 261:
                    return new VoiceInterface<VoiceTable.VoiceTable>(kind, fillDefaults);
                default:
                    return new OldTouchPanelInterface(kind, fillDefaults);
            }
        }

        /// <summary>
        /// The input and sensor starts are reset to zero before the virtual hook, so the base hook,
        /// which does nothing, leaves them zero; subclasses decide which offsets they take from the
        /// passed set.
        /// </summary>
        public void SetStartOffsets(InputStartOffsets offsets)
        {
            SensStart = 0;
            InpStart = 0;
            SetStartOffsets_Internal(offsets);
        }

        protected virtual void SetStartOffsets_Internal(InputStartOffsets offsets)
        {
        }

        public virtual bool IsExternalHvacInterface()
        {
            return false;
        }

        #endregion

        #region Interface Copy

        /// <summary>
        /// Rebuilds the interface through the loading factory, so the clone gets the correct
        /// subclass without default function sets. Its constructor-made buttons and mappings are
        /// then replaced with copies of this one's.
        /// </summary>
        public override object Clone()
        {
            var clone = (InputInterface)CreateInputInterface(Name, GetKind(), Address.Clone(), InpStart, SensStart, AudZoneStart, AudSourceStart, OtherDeviceStart);
            clone.mAudiozone = mAudiozone;
            clone.mSensorzone = mSensorzone;
            clone.mRgbZone = mRgbZone;

            clone.Option = Option;
            // SetIREnable is used rather than a plain field copy, but at this point it reaches the
            // constructor-made buttons, which are cleared a few lines later.
            clone.SetBeepOnIR(BeepOnIR);
            clone.SetIREnable(IREnable);
            // setOptions reads only the IR, beep, orientation and feedback bits; the culture and
            // global bits that getOptions adds are ignored on the way back in.
            clone.setOptions(getOptions());

            // The constructor-made entries are cleared so that the copy loops below can add keys
            // without clashing with existing ones.
            clone.mButtons.Clear();
            clone.Sensors.Clear();
            clone.mAudZones.Clear();
            clone.mAudSources.Clear();

            clone.mDisplayTimeOut = mDisplayTimeOut;
            clone.mFeedBackLedsOFF = mFeedBackLedsOFF;
            clone.AuditiveFeedback = AuditiveFeedback;

            // Buttons are deep-copied through their own Clone; null entries, left by
            // DeleteButtonForKey, stay null so the key positions match the source.
            for (var i = 0; i < mButtons.Count; i++)
            {
                if (mButtons.Values[i] != null)
                    clone.mButtons.Add(mButtons.Keys[i], mButtons.Values[i].Clone());
                else
                    clone.mButtons.Add(mButtons.Keys[i], null);
            }
            // Sensor, audio and other-device mappings hold plain key-to-value pairs and are copied
            // entry by entry.
            for (var i = 0; i < Sensors.Count; i++) clone.Sensors.Add(Sensors.Keys[i], Sensors.Values[i]);
            for (var i = 0; i < mAudSources.Count; i++) clone.mAudSources.Add(mAudSources.Keys[i], mAudSources.Values[i]);
            for (var i = 0; i < mAudZones.Count; i++) clone.mAudZones.Add(mAudZones.Keys[i], mAudZones.Values[i]);
            for (var i = 0; i < mOtherDevs.Count; i++) clone.mOtherDevs.Add(mOtherDevs.Keys[i], mOtherDevs.Values[i]);

            // Display lists are cloned item by item so that editing the copy's visibility or order
            // leaves the source untouched; a null list stays null on the clone.
            if (mSensorDisplayInfo != null)
            {
                var sensDisplayInfo = new List<LcdInfo>();
                foreach (var lci in mSensorDisplayInfo)
                {
                    sensDisplayInfo.Add(lci.Clone());
                }
                clone.mSensorDisplayInfo = sensDisplayInfo;
            }

            if (mAudioDisplayInfo != null)
            {
                var audioDisplayInfo = new List<LcdInfo>();
                foreach (var lci in mAudioDisplayInfo)
                {
                    audioDisplayInfo.Add(lci.Clone());
                }
                clone.mAudioDisplayInfo = audioDisplayInfo;
            }

            clone.mIRtable = mIRtable;

            return clone;
        }
        #endregion 

       
        /// <summary>
        /// Number of printed pages the interface needs; the base needs one, and the page number is
        /// passed on to PrintButtons.
        /// </summary>
        public virtual int RequiredPages
        {
            get { return 1; }
        }

        #region Properties
        public virtual int Orientation
        {
            get
            {
                return mOrientation;
            }
            set
            {
                mOrientation = value;
            }
        }

        /// <summary>
        /// When the central unit changes, the handler runs before base.Address is assigned, because
        /// it compares the new unit with the still-old Address; swapping the two lines would make
        /// that comparison always equal and skip the update.
        /// </summary>
        public override BusAdres Address
        {
            get { return base.Address; }
            set
            {
                if (value.CentralUnit != Address.CentralUnit) HandleTableIndependentAddressChange(value);
                base.Address = value;
            }
        }

        #endregion

        #region ButtonFunctions
        /// <summary>
        /// Upsert by key: an existing entry, including a null one, is replaced, otherwise the
        /// button is added in sorted key order.
        /// </summary>
        public override void AddInput(int index, TTButton sw)
        {
            if (mButtons.ContainsKey(index))
            {
                mButtons[index] = sw;
            }
            else
            {
                mButtons.Add(index, sw);
            }
        }
        #endregion

        #region  ioi options

        /// <summary>
        /// Besides storing the flag, pushes it into each non-null button's EnableRemote so that the
        /// per-button flags and the interface flag agree.
        /// </summary>
        public void SetIREnable(bool b)
        {
            IREnable = b;
            for (var i = 0; i < mButtons.Count; i++)
                if (mButtons.Values[i] != null)
                    mButtons.Values[i].EnableRemote = IREnable;
        }

        public void SetBeepOnIR(bool b)
        {
            BeepOnIR = b;
        }

        public bool GetIREnable()
        {
            return IREnable;
        }
        public bool GetBeepOnIR()
        {
            return BeepOnIR;
        }
        public void SetAuditiveFeedback(bool b)
        {
            AuditiveFeedback = b;
        }
        public bool GetAuditiveFeedback()
        {
            return AuditiveFeedback;
        }

        /// <summary>
        /// Bit 1 and bit 2 only turn IR and beep off; a set bit leaves them as they are. Bit 4
        /// becomes the orientation (0 or 1). Bit 32 set turns feedback off. Example: 7 keeps IR and
        /// beep, sets orientation 1 and leaves feedback alone; 4 clears IR and beep.
        /// </summary>
        public virtual void setOptions(int temp)
        {
            if ((temp & 1) == 0) IREnable = false;
            if ((temp & 2) == 0) BeepOnIR = false;
            mOrientation = (temp & 4) >> 2;
            if ((temp & 32) != 0) AuditiveFeedback = false;
        }

        /// <summary>
        /// The result depends on the current UI culture and ClsGlb.AT_CYLADEX, so the same
        /// interface can give different bytes on different machines. Example: IR on, beep on,
        /// orientation 1, feedback on, English culture gives 1 + 2 + 4 = 7.
        /// </summary>
        public virtual byte getOptions()
        {
            byte t = 0;
            if (IREnable == true) t += 1;
            if (BeepOnIR == true) t += 2;
            t += (byte)(Orientation << 2);
            if (ClsGlb.AT_CYLADEX) t |= 8;
            if (Thread.CurrentThread.CurrentUICulture.EnglishName.StartsWith("Chinese")) t |= 16;
            if (!AuditiveFeedback) t |= 32;
            if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft) t |= 64;

            return t;
        }
        #endregion

        #region buttons
        /// <summary>
        /// Builds a button of this interface's type from the given function sets, texts and flags,
        /// then inserts it or replaces whatever sits at that key.
        /// </summary>
        public void addSw(int index, TTFncSet s, TTFncSet l, TTFncSet es, TTFncSet el, String c, string et, string ed, bool re, bool ke, bool inv, bool bi)
        {
            var b = CreateButtonForIndex(index, s, l, es, el, c, et, ed, re, ke, inv, bi);
            if (mButtons.ContainsKey(index))
            {
                mButtons[index] = b;
            }
            else
            {
                mButtons.Add(index, b);
            }
        }

        /// <summary>
        /// Unknown keys are ignored. For a short press the old set is read and the table devices
        /// are updated before the button is overwritten, because the device update needs the old
        /// set; long-press changes touch only the button.
        /// </summary>
        public void SetFncSet(int buttonNr, bool isShort, TTFncSet fncset, DoipTable table)
        {
            if (mButtons.ContainsKey(buttonNr))
            {
                if (isShort)
                {
                    CheckShortFunctionSetChange(buttonNr, mButtons[buttonNr].getSFncSet(), fncset, table);
                    mButtons[buttonNr].SetSFncSet(fncset);
                }
                else mButtons[buttonNr].SetLFncSet(fncset);
            }
        }

        /// <summary>
        /// Keeps the targeted devices' view of this button current. If both old and new sets point
        /// to the same device it gets one update call; otherwise the old device drops the button
        /// and the new one gains it. The button is identified as InpStart plus its number, so with
        /// InpStart 16 button 3 is reported as 19.
        /// </summary>
        private void CheckShortFunctionSetChange(int buttonNumber, TTFncSet oldFncSet, TTFncSet newFncset, DoipTable table)
        {
            var oldDev = table.GetDevice(oldFncSet.GetTTAdres());
            var newDev = table.GetDevice(newFncset.GetTTAdres());

            if (oldDev != null && newDev == oldDev)
            {
                oldDev.UpdateButtonShortFunction(InpStart + buttonNumber, Address.CentralUnit, oldFncSet, newFncset, table);
            }
            else
            {
                if (oldDev != null) oldDev.RemoveButtonShortFunction(InpStart + buttonNumber, Address.CentralUnit, oldFncSet, table);
                if (newDev != null) newDev.SetButtonShortFunction(InpStart + buttonNumber, Address.CentralUnit, newFncset, table);
            }
        }

        /// <summary>
        /// A missing key yields a new empty function set rather than null, so callers can read mFnc
        /// without a null check.
        /// </summary>
        public TTFncSet GetFncSet(int buttonNr, bool isShort)
        {
            return mButtons.ContainsKey(buttonNr) ? (isShort ? mButtons[buttonNr].getSFncSet() : mButtons[buttonNr].getLFncSet()) : new TTFncSet();
        }

        /// <summary>
        /// Sets the extra short or extra long set, which only bistable buttons print and write;
        /// unknown keys are ignored.
        /// </summary>
        public void SetExtraFncSet(int buttonNr, bool isShort, TTFncSet fncset)
        {
            if (mButtons.ContainsKey(buttonNr))
            {
                if (isShort) mButtons[buttonNr].ExtraShort = fncset;
                else mButtons[buttonNr].ExtraLong = fncset;
            }
        }

        public TTFncSet GetExtaFncSet(int buttonNr, bool isShort)
        {
            return mButtons.ContainsKey(buttonNr) ? (isShort ? mButtons[buttonNr].ExtraShort : mButtons[buttonNr].ExtraLong) : new TTFncSet();
        }
        #endregion

        #region virtual functions 

        /// <summary>
        /// Fills keys 0 to mInpCount - 1 and skips keys that already exist, so buttons added by a
        /// subclass before this runs are kept.
        /// </summary>
        protected virtual void CreateButtons()
        {
            for (var i = 0; i < mInpCount; i++)
            {
                if (!mButtons.ContainsKey(i)) mButtons.Add(i, CreateButtonForIndex(i));
            }
        }

        /// <summary>
        /// The base ignores the index and always makes a DigitalInputButton; subclasses override it
        /// to vary the button type per input.
        /// </summary>
        internal virtual TTButton CreateButtonForIndex(int i)
        {
            return new DigitalInputButton();
        }
        /// <summary>
        /// Gets the per-index button type from the virtual overload, then loads it with all
        /// function sets, texts and flags in one Initialize call.
        /// </summary>
        internal TTButton CreateButtonForIndex(int i, TTFncSet shortFnc, TTFncSet longFnc, 
            TTFncSet shortExtra, TTFncSet longExtra, 
            string comment, 
            string engravingTop, string engravingBtm,
            bool enableRemote, bool enableBtn,
            bool invert, bool isBistable)
        {
            TTButton b = CreateButtonForIndex(i);
            b.Initialize(shortFnc, longFnc, shortExtra, longExtra, comment, engravingTop, engravingBtm, enableRemote, enableBtn, invert, isBistable);
            return b;
        }

        /// <summary>
        /// Only replaces an existing key; an unknown key is left absent rather than added.
        /// </summary>
        internal void ReplaceButtonForKey(int key, TTButton button)
        {
            if(mButtons.ContainsKey(key))
                mButtons[key] = button;
        }

        public int GetButtonCount()
        {
            return mButtons.Count;
        }

        /// <summary>
        /// Takes a position in sorted key order, not a key. Positions past the end give null; a
        /// negative position throws inside and is caught, also giving null. A slot deleted by
        /// DeleteButtonForKey also yields null.
        /// </summary>
        public virtual TTButton GetButtonAtIndex(int index)
        {
            try
            {
                return index >= mButtons.Values.Count ? null : mButtons.Values[index];
            }
            catch (Exception)
            {
                return null;
            }
        }

        public TTButton GetButtonForKey(int key)
        {
            return mButtons.ContainsKey(key) ? mButtons[key] : null;
        }

        /// <summary>
        /// Returns the live list, so changes made by callers change this interface directly.
        /// </summary>
        public SortedList<int, TTButton> GetButtons()
        {
            return mButtons;
        }

        /// <summary>
        /// The key stays with a null value, so Count and the positions of later buttons do not
        /// shift; readers skip nulls.
        /// </summary>
        public void DeleteButtonForKey(int key)
        {
            if (mButtons.ContainsKey(key))
                mButtons[key] = null;
        }

        /// <summary>
        /// A new button is created every time, but it is stored only when the key is missing or
        /// holds null; an existing button is kept.
        /// </summary>
        public void CreateAndAddButtonForKey(int key)
        {
            var b = CreateButtonForIndex(key);
            if (!mButtons.ContainsKey(key))
                mButtons.Add(key, b);
            if (mButtons[key] == null)
                mButtons[key] = b;
        }

        public virtual bool DigitalInputUsedAsPulseCounter(int index)
        {
            return false;
        }

        /// <summary>
        /// Replaces the list reference itself; later changes through either reference affect both.
        /// </summary>
        public void SetButtons(SortedList<int, TTButton> buttons)
        {
            mButtons = buttons;
        }

        /// <summary>
        /// Hook called by the constructor when defaults are requested; the base leaves every
        /// function set as created.
        /// </summary>
        public virtual void FillDefaultFunctionSets()
        {
        }
        
        #endregion

        #region touchpanel	-- Address update	
        /// <summary>
        /// Only LCD panels react; other kinds keep their function sets unchanged when moved to
        /// another central unit.
        /// </summary>
        protected void HandleTableIndependentAddressChange(BusAdres newAddress)
        {
            if (IsLCDTP())
            {
                HandleLCDFunctionsAddressChange(newAddress);
            }
        }
        /// <summary>
        /// Function sets with mFnc 30 carry a central unit; they are moved to the new unit, cast to
        /// a byte. Both short and long sets of each non-null button are checked.
        /// </summary>
        private void HandleLCDFunctionsAddressChange(BusAdres newAddress)
        {
            if (newAddress.CentralUnit != Address.CentralUnit)
            {
                foreach (TTButton b in mButtons.Values)
                {
                    if (b == null) continue;
                    if (b.kort.mFnc == 30)
                        b.kort.Centrale = (byte)newAddress.CentralUnit; //use new centralunit;
                    if (b.lang.mFnc == 30)
                        b.lang.Centrale = (byte)newAddress.CentralUnit; //use new centralunit;
                }
            }
        }
        #endregion

        #region Startup Methods

        /// <summary>
        /// Builds a defaulted instance of the kind only to read its totals, so the counts reflect
        /// what the constructor and InitializeCounts set up.
        /// </summary>
        public static InputStartOffsets GetTotalCounts(int kind)
        {
            var i = CreateInputInterface(kind);
            return i.GetTotalCounts();
        }

        private InputStartOffsets GetTotalCounts()
        {
            // Packs input, sensor-zone, audio-zone, audio-source and other counts into the same
            // structure used for start offsets.
            return new InputStartOffsets(TotalInputCount, TotalSensorZoneCount, TotalAudioZoneCount, mAudSourceCount, mOtherCount);
        }

        /// <summary>
        /// Runs in the constructor before CreateButtons; the base gives eight inputs, and
        /// subclasses set their own counts here.
        /// </summary>
        protected virtual void InitializeCounts()
        {
            mInpCount = 8;
        }

        /// <summary>
        /// Like GetTotalCounts, a probe instance answers how many extra addresses this kind needs;
        /// CreateAddress and AddExtraInterfaces rely on the same number.
        /// </summary>
        public static int GetExtraCount(int type)
        {
            var i = CreateInputInterface(type);
            return i.GetMaxExtraCount();
        }

        public virtual int GetMaxExtraCount()
        {
            return 0;
        }

        #endregion

        #region Interface types

        public virtual bool IsLCDTP()
        {
            return false;
        }

        public virtual int GetDisplayKey()
        {
            return -1;
        }

        /// <summary>
        /// Message support follows LCD support unless a subclass overrides it.
        /// </summary>
        public virtual bool IsMessageTP()
        {
            return IsLCDTP();
        }

        internal virtual bool IsBeepTP()
        {
            return false;
        }

        public virtual int getLedsOn()
        {
            return 0;
        }

        public virtual void setLedsOn(int val)
        {
        }

        public virtual int getLedsNight()
        {
            return 0;
        }

        public virtual void setLedsNight(int val)
        {
        }

        public virtual byte getLedSettings()
        {
            return 0;
        }

        public virtual void setLedSettings(byte val)
        {
        }
        /// <summary>
        /// Builds a probe instance of the kind just to read its catalog number.
        /// </summary>
        public static int getTDS(int Kind)
        {
            return CreateInputInterface(Kind).GetTDS();
        }
        #endregion
        #region Backup
        internal virtual bool ButtonHasFeedBack(int i)
        {
            return false;
        }
        #endregion

        #region display interfaces

        public virtual void ProcessDisplayInfo(string[] data)
        {
            
        }

        /// <summary>
        /// Convenience overload that makes newly found sensors visible.
        /// </summary>
        public List<LcdInfo> CheckSensorLcdInfo(TTDeviceList<int, TTSensor> sensors)
        {
            return CheckSensorLcdInfo(sensors, true);
        }

        /// <summary>
        /// Starts from clones of the stored list or, when none is stored, from one entry with key
        /// 0, except on OLED panels. It drops entries whose key is not a sensor, keeping key 0
        /// except on OLED panels, then appends missing sensor keys with the given visibility.
        /// Example: stored keys [0,5,9] with sensors {5,7} gives [0,5,7]. The stored list is never
        /// changed.
        /// </summary>
        public List<LcdInfo> CheckSensorLcdInfo(TTDeviceList<int, TTSensor> sensors, bool newVisible)
        {
            var resultList = new List<LcdInfo>();
            if ((mSensorDisplayInfo != null) && (mSensorDisplayInfo.Count > 0))
            {                
                for (int i = 0; i < mSensorDisplayInfo.Count; i++)
                {
                    resultList.Add(mSensorDisplayInfo[i].Clone());
                }
            }
            else
            {
                if (!(this is AURUS_OLED_Interface))
                    resultList.Add(new LcdInfo(0));
            }
            //remove Invalid key
            for (int i = 0; i < resultList.Count; i++)
            {
                // Removing shifts later items left, so the index is stepped back to check the item
                // that moved into this slot.
                if ((!sensors.ContainsKey(resultList[i].mKey) && resultList[i].mKey != 0) || 
                    (resultList[i].mKey == 0 && this is AURUS_OLED_Interface))
                {
                    resultList.RemoveAt(i);
                    i--;
                }
            }
            //add new keys
            for (int i = 0; i < sensors.Count; i++)
            {
                bool key_exists = false;
                // Linear search per sensor; stored order is kept, and new keys are appended in the
                // sensors' key order.
                foreach(LcdInfo li in resultList)
                {
                    if(li.mKey == sensors.Keys[i])
                    {
                        key_exists = true;
                        break;
                    }
                }

                if (!key_exists)
                {
                    resultList.Add(new LcdInfo(sensors.Keys[i], newVisible));
                }
            }
            return resultList;
        }

        public List<LcdInfo> CheckAudioLcdInfo(TTDeviceList<int, TTAudioZone> audio)
        {
            return CheckAudioLcdInfo(audio, true);
        }

        /// <summary>
        /// Same reconciliation as the sensor version without the key-0 entry: a null stored list
        /// starts empty, entries for vanished zones are dropped, and missing zones are appended
        /// with the given visibility.
        /// </summary>
        public List<LcdInfo> CheckAudioLcdInfo(TTDeviceList<int, TTAudioZone> audio, bool newVisible)
        {
            var resultList = new List<LcdInfo>();
            if (mAudioDisplayInfo != null)
            {                
                for (int i = 0; i < mAudioDisplayInfo.Count; i++)
                {
                    resultList.Add(mAudioDisplayInfo[i].Clone());
                }
            }
            //remove Invalid key
            for (int i = 0; i < resultList.Count; i++)
            {
                if (!audio.ContainsKey(resultList[i].mKey))
                {
                    resultList.RemoveAt(i);
                    i--;
                }
            }
            //add new keys
            for (int i = 0; i < audio.Count; i++)
            {
                bool key_exists = false;
                foreach (LcdInfo li in resultList)
                {
                    if (li.mKey == audio.Keys[i])
                    {
                        key_exists = true;
                        break;
                    }
                }

                if (!key_exists)
                {
                    resultList.Add(new LcdInfo(audio.Keys[i], newVisible));                    
                }
            }
            return resultList;
        }

        /// <summary>
        /// Brings existing display lists in line with the table's current sensors and audio zones
        /// after devices change; new entries are added with visibility false, and lists that are
        /// null stay null.
        /// </summary>
        internal void CheckDisplayInfo(DoipTable table)
        {
            if (mSensorDisplayInfo != null)
                mSensorDisplayInfo = CheckSensorLcdInfo(table.Sensors, false);
            if (mAudioDisplayInfo != null)
                mAudioDisplayInfo = CheckAudioLcdInfo(table.audiozones, false);

            
        }

        #endregion

        #region Backup

        public virtual bool HasBeepOnIR()
        {
            return false;
        }

        public virtual bool HasAudSens()
        {
            return false;
        }

        #endregion

        #region Print

        /// <summary>
        /// Extended mode prints name, address, type, optional Modbus slave type, picture, zone
        /// assignments and then the buttons; short mode prints one line of address and name. The
        /// address is written in its full form when the table has more than one central unit.
        /// </summary>
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            var rm = new ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(ProsoftNames).Assembly);
            var rmp = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            var picturesResources = new ResourceManager("be.cyladex.resources.Resources.Pictures", typeof(ProsoftNames).Assembly);
          
            if (extended)
            {
                element.AddText(new[] { rmp.GetString(NAME_PROPERTY), Name }, new[] { 1, 7 }, new[] { 4, 3 });
                element.AddBlankLine(6);

                var address = "";
                if (tabel.Centrales.Count > 1)
                    address = Address.ToFullIpString(true);
                else
                    address = Address.ToFullIpString(false);

                element.AddText(new[] { rmp.GetString("Adress"), address }, new[] { 1, 7 }, new[] { 4, 3 });
                element.AddBlankLine(6);
                
                element.AddText(new[] { rmp.GetString("Type"), GetInterfaceDefaultName() }, new[] { 1, 7 }, new[] { 4, 3 });
                element.AddBlankLine(6);

                // Only Modbus slaves carry a slave type, which is derived from Option.
                if (Kind == Interfaces.MODBUS_SLAVE)
                    element.AddText(new[] { rm.GetString("ModbusSlaveType"), HVACInputInterface.GetModbusSlaveName(Option) }, new[] { 1, 7 }, new[] { 4, 3 });

                var imgInter = GetImage(picturesResources);
                if (imgInter != null)
                    element.AddImage(imgInter);

                element.AddBlankLine(6);
                // Zone names are resolved through the table with this interface's central unit, so
                // a zone number that has no device there prints whatever GetDisplayString returns
                // for a missing device.
                if (HasAudSens())
                {
                    element.AddText(new[] { rmp.GetString("IDS_Sensorzone"), rmp.GetString("IDS_Audiozone"), rmp.GetString("IDS_RGBzone") }, new[] { 1, 8, 6 }, 4);
                    element.AddBlankLine(6);
                    element.AddText(new[] { 
                                tabel.GetDisplayString(tabel.TryGetDevice(Address.CentralUnit, (int)Interfaces.TEMP_SENSOR, mSensorzone),false,false),
                                tabel.GetDisplayString(tabel.TryGetDevice(Address.CentralUnit, (int)Interfaces.AUDIO_ZONE, mAudiozone),false,false),
                                tabel.GetDisplayString(tabel.TryGetDevice(Address.CentralUnit, (int)Interfaces.COLOR_ZONE, mRgbZone),false,false) }
                                , new[] { 1, 8, 6 }, 3);
                }
                element.AddBlankLine();
                PrintButtons(element, tabel, page);
            }
            else
            {
                var shortText = new string[1];

                if (tabel.Centrales.Count > 1)
                    shortText[0] = Address.ToFullIpString(true) + " " + Name;
                else
                    shortText[0] = Address.ToFullIpString(false) + " " + Name;

                int[] align = { 1 };
                element.AddText(shortText, align, 3);
            }
        }

        /// <summary>
        /// Base has no picture, so Print skips the image for interfaces that do not override this.
        /// </summary>
        public virtual Image GetImage(ResourceManager RsmPic)
        {
            return null;
        }

        protected virtual void PrintButtons(PrintElement element, DoipTable tabel, int page)
        {

        }

        /// <summary>
        /// Prints the button label as index + 1, so the button at key 0 appears as 1.
        /// </summary>
        protected void PrintButton(PrintElement element, int index, bool kort, bool lang, bool remote, bool button, bool inverted, bool edge, DoipTable tabel, int page)
        {
            PrintButton(element, index, (index + 1).ToString() ?? "", kort, lang, remote, button, inverted, edge, tabel, page);
        }

        /// <summary>
        /// Loads the localized short, long and button captions and passes them to the full
        /// overload.
        /// </summary>
        protected void PrintButton(PrintElement element, int index, string printindex, bool kort, bool lang, bool remote, bool button, bool inverted, bool edge, DoipTable tabel, int page)
        {
            var rmp = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            PrintButton(element, index, printindex, kort, lang, remote, button, inverted, edge, tabel, rmp.GetString("Short") + ":", rmp.GetString("Long") + ":", rmp.GetString("Button") + ":");
        }

        /// <summary>
        /// Here index is used as a key into mButtons, not a position. The flag summary lists only
        /// non-default states, and TrimEnd removes the trailing separator. Example: input disabled
        /// and inverted gives the summary of button control NO and input inverted YES. Any failure,
        /// such as a missing or null button, is caught, and only the trailing blank line is
        /// printed.
        /// </summary>
        protected void PrintButton(PrintElement element, int index, string printindex, bool kort, bool lang, bool remote, bool button, bool inverted, bool edge, DoipTable tabel, string tkort, string tlang,string knop)
        {
            try
            {
                var sh = new ShortNames();
                var rmp = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
                var c = "";
                var bist = false;

                if (button)
                {
                    if (!mButtons[index].EnableButton)
                    {
                        c += rmp.GetString("Button_Control") + " ";
                        c += rmp.GetString("NO") + ", ";
                    }
                }

                if (remote)
                {
                    if (!mButtons[index].EnableRemote)
                    {
                        c += rmp.GetString("Remote_Control") + " ";
                        c += rmp.GetString("NO") + ", ";
                    }
                }

                if (inverted)
                {
                    if (mButtons[index].Invert)
                    {
                        c += rmp.GetString("Input_Inverted") + " ";
                        c += rmp.GetString("YES") + ", ";
                    }
                }

                // Bistable buttons print their extra short and long sets whether or not kort and
                // lang were requested; the edge text needs the edge flag as well.
                if (mButtons[index].IsBistable)
                {
                    bist = true;
                    if (edge)
                    {
                        c += rmp.GetString("Edge_Trigered") + " ";
                        c += rmp.GetString("YES");
                    }
                }

                c = c.TrimEnd(' ', ',');

                // With flags the label and summary go into two columns; without flags the label is
                // printed alone.
                if (!c.Equals("")) element.AddText(new[] {knop + " " + printindex + ": " + mButtons[index].GetInfo(),c}, new []{1,4},new []{4,5});
                else element.AddText(knop + " " + printindex + ": " + mButtons[index].GetInfo() , 4, 1);

                element.AddBlankLine(6);

                if (kort)
                {
                    PrintButtonFunctionSet(element, mButtons[index].getSFncSet(), tabel, tkort, sh);
                }
                if (lang)
                {
                    PrintButtonFunctionSet(element, mButtons[index].getLFncSet(), tabel, tlang, sh);
                }
                if (bist)
                {                    
                    PrintButtonFunctionSet(element, mButtons[index].ExtraShort, tabel, rmp.GetString("ExtraShort"), sh);
                    PrintButtonFunctionSet(element, mButtons[index].ExtraLong, tabel, rmp.GetString("ExtraLong"), sh);
                }

            }
            catch (Exception)
            {
            }

            element.AddBlankLine();
        }        

        /// <summary>
        /// mFnc 0 is printed without a short function name; mFnc 31 and 20 get the table's option
        /// name appended; every other value indexes sh.FncShort directly with mFnc.
        /// </summary>
        private void PrintButtonFunctionSet(PrintElement element, TTFncSet fs, DoipTable tabel, string text, ShortNames sh)
        {
            if (fs.mFnc == 0)
                element.AddData(text, tabel.GetDisplayString((int)fs.Centrale, (int)fs.mFnc, (int)fs.Load), 3, 10);
            else
            {
                if (fs.mFnc == 31 || fs.mFnc == 20)
                {
                    var tempString = tabel.GetDisplayString((int)fs.Centrale, (int)fs.mFnc, sh.FncShort[(int)fs.mFnc], (int)fs.Load);
                    tempString = tempString + " " + tabel.GetOptionName(fs);
                    element.AddData(text, tempString, 3, 10);
                }
                else
                    element.AddData(text, tabel.GetDisplayString((int)fs.Centrale, (int)fs.mFnc, sh.FncShort[(int)fs.mFnc], (int)fs.Load), 3, 10);
            }
        }
        #endregion

        #region Bin
        /// <summary>
        /// Base kinds count as physical bus loads; subclasses can override this.
        /// </summary>
        internal virtual bool IsPhysicalBusLoad()
        {
            return true;
        }

        protected override void PrepareInterfaceForBinaryOrXML(IDoipTableManager tabel)
        {
            
        }

        /// <summary>
        /// The base contributes no binary or XML payload and reads nothing back; kinds with their
        /// own data override these.
        /// </summary>
        protected override List<byte> GetInterfaceDataBinary(DoipTable tabel)
        {
            return null;
        }

        protected override IXMLWritable GetInterfaceDataXML()
        {
            return null;
        }

        protected override void ReadInterfaceData(XmlNode node)
        {
        }
        #endregion

        #region sensoren

        [Obsolete("Use AddSensorForIndex(TTSensor, int) instead")]
        internal void AddSensorKeyForIndex(int key, int index)
        {
            Sensors.Add(key, index);
        }

        /// <summary>
        /// The sensor's hash code is the key and the input index is the value. On kinds 30, 31 and
        /// 63 the same index is then nulled in the button list, so that input is no longer treated
        /// as a button.
        /// </summary>
        public virtual void AddSensorForIndex(TTSensor sensor, int index)
        {
            Sensors.Add(sensor.GetHashCode(),index);           
            if ((int)Kind == 30 || (int)Kind == 31 || (int)Kind == 63) 
                DeleteButtonForKey(index);
        }

        /// <summary>
        /// Tells whether an input position of a kind is digital. Kind 207 only at input 0, kinds
        /// 220, 221, 244 and 245 at inputs 0 to 3, kind 6 from input 6, kind 16 from input 5, the
        /// long case list at every input. Example: kind 6 input 5 gives false, input 6 true; an
        /// unlisted kind gives false.
        /// </summary>
        internal static bool IsDigitalInput(int type, int input)
        {
            switch (type)
            {
                case 207:
                    if (input == 0)
                        return true;
                break;
                case 220:
                case 221:
                case 244:
                case 245:
                    if (input < 4)
                        return true;
                    break;
                case 9:
                case 10:
                case 17:
                case 18:
                case 19:
                case 20:
                case 24:
                case 30:
                case 31:
                case 34:
                case 55:
                case 56:
                case 57:
                case 63:
                case 264:
                    return true;
                case 6:
                    if (input > 5)
                        return true;
                    break;
                case 16:
                    if (input > 4)
                        return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// Probe-instance wrappers: a defaulted interface of the kind answers the display-action
        /// and LCD questions.
        /// </summary>
        internal static List<int> GetDisplayActions(int kind)
        {
            return CreateInputInterface(kind).GetDisplayActions();
        }

        internal static bool IsLCDInterface(int kind)
        {
            return CreateInputInterface(kind).IsLCDTP();
        }

        protected virtual List<int> GetDisplayActions()
        {
            return new List<int>();
        }

        public virtual int GetFirstGroupNr()
        {
            return 1;
        }

        public virtual bool IsAVSoftInterface()
        {
            return false;
        }

        public virtual bool IsIPInterface()
        {
            return false;
        }

        /// <summary>
        /// Reverse lookup from input index to sensor key; the first match wins, and 0 is returned
        /// when nothing is mapped.
        /// </summary>
        public int GetSensNumberForIndex(int index)
        {
            foreach (KeyValuePair<int, int> pair in Sensors)
                if (pair.Value == index) return pair.Key;
            return 0;
        }

        #endregion

        #region CA

        /// <summary>
        /// Base kinds offer no configurable functions for any input.
        /// </summary>
        public virtual List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType)
        {
            return new List<ConfigurableInputFunctions>();
        }

        /// <summary>
        /// After the base copy, fresh start offsets are reserved from the table for this kind on
        /// the target central unit, so the copy does not reuse the original's offsets.
        /// </summary>
        public override Interface CreateCopy(BusAdres address, DoipTable table)
        {
            var newInterface = (InputInterface)base.CreateCopy(address, table);

            newInterface.SetStartOffsets(
                new InputStartOffsets(table.GetNextILatch(GetKind(), false, null, address.CentralUnit)));

            return newInterface;
        }

        /// <summary>
        /// IP interfaces get a table address with fixed arguments; others reserve an address with
        /// room for GetMaxExtraCount extra interfaces after it.
        /// </summary>
        public override BusAdres CreateAddress(CentralUnit centrale, DoipTable table)
        {
            if (IsIPInterface()) return table.GetNextIOAdress((int)centrale.Nr, false, 5, 1, 99);
            else return table.GetNextIOAdress(centrale, false, GetMaxExtraCount());
        }

        public virtual void AddExtraInterfaces(DoipTable table)
        {
        }

        protected void AddExtraInterfaces(DoipTable table, int type)
        {
            AddExtraInterfaces(table, type, 1);
        }

        /// <summary>
        /// Places count extra interfaces at the numbers right after this one. With address number H
        /// and count 2 they get H+1 and H+2 and are registered in table.InputInterfaces under those
        /// numbers.
        /// </summary>
        protected void AddExtraInterfaces(DoipTable table, int type, int count)
        {
            for (int nr = 1; nr <= count; nr++)
            {
                var ne = CreateExtraInterfaceWhithoutAddress(table, type);
                ne.SetAddress(new BusAdres(Address.GetHashCode() + nr), table);

                table.InputInterfaces.Add(Address.GetHashCode() + nr, ne);
            }
        }

        /// <summary>
        /// Extra interfaces are created on the same central unit as this interface.
        /// </summary>
        protected virtual InputInterface CreateExtraInterfaceWhithoutAddress(DoipTable table, int type)
        {
            return table.CreateInterfaceWithoutAddress(type, table.Centrales[Address.CentralUnit]);
        }

        #endregion

        #region Display extensions

        /// <summary>
        /// Example: with GetTDS returning 12 the result is "TDS12: " followed by the default name.
        /// </summary>
        public string GetInterfaceTDSName()
        {
            return "TDS" + GetTDS().ToString() + ": " + GetInterfaceDefaultName();
        }

        /// <summary>
        /// The catalog resource key is "TDS" plus GetTDS(); it is called from the constructor, so
        /// overrides must not depend on state set in derived constructors.
        /// </summary>
        public virtual string GetInterfaceDefaultName()
        {
            var RsmInt = new ResourceManager("be.cyladex.resources.Resources.TdsCatalog", typeof(ProsoftNames).Assembly);
            return GetInterfaceDefaultName(RsmInt);
        }

        protected virtual string GetInterfaceDefaultName(ResourceManager RsmInt)
        {
            return RsmInt.GetString("TDS" + GetTDS().ToString());
        }

        public virtual bool HasRotation()
        {
            return false;
        }
        #endregion

        #region Nbt
        /// <summary>
        /// Only lines whose first field is "o" are handled here. Any exception while parsing is
        /// swallowed, so a malformed line may leave earlier fields already applied and the rest
        /// unchanged.
        /// </summary>
        public override void ProcesLineFromNbt(DoipTable doipTable, string line, int version, bool fixAudioZoneLoad = false)
        {
            var sets = line.Split(';');

            try
            {
                if (sets[0] == "o") ProcesOptionLineFromNbt(doipTable, sets, version, fixAudioZoneLoad);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Option lines with "d" or "l" in the second field carry display data and are ignored by
        /// non-LCD interfaces. The sensor list is created before ProcessDisplayInfo so that
        /// overrides, and AddSensorDisplayInfo, can append to it. IP interfaces read address data;
        /// all others read zones and flags.
        /// </summary>
        protected virtual void ProcesOptionLineFromNbt(DoipTable doipTable, string[] sets, int version, bool fixAudioZoneLoad = false)
        {
            if (sets[1].Equals("d") || sets[1].Equals("l"))
            {
                if (!IsLCDTP()) return;

                if (mSensorDisplayInfo == null) mSensorDisplayInfo = new List<LcdInfo>();
                ProcessDisplayInfo(sets);
            }
            else if (IsIPInterface()) ProcessIPInfo(sets);
            else ProcessStandardOptions(sets, fixAudioZoneLoad);
        }

        /// <summary>
        /// Accepts "o;aud;sens;opts", which sets the RGB zone to 0, or "o;aud;sens;rgb;opts", the
        /// form GetOptionLine writes. With fixAudioZoneLoad the audio field packs the module in the
        /// low byte and the zone in the next byte, and it is rewritten as a lookup key: 515
        /// (0x0203) gives module 3, zone 2.
        /// </summary>
        protected virtual void ProcessStandardOptions(string[] sets, bool fixAudioZoneLoad = false)
        {
            if (fixAudioZoneLoad)
            {
                var moduleZoneCombo = int.Parse(sets[1]);
                var moduleNr = moduleZoneCombo & 0x000000FF;
                var zone = (moduleZoneCombo & 0x0000FF00) >> 8;
                sets[1] = TTAudioZone.GenerateLookUpKey((byte)zone, moduleNr).ToString();
            }
            mAudiozone = int.Parse(sets[1]);
            mSensorzone = int.Parse(sets[2]);
            if (sets.Length == 4)
            {
                mRgbZone = 0;
                setOptions(int.Parse(sets[3]));
            }
            else
            {
                mRgbZone = int.Parse(sets[3]);
                setOptions(int.Parse(sets[4]));
            }
        }

        /// <summary>
        /// Three fields mean "o;ip;port". Otherwise the second field selects the meaning of the
        /// third: "0" sets the IP address, "1" sets the UUID, and any other value sets only the
        /// port. Example: "o;1;abc;80" stores UUID abc and port 80.
        /// </summary>
        private void ProcessIPInfo(string[] sets)
        {
            if (sets.Length == 3)
            {
                Address.IpAddress = sets[1];
                Address.IpPort = int.Parse(sets[2]);
            }
            else
            {
                if (sets[1] == "0") Address.IpAddress = sets[2];
                else if (sets[1] == "1") Address.UUID = sets[2];
                Address.IpPort = int.Parse(sets[3]);
            }
        }

        /// <summary>
        /// Numbers below 4096 have bits 8 to 15 moved up to bit 12 and above, keeping the low byte:
        /// 773 (0x0305) becomes 0x3005 (12293). Larger numbers are stored as they are. The list
        /// must already exist.
        /// </summary>
        protected virtual void AddSensorDisplayInfo(int sensNr)
        {
            if (sensNr < 4096)
            {
                int t = (sensNr & 0x0000FF00) >> 8; //= file-nr
                sensNr = (sensNr & 0x000000FF) | (t << 12);
            }
            mSensorDisplayInfo.Add(new LcdInfo(sensNr));
        }
        #endregion

        #region write to nbt

        internal virtual void WriteDisplayInfo(NbtStreamWriter stwr, DoipTable table)
        {
        }

        /// <summary>
        /// Stores the given list references; passing null turns off the refresh in CheckDisplayInfo
        /// for that list.
        /// </summary>
        public void SetDisplayInfo(List<LcdInfo> sensDisplayInfo, List<LcdInfo> audioDisplayInfo)
        {
            mSensorDisplayInfo = sensDisplayInfo;
            mAudioDisplayInfo = audioDisplayInfo;
        }

        /// <summary>
        /// The section order is fixed: header, option line, internal inputs and outputs, buttons,
        /// sensors, audio zones, then the optional buzzer and display lines. Loading code reads the
        /// same sections back.
        /// </summary>
        public override void WriteToNbt(NbtStreamWriter stwr, DoipTable table)
        {
            stwr.WriteData("I", GetKind(), Name, Address.CentralUnit, Address.Autobus, Address.AutobusAddress, mRelStart, mDimStart, mMotStart, InpStart, SensStart, -1, -1, OtherDeviceStart);
            stwr.WriteLine(GetOptionLine());
            WriteInternalInputs(stwr, table);
            WriteInternalOutputs(stwr, table);
            WriteDigInputs(stwr, table);
            WriteAnaInputs(stwr, table);
            try
            {
                WriteAudZones(stwr, table);
            }
            catch (Exception)
            {
                throw;
            }
            
            // Beep panels add one fixed buzzer entry keyed by this interface's address number
            // without its central unit.
            if (IsBeepTP()) 
                stwr.WriteLine("+" + ";" + 1.ToString() + ";" + 51.ToString() + ";" + Address.GetHashCodeNC().ToString() + ";Buzzer on " + Name);

            if (IsLCDTP()) 
                WriteDisplayInfo(stwr, table);            
        }

        /// <summary>
        /// Only interfaces with audio and sensor zones write an option line, always in the
        /// five-field form that ProcessStandardOptions reads back.
        /// </summary>
        protected virtual string GetOptionLine()
        {
            if (!HasAudSens())
                return null;

            return "o" + ";" + mAudiozone.ToString() + ";" + mSensorzone.ToString() + ";" + mRgbZone.ToString() + ";" + getOptions().ToString();            
        }

        internal virtual void WriteAudZones(NbtStreamWriter stwr, DoipTable table)
        {
        }

        internal void WriteDigInputs(NbtStreamWriter stwr, DoipTable table)
        {
            WriteDigInputs(stwr, true, true, table);
        }

        internal virtual void WriteInternalInputs(NbtStreamWriter stwr, DoipTable table)
        {
        }

        internal virtual void WriteInternalButtonFunctionSets(TTButton sw, NbtStreamWriter stwr, DoipTable table)
        {
        }

        internal virtual void WriteInternalOutputs(NbtStreamWriter stwr, DoipTable table)
        {
        }

        /// <summary>
        /// Buttons are walked by position, and null slots are skipped, so deleted inputs write
        /// nothing. The written index and InpStart + i use the position, which equals the key only
        /// while keys run from 0 without gaps.
        /// </summary>
        internal virtual void WriteDigInputs(NbtStreamWriter stwr, bool kort, bool lang, DoipTable table)
        {
            var TYPE = 52;
            {
                for (int i = 0; i < mButtons.Count; i++)
                {
                    TTButton sw = GetButtonAtIndex(i);
                    if (sw != null)
                    {
                        bool feedBack = ButtonHasFeedBack(i);
                        stwr.WriteData("+", i, TYPE, InpStart + i, sw.GetInfo(), sw.EnableButton, sw.EnableRemote, sw.IsBistable, sw.Invert, sw.EngravingTop, sw.EngravingBottom, feedBack, sw.IsInUse);
                        WriteButtonFunctionSets(sw, stwr, kort, lang);
                        WriteInternalButtonFunctionSets(sw, stwr, table);
                    }
                }
            }
        }

        /// <summary>
        /// Letters tag each set for reading back: k short, l long, and e and f for the extra short
        /// and long sets, which only bistable buttons write.
        /// </summary>
        protected void WriteButtonFunctionSets(TTButton sw, NbtStreamWriter stwr, bool kort, bool lang)
        {
            if (kort)
                WriteFncSet(sw.getSFncSet(), stwr, 'k');

            if (lang)
            {
                WriteFncSet(sw.getLFncSet(), stwr, 'l');
            }
            if (sw.IsBistable)
            {
                WriteFncSet(sw.ExtraShort, stwr, 'e');
                WriteFncSet(sw.ExtraLong, stwr, 'f');
            }
        }

        /// <summary>
        /// Sets with mFnc 30 are written rebuilt around this interface's own address number and
        /// central unit, keeping Load and Lvl, so the file reflects the current address rather than
        /// the stored one.
        /// </summary>
        protected virtual void WriteFncSet(TTFncSet fs, NbtStreamWriter stwr, char type)
        {
            if (fs.mFnc == 30)
            {
                var fncset2 = new TTFncSet((byte)30, (short)Address.GetHashCodeNC(), (byte)Address.CentralUnit, (byte)fs.Load, fs.Lvl, 0);
                fncset2.WriteToNbt(stwr, type);
            }
            else
                fs.WriteToNbt(stwr, type);
        }

        /// <summary>
        /// Each mapping entry is resolved to the table's sensor by key and written with its input
        /// index.
        /// </summary>
        internal virtual void WriteAnaInputs(NbtStreamWriter stwr, DoipTable table)
        {
            for (int i = 0; i < Sensors.Count; i++)
            {
                try
                {
                    TTSensor sens = table.Sensors[Sensors.Keys[i]];
                    WriteAnaInput(stwr, Sensors.Values[i], sens, table);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// A null sensor writes nothing; otherwise a header line with index and sensor data comes
        /// first, followed by the sensor's own lines.
        /// </summary>
        internal void WriteAnaInput(NbtStreamWriter stwr, int index, TTSensor sens, DoipTable table)
        {
            if (sens == null) return;
            var TYPE = 20;
            stwr.WriteData("+", index, TYPE, sens.mAdres.mNr, sens.Name, sens.GetSensType(), sens.ChartIndex);
            sens.WriteToNbt(stwr, table);
        }

        #endregion

        /// <summary>
        /// Empties the extra sets of every non-bistable button, matching the rule that only
        /// bistable buttons print and write them.
        /// </summary>
        public void CheckRemoveExtraFunctions()
        {
            foreach (var sw in mButtons.Values)
            {
                if (sw != null && !sw.IsBistable)
                {
                    sw.ExtraLong = new TTFncSet();
                    sw.ExtraShort = new TTFncSet();
                }
            }
        }

        public virtual bool IsValidAddress(BusAdres ba)
        {
            return true;
        }

        internal virtual void AddSerialDevicesToList(SortedList<string, List<string>> backupList, SortedList<string, List<string>> centralUnitList)
        {
        }

        /// <summary>
        /// Groups serial device types by brand without duplicates: adding brand A with type X twice
        /// leaves A mapped to one X.
        /// </summary>
        protected void AddSerialDeviceToList(TTSerialDevice serialDev, SortedList<string, List<string>> brandTypeList)
        {
            if (brandTypeList.ContainsKey(serialDev.mBrand))
            {
                if (!brandTypeList[serialDev.mBrand].Contains(serialDev.mType))
                    brandTypeList[serialDev.mBrand].Add(serialDev.mType);
            }
            else
            {
                List<string> typeList = new List<string>();
                typeList.Add(serialDev.mType);
                brandTypeList.Add(serialDev.mBrand, typeList);
            }
        }
    }
}
