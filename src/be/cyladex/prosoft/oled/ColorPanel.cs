using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.prosoft.oled
{
    /// <summary>
    /// The 16 grey levels an OLED pixel can take, as a column of swatches; a click picks one.
    /// mColor is the picked colour as an ARGB value.
    /// </summary>
    public class ColorPanel : Panel
    {
        public event SelectedColorChanged mColorChanged;
        public int mColor = Color.White.ToArgb();
        private int mLevel = 15;

        public ColorPanel()
        {
            DoubleBuffered = true;
        }

        /// <summary>
        /// The on state starts on white, the off state on black.
        /// </summary>
        public void setOnState(bool on)
        {
            SetLevel(on ? 15 : 0);
        }

        private void SetLevel(int level)
        {
            mLevel = level;
            mColor = Color.FromArgb(level * 0x11, level * 0x11, level * 0x11).ToArgb();
            Invalidate();
            if (mColorChanged != null) mColorChanged(this);
        }

        private int SwatchHeight()
        {
            return System.Math.Max(1, Height / 16);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int level = 15 - e.Y / SwatchHeight();
            if (level >= 0 && level <= 15) SetLevel(level);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int h = SwatchHeight();
            for (int i = 0; i < 16; i++)
            {
                int level = 15 - i;
                using (SolidBrush b = new SolidBrush(Color.FromArgb(level * 0x11, level * 0x11, level * 0x11)))
                    e.Graphics.FillRectangle(b, 0, i * h, Width - 1, h);
                if (level == mLevel)
                    e.Graphics.DrawRectangle(Pens.Red, 0, i * h, Width - 2, h - 1);
            }
        }
    }
}
