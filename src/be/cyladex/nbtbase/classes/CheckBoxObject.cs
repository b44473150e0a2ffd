namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Checked list box entry: the text shown (DisplayName), the value it stands for and its state.
    /// </summary>
    public class CheckBoxObject
    {
        public string DisplayName { get; set; }
        public object Value { get; set; }
        public bool Checked { get; set; }

        public CheckBoxObject(string displayName, object value, bool isChecked)
        {
            DisplayName = displayName;
            Value = value;
            Checked = isChecked;
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
