/*
 * Maps kelvin values linearly onto the strip's pixel columns and back: KelvinToX places the stops
 * and the selection mark, and XToKelvin turns a column or mouse x into a temperature. The strip
 * spans the control's width minus SelectionViewWidth, starting half that width from the left. Its
 * height leaves one font line at the bottom for the labels. Any change of range, mark width or
 * control size recomputes ReferencePoints and raises PropertyChanged("ReferencePoints"). Painting
 * then colours each column through ToRGBColorfromTemperature.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.Extensions;

namespace be.cyladex.nbtbase.usercontrols
{
    /// <summary>
    /// A strip with the colour of white light from the minimum (warm, left) to the maximum (cool,
    /// right) colour temperature, with the selected temperature marked. Clicking or dragging picks a
    /// temperature. KalvinGradientStops are the minimum, every whole thousand between and the maximum;
    /// ReferencePoints hold where each stop lies on the strip (ColorTemperatureSelector draws its
    /// labels there). Drawn in grey while disabled.
    /// </summary>
    public class ColorTemperatureGradient : Control, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The default range is 2700 to 6500 K until SetMinimumMaxumKelvinRange changes it. The
        /// selected value starts at 0, below the range, so no mark is drawn at first.
        /// </summary>
        private int _minimumKelvin = 2700;
        private int _maximumKelvin = 6500;
        private int _colorTemperatureInKelvin;
        private int _selectionViewWidth = 16;
        private string _leftLabel;
        private string _rightLabel;

        public ColorTemperatureGradient()
        {
            // Double buffering plus ResizeRedraw repaint the whole column-by-column strip in one
            // go after every resize.
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Fills KalvinGradientStops and ReferencePoints from the default range, so both are
            // set once construction ends.
            CalculateStops();
        }

        public int[] KalvinGradientStops { get; private set; }

        public Point[] ReferencePoints { get; private set; }

        public int ColorTemperatureInKelvin
        {
            get { return _colorTemperatureInKelvin; }
            set
            {
                // An unchanged value neither repaints nor raises PropertyChanged, so dragging
                // within one kelvin step fires only once.
                if (_colorTemperatureInKelvin == value) return;
                _colorTemperatureInKelvin = value;
                Invalidate();
                FirePropertyChangedEvent(nameof(ColorTemperatureInKelvin));
            }
        }

        /// <summary>
        /// Width in pixels of the selection mark; the strip leaves half of it free at each end.
        /// </summary>
        public int SelectionViewWidth
        {
            get { return _selectionViewWidth; }
            // The width is kept at 2 or more. The strip's start and width depend on it, so
            // ReferencePoints are recomputed.
            set { _selectionViewWidth = Math.Max(2, value); CalculateReferencePoints(); }
        }

        public string LeftLabel
        {
            get { return _leftLabel; }
            set { _leftLabel = value; Invalidate(); }
        }

        public string RightLabel
        {
            get { return _rightLabel; }
            set { _rightLabel = value; Invalidate(); }
        }

        public int GetMinimumKelvinValue()
        {
            return _minimumKelvin;
        }

        public int GetMaxiumKelvinValue()
        {
            return _maximumKelvin;
        }

        public void SetMinimumMaxumKelvinRange(int minimumKelvin, int maximumKelvin)
        {
            // Arguments in either order give the same range: (6500, 2700) is stored as 2700 to
            // 6500.
            _minimumKelvin = Math.Min(minimumKelvin, maximumKelvin);
            _maximumKelvin = Math.Max(minimumKelvin, maximumKelvin);
            CalculateStops();
        }

        private void CalculateStops()
        {
            var stops = new System.Collections.Generic.List<int> { _minimumKelvin };
            // Starts at the first whole thousand above the minimum: 2700 gives (2 + 1) * 1000 =
            // 3000, and a minimum of 3000 gives 4000, so the minimum is never listed twice. With
            // 2700 to 6500 the stops are 2700, 3000, 4000, 5000, 6000 and 6500.
            for (int k = (_minimumKelvin / 1000 + 1) * 1000; k < _maximumKelvin; k += 1000) stops.Add(k);
            // When minimum and maximum are equal, only one stop is kept.
            if (_maximumKelvin > _minimumKelvin) stops.Add(_maximumKelvin);
            KalvinGradientStops = stops.ToArray();
            CalculateReferencePoints();
        }

        private void CalculateReferencePoints()
        {
            var points = new Point[KalvinGradientStops.Length];
            for (int i = 0; i < points.Length; i++)
                points[i] = new Point(KelvinToX(KalvinGradientStops[i]), GradientHeight / 2);
            ReferencePoints = points;
            Invalidate();
            FirePropertyChangedEvent(nameof(ReferencePoints));
        }

        private int GradientLeft { get { return _selectionViewWidth / 2; } }

        /// <summary>
        /// At least 1, so XToKelvin never divides by zero, even when the control is narrower than
        /// the selection mark.
        /// </summary>
        private int GradientWidth { get { return Math.Max(1, Width - _selectionViewWidth); } }

        /// <summary>
        /// The strip leaves room for one line of label text below it.
        /// </summary>
        private int GradientHeight { get { return Math.Max(1, Height - Font.Height); } }

        private int KelvinToX(int kelvin)
        {
            // With an empty range every temperature maps to the strip's left edge, which also
            // avoids a division by zero.
            if (_maximumKelvin == _minimumKelvin) return GradientLeft;
            kelvin = Math.Max(_minimumKelvin, Math.Min(_maximumKelvin, kelvin));
            // Example: Width 216 and SelectionViewWidth 16 give a strip starting at x 8 and 200
            // pixels wide. 4600 K in 2700 to 6500 then gives 8 + 1900 * 200 / 3800 = 108.
            // Temperatures outside the range are first clamped to its ends.
            return GradientLeft + (int)Math.Round((double)(kelvin - _minimumKelvin) * GradientWidth / (_maximumKelvin - _minimumKelvin));
        }

        private int XToKelvin(int x)
        {
            // Clicks in the margins left and right of the strip give the minimum or the maximum.
            x = Math.Max(GradientLeft, Math.Min(GradientLeft + GradientWidth, x));
            return _minimumKelvin + (int)Math.Round((double)(x - GradientLeft) * (_maximumKelvin - _minimumKelvin) / GradientWidth);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The strip's width follows the control's, so the stop positions move with every
            // resize.
            CalculateReferencePoints();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // x runs up to GradientWidth inclusive, so the column of the maximum temperature is
            // drawn too.
            for (int x = 0; x <= GradientWidth; x++)
            {
                Color c = XToKelvin(GradientLeft + x).ToRGBColorfromTemperature();
                if (!Enabled) c = c.GetGrayScaleColor();
                using (var pen = new Pen(c))
                    e.Graphics.DrawLine(pen, GradientLeft + x, 0, GradientLeft + x, GradientHeight - 1);
            }

            // Temperatures outside the range, such as the starting 0, get no mark.
            if (Enabled && _colorTemperatureInKelvin >= _minimumKelvin && _colorTemperatureInKelvin <= _maximumKelvin)
            {
                // The mark is centred on the temperature's column.
                int x = KelvinToX(_colorTemperatureInKelvin) - _selectionViewWidth / 2;
                e.Graphics.DrawRectangle(Pens.Black, x, 0, _selectionViewWidth - 1, GradientHeight - 1);
                e.Graphics.DrawRectangle(Pens.White, x + 1, 1, _selectionViewWidth - 3, GradientHeight - 3);
            }

            Color text = Enabled ? ForeColor : SystemColors.GrayText;
            // Both labels share the row under the strip, one left-aligned and one right-aligned.
            var area = new Rectangle(0, GradientHeight, Width, Font.Height);
            if (!string.IsNullOrEmpty(_leftLabel))
                TextRenderer.DrawText(e.Graphics, _leftLabel, Font, area, text, TextFormatFlags.Left);
            if (!string.IsNullOrEmpty(_rightLabel))
                TextRenderer.DrawText(e.Graphics, _rightLabel, Font, area, text, TextFormatFlags.Right);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Setting through the property repaints and raises PropertyChanged. A drag keeps
            // updating while the left button is held, and XToKelvin clamps positions outside the
            // strip.
            if (Enabled && e.Button == MouseButtons.Left) ColorTemperatureInKelvin = XToKelvin(e.X);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (Enabled && e.Button == MouseButtons.Left) ColorTemperatureInKelvin = XToKelvin(e.X);
        }

        private void FirePropertyChangedEvent(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
