using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.prosoft.OLED
{
    /// <summary>
    /// A click target without a face of its own: its background is the parent's, so it can lie
    /// over a drawn picture. ID tells the handler which target was hit; subclasses paint a face.
    /// </summary>
    public class TransparantButton : UserControl
    {
        public string ID { get; set; } = "";

        public TransparantButton()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Transparent;
            Cursor = Cursors.Hand;
        }
    }
}
