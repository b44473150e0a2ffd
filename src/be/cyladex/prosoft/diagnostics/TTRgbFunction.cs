/*
 * Shows one RGB function's last reported colour and error in a single row, and turns the three
 * level boxes back into a set message. SetState decodes a report, fills the boxes and the swatch,
 * and enables the boxes. Pressing Enter in any box disables all three and passes the address to
 * UpdateToParent. The boxes stay disabled until the next SetState, so only one change can be
 * pending. GetSetting packs the current box values into bytes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.communication.MessageConverters;
using be.cyladex.communication.Messages;

namespace be.cyladex.prosoft.diagnostics
{
    /// <summary>
    /// Diagnostics row for one RGB function or synced RGB group: shows the red, green and blue levels and the
    /// error of the last report, and sends the colour typed in (RgbSetMessage) when Enter is pressed.
    /// </summary>
    [Designer(typeof(TTDiagDevice))]
    public class TTRgbFunction : TTDiagDevice
    {
        /// <summary>
        /// Action value written into every set message; GetSetting never sends any other.
        /// </summary>
        private const byte SET_COLOUR = 230;

        /// <summary>
        /// Null until the first SetState, and Colour_KeyDown sends nothing while it is null.
        /// </summary>
        private RgbReportMessage _lastReport = null;
        private RawByteMessageConverter<RgbReportMessage> _messageReportConverter = new RawByteMessageConverter<RgbReportMessage>();
        private RawByteMessageConverter<RgbSetMessage> _messageSetConverter = new RawByteMessageConverter<RgbSetMessage>();
        private string _labelName;
        private FlowLayoutPanel _panel;
        private Label _lblName;
        private NumericUpDown _red;
        private NumericUpDown _green;
        private NumericUpDown _blue;
        private Panel _swatch;
        private Label _lblError;

        /// <summary>
        /// Without a name, the label keeps the resource text set in InitializeComponent, and no
        /// address or callback reaches the base.
        /// </summary>
        public TTRgbFunction()
        {
            Width = 500;
            Height = 50;
            InitializeComponent();
        }

        public TTRgbFunction(string name, byte cen, byte fnc, short ld, UpdateCallback updateToParentMethod)
            : base(name, new TTAdres(cen, fnc, ld), 500, 50, updateToParentMethod)
        {
            _labelName = name;
            InitializeComponent();
            // Must come after InitializeComponent, which creates _lblName and gives it the
            // resource text.
            _lblName.Text = name;
        }

        internal override byte[] GetSetting()
        {
            // The 0 to 255 range set in NewLevel keeps each byte cast exact; for example, a Value
            // of 200 becomes 200.
            var msg = new RgbSetMessage { Action = SET_COLOUR, Red = (byte)_red.Value, Green = (byte)_green.Value, Blue = (byte)_blue.Value };
            return _messageSetConverter.MessageObjectToMessageAsBytes(msg);
        }

        public override void SetState(byte errorLengte, byte[] data)
        {
            RgbReportMessage msg = _messageReportConverter.MessageAsBytesToMessageObject(data);
            _lastReport = msg;
            // Setting Value raises no KeyDown, so filling the boxes from a report never sends
            // anything back.
            _red.Value = msg.Red;
            _green.Value = msg.Green;
            _blue.Value = msg.Blue;
            _swatch.BackColor = Color.FromArgb(msg.Red, msg.Green, msg.Blue);
            // Re-enables the boxes that Colour_KeyDown disabled; the first report also enables
            // them from their disabled start.
            _red.Enabled = _green.Enabled = _blue.Enabled = true;

            // Error 0 clears the message and hides the label; any other value shows its text.
            mIsInError = msg.Error > 0;
            mErrorMessage = mIsInError ? "ERROR: " + be.cyladex.nbtfile.classes.InterfaceStatus.GetErrorString(msg.Error, false) : string.Empty;
            _lblError.Text = mErrorMessage;
            _lblError.Visible = mIsInError;
            Refresh();
        }

        public override object Clone()
        {
            // Only the name and address carry over; the clone has no report, so its boxes stay
            // disabled and Enter does nothing until its own SetState.
            return new TTRgbFunction(_labelName, Address.Centrale, mAdres.mFnc, Address.mNr, UpdateToParent);
        }

        private void Colour_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter sends the colour; the fields wait for the next report before another change goes out.
            if (e.KeyCode != Keys.Enter || _lastReport == null || UpdateToParent == null) return;
            _red.Enabled = _green.Enabled = _blue.Enabled = false;
            UpdateToParent(mAdres);
        }

        private NumericUpDown NewLevel(string name)
        {
            // Starts disabled until a report arrives; the range matches the byte fields of the set
            // message.
            var level = new NumericUpDown { Name = name, Minimum = 0, Maximum = 255, Width = 50, Enabled = false };
            level.KeyDown += Colour_KeyDown;
            return level;
        }

        private void InitializeComponent()
        {
            _panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            _lblName = new Label { AutoSize = true, Margin = new Padding(3, 6, 12, 0), Text = be.cyladex.prosoft.Classes.Resources.ProSoftRsm.GetString("RGB") };
            _red = NewLevel("red");
            _green = NewLevel("green");
            _blue = NewLevel("blue");
            _swatch = new Panel { Width = 24, Height = 20, BorderStyle = BorderStyle.FixedSingle };
            _lblError = new Label { AutoSize = true, ForeColor = Color.Red, Margin = new Padding(8, 6, 3, 0), Visible = false };
            _panel.Controls.Add(_lblName);
            _panel.Controls.Add(new Label { AutoSize = true, Margin = new Padding(3, 6, 0, 0), Text = "R" });
            _panel.Controls.Add(_red);
            _panel.Controls.Add(new Label { AutoSize = true, Margin = new Padding(3, 6, 0, 0), Text = "G" });
            _panel.Controls.Add(_green);
            _panel.Controls.Add(new Label { AutoSize = true, Margin = new Padding(3, 6, 0, 0), Text = "B" });
            _panel.Controls.Add(_blue);
            _panel.Controls.Add(_swatch);
            _panel.Controls.Add(_lblError);
            Controls.Add(_panel);
            Size = new Size(500, 50);
        }
    }
}
