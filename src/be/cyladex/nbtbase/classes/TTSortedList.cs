using System.Collections.Generic;
using System.Collections.Specialized;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// A list sorted by key that reports its changes. Items in the event arguments are
    /// KeyValuePair&lt;K,V&gt;: Add on Add, Remove on Remove and RemoveAt, Replace (old and new
    /// pair) when an existing key is set again, Reset on Clear.
    /// </summary>
    public class TTSortedList<K, V> : SortedList<K, V>, INotifyCollectionChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public TTSortedList()
        {
        }

        public new V this[K key]
        {
            get { return base[key]; }
            set
            {
                V old;
                if (TryGetValue(key, out old))
                {
                    base[key] = value;
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                        new KeyValuePair<K, V>(key, value), new KeyValuePair<K, V>(key, old)));
                }
                else
                    Add(key, value);
            }
        }

        public new void Add(K key, V value)
        {
            base.Add(key, value);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<K, V>(key, value)));
        }

        public new bool Remove(K key)
        {
            V old;
            if (!TryGetValue(key, out old))
                return false;
            base.Remove(key);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new KeyValuePair<K, V>(key, old)));
            return true;
        }

        public new void RemoveAt(int index)
        {
            Remove(Keys[index]);
        }

        /// <summary>Removes the entry only while its key still holds that value.</summary>
        public bool Remove(KeyValuePair<K, V> pair)
        {
            V value;
            if (!TryGetValue(pair.Key, out value) || !EqualityComparer<V>.Default.Equals(value, pair.Value))
                return false;
            return Remove(pair.Key);
        }

        public new void Clear()
        {
            base.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            var handler = CollectionChanged;
            if (handler != null)
                handler(this, e);
        }
    }
}
