/*
 * A panel that draws its children into one cached bitmap and paints that bitmap over its normal
 * painting. Each child draws itself through IRenderedControl. The panel also passes a click that
 * one child declines on to its other children.
 */
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.guitable.guitable;

namespace be.cyladex.prosoft.usercontrols
{
    public class RenderPanel : Panel
    {
        protected Bitmap mRenderedImage = null;

        public RenderPanel()
        {
            DoubleBuffered = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // The cache is rebuilt only when it is missing or its size no longer matches the
            // panel. Otherwise the last result is reused until a child asks for a new one.
            if (mRenderedImage == null || mRenderedImage.Width != this.Width || mRenderedImage.Height != this.Height)
                PaintToBitmap(null, false);

            base.OnPaint(e);

            //make bits of controls on renderbitmap same coordinates as current..

            if (mRenderedImage != null) g.DrawImageUnscaled(mRenderedImage, 0, 0);

        }
        #region renderedcontrol
        public virtual void PaintToBitmap(IRenderedControl sender, bool refresh)
        {
            // The old bitmap is disposed before it is replaced. The sender is skipped, and a null
            // sender draws every child.
            if (mRenderedImage != null) mRenderedImage.Dispose();
            mRenderedImage = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(mRenderedImage);
            g.FillRectangle(new SolidBrush(Color.Transparent), new Rectangle(0, 0, Width, Height));

            foreach (Control c in Controls)
            {
                if (c != sender)
                    ((IRenderedControl)c).PaintToBitmap(g, sender);
            }

            if (refresh) Refresh();
        }

        internal void PerformClickAtPoint(IRenderedControl sender, Point point)
        {
            // Each child must implement IRenderedControl. The loop stops at the first child that
            // returns true.
            foreach (Control c in this.Controls)
            {
                if (c != sender)
                {
                    if (((IRenderedControl)c).CheckPerformClickAtPoint(point)) break; //stop once another control handled the click
                }
            }
        }
        #endregion
    }
}
