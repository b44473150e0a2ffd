/*
 * Borderless panel that draws a white box with a black outline and its text centred. It paints the
 * same way on screen through OnPaint and onto a RasteredImagePanel's cached bitmap through
 * PaintToBitmap, offset there by its Location.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace be.cyladex.guitable.guitable
{
    public class PopUpPreviewPanel : Panel, IRenderedControl
    {
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Point lpPoint);
        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int vKey);
        public int xCor;
        public int yCor;
        public bool mMoving = false;
        public GuiButton mGuiButton;
        private string mText;

        public PopUpPreviewPanel(GuiButton gi, string text)
        {
            this.BorderStyle = BorderStyle.None;
            this.AutoSize = false;
            mGuiButton = gi;
            mText = text;
        }

        public bool IsKeyPushedDown(Keys vKey)
        {
            // The high bit (0x8000) of GetAsyncKeyState is set while the key is down.
            return 0 != (GetAsyncKeyState((int)vKey) & 0x8000);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            DrawPanel(e.Graphics, 0, 0);
        }

        /// <summary>
        /// Empty because DrawPanel fills the whole area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        public void PaintToBitmap(Graphics g, IRenderedControl activeControl)
        {
            DrawPanel(g, Location.X, Location.Y);
        }

        private void DrawPanel(Graphics g, int xIncr, int yIncr)
        {
            g.FillRectangle(Brushes.White, new Rectangle(xIncr, yIncr, this.Width, this.Height));
            g.DrawRectangle(Pens.Black, new Rectangle(xIncr, yIncr, this.Width - 1, this.Height - 1));
            SizeF s = g.MeasureString(mText, this.Font);
            // Centres the text: a panel width of 100 and a text width of 40 give x = 30 plus the
            // offset.
            PointF p = new PointF((this.Width - s.Width) / 2 + xIncr, (this.Height - s.Height) / 2+ + yIncr);
            g.DrawString(mText, this.Font, Brushes.Black, p);
        }

        public bool CheckPerformClickAtPoint(Point Screenpoint)
        {
            return false;
        }
    }
}
