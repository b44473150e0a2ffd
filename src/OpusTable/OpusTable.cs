/*
 * Holds the root of the configuration: rooms with their functions, devices, audio sources,
 * miscellaneous functions, and SIP and DoIP settings, all bound to JSON names. Merge updates this
 * instance in place from a newer table and reports each added or deleted room, device and function
 * to the observer. It merges miscellaneous functions, then devices, then rooms, and each of these
 * three lists is first pruned of entries missing from the source. Matching entries are then merged
 * and new ones appended. HasItem and FilterNonVisibleElements query or trim the room tree, and the
 * SIP accessors exchange copies of the credentials.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using Newtonsoft.Json;

namespace OpusTable
{
    public class OpusTable : ISearchable, ICloneable, IMergable, ISipCredentials
    {
        [JsonProperty("door_bell_camera")]
        public int DoorBellCamera { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("address")]
        public BusAddress BusAddress { get; set; }

        [JsonProperty("passcode")]
        public string Passcode { get; set; }

        [JsonProperty("sip_credentials")]
        public SipCredentials SipCredentials { get; set; }

        [JsonProperty("rooms")]
        public List<Room> Rooms { get; set; }

        [JsonProperty("devices")]
        public List<Device> Devices { get; set; }

        [JsonProperty("audio_sources")]
        public List<AudioSource> AudioSources { get; set; }

        [JsonProperty("doip_settings")]
        public DoipSettings DoipSettings { get; set; }

        [JsonProperty("miscellaneous_functions")]
        public List<Function> MiscellaneousFunctions { get; set; }

        /// <summary>
        /// Rooms and Devices are cloned item by item and must be non-null, while
        /// MiscellaneousFunctions, AudioSources and DoipSettings keep null as null. BusAddress is
        /// shared with the original. OfType narrows the object results of Clone back to their
        /// element types.
        /// </summary>
        public object Clone()
        {
            return new OpusTable
            {
                SipCredentials = (SipCredentials) SipCredentials?.Clone(),
                BusAddress = BusAddress,
                Name = Name,
                Passcode = Passcode,
                Rooms =
                    Rooms.Select(x => x.Clone())
                        .OfType<Room>()
                        .ToList(),
                Devices = Devices.Select(x => x.Clone())
                    .OfType<Device>()
                    .ToList(),
                MiscellaneousFunctions = MiscellaneousFunctions == null ? null : MiscellaneousFunctions
                    .Select(x => x.Clone())
                    .OfType<Function>()
                    .ToList(),
                AudioSources =
                    AudioSources == null ? null : AudioSources.Select(x => x.Clone()).OfType<AudioSource>().ToList(),
                DoorBellCamera = DoorBellCamera,
                DoipSettings = DoipSettings == null ? null : (DoipSettings)DoipSettings.Clone()
            };
        }

        /// <summary>
        /// Searches only the functions inside rooms, not MiscellaneousFunctions, matching Load to
        /// mNr, Central to Centrale and FunctionType to mFnc.
        /// </summary>
        public bool HasItem(TTAdres address)
        {
            return Rooms.SelectMany(room => room.Funtions, (room, item) => new {room, item}).Where(x => x.item.Load == address.mNr && x.item.Central == address.Centrale && x.item.FunctionType == address.mFnc).Select(x => x.item).Any();
        }

        /// <summary>
        /// Any exception from the steps below goes to OnError, and the finally block calls
        /// OnCompleted in every case. That includes after an error and when the source isn't an
        /// OpusTable. Changes applied before a failure remain in place.
        /// </summary>
        public void Merge(object source, IObserver<ItemChanged> changes)
        {
            try
            {
                var table = source as OpusTable;
                if (table == null) return;
                if (SipCredentials == null) SipCredentials = table.SipCredentials;
                else SipCredentials.Merge(table.SipCredentials, changes);
                Passcode = table.Passcode;
                MergeMiscellaneousFunctions(table, changes);
                MergeDevices(table, changes);
                MergeRooms(table, changes);
                AudioSources = table.AudioSources;
                // A null table.DoipSettings leaves the existing settings untouched, because
                // DoipSettings.Merge returns on a null source.
                if (DoipSettings == null) DoipSettings = table.DoipSettings;
                else DoipSettings.Merge(table.DoipSettings, changes);

            }
            catch (Exception e)
            {
                changes.OnError(e);
            }
            finally
            {
                changes.OnCompleted();
            }
        }

        /// <summary>
        /// Rooms are keyed by Index. Example: current indices 1 and 2 and new indices 2 and 3 give
        /// the following. Room 1 is removed with a Deleted event, room 2 is merged, and room 3 (the
        /// source's own instance) is appended with an Added event.
        /// </summary>
        private void MergeRooms(OpusTable newTable, IObserver<ItemChanged> changes)
        {
            // Iterating a ToList snapshot lets Remove run without breaking the enumerator.
            foreach(var room in Rooms.ToList())
            {
                var newRoom = newTable.Rooms.FirstOrDefault(x => x.Index == room.Index);
                if(newRoom == null)
                {
                    Rooms.Remove(room);
                    changes.OnNext(new ItemChangedT<Room>(room, Change.Deleted));
                }
            }
            // If the source holds two rooms with the same Index and neither exists here, the first
            // is added and the second then merges into it.
            foreach (var room in newTable.Rooms)
            {
                var existingRoom = Rooms.FirstOrDefault(x => room.Index == x.Index);
                if (existingRoom != null)
                    existingRoom.Merge(room, changes);
                else
                {
                    Rooms.Add(room);
                    changes.OnNext(new ItemChangedT<Room>(room, Change.Added));
                }
            }
        }

        /// <summary>
        /// Null lists on either side count as empty. Functions are keyed by Load, Central and
        /// FunctionType. Unmatched current functions are removed with Deleted events before new
        /// ones are added or merged.
        /// </summary>
        private void MergeMiscellaneousFunctions(OpusTable newTable, IObserver<ItemChanged> changes)
        {
            if (MiscellaneousFunctions == null) MiscellaneousFunctions = new List<Function>();
            var newFunctions = newTable.MiscellaneousFunctions ?? new List<Function>();
            BusAddress = newTable.BusAddress;
            foreach (var function in MiscellaneousFunctions.ToList())
            {
                var existingFunction = newFunctions.FirstOrDefault(x => x.Load == function.Load && x.Central == function.Central && x.FunctionType == function.FunctionType);
                if (existingFunction == null)
                {
                    MiscellaneousFunctions.Remove(function);
                    changes.OnNext(new ItemChangedT<Function>(function, Change.Deleted));
                }
            }

            foreach (var function in newFunctions)
            {
                var existingFunction = MiscellaneousFunctions.FirstOrDefault(x => x.Load == function.Load && x.Central == function.Central && x.FunctionType == function.FunctionType);
                if (existingFunction == null)
                {
                    MiscellaneousFunctions.Add(function);
                    changes.OnNext(new ItemChangedT<Function>(function, Change.Added));
                }
                else
                {
                    existingFunction.Merge(function, changes);
                }
            }
        }

        /// <summary>
        /// Devices are keyed by Id and use the same remove-then-merge-or-add pattern. Device.Merge
        /// raises no events, so only additions and deletions reach the observer.
        /// </summary>
        private void MergeDevices(OpusTable newTable, IObserver<ItemChanged> changes)
        {
            BusAddress = newTable.BusAddress;
            foreach (var device in Devices.ToList())
            {
                var newDevice = newTable.Devices.FirstOrDefault(x => x.Id == device.Id);
                if (newDevice == null)
                {
                    Devices.Remove(device);
                    changes.OnNext(new ItemChangedT<Device>(device, Change.Deleted));
                }
            }
            foreach (var device in newTable.Devices)
            {
                var existingDevice = Devices.FirstOrDefault(x => device.Id == x.Id);
                if (existingDevice == null)
                {
                    Devices.Add(device);
                    changes.OnNext(new ItemChangedT<Device>(device,  Change.Added));
                }
                else
                {
                    existingDevice.Merge(device, changes);
                }
            }
        }

        /// <summary>
        /// Trims this instance in place and returns it, not a copy; call Clone first to keep the
        /// full tree. Example: a visible room whose functions are all hidden ends with an empty
        /// list, so the last step drops it.
        /// </summary>
        public OpusTable FilterNonVisibleElements()
        {
            Rooms = Rooms.Where(x => x.IsVisble).ToList();
            foreach(var room in Rooms) room.Funtions = room.Funtions.Where(x => x.IsVisible).ToList();
            Rooms = Rooms.Where(x => x.Funtions != null && x.Funtions.Any()).ToList();
            return this;
        }

        /// <summary>
        /// Copies the five fields into a new instance, so later changes to the argument don't reach
        /// this table.
        /// </summary>
        public void SetSipCredentials(global::OpusTable.SipCredentials sipCredentials)
        {
            SipCredentials = new SipCredentials
            {
                HostName = sipCredentials.HostName,
                Port = sipCredentials.Port,
                UserName = sipCredentials.UserName,
                Password = sipCredentials.Password,
                UseSipVideoStream = sipCredentials.UseSipVideoStream
            };
        }

        public global::OpusTable.SipCredentials GetSipCredentials()
        {
            // Returns an empty instance instead of null when nothing is stored, and otherwise a
            // copy, so callers never hold the stored object.
            if (SipCredentials == null) return new global::OpusTable.SipCredentials();
        	return new global::OpusTable.SipCredentials
            {
                HostName = SipCredentials.HostName,
                Port = SipCredentials.Port,
                Password = SipCredentials.Password,
                UserName = SipCredentials.UserName,
                UseSipVideoStream = SipCredentials.UseSipVideoStream
            };
        }
    }
}
