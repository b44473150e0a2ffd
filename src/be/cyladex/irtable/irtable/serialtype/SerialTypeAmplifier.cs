/*
 * Models a multi-zone amplifier on top of SerialTypeAV, tracking its zones, its selectable inputs
 * and its internal sources alongside the serial codes the base class stores. Zone and input
 * numbers are set by the constructors and SetCounts, and are also picked up from the names and
 * zone numbers of codes as AddIRCode and AddRS232Code register them. GetZoneCodeFor maps zone
 * actions to code names, while the setup-string, setup-code and code-collection methods turn the
 * counts and flags into stored or sent configuration. mSourceControl decides whether internal
 * sources are driven by the amplifier itself, and that flag shapes source lists, descriptions and
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using be.cyladex.resources.Resources;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.irtable.irtable.serialtype
{
    public class SerialTypeAmplifier : SerialTypeAV
    {
        /// <summary>
        /// Zone numbers, normally 1..mZoneCount, but codes can add numbers outside that range
        /// without changing mZoneCount.
        /// </summary>
        public List<int> mAmplifiers = new List<int>();       
        /// <summary>
        /// Input number to display name, filled from "SELECT SRCn" code names and display-name
        /// edits.
        /// </summary>
        private SortedList<int, string> mInputs = new SortedList<int,string>();
        public byte mUseLink;
        public byte mAllOff;
        public byte mZoneCount;
        public byte mInternalSourceCount;
        private byte mSourceControl;
        /// <summary>
        /// Internal source number to the source-control flag that was in effect when the entry was
        /// made.
        /// </summary>
        public SortedList<int, bool> mInternalSources = new SortedList<int, bool>();

        public bool AmplifierControlsSources 
        {
            get
            {
                if (mSourceControl > 0) return true;
                else return false;
            }
            set
            {
                // Only a real change rebuilds the source list, so setting the current value keeps
                // sources added from codes.
                if (AmplifierControlsSources != value)
                {
                    if (value)
                    {
                        // Turning control on also forces the count to 8 before the rebuild, so
                        // sources 1..8 are all flagged true; turning it off keeps the count and
                        // re-flags them false.
                        mInternalSourceCount = 8; //Er kunnen er maximaal 8 in het softwarepanel
                        mSourceControl = 1;
                    }
                    else mSourceControl = 0;
                    CreateInternalSources();
                }
            }

        }

        public SortedList<int, string> GetInputs()
        {
            return mInputs;
        }

        /// <summary>
        /// Leaves one zone (number 1) and no internal sources, since mInternalSourceCount keeps its
        /// default of 0.
        /// </summary>
        public SerialTypeAmplifier(string name, CarrierType type) : base(name, type) 
        {
            mSourceControl = 0;
            mAmplifiers.Add(1);
            mZoneCount = 1; //Default minimaal één zone
            mUseLink = 0;  
            mAllOff = 0; // = NONE. Dit is wat het meest gebruikt wordt.
        }

        public SerialTypeAmplifier(string name, string protocolAsString, byte serial, byte baud, byte links, byte alloff, byte resend, byte zoneCount, byte sourceCount, byte sourceControl, byte queryCount, byte receiveCodeCount, bool cyladex, byte recstart, byte recstop)
        : base(name, protocolAsString, serial, baud, resend, queryCount, receiveCodeCount, cyladex, recstart, recstop)
        {
            mZoneCount = zoneCount;
            mInternalSourceCount = sourceCount;
            // Zones are numbered from 1, so zoneCount 3 gives [1, 2, 3]; the field starts empty,
            // so nothing is duplicated.
            for (int i = 1; i <= zoneCount; i++) mAmplifiers.Add(i);    
            mSourceControl = sourceControl;
            mUseLink = links;
            mAllOff = alloff;
            CreateInternalSources();
        }

        public SerialTypeAmplifier(string name, string protocolAsString, string portNr, byte driver, byte option, byte zoneCount, byte sourceCount, byte sourceControl, byte queryCount, byte receiveCodeCount, bool cyladex, byte[] strRecstart, byte[] strRecstop)
            : base(name, protocolAsString, portNr, driver, option, queryCount,receiveCodeCount, cyladex, strRecstart, strRecstop)
        {
            mZoneCount = zoneCount;
            mInternalSourceCount = sourceCount;
            mSourceControl = sourceControl;
            for (int i = 1; i <= mZoneCount; i++) mAmplifiers.Add(i);
            CreateInternalSources();
        }

        /// <summary>
        /// Replaces every entry with keys 1..mInternalSourceCount, each flagged with the current
        /// control setting; for example, count 3 with control on gives {1:true, 2:true, 3:true}.
        /// </summary>
        private void CreateInternalSources()
        {
            mInternalSources.Clear();
            for (int i = 0; i < mInternalSourceCount; i++) mInternalSources.Add(i + 1, AmplifierControlsSources);
        }

        /// <summary>
        /// Rebuilds both lists from scratch, dropping any zone or source numbers that were added
        /// from codes.
        /// </summary>
        public override void SetCounts(byte ampCount, byte sourceCount, byte otherCount)
        {
            mZoneCount = ampCount;
            mInternalSourceCount = sourceCount;
            CreateAmplifiers();
            CreateInternalSources();
        }

        private void CreateAmplifiers()
        {
            mAmplifiers.Clear();
            for (int i = 0; i < mZoneCount; i++) mAmplifiers.Add(i + 1);
 
        }

        internal override SerialCode AddIRCode(SerialOutputType outputType, string name, string dispname, string device, string direction, string devNr, byte[] bytes, string volgnr)
        {
            // A name like "SELECT SRC3" registers input 3 before the code is stored; an empty
            // devNr skips zone or source registration.
            if (name.StartsWith("SELECT SRC")) CheckAddInput(name, dispname);
            if (!devNr.Equals("")) CheckAddZoneOrSource(devNr, device);
            return base.AddIRCode(outputType, name, dispname, device, direction, devNr, bytes, volgnr);
       
        }
   
        internal override void AddRS232Code(string name, string dispname, string DeviceType, string direction, string volgNr, string znNr, string dataencoding, string p1, string p2, string p3, string p4, string p5, string lengte, byte[] Codebytes)
        {

            if (name.StartsWith("SELECT SRC")) CheckAddInput(name, dispname);
            // Only transmitted codes register zone or source numbers; received codes with a zone
            // number leave the lists untouched.
            if (direction.Equals("SND")) // Alleen path bij TX codes
            {
                if (!znNr.Equals(""))  CheckAddZoneOrSource(znNr, DeviceType); 
            }
            base.AddRS232Code(name, dispname, DeviceType, direction, volgNr, znNr, dataencoding, p1, p2, p3, p4, p5, lengte, Codebytes); 
        }

        private void CheckAddInput(string name, string dispname)
        {
            try
            {
                // "SELECT SRC" is exactly 10 characters, so Substring(10) is the numeric suffix;
                // "SELECT SRC12" gives 12, and an empty or non-numeric suffix throws the
                // FormatException caught below.
                if (!mInputs.Keys.Contains(int.Parse(name.Substring(10))))
                {
                    mInputs.Add(int.Parse(name.Substring(10)), dispname);
                    int key = int.Parse(name.Substring(10));
                    // An existing source entry keeps its flag; only new keys take the current
                    // control setting.
                    if (!mInternalSources.ContainsKey(key))
                    {
                        //Deze optie geeft aan of de bron interne bronnen stuurt of niet
                        if (AmplifierControlsSources) mInternalSources.Add(key, true);
                        else mInternalSources.Add(key, false);
                    }
                }
            }
            catch (FormatException)
            {
                //Just don't add it. Nothing to be done.
            }
        }
        
        private void CheckAddZoneOrSource(string number, string deviceType)
        {
            try
            {
                // A non-numeric number skips registration through the catch; device types other
                // than "AMP" and "SRC" are ignored.
                int nr = int.Parse(number);
                if (deviceType.Equals("AMP"))
                {
                    if (!mAmplifiers.Contains(nr)) mAmplifiers.Add(nr);
                }
                else if (deviceType.Equals("SRC"))
                {
                    // Sources found through codes are always flagged false, whatever the control
                    // setting.
                    if (!mInternalSources.Keys.Contains(nr)) mInternalSources.Add(nr, false);
                }
            }
            catch (FormatException)
            {
                //Just don't add it. Nothing to be done.
            }
        }
      
        /// <summary>
        /// Returns null when there are no zones, when the action is not listed, or when no code
        /// with the mapped name exists for that zone.
        /// </summary>
        public SerialCode GetZoneCodeFor(Actions functie, int zonenr, bool zeroBased)
        {
            if (mZoneCount > 0)
            {
                switch (functie)
                {
                    case (Actions.ZONE_OFF):
                        return GetSerialCode("SYSTEM OFF", zonenr, zeroBased);

                    case (Actions.ALL_OFF):
                        return GetSerialCode("ALL ZONES OFF", zonenr, zeroBased);

                    case (Actions.ZONE_ON):
                        return GetSerialCode("SYSTEM ON", zonenr, zeroBased);

                    case (Actions.ZONE_SOURCE_1):
                        return GetSerialCode("SELECT SRC1", zonenr, zeroBased);

                    case (Actions.ZONE_SOURCE_2):
                        return GetSerialCode("SELECT SRC2", zonenr, zeroBased);

                    case (Actions.ZONE_SOURCE_3):
                        return GetSerialCode("SELECT SRC3", zonenr, zeroBased);

                    case (Actions.ZONE_SOURCE_4):
                        return GetSerialCode("SELECT SRC4", zonenr, zeroBased);

                    case (Actions.ZONE_SOURCE_5):
                        return GetSerialCode("SELECT SRC5", zonenr, zeroBased);

                    case (Actions.ZONE_SOURCE_6):
                        return GetSerialCode("SELECT SRC6", zonenr, zeroBased);

                    case (Actions.ZONE_SOURCE_7):
                        return GetSerialCode("SELECT SRC7", zonenr, zeroBased);

                    case (Actions.ZONE_SOURCE_8):
                        return GetSerialCode("SELECT SRC8", zonenr, zeroBased);
           
                    case (Actions.ZONE_VOLUME_DOWN):
                        // Falls back from the plain name to the START and then the STOP variant,
                        // returning the first one found or null.
                        SerialCode volumeDownCode = GetSerialCode("VOLUME DOWN", zonenr, zeroBased);
                        if (volumeDownCode == null) volumeDownCode = GetSerialCode("VOLUME DOWN START", zonenr, zeroBased);
                        if (volumeDownCode == null) volumeDownCode = GetSerialCode("VOLUME DOWN STOP", zonenr, zeroBased);
                        return volumeDownCode;

                    case (Actions.ZONE_VOLUME_UP):
                        SerialCode volumeUpCode = GetSerialCode("VOLUME UP", zonenr, zeroBased);
                        if (volumeUpCode == null) volumeUpCode = GetSerialCode("VOLUME UP START", zonenr, zeroBased);
                        if (volumeUpCode == null) volumeUpCode = GetSerialCode("VOLUME UP STOP", zonenr, zeroBased);
                        return volumeUpCode;

                    case (Actions.ZONE_VOLUME_TO):
                        SerialCode volumeSetCode = null;
                        // Tries "VOLUME SET 0" up to "VOLUME SET 100" and returns the first one
                        // present; if all 101 lookups fail, the last result is null.
                        for (int i = 0; i <= 100; i++)
                        {
                            volumeSetCode = GetSerialCode("VOLUME SET " + i, zonenr, zeroBased);
                            if (volumeSetCode != null) return volumeSetCode;
                        }
                        return volumeSetCode;

                    case (Actions.ZONE_VOLUME_MUTE):
                        return GetSerialCode("MUTE", zonenr, zeroBased);
                }
            }
            return null;
        }

        public override SerialCode GetSourceCodeForAction(Actions prosoftaction, int sourceNr, bool zeroBased)
        {
            // Without internal sources no source action can resolve, so the base lookup is
            // skipped.
            if  (mInternalSources.Count > 0) return GetCodeForSourceAction(prosoftaction, sourceNr, zeroBased);  
            else return null;
        }

        protected override string GetDeviceType()
        {
            return "AMP";
        }

        protected override string GetSetupStringCounts()
        {
            // IP leaves the third field empty, while other carriers write 0: 4 zones, 8 sources
            // and control on give "4;8;;1" over IP and "4;8;0;1" otherwise.
            if (this.CarrierType == CarrierType.IP) return mZoneCount + ";" + mInternalSourceCount + ";;" + mSourceControl;
            else return mZoneCount + ";" + mInternalSourceCount + ";" + 0 + ";" + mSourceControl;
        }

        protected override string GetSetupStringCommunication()
        {
            switch (CarrierType)
            {
                case CarrierType.RS232:
                case CarrierType.RS232_WithTiming: 
                case CarrierType.RS232_Contact:
                    //Backward compatibiliteit voor bestaande database
                    return ((byte)4) + ";" + mBaudRate + ";" + mUseLink + ";" + mAllOff + ";" + mResendCycles + ";" +  0;     
            }
            return base.GetSetupStringCommunication();
        }

        /// <summary>
        /// Selects codes whose zone or source number lies beyond the current counts; lowering zones
        /// from 4 to 2 selects the AMP codes of zones 3 and 4.
        /// </summary>
        protected override List<SerialCode> GetCodesToDelete()
        {
            List<SerialCode> del = new List<SerialCode>(); 
            foreach (SerialCode code in mSerialCodes)
            {
                if (code.mDevType == "AMP" && code.mZoneSourceNr > mZoneCount) del.Add(code);
                else if (code.mDevType == "SRC" && code.mZoneSourceNr > mInternalSourceCount) del.Add(code);
            }
            return del;
        }

      public override object Clone()
      {
          // This constructor seeds zone 1, so the collections are cleared before copying to avoid
          // a stray entry.
          SerialTypeAmplifier myClone = new SerialTypeAmplifier(mName, CarrierType);
          // Base properties are copied first, then the amplifier-specific fields are overwritten
          // on the clone.
          AddPropertiesToClone(myClone);
          myClone.mAmplifiers.Clear();
          myClone.mInternalSources.Clear();
          myClone.mInputs.Clear();
          myClone.mAllOff = mAllOff;
          foreach (int i in mAmplifiers) myClone.mAmplifiers.Add(i);
          foreach (KeyValuePair<int, string> kv in mInputs) myClone.mInputs.Add(kv.Key, kv.Value);
          myClone.mSourceControl = mSourceControl;
          foreach (KeyValuePair<int, bool> kv in mInternalSources) myClone.mInternalSources.Add(kv.Key, kv.Value);
          myClone.mUseLink = mUseLink;
          myClone.mZoneCount = mZoneCount;
          myClone.mInternalSourceCount = mInternalSourceCount;

          return myClone;
      }

      public override bool Equals(object obj)
      {
          try
          {
              if (!(obj is SerialTypeAmplifier)) return false;
              SerialTypeAmplifier inhoud = (SerialTypeAmplifier)obj;
              // Only the five scalar settings are compared here; zone, input and source
              // collections are not compared, and the base comparison decides the rest.
              if (!(inhoud.mUseLink == mUseLink && inhoud.mAllOff == mAllOff
                  && inhoud.mZoneCount == mZoneCount && inhoud.mInternalSourceCount == mInternalSourceCount && inhoud.mSourceControl == mSourceControl)) return false;
              return base.Equals(obj);
          }
          catch (Exception)
          {
              // Any exception during comparison counts as not equal.
              return false;
          }
      }
    
      
      /// <summary>
      /// Returns true only when at least one other code was renamed; the edited code itself does
      /// not count.
      /// </summary>
      public override bool SetDisplayNameForCode(SerialCode code, string displayName)
      {
          base.SetDisplayNameForCode(code, displayName);
          bool oneChanged = false;
          if (code.mDevType == "AMP")
          {
              //Set it for identical names
              foreach (SerialCode c in mSerialCodes)
              {
                  if (c != code)
                  {
                      if (c.mName.Equals(code.mName))
                      {
                          c.SetDisplayName(displayName);
                          oneChanged = true;
                      }
                  }
              }
              if (code.mName.StartsWith("SELECT SRC"))
              {
                  // Updates or adds the mInputs entry for each digit 1 to 8 that appears in the
                  // name; "SELECT SRC3" updates key 3.
                  for (int i = 1; i <= 8; i++) if (code.mName.Contains("" + i)) //just contains 1 to 8
                      {
                          if (!mInputs.ContainsKey(i)) mInputs.Add(i, displayName); else mInputs[i] = displayName;
                      }
              }
          }
          return oneChanged;
      }

      public override string GetDefaultDisplayNameForCode(SerialCode code)
      {
          if (code.mName.StartsWith("SELECT SRC"))
          {
              // Prefers a non-blank display name already given to another code with the same name,
              // for example the same source in another zone.
              foreach (SerialCode c in mSerialCodes)
              {
                  if (c != code && c.mName.Equals(code.mName))
                      if (c.DispName != null && !c.DispName.Trim().Equals("")) return c.DispName;
              }
              // Otherwise the first digit 1 to 8 found in the name gives "Source n"; a name
              // without such a digit falls through to the base default.
              for (int i = 1; i <= 8; i++) if (code.mName.Contains("" + i)) //just contains 1 to 8
                      return "Source " + i;
          }
          return base.GetDefaultDisplayNameForCode(code);
      }

      public ZoneLinkType GetLinkType()
      {
          // The brand checks come first; a generic multi-zone link applies only when none match
          // and there is more than one zone.
          if (IsNuvoPX) return ZoneLinkType.NUVO_PX;
          else if (IsDenonHeos) return ZoneLinkType.DENON_HEOS;
          else if (IsSonos) return ZoneLinkType.SONOS;
          else if (IsBose) return ZoneLinkType.BOSE;
          else if (mZoneCount > 1) return ZoneLinkType.MULTI_ZONE;
          else return ZoneLinkType.NONE;
      }

      public byte GetSourceControl()
      {
          return mSourceControl;
      }

      protected override IEnumerable<string> GetTypeSpecificDescriptionLines()
      {
          // Resource strings are looked up by key from the IRSoftRes resource set in the
          // ProsoftNames assembly.
          ResourceManager resourceManager = new ResourceManager(typeof(ProsoftNames).Namespace + ".IRSoftRes", typeof(ProsoftNames).Assembly);
          List<string> l = new List<string>();
          if (AmplifierControlsSources)
              l.Add(resourceManager.GetString("Type_amplifier_SC"));
          else
              l.Add(resourceManager.GetString("Type_amplifier"));
          l.Add(string.Format(resourceManager.GetString("zone_count"), mZoneCount));
          // Counts the inputs discovered from codes, not mInternalSourceCount.
          l.Add(string.Format(resourceManager.GetString("input_count"), GetInputs().Count));
          // The internal source count is listed only when sources are not under amplifier control.
          if (AmplifierControlsSources == false && mInternalSourceCount > 0)
              l.Add(string.Format(resourceManager.GetString("internalsource_count"), mInternalSourceCount));
          return l;
      }

      public override int GetCodeCountForPollingCode()
      {
          // One polling code per zone.
          return mZoneCount;
      }

      public override ByteCode GetRS232SetupCode()
      {
          // Overwrites positions 2, 3, 6 and 7 of the base setup code with the link, all-off,
          // zone-count and source-control bytes.
          ByteCode code = base.GetRS232SetupCode();
          code.Code[2] = mUseLink;
          code.Code[3] = mAllOff;
          code.Code[6] = mZoneCount;
          code.Code[7] = GetSourceControl();
          return code;
      }

        public override List<CodeCollection> GetCodeCollectionList()
        {
            ResourceManager resourceManager = new ResourceManager(typeof(ProsoftNames).Namespace + ".IRSoftRes", typeof(ProsoftNames).Assembly);
            List<CodeCollection> ChannelList = new List<CodeCollection>();
            // One collection per zone, named from the "Amplifier_nr" resource and numbered
            // 1..mZoneCount.
            for (int i = 1; i <= mZoneCount; i++)
            {
                CodeCollection col = new CodeCollection(string.Format(resourceManager.GetString("Amplifier_nr"), i), i);
                ChannelList.Add(col);
                // An all-off entry appears only when mAllOff is non-zero, where 0 means no
                // all-off.
                if (mAllOff != 0) col.AddCodeDescription("ALL ZONES OFF", "AMP");
                foreach (string functiename in SerialLibrary.GetAmplifierActions(AmplifierControlsSources).Values) col.AddCodeDescription(functiename, "AMP");
                if (this.CarrierType == CarrierType.IP)
                {
                    // IP carriers offer all 101 fixed volume levels, the names that the
                    // ZONE_VOLUME_TO scan in GetZoneCodeFor searches.
                    for (int j = 0; j <= 100; j++) col.AddCodeDescription("VOLUME SET " + j, "AMP");       
                }
            }
            // Separate source collections are added only when the amplifier does not control its
            // sources.
            if (!AmplifierControlsSources) ChannelList.AddRange(GetSourceCodeCollectionList(mInternalSourceCount));
            return ChannelList;
        }

    }

 }
