/*
 * Represents a room with its floor, visibility, sort order and functions, mapped to JSON. Clone
 * makes a deep copy. Merge reconciles this room's functions with another room's, using Load,
 * FunctionType and Central together as a function's identity. Unmatched incoming functions are
 * added, matched ones are merged in place, and local ones missing from the source are removed,
 * with each addition and removal reported to the observer.
 */
namespace VoiceTable
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using be.cyladex.nbtbase.interfaces;

    using Newtonsoft.Json;

    public class Room : ICloneable, IMergable
    {
        [JsonProperty(PropertyName = "id")]
        public int Index { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "functions")]
        public List<Function> Funtions { get; set; }

        [JsonProperty(PropertyName = "floor")]
        public Floor Floor { get; set; }

        [JsonProperty(PropertyName = "visible")]
        public bool IsVisble { get; set; }

        [JsonProperty(PropertyName = "sort_order")]
        public int SortOrder { get; set; }

        public object Clone()
        {
            // The floor and each Function are cloned rather than shared; a null floor or a null
            // function list stays null.
            return new Room
                   {
                       Index = this.Index, 
                       Name = this.Name, 
                       Floor = this.Floor == null ? null : (Floor)this.Floor.Clone(), 
                       IsVisble = this.IsVisble, 
                       SortOrder = this.SortOrder, 
                       Funtions = this.Funtions == null ? null : this.Funtions.Select(x => x.Clone()).OfType<Function>().ToList()
                   };
        }

        /// <summary>
        /// Both function lists must be non-null, because each one is enumerated without a check.
        /// </summary>
        public void Merge(object source, IObserver<ItemChanged> changes)
        {
            var newRoom = source as Room;
            if (newRoom == null)
            {
                return;
            }
            // Check for new or modified items
            foreach (var function in newRoom.Funtions)
            {
                // Example: an incoming function with Central 1, type 2 and load 5 matches an
                // existing one with those three values, whatever its name.
                var existingFunc = this.Funtions.FirstOrDefault(
                    x => x.Load == function.Load && x.FunctionType == function.FunctionType
                         && x.Central == function.Central);
                if (existingFunc == null)
                {
                    // The incoming object itself is stored, so both rooms then hold the same
                    // instance.
                    this.Funtions.Add(function);
                    changes.OnNext(new ItemChangedT<Function>(function, Change.Added));
                }
                else
                {
                    existingFunc.Merge(function, changes);
                }
            }

            // Check for removed items
            foreach (var function in this.Funtions.ToList())
            {
                // This runs after the additions, so functions just added are always found in the
                // source and kept; the ToList snapshot lets Remove run inside the loop.
                if (!newRoom.Funtions.Any(
                    x => x.Load == function.Load && x.FunctionType == function.FunctionType
                         && x.Central == function.Central))
                {
                    this.Funtions.Remove(function);
                    changes.OnNext(new ItemChangedT<Function>(function, Change.Removed));
                }
            }
        }
    }
}
