/*
 * An owner-drawn combo box that can draw a gray line under items marked with
 * CmbObject.AddingSeparator, and that places its own drop-down list. MeasureItem makes separator
 * items half again as tall, and DrawItem paints the item in the upper part with the line in the
 * lower strip. WndProc catches WM_CTLCOLORLISTBOX, which arrives with the drop-down list's handle
 * in LParam. It moves that list below the control, or above it or shorter when the list would run
 * past the bottom of the primary screen.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

using be.cyladex.nbtbase.classes;

namespace be.cyladex.nbtbase.usercontrols
{
    public class TTLineSeparatedComboBox : TTComboBox
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int AnimateWindow(IntPtr hwand, int dwTime, int dwFlags);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        public struct RECT
        {
            public int Left;    // x position of upper-left corner
            public int Top;     // y position of upper-left corner
            public int Right;   // x position of lower-right corner
            public int Bottom;  // y position of lower-right corner
        }

        static Brush mHighLightBrush = SystemBrushes.Highlight;
        static Brush mHighLightTextBrush = SystemBrushes.HighlightText;
        static Brush mInactiveBrush = SystemBrushes.InactiveCaptionText;

        static Brush mWhiteBrush = new SolidBrush(Color.White);

        SolidBrush mTextBrush;
        Brush mCurrentBrush = SystemBrushes.ControlText;

        static Pen mPen = new Pen(Color.DarkGray, 1);
        bool drawline = true;

        private bool itemHasSeparator = false;
        

        public TTLineSeparatedComboBox()
        {
            // OwnerDrawVariable is what lets MeasureItem set a height for each item.
            DrawMode = DrawMode.OwnerDrawVariable;
            MeasureItem += TTCmb_MeasureItem;
            DrawItem += TTCmb_DrawItem;
            // The text brush takes ForeColor once, at construction.
            mTextBrush = new SolidBrush(ForeColor);
            MaxDropDownItems = 25;
        }

        public void AddItem(int key, string name, bool separator)
        {

            AddItem(new CmbObject(key, name, separator));
        }

        /// <summary>
        /// An estimate of ItemCount × ItemHeight, plus 7 for each separator item, plus 2. For
        /// example, 10 items of 16 with 2 separators give 160 + 14 + 2 = 176.
        /// </summary>
        private int CalculateDropDownHeight()
        {
            int n = ItemCount * ItemHeight;
            foreach (CmbObject cmb in Items)
                if (cmb.AddingSeparator) n += 7; //add a little bit extra in case we add a line
            n = n + 2;
            return n;
        }


        public override void ClearItems()
        {
            Items.Clear();
        }

        private const int AW_HIDE = 0x00010000;
        private const int AW_ACTIVATE = 0x00020000;
        private const int AW_HOR_POSITIVE = 0x00000001;
        private const int AW_HOR_NEGATIVE = 0x00000002;
        private const int AW_SLIDE = 0x00040000;
        private const int AW_BLEND = 0x00080000;
        private const int AW_VER_NEGATIVE = 0x00000008;

        private const int SWP_NOSIZE = 0x0001;

        private const uint WM_CTLCOLORLISTBOX = 0x0134;

        private void TTCmb_DrawItem(object sender, DrawItemEventArgs e)
        {
            // A negative index means nothing is selected for the edit area, so only the background
            // is drawn.
            if (e.Index < 0)
            {
                e.DrawBackground();
                return;
            }
            int height = e.Bounds.Height;

            try
            {
                CmbObject cmb = (CmbObject)Items[e.Index];
                // Separator handling applies only to bounds that start at X 0. The fill height is
                // divided by 1.5, so 24 becomes 16: the fill covers the text row and leaves the
                // lower strip for the line.
                if (cmb.AddingSeparator && e.Bounds.X == 0)
                {
                    itemHasSeparator = true;
                    height = (int)(height / 1.5);
                }
                else
                {
                    itemHasSeparator = false;
                }

            }
            catch (Exception)
            {
                //dont need to draw anything
            }

            // A disabled box draws gray text. A closed list uses the text brush with no fill, and
            // items are filled and lined only while the list is dropped down.
            if (!Enabled) mCurrentBrush = mInactiveBrush;

            else if (!DroppedDown) mCurrentBrush = mTextBrush;

            else
            {

                drawline = true;
                // Bit 1 is DrawItemState.Selected, which gives a highlight fill and highlight
                // text.
                if (1 == (1 & (int)e.State))
                {
                    e.Graphics.FillRectangle(mHighLightBrush, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, height);
                    mCurrentBrush = mHighLightTextBrush;
                }
                else
                {
                    // Bit 4096 is DrawItemState.ComboBoxEdit: the edit portion gets no fill and no
                    // line, while list items are filled white.
                    if (4096 != (4096 & (int)e.State)) e.Graphics.FillRectangle(mWhiteBrush, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, height);
                    else
                    {
                        drawline = false;
                    }

                    mCurrentBrush = mTextBrush;
                }

                if (itemHasSeparator && drawline)
                {
                    // The line sits at three quarters of the full item height, for example Y + 18
                    // for a 24-pixel item.
                    int myY = e.Bounds.Y + (int)Math.Round(e.Bounds.Height * .75, 0);
                    e.Graphics.DrawLine(mPen, e.Bounds.Location.X, myY, e.Bounds.Location.X + e.Bounds.Width, myY);
                }
            }

            if (e.Index != -1)
                e.Graphics.DrawString(Items[e.Index].ToString(), Font, mCurrentBrush, e.Bounds.Left, e.Bounds.Y);


        }

        private void TTCmb_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            try
            {
                CmbObject cmb = (CmbObject)Items[e.Index];
                // Separator items get half again the normal height, so an ItemHeight of 16 gives
                // 24.
                if (cmb.AddingSeparator) e.ItemHeight = (int)(ItemHeight * 1.5);
                else e.ItemHeight = ItemHeight;
            }
            catch (Exception)
            {
                // When the index or the cast fails, the item falls back to the standard height.
                e.ItemHeight = ItemHeight;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // 0x134 is WM_CTLCOLORLISTBOX.
            if (m.Msg == 0x134)
            {
                int menuLocationY = 0;
                int menuHeight = CalculateDropDownHeight();

                int bottomEdge = this.PointToScreen(new Point(0, this.Height)).Y;
                Rectangle r = this.RectangleToScreen(this.ClientRectangle);

                // By default the list opens directly under the control, in screen coordinates.
                menuLocationY = r.Bottom;

                // If the estimated list would pass the screen bottom, there are two outcomes. When
                // even the plain item rows reach the bottom, the list flips above the control at
                // top − height − 2; otherwise it stays below and is cut to the space left, minus
                // 2.
                if ((menuHeight + bottomEdge) > Screen.PrimaryScreen.Bounds.Height)
                {

                    if (((Items.Count * ItemHeight) + bottomEdge) >= (Screen.PrimaryScreen.Bounds.Height - 1))
                    {
                        menuLocationY = r.Top - (menuHeight) - 2;
                    }
                    else
                    {
                        menuHeight = Screen.PrimaryScreen.Bounds.Height - bottomEdge - 2;
                    }

                }

                // IntPtr.Zero is HWND_TOP. With no flags set, the position, size and z-order are
                // all applied.
                SetWindowPos(m.LParam, IntPtr.Zero, r.Left, menuLocationY, DropDownWidth, menuHeight, 0);

                base.WndProc(ref m);
            }
            else
            {
                base.WndProc(ref m);
            }

        }

    }

}
