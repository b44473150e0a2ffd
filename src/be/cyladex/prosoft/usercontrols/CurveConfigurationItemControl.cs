/*
 * Edits one point of a colour-temperature curve: a start time shown in a picker, and a Kelvin
 * value shown as text and as a coloured swatch. The StartTime and Kelvin setters ignore equal
 * values, store the new one, push it into the child controls through the On...Changed methods, and
 * then raise PropertyChanged. The picker's ValueChanged handler and the swatch's click dialog both
 * come back in through those same setters. The coupling flags only change how the Kelvin text
 * reads, and GetCurveConfigurationItemViewModel copies the current state out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.Extensions;
using be.cyladex.nbtfile.userControls;
using be.cyladex.prosoft.Classes;

namespace be.cyladex.prosoft.usercontrols
{
    public partial class CurveConfigurationItemControl : UserControl, INotifyPropertyChanged
    {
        private bool _enableConfigureColorTemperature;
        private bool _isCoupledToMinimumKelvin;
        private bool _isCoupledToMaxiumKelvin;

        /// <summary>
        /// Redirected to the title label, so the row's caption appears in lblTitle rather than on
        /// the control itself.
        /// </summary>
        public override string Text
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        private TimeSpan _startTime;
        public TimeSpan StartTime
        {
            get { return _startTime; }
            set
            {
                // The equality check also ends the round trip with the picker: setting 07:45 moves
                // the picker to 07:45 past its MinDate, its ValueChanged rebuilds 07:45, and this
                // check returns.
                if (_startTime == value)
                    return;
                _startTime = value;
                OnStartTimeChanged();
                FirePropertyChanged("StartTime");
            }
        }

        private short _kelvin;
        public short Kelvin
        {
            get { return _kelvin; }
            set
            {
                if (_kelvin == value)
                    return;
                _kelvin = value;
                OnKelvinChanged();
                FirePropertyChanged("Kelvin");
            }
        }

        public bool EnableConfigureColorTemperature
        {
            get { return _enableConfigureColorTemperature; }
            set
            {
                if (_enableConfigureColorTemperature == value)
                    return;
                _enableConfigureColorTemperature = value;
                OnEnableConfigureColorTemperatureChanged();
            }
        }

        /// <summary>
        /// These are only passed to the colour dialog as its range; the Kelvin setter does not
        /// clamp to them.
        /// </summary>
        public short MinimumKelvin { get; set; }
        public short MaxiumKelvin { get; set; }

        public bool IsCoubledToMinimumKelvin
        {
            get { return _isCoupledToMinimumKelvin; }
            set
            {
                if (_isCoupledToMinimumKelvin == value)
                    return;
                _isCoupledToMinimumKelvin = value;
                OnIsCoupledToMinimumKelvinChanged();
            }
        }

        public bool IsCoupledToMaxiumKelvin
        {
            get { return _isCoupledToMaxiumKelvin; }
            set
            {
                if (_isCoupledToMaxiumKelvin == value)
                    return;
                _isCoupledToMaxiumKelvin = value;
                OnIsCoupledToMaximumKelvinChanged();
            }
        }

        public CurveConfigurationItemControl()
        {
            InitializeComponent();
            MinimumKelvin = 2500;
            MaxiumKelvin = 8000;
            // The field starts at 0, so assigning 2500 passes the equality check and fills the
            // text box and swatch colour once at construction.
            Kelvin = 2500;
        }

        private void RefreshPanelTc()
        {
            // The swatch background comes from the temperature-to-colour extension, and Refresh
            // forces an immediate repaint so the Paint handler redraws the Kelvin label.
            pnlTcPlaceHolder.BackColor = ((int)Kelvin).ToRGBColorfromTemperature();
            pnlTcPlaceHolder.Refresh();
        }

        private void RefreshKelvinTextBox()
        {
            // Minimum coupling is tested first, so the box reads MIN if both flags are set.
            if (IsCoubledToMinimumKelvin)
                txtKelvin.Text = "MIN";
            else if (IsCoupledToMaxiumKelvin)
                txtKelvin.Text = "MAX";
            else
                txtKelvin.Text = Kelvin.ToString();
        }

        public CurveConfigurationItemViewModel GetCurveConfigurationItemViewModel()
        {
            return new CurveConfigurationItemViewModel
            {
                StartTime = StartTime,
                Kelvin = Kelvin,
                IsMaxiumKelvin = IsCoupledToMaxiumKelvin,
                IsMinimumKelvin = IsCoubledToMinimumKelvin
            };
        }


        private void dtStartTime_ValueChanged(object sender, EventArgs e)
        {
            // Only the hour and minute are kept; the picker's date part and seconds are dropped.
            var timeSpan = new TimeSpan(dtStartTime.Value.Hour, dtStartTime.Value.Minute, 0);
            StartTime = timeSpan;
        }

        private void pnlTcPlaceHolder_Paint(object sender, PaintEventArgs e)
        {
            // The value is drawn in black when configuration is enabled and in grey otherwise, at
            // a 3-pixel offset.
            e.Graphics.DrawString(Kelvin + " (k)", Font,
                EnableConfigureColorTemperature ? Brushes.Black : Brushes.Gray, 3, 3);
        }

        private void pnlTcPlaceHolder_MouseClick(object sender, MouseEventArgs e)
        {
            if (!EnableConfigureColorTemperature)
                return;
            var tmpPrompt = new TemperatureColorSelectorDialog();
            tmpPrompt.SetMinimumMaxumKelvinRange(MinimumKelvin, MaxiumKelvin);
            tmpPrompt.ColorTemperatureInKelvin = Kelvin;
            tmpPrompt.ShowDialog();
            // Kelvin changes only when the dialog closes with OK; any other result keeps the old
            // value.
            if (tmpPrompt.DialogResult == DialogResult.OK)
                Kelvin = tmpPrompt.ColorTemperatureInKelvin;
        }

        private void OnEnableConfigureColorTemperatureChanged()
        {
            txtKelvin.Enabled = EnableConfigureColorTemperature;
            // The swatch is repainted so its text colour follows the new enabled state.
            RefreshPanelTc();
        }

        private void OnKelvinChanged()
        {
            RefreshKelvinTextBox();
            RefreshPanelTc();
        }


        private void OnStartTimeChanged()
        {
            // The picker holds StartTime as an offset from its MinDate, which is the inverse of
            // dtStartTime_ValueChanged.
            dtStartTime.Value = dtStartTime.MinDate + StartTime;
        }

        private void OnIsCoupledToMinimumKelvinChanged()
        {
            RefreshKelvinTextBox();
        }

        private void OnIsCoupledToMaximumKelvinChanged()
        {
            RefreshKelvinTextBox();
        }

        private void FirePropertyChanged(string property)
        {
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }
}
