using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.constants;
using be.cyladex.oledtable.oledtable;
using be.cyladex.prosoft.forms;

namespace be.cyladex.prosoft.oled
{
    /// <summary>
    /// One OLED page on the editor: the display of the interface, 64x256 pixels when vertical
    /// (2 columns by 4 rows of buttons, index = row * 2 + column) and 256x64 when horizontal
    /// (4 by 2, index = row * 4 + column), at the place FormOLED's click targets point at. Shows
    /// either the page as the display will (FormOLED.getPreviewImage) or, with mShowButtons, the
    /// numbered button cells. A click picks a button; the second half of a coupled pair picks
    /// its first. mButton is the chosen button, 1 to 8.
    /// </summary>
    public class OLEDPanel : Panel
    {
        private static readonly Rectangle VERTICAL_DISPLAY = new Rectangle(107, 83, 64, 256);
        private static readonly Rectangle HORIZONTAL_DISPLAY = new Rectangle(114, 158, 256, 64);

        public event OLEDPanelButtonChanged ButtonChanged;
        public int mIndex;
        public FormOLED mForm;
        public int mButton = 1;
        public bool mShowButtons = true;
        private OLEDPage mPage;

        public OLEDPanel()
        {
            DoubleBuffered = true;
            SetMinimumSize(VERTICAL_DISPLAY);
        }

        private void SetMinimumSize(Rectangle display)
        {
            MinimumSize = new Size(display.X * 2 + display.Width, display.Y * 2 + display.Height);
        }

        public void setPage(OLEDPage page, global::be.cyladex.nbtbase.constants.Interfaces kind)
        {
            mPage = page;
            SetMinimumSize(Display);
            Invalidate();
        }

        private Rectangle Display
        {
            get { return mPage == null || mPage.getVertical() ? VERTICAL_DISPLAY : HORIZONTAL_DISPLAY; }
        }

        /// <summary>
        /// The cell of button index 0 to 7 in panel coordinates.
        /// </summary>
        private Rectangle GetCell(int index)
        {
            Rectangle d = Display;
            if (d == VERTICAL_DISPLAY)
                return new Rectangle(d.X + (index % 2) * ButtonPanel.CELL_SHORT, d.Y + (index / 2) * ButtonPanel.CELL_LONG,
                    ButtonPanel.CELL_SHORT, ButtonPanel.CELL_LONG);
            return new Rectangle(d.X + (index % 4) * ButtonPanel.CELL_LONG, d.Y + (index / 4) * ButtonPanel.CELL_SHORT,
                ButtonPanel.CELL_LONG, ButtonPanel.CELL_SHORT);
        }

        /// <summary>
        /// The rectangle a button takes: its cell, joined with its partner's when it is the first of
        /// a pair. The second half of a pair gets none.
        /// </summary>
        private Rectangle? GetButtonRectangle(int index)
        {
            OLEDButton button = mPage.mButtons[index];
            int step = Display == VERTICAL_DISPLAY ? 2 : 4;
            switch (button.IsCoupled)
            {
                case OLEDButton.COUPLE_SLAVE:
                    return null;
                case OLEDButton.COUPLE_RIGHT:
                    if (index + 1 < 8) return Rectangle.Union(GetCell(index), GetCell(index + 1));
                    break;
                case OLEDButton.COUPLE_BELOW:
                    if (index + step < 8) return Rectangle.Union(GetCell(index), GetCell(index + step));
                    break;
            }
            return GetCell(index);
        }

        private SortedList<int, Rectangle> GetButtonRectangles()
        {
            var buttons = new SortedList<int, Rectangle>();
            for (int i = 0; i < 8; i++)
            {
                Rectangle? r = GetButtonRectangle(i);
                if (r.HasValue) buttons.Add(i + 1, r.Value);
            }
            return buttons;
        }

        /// <summary>
        /// Picks the button whose rectangle holds the point and reports it; a point outside every
        /// button changes nothing.
        /// </summary>
        public void FindBtnAtLocation(Point location)
        {
            if (mPage == null) return;
            foreach (KeyValuePair<int, Rectangle> button in GetButtonRectangles())
            {
                if (!button.Value.Contains(location)) continue;
                mButton = button.Key;
                Invalidate();
                ButtonChanged?.Invoke(this);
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
            if (mPage == null) return;
            Rectangle d = Display;
            Graphics g = e.Graphics;
            using (var body = new SolidBrush(Color.FromArgb(64, 64, 64)))
                g.FillRectangle(body, Rectangle.Inflate(d, 24, 24));
            g.FillRectangle(Brushes.Black, d);

            SortedList<int, Rectangle> buttons = GetButtonRectangles();
            if (!mShowButtons && mForm != null)
            {
                using (Image preview = mForm.getPreviewImage(mIndex, buttons, d.X, d.Y))
                    g.DrawImage(preview, d.Location);
            }
            else
            {
                using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    foreach (KeyValuePair<int, Rectangle> button in buttons)
                    {
                        g.DrawRectangle(Pens.Gray, button.Value.X, button.Value.Y, button.Value.Width - 1, button.Value.Height - 1);
                        g.DrawString(button.Key.ToString(), Font, Brushes.White, button.Value, format);
                    }
            }

            Rectangle selected;
            if (buttons.TryGetValue(mButton, out selected))
                g.DrawRectangle(Pens.Yellow, selected.X, selected.Y, selected.Width - 1, selected.Height - 1);
        }
    }
}
