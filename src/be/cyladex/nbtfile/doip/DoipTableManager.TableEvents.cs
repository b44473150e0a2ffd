/*
 * Keeps the derived parts of the loaded DoipTable consistent by reacting to its change events, and
 * offers builders for opus tables and the UI screen device list. AfterDoipTableChange subscribes
 * handlers to the table, its tc dimmer list and its output interfaces, and BeforeDoipTableChange
 * detaches the same three handlers. The handlers dispatch to Synchronize and Validate helpers that
 * push global settings into sensors, keep the notification subscription in step with the SMTP
 * server, copy UUIDs between AV interfaces and drop DALI functions whose dimmers disappeared. The
 * public methods read the current DoipTable, so a table has to be loaded before they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.Concurrent;
using System.Collections.Specialized;

using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;

using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.interfaces.Fix;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.Extensions;
using be.cyladex.nbtfile.doip.motors;
using NBTTABLE = be.cyladex.nbtfile.doip;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;

using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using VoiceTable;
using OpusTable;
using be.cyladex.nbtfile.doip.interfaces.audio;



namespace be.cyladex.nbtfile.doip
{
    public partial class DoipTableManager : IDoipTableManager, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Collects every other AV input interface that has an IR table and an address, and that
        /// has a device whose serial type uses the same driver as serialType. Each output's devices
        /// are looked up through SerialLibrary by brand and then by type, and every match then
        /// copies its UUID from inputInterface. The source interface is excluded so it never copies
        /// from itself.
        /// </summary>
        private void SynchronizeUUID(AVSoftInterface inputInterface, SerialTypeAV serialType)
        {

            List<AVSoftInterface> toSynchronize =
              this.DoipTable.
              InputInterfaces.Values.
            OfType<AVSoftInterface>().
            Select(input => new { hardWare = input, avInput = input as AVSoftInterface }).
            Where(a => a.avInput != null).
            Where(a => a.avInput != inputInterface).
            Where(a => a.avInput.mIRtable != null).
            SelectMany(a => a.avInput.mIRtable.mOutputs, (a, output) => new { hardware = a, output = output }).
            SelectMany(a => a.output.mDevices, (a, device) => new { holder = a, device = device }).
            Select(a => new { holder = a, serialBrand = SerialLibrary.mSerialBrands[a.device.mBrand] }).
            Select(a => new { holder = a, serialType = (a.serialBrand).mTypes[a.holder.device.mType] as SerialTypeAV }).
            Where(a => a.serialType.mDriver == serialType.mDriver).
            Where(a => a.holder.holder.holder.hardware.avInput.Address != null).
            Select(a => a.holder.holder.holder.hardware.avInput).
            ToList();

            //sync the uuid
            foreach (var sync in toSynchronize)
                sync.CopyUUIDFromOtherInterface(inputInterface);
        }

        /// <summary>
        /// Only sensors flagged to follow the defaults are touched, and each flag is checked on its
        /// own. A sensor with only UseDefaultHeatingType set gets GlbVar.verwarming, and its
        /// CoolingSystemType stays as it was.
        /// </summary>
        private void SynchronizeHeatingCoolSytemTypeToSensorZones()
        {
            foreach (var sensorwithdefaultreference in DoipTable.Sensors.Values.Where(x =>  x.UseDeafultCoolingType || x.UseDefaultHeatingType))
            {
              if (sensorwithdefaultreference.UseDeafultCoolingType) sensorwithdefaultreference.CoolingSystemType = DoipTable.GlbVar.koeling;
              if (sensorwithdefaultreference.UseDefaultHeatingType) sensorwithdefaultreference.HeatingSystemType = DoipTable.GlbVar.verwarming;
            }
        }


        private void SynchronizeRequiredServiceSubscrpiptions()
        {

            // The Notifications subscription is required only while GlbVar.SmtpServer equals this
            // fixed host. Any other value, including null, removes every subscription with that
            // name.
            if (DoipTable.GlbVar.SmtpServer == "cloud.provider.example")
            {
                // The Any check keeps the entry unique, so running this again after repeated
                // GlbVar events adds no duplicate.
                if (!DoipTable.RequiredServiceSubScriptions.Any(x=> x.Name == ServiceSubscriptions.Notifications.ToString())) 
                    DoipTable.RequiredServiceSubScriptions.Add(new TTServiceSubScription(ServiceSubscriptions.Notifications.ToString()));
            }
            else
                DoipTable.RequiredServiceSubScriptions.RemoveAll(x => x.Name == ServiceSubscriptions.Notifications.ToString());

        }


        /// <summary>
        /// A dimmer counts as removed when no dimmer after the change has the same Centrale, Fnc
        /// and Load, whatever its dictionary key is. For example, if the dimmers were (1,2,3) and
        /// (1,2,4) before and only (1,2,3) after, then only (1,2,4) is removed.
        /// </summary>
        private void ValidateDali2DimmersAndCoupledFunctions(OutputInterface interfaceAfterChanges, OutputInterface interfaceBeforeChanges)
        {

            var removedDimmers =
            interfaceBeforeChanges.mDimmers.Select(x => x.Value).
            Where(dimmer => !interfaceAfterChanges.mDimmers.Select(x => x.Value).Any(x => x.Centrale == dimmer.Centrale && x.Fnc == dimmer.Fnc && x.Load == dimmer.Load)).
            ToList();

            foreach (var removedDimmer in removedDimmers)
            {
                // Both the tunable white and the RGB functions are cleared for each removed
                // dimmer, because either kind can reference it.
                RemoveDaliTcFunction(removedDimmer);
                RemoveDaliRgbFunction(removedDimmer);
            }     
        }


        /// <summary>
        /// Wires the current DoipTable's events and then brings its derived data up to date. It is
        /// expected to pair with BeforeDoipTableChange around each table swap, or the handlers
        /// would fire twice.
        /// </summary>
        protected virtual void AfterDoipTableChange()
        {
              if (DoipTable != null)
              {
                DoipTable.PropertyChanged += DoipTable_PropertyChanged;
                DoipTable.tcDimmers.CollectionChanged += TcDimmers_CollectionChanged;
                DoipTable.ointerfaces.CollectionChanged += Ointerfaces_CollectionChanged;
                // A Reset is sent by hand so the curve data is resynchronized and every dimmer
                // already in the list gets its PropertyChanged handler. A Reset event fires no Add
                // events for those dimmers.
                TcDimmers_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)); //force list initialising
                RestoreGuiTables();
                SetCurveTypes();
                SetDefaultCoolHeatingMode();
                RestoreStartOffsets();
                RestoreSensorCount();

                // Every TDS13621 interface is synchronized once at load. Later changes are handled
                // by Ointerfaces_CollectionChanged.
                foreach (var interfaceWithTds13612 in DoipTable.ointerfaces.Values.Where(x => x.GetKind() == (int)Interfaces.TDS13621))
                    SynchronizeTds13621(interfaceWithTds13612 as OutputInterface);


                // The fixes run from the innermost call outwards, each receiving the result of the
                // one before. The order is CtcTunableWhite references, then the audio zone source
                // link, sensor zone overlaps, sensor minimum and maximum (which also uses
                // TdsInterfaceService), and finally the fan ceiling sweep level. The final result
                // is not stored here.
                FixTools.FixFanCeilingSweepLevel(
                FixTools.FixSensorMinimumMaxium(
                FixTools.FixSensorZoneRangeOverlapsBecauseOfAircoIp(
                FixTools.FixAudioZoneAudioSourceLink(FixTools.FixCtcTunableWhiteReferences(DoipTable))),TdsInterfaceService));
              }

            
        }


        private void Ointerfaces_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {


            // Only Replace is handled, so adding or removing whole interfaces triggers no
            // validation here.
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    // NewItems and OldItems are paired by index, so entry i of the new items is
                    // compared with entry i of the old items. Only TDS13621 interfaces are
                    // checked.
                    if (e.NewItems[i] is KeyValuePair<int, OutputInterface>  && ((KeyValuePair<int, OutputInterface>)(e.NewItems[i])).Value.GetKind() == (int)Interfaces.TDS13621)

                    {
                        // Removed dimmers are found by comparing the old interface with the new
                        // one, and their DALI functions are removed before the new interface is
                        // synchronized.
                        ValidateDali2DimmersAndCoupledFunctions(((KeyValuePair<int, OutputInterface>)(e.NewItems[i])).Value, ((KeyValuePair<int, OutputInterface>)(e.OldItems[i])).Value);
                        SynchronizeTds13621(((KeyValuePair<int, OutputInterface>)(e.NewItems[i])).Value);
                    }
                }
             }
        }


        /// <summary>
        /// Detaches the three handlers attached by AfterDoipTableChange. It must run while
        /// DoipTable still refers to the old table, because the old table would otherwise keep
        /// calling into this manager.
        /// </summary>
        private void BeforeDoipTableChange()
        {
            if (DoipTable != null)
            {
                DoipTable.PropertyChanged -= DoipTable_PropertyChanged;
                DoipTable.tcDimmers.CollectionChanged -= TcDimmers_CollectionChanged;
                DoipTable.ointerfaces.CollectionChanged -= Ointerfaces_CollectionChanged;
            }
        }

        private void DaliDimmer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A dimmer changing whether it is the default for the daylight curve can change which
            // dimmers the curves reference and their Kelvin range, so both are recomputed.
            if (e.PropertyName == "IsDefaultUsedForDayLightCurve")
            {
                ReSynchronizeReferencesForCurves();
                ReSynchronizeMinimumMaximumKelvinForCurves();
            }
        }

        /// <summary>
        /// Routes a broadcast by property name and sender type. A PresetNames change on an audio
        /// source resyncs its presets, and a UUID change on a bus address resyncs UUIDs. Other
        /// combinations are ignored.
        /// </summary>
        private void DoipEventBroadCast_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
             if (e.PropertyName == "PresetNames" && sender is TTAudioSource)
              SynchronizePresets(sender as TTAudioSource);
             else if (e.PropertyName == "UUID" && sender is BusAdres)
              SynchronizeUUID(sender as BusAdres);
        }

        private void DoipTable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Replacing GlbVar as a whole can change both the SMTP server and the default heating
            // and cooling types. A change to the SMTP server alone only needs the subscriptions
            // resynced.
            if (e.PropertyName == "GlbVar")
            {
                 SynchronizeRequiredServiceSubscrpiptions();
                 SynchronizeHeatingCoolSytemTypeToSensorZones();
            }
            else if (e.PropertyName == "GlbVar.SmtpServer")
                SynchronizeRequiredServiceSubscrpiptions();
        }
        private void TcDimmers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

            // Curve data is recomputed for every kind of list change before the handler
            // bookkeeping below.
            ReSynchronizeMinimumMaximumKelvinForCurves();
            ReSynchronizeReferencesForCurves(); //Synchronize
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // The pairs are copied to a list first, and only KeyValuePair entries of
                // TTCDimmerBase are taken from the event items.
                foreach (var dimmer in e.NewItems.OfType<KeyValuePair<int, TTCDimmerBase>>().Select(x => x.Value).ToList())
                    dimmer.PropertyChanged += DaliDimmer_PropertyChanged;
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var dimmer in e.OldItems.OfType<KeyValuePair<int, TTCDimmerBase>>().Select(x => x.Value).ToList())
                    dimmer.PropertyChanged -= DaliDimmer_PropertyChanged;
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                if (DoipTable != null)
                {
                    // On a Reset, every dimmer in the current list gets the handler.
                    foreach (var dimmer in this.DoipTable.tcDimmers.Values)
                        dimmer.PropertyChanged += DaliDimmer_PropertyChanged;
                }
            }

        }


        private void FirePropertyChanged(string property)
        {
            // Copying the delegate to a local keeps it from becoming null between the check and
            // the call if the last subscriber detaches on another thread.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(property));
        }

        private void FirePreviewPropertyChanged(string property, object oldValue, object newValue)
        {
            var handler = PreviewPropertyChanged;
            if (handler != null)
                handler(this, new PreviewPropertyChangedEventArgs(property, oldValue, newValue));
        }


        #region " public methods "

          /// <summary>
          /// Same as the overload below, but the change subject is created and then discarded.
          /// </summary>
          public T GetOpusTable<T, U>(IOpusInterface<T> opusInterface, U defaultOpusTableGenerator, Func<string> getDefaultName)
                     where T : ICloneable, IMergable
                     where U : be.cyladex.nbtbase.interfaces.ITableArtifactGeneratorT<T, DoipTable, IOpusInterface<T>>
          {
            ReplaySubject<ItemChanged> subject = null;
            return GetOpusTable(opusInterface, defaultOpusTableGenerator, getDefaultName, out subject);
          }

          /// <summary>
          /// Builds the table the generator makes from the current project. An interface without a
          /// table gets it as is; an existing table is copied and the generated one merged into the
          /// copy, every change going to changes. The interface keeps the result.
          /// </summary>
          public T GetOpusTable<T, U>(IOpusInterface<T> opusInterface, U defaultOpusTableGenerator, Func<string> getDefaultName, out ReplaySubject<ItemChanged> changes)
                     where T : ICloneable, IMergable
                     where U : be.cyladex.nbtbase.interfaces.ITableArtifactGeneratorT<T, DoipTable, IOpusInterface<T>>
          {
            changes = new ReplaySubject<ItemChanged>();
            T generated = defaultOpusTableGenerator.GetArtifact(DoipTable, opusInterface);
            // The name is filled in only when it is empty, so a name the user set survives a
            // regeneration.
            if (String.IsNullOrEmpty(opusInterface.ConfigurationName)) opusInterface.ConfigurationName = getDefaultName();
            if (opusInterface.OpusTable == null)
            {
              // The subject is completed with no items, so subscribers see that the freshly
              // generated table produced no merge changes.
              changes.OnCompleted();
              opusInterface.OpusTable = generated;
              opusInterface.IsOpusTableAutoGenerated = true;
              return generated;
            }
            // Merging into a clone leaves the existing table object untouched until the merged
            // copy replaces it on the interface.
            T table = (T)opusInterface.OpusTable.Clone();
            table.Merge(generated, changes);
            opusInterface.OpusTable = table;
            return table;
          }


        #endregion "public methods "



        #region " ui methods screendevice "

        /// <summary>
        /// Gives all UI enabled screendevice. Run this only when you know you can access the table fully  
        /// sensor need the room table table and audio zone needs the room table.
        /// </summary>
        public IList<TTScreenDevice> GetScreenDevicesForUi()
        {
            // Union removes duplicates using each item's own equality. The first IsUIEnabled
            // filter applies to everything chained before it: the relays, dimmers and motors of
            // every interface, plus all function lists. Dimmers that IsDimmerUsedInControlFunction
            // claims are left out. Video door phones are filtered on their own, and sensors and
            // audio zones are checked against the list of all rooms.
            return
            (
                          this.DoipTable.ointerfaces.
                          SelectMany(x => x.Value.mRelays.Values.OfType<TTScreenDevice>().
                                         Union(x.Value.mDimmers.Select(y => y.Value).Where(y => !this.IsDimmerUsedInControlFunction(y))).
                                         Union(x.Value.mMotors.Select(y => y.Value))).
                          Union(this.DoipTable.localmoods.Values).
                          Union(this.DoipTable.dimmerGroups.Values).
                          Union(this.DoipTable.generalmoods.Values).
                          Union(this.DoipTable.timedlmoods.Values).
                          Union(this.DoipTable.stepfuncties.Values).
                          Union(this.DoipTable.motorfncs.Values).
                          Union(this.DoipTable.flags.Values).
                          Union(this.DoipTable.rgbDimmers.Values).
                          Union(this.DoipTable.tcDimmers.Values).
                          Union(this.DoipTable.clcFunctions.Values).
                          Union(this.DoipTable.ventfncs.Values).
                          Union(this.DoipTable.timedfncs.Values).
                          Where(x => x.IsUIEnabled()).
                          Union(this.DoipTable.videoDoorPhones.Values.Where(x => x.IsUIEnabled())).
                          Union(this.DoipTable.Sensors.Values.Where(x => x.IsUIEnabled(this.DoipTable.rooms.Select(y => y.Value).ToList()))).
                          Union(this.DoipTable.audiozones.Values.Where(x => x.IsUIEnabled(this.DoipTable.rooms.Select(y => y.Value).ToList())))

            ).ToList();
        }

        #endregion " ui methods screendevice "




     }
}
