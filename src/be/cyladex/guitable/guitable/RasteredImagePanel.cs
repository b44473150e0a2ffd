/*
 * Design surface that caches its background image and child controls in one bitmap and draws it,
 * with an optional dot grid, on each paint. The cache is rebuilt when missing or when the panel
 * size changes, and on every PaintToBitmap call. While mInitPanel is set nothing is cached, and in
 * GP mode only the base painting runs.
 */
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.guitable.guitable

{
    public class RasteredImagePanel : Panel
    {
        private int mInterval = 10;
        private int mOffsetX = 0;
        private int mOffsetY = 0;
        private bool mRasterVisible = false;
        private Pen mPen = new Pen(Color.Gray);
        private SolidBrush mBrush = new SolidBrush(Color.Gray);

        private Image mImage = null;

        /// <summary>
        /// Cached rendering; the Image setter clears it so the next paint rebuilds it.
        /// </summary>
        private Bitmap mRenderedImage = null;
        public int mTDS = GuiTable.FTP;
        public bool mInitPanel = false;

        public RasteredImagePanel()
        {
            this.DoubleBuffered = true;
        }

        public Image Image
        {
            get { return mImage; }
            set
            {
                mImage = value;
                mRenderedImage = null;
            }
        }

        public int Interval
        {
            get { return mInterval; }
            set
            {
                mInterval = value;
                this.Refresh();
            }
        }

        public int OffsetX
        {
            get { return mOffsetX; }
            set
            {
                mOffsetX = value;
                this.Refresh();
            }
        }

        public int OffsetY
        {
            get { return mOffsetY; }
            set
            {
                mOffsetY = value;
                this.Refresh();
            }
        }
        public bool RasterVisible
        {
            get { return mRasterVisible; }
            set
            {
                mRasterVisible = value;
                this.Refresh();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(this.BackColor);
            if (mTDS == GuiTable.GP)
            {
                base.OnPaint(e);
                return;
            }
            if (mRenderedImage == null || mRenderedImage.Width != this.Width || mRenderedImage.Height != this.Height)
                PaintToBitmap(null, false);
            base.OnPaint(e);
            if (mRenderedImage != null) g.DrawImageUnscaled(mRenderedImage, 0, 0);
            if (mRasterVisible)
            {
                // Grid spacing is the smallest multiple of mInterval that is at least 20, trying 2
                // × mInterval first when mInterval is below 20: interval 10 gives 20, 7 gives 21,
                // 25 stays 25.
                int veelvoud = mInterval;
                int i = 2;
                while (veelvoud < 20)
                {
                    veelvoud = i * mInterval;
                    i++;
                }
                for (float x = mOffsetX; x < this.Width; x += veelvoud)
                {
                    for (float y = mOffsetY; y < this.Height; y += veelvoud)
                        g.FillEllipse(mBrush, x - 0.5f, y - 0.5f, 1, 1);
                }
            }
        }

        public void PaintToBitmap(IRenderedControl sender = null, bool refresh = true)
        {
            if (mInitPanel || mTDS == GuiTable.GP) return;
            // Each call allocates a new bitmap at the panel's current size.
            mRenderedImage = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(mRenderedImage);
            // Fully transparent fill (alpha 0).
            g.FillRectangle(new SolidBrush(Color.FromArgb(0, 127, 127, 127)), new Rectangle(0, 0, this.Width, this.Height));
            if (Image != null) g.DrawImageUnscaled(Image, 0, 0);
            // Every non-label child must implement IRenderedControl; sender is skipped so it can
            // be drawn separately.
            foreach (Control gc in this.Controls)
            {
                if (gc == sender) continue;
                if (gc is GuiLabel) continue;
                ((IRenderedControl)gc).PaintToBitmap(g, sender);
            }
            // Labels are drawn in a second pass so captions sit above all other controls.
            foreach (Control gc in this.Controls)
            {
                if (gc == sender) continue;
                if (gc is GuiLabel)
                    ((IRenderedControl)gc).PaintToBitmap(g, sender);
            }
            if (refresh) this.Refresh();
            // With ClsGlb.debug set, the cache is also saved as test.png in the working directory.
            if (ClsGlb.debug) mRenderedImage.Save("test.png");
        }
    }
}
