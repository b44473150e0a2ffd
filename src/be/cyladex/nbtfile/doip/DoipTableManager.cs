/*
 * Keeps a DoipTable project up to date by adding curves, groups, dimmers, audio sources, audio
 * zones and other devices to the table's dictionaries, keyed by each object's hash code. Objects
 * arriving with Load -1 first get a free load from a GetNextFree helper for their kind. Audio
 * sources travel one of two paths. The public AddAudioSources registers each source through
 * AddSource. The private chain first copies sources from another device, then fills in missing
 * internal inputs, and finally appends everything to the device in slot order. Replacing DoipTable
 * raises preview and changed notifications around its before and after hooks, and
 * CleanProjectSpecificData strips installation data before a table is exported as a template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.users;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using MetaData = be.cyladex.nbtbase.MetaData;

namespace be.cyladex.nbtfile.doip
{
	public partial class DoipTableManager :IDoipTableManager, INotifyPropertyChanged, IDisposable
	{ 

		/// <summary>
		/// Backing field for DoipTable; most methods below dereference it without a null check, so
		/// a table must be assigned before they are called.
		/// </summary>
		private DoipTable _doipTable;

		public DoipTable DoipTable
		{
			get { return _doipTable; }
			set
			{
				// Assigning the same instance returns early, so no hooks or notifications run.
				if (_doipTable == value) return;
				// The order is fixed: the before hook and the preview event still see the old
				// table, and the after hook and PropertyChanged see the new one.
				BeforeDoipTableChange();
				FirePreviewPropertyChanged("DoipTable", _doipTable, value);
				_doipTable = value;
				AfterDoipTableChange();
				FirePropertyChanged("DoipTable");
			}
		}

		public ILampTypeService LampTypeService { get; private set; }

		public ICurveTypeService CurveTypeService { get; private set; }

		public ICoolingSystemTypeService CoolingSystemTypeService { get; private set; }

		public IHeatingSystemTypeService HeatingSystemTypeService { get; private set; }

		public ITdsInterfaceService TdsInterfaceService { get; private set; }

		public IExternalHvacSensorIdConverterService ExternalHvacSensorIdConverterService { get; private set; }

		/// <summary>
		/// Passes null for every repository. Each service then gets a null repository, except the
		/// HVAC sensor converter, which falls back to a new
		/// ExternalHvacSensorIdConverterRepository.
		/// </summary>
		public DoipTableManager() : this(null, null,  null, null, null, null) {}

		public DoipTableManager(ICurveTypeRepository curveTypeRespository, ILampTypeRepository lampTypeRepository, IHeatingSystemTypeRepository heatingSystemTypeRepository, ICoolingSystemTypeRepository coolingSystemTypeRepository, ITdsInterfaceRepository tdsInterfaceRepository, IExternalHvacSensorIdConverterRepository externalHvacSensorIdConverterRepository)
		{
			CoolingSystemTypeService = new CoolingSystemTypeService(coolingSystemTypeRepository);
			HeatingSystemTypeService = new HeatingSystemTypeService(heatingSystemTypeRepository);
			LampTypeService = new LampTypeService(lampTypeRepository);
			CurveTypeService = new CurveTypeService(curveTypeRespository);
			TdsInterfaceService = new TdsInterfaceService(tdsInterfaceRepository);
			ExternalHvacSensorIdConverterService = externalHvacSensorIdConverterRepository != null ? new ExternalHvacSensorIdConverterService(externalHvacSensorIdConverterRepository) : new ExternalHvacSensorIdConverterService(new ExternalHvacSensorIdConverterRepository());
			// The manager stays subscribed to DoipEventBroadCast.PropertyChanged for as long as
			// this handler is attached.
			DoipEventBroadCast.PropertyChanged += DoipEventBroadCast_PropertyChanged;
		}
		/// <summary>
		/// Load -1 marks an unassigned function. Storing by indexer rather than Add means adding
		/// the same object again overwrites its entry instead of throwing.
		/// </summary>
		public TTDaylightSinusCurveFunction AddDaylightCurveFunctionToProject(TTDaylightSinusCurveFunction ctcFunction)
		{
			if (ctcFunction.Load == -1) ctcFunction.Load = GetNextFreeCTCFunctionLoad(ctcFunction);
			DoipTable.daylightCurves[ctcFunction.GetHashCode()] = ctcFunction;
			return ctcFunction;
		}
		private bool _ignorePresetChangeEvents = false;
	
		/// <summary>
		/// Reuses the first daylight curve on the set's central, or creates one when that central
		/// has none yet.
		/// </summary>
		public TTDaylightSinusCurveFunction AddTunableWhiteFunctionSetToDayLightCurve(TTFncSet functionSet)
        {
            TTDaylightSinusCurveFunction curve = DoipTable.daylightCurves.Select(x => x.Value).FirstOrDefault(x => x.Centrale == functionSet.Centrale);
            if (curve == null)
                curve = CreateDayLightCurveFunction(functionSet.Centrale);
            return AddTunableWhiteFunctionSetToDayLightCurve(functionSet, curve);
        }

        private TTDaylightSinusCurveFunction AddTunableWhiteFunctionSetToDayLightCurve(TTFncSet functionSet, TTDaylightSinusCurveFunction curve)
        {
            // A set matches when its Centrale, Load and mFnc are all equal; any match is removed
            // so the new set replaces it.
            TTFncSet fset = curve.TunableWhiteFunctions.FirstOrDefault(x => x.Centrale == functionSet.Centrale && x.Load == functionSet.Load && x.mFnc == functionSet.mFnc);
            if (fset != null) curve.TunableWhiteFunctions.Remove(fset);//control duplicates
            // Tags the set with type 't' before storing it in the curve.
            functionSet.NbtType = 't';
            curve.TunableWhiteFunctions.Add(functionSet);
            return curve;
        }

		/// <summary>
        /// Adds the motor group to the current project.
		/// </summary>
		/// <param name="motorGroup">The motor group.</param>
		/// <returns>The motor group added to the current project datastructure.</returns>
		public TTMotorGroup AddMotorGroupToProject(TTMotorGroup motorGroup)
		{
			// Same pattern as the other Add...ToProject methods: assign a free load when Load is
			// -1, then store the group under its hash code.
			if (motorGroup.Load == -1) motorGroup.Load = GetNextFreeMotorGroupFunctionLoad(motorGroup);
			DoipTable.motorGroups[motorGroup.GetHashCode()] = motorGroup;
            return motorGroup;
		}

		/// <summary>
        /// Adds the rgb group to the current project.
		/// </summary>
		/// <param name="rgbDimmerGroup">The rgb dimmer group.</param>
		/// <returns>The rgb dimmer group added to the current project datastructure.</returns>
        public TTRgbDimmerGroup AddRgbGroupToProject(TTRgbDimmerGroup rgbDimmerGroup)
		{
			if (rgbDimmerGroup.Load == -1) rgbDimmerGroup.Load = GetNextFreeRgbGroupFunctionLoad(rgbDimmerGroup);
			DoipTable.rgbGroups[rgbDimmerGroup.GetHashCode()] = rgbDimmerGroup;
            return rgbDimmerGroup;
        }
	
		//CLC functions
		public TTCLCFunction AddCLCFunctionToProject(TTCLCFunction clcFunction)
		{
			if (clcFunction.Load == -1) clcFunction.Load = GetNextFreeCLCFunctionLoad(clcFunction);
			DoipTable.clcFunctions[clcFunction.GetHashCode()] = clcFunction;
            return clcFunction;
		}

		//TC dimmer	

		public TTBasicTcDimmer AddBasicTcDimmerToProject(TTBasicTcDimmer basicTcDimmer)
		{
			// Unassigned dimmers take the first of the single address returned by
			// DoipTable.GetNextFunctionAdresses for their central.
			if (basicTcDimmer.Load == -1) basicTcDimmer.Load = DoipTable.GetNextFunctionAdresses(220, basicTcDimmer.Centrale, 1, true).First();
			// tcDimmers holds the base dimmer type, so the basic dimmer is stored through a
			// TTCDimmerBase cast.
			DoipTable.tcDimmers[basicTcDimmer.GetHashCode()] = (TTCDimmerBase)basicTcDimmer;
            return basicTcDimmer;
		}
		
		/// <summary>
		/// Creates one audio source and records it in four places: DoipTable.Audsources, the
		/// interface's mAudSources, the last device of serialOutput, and the matching zone inputs.
		/// input selects which mInputs slot of each zone is updated.
		/// </summary>
		private TTAudioSource AddSource(AVSoftInterface audioInterface, bool sourceControl, bool internalSource, int nrondev, int input, SerialBrand serialBrand, SerialType serialType, SerialOutput serialOutput, string sname, string outputPrefix)
		{
			int newLoad = GetNextFreeAudioSourceLoad(audioInterface);
			// nrondev -1 means no device number was given, so the source load doubles as its
			// number on the device.
			if (nrondev == -1) nrondev = newLoad;
			if (string.IsNullOrEmpty(sname))
			{
				// Example: prefix "Out1", load 5, brand "BrandX" and type "Amp" give "Out1:
				// 5-BrandX Amp" (18 characters). Longer names are cut to 20 characters.
				sname = outputPrefix + ": " + newLoad.ToString() + "-" + serialBrand.mName + " " + serialType.mName;
				if (sname.Length > 20)
					sname = sname.Substring(0, 20);
			}
			var source = new TTAudioSource(sname, newLoad, audioInterface.Address.CentralUnit, sourceControl, internalSource, nrondev, serialBrand.mName, serialType.mName);
			DoipTable.Audsources.Add(source.GetHashCode(), source);
			// Only the first source added to an interface sets AudSourceStart.
			if (audioInterface.AudSourceStart == -1) audioInterface.AudSourceStart = newLoad;
			// The value is the source's position on the interface, namely the count before adding,
			// so the first source gets 0.
			audioInterface.mAudSources.Add(source.GetHashCode(), audioInterface.mAudSources.Count);
			// The source is attached to the last device of the output, so that device must already
			// be in mDevices; an empty list makes the index -1 and throws.
			serialOutput.mDevices[serialOutput.mDevices.Count - 1].mSources.Add(source.GetHashCode());
			// Only internal sources, or controlled sources of any type but the built-in uncontrolled
			// source, are wired into zone inputs. Uncontrolled sources are registered but never
			// shown as available inputs.
			if (source.mInternal || (source.mControlled && serialType.mDriver != DedicatedDriver.UNCONTROLLED_SOURCE))
			{
				// Only zones that belong to the device are updated. The uncontrolled path passes
				// input -1, but such a source is neither internal nor controlled, so this loop
				// never runs with that index.
				for (var j = 0; j < audioInterface.mAudZones.Count; j++)
				{
					if (serialOutput.mDevices[serialOutput.mDevices.Count - 1].mZones.Contains(audioInterface.mAudZones.Keys[j]))
					{
						DoipTable.audiozones[audioInterface.mAudZones.Keys[j]].mInputs[input].Available = true;
						DoipTable.audiozones[audioInterface.mAudZones.Keys[j]].mInputs[input].Nr = (short)source.Load;
						DoipTable.audiozones[audioInterface.mAudZones.Keys[j]].mInputs[input].CentralNr = (byte)source.Centrale;
					}
				}
			}
			return source;
		}

		/// <summary>
		/// Validates the arguments, then dispatches on the serial type and returns the sources
		/// created. A type matching none of the branches yields an empty list.
		/// </summary>
		public IList<TTAudioSource> AddAudioSources(AVSoftInterface audioInterface, SerialBrand serialBrand, SerialTypeAV serialType, SerialOutput serialOutput, string outputPrefix)
		{
			if (audioInterface == null) throw new ArgumentNullException("audioInterface");
			if (serialBrand == null) throw new ArgumentNullException("serialBrand");
			if (serialType == null) throw new ArgumentNullException("serialType");
			if (serialOutput == null) throw new ArgumentNullException("serialOutput");

			var list = new List<TTAudioSource>();
			if (serialType.mDriver == DedicatedDriver.UNCONTROLLED_SOURCE)
			{
				// An uncontrolled device gets one uncontrolled, non-internal source named
				// "uncontr", and its number on the device defaults to its load.
				var sname = "uncontr";
				TTAudioSource target = AddSource(audioInterface, false, false, -1, -1, serialBrand, serialType, serialOutput, sname, outputPrefix);
				list.Add(target);
			}
			else if (serialType as SerialTypeAmplifier != null)
			{
				var serType = (SerialTypeAmplifier)serialType;
				//first do internal sources
				for (int i = 0; i < serType.mInternalSourceCount && i < serType.GetInputs().Count; i++)
				{
					// The value in mInternalSources is the controlled flag, and the key is the
					// source's number on the device.
					var sc = serType.mInternalSources.Values[i];
					var internalSource = true;
					int numberOnDevice = 0;
                    numberOnDevice = serType.mInternalSources.Keys[i];
					var sname = "";
					var use = false;
					if (internalSource)
					{
						// An input label is used as the source name only when it does not parse as
						// an integer. For example, "TV" becomes the name, while "3" leaves the
						// name empty so AddSource generates one.
						try
						{
							int.Parse(serType.GetInputs().Values[i]);						    
						}
						catch (Exception)
						{
							use = true;		
						    
						}
					}
					if (use)
						sname = serType.GetInputs().Values[i];

					TTAudioSource target = AddSource(audioInterface, sc, internalSource, numberOnDevice, i, serialBrand, serialType, serialOutput, sname, outputPrefix);
					list.Add(target);
				}
			}
			else if (serialType as SerialTypeSource != null)
			{
				var serType = (SerialTypeSource)serialType;
				// Each source number comes from mSources, and the empty name makes AddSource
				// generate the name.
				for (int i = 0; i < serType.mSourceCount; i++)
				{
					var nrondev = serType.mSources[i];
					TTAudioSource target = AddSource(audioInterface, false, false, nrondev, i, serialBrand, serialType, serialOutput, "", outputPrefix);
					list.Add(target);
				}
			}
			return list;
		}

		/// <summary>
		/// Creates one internal source for a template input. Template keys are 1-based, so key 3
		/// maps to slot 2, which serves as the mAudSources position, the temp-table key and the
		/// zone input index.
		/// </summary>
		private void AddAudioSources(string sourceName,TTSerialDevice serialDevice, AVSoftInterface inputInterface, SerialTypeAmplifier serialTypeAv, KeyValuePair<int, string> templateSource, IDictionary<int, int> serialDeviceSourceTempTable)
		{
			bool sc;
			// Template keys that are not internal sources are skipped. For keys that are, the
			// controlled flag is read from the same lookup.
			if (!serialTypeAv.mInternalSources.TryGetValue(templateSource.Key, out sc)) return;
			var i = templateSource.Key - 1;
			var newLoad = GetNextFreeAudioSourceLoad(inputInterface);
			var source = new TTAudioSource(sourceName, newLoad, inputInterface.Address.CentralUnit, sc, true, templateSource.Key, serialDevice.mBrand, serialDevice.mType);
			DoipTable.Audsources.Add(source.GetHashCode(), source);
			inputInterface.mAudSources.Add(source.GetHashCode(),i);
			if (inputInterface.AudSourceStart == -1) inputInterface.AudSourceStart = newLoad;
			
			
			serialDeviceSourceTempTable[i] = source.GetHashCode();  

			// Unlike AddSource, any controlled source is wired into zone inputs here, with no
			// driver check.
			if (source.mInternal || source.mControlled)
				for (var j = 0; j < inputInterface.mAudZones.Count; j++)
				{
					if (serialDevice.mZones.Contains(inputInterface.mAudZones.Keys[j]))
					{
						DoipTable.audiozones[inputInterface.mAudZones.Keys[j]].mInputs[i].Available = true;
						DoipTable.audiozones[inputInterface.mAudZones.Keys[j]].mInputs[i].Nr = (short)source.Load;
						DoipTable.audiozones[inputInterface.mAudZones.Keys[j]].mInputs[i].CentralNr = (byte)source.Centrale;
					}
				}
		}

		/// <summary>
		/// Looks up the display name for the template input, then delegates to the overload that
		/// builds the source.
		/// </summary>
		private void AddAudioSources(TTSerialDevice serialDevice, AVSoftInterface inputInterface, SerialTypeAmplifier serialTypeAv, KeyValuePair<int, string> templateSource, IDictionary<int,int> serialDeviceSourceTempTable)			{
			if (
				!serialTypeAv.mInternalSources.ContainsKey(templateSource.Key)) return;

			var sourceName = GetAudioSourceName(serialDevice,templateSource);	     

			AddAudioSources(sourceName, serialDevice, inputInterface, serialTypeAv, templateSource, serialDeviceSourceTempTable);						
		}

		/// <summary>
		/// Adds internal sources for template inputs that no existing or already copied source
		/// covers. Returns at once for non-amplifier types, since the caller passes a failed cast
		/// as null.
		/// </summary>
		private void AddAudioSources(TTSerialDevice serialDevice, AVSoftInterface inputInterface, SerialTypeAmplifier serialTypeAv, IDictionary<int, int> serialDeviceSourceTempTable)
		{
			if (serialTypeAv == null) return;
            // Combines the device's own source keys with those collected in the temp table,
            // keeping only keys still present in Audsources.
            var currentSources = serialDevice.mSources.Union(serialDeviceSourceTempTable.Select(x => x.Value).ToList()).Where(currentSourceKey => DoipTable.Audsources.ContainsKey(currentSourceKey)).Select(currentSourceKey => new { currentSourceKey, currentSource = DoipTable.Audsources[currentSourceKey] }).Select(a => a.currentSource).ToList();
			// Example: with mInternalSourceCount 4, input keys 1 to 6 and an existing source whose
			// mNrOnDev is 2, the templates are keys 1, 3 and 4 in that order.
			var templates = serialTypeAv.GetInputs().Where(template => !currentSources.Any(x => x.mNrOnDev == template.Key)).Where(template => template.Key <= serialTypeAv.mInternalSourceCount).OrderBy(template => template.Key).ToList();

			foreach (var templateSource in templates)
			  AddAudioSources(serialDevice, inputInterface, serialTypeAv, templateSource, serialDeviceSourceTempTable);			
		}

		/// <summary>
		/// The temp table maps a slot position to a source hash code. Copying must run first so
		/// that copied sources claim their slots and are excluded from the templates added next.
		/// </summary>
		private void AddAudioSources(TTSerialDevice serialDevice, AVSoftInterface inputInterface, SerialTypeAV serialType, SerialBrand serialBrand)
		{
			IDictionary<int, int> serialDeviceSourceTempTable = new Dictionary<int, int>();
			//copy audio sources from other device = among other input signals of TC fan
			CopyToAudioSourcesOfAudioIpDevice(serialDevice, inputInterface, serialType as SerialTypeAmplifier, serialBrand, serialDeviceSourceTempTable);
			//add remaining sources
			AddAudioSources(serialDevice, inputInterface, serialType as SerialTypeAmplifier, serialDeviceSourceTempTable);		
			//sort sources and add
			AddAudioSourcesSortedToSerialDevice(serialDevice, serialDeviceSourceTempTable);	
		}

		/// <summary>
		/// Sorting by slot makes mSources follow the input order no matter the order in which
		/// sources were created. Keys are appended to whatever mSources already holds.
		/// </summary>
		private void AddAudioSourcesSortedToSerialDevice(TTSerialDevice serialDevice, IDictionary<int, int> serialDeviceSourceTempTable)
		{
			var sortedAudioSources = serialDeviceSourceTempTable.OrderBy(x => x.Key).Select(x => x.Value).ToArray();			
			foreach (var sourceKey in sortedAudioSources)		
				serialDevice.mSources.Add(sourceKey);			
		}

		/// <summary>
		/// Only amplifier types get zones, one per mZoneCount; any other type returns an empty
		/// list.
		/// </summary>
		public IList<TTAudioZone> AddAudioZones(AVSoftInterface audioInterface, SerialBrand serialBrand, SerialTypeAV serialType, TTSerialDevice serialDevice)
		{
			if (audioInterface == null) throw new ArgumentNullException("audioInterface");
			if (serialBrand == null) throw new ArgumentNullException("serialBrand");
			if (serialType == null) throw new ArgumentNullException("serialType");
			if (serialDevice == null) throw new ArgumentNullException("serialDevice");

			var list = new List<TTAudioZone>();
			if (serialType as SerialTypeAmplifier != null)
			{
				for (int i = 0; i < ((SerialTypeAmplifier)serialType).mZoneCount; i++)
				{
					var zonenr = GetNextFreeAudioZoneLoad(audioInterface);
					// Example: zone load 7 on central 2 gives the name "Zone 7 on 2".
					var zone = new TTAudioZone("Zone " + zonenr.ToString() + " on " + audioInterface.Address.CentralUnit.ToString(), audioInterface.Address.CentralUnit, (short)zonenr);
					zone.mKind = TTAudioZone.kind.Volume;
					// mParam is the zone's 1-based position on the interface, while the mAudZones
					// value stored below is the 0-based count before adding.
					zone.mParam = audioInterface.mAudZones.Count + 1;
					if (audioInterface.AudZoneStart == -1) audioInterface.AudZoneStart = zonenr;
					DoipTable.audiozones.Add(zone.GetHashCode(), zone);
					audioInterface.mAudZones.Add(zone.GetHashCode(),audioInterface.mAudZones.Count);
					serialDevice.mZones.Add(zone.GetHashCode());
					list.Add(zone);
				}
			}
			// Zones are created, registered and returned in the list.
			return list;
		}

		public IList<TTOtherDevice> AddOtherDevices(InputInterface inputInterface, SerialBrand serialBrand, SerialTypeAV serialType, SerialOutput serialOutput, string prefix)
		{
			// Only SerialTypeOther produces a device; every other type yields an empty list.
			if (!(serialType is SerialTypeOther)) return new List<TTOtherDevice>();
			var cnr = inputInterface.mOtherDevs.Count + 1;
			// Example: prefix "Dev" with one existing device gives "Dev 2: BrandX Relay", cut to
			// 20 characters when longer.
			var oname = string.Format("{0} {1}: {2} {3}", prefix, cnr, serialBrand.mName, serialType.mName);
			if (oname.Length > 20)
				oname = oname.Substring(0, 20);
			var freeLoad = GetNextFreeOtherDeviceLoad(inputInterface);
			var oItem = new TTOtherDevice(oname, freeLoad, inputInterface.Address.CentralUnit);
			DoipTable.otherdevices.Add(oItem.GetHashCode(), oItem);		
			inputInterface.mOtherDevs.Add(oItem.GetHashCode(), inputInterface.mOtherDevs.Count);
			if (inputInterface.OtherDeviceStart == -1) inputInterface.OtherDeviceStart = freeLoad;
			// Links the new device to the last device entry of the output, which must already
			// exist.
			serialOutput.mDevices[serialOutput.mDevices.Count - 1].mOtherDevice = oItem.GetHashCode();
			return new List<TTOtherDevice> { oItem };
		}

	    public TTTCDimmerGroup AddTwGroupToProject(TTTCDimmerGroup twGroup)
	    {
            if (twGroup.Load == -1) twGroup.Load = GetNextFreeTwGroupFunctionLoad(twGroup);
            DoipTable.twGroups[twGroup.GetHashCode()] = twGroup;
            return twGroup;
	    }

		/// <summary>
		/// Clones a source from another interface onto the target interface and reuses the slot the
		/// original held there. Results go into the temp table so later steps treat the slot as
		/// taken.
		/// </summary>
		private void CopyAudioSource(TTAudioSource sourceAudio, AVSoftInterface targetInputInterface, TTSerialDevice targetSerialDevice, InputInterface sourceInputInterface, IDictionary<int, int> serialDeviceSourceTempTable)
		{
		    var sourceAudioKey = sourceAudio.GetHashCode();
            var inputInterfaceAudSource = sourceInputInterface.mAudSources.Where(x => x.Key == sourceAudioKey).Select(x => x.Value).FirstOrDefault();
			int? position = inputInterfaceAudSource;
			if (position == null) position = GetNextFreeAudioSourceLoad(targetInputInterface);
            
			// The clone moves to the target central and gets a fresh load, which is fetched
			// separately from the slot position.
			var audioSourceClone = (TTAudioSource)sourceAudio.Clone();
		    audioSourceClone.Centrale = (byte) targetInputInterface.Address.CentralUnit;
            
            short newAudioSourceLoad = GetNextFreeAudioSourceLoad(targetInputInterface);
		    audioSourceClone.mAdres = new TTAdres( (byte)targetInputInterface.Address.CentralUnit, 0x77, newAudioSourceLoad);
            DoipTable.Audsources.Add(audioSourceClone.GetHashCode(), audioSourceClone);
			targetInputInterface.mAudSources.Add(audioSourceClone.GetHashCode(), position.Value);
			if (targetInputInterface.AudSourceStart == -1) targetInputInterface.AudSourceStart = newAudioSourceLoad;
			serialDeviceSourceTempTable[position.Value] = audioSourceClone.GetHashCode();  
			if (audioSourceClone.mInternal || audioSourceClone.mControlled)
				for (var j = 0; j < targetInputInterface.mAudZones.Count; j++)
				{
					if (targetSerialDevice.mZones.Contains(targetInputInterface.mAudZones.Keys[j]))
					{
						// For each target zone belonging to the device, finds which input of the
						// zone at the same position j on the source interface pointed at the
						// original source, matched by load and central.
						TTAudZoneInput originalZoneInput = DoipTable.audiozones[sourceInputInterface.mAudZones.Keys[j]].mInputs.FirstOrDefault(x => x.Nr == sourceAudio.Load && x.CentralNr== sourceAudio.Centrale);
						var sourceInputIndex = Array.IndexOf(DoipTable.audiozones[sourceInputInterface.mAudZones.Keys[j]].mInputs, originalZoneInput);
						// When no input pointed at the original, the clone falls back to its slot
						// position as the input index.
						if (sourceInputIndex == -1)
							sourceInputIndex = position.Value;
						DoipTable.audiozones[targetInputInterface.mAudZones.Keys[j]].mInputs[sourceInputIndex].Available = true;
						DoipTable.audiozones[targetInputInterface.mAudZones.Keys[j]].mInputs[sourceInputIndex].Nr = (short)audioSourceClone.Load;
						DoipTable.audiozones[targetInputInterface.mAudZones.Keys[j]].mInputs[sourceInputIndex].CentralNr = (byte)audioSourceClone.Centrale;
					}
				}
		}

		public event EventHandler<PreviewPropertyChangedEventArgs> PreviewPropertyChanged;
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
        /// Removes project specific data before exporting it to a template of an installer
		/// </summary>		
		public void CleanProjectSpecificData()
		{
			// The table is required; the exception names DoipTable even though it is not a
			// parameter.
			if (DoipTable == null) throw new ArgumentNullException("DoipTable");
			
            foreach (var central in DoipTable.Centrales)
            {									
				// Clears each central's identity and connection details and sets the port to a
				// fixed value, so the template carries no installation-specific link.
				central.Value.SerialNumber = "";
				central.Value.IpAdres = "";
				central.Value.PublicIp = "";
				central.Value.PortNr = 55955;
				central.Value.IsUSBCom = false;
			}
			DoipTable.NbtMetaData.CloudIdentifier = 0;
			DoipTable.NbtMetaData.InstallationName = "";			
			// Resets the version of each listed file type to "0".
			DoipTable.NbtMetaData.SetFileVersionInfo(MetaData.FileVersionTypes.SerialNumberFile, "0");
			DoipTable.NbtMetaData.SetFileVersionInfo(MetaData.FileVersionTypes.LocationFile, "0");
			DoipTable.NbtMetaData.SetFileVersionInfo(MetaData.FileVersionTypes.TriggerFile, "0");
			DoipTable.NbtMetaData.SetFileVersionInfo(MetaData.FileVersionTypes.ContactsFile, "0");
			DoipTable.NbtMetaData.SetFileVersionInfo(MetaData.FileVersionTypes.ConfigurationFile, "0");		
			// Replaces the user table with a new UserTable, so no users carry over into the
			// template.
			DoipTable.users = new UserTable();							
        }
	}    
}
