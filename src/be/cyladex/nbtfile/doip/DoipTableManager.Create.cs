/*
 * Builds and registers new objects for the DoipTable held by this manager, and gives them default
 * names and settings. Input interfaces get an address, an optional HVAC sensor range and a default
 * IP port. AV soft interfaces are then filled from the first serial device of their IR table: they
 * may copy a UUID from another interface using the same driver, and they get audio zones or
 * sources depending on the device type and brand. DALI tunable-white and RGB dimmers take a free
 * load, go into the table's dictionaries, and set the output interface's start load the first time
 * one is added. Groups, CLC functions and daylight-curve functions get default names numbered from
 * the current size of the matching collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using be.cyladex.irtable;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.irtable.Extensions;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.doip.Extensions;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.nbtfile.interfaces;
using System.IO.Compression;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.nbtfile.doip
{
    public partial class DoipTableManager : IDoipTableManager, INotifyPropertyChanged, IDisposable
    {
        //========================================================================
        #region Private Methods

        //copies UUID
        private void CopyUUIDToInterface(InputInterface inputInterface, DedicatedDriver driver)
        {
            // Returns early when the driver does not allow copying UUIDs or the target is not an
            // AV soft interface, so the search below runs only where a copy is possible.
            if (!driver.AllowedCopyUUIDOfOthers()) return;
            var avInput = inputInterface as AVSoftInterface;
            if (avInput == null) return;

            // Finds another AV soft interface whose IR table has an output whose first device
            // resolves, through the serial library, to a type using the same driver. Only
            // interfaces with a non-null address and UUID qualify. Sorting by a non-empty UUID in
            // descending order puts interfaces with a real UUID first, so one with an empty string
            // is picked only when no better match exists.
            var oldInput = (
                    (
                        from input in DoipTable.InputInterfaces.Values.OfType<InputInterface>()
                        let avSoftInput = input as AVSoftInterface
                        where avSoftInput != null
                        where (object)avSoftInput != (object)inputInterface
                        where avSoftInput.mIRtable != null
                        from output in input.mIRtable.mOutputs
                        where output.mDevices.Any()
                        let device = output.mDevices[0]
                        let serialBrand = SerialLibrary.mSerialBrands[device.mBrand]
                        let serialType = (SerialTypeAV)serialBrand.mTypes[device.mType]
                        where serialType.mDriver == driver
                        where avSoftInput.Address != null
                        where avSoftInput.Address.UUID != null
                        orderby !string.IsNullOrEmpty(avSoftInput.Address.UUID) descending
                        select avSoftInput
                        ).FirstOrDefault()
                );
            // No matching interface means nothing is copied and the target keeps its current UUID.
            if (oldInput == null) return;

            avInput.CopyUUIDFromOtherInterface(oldInput);
        }

        #endregion
        //========================================================================


        //========================================================================
        #region Interface


        public InputInterface CreateInputInterface(int type, CentralUnit centrale, TdsInterfaceTypeDefinition interfaceTypeDefinition)
        {
            // The interface is created without an address first, because the address is built from
            // the interface itself together with the central unit and the table.
            var interf = DoipTable.CreateInterfaceWithoutAddress(type, centrale);

            // Set Address
            var address = interf.CreateAddress(centrale, DoipTable);
            interf.Address = address;

            // Set HVAC configuration
            if (interfaceTypeDefinition.HVACConfiguration != null)
            {
                // Only interface types that define an HVAC configuration get sensor settings; the
                // sensor count is the definition's maximum number of sensor zones.
                interf.mSensCount = interfaceTypeDefinition.HVACConfiguration.MaximumSensorZones;
                interf.Option = interfaceTypeDefinition.Id;
                // Reserves a block of mSensCount function addresses on this interface's central
                // unit and keeps the first one as the sensor start. This must follow the
                // mSensCount assignment above, which sets the block size.
                interf.SensStart = DoipTable.GetNextFunctionAdresses(20, (byte)interf.Address.CentralUnit, interf.mSensCount)[0];
            }

            // Fill IP port
            if (interf.IsIPInterface()) interf.Address.IpPort = interfaceTypeDefinition.DefaultIpPort;

            // The interface is returned but not added to the table here.
            return interf;
        }


        public void Dispose()
        {
            // Removing the handler stops the static broadcaster from holding a reference to this
            // manager and calling it after disposal.
            DoipEventBroadCast.PropertyChanged -= DoipEventBroadCast_PropertyChanged;
        }

        public void FillAvSoftInterface(AVSoftInterface audioInterface)
        {
            // Requires an IR table whose first output has at least one device; that first device
            // alone decides how the interface is filled.
            if (audioInterface == null) throw new ArgumentNullException("audioInterface");

            TTSerialDevice serialDevice = audioInterface.mIRtable.mOutputs[0].mDevices[0];

            SerialBrand serialBrand = SerialLibrary.mSerialBrands[serialDevice.mBrand];
            SerialTypeAV serialType = (SerialTypeAV)serialBrand.mTypes[serialDevice.mType];

            // UUID copying runs first and only for drivers that allow it.
            if (serialType.mDriver.AllowedCopyUUIDOfOthers()) CopyUUIDToInterface(audioInterface, serialType.mDriver);
            // Devices using the DEDICATED protocol are given the loopback address.
            if (serialType.mProtocolAsString.Equals("DEDICATED")) audioInterface.Address.IpAddress = "127.0.0.1";
            // Amplifier types get audio zones built from the brand, type and device.
            if (serialType is SerialTypeAmplifier) AddAudioZones(audioInterface, serialBrand, serialType as SerialTypeAmplifier, serialDevice);
            // Audio sources are added only for SONOS, DENON and BOSE devices.
            if ((serialDevice.mBrand == "SONOS" || serialDevice.mBrand == "DENON" || serialDevice.mBrand == "BOSE") && serialDevice.mBrand != "NUVO")
                AddAudioSources(serialDevice, audioInterface, serialType, serialBrand);
        }


        //========================================================================
        #region TC dimmers
        /// <summary>
        /// Returns the tc dimmer that contains a function set that 
        /// show that the specified dimmer is coupled.
        /// </summary>
        public TTCDimmerBase GetCoupledTcDimmer(TTDimmer outputDimmer)
        {
            // Flattens every tunable-white dimmer into its function sets and returns the first
            // whose Load, Centrale and function all match the given dimmer, or null when none do.
            return (
              from tc in DoipTable.tcDimmers.Values.OfType<TTCDimmerBase>()
              from functionSet
                  in
                  tc.GetAllFunctionSets()
              let a = new { tc, functionSet }

              where a.functionSet.Load == outputDimmer.Load
              where a.functionSet.Centrale == outputDimmer.Centrale
              where a.functionSet.mFnc == outputDimmer.Fnc

              select a.tc
              ).FirstOrDefault();
        }


        /// <summary>
        /// Returns the rgb dimmer that contains a function set that 
        /// show that the specified dimmer is coupled.
        /// </summary>
        public TTRGBDimmerBase GetCoupledRgbDimmer(TTDimmer outputDimmer)
        {
            // Same matching as the tunable-white lookup, run over the RGB dimmers; returns null
            // when no RGB dimmer references the given dimmer.
            return (
              from rgb in DoipTable.rgbDimmers.Values.OfType<TTRGBDimmerBase>()
              from functionSet
                  in
                  rgb.GetAllFunctionSets()
              let a = new { rgb, functionSet }

              where a.functionSet.Load == outputDimmer.Load
              where a.functionSet.Centrale == outputDimmer.Centrale
              where a.functionSet.mFnc == outputDimmer.Fnc

              select a.rgb
              ).FirstOrDefault();
        }


        public TTBasicTcDimmer CreateBasicTcDimmer(byte centralNr)
        {
            // Created with load -1 and a default range of 2700 to 8000 Kelvin. It is returned
            // without being added to the table.
            var twd = new TTBasicTcDimmer(GetDefaultNewTcFunctionName(), -1, centralNr)
            {
                KelvinWarmWhite = 2700,
                KelvinColdWhite = 8000
            };
            return twd;
        }
        #endregion
        //========================================================================


        //========================================================================
        #region Groups
        public TTMotorGroup CreateMotorGroup(byte centralNr)
        {
            // The name comes from the current motor group count; the centralNr argument is not
            // passed to the group.
            return new TTMotorGroup(GetDefaultNewMotorGroupName(), 0, -1);
        }

        public TTTCDimmerGroup CreateTwGroup(byte centralNr)
        {
            return new TTTCDimmerGroup(GetDefaultNewTwGroupName(), 0, -1);
        }

        public TTRgbDimmerGroup createRgbGroup(byte centralNr)
        {
            return new TTRgbDimmerGroup(GetDefaultNewRgbGroupName(), 0, -1);
        }
        #endregion
        //========================================================================




        public TTCLCFunction CreateCLCFunction(byte centralNr)
        {
            // Default CLC settings: a single area, no sensor location, light sensor level 108 and
            // safety target 81 lux. Walk-through and always-on are on; safety, safety-off and
            // off-after-delay are off.
            var newClc = new TTCLCFunction(GetDefaultNewCLCFunctionName(), centralNr, -1, 0, 0);
            newClc.ApplicationMode = CLCApplicationMode.SingleArea;
            newClc.SensorLocation = CLCSensorLocation.None;
            newClc.LightSensor.Lvl = 108;
            newClc.SafetyTargetInLux = 81;
            // TimeSpan(0, 2, 20) is 2 minutes 20 seconds.
            newClc.SafetyOffDelayTime = new TimeSpan(0, 2, 20);
            newClc.IsWalkThroughEnabled = true;
            newClc.IsCLCAlwaysOnEnabled = true;
            // A general delay of 10 minutes; the two walk-through times below are 20 seconds each.
            newClc.GeneralDelayTime = new TimeSpan(0, 10, 0);
            newClc.WalkThroughDetectionTime = new TimeSpan(0, 0, 20);
            newClc.WalkTroughDelayTime = new TimeSpan(0, 0, 20);
            newClc.IsSafetyModeEnabled = false;
            newClc.IsSafetyOffModeEnabled = false;
            newClc.IsCLCOffAfterDelayEnabled = false;
            newClc.PidMode = PIDMode.Normal;
            return newClc;
        }



        public TTDaylightSinusCurveFunction CreateDayLightCurveFunction(byte cen)
        {
            // The function is built first with a temporary name, because finding the next free
            // load needs the function instance.
            var newFunction = new TTDaylightSinusCurveFunction(String.Format("CTC"), cen, -1);
            var load = GetNextFreeCTCFunctionLoad(newFunction);
            // Once the load is known the name is rebuilt from it, so load 4 gives "CTC 4".
            newFunction.Name = String.Format("CTC {0}", load);
            newFunction.Load = load;

            // Configuration items are generated after the load is set and before the function is
            // registered in the table.
            newFunction.ConfigurationItems = newFunction.ConfigurationGenerator.GetConfigurationItems(DoipTable, true);
            DoipTable.daylightCurves.Add(newFunction.GetHashCode(), newFunction);

            return newFunction;
        }

        /// <summary>
        /// Creates and TTDaliRgbDimmer and sets up the next free address.
        /// </summary>
        public TTRGBDimmerBase CreateTTDaliRgbDimmer(OutputInterface outputInterface, TTDimmer fysicalDimmer)
        {
            // The load comes from the free DALI RGB loads for this interface and physical dimmer.
            // The new dimmer keeps the physical dimmer's name, central unit, function and load as
            // its link back to it.
            var newLoad = GetNextFreeDaliRgbDimmerLoad(outputInterface, fysicalDimmer);

            var newRgb = new TTDaliRGBDimmer(fysicalDimmer.Name, newLoad, fysicalDimmer.Centrale, fysicalDimmer.Fnc, fysicalDimmer.Load, fysicalDimmer.Centrale);

            // Keyed by hash code. If the interface has no RGB start yet (-1), this dimmer's load
            // becomes the start.
            DoipTable.rgbDimmers.Add(newRgb.GetHashCode(), newRgb);

            // Set interface if not set
            if (outputInterface.mRgbStart == -1) outputInterface.mRgbStart = (short)newLoad;

            return newRgb;
        }

        public TTCDimmerBase CreateTTDaliTcDimmer(OutputInterface outputInterface, TTDimmer fysicalDimmer, short minimumKelvin, short maximumKelvin)
        {
            // Works the same way as the RGB version, but also stores the Kelvin range before
            // registering the dimmer in tcDimmers.
            var newLoad = GetNextFreeDaliTcDimmerLoad(outputInterface, fysicalDimmer);

            var newTc = new TTDaliTcDimmer(fysicalDimmer.Name, newLoad, fysicalDimmer.Centrale, fysicalDimmer.Fnc, fysicalDimmer.Load, fysicalDimmer.Centrale);
            newTc.MinimumKelvin = minimumKelvin;
            newTc.MaximumKelvin = maximumKelvin;

            DoipTable.tcDimmers.Add(newTc.GetHashCode(), newTc);

            // Set interface if not set
            if (outputInterface.mTcStart == -1)
            {
                // A missing start (-1) is derived so that the tunable-white block keeps the
                // dimmer's offset within the interface. For example, with mDimStart 10, dimmer
                // load 13 and new load 50, mTcStart becomes 50 - (13 - 10) = 47.
                if (fysicalDimmer.Load == outputInterface.mDimStart) outputInterface.mTcStart = (short)newLoad;
                else outputInterface.mTcStart = (short)(newLoad - (fysicalDimmer.Load - outputInterface.mDimStart));
            }

            return newTc;
        }
        #endregion
        //========================================================================


        //========================================================================
        #region Get Audiosources

        string GetAudioSourceName(TTSerialDevice serialDevice, KeyValuePair<int, string> templateSource)
        {
            // The template's text is used as the name unless it parses as an integer.
            var name = templateSource.Value;
            int number = 0;
            bool converted = int.TryParse(templateSource.Value, out number);
            if (converted)
            {
                // A numeric template becomes, for example with key 3, brand SONOS and type X, "IP:
                // 3-SONOS X".
                name = String.Format("IP: {0}-{1} {2}", templateSource.Key, serialDevice.mBrand, serialDevice.mType);
            }
            // Names are cut to their first 20 characters.
            if (name.Length > 20) name = name.Substring(0, 20);

            return name;
        }

        #endregion
        //========================================================================

        //========================================================================
        #region GetName DOIP objects
        string GetDefaultNewCLCFunctionName()
        {
            // The number is the count plus one, so with two CLC functions in the table the name is
            // "CLC 3".
            return String.Format("CLC {0}", DoipTable.clcFunctions.Count + 1);
        }

        private string GetDefaultNewTcFunctionName()
        {
            // Numbered from the tunable-white dimmer count, with the same scheme as the CLC names.
            return String.Format("TC {0}", DoipTable.tcDimmers.Count + 1);
        }

        private string GetDefaultNewMotorGroupName()
        {
            return String.Format("MTG {0}", DoipTable.motorGroups.Count + 1);
        }

        private string GetDefaultNewTwGroupName()
        {
            return String.Format("TWG {0}", DoipTable.twGroups.Count + 1);
        }
        private string GetDefaultNewRgbGroupName()
        {
            return String.Format("RGG {0}", DoipTable.rgbGroups.Count + 1);
        }

        public string GetDefaultProjectFileName()
        {
            // There is no default name without a loaded table.
            if (this.DoipTable == null) throw new ArgumentNullException("DoipTable");

            // Only three mSystem values have a file name; any other value throws
            // NotImplementedException.
            if (this.DoipTable.mSystem == 6) return "PICOS-DOMUS.nbt";
            if (this.DoipTable.mSystem == 5) return "NANOS-PALAS.nbt";
            if (this.DoipTable.mSystem == 3) return "MICROS.nbt";

            throw new NotImplementedException(String.Format("No default name configured for system {0}", DoipTable.mSystem));
        }

        #endregion
        //========================================================================
    }
}
