using System.Drawing;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Combo box entry with a picture, drawn by an ImageComboBox. Entries are equal when their
    /// Index is, so a model that hands out a new entry for the current value selects the listed one.
    /// </summary>
    public class ImageComboboxObject : CmbObject
    {
        public Image Image { get; private set; }

        public ImageComboboxObject(int index, string name, Image image) : base(index, name)
        {
            Image = image;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ImageComboboxObject;
            return other != null && other.Index == Index;
        }

        public override int GetHashCode()
        {
            return Index;
        }

        public override object Clone()
        {
            return new ImageComboboxObject(Index, Name, Image);
        }
    }
}
