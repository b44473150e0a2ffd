/*
 * Event data that pairs a ListChangedEventArgs with the object removed from the list. The change
 * type, indexes and descriptor are passed through unchanged from the wrapped arguments.
 */
using System.ComponentModel;

namespace be.cyladex.nbtfile.users
{
    public class SortableListChangedEventArgs
    {
        private ListChangedEventArgs mListChangedEventArgs;

        /// <summary>
        /// Set only by the constructor. It is null when the change is not a deletion.
        /// </summary>
        public object DeletedObject { get; private set; }

        public SortableListChangedEventArgs(ListChangedEventArgs e, object deletedObject)
        {
            DeletedObject = deletedObject;
            mListChangedEventArgs = e;
        }

        public ListChangedType ListChangedType
        {
            get { return mListChangedEventArgs.ListChangedType; }
        }

        public int NewIndex
        {
            get { return mListChangedEventArgs.NewIndex; }
        }

        public int OldIndex
        {
            get { return mListChangedEventArgs.OldIndex; }
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get { return mListChangedEventArgs.PropertyDescriptor; }
        }
    }
}
