using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.nbtbase.usercontrols
{
    /// <summary>
    /// Owner-drawn combo box: an ImageComboboxObject shows its picture, as a square of the item
    /// height, before its text; other items show their text. A DrawItem handler of the caller
    /// replaces this drawing. SelectedItem takes a CmbObject by its Index, so a new object with
    /// the same key (as a bound model returns) selects the listed one.
    /// </summary>
    public class ImageItemCombobox : ComboBox
    {
        public new event DrawItemEventHandler DrawItem;

        public ImageItemCombobox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public new object SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                CmbObject key = value as CmbObject;
                if (key != null)
                    for (int i = 0; i < Items.Count; i++)
                    {
                        CmbObject item = Items[i] as CmbObject;
                        if (item != null && item.Index == key.Index)
                        {
                            SelectedIndex = i;
                            return;
                        }
                    }
                base.SelectedItem = value;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (DrawItem != null)
            {
                DrawItem(this, e);
                return;
            }
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                object item = Items[e.Index];
                int x = e.Bounds.X + 2;
                ImageComboboxObject imageItem = item as ImageComboboxObject;
                if (imageItem != null && imageItem.Image != null)
                {
                    e.Graphics.DrawImage(imageItem.Image, x, e.Bounds.Y, e.Bounds.Height, e.Bounds.Height);
                    x += e.Bounds.Height + 2;
                }
                using (Brush brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(GetItemText(item), e.Font ?? Font, brush,
                        new RectangleF(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height));
            }
            e.DrawFocusRectangle();
        }
    }
}
