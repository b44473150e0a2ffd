/*
 * A diagnostics row for one constant light control function. SetState parses the raw report bytes
 * into a ClcReportMessage, keeps it, and updates the state, motion, safety and target labels and
 * the row's error. GetSetting builds the next setting from that kept report. Clicking the state
 * label passes the row's address to UpdateToParent.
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
    /// Diagnostics row for one constant light control function: shows its state, motion state, safety mode and
    /// target lux from the last report; a click on the state switches it, as TTDayLightCurveFunction does.
    /// </summary>
    [Designer(typeof(TTDiagDevice))]
    public class TTCLCFunctionDiag : TTDiagDevice
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        /// <summary>
        /// Null until the first report arrives; GetSetting depends on it.
        /// </summary>
        private ClcReportMessage _lastReport = null;
        /// <summary>
        /// Turns the raw report bytes given to SetState into a ClcReportMessage.
        /// </summary>
        private RawByteMessageConverter<ClcReportMessage> _messageReportConverter = new RawByteMessageConverter<ClcReportMessage>();
        private string _labelName;
        private FlowLayoutPanel _panel;
        private Label _lblName;
        private Label _lblState;
        private Label _lblMotion;
        private Label _lblSafety;
        private Label _lblTarget;

        /// <summary>
        /// A parameterless constructor with no address or callback, used at design time.
        /// </summary>
        public TTCLCFunctionDiag()
        {
            Width = 500;
            Height = 50;
            InitializeComponent();
        }

        public TTCLCFunctionDiag(string name, byte cen, short ld, UpdateCallback updateToParentMethod)
            : base(name, new TTAdres(cen, (byte)be.cyladex.nbtbase.constants.Functions.CLC, ld), 500, 50, updateToParentMethod)
        {
            _labelName = name;
            InitializeComponent();
            _lblName.Text = name;
        }

        internal override byte[] GetSetting()
        {
            // No report yet gives an empty setting; state 0 (off) gives 0xFF, and any other state
            // gives a single 0, so the setting is always the opposite of the last report.
            if (_lastReport == null) return new byte[0];
            if (_lastReport.State == 0) return new byte[1] { 0xFF };
            return new byte[1];
        }

        public override void SetState(byte errorLengte, byte[] data)
        {
            ClcReportMessage msg = _messageReportConverter.MessageAsBytesToMessageObject(data);
            _lastReport = msg;
            _lblState.Text = msg.State == 0 ? be.cyladex.prosoft.Classes.Resources.ListFormRsm.GetString("OFF") : be.cyladex.prosoft.Classes.Resources.ListFormRsm.GetString("ON");
            _lblMotion.Text = RsmText.GetString("MotionState") + " " + msg.GetCLCMotionState();
            // Safety shows three cases: not enabled, enabled but not active, and active.
            _lblSafety.Text = RsmText.GetString("Safety") + " " + (msg.GetIsSafetyModeEnabled() ? (msg.GetIsSafetyModeActive() ? RsmText.GetString("SafetyActive") : RsmText.GetString("SafetyEnabled")) : RsmText.GetString("SafetyOff"));
            _lblTarget.Text = RsmText.GetString("Target") + " " + msg.TargetInLux + " lux";
            // Any nonzero error code puts the row in error, with a message built from
            // InterfaceStatus.GetErrorString.
            mIsInError = msg.Error > 0;
            mErrorMessage = mIsInError ? "ERROR: " + be.cyladex.nbtfile.classes.InterfaceStatus.GetErrorString(msg.Error, false) : string.Empty;
            Refresh();
        }

        public override object Clone()
        {
            // The clone is built from name, address and callback only, so it has no report until
            // its own SetState.
            return new TTCLCFunctionDiag(_labelName, Address.Centrale, Address.mNr, UpdateToParent);
        }

        private void lblState_MouseClick(object sender, MouseEventArgs e)
        {
            // Without a parent callback the click is ignored.
            if (UpdateToParent != null)
                UpdateToParent(mAdres);
        }

        /// <summary>
        /// The labels sit in a single non-wrapping row; only the fixed-size, bordered state label
        /// responds to clicks.
        /// </summary>
        private void InitializeComponent()
        {
            _panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            _lblName = new Label { AutoSize = true, Margin = new Padding(3, 6, 12, 0), Text = "CLC" };
            _lblState = new Label { AutoSize = false, Width = 50, Height = 21, BorderStyle = BorderStyle.FixedSingle, TextAlign = ContentAlignment.MiddleCenter, Text = be.cyladex.prosoft.Classes.Resources.ListFormRsm.GetString("OFF") };
            _lblState.MouseClick += lblState_MouseClick;
            _lblMotion = new Label { AutoSize = true, Margin = new Padding(8, 6, 3, 0), Text = RsmText.GetString("MotionState") + " -" };
            _lblSafety = new Label { AutoSize = true, Margin = new Padding(8, 6, 3, 0), Text = RsmText.GetString("Safety") + " -" };
            _lblTarget = new Label { AutoSize = true, Margin = new Padding(8, 6, 3, 0), Text = RsmText.GetString("Target") + " -" };
            _panel.Controls.AddRange(new Control[] { _lblName, _lblState, _lblMotion, _lblSafety, _lblTarget });
            Controls.Add(_panel);
            Size = new Size(500, 50);
        }
    }
}
