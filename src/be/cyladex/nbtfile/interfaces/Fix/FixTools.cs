/*
 * Repairs a loaded DoipTable in place, one fix per extension method; each fix returns the same
 * table, except FixUserTable, which returns a change flag. Most fixes fill in missing defaults on
 * sensors, fans, audio inputs and temperature limits. The airco fix moves the sensor ranges of
 * interfaces that start inside an airco interface's range. It first uses SearchInDoip to collect
 * every reference to each sensor, before any Load changes, and then has MoveSensor rewrite those
 * references. The tunable white fix keeps each daylight curve's dimmer list in step with what
 * SearchCtcReferencesInDoip finds. FixUserTable syncs the table's users with a remote user list,
 * first by email and then by tag and card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.Extensions;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Extensions;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.users;
using be.cyladex.nbtfile.extensions;
using NBTTABLE;

namespace be.cyladex.nbtfile.interfaces.Fix
{

    /// <summary>
    /// Every method works on the DoipTable passed in; the class has no fields, so nothing is kept
    /// between calls.
    /// </summary>
    public static class FixTools
    {
        /**
         * Verzamelingsfunctie voor de fixes die moeten gebeuren in een DOIP tabel
        */

        public static DoipTable FixAudioZoneAudioSourceLink(this DoipTable doipTable)
        {
            // Each input of each audio zone with Nr above 0 and CentralNr still -1 takes the
            // zone's Centrale. For example, in a zone with Centrale 3 and inputs {Nr 2, CentralNr
            // -1} and {Nr 0, CentralNr -1}, only the first input is set to 3. Inputs with any
            // other CentralNr are left alone.
            foreach (KeyValuePair<int, TTAudioZone> kvp in doipTable.audiozones)
                foreach (var item in kvp.Value.mInputs.Where(x => x.Nr > 0 && x.CentralNr == -1))
                    item.CentralNr = kvp.Value.Centrale;
            return doipTable;
        }

        public static DoipTable FixCtcDummyCurves(this DoipTable doipTable)
        {
            if (doipTable.daylightCurves.Count <= 1) return doipTable;
            TTDaylightSinusCurveFunction dummyFunction = doipTable.daylightCurves.Select(x => x.Value).First(x => x.Centrale == 0);
            return doipTable;
        }

        public static DoipTable InitializateHeatSystemTypes(
            this DoipTable doipTable,
            ICoolingSystemTypeService coolingSystemTypes,
            IHeatingSystemTypeService heatingSystemTypes)
        {
            // Temperature sensors with no heating system type get the table-wide GlbVar.verwarming
            // value and are flagged with UseDefaultHeatingType. A sensor that already has a type
            // keeps both its type and its flag.
            foreach (TTSensor ttSensor1 in doipTable.Sensors.Values.Where(x => x.IsTemperatureSensor() && x.HeatingSystemType == null))
            {
                TTSensor ttSensor2 = ttSensor1;
                ttSensor2.HeatingSystemType = doipTable.GlbVar.verwarming;
                ttSensor2.UseDefaultHeatingType = true;
            }
            // The same pass for cooling: a null CoolingSystemType takes GlbVar.koeling and
            // UseDeafultCoolingType is set to true. The two passes are independent, so a sensor
            // can get the default for one and keep its own value for the other.
            foreach (TTSensor ttSensor3 in doipTable.Sensors.Values.Where(x => x.IsTemperatureSensor() && x.CoolingSystemType == null))
            {
                TTSensor ttSensor4 = ttSensor3;
                ttSensor4.CoolingSystemType = doipTable.GlbVar.koeling;
                ttSensor4.UseDeafultCoolingType = true;
            }
            return doipTable;
        }

        public static DoipTable FixFanCeilingSweepLevel(this DoipTable doipTable) {
            // Fan functions whose output exists, has a non-zero mFnc and has level 0 get level
            // byte.MaxValue (255). Outputs with mFnc 0 or with any non-zero level are not touched.
            foreach (TTFanFnc fanFnc in doipTable.fanfncs.Select(x => x.Value).Where(x => x.mOutpfan != null && x.mOutpfan.mFnc != 0 && x.mOutpfan.Lvl == 0))
                fanFnc.mOutpfan.Lvl = byte.MaxValue;
            return doipTable;
        }

        public static DoipTable FixCtcTunableWhiteReferences(this DoipTable doipTable)
        {
            // Every daylight curve is checked against every tunable white dimmer, so each curve
            // and dimmer pair runs its own full SearchCtcReferencesInDoip scan.
            foreach (TTDaylightSinusCurveFunction curveFunction in doipTable.daylightCurves.Select(x => x.Value))
            {
                foreach (KeyValuePair<int, TTCDimmerBase> tunableWhiteDimmer in doipTable.tcDimmers)
                {
                    // Finds function sets that address this dimmer (same Fnc, Centrale and Load)
                    // and whose daylight curve address equals this curve's mAdres.
                    List<TTFncSet> ffnSets = SearchCtcReferencesInDoip(doipTable, tunableWhiteDimmer.Value.Fnc, tunableWhiteDimmer.Value.Centrale, tunableWhiteDimmer.Value.Load, curveFunction.mAdres);
                    // When such a reference exists and the curve holds no set for the dimmer yet,
                    // a new set with NbtType 't' is added. The check against GetAllFunctionSets
                    // keeps a second run from adding the same dimmer again.
                    if (ffnSets.Any() && !curveFunction.GetAllFunctionSets().Any(x => x.mFnc == tunableWhiteDimmer.Value.Fnc && x.Centrale == tunableWhiteDimmer.Value.Centrale && x.Load == tunableWhiteDimmer.Value.Load))
                        curveFunction.TunableWhiteFunctions.Add(new TTFncSet(tunableWhiteDimmer.Value.Fnc, tunableWhiteDimmer.Value.Load, tunableWhiteDimmer.Value.Centrale)
                        {
                            NbtType = 't'
                        });
                    else if (!ffnSets.Any() && !tunableWhiteDimmer.Value.IsDefaultUsedForDayLightCurve)
                    {
                        //Delete references
                        TTFncSet ffnSet = curveFunction.GetAllFunctionSets().FirstOrDefault(x => x.mFnc == tunableWhiteDimmer.Value.Fnc && x.Load == tunableWhiteDimmer.Value.Load && x.Centrale == tunableWhiteDimmer.Value.Centrale);
                        // This branch runs only when no reference is left and the dimmer is not
                        // marked IsDefaultUsedForDayLightCurve. The first matching set found among
                        // the curve's sets is then removed from TunableWhiteFunctions. A dimmer
                        // used by default keeps its entry even with no references.
                        if (ffnSet != null) curveFunction.TunableWhiteFunctions.Remove(ffnSet);
                    }
                }
            }
            return doipTable;
        }

        public static DoipTable FixSensorZoneRangeOverlapsBecauseOfAircoIp(this DoipTable doipTable)
        {
            // Gets the lowest-starting airco interface that some other interface starts inside of;
            // null skips the loop entirely.
            InputInterface referenceAiro = GetAircoInterfaceThatHasOverlaps(doipTable);
            // Each pass repacks the interfaces that follow one airco interface and then searches
            // again, because the moved ranges can now start inside another airco range further on.
            // The loop ends only when no interface starts inside any airco range.
            while(referenceAiro!=null)
            {
                    // Takes every other interface that starts at or after the airco start, not
                    // only those inside its range. Sorting by SensStart keeps their relative order
                    // when they are packed behind the airco range.
                    List<InputInterface> iInfaceListFixes = doipTable.InputInterfaces.Select(x => x.Value).Where(iinterface => iinterface != referenceAiro)
                    .Where(iinterface => iinterface.SensStart >= referenceAiro.SensStart) //Ga menig langs de interfaces die na de airco interface komen in doip.table
                    .OrderBy(iinterface => iinterface.SensStart)
                    .ToList();
                // Keeps the sorted order of the interfaces for the renumbering below.
                List<InputInterface> previousFixedIfaces = new List<InputInterface>();
                // Per sensor, holds its interface and every place that refers to it, as found by
                // SearchInDoip. The search must finish for all sensors before any SensStart or
                // Load changes, because it matches on the old Load and hash key.
                Dictionary<TTSensor, Tuple<InputInterface, List<TTFncSet>, List<TTSensor>, List<LcdInfo>, List<InputInterface>, List<Room>, List<ItemList>>> adresToFix = new Dictionary<TTSensor, Tuple<InputInterface, List<TTFncSet>, List<TTSensor>, List<LcdInfo>, List<InputInterface>, List<Room>, List<ItemList>>>();
                foreach (InputInterface iiInterface in iInfaceListFixes)
                {
                    previousFixedIfaces.Add(iiInterface);
                    // An interface's Sensors map has the sensor's key in doipTable.Sensors as its
                    // key and the sensor's offset within the interface range as its value;
                    // MoveSensor reads both.
                    foreach (KeyValuePair<int, int> sensor in iiInterface.Sensors)
                    {
                        List<TTFncSet> foundInFunctionSets = new List<TTFncSet>();
                        List<TTSensor> foundInSensors = new List<TTSensor>();
                        List<LcdInfo> interfaceHashList = new List<LcdInfo>();
                        List<InputInterface> interfaceList = new List<InputInterface>();
                        List<Room> rooms = new List<Room>();
                        List<ItemList> servusList = new List<ItemList>();

                        TTSensor findingSensor = doipTable.Sensors[sensor.Key];
                        // The search address is the sensor's own Centrale, Fnc and Load, together
                        // with its key in the table.
                        SearchInDoip(doipTable, findingSensor.Centrale, findingSensor.Fnc, findingSensor.Load, sensor.Key, foundInFunctionSets, foundInSensors, interfaceHashList, interfaceList, rooms, servusList);
                        // A sensor listed under two interfaces keeps only the entry written last,
                        // which comes from the interface with the higher SensStart.
                        adresToFix[findingSensor] = new Tuple<InputInterface, List<TTFncSet>, List<TTSensor>, List<LcdInfo>, List<InputInterface>, List<Room>, List<ItemList>>(iiInterface, foundInFunctionSets, foundInSensors, interfaceHashList, interfaceList, rooms, servusList);
                    }

                }
                // Worked example: an airco at SensStart 10 with mSensCount 4 covers 10 to 13.
                // Interfaces A (start 12, count 3) and B (start 20, count 2) become A at 14 and B
                // at 17, with no gap between them.
                int nextInterfaceStart = referenceAiro.SensStart + referenceAiro.mSensCount;
                foreach (InputInterface iiInterface in previousFixedIfaces)
                {
                    iiInterface.SensStart = nextInterfaceStart;
                    nextInterfaceStart = nextInterfaceStart + iiInterface.mSensCount;
                }
                // The sensors are only moved after every new SensStart is set, because MoveSensor
                // builds the new Load from that start. Sensors moving up go from the highest Load
                // down and sensors moving down from the lowest up, so none lands on the key of a
                // sensor that has not moved yet.
                foreach (KeyValuePair<TTSensor, Tuple<InputInterface, List<TTFncSet>, List<TTSensor>, List<LcdInfo>, List<InputInterface>, List<Room>, List<ItemList>>> kvp in adresToFix.OrderByDescending(x => Math.Sign(x.Value.Item1.SensStart + x.Value.Item1.Sensors[x.Key.GetHashCode()] - x.Key.Load) * x.Key.Load))
                {
                    MoveSensor(kvp.Key, kvp.Value.Item1, kvp.Value.Item2, kvp.Value.Item3, kvp.Value.Item4, kvp.Value.Item5, kvp.Value.Item6, kvp.Value.Item7, doipTable);
                }
                // Recomputed from the updated SensStart values, so a new overlap created by this
                // pass is handled in the next one.
                referenceAiro = GetAircoInterfaceThatHasOverlaps(doipTable);
            }
            return doipTable;
        }

        private static InputInterface GetAircoInterfaceThatHasOverlaps(this DoipTable doipTable)
        {
            // Takes each airco interface together with its start and count; GetKind is compared
            // with Interfaces.TDS_AIRCO_IP as an int.
            var aicoInterfaces = doipTable.InputInterfaces.Select(x => x.Value)
                                                          .Where(iinterface1 => iinterface1.GetKind() == (int) Interfaces.TDS_AIRCO_IP)
                                                          .Select(iinterface1 => new { AircoInterface = iinterface1, StartSensorRange = iinterface1.SensStart, RangeCount = iinterface1.mSensCount}).ToList();
            // With no airco interface there is nothing to move, so null is returned.
            if (!aicoInterfaces.Any())return null;
            // Pairs every interface with every airco interface except itself and keeps the pair
            // when the interface's SensStart lies in [start, start + count). For an airco with
            // start 10 and count 4, starts 10 to 13 conflict and start 14 does not. Only the other
            // interface's start is tested, so an interface that begins before the airco start is
            // not counted here.
            var aircoInterfacesWithIntervals = doipTable.InputInterfaces.Select(x => x.Value)
                                                                                  .SelectMany(iinterface => aicoInterfaces,
                                                                                             (iinterface, aircoInterface) =>
                                                                                                 new { iinterface, aircoInterface })
                                                                                  .Where(a => a.aircoInterface.AircoInterface != a.iinterface)
                                                                                  .Where(a => a.iinterface.SensStart >= a.aircoInterface.StartSensorRange && a.iinterface.SensStart < a.aircoInterface.StartSensorRange + a.aircoInterface.RangeCount)
                                                                                  .OrderBy(a => a.iinterface.SensStart)
                                                                                  .Select(a => new {AircoInterface = a.aircoInterface.AircoInterface, ConflictingInterface = a.iinterface})
                                                                                  .ToList();
            // null when no interface starts inside any airco range.
            if (!aircoInterfacesWithIntervals.Any()) return null;
            // Of the airco interfaces that have a conflict, the one with the lowest SensStart is
            // returned, so ranges are fixed from the front.
            return aircoInterfacesWithIntervals.Select(x => x.AircoInterface)
                                               .OrderBy(x => x.SensStart)
                                               .Distinct()
                                               .First();
        }

        private static void MoveSensor(
            this TTSensor sensor,
            InputInterface interfaceOfSensor,
            List<TTFncSet> ffnSet,
            List<TTSensor> sensorList,
            List<LcdInfo> interfaceHashList,
            List<InputInterface> remoteControllerInterfaces,
            List<Room> roomHashReference,
            List<ItemList> servusList,
            DoipTable doipTable)
        {
            // Must run after the interface's SensStart has been updated, and uses references
            // gathered before anything moved. The old hash and Load are kept because the table key
            // and the gathered references still hold them.
            int oldHashKeyOfSensor = sensor.GetHashCode();
            int oldLoad = sensor.Load;
            // Example: with a new SensStart of 14 and a stored offset of 2, the sensor gets Load
            // 16.
            int intOffset = interfaceOfSensor.Sensors[sensor.GetHashCode()];
            //inhoud van sensor aanpassen
            sensor.Load = (short) (interfaceOfSensor.SensStart + intOffset);
            //sensorlocatie aanpassen
            doipTable.Sensors.Remove(oldHashKeyOfSensor);
            // The sensor is stored under the hash it has after the Load change, which is why the
            // old key is removed first. The interface's Sensors map is re-keyed the same way, with
            // the offset unchanged.
            doipTable.Sensors[sensor.GetHashCode()] = sensor;

            int storedOffset = interfaceOfSensor.Sensors[oldHashKeyOfSensor];
            interfaceOfSensor.Sensors.Remove(oldHashKeyOfSensor);
            interfaceOfSensor.Sensors[sensor.GetHashCode()] = storedOffset;
            //Aanpassen van alle referenties
            foreach (TTFncSet ttFncSet in ffnSet)
                ttFncSet.Load = be.cyladex.nbtbase.Extensions.TTFncSetEx.GetHashForFncSet(sensor.Load, sensor.Centrale);
            // Other sensors were collected when their first slot points at this sensor's hash.
            foreach (TTSensor ttSensor in sensorList)
                ttSensor.SetLd1(0, sensor.GetHashCode());
            // LCD entries that were found by the old hash now hold the new hash.
            foreach (LcdInfo lcdInfo in interfaceHashList)
                lcdInfo.mKey = sensor.GetHashCode();
            // These interfaces were gathered when any of their sensor, audio zone or zone fields
            // held the old hash, so mSensorzone is compared before it is changed.
            foreach (InputInterface remoteControllerInterface in remoteControllerInterfaces)
            {
                if (remoteControllerInterface.mSensorzone == oldHashKeyOfSensor)
                    remoteControllerInterface.mSensorzone = sensor.GetHashCode();
            }
            foreach (Room room in roomHashReference)
            {
                // Rooms were collected when they hold the old hash or have it as their audio zone.
                // A room that matched only on the audio zone has no sensor zone to re-key.
                int index = Array.IndexOf(room.GetSensorZones(), oldHashKeyOfSensor);
                if (index >= 0)
                    room.GetSensorZones()[index] = sensor.GetHashCode();
            }
            // Servus icon lists match on function, old Load and centrale, not on hash; each
            // matching entry takes the new Load. Only entries below count are scanned.
            foreach (ItemList itemList in servusList)
            {
                int urlIndex = 0;
                while (urlIndex < itemList.count)
                {
                    if (itemList.fnc[urlIndex] == sensor.Fnc && itemList.load[urlIndex] == oldLoad &&
                        itemList.mCen[urlIndex] == sensor.Centrale)
                    {
                        itemList.load[urlIndex] = sensor.Load;
                    }
                    urlIndex++;
                }
            }
        }

        /// <summary>
        /// Appends to the seven lists, without clearing them, every object in the table that refers
        /// to the address (cen, fnc, ld) or to hashKey. MoveSensor later rewrites each entry found.
        /// </summary>
        private static void SearchInDoip(
            DoipTable doipTable,
            byte cen, byte fnc, short ld, int hashKey,
            List<TTFncSet> foundInFunctionSets,
            List<TTSensor> foundInSensors,
            List<LcdInfo> interfaceHashList,
            List<InputInterface> interfaceList,
            List<Room> rooms,
            List<ItemList> servusList)
        {
            // For function 20 the address is matched by the sensor's table key instead of its
            // Load, so ld is replaced by hashKey in every check below.
            if (fnc == 20)
                ld = (short)hashKey;

            // Here and in the sensor checks, cen 0 matches any centrale. The user, mood, step,
            // device, GUI and servus checks below need an exact centrale.
            if (doipTable.GlbVar.outpStart.mFnc == fnc && doipTable.GlbVar.outpStart.Load == ld && (doipTable.GlbVar.outpStart.Centrale == cen || cen == 0))
                foundInFunctionSets.Add(doipTable.GlbVar.outpStart);
            if (doipTable.GlbVar.service.mAlarm.mFnc == fnc && doipTable.GlbVar.service.mAlarm.Load == ld && (doipTable.GlbVar.service.mAlarm.Centrale == cen || cen == 0))
                foundInFunctionSets.Add(doipTable.GlbVar.service.mAlarm);

            // Clock outputs are compared through AddresEquals.
            foreach (KeyValuePair<int, TTClockLine> kvp in doipTable.clocks)
            {
                if (kvp.Value.mOutput.AddresEquals(cen, fnc, ld))
                    foundInFunctionSets.Add(kvp.Value.mOutput);
            }
            // Both the condition and the function of every access rule are checked, for users and
            // for groups alike.
            foundInFunctionSets.AddRange(doipTable.users.Users.SelectMany(x => x.AccessRules).Select(x => x.Condition).Where(x => x.Centrale == cen && x.mFnc == fnc && x.Load == ld));
            foundInFunctionSets.AddRange(doipTable.users.Users.SelectMany(x => x.AccessRules).Select(x => x.Function).Where(x => x.Centrale == cen && x.mFnc == fnc && x.Load == ld));
            foundInFunctionSets.AddRange(doipTable.users.mGroups.SelectMany(x => x.AccessRules).Select(x => x.Condition).Where(x => x.Centrale == cen && x.mFnc == fnc && x.Load == ld));
            foundInFunctionSets.AddRange(doipTable.users.mGroups.SelectMany(x => x.AccessRules).Select(x => x.Function).Where(x => x.Centrale == cen && x.mFnc == fnc && x.Load == ld));

            TTDeviceList<int, TTSensor> sensors = doipTable.Sensors;
            // A sensor is added once for each slot that matches, so the same sensor can appear
            // more than once in foundInSensors.
            for (int index = 0; index < sensors.Count; ++index)
            {
                // Sensors that are not Cyladex temperature sensors are compared on slot 0 only,
                // through its function and Ld1. Sensors of types 6, 104, 101 and 106 are skipped.
                TTSensor ttSensor = sensors.Values[index];
                if (ttSensor.IsCyladexTemperatureSensor())
                {
                    // Cyladex temperature sensors carry two function slots (n = 0 and 1), and each
                    // slot can point at another address through Ld1, Ld2 or Ld3.
                    for (int n = 0; n < 2; ++n)
                    {
                        // Which slot fields are compared depends on the searched fnc. For 1, slot
                        // functions 1 or 2 are matched via Ld1, and 56 or 57 via any of Ld1 to
                        // Ld3. For 2, slot function 2 is matched via Ld2; for 8 and 15, the same
                        // slot function via Ld1. Any other fnc matches no slot of these sensors.
                        switch (fnc)
                        {
                            case 1:
                            {
                                // The slot function is read once and shared by both tests of this
                                // case.
                                int sensFnc = ttSensor.GetFnc(n);
                                if ((sensFnc == 1 || sensFnc == 2) && ttSensor.GetLd1(n) == ld && (ttSensor.Centrale == cen || cen == 0))
                                    foundInSensors.Add(ttSensor);
                                if (new int[] {56, 57}.Contains(sensFnc) && (ttSensor.GetLd1(n) == ld || ttSensor.GetLd2(n) == ld || ttSensor.GetLd3(n) == ld) && (ttSensor.Centrale == cen || cen == 0))
                                    foundInSensors.Add(ttSensor);
                            }
                                break;
                            case 2:
                                if (ttSensor.GetFnc(n) == 2 && ttSensor.GetLd2(n) == ld && (ttSensor.Centrale == cen || cen == 0))
                                    foundInSensors.Add(ttSensor);
                                break;
                            case 8:
                            case 15:
                                if (ttSensor.GetFnc(n) == fnc && ttSensor.GetLd1(n) == ld && (ttSensor.Centrale == cen || cen == 0))
                                    foundInSensors.Add(ttSensor);
                                break;
                        }
                    }
                }
                else if (ttSensor.GetSensType() != 6 && ttSensor.GetSensType() != 104 && ttSensor.GetSensType() != 101 && ttSensor.GetSensType() != 106 && ttSensor.GetFnc(0) == fnc && ttSensor.GetLd1(0) == ld && (ttSensor.Centrale == cen || cen == 0))
                    foundInSensors.Add(ttSensor);
            }

            TTDeviceList<int, TTGeneralMood> generalmoods = doipTable.generalmoods;
            // The mood, step and device function sets below all need mFnc, Load and Centrale to
            // match exactly.
            foreach (TTFncSet ffnSet in generalmoods.Values.SelectMany(x => x.mExtfncs))
                if (ffnSet.mFnc == fnc && ffnSet.Load == ld && ffnSet.Centrale == cen)
                    foundInFunctionSets.Add(ffnSet);
            foreach (TTFncSet ffnSet in doipTable.timedlmoods.Values.SelectMany(x => x.GetAllFunctionSets()))
                if (ffnSet.mFnc == fnc && ffnSet.Load == ld && ffnSet.Centrale == cen)
                    foundInFunctionSets.Add(ffnSet);
            foreach (TTFncSet ffnSet in doipTable.stepfuncties.Values.SelectMany(x => x.GetAllFunctionSets()))
                if (ffnSet.mFnc == fnc && ffnSet.Load == ld && ffnSet.Centrale == cen)
                    foundInFunctionSets.Add(ffnSet);
            foreach (TTFncSet ffnSet in doipTable.localmoods.Values.SelectMany(x => x.GetAllFunctionSets()))
                if (ffnSet.mFnc == fnc && ffnSet.Load == ld && ffnSet.Centrale == cen)
                    foundInFunctionSets.Add(ffnSet);
            foreach (KeyValuePair<int, TTRGBDimmerBase> ttRgbDimmer in doipTable.rgbDimmers)
                foundInFunctionSets.AddRange(ttRgbDimmer.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            foreach (KeyValuePair<int, TTCDimmerBase> ttTcDimmer in doipTable.tcDimmers)
                foundInFunctionSets.AddRange(ttTcDimmer.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            foreach (KeyValuePair<int, TTCLCFunction> clcFunction in doipTable.clcFunctions)
                foundInFunctionSets.AddRange(clcFunction.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            foreach (KeyValuePair<int, TTMotorFnc> motorfnc in doipTable.motorfncs)
                foundInFunctionSets.AddRange(motorfnc.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            // Motors are reached through the mMotors of each output interface.
            foreach (KeyValuePair<int, TTMotor> kvp in doipTable.ointerfaces.Values.SelectMany(x => x.mMotors))
                foundInFunctionSets.AddRange(kvp.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            foreach (KeyValuePair<int, TTFanFnc> fanfnc in doipTable.fanfncs)
                foundInFunctionSets.AddRange(fanfnc.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            foreach (KeyValuePair<int, TTVentilation> ventfnc in doipTable.ventfncs)
                foundInFunctionSets.AddRange(ventfnc.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            foreach (KeyValuePair<int, TTFanCoil> fanCoilFnc in doipTable.fanCoilFunctions)
                foundInFunctionSets.AddRange(fanCoilFnc.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            foreach (KeyValuePair<int, TTCondition> condition in doipTable.conditions)
                foundInFunctionSets.AddRange(condition.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            foreach (KeyValuePair<int, TTIfElseFnc> elseFnc in doipTable.ifelsefncs)
                foundInFunctionSets.AddRange(elseFnc.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            foreach (KeyValuePair<int, TTCalculation> calculation in doipTable.calculations)
                foundInFunctionSets.AddRange(calculation.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            foreach (KeyValuePair<int, TTProcesFnc> proces in doipTable.procesfncs)
                foundInFunctionSets.AddRange(proces.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            foreach (KeyValuePair<int, TTTimedFnc> timedfnc in doipTable.timedfncs)
                foundInFunctionSets.AddRange(timedfnc.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            foreach (KeyValuePair<int, TTMotionDetector> detector in doipTable.motionDetectors)
                foundInFunctionSets.AddRange(detector.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            foreach (KeyValuePair<int, TTTransFnc> transfnc in doipTable.transfncs)
                foundInFunctionSets.AddRange(transfnc.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            foreach (KeyValuePair<int, TTVideoDoorPhone> videoDoorPhone in doipTable.videoDoorPhones)
                foundInFunctionSets.AddRange(videoDoorPhone.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            // Buttons come from every input interface; null buttons are skipped.
            foreach (KeyValuePair<int, TTButton> ttButton in doipTable.InputInterfaces.Select(x => x.Value).SelectMany(x => x.GetButtons()))
                if (ttButton.Value != null)
                    foundInFunctionSets.AddRange(ttButton.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld));
            // Interfaces are matched only by hashKey: through a value in their Sensors or
            // mAudZones, or through their mSensorzone or mAudiozone field.
            foreach (InputInterface interInterface in doipTable.InputInterfaces.Where(x => x.Value.Sensors.Any(y => y.Value == hashKey) || x.Value.mAudZones.Any(y => y.Value == hashKey) || (x.Value.mSensorzone == hashKey || x.Value.mAudiozone == hashKey)).Select(x => x.Value))
                interfaceList.Add(interInterface);
            // Rooms match when one of their sensor zones or their audio zone equals hashKey.
            rooms.AddRange(doipTable.rooms.Values.Where(x => x.GetSensorZones().Any(y => y == hashKey) || x.GetAudioZone() == hashKey));
            // Items on every page of every GUI are checked through their function set.
            foreach (TTFncSet gfncSet in doipTable.guis.Values.SelectMany(x => x.mPages).SelectMany(x => x.mItems).Select(x => x.mFncSet))
                if (gfncSet.mFnc == fnc && gfncSet.Load == ld && gfncSet.Centrale == cen)
                    foundInFunctionSets.Add(gfncSet);
            // Each cell of each servus icon grid is scanned entry by entry up to fnc.Length. A
            // cell is added once per matching entry, so it can appear in servusList more than
            // once.
            foreach (ItemList[,] itemListArray in doipTable.servussen.Select(x => x.Value.icons))
            {
                for (int rowIndex = 0; rowIndex < itemListArray.GetLength(0); ++rowIndex)
                {
                    for (int columnIndex = 0; columnIndex < itemListArray.GetLength(1); ++columnIndex)
                    {
                        int entryIndex = 0;
                        while (entryIndex < itemListArray[rowIndex, columnIndex].fnc.Length)
                        {
                            if (itemListArray[rowIndex, columnIndex].fnc[entryIndex] == fnc && itemListArray[rowIndex, columnIndex].load[entryIndex] == ld && itemListArray[rowIndex, columnIndex].mCen[entryIndex] == cen)
                            {
                                servusList.Add(itemListArray[rowIndex, columnIndex]);
                            }
                            ++entryIndex;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when the set resolves to a daylight curve address equal to ctcAdress; a set
        /// with no curve address gives null and so false.
        /// </summary>
        private static bool IsReferenceToCtc(TTFncSet fncSet, TTAdres ctcAdress)
        {
            object curveAdress = be.cyladex.nbtfile.doip.Extensions.TTFncSetEx.getDayLightCurveAdress(fncSet);
            return curveAdress != null && curveAdress.Equals(ctcAdress);
        }

        /// <summary>
        /// Uses the same address match as SearchInDoip, but over fewer collections and with the
        /// extra IsReferenceToCtc test; only the start output lets cen 0 match any centrale.
        /// Returns a new list, which is empty when nothing refers to the curve.
        /// </summary>
        private static List<TTFncSet> SearchCtcReferencesInDoip(DoipTable doipTable, byte fnc, byte cen, short ld, TTAdres ctcAdress)
        {
            List<TTFncSet> foundInFunctionSets = new List<TTFncSet>();
            if (doipTable.GlbVar.outpStart.mFnc == fnc && doipTable.GlbVar.outpStart.Load == ld && (doipTable.GlbVar.outpStart.Centrale == cen || cen == 0) && IsReferenceToCtc(doipTable.GlbVar.outpStart, ctcAdress))
                foundInFunctionSets.Add(doipTable.GlbVar.outpStart);
            foreach (KeyValuePair<int, TTClockLine> kvp in doipTable.clocks)
            {
                if (kvp.Value.mOutput.AddresEquals(cen, fnc, ld) && IsReferenceToCtc(kvp.Value.mOutput, ctcAdress))
                    foundInFunctionSets.Add(kvp.Value.mOutput);
            }
            TTDeviceList<int, TTGeneralMood> generalmoods = doipTable.generalmoods;
            foreach (TTFncSet ffnSet in generalmoods.Values.SelectMany(x => x.mExtfncs))
                if (ffnSet.mFnc == fnc && ffnSet.Load == ld && ffnSet.Centrale == cen && IsReferenceToCtc(ffnSet, ctcAdress))
                    foundInFunctionSets.Add(ffnSet);
            foreach (TTFncSet ffnSet in doipTable.timedlmoods.Values.SelectMany(x => x.GetAllFunctionSets()))
                if (ffnSet.mFnc == fnc && ffnSet.Load == ld && ffnSet.Centrale == cen && IsReferenceToCtc(ffnSet, ctcAdress))
                    foundInFunctionSets.Add(ffnSet);
            foreach (TTFncSet ffnSet in doipTable.stepfuncties.Values.SelectMany(x => x.GetAllFunctionSets()))
                if (ffnSet.mFnc == fnc && ffnSet.Load == ld && ffnSet.Centrale == cen && IsReferenceToCtc(ffnSet, ctcAdress))
                    foundInFunctionSets.Add(ffnSet);
            foreach (TTFncSet ffnSet in doipTable.localmoods.Values.SelectMany(x => x.GetAllFunctionSets()))
                if (ffnSet.mFnc == fnc && ffnSet.Load == ld && ffnSet.Centrale == cen && IsReferenceToCtc(ffnSet, ctcAdress))
                    foundInFunctionSets.Add(ffnSet);
            foreach (KeyValuePair<int, TTIfElseFnc> elseFnc in doipTable.ifelsefncs)
                foundInFunctionSets.AddRange(elseFnc.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld && IsReferenceToCtc(x, ctcAdress)));
            foreach (KeyValuePair<int, TTCalculation> calculation in doipTable.calculations)
                foundInFunctionSets.AddRange(calculation.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld && IsReferenceToCtc(x, ctcAdress)));
            foreach (KeyValuePair<int, TTProcesFnc> proces in doipTable.procesfncs)
                foundInFunctionSets.AddRange(proces.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld && IsReferenceToCtc(x, ctcAdress)));
            foreach (KeyValuePair<int, TTTimedFnc> timedfnc in doipTable.timedfncs)
                foundInFunctionSets.AddRange(timedfnc.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld && IsReferenceToCtc(x, ctcAdress)));
            foreach (KeyValuePair<int, TTMotionDetector> detector in doipTable.motionDetectors)
                foundInFunctionSets.AddRange(detector.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld && IsReferenceToCtc(x, ctcAdress)));
            foreach (KeyValuePair<int, TTTransFnc> transfnc in doipTable.transfncs)
                foundInFunctionSets.AddRange(transfnc.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld && IsReferenceToCtc(x, ctcAdress)));
            foreach (KeyValuePair<int, TTButton> ttButton in doipTable.InputInterfaces.Select(x => x.Value).SelectMany(x => x.GetButtons()))
                if (ttButton.Value != null)
                    foundInFunctionSets.AddRange(ttButton.Value.GetAllFunctionSets().Where(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld && IsReferenceToCtc(x, ctcAdress)));
            return foundInFunctionSets;
        }

        /// <summary>
        /// Fix the doip table users.
        /// </summary>
        /// <returns>Succeeded updating</returns>
        public static bool FixUserTable(this DoipTable doipTable, List<CloudUserInfo> remoteUsers)
        {
            // Both steps always run, because the local pass is called whatever the cloud result.
            // The result is true when either step changed the table.
            bool returnValue = FixCloudUsers(doipTable, remoteUsers);
            if (FixLocalUsers(doipTable, remoteUsers)) returnValue = true;
            return returnValue;
        }

        private static bool FixCloudUsers(this DoipTable doipTable, List<CloudUserInfo> remoteUsers)
        {
            bool returnValue = false;
            // Remote users whose email no local user has yet are added. Emails are compared with
            // ==, which is case-sensitive, so addresses that differ only in case count as
            // different.
            List<CloudUserInfo> remoteUsersToAdd = remoteUsers.Where(x => !string.IsNullOrEmpty(x.Email)).Where(x => !doipTable.users.Users.Any(y => y.EmailAddress == x.Email)).ToList();
            List<User> addedUsers = new List<User>();
            foreach (CloudUserInfo userToAdd in remoteUsersToAdd)
            {
                User newDoipUser = null;
                User existingUser = doipTable.users.Users.FirstOrDefault(x => x.mId == userToAdd.IdInProsoft);
                // If a local user already holds the remote IdInProsoft, that user moves to the
                // highest id plus one so the new user can take the id. With ids 1, 2 and 5 and a
                // remote id of 2, the old user 2 becomes 6.
                if (existingUser != null) existingUser.mId = doipTable.users.Users.Select(x => x.mId).Max() + 1;
                // The new user takes the remote IdInProsoft and Name, plus the remote card, tag,
                // logging flag, group and cloud role.
                newDoipUser = new User(userToAdd.IdInProsoft, userToAdd.Name);
                newDoipUser.EmailAddress = userToAdd.Email;
                newDoipUser.ProximityCard = userToAdd.CardNumber;
                newDoipUser.ProximityTag = userToAdd.TagNumber;
                newDoipUser.AllowLogging = userToAdd.PortaEnabled;
                // The integrator flag is set when any role equals the name of CloudRoles.Si, with
                // both sides lowered by ToLower.
                newDoipUser.IsSystemIntegrator = userToAdd.Roles.Any(x => x.ToLower() == CloudRoles.Si.ToString().ToLower());
                newDoipUser.CloudRole = userToAdd.Roles.GetCloudRole();
                newDoipUser.Group = userToAdd.GroupId;
                addedUsers.Add(newDoipUser);
                doipTable.users.AddUser(newDoipUser);
                returnValue = true;
            }
            List<User> deletedUsers = new List<User>();
            // Any local user without a matching email among the remote users is removed, including
            // users that have no email at all. An email-less user that an email-less remote user
            // matches by tag or card is kept for the by-tag and by-card passes that run after this
            // one, which would otherwise add it back as a new user.
            foreach (User user in doipTable.users.Users)
            {
                CloudUserInfo foundUser = remoteUsers.FirstOrDefault(x => user.EmailAddress == x.Email && !string.IsNullOrEmpty(user.EmailAddress));
                bool keptByTagOrCard = string.IsNullOrEmpty(user.EmailAddress) && remoteUsers.Any(x => string.IsNullOrEmpty(x.Email) && ((x.TagNumber.HasValue && x.TagNumber == user.ProximityTag) || (x.CardNumber.HasValue && x.CardNumber == user.ProximityCard)));
                if (foundUser == null && !keptByTagOrCard && !addedUsers.Any(x => x == user))
                {
                    deletedUsers.Add(user);
                }
                else if (foundUser != null)
                {
                    // A user matched by email gets its integrator flag and cloud role refreshed
                    // from the remote entry on every run.
                    user.IsSystemIntegrator = foundUser.Roles.Any(x => x.ToLower() == CloudRoles.Si.ToString().ToLower());
                    user.CloudRole = foundUser.Roles.GetCloudRole();
                }
            }
            // Removal happens after the loop, so Users is not changed while it is being
            // enumerated.
            foreach (User deletedUser in deletedUsers)
            {
                doipTable.users.Users.Remove(deletedUser);
                returnValue = true;
            }
            return returnValue;
        }

        private static bool FixLocalUsers(this DoipTable doipTable, List<CloudUserInfo> remoteUsers)
        {
            // The tag, card and id passes all run, in that order; the result is true if any of
            // them changed the table.
            bool returnValue = FixLocalUsersByTag(doipTable, remoteUsers);
            if (FixLocalUsersByCard(doipTable, remoteUsers)) returnValue = true;
            if (FixLocalUsersById(doipTable, remoteUsers)) returnValue = true;
            return returnValue;
        }

        private static bool FixLocalUsersByTag(this DoipTable doipTable, List<CloudUserInfo> remoteUsers)
        {
            bool returnValue = false;
            // Candidates are remote users with no email but with a tag that no email-less local
            // user holds. The query is lazy and reads Users again for each candidate. So once one
            // remote user with tag 7 has been added, a second remote user with tag 7 is skipped.
            IEnumerable<CloudUserInfo> remoteUsersToAdd = remoteUsers.Where(x => string.IsNullOrEmpty(x.Email) && x.TagNumber.HasValue).Where(x => !doipTable.users.Users.Any(y => string.IsNullOrEmpty(y.EmailAddress) && y.ProximityTag == x.TagNumber));
            List<User> addedUsers = new List<User>();
            foreach (CloudUserInfo userToAdd in remoteUsersToAdd)
            {
                User newDoipUser = null;
                User existingUser = doipTable.users.Users.FirstOrDefault(x => x.mId == userToAdd.IdInProsoft);
                // If a local user already holds the remote id and has the same Name, only the tag
                // is copied in and no new user is made. With a different Name, the local user
                // moves to the highest id plus one and a new user is built for the remote entry.
                if (existingUser != null)
                {
                    if (existingUser.Name == userToAdd.Name)
                        existingUser.ProximityTag = userToAdd.TagNumber;
                    else
                    {
                        existingUser.mId = doipTable.users.Users.Select(x => x.mId).Max() + 1;
                        {
                            newDoipUser = new User(userToAdd.IdInProsoft, userToAdd.Name);
                            newDoipUser.EmailAddress = userToAdd.Email;
                            newDoipUser.ProximityCard = userToAdd.CardNumber;
                            newDoipUser.ProximityTag = userToAdd.TagNumber;
                            newDoipUser.AllowLogging = userToAdd.PortaEnabled;
                            newDoipUser.IsSystemIntegrator = userToAdd.Roles.Any(x => x.ToLower() == CloudRoles.Si.ToString().ToLower());
                            newDoipUser.CloudRole = userToAdd.Roles.GetCloudRole();
                            newDoipUser.Group = userToAdd.GroupId;
                        }
                    }
                }
                else
                {
                    newDoipUser = new User(userToAdd.IdInProsoft, userToAdd.Name);
                    newDoipUser.EmailAddress = userToAdd.Email;
                    newDoipUser.ProximityCard = userToAdd.CardNumber;
                    newDoipUser.ProximityTag = userToAdd.TagNumber;
                    newDoipUser.AllowLogging = userToAdd.PortaEnabled;
                    newDoipUser.IsSystemIntegrator = userToAdd.Roles.Any(x => x.ToLower() == CloudRoles.Si.ToString().ToLower());
                    newDoipUser.CloudRole = userToAdd.Roles.GetCloudRole();
                    newDoipUser.Group = userToAdd.GroupId;
                }
                // newDoipUser stays null when an existing user was only updated, so nothing is
                // added for that entry.
                if (newDoipUser != null)
                {
                    addedUsers.Add(newDoipUser);
                    doipTable.users.AddUser(newDoipUser);
                    returnValue = true;
                }
            }
            List<User> deletedUsers = new List<User>();
            // Email-less local users with a tag are removed when no remote user, with or without
            // email, has that tag, unless they were added in this pass.
            foreach (User user in doipTable.users.Users.Where(x => string.IsNullOrEmpty(x.EmailAddress) && x.ProximityTag.HasValue))
            {
                CloudUserInfo foundUser = remoteUsers.FirstOrDefault(x =>
                x.TagNumber == user.ProximityTag
                && string.IsNullOrEmpty(user.EmailAddress));
                if (foundUser == null && !addedUsers.Any(x => x == user))
                {
                    deletedUsers.Add(user);
                }
            }
            // Removal happens after the loop, for the same enumeration reason as in the cloud
            // pass.
            foreach (User deletedUser in deletedUsers)
            {
                doipTable.users.Users.Remove(deletedUser);
                returnValue = true;
            }
            return returnValue;
        }

        private static bool FixLocalUsersByCard(this DoipTable doipTable, List<CloudUserInfo> remoteUsers)
        {
            bool returnValue = false;
            // Works like the tag pass but is keyed on CardNumber and ProximityCard; a same-named
            // local user with the remote id gets the card copied in.
            IEnumerable<CloudUserInfo> remoteUsersToAdd = remoteUsers.Where(x => string.IsNullOrEmpty(x.Email) && x.CardNumber.HasValue).Where(x => !doipTable.users.Users.Any(y => string.IsNullOrEmpty(y.EmailAddress) && y.ProximityCard == x.CardNumber));
            List<User> addedUsers = new List<User>();
            foreach (CloudUserInfo userToAdd in remoteUsersToAdd)
            {
                User newDoipUser = null;
                User existingUser = doipTable.users.Users.FirstOrDefault(x => x.mId == userToAdd.IdInProsoft);
                if (existingUser != null)
                {
                    if (existingUser.Name == userToAdd.Name)
                        existingUser.ProximityCard = userToAdd.CardNumber;
                    else
                    {
                        existingUser.mId = doipTable.users.Users.Select(x => x.mId).Max() + 1;
                        {
                            newDoipUser = new User(userToAdd.IdInProsoft, userToAdd.Name);
                            newDoipUser.EmailAddress = userToAdd.Email;
                            newDoipUser.ProximityCard = userToAdd.CardNumber;
                            newDoipUser.ProximityTag = userToAdd.TagNumber;
                            newDoipUser.AllowLogging = userToAdd.PortaEnabled;
                            newDoipUser.IsSystemIntegrator = userToAdd.Roles.Any(x => x.ToLower() == CloudRoles.Si.ToString().ToLower());
                            newDoipUser.CloudRole = userToAdd.Roles.GetCloudRole();
                            newDoipUser.Group = userToAdd.GroupId;
                        }
                    }
                }
                else
                {
                    newDoipUser = new User(userToAdd.IdInProsoft, userToAdd.Name);
                    newDoipUser.EmailAddress = userToAdd.Email;
                    newDoipUser.ProximityCard = userToAdd.CardNumber;
                    newDoipUser.ProximityTag = userToAdd.TagNumber;
                    newDoipUser.AllowLogging = userToAdd.PortaEnabled;
                    newDoipUser.IsSystemIntegrator = userToAdd.Roles.Any(x => x.ToLower() == CloudRoles.Si.ToString().ToLower());
                    newDoipUser.CloudRole = userToAdd.Roles.GetCloudRole();
                    newDoipUser.Group = userToAdd.GroupId;
                }
                if (newDoipUser != null)
                {
                    addedUsers.Add(newDoipUser);
                    doipTable.users.AddUser(newDoipUser);
                    returnValue = true;
                }
            }
            List<User> deletedUsers = new List<User>();
            // Email-less local users with a card are removed when no remote user has that card
            // number, unless they were just added in this pass.
            foreach (User user in doipTable.users.Users.Where(x => string.IsNullOrEmpty(x.EmailAddress) && x.ProximityCard.HasValue))
            {
                CloudUserInfo foundUser = remoteUsers.FirstOrDefault(x =>
                x.CardNumber == user.ProximityCard
                && string.IsNullOrEmpty(user.EmailAddress));
                if (foundUser == null && !addedUsers.Any(x => x == user))
                {
                    deletedUsers.Add(user);
                }
            }
            foreach (User deletedUser in deletedUsers)
            {
                doipTable.users.Users.Remove(deletedUser);
                returnValue = true;
            }
            return returnValue;
        }

        private static bool FixLocalUsersById(this DoipTable doipTable, List<CloudUserInfo> remoteUsers)
        {
            return false;
        }

        public static DoipTable FixSensorMinimumMaxium(this DoipTable doipTable, ITdsInterfaceService interfaceService)
        {
            // Only temperature sensors with presets whose SensMaxTemp or SensMinTemp is 0 are
            // touched. They are grouped by sensor type so that each type gets its own rule, and
            // types not listed below keep their values.
            IEnumerable<IGrouping<int, TTSensor>> fixedSensors = doipTable.Sensors
            .Select(x => x.Value)
            .Where(sensor => sensor.IsTemperatureSensor())
            .Where(sensor => sensor.HasPresetsAvailable())
            .Where(sensor => sensor.SensMaxTemp == 0 || sensor.SensMinTemp == 0)
            .GroupBy(sensor => sensor.GetSensType(), g => g);
            // IR, solar, wall and DALI temperature sensors share one fixed range. Modbus, IP HVAC
            // and IR cookie sensors take their range from the interface that holds them.
            foreach (IGrouping<int, TTSensor> items in fixedSensors)
            {
                //normal 17 - 25
                if (items.Key == (int)Sensors.IR_TEMPERATURE) items.ForEach(FixTemperatureSensorMinMax);
                //Solar 17 - 25
                else if (items.Key == (int)Sensors.IRSOLAR_TEMPERATURE) items.ForEach(FixTemperatureSensorMinMax);
                //Wall 17 - 25 
                else if (items.Key == (int)Sensors.IRWALL_TEMPERATURE) items.ForEach(FixTemperatureSensorMinMax);
                //Wall dali 17 - 25 
                else if (items.Key == (int)Sensors.DALI_TEMPERATURE) items.ForEach(FixTemperatureSensorMinMax);
                //Modbus 17 - 30 of 16 - 32
                else if (items.Key == (int)Sensors.MODBUS) items.ForEach(x => FixTemperatureSensorModbus(x, doipTable));
                //Ip 17 - 30 of 16 - 32
                else if (items.Key == (int)Sensors.TDSIP_HVAC) items.ForEach(x => FixTemperatureSensorIp(x, doipTable, interfaceService));
                //ET over ir zone
                else if (items.Key == (int)Sensors.IR_COOKIE_HUMIDITY) items.ForEach(x => FixTemperatureSensorIrCookie(x, doipTable));
            }
            return doipTable;
        }

        private static void FixTemperatureSensorMinMax(TTSensor sensor)
        {
            // Writes 40 and 5 to SensMaxTemp and SensMinTemp only; mMinimum and mMaximum are left
            // as they were.
            sensor.SensMaxTemp = 40;
            sensor.SensMinTemp = 5;
        }

        private static void FixTemperatureSensorModbus(TTSensor sensor, DoipTable doipTable)
        {
            // The holding interface is the first whose Sensors keys contain the sensor's hash. If
            // none does, ii is null and reading Kind throws NullReferenceException.
            InputInterface ii = doipTable.InputInterfaces.Select(x => x.Value).FirstOrDefault(x => x.Sensors.Keys.Any(y => y == sensor.GetHashCode()));
            // TDS_HHV_MODBUS_05 interfaces get 17 to 30 and all others get 16 to 32, written to
            // both the limits and the SensMin and SensMax fields.
            if (ii.Kind == Interfaces.TDS_HHV_MODBUS_05)
            {
                sensor.mMinimum = 17;
                sensor.mMaximum = 30;
                sensor.SensMaxTemp = sensor.mMaximum;
                sensor.SensMinTemp = sensor.mMinimum;
                return;
            }
            sensor.mMinimum = 16;
            sensor.mMaximum = 32;
            sensor.SensMaxTemp = sensor.mMaximum;
            sensor.SensMinTemp = sensor.mMinimum;
        }

        private static void FixTemperatureSensorIp(TTSensor sensor, DoipTable doipTable, ITdsInterfaceService interfaceService)
        {
            // The interface is found the same way as for Modbus; a sensor held by no interface
            // leaves ii null, and GetKind then throws.
            InputInterface ii = doipTable.InputInterfaces.Select(x => x.Value).FirstOrDefault(x => x.Sensors.Keys.Any(y => y == sensor.GetHashCode()));
            // The definition is looked up by interface kind; with no definition, the sensor falls
            // back to 16 to 32.
            TdsInterfaceDefinition tdsInterfaceDefinition = interfaceService.GetTdsInterfaceDefinition(ii.GetKind());
            if (tdsInterfaceDefinition == null)
            {
                sensor.mMinimum = 16;
                sensor.mMaximum = 32;
                sensor.SensMaxTemp = sensor.mMaximum;
                sensor.SensMinTemp = sensor.mMinimum;
                return;
            }
            // The interface's Option selects the type by Id. If no type has that Id, tdsType is
            // null and the next line throws.
            TdsInterfaceTypeDefinition tdsType = tdsInterfaceDefinition.PossibleTdsInterfaceTypes.FirstOrDefault(x => x.Id == ii.Option);
            sensor.mMaximum = tdsType.HVACConfiguration.MaximumTemperature;
            sensor.SensMaxTemp = tdsType.HVACConfiguration.MaximumTemperature;
            sensor.mMinimum = tdsType.HVACConfiguration.MinimumTemperature;
            sensor.SensMinTemp = tdsType.HVACConfiguration.MinimumTemperature;
        }

        private static void FixTemperatureSensorIrCookie(TTSensor sensor, DoipTable doipTable)
        {
            InputInterface ii = doipTable.InputInterfaces.Select(x => x.Value).FirstOrDefault(x => x.Sensors.Keys.Any(y => y == sensor.GetHashCode()));
            // The interface is cast to IR_Cookie_HVAC and its device's serial type to
            // SerialTypeHVAC, so an object of another class throws InvalidCastException. The HVAC
            // minimum and maximum are then copied to both field pairs.
            SerialType serialType = SerialLibrary.GetSerialTypeForDevice(((IR_Cookie_HVAC)ii).GetHVACDevice());
            sensor.mMinimum = ((SerialTypeHVAC) serialType).MinimumTemperature;
            sensor.mMaximum = ((SerialTypeHVAC)serialType).MaximumTemperature;
            sensor.SensMaxTemp = sensor.mMaximum;
            sensor.SensMinTemp = sensor.mMinimum;
        }

    }
}
