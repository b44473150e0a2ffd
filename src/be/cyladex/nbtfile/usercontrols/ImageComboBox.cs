using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.nbtfile.usercontrols
{
    /// <summary>
    /// A combo box that draws its items itself: an ImageComboboxObject's picture (scaled to the
    /// item height) before its text, any other item as its text. A DrawItem handler a form adds
    /// runs after this drawing.
    /// </summary>
    public class ImageComboBox : ComboBox
    {
        public ImageComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                object item = Items[e.Index];
                Rectangle text = e.Bounds;
                var withImage = item as ImageComboboxObject;
                if (withImage != null && withImage.Image != null)
                {
                    int side = e.Bounds.Height - 2;
                    e.Graphics.DrawImage(withImage.Image, e.Bounds.Left + 1, e.Bounds.Top + 1, side, side);
                    text.X += side + 4;
                    text.Width -= side + 4;
                }
                TextRenderer.DrawText(e.Graphics, GetItemText(item), e.Font, text, e.ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
