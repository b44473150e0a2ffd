namespace be.cyladex.nbtbase.interfaces
{
    /// <summary>
    /// One change reported by a merge (see IMergable): the item and the kind of change.
    /// </summary>
    public class ItemChanged
    {
        public object Item { get; private set; }
        public Change Change { get; private set; }

        public ItemChanged(object item, Change change)
        {
            Item = item;
            Change = change;
        }
    }

    /// <summary>
    /// Typed change; observers tell the kinds of items apart by this type.
    /// </summary>
    public class ItemChangedT<T> : ItemChanged
    {
        public new T Item { get { return (T)base.Item; } }

        public ItemChangedT(T item, Change change) : base(item, change)
        {
        }
    }
}
