// Stand-in for the Equin BindingListView library (not served here): only the members FormInstallationsOfIntegrator
// calls. A bindable view over a list: each item wrapped in an ObjectView, and a filter that narrows the view.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Equin.ApplicationFramework
{
    /// <summary>One item of a BindingListView; shows as the item it wraps.</summary>
    public class ObjectView<T>
    {
        public ObjectView(T item)
        {
            Object = item;
        }

        public T Object { get; private set; }

        public override string ToString()
        {
            return Object == null ? "" : Object.ToString();
        }
    }

    /// <summary>A view of a source list; ApplyFilter keeps the items the predicate accepts and tells the bound controls.</summary>
    public class BindingListView<T> : BindingList<ObjectView<T>>
    {
        private readonly IList<T> _source;

        public BindingListView(IList<T> source)
        {
            _source = source;
            ApplyFilter(x => true);
        }

        public void ApplyFilter(Predicate<T> includeItem)
        {
            RaiseListChangedEvents = false;
            Clear();
            foreach (T item in _source)
                if (includeItem(item))
                    Add(new ObjectView<T>(item));
            RaiseListChangedEvents = true;
            ResetBindings();
        }
    }
}
