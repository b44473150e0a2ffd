using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace be.cyladex.nbtfile.users
{
    /// <summary>
    /// Implementation of <see cref="BindingList&lt;T&gt;"/> with sortable functionality.
    /// </summary>
    /// <typeparam name="T">The user or group model type.</typeparam>
    public class SortableBindingList<T> : BindingList<T>
        where T : UserGroupModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SortableBindingList&lt;T&gt;"/> class.
        /// </summary>
        public SortableBindingList()
            : base()
        {
            init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SortableBindingList&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="list"></param>
        public SortableBindingList(IList<T> list)
            : base(list)
        {
            init();
        }

        private void init()
        {
            base.ListChanged += new ListChangedEventHandler(SortableBindingList_ListChanged);
        }

        /// <summary>
        /// Reissues every base change through the new ListChanged event, attaching the removed item
        /// for deletions. DeletedObject is cleared afterwards so it never carries into the next
        /// event.
        /// </summary>
        private void SortableBindingList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (ListChanged != null)
            {
                if (e.ListChangedType == ListChangedType.ItemDeleted)
                    ListChanged(sender, new SortableListChangedEventArgs(e, DeletedObject));
                else
                    ListChanged(sender, new SortableListChangedEventArgs(e, null));
            }
            DeletedObject = null;
        }

        private Object DeletedObject = null;

        /// <summary>
        /// Returns the wrapped object of the first model with this id, or null.
        /// </summary>
        internal U GetItem<U>(int id) where U : UserGroupBase
        {
            foreach (T item in Items)
            {
                UserGroupModelBase g = (UserGroupModelBase)item;
                if (g.GetId() == id)
                    return (U)g.mObject;
            }
            return null;
        }
        /// <summary>
        /// Names match exactly and case-sensitively. A null name returns null.
        /// </summary>
        internal U GetItem<U>(string value) where U : UserGroupBase
        {
            if (value != null)
            {
                foreach (T item in Items)
                {
                    UserGroupModelBase ug = (UserGroupModelBase)item;
                    if (value.Equals(ug.Name))
                        return (U)ug.mObject;
                }
            }
            return null;
        }

        #region SortedList functionallity

        /// <summary>
        /// Define event.
        /// </summary>
        public new event SortableListChangedEventHandler ListChanged;

        private bool mIsSorted;
        private PropertyDescriptor mSortProperty;
        private ListSortDirection mSortDirection = ListSortDirection.Ascending;

        /// <summary>
        /// Gets whether you can sort the items in the list.
        /// </summary>
        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        /// <summary>
        /// Gets whether the items in the list are sorted.
        /// </summary>
        protected override bool IsSortedCore
        {
            get { return mIsSorted; }
        }

        /// <summary>
        /// Gets the direction the list is sorted.
        /// </summary>
        protected override ListSortDirection SortDirectionCore
        {
            get { return mSortDirection; }
        }

        /// <summary>
        /// Gets the <see cref="PropertyDescriptor"/> that is being
        /// used for sorting.
        /// </summary>
        protected override PropertyDescriptor SortPropertyCore
        {
            get { return mSortProperty; }
        }

        /// <summary>
        /// Removes any sort applied with ApplySortCore if sorting is implemented.
        /// </summary>
        protected override void RemoveSortCore()
        {
            mSortDirection = ListSortDirection.Ascending;
            mSortProperty = null;
        }

        /// <summary>
        /// Sorts the items if overridden in a derived class.
        /// </summary>
        /// <param name="prop">The property to sort the items on.</param>
        /// <param name="direction">The sort order.</param>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            mSortProperty = prop;
            mSortDirection = direction;

            // Sorting only happens when the items are UserModel. For any other T the property and
            // direction are stored, but the order stays as it was.
            List<UserModel> list = Items as List<UserModel>;
            if (list == null) return;
            UserComparer comp = null;
            switch (prop.Name) 
            {
                // Card and tag columns use column-index comparers. Every other column compares
                // through the descriptor.
                case "ProximityCard":
                    comp = new UserComparer(UserPropertyColumnIndex.ProximityCard);
                    break;
                case "ProximityTag":
                    comp = new UserComparer(UserPropertyColumnIndex.ProximityTag);
                    break;
                default :
                    comp = new UserComparer(prop);
                    break;   
            }
            list.Sort(comp);

            // Descending sorts ascending and then reverses, so equal items also come out in
            // reversed order.
            if (direction == ListSortDirection.Descending) list.Reverse();
            mIsSorted = true;

            //fire an event that the list has been changed.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        private int Compare(T lhs, T rhs)
        {
            var result = OnComparison(lhs, rhs);
            //invert if descending
            if (mSortDirection == ListSortDirection.Descending)
                result = -result;
            return result;
        }

        /// <summary>
        /// Nulls sort first. Values that are not IComparable fall back to equality, then to string
        /// comparison.
        /// </summary>
        private int OnComparison(T lhs, T rhs)
        {
            object lhsValue = lhs == null ? null : mSortProperty.GetValue(lhs);
            object rhsValue = rhs == null ? null : mSortProperty.GetValue(rhs);
            if (lhsValue == null)
            {
                return (rhsValue == null) ? 0 : -1; //nulls are equal
            }
            if (rhsValue == null)
            {
                return 1; //first has value, second doesn't
            }
            if (lhsValue is IComparable)
            {
                return ((IComparable)lhsValue).CompareTo(rhsValue);
            }
            if (lhsValue.Equals(rhsValue))
            {
                return 0; //both are the same
            }
            return lhsValue.ToString().CompareTo(rhsValue.ToString());
        }

        #endregion

        protected override void RemoveItem(int index)
        {
            try
            {
                // Captured before removal because the base deleted event carries only the index.
                DeletedObject = this[index];
            }
            catch (Exception)
            { }
            base.RemoveItem(index);
        }
    }
}
