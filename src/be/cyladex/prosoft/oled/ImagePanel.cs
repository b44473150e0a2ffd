/*
 * mSmallBitmap holds the icon pixels. OnPaint scales it by Zoom, and PaintPixel maps mouse
 * positions back through the same factor, so the two stay in step. Every edit swaps in a new
 * Bitmap instead of changing the old one, and the panel repaints afterwards.
 */
using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.prosoft.oled
{
    /// <summary>
    /// Pixel editor for a 22x28 OLED icon (mSmallBitmap), drawn enlarged with a grid. Clicking or
    /// dragging paints pixels in mColor and raises mImageChanged for each changed pixel.
    /// </summary>
    public class ImagePanel : Panel
    {
        public const int ICON_WIDTH = 22;
        public const int ICON_HEIGHT = 28;
        public event ImageChanged mImageChanged;
        public int mColor = Color.White.ToArgb();
        public Bitmap mSmallBitmap;

        public ImagePanel()
        {
            DoubleBuffered = true;
            mSmallBitmap = new Bitmap(ICON_WIDTH, ICON_HEIGHT);
            // A new panel starts with an all-black icon.
            using (Graphics g = Graphics.FromImage(mSmallBitmap)) g.Clear(Color.Black);
        }

        /// <summary>
        /// Takes a copy of the image, drawn into the icon size.
        /// </summary>
        public void setImageToEdit(Image img)
        {
            Bitmap b = new Bitmap(ICON_WIDTH, ICON_HEIGHT);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.Black);
                // The image is drawn at its own size from the top left, not scaled. A larger image
                // is cut off at 22x28, and a smaller one leaves black around it.
                g.DrawImage(img, 0, 0, img.Width, img.Height);
            }
            mSmallBitmap = b;
            Invalidate();
        }

        public void SetPixelColor(int x, int y, int color)
        {
            // Working on a new copy leaves the previous bitmap object unchanged for anyone still
            // holding it. SetPixel throws outside 0..21 by 0..27, so callers must pass a point
            // inside the icon, as PaintPixel does.
            mSmallBitmap = new Bitmap(mSmallBitmap);
            mSmallBitmap.SetPixel(x, y, Color.FromArgb(color));
            Invalidate();
        }

        public void CopyOnImageFrom(ImagePanel source)
        {
            mSmallBitmap = new Bitmap(source.mSmallBitmap);
            Invalidate();
        }

        private int Zoom()
        {
            // This is the largest whole factor that fits both sides, at least 1. For example, a
            // 220x300 panel gives min(10, 10) = 10.
            return System.Math.Max(1, System.Math.Min(Width / ICON_WIDTH, Height / ICON_HEIGHT));
        }

        private void PaintPixel(Point p)
        {
            int z = Zoom();
            // At zoom 10, a click at (57, 123) hits pixel (5, 12).
            int x = p.X / z, y = p.Y / z;
            if (x < 0 || y < 0 || x >= ICON_WIDTH || y >= ICON_HEIGHT) return;
            // A pixel that already has the colour is skipped, so dragging over painted pixels
            // raises no events.
            if (mSmallBitmap.GetPixel(x, y).ToArgb() == Color.FromArgb(mColor).ToArgb()) return;
            SetPixelColor(x, y, mColor);
            if (mImageChanged != null) mImageChanged(x, y, mColor);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left) PaintPixel(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left) PaintPixel(e.Location);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int z = Zoom();
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            // NearestNeighbor with Half offset draws each icon pixel as a sharp z by z block that
            // lines up with the grid lines.
            e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
            e.Graphics.DrawImage(mSmallBitmap, 0, 0, ICON_WIDTH * z, ICON_HEIGHT * z);
            // The grid appears only from zoom 4 up: 23 vertical and 29 horizontal lines at
            // multiples of z.
            if (z < 4) return;
            for (int x = 0; x <= ICON_WIDTH; x++)
                e.Graphics.DrawLine(Pens.DimGray, x * z, 0, x * z, ICON_HEIGHT * z);
            for (int y = 0; y <= ICON_HEIGHT; y++)
                e.Graphics.DrawLine(Pens.DimGray, 0, y * z, ICON_WIDTH * z, y * z);
        }
    }
}
