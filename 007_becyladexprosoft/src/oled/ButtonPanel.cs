using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.oledtable.oledtable;
using be.cyladex.prosoft.forms;

namespace be.cyladex.prosoft.oled
{
    /// <summary>
    /// One OLED button as the display shows it: icon, text lines and arrow pair in white on
    /// black, one cell of the page (32x64 on a vertical page, 64x32 on a horizontal one) or two
    /// cells for a coupled pair. GetImage gives that picture at display size; the panel shows it
    /// enlarged. A key without a switch shows nothing, as on the display. The second half of a
    /// coupled pair shows its master, found through mOledForm's table at mPageNr/mButtonNr.
    /// </summary>
    public class ButtonPanel : Panel
    {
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

        /// <summary>
        /// The master of a pair whose second half is mButtonNr: the button left of it, or above it
        /// (2 places back on a vertical page, 4 on a horizontal one).
        /// </summary>
        private OLEDButton ShownButton()
        {
            if (mButton == null || mButton.IsCoupled != OLEDButton.COUPLE_SLAVE || mOledForm == null)
                return mButton;
            OLEDButton[] buttons = mOledForm.mTable.mPages[mPageNr].mButtons;
            int below = mButton.mVertical ? 2 : 4;
            if (mButtonNr >= 1 && buttons[mButtonNr - 1].IsCoupled == OLEDButton.COUPLE_RIGHT)
                return buttons[mButtonNr - 1];
            if (mButtonNr >= below && buttons[mButtonNr - below].IsCoupled == OLEDButton.COUPLE_BELOW)
                return buttons[mButtonNr - below];
            return mButton;
        }

        public Bitmap GetImage()
        {
            OLEDButton button = ShownButton();
            bool vertical = button == null || button.mVertical;
            int width = vertical ? 32 : 64;
            int height = vertical ? 64 : 32;
            if (button != null && button.IsCoupled == OLEDButton.COUPLE_RIGHT) width *= 2;
            if (button != null && button.IsCoupled == OLEDButton.COUPLE_BELOW) height *= 2;

            Bitmap image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.Black);
                if (button == null || mSwitch == null) return image;

                // Icon first (top on a narrow cell, left on a wide one), then the text beside or
                // under it, the arrow pair at the right edge.
                bool wide = width > height;
                Rectangle iconArea = wide ? new Rectangle(2, (height - 24) / 2, 24, 24) : new Rectangle((width - 24) / 2, 2, 24, 24);
                Image icon = button.getImage();
                if (icon != null) g.DrawImage(icon, iconArea);

                Image[] arrows = button.getArrows();
                int textRight = width - 1;
                if (arrows != null)
                {
                    g.DrawImage(arrows[0], width - 9, 1, 8, 8);
                    g.DrawImage(arrows[1], width - 9, height - 9, 8, 8);
                    textRight = width - 10;
                }

                int x = wide ? iconArea.Right + 2 : 1;
                int y = wide ? 1 : iconArea.Bottom + 2;
                using (Font font = new Font(FontFamily.GenericSansSerif, 8f, GraphicsUnit.Pixel))
                    foreach (string line in button.mText)
                    {
                        if (y + 8 > height) break;
                        g.DrawString(line ?? "", font, Brushes.White, new RectangleF(x, y, textRight - x, 9));
                        y += 9;
                    }
            }
            return image;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Bitmap image = GetImage())
            {
                // Enlarged by a whole factor that fits, pixels kept sharp, centred.
                int scale = System.Math.Max(1, System.Math.Min(ClientSize.Width / image.Width, ClientSize.Height / image.Height));
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                int w = image.Width * scale;
                int h = image.Height * scale;
                e.Graphics.DrawImage(image, (ClientSize.Width - w) / 2, (ClientSize.Height - h) / 2, w, h);
            }
        }
    }
}
