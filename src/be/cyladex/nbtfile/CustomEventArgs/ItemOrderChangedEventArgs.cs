/*
 * Event data recording an item's previous and new positions in an ordered collection, plus the
 * reporting source object; all three values are set once in the constructor.
 */
using System;

namespace be.cyladex.nbtfile.CustomEventArgs
{
    public class ItemOrderChangedEventArgs : EventArgs
    {
        public int PreviousItemPosition { get; private set; }
        public int NewItemPosition { get; private set; }
        public object Source { get; private set; }

        public ItemOrderChangedEventArgs(int previousItemPosition, int newItemPosition, object source)
        {
            PreviousItemPosition = previousItemPosition;
            NewItemPosition = newItemPosition;
            Source = source;
        }
    }
}
