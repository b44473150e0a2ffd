/*
 * Reads the manager's DoipTable to build device lists (motors, RGB and tunable white functions,
 * dimmers, sensors, moods) and to choose load addresses for new functions. Each GetNextFree method
 * either takes the next slot in a range the interface has reserved, through a GetNextReserved
 * helper, or asks DoipTable.GetNextFunctionAdresses for an address on the central unit. A -1 from
 * either path ends in an exception, so callers get a load or an exception. The audio zone methods
 * find the serial device whose zone list holds a zone, get a link type from its serial type, and
 * filter the other zones on the same central unit by that type.
 */
using be.cyladex.nbtfile.doip.Extensions;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using System.ComponentModel;
using System.Linq;
using System;
using System.Collections.Generic;
using be.cyladex.nbtfile.doip.groups;



namespace be.cyladex.nbtfile.doip
{
    public partial class DoipTableManager : IDoipTableManager, INotifyPropertyChanged, IDisposable
    {
        #region Getters
        /// <summary>
        /// Will return a list of all motors that exist in an table.
        /// Will also wrap motorfnc into an motor
        /// </summary>
        /// <returns></returns>
        public IList<TTMotorBase> GetMotorList()
        {
            // Motors come from two places: those held by each output interface and the entries in
            // motorfncs. OfType drops any entry that is not a TTMotorBase. Union removes repeats
            // by default equality, so an object found in both sources appears once, and interface
            // motors come first in the list.
            return DoipTable.ointerfaces.SelectMany(x => x.Value.mMotors.Values).OfType<TTMotorBase>()
                .Union(
                    DoipTable.motorfncs.Select(x => x.Value).OfType<TTMotorBase>()).ToList();
        }
        #endregion

        public IList<TTRGBDimmerBase> GetRgbList()
        {
            // Returns a new list typed to the base class, so callers can change the list without
            // touching the table's dictionary.
            return DoipTable.rgbDimmers.Values.ToList<TTRGBDimmerBase>();
        }
        #region AdressManagement

        /// <summary>
        /// Returns an load that's not in use yet in the object table.
        /// </summary>
        /// <returns>Will return -1 if there's no more load free</returns>
        private short GetNextFreeCTCFunctionLoad(TTDaylightSinusCurveFunction ctcFunction)
        {
            var result = (short)-1;
            // Asks for one DAY_LIGHT address on the function's own central unit and uses the first
            // element. A -1 there becomes an exception below, so this method never hands -1 back.
            result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.DAY_LIGHT, ctcFunction.Centrale, 1, true)[0];
            if (result == -1)
            {
                throw new Exception(string.Format("Could not take a next load number for the new ctc function {0}", ctcFunction.Name));
            }
            return result;
        }

