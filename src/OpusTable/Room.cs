/*
 * Describes a room that holds functions, a floor and display flags. Clone copies the room with its
 * own Floor and cloned functions. Merge updates the room from a newer one with the same Index and
 * reports function additions and deletions to the observer that OpusTable.Merge passes in.
 * Function updates go through Function.Merge without events.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtbase.interfaces;

namespace OpusTable
{
    public class Room : ICloneable, IMergable
    {
        [JsonProperty("id")]
        public int Index { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("functions")]
        public List<Function> Funtions { get; set; }
        [JsonProperty("floor")]
        public Floor Floor { get; set; }
        [JsonProperty("visible")]
        public bool IsVisble { get; set; }
        [JsonProperty("is_alarm")]
        public bool IsAlarmRoom { get; set; }
        [JsonProperty("sort_order")]
        public int SortOrder { get; set; }

        public object Clone()
        {
            return new Room { Index = Index, Name = Name, Floor = (Floor) Floor?.Clone(), IsVisble = IsVisble, SortOrder = SortOrder, IsAlarmRoom = IsAlarmRoom, Funtions = Funtions == null ? null : Funtions.Select(x => x.Clone()).OfType<Function>().ToList() };
        }

        public void Merge(object source, IObserver<ItemChanged> changes)
        {
            var typed = source as Room;
            if (typed == null) return;
            Name = typed.Name;
            Floor = typed.Floor;
            IsAlarmRoom = typed.IsAlarmRoom;
            // Functions are matched on Load, FunctionType and Central. Unmatched ones are added as
            // the source's own instances, and matched ones are merged in place.
            foreach (var function in typed.Funtions)
            {
                var myFunction = Funtions.FirstOrDefault(x => x.Load == function.Load && x.FunctionType == function.FunctionType && x.Central == function.Central);
                if (myFunction == null)
                {
                    Funtions.Add(function); 
                    changes.OnNext(new ItemChangedT<Function>(function, Change.Added));
                }
                else
                    myFunction.Merge(function, changes);
            }

            // Removal runs after the additions, so functions just added are found in the source
            // and kept. The snapshot lets Remove run during the loop. Example: current A and B
            // with source B and C give C Added, then A Deleted.
            foreach (var function in Funtions.ToList())
            {
                var newFunction = typed.Funtions.Any(x => x.Load == function.Load && x.FunctionType == function.FunctionType && x.Central == function.Central);
                if (!newFunction)
                {
                    Funtions.Remove(function); 
                    changes.OnNext(new ItemChangedT<Function>(function, Change.Deleted));
                }
            }
        }
    }
}
