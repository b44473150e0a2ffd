using System.Drawing;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Combo box entry with a picture drawn before its text (ImageItemCombobox).
    /// </summary>
    public class ImageComboboxObject : CmbObject
    {
        public Image Image { get; set; }

        public ImageComboboxObject(int index, string name, Image image) : base(index, name)
        {
            Image = image;
        }

        public override object Clone()
        {
            return new ImageComboboxObject(Index, Name, Image);
        }
    }
}
