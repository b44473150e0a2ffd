namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Combo box entry: a key (Index) and the text shown; AddingSeparator draws a line under it
    /// in a TTLineSeparatedComboBox.
    /// </summary>
    public class CmbObject
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public bool AddingSeparator { get; set; }

        public CmbObject(int index, string name)
        {
            Index = index;
            Name = name;
        }

        public CmbObject(int index, string name, bool separator) : this(index, name)
        {
            AddingSeparator = separator;
        }

        public override string ToString()
        {
            return Name;
        }

        public virtual object Clone()
        {
            return new CmbObject(Index, Name, AddingSeparator);
        }
    }

    /// <summary>
    /// Combo box entry that carries the object it stands for.
    /// </summary>
    public class CmbObjectT<T> : CmbObject
    {
        public T DataObject { get; private set; }

        public CmbObjectT(int index, string name, bool separator, T dataObject) : base(index, name, separator)
        {
            DataObject = dataObject;
        }
    }

    /// <summary>
    /// Combo box entry that carries the object it stands for and that object's id.
    /// </summary>
    public class CmbObjectIdT<TId, T> : CmbObject
    {
        public TId Id { get; private set; }
        public T DataObject { get; private set; }

        public CmbObjectIdT(int index, string name, TId id, T dataObject) : base(index, name)
        {
            Id = id;
            DataObject = dataObject;
        }
    }
}
