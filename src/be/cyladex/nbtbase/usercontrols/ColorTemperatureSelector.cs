/*
 * Lets the user pick a color temperature in kelvin through a gradient control or a text box, and
 * keeps the gradient, the text box, a preview swatch and a row of kelvin labels in step. Every
 * change goes through the ColorTemperatureInKelvin setter, which rounds the value, updates the
 * text box, works out the preview color and its grayscale twin, pushes the value to the gradient
 * and raises PropertyChanged. The gradient feeds the user's picks back through its own
 * PropertyChanged event. Pressing Return in the text box sends the typed value, clamped to the
 * gradient's range. While the control is disabled, the preview shows the grayscale color and the
 * text box is emptied.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using static System.Math;
using System.Windows.Forms;
using System.Drawing.Drawing2D;



using be.cyladex.nbtbase.Extensions;

namespace be.cyladex.nbtbase.usercontrols
{
    public partial class ColorTemperatureSelector : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised with the property name when ColorTemperatureInKelvin or KelvinLabelBrush takes a
        /// new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Variables
        private Brush _kelvinLabelBrush = new SolidBrush(Color.Black);

        /// <summary>
        /// The first stop label sits at the left edge of the label panel, with its bottom on the
        /// panel's bottom.
        /// </summary>
        private StringFormat _firstKelvinLabel = new StringFormat()
        {
            Alignment = StringAlignment.Near,
            LineAlignment = StringAlignment.Far
        };

        /// <summary>
        /// The last stop label is right-aligned against the panel's right edge.
        /// </summary>
        private StringFormat _lastKelvinLabel = new StringFormat()
        {
            Alignment = StringAlignment.Far,
            LineAlignment = StringAlignment.Far
        };

        /// <summary>
        /// Middle labels are drawn from a point: the text starts at that X and its bottom lies on
        /// that Y.
        /// </summary>
        private StringFormat _middleKelvinLabels = new StringFormat()
        {
            Alignment = StringAlignment.Near,
            LineAlignment = StringAlignment.Far
        };


        public Brush KelvinLabelBrush
        {
            get { return _kelvinLabelBrush; }
            set
            {
                // Assigning the same brush instance again raises no event and causes no repaint.
                if (_kelvinLabelBrush == value) return;

                _kelvinLabelBrush = value;
                FirePropertyChangedEvent(nameof(KelvinLabelBrush));
                pnlLabel.Refresh();
            }
        }

        private int _colorTemperatureInKelvin;
        /// <summary>
        /// The number of trailing digits rounded off each new value. The default 2 rounds to the
        /// nearest hundred, and 0 keeps values as given.
        /// </summary>
        public int RoundLastFiguresUnit = 2;


        public int ColorTemperatureInKelvin
        {
            get { return _colorTemperatureInKelvin; }
            set
            {
                // The check compares the raw value before rounding, so 4580 against a current 4600
                // still goes through, rounds to 4600 and fires again. When the gradient echoes
                // back the same value, this check ends the round trip.
                if (_colorTemperatureInKelvin == value) return;
                _colorTemperatureInKelvin = CohersNewColor(value);

                OnColorTemperatureInKelvinChange();
                FirePropertyChangedEvent(nameof(ColorTemperatureInKelvin));
            }
        }

        private Color _colorTemperatureInKelvinAsColor;

        private Color ColorTemperatureInKelvinAsColor
        {
            get { return _colorTemperatureInKelvinAsColor; }
            set
            {
                if (_colorTemperatureInKelvinAsColor == value) return;
                _colorTemperatureInKelvinAsColor = value;
                // The grayscale twin is computed once per color change, so enabling or disabling
                // can swap the swatch without computing it again.
                GrayScaleColorTemperatureInKelvinAsColor = _colorTemperatureInKelvinAsColor.GetGrayScaleColor();
            }
        }

        private Color GrayScaleColorTemperatureInKelvinAsColor { get; set; }
        #endregion

        #region Constructor
        public ColorTemperatureSelector()
        {
            DoubleBuffered = true;
            InitializeComponent();

            colorTemperatureGradient.Enabled = Enabled;

            // This is subscribed after InitializeComponent, so the designer's initial assignment
            // of 0 to the gradient never reaches this control's setter.
            colorTemperatureGradient.PropertyChanged += ColorTemperatureGradient_PropertyChanged;
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Rounds half up to a multiple of 10^RoundLastFiguresUnit by reading the trailing digits
        /// of the decimal string. For 4567 with unit 2, the last figures are "67" and d is 100;
        /// since 67 ≥ 50 the result is 4567 − 67 + 100 = 4600, while 4549 gives 4500. A value
        /// shorter than the unit, such as 7, uses all its digits, and 7 &lt; 50 gives 0.
        /// </summary>
        private int CohersNewColor(int value)
        {
            if (RoundLastFiguresUnit == 0) return value;

            var s = value.ToString().ToCharArray();
            var lastfigures = new String(s.Skip(Max(0, s.Count() - RoundLastFiguresUnit)).ToArray());
            var lastFiguresValue = Int32.Parse(lastfigures);

            var d = (int)Pow(10, RoundLastFiguresUnit);

            return Int32.Parse(lastfigures) < d / 2 ? value - lastFiguresValue : value - lastFiguresValue + d;
        }

        private void SetNewColorTemperatureFromTextBox()
        {
            // Nothing happens when the box already shows the current value.
            if (txtColorTemperature.Text == ColorTemperatureInKelvin.ToString()) return;

            int kelvin;
            // Text that does not parse as an integer is ignored, and the box keeps what was typed.
            if (!Int32.TryParse(txtColorTemperature.Text, out kelvin)) return;

            // Out-of-range entries are clamped to the gradient's limits, and the setter still
            // rounds the clamped value.
            if (kelvin < colorTemperatureGradient.GetMinimumKelvinValue())
            {
                ColorTemperatureInKelvin = colorTemperatureGradient.GetMinimumKelvinValue();
            }
            else if (kelvin > colorTemperatureGradient.GetMaxiumKelvinValue())
            {
                ColorTemperatureInKelvin = colorTemperatureGradient.GetMaxiumKelvinValue();
            }
            else
                ColorTemperatureInKelvin = kelvin;

        }


        /// <summary>
        /// The range is held by the gradient; this method only forwards it.
        /// </summary>
        public void SetMinimumMaxumKelvinRange(int minimumKelvin, int maximumKelvin)
        {
            colorTemperatureGradient.SetMinimumMaxumKelvinRange(minimumKelvin, maximumKelvin);
        }
        #endregion



        #region Overwritten Methods
        protected override void OnEnabledChanged(EventArgs e)
        {
            txtColorTemperature.Enabled = Enabled;
            colorTemperatureGradient.Enabled = Enabled;
            colorTemperatureGradient.Refresh();

            if (Enabled)
            {
                pnlPreview.BackColor = ColorTemperatureInKelvinAsColor;
                // Re-enabling fills the box again from the gradient's value, because disabling
                // emptied it.
                txtColorTemperature.Text = colorTemperatureGradient.ColorTemperatureInKelvin.ToString();
            }
            else
            {
                pnlPreview.BackColor = GrayScaleColorTemperatureInKelvinAsColor;
                txtColorTemperature.Text = null;
            }

            // The base call comes last, so EnabledChanged handlers see the child controls already
            // updated.
            base.OnEnabledChanged(e);
        }
        #endregion
        #region Events
        private void ColorTemperatureGradient_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The gradient's property is matched by the name of this control's property, so both
            // must be called ColorTemperatureInKelvin.
            if (e.PropertyName == nameof(ColorTemperatureInKelvin))
                ColorTemperatureInKelvin = colorTemperatureGradient.ColorTemperatureInKelvin;

            // The stop labels are placed at the reference points, so moved points need a repaint.
            if (e.PropertyName == nameof(colorTemperatureGradient.ReferencePoints))
                pnlLabel.Refresh();

        }

        private void OnColorTemperatureInKelvinChange()
        {
            txtColorTemperature.Text = ColorTemperatureInKelvin.ToString();
            ColorTemperatureInKelvinAsColor = ColorTemperatureInKelvin.ToRGBColorfromTemperature();
            if (Enabled)
                pnlPreview.BackColor = ColorTemperatureInKelvinAsColor;
            else
                pnlPreview.BackColor = GrayScaleColorTemperatureInKelvinAsColor;

            // The gradient is updated last. If it raises PropertyChanged, control comes back into
            // the setter, which by then already holds this value.
            colorTemperatureGradient.ColorTemperatureInKelvin = ColorTemperatureInKelvin;
        }
        #endregion
        #region events
        private void pnlLabel_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is drawn until the gradient supplies both the stops and their reference
            // points.
            if (colorTemperatureGradient.KalvinGradientStops == null) return;
            if (colorTemperatureGradient.ReferencePoints == null) return;

            // Middle labels take their X from ReferencePoints at the same index, so
            // ReferencePoints needs an entry for every stop index.
            for (var i = 0; i < colorTemperatureGradient.KalvinGradientStops.Length; i++)
            {
                if (i == 0)
                    e.Graphics.DrawString(colorTemperatureGradient.KalvinGradientStops[i].ToString(), Font, KelvinLabelBrush,
                        e.ClipRectangle, _firstKelvinLabel);
                else if (i == colorTemperatureGradient.KalvinGradientStops.Length - 1)
                    e.Graphics.DrawString(colorTemperatureGradient.KalvinGradientStops[i].ToString(), Font, KelvinLabelBrush,
                        e.ClipRectangle, _lastKelvinLabel);
                else
                    e.Graphics.DrawString(colorTemperatureGradient.KalvinGradientStops[i].ToString(), Font, KelvinLabelBrush,
                        colorTemperatureGradient.ReferencePoints[i].X, e.ClipRectangle.Height, _middleKelvinLabels);

            }
        }

        private void txtColorTemperature_KeyDown(object sender, KeyEventArgs e)
        {
            // Typing alone changes nothing; only Return commits the text.
            if (!Enabled) return;
            if (e.KeyCode == Keys.Return) SetNewColorTemperatureFromTextBox();
        }
        #endregion

        private void FirePropertyChangedEvent(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
