/*
 * Builds a VoiceTable from a DoipTable as a chain of extension methods, each of which changes the
 * table in place and returns it. AddRooms runs first and creates the room list. Every other Add
 * method searches that list by Index, so an item whose room is absent is silently dropped. Each
 * Add method reads one DoipTable source, usually skips items failing IsUIEnabled, and appends
 * ToFunction results to the matching room's Funtions list. OrderFunctions then renumbers each
 * room's functions by category, and FilterNonSupportedIconCategories can drop functions and any
 * rooms left empty.
 */
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace VoiceTable.Generator.Extensions
{
    public static class VoiceTableEx
    {

        /// <summary>
        /// Replaces any existing Rooms with a new list, so calling it after other Add methods
        /// discards the functions they attached; it has to run before them.
        /// </summary>
        public static VoiceTable AddRooms(this VoiceTable opusTable, DoipTable doipTable)
        {
            opusTable.Rooms = new List<Room>();
            // Key 0 never becomes a room, so later lookups by Room == 0 find nothing and those
            // items are skipped.
            foreach (var doipRoom in doipTable.rooms.Where(x => x.Key != 0))
            {
                // Index and SortOrder both come from the DoipTable key, so rooms start out ordered
                // by key; Floor is left null and every room starts visible with an empty function
                // list.
                opusTable.Rooms.Add(
                    new Room
                    {
                        Index = doipRoom.Key,
                        Funtions = new List<Function>(),
                        Floor = null,
                        Name = doipRoom.Value.Name,
                        IsVisble = true,
                        SortOrder = doipRoom.Key
                    }
                    );
            }
            return opusTable;
        }

        /// <summary>
        /// Relays from all interfaces are flattened into one sequence, and each enabled relay goes
        /// into the room whose Index equals relay.Room.
        /// </summary>
        public static VoiceTable AddRelays(this VoiceTable opusTable, DoipTable doipTable)
        {
            foreach (var relay in doipTable.ointerfaces.Values.SelectMany(x => x.mRelays.Values))
            {
                if (!relay.IsUIEnabled()) continue;

                var room =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == relay.Room);

                // A relay pointing at a room that AddRooms did not create, including room 0, is
                // dropped here rather than raising an error.
                if (room == null) continue;
                room.Funtions.Add(relay.ToFunction());
            }

            return opusTable;
        }

        /// <summary>
        /// Adds plain dimmers, but leaves out any dimmer that is also used by a tunable white or
        /// RGB entry, because AddTunableWhite and AddRgb add those entries themselves.
        /// </summary>
        public static VoiceTable AddDimmers(this VoiceTable opusTable, DoipTable doipTable)
        {
            
            foreach (var dimmer in doipTable.ointerfaces.Values.SelectMany(x => x.mDimmers.Values))
            {
                if (!dimmer.IsUIEnabled()) continue;

                // A dimmer counts as used when some function set of a tcDimmers entry has the same
                // mFnc, Load and Centrale; all three must match, so a dimmer with the same Load on
                // another Centrale is still added.
                if (doipTable.tcDimmers.Values.Any(x => x.GetAllFunctionSets().Any(y => y.mFnc == dimmer.Fnc && y.Load == dimmer.Load && y.Centrale == dimmer.Centrale))) continue;
                if (doipTable.rgbDimmers.Values.Any(x => x.GetAllFunctionSets().Any(y => y.mFnc == dimmer.Fnc && y.Load == dimmer.Load && y.Centrale == dimmer.Centrale))) continue;

                var room =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == dimmer.Room);

                if (room == null) continue;
                room.Funtions.Add(dimmer.ToFunction());
            }
            return opusTable;
        }

        public static VoiceTable AddMotors(this VoiceTable opusTable, DoipTable doipTable)
        {
            // Motors from the interfaces and from motorfncs are merged with Union, which drops
            // repeats under default equality, so a motor present in both sources is added only
            // once.
            var mts = doipTable.ointerfaces.Values.SelectMany(x => x.mMotors.Values).Select(x => x as TTScreenDevice)
                .Union(
                    doipTable.motorfncs.Values.Select(x => x as TTScreenDevice));

            foreach (var motor in mts)
            {
                if (!motor.IsUIEnabled()) continue;

                var room =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == motor.Room);

                if (room == null) continue;
                // FunctionType is forced to MOTOR for every motor, whichever source it came from.
                room.Funtions.Add(
                    motor.ToFunction()
                        .DoTransform(
                            x =>
                                x.FunctionType = (byte)Functions.MOTOR));
            }

            return opusTable;
        }

        /// <summary>
        /// AddLocalMoods and the Add methods after it use the same filter, lookup and add steps,
        /// each over one DoipTable collection; the Select(x =&gt; x) only passes the values through
        /// unchanged.
        /// </summary>
        public static VoiceTable AddLocalMoods(this VoiceTable opusTable, DoipTable doipTable)
        {
            foreach (var lmd in doipTable.localmoods.Values.Select(x => x))
            {
                if (!lmd.IsUIEnabled()) continue;

                var room =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == lmd.Room);

                if (room == null) continue;
                room.Funtions.Add(lmd.ToFunction());
            }

            return opusTable;
        }

        public static VoiceTable AddDimGroups(this VoiceTable opusTable, DoipTable doipTable)
        {
            foreach (var lmd in doipTable.dimmerGroups.Values.Select(x => x))
            {
                if (!lmd.IsUIEnabled()) continue;

                var room =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == lmd.Room);

                if (room == null) continue;
                room.Funtions.Add(lmd.ToFunction());
            }

            return opusTable;
        }

        public static VoiceTable AddTimedLocalMoods(this VoiceTable opusTable, DoipTable doipTable)
        {
            foreach (var lmd in doipTable.timedlmoods.Values.Select(x => x))
            {
                if (!lmd.IsUIEnabled()) continue;

                var room =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == lmd.Room);

                if (room == null) continue;
                room.Funtions.Add(lmd.ToFunction());
            }

            return opusTable;
        }

        public static VoiceTable AddGeneralMoods(this VoiceTable opusTable, DoipTable doipTable)
        {
            foreach (var lmd in doipTable.generalmoods.Values.Select(x => x))
            {
                if (!lmd.IsUIEnabled()) continue;

                var room =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == lmd.Room);

                if (room == null) continue;
                room.Funtions.Add(lmd.ToFunction());
            }

            return opusTable;
        }

        public static VoiceTable AddFlags(this VoiceTable opusTable, DoipTable doipTable)
        {
            foreach (var lmd in doipTable.flags.Values.Select(x => x))
            {
                if (!lmd.IsUIEnabled()) continue;

                var room =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == lmd.Room);

                if (room == null) continue;
                room.Funtions.Add(lmd.ToFunction());
            }

            return opusTable;
        }

        public static VoiceTable AddStepFunctions(this VoiceTable opusTable, DoipTable doipTable)
        {
            foreach (var lmd in doipTable.stepfuncties.Values.Select(x => x))
            {
                if (!lmd.IsUIEnabled()) continue;

                var room =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == lmd.Room);

                if (room == null) continue;
                room.Funtions.Add(lmd.ToFunction());
            }

            return opusTable;
        }

        public static VoiceTable AddTimedFunctions(this VoiceTable opusTable, DoipTable doipTable)
        {
            foreach (var lmd in doipTable.timedfncs.Values.Select(x => x))
            {
                if (!lmd.IsUIEnabled()) continue;

                var room =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == lmd.Room);

                if (room == null) continue;
                room.Funtions.Add(lmd.ToFunction());
            }

            return opusTable;
        }

        /// <summary>
        /// Adds each enabled tcDimmers entry as one function; AddDimmers skips the dimmers these
        /// entries cover, so each of them appears only once.
        /// </summary>
        public static VoiceTable AddTunableWhite(this VoiceTable opusTable, DoipTable doipTable)
        {
            foreach (var tw in doipTable.tcDimmers.Values.Select(x => x))
            {
                if (!tw.IsUIEnabled()) continue;

                var room =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == tw.Room);

                if (room == null) continue;
                room.Funtions.Add(tw.ToFunction());
            }

            return opusTable;
        }

        public static VoiceTable AddRgb(this VoiceTable opusTable, DoipTable doipTable)
        {
            foreach (var rgb in doipTable.rgbDimmers.Values.Select(x => x))
            {
                if (!rgb.IsUIEnabled()) continue;

                var room =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == rgb.Room);

                if (room == null) continue;
                room.Funtions.Add(rgb.ToFunction());
            }

            return opusTable;
        }

        public static VoiceTable AddClc(this VoiceTable opusTable, DoipTable doipTable)
        {
            foreach (var clc in doipTable.clcFunctions.Values.Select(x => x))
            {
                if (!clc.IsUIEnabled()) continue;

                var room =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == clc.Room);

                if (room == null) continue;
                room.Funtions.Add(clc.ToFunction());
            }

            return opusTable;
        }

        /// <summary>
        /// Unlike most Add methods this does no IsUIEnabled check, and one sensor can land in
        /// several rooms. Every room whose DoipTable room lists the sensor key in GetSensorZones
        /// receives its own ToFunction result.
        /// </summary>
        public static VoiceTable AddSensorZones(this VoiceTable opusTable, DoipTable doipTable)
        {
            foreach (var sens in doipTable.Sensors)
            {
                // Each VoiceTable room is paired with the DoipTable room of the same key. Rooms
                // without such a partner are skipped, and the query runs again for every sensor.
                var rooms = opusTable.Rooms
                    .Select(room => new { room, doipRoom = doipTable.rooms.Where(x => x.Key == room.Index).Select(x => x.Value).FirstOrDefault() })
                    .Where(x => x.doipRoom != null)
                    .Where(i => i.doipRoom.GetSensorZones().Any(x => x == sens.Key))
                    .Select(i => i.room);

                if (rooms == null) continue;

                foreach (var room in rooms)
                    room.Funtions.Add(sens.Value.ToFunction());
            }

            return opusTable;
        }

        public static VoiceTable AddVentilators(this VoiceTable opusTable, DoipTable doipTable)
        {
            // Only fans of type TTVentilation are taken from the interfaces. These are merged with
            // ventfncs through Union, so repeats under default equality appear once.
            var ventilators = doipTable.ointerfaces.Values.SelectMany(x => x.mFans.Values.OfType<TTVentilation>()).Union(doipTable.ventfncs.Values.Select(x => x));
            foreach (var fan in ventilators)
            {
                if (!fan.IsUIEnabled()) continue;

                var room =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == fan.Room);

                if (room == null) continue;
                room.Funtions.Add(fan.ToFunction());
            }

            return opusTable;
        }

        /// <summary>
        /// Walks DoipTable rooms, not sensors or zones. A room with zone 0, or with a zone missing
        /// from audiozones, adds nothing, and a zone shared by two rooms is added to both; no
        /// IsUIEnabled check is made.
        /// </summary>
        public static VoiceTable AddAudioZones(this VoiceTable opusTable, DoipTable doipTable)
        {
            foreach (var room in doipTable.rooms.Where(x => x.Value.GetAudioZone() != 0))
            {
                if (!doipTable.audiozones.ContainsKey(room.Value.GetAudioZone()))
                    continue;

                var opusRoom =
                    opusTable.Rooms.FirstOrDefault(
                        x => x.Index == room.Key);

                if (opusRoom == null) continue;
                opusRoom.Funtions.Add(doipTable.audiozones[room.Value.GetAudioZone()].ToFunction());
            }

            return opusTable;
        }

        /// <summary>
        /// Replaces each room's list with a sorted copy whose SortOrder values restart at 0 for
        /// every room.
        /// </summary>
        public static VoiceTable OrderFunctions(this VoiceTable opusTable)
        {
            foreach (var room in opusTable.Rooms)
                room.Funtions = room.Funtions.GetSortedFunctions();

            return opusTable;
        }

        private static List<Function> GetSortedFunctions(this List<Function> unsortedFunctions)
        {
            // Holds the next SortOrder to hand out. The lambda below captures it and DoIncrement
            // bumps it by ref, so numbers follow the sorted order once ToList runs the query.
            var orderIndex = 0;
            // Sorting descending on a bool puts true first, so each ThenByDescending ranks one
            // category ahead of the rest. For Lights, Scenario, Audio the result is Scenario 0,
            // Audio 1, Lights 2. Categories not listed go last, and ties keep their input order
            // because LINQ ordering is stable.
            return
                unsortedFunctions.OrderByDescending(x => x.Category == Icons.Scenario)
                    .ThenByDescending(x => x.Category == Icons.Generic)
                    .ThenByDescending(x => x.Category == Icons.Climate)
                    .ThenByDescending(x => x.Category == Icons.Audio)
                    .ThenByDescending(x => x.Category == Icons.Lights)
                    .ThenByDescending(x => x.Category == Icons.Energy)
                    .ThenByDescending(x => x.Category == Icons.OpenClose)
                    .ThenByDescending(x => x.Category == Icons.Blind)
                    .ThenByDescending(x => x.Category == Icons.Security)
                    .Select(x=> x.DoIncrement(ref orderIndex))
                    .ToList();
        }

        /// <summary>
        /// This is a TEMP Function. It will filter functions with an unsupported category, the edge will not support those types yet.
        /// </summary>
        /// <param name="voiceTable"></param>
        /// <returns></returns>
        public static VoiceTable FilterNonSupportedIconCategories(this VoiceTable voiceTable)
        {
            // Keeps only Scenario, Climate, Generic and Lights functions. If this runs after
            // OrderFunctions the SortOrder numbers keep gaps, for example Scenario 0 and Lights 2
            // once Audio 1 is removed.
            foreach (var room in voiceTable.Rooms)
            {
                room.Funtions = room.Funtions.Where(x => x.Category == Icons.Scenario || x.Category == Icons.Climate || x.Category == Icons.Generic || x.Category == Icons.Lights).ToList();
            }

            // Rooms left with no functions are removed, whether they lost them in this filter or
            // never had any, so run this after all Add methods.
            voiceTable.Rooms = voiceTable.Rooms.Where(x => x.Funtions.Any()).ToList();

            return voiceTable;
        }

        /// <summary>
        /// Stores the current value as SortOrder and then increments it (0 is stored, the counter
        /// becomes 1). The same Function object is returned, so the original instance is changed.
        /// </summary>
        private static Function DoIncrement(this Function function,
            ref int currentIndex)
        {
            function.SortOrder = currentIndex++;
            return function;
        }
    }
}
