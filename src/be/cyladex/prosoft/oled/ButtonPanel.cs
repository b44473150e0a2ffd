using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.oledtable.oledtable;
using be.cyladex.prosoft.forms;

namespace be.cyladex.prosoft.oled
{
    /// <summary>
    /// One OLED button as the display shows it: a cell of 32x64 pixels when the page is vertical,
    /// 64x32 when horizontal, holding the icon, the two text lines and the arrow. A button coupled
    /// to the right or below spans its partner's cell too, with the partner's text and the arrow's
    /// counterpart there; a shared text runs on into the partner's half (FormOLED.GetTextCoupled).
    /// A key whose switch has no usable function shows nothing, as FormOLED locks its editor then.
    /// On the form the image is drawn enlarged to the panel.
    /// </summary>
    public class ButtonPanel : Panel
    {
        public const int CELL_SHORT = 32;
        public const int CELL_LONG = 64;

        public FormOLED mOledForm;
        public int mButtonNr;
        public int mPageNr;
        private OLEDButton mButton;
        private TTButton mSwitch;

        public ButtonPanel()
        {
            DoubleBuffered = true;
            BackColor = Color.Black;
        }

        public ButtonPanel(FormOLED form, int buttonNr, int pageNr) : this()
        {
            mOledForm = form;
            mButtonNr = buttonNr;
            mPageNr = pageNr;
        }

        public void SetButton(OLEDButton button)
        {
            mButton = button;
            Invalidate();
        }

        public void SetSwitch(TTButton sw)
        {
            mSwitch = sw;
            Invalidate();
        }

        private bool HasFunction()
        {
            if (mSwitch == null) return false;
            return (mSwitch.getSFnc() != 0 && mSwitch.getSFncSet().Load != -1) ||
                   (mSwitch.getLFnc() != 0 && mSwitch.getLFncSet().Load != -1);
        }

        /// <summary>
        /// The button's image in display pixels; its size follows the orientation and coupling.
        /// </summary>
        public Bitmap GetImage()
        {
            bool vertical = mButton == null || mButton.mVertical;
            Size cell = vertical ? new Size(CELL_SHORT, CELL_LONG) : new Size(CELL_LONG, CELL_SHORT);
            int coupled = mButton == null ? OLEDButton.COUPLE_NONE : mButton.IsCoupled;
            Size size = cell;
            Point second = Point.Empty;
            if (coupled == OLEDButton.COUPLE_RIGHT)
            {
                size = new Size(cell.Width * 2, cell.Height);
                second = new Point(cell.Width, 0);
            }
            else if (coupled == OLEDButton.COUPLE_BELOW)
            {
                size = new Size(cell.Width, cell.Height * 2);
                second = new Point(0, cell.Height);
            }

            var image = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.Black);
                if (mButton == null || coupled == OLEDButton.COUPLE_SLAVE || !HasFunction()) return image;

                OLEDButton partner = null;
                bool textCoupled = false;
                if (mOledForm != null && second != Point.Empty)
                {
                    partner = mOledForm.mTable.getCoupledButton(mPageNr, mButtonNr);
                    textCoupled = mOledForm.GetTextCoupled(mPageNr, mButtonNr);
                }

                Image[] arrows = mButton.getArrows();
                DrawCell(g, new Rectangle(Point.Empty, cell), mButton.getImage(), mButton, arrows == null ? null : arrows[0], vertical);
                if (second != Point.Empty)
                {
                    // The partner's text shows only where the two share it.
                    OLEDButton text = textCoupled ? partner : null;
                    DrawCell(g, new Rectangle(second, cell), null, text, arrows == null ? null : arrows[1], vertical);
                }
            }
            return image;
        }

        private void DrawCell(Graphics g, Rectangle cell, Image icon, OLEDButton text, Image arrow, bool vertical)
        {
            Rectangle iconArea = vertical
                ? new Rectangle(cell.X + (cell.Width - 22) / 2, cell.Y + 2, 22, 28)
                : new Rectangle(cell.X + 2, cell.Y + (cell.Height - 28) / 2, 22, 28);
            Rectangle textArea = vertical
                ? new Rectangle(cell.X, cell.Y + 32, cell.Width, cell.Height - 32)
                : new Rectangle(cell.X + 26, cell.Y, cell.Width - 26, cell.Height);

            if (icon != null) g.DrawImage(icon, iconArea);
            else if (arrow != null) g.DrawImage(arrow, iconArea);

            if (text == null || text.mText.Count == 0) return;
            using (var font = new Font(FontFamily.GenericSansSerif, 6f, GraphicsUnit.Pixel))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                int lineHeight = textArea.Height / 2;
                for (int i = 0; i < text.mText.Count && i < 2; i++)
                    g.DrawString(text.mText[i], font, Brushes.White,
                        new RectangleF(textArea.X, textArea.Y + i * lineHeight, textArea.Width, lineHeight), format);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (mButton == null) return;
            using (Bitmap image = GetImage())
            {
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                float scale = System.Math.Min((float)ClientSize.Width / image.Width, (float)ClientSize.Height / image.Height);
                e.Graphics.DrawImage(image, 0, 0, image.Width * scale, image.Height * scale);
            }
        }
    }
}
