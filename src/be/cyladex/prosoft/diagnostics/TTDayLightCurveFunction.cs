/*
 * Shows a diagnostic tile for one device at address (cen, 26, ld), with an ON/OFF state and a
 * colour temperature in Kelvin. SetState decodes the incoming report bytes, keeps the message and
 * refreshes the labels. GetSetting later builds a one-byte command from that stored report.
 * Clicking the state label hands the address to the parent's callback, and Clone builds a fresh
 * tile from the stored name and address.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.communication.Messages;
using be.cyladex.communication.MessageConverters;
using be.cyladex.communication;

namespace be.cyladex.prosoft.diagnostics
{
	[Designer(typeof(TTDiagDevice))]
	public class TTDayLightCurveFunction : TTDiagDevice
	{
		private const byte DAYLIGHT_CURVE_FUNCTION_TYPE = 26;

		private string _labelName;

		private TableLayoutPanel tableLayoutPanel1;
		private FlowLayoutPanel flowLayoutPanel1;
		private Label lblKelvin;
		private Label label1;
		private Label lblState;
		private Label lblKelvinValue;

		private DayLightCurveReportMessage _lastReport = null;
		private RawByteMessageConverter<DayLightCurveReportMessage> _messageReportConverter =
			   new RawByteMessageConverter<DayLightCurveReportMessage>();

		private IContainer components = null;

		public TTDayLightCurveFunction()
		{
			Width = 500;
			Height = 50;
			InitializeComponent();
		}

		public TTDayLightCurveFunction(String name, byte cen, short ld, UpdateCallback updateToParentMethod) :
			base(name, new TTAdres(cen, DAYLIGHT_CURVE_FUNCTION_TYPE, ld), 500, 50, updateToParentMethod)
		{
			_labelName = name;
			InitializeComponent();
			label1.Text = name;
		}

		internal override byte[] GetSetting()
		{
			// There is nothing to derive before the first SetState. If the state is 0, the command
			// is 0xFF; otherwise it is 0x00. For example, a last report of ON (0xFF) gives { 0 }.
			if (_lastReport == null) return new byte[0];
			if (_lastReport.State == 0) return new byte[1] { 0xFF };
			return new byte[1];
		}

		public override void SetState(byte errorLengte, byte[] data)
		{
			DayLightCurveReportMessage msg = _messageReportConverter.MessageAsBytesToMessageObject(data);
			_lastReport = msg;
			lblKelvinValue.Text = msg.CurrentKelvin.ToString();
			// Only 0xFF shows ON, and every other value, 0 included, shows OFF.
			lblState.Text = (msg.State == 0xFF) ? "ON" : "OFF";
		}

		public override Object Clone()
		{
			// The clone gets no _lastReport, so its GetSetting returns an empty array until it
			// receives its own report.
			return new TTDayLightCurveFunction(_labelName, Address.Centrale, Address.mNr, UpdateToParent);
		}

		private void lblState_MouseClick(object sender, MouseEventArgs e)
		{
			if (UpdateToParent != null)
			{
				UpdateToParent(mAdres);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Column 0 (210 px) holds the clickable state label and column 1 holds the name. The
		/// Kelvin caption and value sit in a panel spanning both columns below them.
		/// </summary>
		private void InitializeComponent()
		{
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.flowLayoutPanel1 = new FlowLayoutPanel();
			this.lblKelvin = new Label();
			this.lblKelvinValue = new Label();
			this.label1 = new Label();
			this.lblState = new Label();
			this.tableLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 210F));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.label1, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblState, 0, 0);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 62.5F));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 37.5F));
			this.tableLayoutPanel1.Size = new Size(500, 102);
			this.tableLayoutPanel1.TabIndex = 0;
			this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 2);
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.lblKelvin);
			this.flowLayoutPanel1.Controls.Add(this.lblKelvinValue);
			this.flowLayoutPanel1.Dock = DockStyle.Fill;
			this.flowLayoutPanel1.Location = new Point(0, 63);
			this.flowLayoutPanel1.Margin = new Padding(0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new Size(500, 39);
			this.flowLayoutPanel1.TabIndex = 0;
			// 
			// lblKelvin
			// 
			this.lblKelvin.AutoSize = true;
			this.lblKelvin.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblKelvin.Location = new Point(3, 3);
			this.lblKelvin.Margin = new Padding(3, 3, 3, 0);
			this.lblKelvin.Name = "lblKelvin";
			this.lblKelvin.Size = new Size(181, 16);
			this.lblKelvin.TabIndex = 1;
			this.lblKelvin.Text = "Color temperature (in Kelvin) :";
			// 
			// lblKelvinValue
			// 
			this.lblKelvinValue.AutoSize = true;
			this.lblKelvinValue.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblKelvinValue.Location = new Point(190, 3);
			this.lblKelvinValue.Margin = new Padding(3, 3, 3, 0);
			this.lblKelvinValue.Name = "lblKelvinValue";
			this.lblKelvinValue.Size = new Size(16, 16);
			this.lblKelvinValue.TabIndex = 2;
			this.lblKelvinValue.Text = "K";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(213, 3);
			this.label1.Margin = new Padding(3, 3, 3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new Size(45, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "lblName";
			// 
			// lblState
			// 
			this.lblState.AutoSize = true;
			this.lblState.Dock = DockStyle.Fill;
			this.lblState.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblState.Location = new Point(3, 0);
			this.lblState.Name = "lblState";
			this.lblState.Size = new Size(204, 63);
			this.lblState.TabIndex = 3;
			this.lblState.Text = "ON/OFF";
			this.lblState.TextAlign = ContentAlignment.MiddleCenter;
			this.lblState.MouseClick += new MouseEventHandler(this.lblState_MouseClick);
			// 
			// TTDayLightCurveFunction
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "TTDayLightCurveFunction";
			this.Size = new Size(500, 102);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
