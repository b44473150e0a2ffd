/*
 * Holds a table of rooms. Merge matches rooms by Index, removes rooms missing from the source,
 * adds new ones and merges existing ones down to their functions, reporting each change to the
 * observer. HasItem searches every function for an address, FilterNonVisibleElements prunes the
 * table in place, and ToStringExport renders it as text.
 */
namespace VoiceTable
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using be.cyladex.nbtbase.interfaces;
    using be.cyladex.nbtbase.classes;

    using Extensions;

    using Newtonsoft.Json;

    public class VoiceTable : ISearchable, ICloneable, IMergable, IExportT<string>
    {
        [JsonProperty(PropertyName = "rooms")]
        public List<Room> Rooms { get; set; }

        /// <summary>
        /// Action of a voice message button (FormMain.GuiDragDrop).
        /// </summary>
        public enum Mode
        {
            START
        }

        public object Clone()
        {
            // Each room is deep-cloned; Rooms must be non-null.
            return new VoiceTable { Rooms = this.Rooms.Select(x => x.Clone()).OfType<Room>().ToList() };
        }

        public void Merge(object source, IObserver<ItemChanged> changes)
        {
            // OnCompleted in the finally block runs on every path, including a source that is not
            // a VoiceTable and after OnError.
            try
            {
                var voiceTable = source as VoiceTable;
                if (voiceTable == null)
                {
                    return;
                }

                this.MergeRooms(voiceTable, changes);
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

        public bool HasItem(TTAdres address)
        {
            // Compares mNr with Load, Centrale with Central and mFnc with FunctionType across all
            // rooms' functions.
            return this.Rooms.SelectMany(
                d => d.Funtions, 
                (room, item) => new { room, item }).Where(
                x =>
                x.item.Load == address.mNr && x.item.Central == address.Centrale
                && x.item.FunctionType == address.mFnc).Select(x => x.item).Any();
        }

        /// <summary>
        /// Removals are handled before additions, and rooms added from the source are the source's
        /// own instances.
        /// </summary>
        private void MergeRooms(VoiceTable newTable, IObserver<ItemChanged> changes)
        {
            // Check for removed items
            foreach (var room in this.Rooms.ToList())
            {
                var newRoom = newTable.Rooms.FirstOrDefault(x => x.Index == room.Index);
                if (newRoom == null)
                {
                    this.Rooms.Remove(room);
                    changes.OnNext(new ItemChangedT<Room>(room, Change.Removed));
                }
            }

            // Check for new or updated
            foreach (var room in newTable.Rooms)
            {
                var currentRoom = this.Rooms.FirstOrDefault(x => room.Index == x.Index);
                if (currentRoom == null)
                {
                    this.Rooms.Add(room);
                    changes.OnNext(new ItemChangedT<Room>(room, Change.Added));
                }
                else
                {
                    // A matching room merges only its functions; its name, floor and visibility
                    // stay unchanged.
                    currentRoom.Merge(room, changes);
                }
            }
        }

        /// <summary>
        /// Changes this table in place and returns it, so the unfiltered rooms are lost unless the
        /// table was cloned first.
        /// </summary>
        public VoiceTable FilterNonVisibleElements()
        {
            this.Rooms = this.Rooms.Where(x => x.IsVisble).ToList();

            foreach (var room in this.Rooms)
            {
                // Functions with a null or empty name are dropped; a null list stays null.
                room.Funtions = room.Funtions == null ? null : room.Funtions.Where(x => !string.IsNullOrEmpty(x.Name)).ToList();
            }

            // This runs after name filtering, so a visible room whose functions all lack names is
            // removed too.
            this.Rooms = this.Rooms.Where(x => x.Funtions != null && x.Funtions.Any()).ToList();

            return this;
        }

        /// <summary>
        /// Writes each room name, then one line per function, then a blank line.
        /// </summary>
        public string ToStringExport(be.cyladex.nbtbase.interfaces.ITranslationResourceService translationService)
        {
            var sb = new StringBuilder();
            foreach (var room in this.Rooms)
            {
                sb.AppendLine(room.Name);
                foreach (var function in room.Funtions)
                {
                    // Example: a label of Lights and the name Spot give Lights, a tab character,
                    // then Spot.
                    sb.AppendLine(string.Format("{0}\t{1}", function.Category.GetResourceString(translationService), function.Name));
                }

                sb.AppendLine(string.Empty);
            }

            return sb.ToString();
        }
    }
}
