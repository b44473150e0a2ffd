using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.oledtable.oledtable;
using be.cyladex.prosoft.forms;

namespace be.cyladex.prosoft.oled
{
    /// <summary>
    /// The face of an OLED push button with one page on its display: 64x256 pixels at (107, 83)
    /// when the page is vertical (two columns of four buttons, index = row * 2 + column), 256x64
    /// at (114, 158) when it is horizontal (two rows of four, index = row * 4 + column); a coupled
    /// pair takes two cells. With mShowButtons the display shows the button outlines and numbers,
    /// otherwise the page as mForm composes it. A click (or FindBtnAtLocation) selects the button
    /// there: mButton is its 1-based number, and ButtonChanged tells the form.
    /// </summary>
    public class OLEDPanel : Panel
    {
        public event OLEDPanelButtonChanged ButtonChanged;
        public int mIndex;
        public FormOLED mForm;
        public bool mShowButtons = true;
        public int mButton = 1;
        private OLEDPage mPage;
        private be.cyladex.nbtbase.constants.Interfaces mKind;

        public OLEDPanel()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
            MinimumSize = new Size(290, 420);
        }

        public void setPage(OLEDPage page, be.cyladex.nbtbase.constants.Interfaces kind)
        {
            mPage = page;
            mKind = kind;
            MinimumSize = IsVertical() ? new Size(290, 420) : new Size(490, 380);
            Invalidate();
        }

        private bool IsVertical()
        {
            return mPage == null || mPage.getVertical();
        }

        private Rectangle Display()
        {
            return IsVertical() ? new Rectangle(107, 83, 64, 256) : new Rectangle(114, 158, 256, 64);
        }

        /// <summary>
        /// Each button's area on the panel by 1-based number; the second half of a pair has none
        /// of its own.
        /// </summary>
        private SortedList<int, Rectangle> ButtonRectangles()
        {
            SortedList<int, Rectangle> list = new SortedList<int, Rectangle>();
            if (mPage == null) return list;
            Rectangle display = Display();
            bool vertical = IsVertical();
            int columns = vertical ? 2 : 4;
            int cellWidth = vertical ? 32 : 64;
            int cellHeight = vertical ? 64 : 32;
            for (int i = 0; i < 8; i++)
            {
                OLEDButton button = mPage.mButtons[i];
                if (button.IsCoupled == OLEDButton.COUPLE_SLAVE) continue;
                Rectangle r = new Rectangle(display.X + (i % columns) * cellWidth, display.Y + (i / columns) * cellHeight, cellWidth, cellHeight);
                if (button.IsCoupled == OLEDButton.COUPLE_RIGHT) r.Width *= 2;
                if (button.IsCoupled == OLEDButton.COUPLE_BELOW) r.Height *= 2;
                list.Add(i + 1, r);
            }
            return list;
        }

        public void FindBtnAtLocation(Point location)
        {
            foreach (KeyValuePair<int, Rectangle> button in ButtonRectangles())
            {
                if (!button.Value.Contains(location)) continue;
                mButton = button.Key;
                Invalidate();
                if (ButtonChanged != null) ButtonChanged(this);
                return;
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            FindBtnAtLocation(e.Location);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle display = Display();
            Rectangle face = Rectangle.Inflate(display, IsVertical() ? 90 : 100, IsVertical() ? 60 : 120);
            g.FillRectangle(Brushes.Gainsboro, face);
            g.DrawRectangle(Pens.Gray, face);
            g.DrawString(mKind.ToString(), Font, Brushes.DimGray, face.X + 4, face.Y + 4);
            g.FillRectangle(Brushes.Black, display);

            SortedList<int, Rectangle> buttons = ButtonRectangles();
            if (!mShowButtons && mForm != null && mPage != null)
            {
                Image page = mForm.getPreviewImage(mIndex, buttons, display.X, display.Y);
                g.DrawImage(page, display.X, display.Y, page.Width, page.Height);
            }
            else
                using (Font font = new Font(FontFamily.GenericSansSerif, 9f, GraphicsUnit.Pixel))
                    foreach (KeyValuePair<int, Rectangle> button in buttons)
                    {
                        Rectangle r = button.Value;
                        g.DrawRectangle(Pens.White, r.X, r.Y, r.Width - 1, r.Height - 1);
                        g.DrawString(button.Key.ToString(), font, Brushes.White, r.X + 2, r.Y + 2);
                    }

            Rectangle selected;
            if (buttons.TryGetValue(mButton, out selected))
                using (Pen pen = new Pen(Color.Red, 2))
                    g.DrawRectangle(pen, selected.X + 1, selected.Y + 1, selected.Width - 2, selected.Height - 2);
        }
    }
}