        /// <summary>
        /// Returns an load that's not in use yet in the object table.
        /// </summary>
        /// <returns>Will return -1 if there's no more load free</returns>
        private short GetNextFreeCLCFunctionLoad(TTCLCFunction clcFunction)
        {
            var result = (short)-1;
            // Same pattern as the daylight case, for the COLOR_LIGHT function type.
            result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.COLOR_LIGHT, clcFunction.Centrale, 1, true)[0];
            if (result == -1)
            {
                throw new Exception(string.Format("Could not take a next load number for the new clc function {0}", clcFunction.Name));
            }
            return result;
        }

        /// <summary>
        /// Returns an load that's not in use yet in the object table.
        /// </summary>
        /// <returns>Will return -1 if there's no more load free</returns>
        private short GetNextFreeMotorGroupFunctionLoad(TTMotorGroup motorGroup)
        {
            var result = (short)-1;
            // Same pattern, for the MOTOR_GROUP function type on the group's central unit.
            result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.MOTOR_GROUP, motorGroup.Centrale, 1, true)[0];
            if (result == -1)
            {
                throw new Exception(string.Format("Could not take a next load number for the new motorgroup {0}", motorGroup.Name));
            }
            return result;
        }

        /// <summary>
        /// Returns an load that's not in use yet in the object table.
        /// </summary>
        /// <returns>Will return -1 if there's no more load free</returns>
        private short GetNextFreeRgbGroupFunctionLoad(TTRgbDimmerGroup rgbGroup)
        {
            var result = (short)-1;
            // Same pattern, for the RGB_GROUP function type.
            result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.RGB_GROUP, rgbGroup.Centrale, 1, true)[0];
            if (result == -1)
            {
                throw new Exception(string.Format("Could not take a next load number for the new rgb group {0}", rgbGroup.Name));
            }
            return result;
        }

        /// <summary>
        /// Returns an load that's not in use yet in the object table.
        /// </summary>
        /// <returns>Will return -1 if there's no more load free</returns>
        private short GetNextFreeTwGroupFunctionLoad(TTTCDimmerGroup twGroup)
        {
            var result = (short)-1;
            // Same pattern, for the TC_GROUP function type.
            result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.TC_GROUP, twGroup.Centrale, 1, true)[0];
            if (result == -1)
            {
                throw new Exception(string.Format("Could not take a next load number for the new tw group {0}", twGroup.Name));
            }
            return result;
        }

        /// <summary>
        /// Returns an load that's not in use yet in the object table.
        /// </summary>
        /// <returns>Will return -1 if there's no more load free</returns>
        private short GetNextFreeDaliRgbDimmerLoad(OutputInterface outputInterface, TTDimmer fysicalDimme)
        {
            var result = (short)-1;
            bool multiple = true;
            // A start above -1 means the interface has a reserved RGB range, so the slot matching
            // this dimmer is tried first. A start of exactly 0 passes this test, but the helper
            // throws for anything below 1.
            if (outputInterface.mRgbStart > -1)
            {
                result = GetNextReservedDaliRgbDimmerAddress(outputInterface, fysicalDimme);
                multiple = false;
            }
            // Reached when there is no reserved range, or when the reserved slot is above 4095 or
            // already used.
            if (result == -1)
            {
                // Without a reserved range, mRgbCount addresses are requested on the dimmer's
                // central unit and the first is used. After a failed reserved slot, only one
                // address is requested.
                if (multiple)
                    result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.RGB,
                        fysicalDimme.mAdres.Centrale, outputInterface.mRgbCount, true)[0];
                else
                    result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.RGB,
                        fysicalDimme.mAdres.Centrale, 1, true)[0];
            }
            if (result == -1)
            {
                throw new Exception(string.Format("Could not take a next load number for RGB on interface {0}", outputInterface.Name));
            }
            return result;
        }

        /// <summary>
        /// Returns an load that's not in use yet in the object table.
        /// </summary>
        /// <returns>Will return -1 if there's no more load free</returns>
        private short GetNextFreeDaliTcDimmerLoad(OutputInterface outputInterface, TTDimmer fysicalDimme)
        {
            var result = (short)-1;
            bool multiple = true;
            // Same reserved-range check as the RGB case, using the tunable white start.
            if (outputInterface.mTcStart > -1)
            {
                result = GetNextReservedDaliTcDimmerAddress(outputInterface, fysicalDimme);
                multiple = false;
            }
            if (result == -1)
            {
                if (multiple)
                {
                    // Unlike the RGB case, the central unit comes from the interface address, not
                    // the dimmer. mTcCount addresses are requested and the first one is the base.
                    result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.TUNABLE_LIGHT, (byte)outputInterface.Address.CentralUnit, outputInterface.mTcCount, true)[0];
                    //gebruikere moeten zien bij diere adresen van dali apparaten witte lampen horen
                    if (result != -1)
                        result = (short)(fysicalDimme.Load - outputInterface.mDimStart + result);
                }                     
                else
                    result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.TUNABLE_LIGHT, (byte)outputInterface.Address.CentralUnit, 1, true)[0];
            }
            if (result == -1)
            {
                throw new Exception(string.Format("Could not take a next load number for TW on interface {0}", outputInterface.Name));
            }
            return result;
        }

        /// <summary>
        /// Returns an load that's not in use yet in the object table.
        /// </summary>
        /// <returns>Will return -1 if there's no more load free</returns>
        private short GetNextFreeOtherDeviceLoad(InputInterface inputInterface)
        {
            var result = (short)-1;
            bool multiple = true;
            // The other-device range is used when OtherDeviceStart is above -1. Otherwise
            // mOtherCount addresses are requested and the first is used.
            if (inputInterface.OtherDeviceStart > -1)
            {
                result = GetNextReservedOtherDeviceLoad(inputInterface);
                multiple = false;
            }
            if (result == -1)
            {
                if (multiple)
                    result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.OTHER_DEVICE, (byte)inputInterface.Address.CentralUnit, inputInterface.mOtherCount, true)[0];
                else
                    result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.OTHER_DEVICE, (byte)inputInterface.Address.CentralUnit, 1, true)[0];
            }
            if (result == -1)
            {
                throw new Exception(string.Format("Could not take a next load number for other on interface {0}", inputInterface.Name));
            }
            return result;
        }

        /// <summary>
        /// Returns an load that's not in use yet in the object table.
        /// </summary>
        /// <returns>Will return -1 if there's no more load free</returns>
        private short GetNextFreeAudioSourceLoad(AVSoftInterface inputInterface)
        {
            var result = (short)-1;
            bool multiple = true;
            // Audio sources follow the same reserved-then-table order as other devices, using
            // AudSourceStart and mAudSourceCount.
            if (inputInterface.AudSourceStart > -1)
            {
                result = GetNextReservedAudioSourceLoad(inputInterface);
                multiple = false;
            }
            if (result == -1)
            {
                if (multiple)
                    result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.AUDIO_SOURCE, (byte)inputInterface.Address.CentralUnit, inputInterface.mAudSourceCount, true)[0];
                else
                    result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.AUDIO_SOURCE, (byte)inputInterface.Address.CentralUnit, 1, true)[0];
            }
            if (result == -1)
            {
                throw new Exception(string.Format("Could not take a next load number for the new audio source on interface {0}", inputInterface.Name));
            }
            return result;
        }

        /// <summary>
        /// Returns an load that's not in use yet in the object table.
        /// </summary>
        /// <returns>Will return -1 if there's no more load free</returns>
        private short GetNextFreeAudioZoneLoad(AVSoftInterface inputInterface)
        {
            var result = (short)-1;
            bool multiple = true;
            // Audio zones follow the same order, using AudZoneStart and mAudZoneCount.
            if (inputInterface.AudZoneStart > -1)
            {
                result = GetNextReservedAudioZoneLoad(inputInterface);
                multiple = false;
            }
            if (result == -1)
            {
                if (multiple)
                    result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.AUDIO_ZONE, (byte)inputInterface.Address.CentralUnit, inputInterface.mAudZoneCount, true)[0];
                else
                    result = DoipTable.GetNextFunctionAdresses((short)TTDevice.FunctionTypes.AUDIO_ZONE, (byte)inputInterface.Address.CentralUnit, 1, true)[0];
            }
            if (result == -1)
            {
                throw new Exception(string.Format("Could not take a next load number for the new audio zone on interface {0}", inputInterface.Name));
            }
            return result;
        }

        private short GetNextReservedOtherDeviceLoad(InputInterface inputInterface)
        {
            // Only a start of 1 or more counts as a reserved range. The callers test for above -1,
            // so a start of 0 throws here.
            if (inputInterface.OtherDeviceStart < 1)
                throw new Exception("No range reserved");

            // The next reserved slot follows the devices already on the interface. For example,
            // start 100 with 3 devices gives 103.
            int adres = inputInterface.mOtherDevs.Count + inputInterface.OtherDeviceStart;

            // An address above 4095 returns -1, and the caller then falls back to the table
            // search.
            if (adres > 4095)
                return -1;

            // The lookup key combines the central unit with the address. If that key is already in
            // the table, the slot is taken and -1 sends the caller to the fallback.
            int key = TTOtherDevice.GenerateLookUpKey((byte)inputInterface.Address.CentralUnit, adres);
            if (DoipTable.otherdevices.ContainsKey(key))
                return -1;
            return (short)adres;
        }

        private short GetNextReservedAudioZoneLoad(AVSoftInterface inputInterface)
        {
            if (inputInterface.AudZoneStart < 1)
                throw new Exception("No range reserved");

            // Same count-plus-start rule as other devices: the next zone follows the zones the
            // interface already has.
            int adres = inputInterface.mAudZones.Count + inputInterface.AudZoneStart;

            if (adres > 4095)
                return -1;

            int key = TTAudioZone.GenerateLookUpKey((byte)inputInterface.Address.CentralUnit, adres);
            if (DoipTable.audiozones.ContainsKey(key))
                return -1;
            return (short)adres;
        }

        private short GetNextReservedAudioSourceLoad(AVSoftInterface inputInterface)
        {
            if (inputInterface.AudSourceStart < 1)
                throw new Exception("No range reserved");

            // Same count-plus-start rule, for audio sources.
            int adres = inputInterface.mAudSources.Count + inputInterface.AudSourceStart;

            if (adres > 4095)
                return -1;

            int key = TTAudioSource.GenerateLookUpKey((byte)inputInterface.Address.CentralUnit, adres);
            if (DoipTable.audiosources.ContainsKey(key))
                return -1;
            return (short)adres;
        }
        private short GetNextReservedDaliTcDimmerAddress(Interface ttInterface, TTDimmer underLayingDimmer)
        {
            if (ttInterface.mTcStart < 1)
                throw new Exception("No range reserved");

            // The tunable white slot mirrors the dimmer's offset in the dimmer range, not the
            // number of existing functions. For example, Load 13, mDimStart 10 and mTcStart 500
            // give 503.
            int adres = underLayingDimmer.Load - ttInterface.mDimStart + ttInterface.mTcStart;

            if (adres > 4095)
                return -1;
            // If a tunable white function already holds that key, -1 makes the caller request a
            // single free address instead.
            var key = TTCDimmerBase.GenerateLookUpKey((byte)ttInterface.Address.CentralUnit, adres);
            if (DoipTable.tcDimmers.ContainsKey(key))
                return -1;
            return (short)adres;
        }

        private short GetNextReservedDaliRgbDimmerAddress(Interface ttInterface, TTDimmer underLayingDimmer)
        {
            if (ttInterface.mRgbStart < 1)
                throw new Exception("No range reserved");

            // Same mirroring rule as tunable white: dimmer Load 13, mDimStart 10 and mRgbStart 300
            // give 303.
            int adres = underLayingDimmer.Load - ttInterface.mDimStart + ttInterface.mRgbStart;

            if (adres > 4095) return -1;

            var key = TTRGBDimmerBase.GenerateLookUpKey((byte)ttInterface.Address.CentralUnit, adres);
            if (DoipTable.rgbDimmers.ContainsKey(key)) return -1;

            return (short)adres;
        }


        #endregion

        #region Minimum And Maxium Kelvin

        /// <summary>
        /// The range spans the warmest and the coldest white over all tunable white functions. The
        /// minimum is taken from the warm values and the maximum from the cold values, so the two
        /// ends may come from different functions.
        /// </summary>
        public Tuple<short?, short?> GetMinimumMaxiumKelvinForCurrentTunableWhiteFunctions()
        {
            if (DoipTable.tcDimmers.Values.Any())
            {
                var smallest = DoipTable.tcDimmers.Values.Select(x => x.GetWarmWhiteKelvin()).Min();
                var highest = DoipTable.tcDimmers.Values.Select(x => x.GetColdWhiteKelvin()).Max();
                return new Tuple<short?, short?>(smallest, highest);
            }
            else
            {
                // With no tunable white functions, both ends are null rather than computed over an
                // empty sequence.
                return new Tuple<short?, short?>(null, null);
            }
        }
        #endregion

        #region Link information of zones

        public TTSerialDevice GetSerialDeviceForAudioZone(TTAudioZone audioZone)
        {
            if (audioZone == null)
                throw new ArgumentNullException("audioZone");

            // Only AV soft input interfaces are searched. The first match in enumeration order
            // wins, and null is returned when none match.
            foreach (var inputInterface in DoipTable.InputInterfaces.Values)
            {
                if (!inputInterface.IsAVSoftInterface())
                    continue;

                // An interface's zone dictionary is keyed by the zone's GetHashCode value, so this
                // checks that the zone belongs to the interface before its IR table is searched.
                if (!inputInterface.mAudZones.Keys.Any(x=>x == audioZone.GetHashCode()))
                {
                    continue;
                }

                // Searches every device on every IR table output for one whose zone list holds the
                // same hash value. If this interface has none, the search moves on to the next
                // interface.
                var serialDevice = inputInterface.mIRtable.mOutputs.SelectMany(x => x.mDevices)
                    .Where(x => x.mZones.Any(y => y == audioZone.GetHashCode())).FirstOrDefault();
                if (serialDevice != null)
                    return serialDevice;
            }
            return null;
        }

        public IList<TTAudioZone> GetLinkableZones(TTAudioZone audioZone)
        {
            // Every candidate zone below also gets its own GetLinkType call, and each call repeats
            // the interface search, so the cost grows with zones times interfaces.
            var type = GetLinkType(audioZone);

            if (type == ZoneLinkType.none)
                return new List<TTAudioZone>();

            // For individual links, candidates must also be listed, by Load, in the zone list of
            // this zone's serial device. Without a serial device the list is empty.
            if (type == ZoneLinkType.individual)
            {
                var serialDevice = GetSerialDeviceForAudioZone(audioZone);
                if (serialDevice == null)
                    return new List<TTAudioZone>();

                // Excludes the zone itself, keeps zones with the same link type on the same
                // central unit, and applies the serial device zone list filter.
                return DoipTable.audiozones.Values.Where(x=>x != audioZone && GetLinkType(x) == type && serialDevice.mZones.Any(y=>y == x.Load)).Where(x=>x.Centrale == audioZone.Centrale).ToList();
            }
            else
            {
                // Other link types allow any other zone with the same link type on the same
                // central unit.
                return DoipTable.audiozones.Values.Where(x => x != audioZone && GetLinkType(x) == type).Where(x => x.Centrale == audioZone.Centrale).ToList();
            }
        }

        /// <summary>
        /// Returns the amount of linkd zones this audio zone has and the kind of links that are allowd.
        /// </summary>
        /// <param name="audioZone"></param>
        /// <returns></returns>
        private ZoneLinkType GetLinkType(TTAudioZone audioZone)
        {
            // The serial device found for the zone, or null if none, is given to the library. Any
            // type that is not a SerialTypeAV yields none.
            var serialtype = SerialLibrary.GetSerialTypeForDevice(GetSerialDeviceForAudioZone(audioZone)) as SerialTypeAV;
            if (serialtype == null)
                return ZoneLinkType.none;
            // Only amplifier types supply their own link type. Every other AV type yields none.
            if (serialtype is SerialTypeAmplifier)                            
                return ((SerialTypeAmplifier)serialtype).GetLinkType();

            return ZoneLinkType.none;            
        }

        #endregion

        #region Getters for lightning pages
        public IList<TTDimmer> GetDimmers(bool activeDimmersOnly)
        {
            // Flattens the dimmers of all output interfaces into one sequence. The selector
            // returns the dimmer itself, so the interface is used only to reach it.
            var dimmers = DoipTable.ointerfaces.Select(x=>x.Value).SelectMany(ttInterface => ttInterface.mDimmers.Select(x => x.Value), (ttInterface, dimmer) => dimmer);
            // The activity filter is applied to the combined sequence, before it is copied to a
            // list.
            if (activeDimmersOnly)
                return dimmers.Where(x => x.IsDeviceActive()).ToList();

            return dimmers.ToList();
        }

        public IList<TTSensor> GetLightSensors()
        {
            // Filters the full sensor list, so each call builds a new list of all sensors first.
            return GetSensors().Where(x => x.IsLightSensor()).ToList();
        }

        public IList<TTSensor> GetSensors()
        {
            return DoipTable.Sensors.Values.ToList();
        }

        public IList<TTLocalMood> GetLocalMoods()
        {
            return DoipTable.localmoods.Select(x => x.Value).ToList();
        }

        public IList<TTDimGroup> GetDimmableLocalMoods()
        {
            // Dimmable local moods are the table's dimmer groups, returned as a new list.
            return DoipTable.dimmerGroups.Select(x => x.Value).ToList();
        }

        public IList<TTCDimmerBase> GetTunableWhiteFunctions()
        {
            // Returns every tunable white function, of any subtype, as a new list.
            return DoipTable.tcDimmers.Select(x => x.Value).ToList();
        }

        /// <summary>
        /// Null means the interface has no dimmer to check. Otherwise, true if any DALI RGB
        /// function wraps the first dimmer, matched on load, central unit and function.
        /// </summary>
        public bool? HasFistDimmerRgbSupport(OutputInterface ttInterface)
        {
            if (ttInterface.mDimmers.Count == 0)
                return null;
            var dimmer = ttInterface.mDimmers.Values.FirstOrDefault();
            // The count check above already rules out an empty dictionary, so this is null only
            // when the stored value itself is null.
            if (dimmer == null)
                return null;
            return DoipTable.rgbDimmers.Select(x => x.Value).OfType<TTDaliRGBDimmer>()
                .Any(
                    x =>
                        x.DaliDimmer.Load == dimmer.Load && x.DaliDimmer.Centrale == dimmer.Centrale &&
                        x.DaliDimmer.mFnc == dimmer.Fnc);
        }

        public TTCDimmerBase GetFirstTcDimmer(OutputInterface ttInterface)
        {
            if (ttInterface.mDimmers.Count == 0)
                return null;
            var dimmer = ttInterface.mDimmers.Values.FirstOrDefault();
            if (dimmer == null) return null;
            // Uses the same three-field match as the RGB check, but returns the first matching
            // DALI tunable white function instead of a flag.
            return DoipTable.tcDimmers.Select(x => x.Value).OfType<TTDaliTcDimmer>()
                .FirstOrDefault(
                    x =>
                        x.DaliDimmer.Load == dimmer.Load && x.DaliDimmer.Centrale == dimmer.Centrale &&
                        x.DaliDimmer.mFnc == dimmer.Fnc);
        }

        /// <summary>
        /// Returns false, never null, when the interface has no dimmers, unlike the RGB check,
        /// which returns null in that case.
        /// </summary>
        public bool? HadFirstDimmerTcSupport(OutputInterface ttInterface)
        {
            return GetFirstTcDimmer(ttInterface) != null;
        }
        #endregion
    }
}
