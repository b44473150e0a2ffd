using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.Extensions;

namespace be.cyladex.nbtbase.usercontrols
{
    /// <summary>
    /// Preview of a colour temperature that follows the daylight curve: the white of a day from
    /// warm morning (left) through cool midday to warm evening (right), with the control's Text
    /// written over it.
    /// </summary>
    public class DayLightCurveGradient : Control
    {
        private const int WarmKelvin = 2700;
        private const int CoolKelvin = 6500;

        public DayLightCurveGradient()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int w = System.Math.Max(1, Width - 1);
            for (int x = 0; x <= w; x++)
            {
                // Half a sine over the width: warm at both ends, coolest in the middle.
                double day = System.Math.Sin(System.Math.PI * x / w);
                Color c = ((int)(WarmKelvin + (CoolKelvin - WarmKelvin) * day)).ToRGBColorfromTemperature();
                using (var pen = new Pen(c))
                    e.Graphics.DrawLine(pen, x, 0, x, Height - 1);
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
