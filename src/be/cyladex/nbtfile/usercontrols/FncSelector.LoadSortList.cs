/*
 * Builds the entries for the load combobox of the function selector from the project table, based
 * on the function that mFncset currently selects. A switch on that function picks the source
 * collection and filters it by the central unit argument, the parent function, option and index
 * fields, the view or the selector mode. Some branches start a fresh list and so drop whatever the
 * caller passed in by reference, while others append to it. All paths, including the exception
 * path, end by sorting the list. AddDigitalInputsToSortlist fills the digital-input branch by
 * walking the buttons of every input interface.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.service;
using be.cyladex.guitable.guitable;
using TTMessageType = be.cyladex.nbtfile.doip.TTMessage.MessageType;

#endregion

namespace be.cyladex.nbtfile.usercontrols
{
  public partial class FncSelector : UserControl
  {
    /// <summary>
    /// Make the list to fill the combobox
    /// </summary>
    private bool MakeSortList(ref List<SortItem> sortlist, int centrale, Views view)
    {
      // Stays false unless a non-zero central unit was requested in the accessory branch or in the
      // general sensor branch; the caller reads it as the method's only flag.
      var result = false;
      try
      {
        // Branches that assign a new List discard the caller's entries; branches that only call
        // Add or AddLoads keep and extend them, so the incoming list contents matter there.
        switch (mFncset.GetFunctionSelectorFunction())
        {
          // No function selected: the combobox is cleared and disabled, and the list is left
          // untouched.
          case (int)TTFunctions.None:
            cmbLoad.Text = "";
            cmbLoad.Enabled = false;
            break;
          case (int)TTFunctions.Accessories1:
          case (int)TTFunctions.Accessories2:
          case (int)TTFunctions.TCAccessories:
          case (int)TTFunctions.DIGAccessories:
          case (int)TTFunctions.Thermo3TP:
          case (int)FunctionFunction.FncRelay:
          case (int)FunctionFunction.FncDimmer:
            // A central unit of 0 means all units, handled by calling AddLoads for each number
            // from 1 up to the count of central units; under a TCAccessories parent only the
            // function set's own unit is used.
            if (centrale == 0)
            {
              if (mParentFnc == (int)TTFunctions.TCAccessories)
              {
                sortlist = AddLoads(sortlist, mFncset.Centrale, view);
              }
              else
              {
                for (var i = 1; i <= tabel.Centrales.Count; i++)
                {
                  sortlist = AddLoads(sortlist, i, view);
                }
              }
            }
            else
            {
              // A specific central unit is the only case in this branch that makes the method
              // return true.
              sortlist = AddLoads(sortlist, centrale, view);
              result = true;
            }

            break;
          case (int)TTFunctions.Ventilation:
            // By default every fan-coil function is offered; under a Sensor parent a filtered copy
            // keeps those on mCentrale (or all when mCentrale is 0) that support the parent option
            // as a mode.
            TTDeviceList<int, TTFanCoil> fcs = tabel.fanCoilFunctions;
            if (mParentFnc == (int)TTFunctions.Sensor)
            {
              fcs = new TTDeviceList<int, TTFanCoil>();
              foreach (
                KeyValuePair<int, TTFanCoil> kvp in
                  tabel.fanCoilFunctions.Where(x => mCentrale == 0 || mCentrale == x.Value.Centrale))
                if (kvp.Value.SupportsMode(mParentOpt))
                  fcs.Add(kvp.Key, kvp.Value);
            }

            // The dictionary overload of MakeSortList builds a new list, replacing the caller's
            // entries.
            sortlist = MakeSortList(fcs);
            break;
          case (int)TTFunctions.WindGuard:
            // Wind sensors are appended with the Sensor function code rather than WindGuard, keyed
            // by the sensor's load and central unit.
            foreach (TTSensor sens in tabel.Sensors.Values)
              if (sens.GetSensType() == (int)Sensors.WIND_SENSOR)
                sortlist.Add(new SortItem((int)TTFunctions.Sensor, (int)sens.Load, (int)sens.Centrale));
            break;
          case (int)TTFunctions.RGBResult:
            foreach (KeyValuePair<int, TTRGBDimmerBase> tp in tabel.rgbDimmers)
            {
              // Single RGB dimmers are tagged with the current function and carry room and icon,
              // while RGB groups below use their own Fnc and no room or icon.
              sortlist.Add(new SortItem((int)mFncset.mFnc, (int)tp.Value.Load, tp.Value.Room, tp.Value.Icon, (int)tp.Value.Centrale));
            }

            foreach (KeyValuePair<int, TTRgbDimmerGroup> tp in tabel.rgbGroups)
            {
              sortlist.Add(new SortItem((int)tp.Value.Fnc, (int)tp.Value.Load, (int)tp.Value.Centrale));
            }

            break;
          case (int)TTFunctions.Light2Big:
            // Same pattern as the RGB case: tunable dimmers carry room and icon, and groups from
            // twGroups use their own Fnc.
            foreach (KeyValuePair<int, TTCDimmerBase> tp in tabel.tcDimmers)
            {
              sortlist.Add(new SortItem((int)mFncset.mFnc, (int)tp.Value.Load, tp.Value.Room, tp.Value.Icon, (int)tp.Value.Centrale));
            }

            foreach (KeyValuePair<int, TTTCDimmerGroup> tp in tabel.twGroups)
            {
              sortlist.Add(new SortItem((int)tp.Value.Fnc, (int)tp.Value.Load, (int)tp.Value.Centrale));
            }

            break;
          case (int)TTFunctions.GeneralMood:
            sortlist = new List<SortItem>();
            // Keys and Values are read at the same index i, so each mood's list key becomes the
            // item's load.
            for (var i = 0; i < tabel.generalmoods.Count; i++)
            {
              var gen = tabel.generalmoods.Values[i];
              sortlist.Add(new SortItem((int)mFncset.mFnc,
                                          tabel.generalmoods.Keys[i],
                                          gen.Room,
                                          gen.Icon,
                                          (int)gen.Centrale));
            }

            break;
          case (int)TTFunctions.MediaGroup:
          case (int)TTFunctions.MediaZone:
            // Both media group and media zone offer every audio zone, appended by load and central
            // unit.
            for (var i = 0; i < tabel.audiozones.Count; i++)
              sortlist.Add(new SortItem((int)mFncset.mFnc, (int)tabel.audiozones.Values[i].Load, (int)tabel.audiozones.Values[i].Centrale));
            break;
          case (int)TTFunctions.MediaSource:
          case (int)TTFunctions.Media2Way:
            for (var i = 0; i < tabel.otherdevices.Count; i++)
            {
              // Blank-named devices are skipped; for the rest, the serial device is searched for
              // in the output devices of the first input interface that lists this other device.
              if (tabel.otherdevices.Values[i].Name.Trim() != "")
              {
                var hasfunction = false;
                var otherdevice = tabel.otherdevices.Keys[i];
                TTSerialDevice dev = null;
                foreach (var inputintf in tabel.InputInterfaces.Values)
                {
                  if (inputintf.mOtherDevs.ContainsKey(otherdevice))
                  {
                    foreach (var io in inputintf.mIRtable.mOutputs)
                    {
                      foreach (var ttserialDevice in io.mDevices)
                      {
                        if (ttserialDevice.mOtherDevice == otherdevice)
                        {
                          dev = ttserialDevice;
                          break;
                        }
                      }

                      if (dev != null)
                        break;
                    }

                    // Leaves the interface loop after the first interface that holds the device,
                    // even when none of its outputs had a matching serial device, so dev can stay
                    // null.
                    break;
                  }
                }

                //What brand/type is it ?
                if (dev != null)
                {
                  // Brand and type are looked up by the serial device's brand and type indexes in
                  // the shared serial library.
                  var brand = SerialLibrary.mSerialBrands[dev.mBrand];
                  var type = brand.mTypes[dev.mType];
                  // Action numbers 1 through 40 are cast to Actions and tried in order; the device
                  // qualifies as soon as one of them has a code.
                  for (var j = 1; j <= 40; j++)
                  {
                    hasfunction = CheckHasOtherCodeFor((Actions)j, type);
                    if (hasfunction)
                      break;
                  }
                }

                // Qualifying devices are always tagged Media2Way, whether MediaSource or Media2Way
                // was selected.
                if (hasfunction)
                  sortlist.Add(new SortItem((int)TTFunctions.Media2Way,
                                              (int)tabel.otherdevices.Values[i].Load,
                                              (int)tabel.otherdevices.Values[i].Centrale));
              }
            }

            for (var i = 0; i < tabel.Audsources.Count; i++)
            {
              // Same search as above for audio sources, except that the interface is matched by
              // the source's hash code and the serial device by its mSources containing the source
              // key.
              if (tabel.Audsources.Values[i].Name.Trim() != "")
              {
                var hasfunction = false;
                var id = tabel.Audsources.Keys[i];
                var source = tabel.Audsources.Values[i];
                TTSerialDevice dev = null;
                foreach (var inputintf in tabel.InputInterfaces.Values)
                {
                  if (inputintf.mAudSources.ContainsKey(source.GetHashCode()))
                  {
                    foreach (var io in inputintf.mIRtable.mOutputs)
                    {
                      foreach (var ttserialDevice in io.mDevices)
                      {
                        if (ttserialDevice.mSources.Contains(id))
                        {
                          dev = ttserialDevice;
                          break;
                        }
                      }

                      if (dev != null)
                        break;
                    }

                    break;
                  }
                }

                //What brand/type is it ?
                if (dev != null)
                {
                  var brand = SerialLibrary.mSerialBrands[dev.mBrand];
                  var type = brand.mTypes[dev.mType] as SerialTypeSource;
                  // A type that is not a SerialTypeSource makes continue skip this source
                  // entirely, so it is never added.
                  if (type == null) continue;
                  // The chain checks a fixed sequence of source actions and stops at the first
                  // that has a code; the result equals an OR over all of them.
                  hasfunction = CheckHasSrcCodeFor(Actions.AudSrcOff, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcOnOff, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrc1, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcVolGrp, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcShuffle, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcShuffleOff, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcShuffleOnOff, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcRepeat, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcRepeatOff, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcRepeatOnOff, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcStop, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcPause, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcPlay, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcFR, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcFRStart, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcFRStop, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcFF, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcFFStart, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcFFStop, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcNext, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcPrevious, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcPresetNext, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcPresetPrevious, source, type);
                  if (!hasfunction)
                    hasfunction = CheckHasSrcCodeFor(Actions.AudSrcMute, source, type);
                }

                // Qualifying audio sources are tagged MediaSource and keyed by the source's load,
                // not its table key.
                if (hasfunction)
                  sortlist.Add(new SortItem((int)TTFunctions.MediaSource,
                                              (int)source.Load,
                                              (int)source.Centrale));
              }
            }

            break;
          case (int)TTFunctions.Sensor:
          case (int)TTFunctions.Thermo:
            // Every sensor/thermostat path starts from an empty list.
            sortlist = new List<SortItem>();
            // && binds tighter than ||, so this means a Regime parent, or a TimeEvent parent with
            // option 1.
            if (mParentFnc == (int)TTFunctions.Regime || mParentFnc == (int)TTFunctions.TimeEvent && mParentOpt == 1)
            {
              for (var i = 0; i < tabel.Sensors.Count; i++)
              {
                var sens = tabel.Sensors.Values[i];
                // Only sensors that are thermostats on mCentrale are offered, keyed by their table
                // key.
                if (sens.IsThermostatOnCentralUnit(mCentrale))
                {
                  sortlist.Add(new SortItem((int)mFncset.mFnc,
                                              tabel.Sensors.Keys[i],
                                              (int)sens.Centrale));
                }
              }

              // For the time event case the list is still filled, but the combobox is disabled so
              // the user cannot change the choice.
              if (mParentFnc == (int)TTFunctions.TimeEvent && mParentOpt == 1)
                cmbLoad.Enabled = false;
            }
            else if (mParentFnc == (int)TTFunctions.AutoGeneralMood && mParentIndex == 3)
            {
              // Auto general mood with parent index 3 offers only light sensors.
              foreach (KeyValuePair<int, TTSensor> tp in tabel.Sensors)
              {
                if (tp.Value.IsLightSensor())
                  sortlist.Add(new SortItem((int)TTFunctions.Sensor,
                                              tp.Key,
                                              (int)tp.Value.Centrale));
              }
            }
            else if (mParentFnc == (int)TTFunctions.AutoGeneralLightingMood && mParentIndex == 3)
            {
              // Identical filter for the auto general lighting mood with parent index 3.
              foreach (KeyValuePair<int, TTSensor> tp in tabel.Sensors)
              {
                if (tp.Value.IsLightSensor())
                  sortlist.Add(new SortItem((int)TTFunctions.Sensor,
                                              tp.Key,
                                              (int)tp.Value.Centrale));
              }
            }
            else if (mParentFnc == (int)TTFunctions.AutoToggleGeneralMood)
            {
              // Toggle general mood offers only temperature sensors, with no index check.
              foreach (KeyValuePair<int, TTSensor> tp in tabel.Sensors)
              {
                if (tp.Value.IsTemperatureSensor())
                  sortlist.Add(new SortItem((int)TTFunctions.Sensor,
                                              tp.Key,
                                              (int)tp.Value.Centrale));
              }
            }
            else
            {
              for (var i = 0; i < tabel.Sensors.Count; i++)
              {
                var sens = tabel.Sensors.Values[i];
                // A sensor is eligible when it is controlled, or in the Studio view, or under a
                // UniversalInterval parent, or under an AirCo parent with Mode3, Mode4, or Mode5
                // in the short selector mode.
                if (sens.IsControlled() || view == Views.Studio ||
                    mParentFnc == (int)TTFunctions.UniversalInterval ||
                    mParentFnc == (int)TTFunctions.AirCo &&
                    (mParentOpt == (int)TTOlAirCoMode.Mode5 && FncSelectorMode == FncSelectorMode.Short ||
                     mParentOpt == (int)TTOlAirCoMode.Mode4 ||
                     mParentOpt == (int)TTOlAirCoMode.Mode3))
                {
                  // An eligible sensor is added only if it is on the requested unit; central 0
                  // accepts every unit.
                  if (sens.Centrale == centrale || centrale == 0)
                    sortlist.Add(new SortItem((int)TTFunctions.Sensor,
                                                tabel.Sensors.Keys[i],
                                                (int)sens.Centrale));
                }

                // Set inside the loop, so with no sensors at all the result stays false even for a
                // specific unit.
                if (centrale != 0)
                  result = true;
              }
            }

            break;
          case (int)TTFunctions.Regime:
            sortlist = new List<SortItem>();
            // Adds one item per Modes value from Last_sent through Off inclusive, relying on those
            // enum values being consecutive.
            for (var i = (int)TTGeneralMood.Modes.Last_sent;
                 i <= (int)TTGeneralMood.Modes.Off;
                 i++)
              sortlist.Add(new SortItem((int)mFncset.mFnc, i, centrale));
            // An AirCo parent also gets Auto and Night; Mode5 adds an item whose load is the
            // TTOlAirCoMode.Mode5 value, not a Modes value.
            if (mParentFnc == (int)TTFunctions.AirCo)
            {
              sortlist.Add(new SortItem((int)mFncset.mFnc,
                                          (int)TTGeneralMood.Modes.Auto,
                                          centrale));
              sortlist.Add(new SortItem((int)mFncset.mFnc,
                                          (int)TTGeneralMood.Modes.Night,
                                          centrale));
              if (mParentOpt == (int)TTOlAirCoMode.Mode5)
                sortlist.Add(new SortItem((int)mFncset.mFnc,
                                            (int)TTOlAirCoMode.Mode5,
                                            centrale));
            }

            break;
          case (int)TTFunctions.Messages:
            if (view == Views.Studio)
            {
              // In the Studio view only alphanumeric messages are listed, all with central unit 0;
              // other views use the full message dictionary.
              sortlist = new List<SortItem>();
              for (var i = 0; i < tabel.messages.Count; i++)
                if (tabel.messages.Values[i].mMessageType == (int)TTMessageType.Alpha)
                  sortlist.Add(new SortItem((int)mFncset.mFnc, tabel.messages.Keys[i], 0));
            }
            else
              sortlist = MakeSortList(tabel.messages);

            break;
          case (int)TTFunctions.Services:
            sortlist = MakeSortList(tabel.GetServices());
            break;
          case (int)TTFunctions.DisplayControl:
            sortlist = new List<SortItem>();
            // The offered loads are the display actions that InputInterface returns for the parent
            // option.
            var acts = InputInterface.GetDisplayActions(mParentOpt);
            foreach (var act in acts)
              sortlist.Add(new SortItem((int)mFncset.mFnc, act, centrale));
            break;
          case (int)TTFunctions.BeepTP:
            sortlist = new List<SortItem>();
            // Only beep-capable input interfaces are listed, keyed by table key with the central
            // unit from their address.
            for (var i = 0; i < tabel.InputInterfaces.Count; i++)
              if (tabel.InputInterfaces.Values[i].IsBeepTP())
                sortlist.Add(new SortItem((int)mFncset.mFnc,
                                            tabel.InputInterfaces.Keys[i],
                                            tabel.InputInterfaces.Values[i].Address.CentralUnit));
            break;
          case (int)TTFunctions.ControlInterfaces:
            sortlist = new List<SortItem>();
            if (mParentFnc == (int)TTFunctions.AirCo)
            {
              if (mParentOpt == (int)TTOlAirCoMode.Mode5 || mParentOpt == (int)TTOlAirCoMode.Mode4 ||
                  mParentOpt == (int)TTOlAirCoMode.Mode3)
              {
                // If the interface at the parent bus address is missing, subscribers of the event
                // get the chance to add it; the check is then repeated.
                if (!tabel.InputInterfaces.ContainsKey(mParentBusAdres.GetHashCode()))
                {
                  if (InterfaceNeedsToBeAddedEvent != null)
                    InterfaceNeedsToBeAddedEvent(this);
                }

                if (tabel.InputInterfaces.ContainsKey(mParentBusAdres.GetHashCode()))
                {
                  // When the interface exists, the function set is pointed at it and becomes the
                  // single entry; break leaves the switch, skipping the general interface listing
                  // below.
                  mFncset.Load = (short)mParentBusAdres.GetHashCodeNC();
                  mFncset.Centrale = (byte)mParentBusAdres.CentralUnit;
                  sortlist.Add(new SortItem((int)mFncset.mFnc, (int)mFncset.Load, (int)mFncset.Centrale));
                  break;
                }
                else
                {
                  // Otherwise the function set is reset, and control falls through to the general
                  // listing.
                  setFncSet(new TTFncSet(), -1);
                }
              }
            }

            foreach (KeyValuePair<int, InputInterface> kvp in tabel.InputInterfaces)
            {
              // NSFB, NSFBE and AURUS OLED interfaces are listed by the non-case-sensitive hash of
              // their address.
              if (kvp.Value.Kind == Interfaces.NSFB || kvp.Value is AURUS_OLED_BASE ||
                  kvp.Value.Kind == Interfaces.NSFBE)
                sortlist.Add(new SortItem((int)mFncset.mFnc,
                                            kvp.Value.Address.GetHashCodeNC(),
                                            kvp.Value.Address.CentralUnit));
            }

            foreach (KeyValuePair<int, DoipGuiTable> kvp in tabel.guis)
            {
              // GUI tables whose TDS equals the Bticino view value are added by key with central
              // unit 0.
              if (kvp.Value.TDS == (int)Views.Bticino)
              {
                sortlist.Add(new SortItem((int)mFncset.mFnc,
                                            kvp.Key,
                                            0));
              }
            }

            break;
          case (int)TTFunctions.VideoDoorphone:
            foreach (KeyValuePair<int, TTVideoDoorPhone> kvp in tabel.videoDoorPhones)
            {
              // Only door phones with a camera are offered.
              if (kvp.Value.HasCamera)
                sortlist.Add(new SortItem((int)mFncset.mFnc, kvp.Key, 0));
            }

            break;
          case (int)TTFunctions.DigitalInput:
            // Appends to the list passed in rather than replacing it.
            AddDigitalInputsToSortlist(sortlist);
            break;
          default:
            // Any other function uses the table's generic function dictionary; a null dictionary
            // resets the function to None and disables the combobox.
            var dict = tabel.GetFunctionList(mFncset.GetFunctionSelectorFunction());

            if (dict != null)
            {
              sortlist = MakeSortList(dict);
            }
            else
            {
              mFncset.mFnc = (byte)TTFunctions.None;
              cmbLoad.Text = "";
              cmbLoad.Enabled = false;
            }

            break;
        }
      }
      catch (Exception)
      {
        // Any failure yields an empty list, but result keeps whatever value it had reached before
        // the exception.
        sortlist = new List<SortItem>();
      }


      // Sort list
      sortlist = Sort(sortlist);
      // Sorting has already run on every path, including after an exception, so callers always
      // receive a sorted list.
      return result;
    }

    /// <summary>
    /// Appends one DigitalInput item per digital-input button of every interface, using InpStart
    /// plus the button key as the load; for example InpStart 16 and key 3 give load 19.
    /// </summary>
    private void AddDigitalInputsToSortlist(List<SortItem> sortlist)
    {
      foreach (InputInterface inputInterface in tabel.InputInterfaces.Values)
      {
        foreach (KeyValuePair<int, TTButton> kvp in inputInterface.GetButtons())
        {
          // Null button entries are skipped, so gaps in the button table are tolerated.
          if (kvp.Value != null && kvp.Value.IsDigitalInput)
            sortlist.Add(new SortItem((int)TTFunctions.DigitalInput,
                                        inputInterface.InpStart + kvp.Key,
                                        inputInterface.Address.CentralUnit));
        }
      }
    }
  }
}
