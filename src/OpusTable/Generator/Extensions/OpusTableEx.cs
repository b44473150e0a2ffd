/*
 * Builds an OpusTable from a DoipTable through chained extension methods, each of which fills one
 * part of the table and returns the same instance so that calls can be chained. AddRooms must run
 * before the other Add methods that place functions in rooms, because those look up
 * opusTable.Rooms by Index and drop any item whose room is missing; before AddRooms, Rooms may
 * still be null. Later steps, such as RemoveUnusedDevices and SetDevicesVisibleToUser, read the
 * room functions, so they belong after the room filling. The ordering helpers number each
 * function's and room's SortOrder from zero, following a fixed priority of icon categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Extensions;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.motors;

namespace OpusTable.Generator.Extensions
{
    public static class OpusTableEx
    {
        /// <summary>
        /// Replaces any existing AudioSources with one converted entry per value in Audsources.
        /// </summary>
        public static OpusTable AddAudioSources(this OpusTable opusTable, DoipTable doipTable)
        {
            opusTable.AudioSources = doipTable.Audsources.Select(x => x.Value.ToAudioSource()).ToList();
            return opusTable;
        }

        /// <summary>
        /// Replaces Devices with one Device per video door phone, keyed by that phone's dictionary
        /// key. A CallID of "-1" becomes an empty SIP id, which RemoveUnusedDevices later treats as
        /// having no SIP identity. The codec number is cast to the Codex enum and stored as its
        /// name, or as the plain number if no member matches.
        /// </summary>
        public static OpusTable AddDevices(this OpusTable opusTable, DoipTable doipTable)
        {
            opusTable.Devices = doipTable.videoDoorPhones.Select(item => new Device
            {
                Id = item.Key,
                Name = item.Value.Name,
                SipInfo = new SipInfo
                {
                    Id = item.Value.CallID == "-1" ? string.Empty : item.Value.CallID,
                    DtmfOpenDoor = item.Value.DTMFDoor,
                    DtmfAcceptCall = item.Value.DTMFTalk,
                    DtmfEndCall = item.Value.DTMFStop,
                    DeviceAddress = item.Value.mFncSet.ToDeviceAddress(),
                },
                VideoStream = new VideoStream
                {
                    UserName = item.Value.UserName,
                    Password = item.Value.PassWord,
                    Url = item.Value.Url,
                    Codex = ((be.cyladex.nbtbase.constants.Codex)item.Value.getCodec()).ToString(),
                    VideoArguments = item.Value.VideoArguments
                }
            }).ToList();

            return opusTable;
        }

        /// <summary>
        /// Adds UI-enabled dimmer channels to their rooms. A channel whose function number, load
        /// and central all equal a function set of any tunable-white or RGB dimmer is skipped, so
        /// that output shows up only through AddTunableWhite or AddRgb and not as a plain dimmer
        /// too.
        /// </summary>
        public static OpusTable AddDimmers(this OpusTable opusTable, DoipTable doipTable)
        {
            foreach (var dimmer in doipTable.ointerfaces.Values.SelectMany(x => x.mDimmers.Values))
            {
                if (!dimmer.IsUIEnabled()) continue;
                if (doipTable.tcDimmers.Values.Any(x =>
                    x.GetAllFunctionSets().Any(y => y.mFnc == dimmer.Fnc && y.Load == dimmer.Load && y.Centrale == dimmer.Centrale))) continue;
                if (doipTable.rgbDimmers.Values.Any(x =>
                    x.GetAllFunctionSets().Any(y => y.mFnc == dimmer.Fnc && y.Load == dimmer.Load && y.Centrale == dimmer.Centrale))) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == dimmer.Room);
                if (room == null) continue;
                room.Funtions.Add(dimmer.ToFunction());
            }
            return opusTable;
        }

        /// <summary>
        /// Rebuilds Rooms from scratch, skipping room key 0, so anything added to rooms earlier is
        /// lost. Each room starts with the functions of the video door phones listed in it. A phone
        /// listed in two rooms is added to both. SortOrder starts out equal to the room key.
        /// </summary>
        public static OpusTable AddRooms(this OpusTable opusTable, DoipTable doipTable)
        {
            opusTable.Rooms = new List<Room>();
            foreach (var room in doipTable.rooms.Where(x => x.Key != 0))
            {
                var functions = doipTable.videoDoorPhones
                    .Where(x => x.Value.Room.Any(y => y == room.Key))
                    .Select(x => x.Value.ToFunction(x.Key))
                    .ToList();
                opusTable.Rooms.Add(new Room
                {
                    Index = room.Key,
                    IsAlarmRoom = room.Value.IsAlarmRoom,
                    Funtions = functions,
                    Floor = null,
                    Name = room.Value.Name,
                    IsVisble = true,
                    SortOrder = room.Key
                });
            }
            return opusTable;
        }

        /// <summary>
        /// Adds each UI-enabled relay from all interfaces to the room whose Index equals the
        /// relay's Room; relays with no such room are silently dropped.
        /// </summary>
        public static OpusTable AddRelays(this OpusTable opusTable, DoipTable doipTable)
        {
            foreach (var relay in doipTable.ointerfaces.Values.SelectMany(x => x.mRelays.Values))
            {
                if (!relay.IsUIEnabled()) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == relay.Room);
                if (room == null) continue;
                room.Funtions.Add(relay.ToFunction());
            }

            return opusTable;
        }

        /// <summary>
        /// Combines interface motors with the separate motor functions; Union drops elements that
        /// compare equal, so an object present in both sources is added once.
        /// </summary>
        public static OpusTable AddMotors(this OpusTable opusTable, DoipTable doipTable)
        {
            var motors = doipTable.ointerfaces.Values.SelectMany(x => x.mMotors.Values)
                .Select(x => (TTMotorBase)x)
                .Union(doipTable.motorfncs.Values.Select(x => x))
                .ToList();

            foreach (var motor in motors)
            {
                if (!motor.IsUIEnabled()) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == motor.Room);
                if (room == null) continue;
                // Motors and motor groups both pass through TransformMotorFunction, so a bus motor
                // is stored with the plain motor function type.
                room.Funtions.Add(motor.ToFunction().DoTransform(x => TransformMotorFunction(x)));
            }

            var motorGroups = doipTable.motorGroups.Values.Select(x => x);
            foreach (var motorGroup in motorGroups)
            {
                if (!motorGroup.IsUIEnabled()) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == motorGroup.Room);
                if (room == null) continue;
                room.Funtions.Add(motorGroup.ToFunction().DoTransform(x => TransformMotorFunction(x)));
            }

            return opusTable;
        }

        /// <summary>
        /// Adds UI-enabled local moods to their rooms; moods whose room is absent are skipped.
        /// </summary>
        public static OpusTable AddLocalMoods(this OpusTable opusTable, DoipTable doipTable)
        {
            var localMoods = doipTable.localmoods.Values.Select(x => x);
            foreach (var lmd in localMoods)
            {
                if (!lmd.IsUIEnabled()) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == lmd.Room);
                if (room == null) continue;
                room.Funtions.Add(lmd.ToFunction());
            }
            return opusTable;
        }

        /// <summary>
        /// Adds UI-enabled dimmer groups to their rooms in the same way as single items.
        /// </summary>
        public static OpusTable AddDimGroups(this OpusTable opusTable, DoipTable doipTable)
        {
            var lmds = doipTable.dimmerGroups.Values.Select(x => x);
            foreach (var lmd in lmds)
            {
                if (!lmd.IsUIEnabled()) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == lmd.Room);
                if (room == null) continue;
                room.Funtions.Add(lmd.ToFunction());
            }
            return opusTable;
        }

        /// <summary>
        /// Adds UI-enabled timed local moods to their rooms.
        /// </summary>
        public static OpusTable AddTimedLocalMoods(this OpusTable opusTable, DoipTable doipTable)
        {
            var lmds = doipTable.timedlmoods.Values.Select(x => x);
            foreach (var lmd in lmds)
            {
                if (!lmd.IsUIEnabled()) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == lmd.Room);
                if (room == null) continue;
                room.Funtions.Add(lmd.ToFunction());
            }
            return opusTable;
        }

        /// <summary>
        /// Adds UI-enabled general moods to the room named by each mood's Room value.
        /// </summary>
        public static OpusTable AddGeneralMoods(this OpusTable opusTable, DoipTable doipTable)
        {
            var lmds = doipTable.generalmoods.Values.Select(x => x);
            foreach (var lmd in lmds)
            {
                if (!lmd.IsUIEnabled()) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == lmd.Room);
                if (room == null) continue;
                room.Funtions.Add(lmd.ToFunction());
            }
            return opusTable;
        }

        /// <summary>
        /// Adds one REGIME function with central and load 0 to the miscellaneous list, creating the
        /// list if it is null. Each call appends another entry, so calling it twice gives two
        /// REGIME functions.
        /// </summary>
        public static OpusTable AddRegimes(this OpusTable opusTable, DoipTable doip)
        {
            if (opusTable.MiscellaneousFunctions == null) opusTable.MiscellaneousFunctions = new List<Function>();

            opusTable.MiscellaneousFunctions.Add(new Function
            {
                Central = 0,
                FunctionType = (byte)Functions.REGIME,
                Load = 0,
                IsSubscribable = true,
                IsReadonly = false,
            });
            return opusTable;
        }

        /// <summary>
        /// Replaces DoipSettings, carrying over only the heat/cool temperature delta from the
        /// global variables.
        /// </summary>
        public static OpusTable AddDoipSettings(this OpusTable opusTable, DoipTable doip)
        {
            opusTable.DoipSettings = new DoipSettings
            {
                DeltaHeatCool = doip.GlbVar.getDeltaTempVal(),
            };
            return opusTable;
        }

        /// <summary>
        /// Adds UI-enabled flags to their rooms.
        /// </summary>
        public static OpusTable AddFlags(this OpusTable opusTable, DoipTable doipTable)
        {
            var flags = doipTable.flags.Values.Select(x => x);
            foreach (var lmd in flags)
            {
                if (!lmd.IsUIEnabled()) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == lmd.Room);
                if (room == null) continue;
                room.Funtions.Add(lmd.ToFunction());
            }
            return opusTable;
        }

        /// <summary>
        /// Adds UI-enabled step functions to their rooms.
        /// </summary>
        public static OpusTable AddStepFunctions(this OpusTable opusTable, DoipTable doipTable)
        {
            var stepFunctions = doipTable.stepfuncties.Values.Select(x => x);
            foreach (var lmd in stepFunctions)
            {
                if (!lmd.IsUIEnabled()) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == lmd.Room);
                if (room == null) continue;
                room.Funtions.Add(lmd.ToFunction());
            }
            return opusTable;
        }

        /// <summary>
        /// Adds UI-enabled timed functions to their rooms.
        /// </summary>
        public static OpusTable AddTimedFunctions(this OpusTable opusTable, DoipTable doipTable)
        {
            var timedFunctions = doipTable.timedfncs.Values.Select(x => x);
            foreach (var lmd in timedFunctions)
            {
                if (!lmd.IsUIEnabled()) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == lmd.Room);
                if (room == null) continue;
                room.Funtions.Add(lmd.ToFunction());
            }
            return opusTable;
        }

        /// <summary>
        /// Merges tunable-white dimmers and tunable-white groups as screen devices; Union removes
        /// entries that compare equal before each one is placed.
        /// </summary>
        public static OpusTable AddTunableWhite(this OpusTable opusTable, DoipTable doipTable)
        {
            var tunableWhites = doipTable.tcDimmers.Values.Select(x => (TTScreenDevice)x)
                .Union(doipTable.twGroups.Values.Select(x => (TTScreenDevice)x))
                .ToList();

            foreach (var tw in tunableWhites)
            {
                if (!tw.IsUIEnabled()) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == tw.Room);
                if (room == null) continue;
                room.Funtions.Add(tw.ToFunction());
            }
            return opusTable;
        }

        /// <summary>
        /// Merges RGB dimmers and RGB groups as screen devices and adds the UI-enabled ones to
        /// their rooms.
        /// </summary>
        public static OpusTable AddRgb(this OpusTable opusTable, DoipTable doipTable)
        {
            var rgbs = doipTable.rgbDimmers.Values.Select(x => (TTScreenDevice)x)
                .Union(doipTable.rgbGroups.Values.Select(x => (TTScreenDevice)x))
                .ToList();

            foreach (var rgb in rgbs)
            {
                if (!rgb.IsUIEnabled()) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == rgb.Room);
                if (room == null) continue;
                room.Funtions.Add(rgb.ToFunction());
            }
            return opusTable;
        }

        /// <summary>
        /// Adds UI-enabled CLC functions to their rooms.
        /// </summary>
        public static OpusTable AddClc(this OpusTable opusTable, DoipTable doipTable)
        {
            var funs = doipTable.clcFunctions.Values.Select(x => x);
            foreach (var clc in funs)
            {
                if (!clc.IsUIEnabled()) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == clc.Room);
                if (room == null) continue;
                room.Funtions.Add(clc.ToFunction());
            }
            return opusTable;
        }

        /// <summary>
        /// Unlike the other Add methods, a sensor is not placed by a single Room value. It goes
        /// into every built room whose DOIP room lists the sensor's key among its sensor zones, so
        /// one sensor can appear in several rooms. No UI-enabled check is made here.
        /// </summary>
        public static OpusTable AddSensorZones(this OpusTable opusTable, DoipTable doipTable)
        {
            foreach (var sens in doipTable.Sensors)
            {
                var rooms = opusTable.Rooms
                    .Select(room => new
                    {
                        room,
                        doipRoom = doipTable.rooms.Where(x => x.Key == room.Index).Select(x => x.Value).FirstOrDefault()
                    })
                    .Where(x => x.doipRoom != null)
                    .Where(x => x.doipRoom.GetSensorZones().Any(y => y == sens.Key))
                    .Select(x => x.room);

                if (rooms == null) continue;
                foreach (var room in rooms)
                {
                    // A new function is built for each room, so rooms never share one function
                    // instance.
                    var function = sens.Value.ToFunction();
                    // Only when the global nameKl equals "DEMO" is the sensor's chart flag turned
                    // on.
                    if (doipTable.GlbVar.nameKl == "DEMO")
                        function.Sensor.HasChart = true;
                    room.Funtions.Add(function);
                }
            }
            return opusTable;
        }

        public static OpusTable AddVentilators(this OpusTable opusTable, DoipTable doipTable)
        {
            var ventFuncs = doipTable.ointerfaces.Values.SelectMany(x => x.mFans.Values.OfType<TTVentilation>())
                .Union(doipTable.ventfncs.Values.Select(x => x));

            foreach (var fan in ventFuncs)
            {
                if (!fan.IsUIEnabled()) continue;

                var room = opusTable.Rooms.FirstOrDefault(x => x.Index == fan.Room);
                if (room == null) continue;
                room.Funtions.Add(fan.ToFunction());
            }
            return opusTable;
        }

        /// <summary>
        /// For each DOIP room with a nonzero audio zone that exists in audiozones, adds that zone's
        /// function to the built room with the same index; rooms removed in AddRooms, such as key
        /// 0, are skipped.
        /// </summary>
        public static OpusTable AddAudioZones(this OpusTable opusTable, DoipTable doipTable)
        {
            foreach (var room in doipTable.rooms.Where(x => x.Value.GetAudioZone() != 0))
            {
                if (!doipTable.audiozones.ContainsKey(room.Value.GetAudioZone())) continue;

                var audioZone = opusTable.Rooms
                    .FirstOrDefault(x => x.Index == room.Key);

                if (audioZone == null) continue;

                audioZone.Funtions.Add(doipTable.audiozones[room.Value.GetAudioZone()].ToFunction());
            }
            return opusTable;
        }

        /**
         *  Ordering
         */
        private static Room DoIncrement(this Room room, ref int currentIndex)
        {
            // Post-increment: with currentIndex 3 the room gets SortOrder 3 and the caller's
            // counter becomes 4.
            room.SortOrder = currentIndex++;
            return room;
        }

        /// <summary>
        /// Sorts by category priority, then numbers the result 0, 1, 2… into SortOrder. The
        /// numbering runs inside Do, so it only happens because ToList enumerates the sequence.
        /// </summary>
        private static List<Function> GetSortedFunctions(this List<Function> unsortedFunctions)
        {
            int orderIndex = 0;
            return unsortedFunctions
                .GetSortedFunctionsByLogic(x => x.Category)
                .Do(x => x.SortOrder = orderIndex++)
                .ToList();
        }

        /// <summary>
        /// Lazy pass-through that runs the action on each element just before yielding it. Nothing
        /// happens until the sequence is enumerated, and enumerating twice runs the action twice.
        /// </summary>
        private static IEnumerable<T> Do<T>(this IEnumerable<T> value, Action<T> action)
        {
            foreach (var element in value)
            {
                action(element);
                yield return element;
            }
        }

        /// <summary>
        /// Each key is a true/false test sorted descending, so matches come first, in the order
        /// Light, Dimmer, Relay, TunableWhite, Rgb, RgbW, Motor, VentilationUnknown, Clc. All other
        /// categories follow. LINQ ordering is stable, so ties keep their input order. Example:
        /// Motor, Light, Sensor, Dimmer becomes Light, Dimmer, Motor, Sensor.
        /// </summary>
        private static IEnumerable<T> GetSortedFunctionsByLogic<T>(this IEnumerable<T> source, Func<T, be.cyladex.nbtbase.constants.Icons> categorySelector)
        {
            return source
                .OrderByDescending(x => categorySelector(x) == be.cyladex.nbtbase.constants.Icons.Light)
                .ThenByDescending(x => categorySelector(x) == be.cyladex.nbtbase.constants.Icons.Dimmer)
                .ThenByDescending(x => categorySelector(x) == be.cyladex.nbtbase.constants.Icons.Relay)
                .ThenByDescending(x => categorySelector(x) == be.cyladex.nbtbase.constants.Icons.TunableWhite)
                .ThenByDescending(x => categorySelector(x) == be.cyladex.nbtbase.constants.Icons.Rgb)
                .ThenByDescending(x => categorySelector(x) == be.cyladex.nbtbase.constants.Icons.RgbW)
                .ThenByDescending(x => categorySelector(x) == be.cyladex.nbtbase.constants.Icons.Motor)
                .ThenByDescending(x => categorySelector(x) == be.cyladex.nbtbase.constants.Icons.VentilationUnknown)
                .ThenByDescending(x => categorySelector(x) == be.cyladex.nbtbase.constants.Icons.Clc);
        }

        /// <summary>
        /// Replaces each room's function list with a category-sorted copy whose SortOrder runs from
        /// 0; the loop variable is a Room despite its name.
        /// </summary>
        public static OpusTable OrderFunctions(this OpusTable opusTable)
        {
            foreach (var function in opusTable.Rooms)
                function.Funtions = GetSortedFunctions(function.Funtions);
            return opusTable;
        }

        /// <summary>
        /// Sorts rooms by their current SortOrder and renumbers them from 0 with no gaps. For
        /// example, values 5, 2, 9 become 1, 0, 2. Equal values keep their list order.
        /// </summary>
        public static OpusTable RestoreOrderOfRoom(this OpusTable opusTable)
        {
            var index = 0;
            opusTable.Rooms = opusTable.Rooms.OrderBy(x => x.SortOrder)
                .Do(x => x.SortOrder = index++)
                .ToList();
            return opusTable;
        }

        /// <summary>
        /// Keeps the user's order inside each category while forcing the category priority.
        /// Functions are ordered by SortOrder, then grouped; GroupBy keeps the first-seen order of
        /// the groups and of the items inside them. The groups are then ranked by category and
        /// flattened. Example: Relay(0), Light(1), Relay(2) becomes Light, Relay, Relay, renumbered
        /// 0, 1, 2.
        /// </summary>
        public static Room RestoreOrderOfFunctions(this Room room)
        {
            int orderIndex = 0;
            room.Funtions = room.Funtions
                .OrderBy(x => x.SortOrder)
                .GroupBy(x => x.Category)
                .GetSortedFunctionsByLogic(x => x.Key)
                .SelectMany(x => x)
                .Do(x => x.SortOrder = orderIndex++)
                .ToList();
            return room;
        }

        /// <summary>
        /// Removes devices that have no SIP id, meaning a null SipInfo or a blank Id, and are also
        /// not referenced by any IP video door phone function in any room. The filter runs over a
        /// ToList copy, so removing from Devices during the loop does not change the sequence being
        /// enumerated.
        /// </summary>
        public static OpusTable RemoveUnusedDevices(this OpusTable opusTable)
        {
            var devices = opusTable.Devices.ToList().Where(device => device.SipInfo == null || string.IsNullOrWhiteSpace(device.SipInfo.Id))
                 .Where(device => !opusTable.Rooms.Any(x => x.Funtions.Any(y => y.FunctionType == (byte)Functions.IP_VIDEO_DOORPHONE && y.DeviceId == device.Id)));

            foreach (var device in devices)
            {
                opusTable.Devices.Remove(device);
            }

            return opusTable;
        }

        /// <summary>
        /// Marks every device that some room's IP video door phone function points at as visible.
        /// This only ever sets true; devices that lose their reference keep whatever value they
        /// had.
        /// </summary>
        public static OpusTable SetDevicesVisibleToUser(this OpusTable opusTable)
        {
            var devices = opusTable.Devices.ToList().Where(device => opusTable.Rooms.Any(x => x.Funtions.Any(y => y.FunctionType == (byte)Functions.IP_VIDEO_DOORPHONE && y.DeviceId == device.Id)));
            foreach (var device in devices) device.IsVisibleToUsers = true;
            return opusTable;
        }

        /// <summary>
        /// Sets the table name and returns the same instance for chaining.
        /// </summary>
        public static OpusTable SetOpusName(this OpusTable opusTable, string name)
        {
            opusTable.Name = name;
            return opusTable;
        }

        /// <summary>
        /// Returns null when there is no function set or its function number is 0, so a door phone
        /// without a linked function gets no device address.
        /// </summary>
        public static DeviceAddress ToDeviceAddress(this be.cyladex.nbtbase.classes.TTFncSet functionSet)
        {
            if (functionSet is null || functionSet.mFnc == 0) return null;
            return new DeviceAddress
            {
                CentralUnitId = functionSet.Centrale,
                Load = functionSet.Load,
                FunctionType = functionSet.mFnc,
            };
        }

        /// <summary>
        /// Changes the object it is given in place: only BUSMOTOR becomes MOTOR, and every other
        /// type passes through unchanged.
        /// </summary>
        private static Function TransformMotorFunction(Function motorFunction)
        {
            if (motorFunction.FunctionType == (byte)Functions.BUSMOTOR)
            {
                motorFunction.FunctionType = (byte)Functions.MOTOR;
            }

            return motorFunction;
        }
    }
}
