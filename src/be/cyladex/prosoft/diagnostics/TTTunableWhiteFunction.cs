/*
 * Shows the state of one tunable-white function and turns user edits into a set message. SetState
 * decodes a report and stores it as the baseline. It then fills the kelvin box, slider, range
 * labels, MAN/AUTO badges and error label, and enables the inputs. A slider change goes straight
 * to sldBrightnessChanged. Enter in the kelvin box, or leaving it, passes IsValidInput first.
 * sldBrightnessChanged disables the inputs and hands the address to UpdateToParent. GetSetting
 * builds the bytes from the controls, the baseline and any one-shot brightness override.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using be.cyladex.nbtbase.classes;
using be.cyladex.communication.MessageConverters;
using be.cyladex.communication.Messages;

namespace be.cyladex.prosoft.diagnostics
{
    /// <summary>
    /// Diagnostics row for one tunable-white function. It shows kelvin, brightness, manual/auto
    /// state and error text from the last report, and builds a set message from the controls.
    /// </summary>
    [Designer(typeof(TTDiagDevice))]
    public class TTTunableWhiteFunction : TTDiagDevice
    {
        /// <summary>
        /// Null until the first SetState; IsValidInput rejects every entry and GetSetting skips the
        /// unchanged-kelvin check while it is null.
        /// </summary>
        private TunableWhiteReportMessage _lastReport = null;
        private RawByteMessageConverter<TunableWhiteReportMessage> _messageReportConverter = new RawByteMessageConverter<TunableWhiteReportMessage>();
        private RawByteMessageConverter<TunableWhiteSetMessage> _messageSetConverter = new RawByteMessageConverter<TunableWhiteSetMessage>();
        /// <summary>
        /// Set only by the kelvin handlers when the reported brightness is 0, and cleared by
        /// GetSetting after one use.
        /// </summary>
        private byte? _overruleBrighness;
        /// <summary>
        /// True only while txtKelvin_KeyPress runs; txtKelvin_Leave returns at once while it is
        /// set.
        /// </summary>
        private bool _skipLeave = false;
        private string _labelName;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private LabelSlider sldBrightness;
        private System.Windows.Forms.TableLayoutPanel tblBottom;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lblKelvin;
        private System.Windows.Forms.TextBox txtKelvin;
        private System.Windows.Forms.Label lblColorMan;
        private System.Windows.Forms.Label lblMinimumKelvin;
        private System.Windows.Forms.Label lblValueMinimumKelvin;
        private System.Windows.Forms.Label lblMaximumKelvin;
        private System.Windows.Forms.Label lblMaxiumKelvinValue;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label lblBrightnessMan;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblError;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The controls start disabled and are enabled only when SetState delivers a report.
        /// </summary>
        public TTTunableWhiteFunction()
        {
            this.Width = 500;
            this.Height = 50;
            
            // Passes 220, the same value GetFunctionCategory returns, where the other constructor
            // passes fnc.
            sldBrightness = new LabelSlider(220);
            sldBrightness.Dock = DockStyle.Fill;

            InitializeComponent();

            // tableLayoutPanel1 is created in InitializeComponent, so the slider can only be added
            // after that call.
            tableLayoutPanel1.Controls.Add(sldBrightness, 0, 0);

            txtKelvin.Enabled = false;
            sldBrightness.Enabled = false;
            
            sldBrightness.Changed += sldBrightnessChanged;

        }
        public TTTunableWhiteFunction(string name, byte cen, byte fnc, short ld, UpdateCallback updateToParentMethod)
            : base(name, new TTAdres(cen, fnc, ld), 500, 50, updateToParentMethod)
        {
            _labelName = name;

            // The slider gets the function number here instead of the fixed value used by the
            // parameterless constructor.
            sldBrightness = new LabelSlider(fnc);
            sldBrightness.Dock = DockStyle.Fill;

            InitializeComponent();

            this.tableLayoutPanel1.Controls.Add(sldBrightness, 0, 0);

            // label1 holds the row name and must be set after InitializeComponent, which gives it
            // placeholder text.
            this.label1.Text = name;

            txtKelvin.Enabled = false;
            sldBrightness.Enabled = false;

            sldBrightness.Changed += sldBrightnessChanged;

        }
        /// <summary>
        /// The kelvin text must parse as a short, because short.Parse throws otherwise. A pending
        /// brightness override replaces the slider value for this one message.
        /// </summary>
        internal override byte[] GetSetting()
        {

            TunableWhiteSetMessage msg;

            // Both branches use the same kelvin and differ only in brightness: with an override of
            // 100 and the slider at 40 the message carries 100, and the next call, with the
            // override cleared, carries 40.
            if (!_overruleBrighness.HasValue) 
                msg = new TunableWhiteSetMessage(230, short.Parse(txtKelvin.Text), sldBrightness.GetValue());
            else 
                msg = new TunableWhiteSetMessage(230, short.Parse(txtKelvin.Text), _overruleBrighness.Value);

            // If the kelvin is unchanged from the last report, -258 is sent instead of repeating
            // the value.
            if (_lastReport != null && _lastReport.CurrentKelvin == msg.ColorTemperature) msg.ColorTemperature = -258;

            // The override is one-shot, so the next setting uses the slider again.
            _overruleBrighness = null;

            return _messageSetConverter.MessageObjectToMessageAsBytes(msg);

        }
        public override byte GetFunctionCategory()
        {
            // Same value the parameterless constructor passes to LabelSlider.
            return 220;
        }
        /// <summary>
        /// Returns false when the text is empty (the last reported kelvin is restored if known),
        /// when it is not a short, when no report has arrived yet, or when kelvin and brightness
        /// both equal the last report.
        /// </summary>
        private bool IsValidInput()
        {
            if (string.IsNullOrEmpty(txtKelvin.Text))
            {
                if (_lastReport != null)
                    txtKelvin.Text = _lastReport.CurrentKelvin.ToString();
                return false;
            }

            short kelvin =0;

            if (!short.TryParse(txtKelvin.Text, out kelvin))
                return false;

            if (_lastReport == null)
                return false;

            // Compares against sldBrightness.Value; for example, a report of 3000 K at 50 with
            // text 3000 and the slider at 50 returns false, so nothing is sent.
            if (_lastReport.CurrentKelvin == kelvin && _lastReport.CurrentBrightness == sldBrightness.Value) return false;

            return true;
        }
        /// <summary>
        /// The decoded report becomes the baseline for IsValidInput and GetSetting. It also
        /// re-enables the controls that sldBrightnessChanged disabled.
        /// </summary>
        public override void SetState(byte errorLengte, byte[] data)
        {
            TunableWhiteReportMessage msg = _messageReportConverter.MessageAsBytesToMessageObject(data);

            _lastReport = msg;

            // Overwrites the kelvin text even if the user is editing it when the report arrives.
            txtKelvin.Text = msg.CurrentKelvin.ToString();
            sldBrightness.SetLabel(msg.CurrentBrightness, 0);

            // Display only; IsValidInput checks that the text parses and differs from the report,
            // not that it falls in this range.
            lblValueMinimumKelvin.Text = msg.MinimumKelvin.ToString();
            lblMaxiumKelvinValue.Text = msg.MaximumKelvin.ToString();

            txtKelvin.Enabled = true;
            sldBrightness.Enabled = true;

            // Each overrule flag is read on its own and picks MAN on blue or AUTO on yellow for
            // its badge.
            if (msg.IsBrightnessOverruled())
            {
                lblBrightnessMan.Text = "MAN";
                lblBrightnessMan.BackColor = Color.Blue;
                lblBrightnessMan.ForeColor = Color.White;
            }
            else
            {
                lblBrightnessMan.Text = "AUTO";
                lblBrightnessMan.BackColor = Color.Yellow;
                lblBrightnessMan.ForeColor = Color.Black;
            }

            if (msg.IsColorTemperatureOverruled())
            {
                lblColorMan.Text = "MAN";
                lblColorMan.BackColor = Color.Blue;
                lblColorMan.ForeColor = Color.White;
            }
            else
            {
                lblColorMan.Text = "AUTO";
                lblColorMan.BackColor = Color.Yellow;
                lblColorMan.ForeColor = Color.Black;
            }




            // Any nonzero Error puts both the row and the slider in error.
            mIsInError = msg.Error > 0;
            sldBrightness.mIsInError = mIsInError;

            // On a clear report only visibility changes, so the hidden label keeps its old text.
            if (mIsInError)
            {
                mErrorMessage = "ERROR: " + be.cyladex.nbtfile.classes.InterfaceStatus.GetErrorString(msg.Error, false);
                lblError.Text = mErrorMessage;
                lblError.Visible = true;

            }
            else
            {
                mErrorMessage = string.Empty;
                lblError.Visible = false;
            }

            this.Refresh();
        }

        /// <summary>
        /// Only the name and address are carried over. The last report and the control values start
        /// fresh.
        /// </summary>
        public override object Clone()
        {
            return new TTTunableWhiteFunction(_labelName, Address.Centrale, mAdres.mFnc, Address.mNr, UpdateToParent);
        }

        /// <summary>
        /// The controls stay disabled until the next SetState, so a second change cannot go out
        /// while one is pending. With no parent callback, nothing happens and the controls stay
        /// enabled.
        /// </summary>
        private void sldBrightnessChanged()
        {
            if (UpdateToParent != null)
            {
                txtKelvin.Enabled = false;
                sldBrightness.Enabled = false;
                UpdateToParent(mAdres);
            }
        }

        private void txtKelvin_Leave(object sender, EventArgs e)
        {
            // Leave is ignored while KeyPress is being handled.
            if (_skipLeave) return;

            // An invalid or unchanged entry is put back to the reported kelvin, so leaving the box
            // leaves no unsent text.
            if (!IsValidInput())
            {
                if (_lastReport != null)
                    txtKelvin.Text = _lastReport.CurrentKelvin.ToString();
                return;
            }

            // A light at brightness 0 that gets a new kelvin is sent with brightness 100 instead
            // of 0. For example, report 0 at 2700 and text 4000 send 4000 with brightness 100.
            if (_lastReport.CurrentBrightness == 0 && _lastReport.CurrentKelvin != short.Parse(txtKelvin.Text))
                _overruleBrighness = 100;

            // Sends through the same path as a slider change, so both inputs are disabled until
            // the next report.
            sldBrightnessChanged();
        }

        /// <summary>
        /// KeyPress runs before the typed character reaches the text, so validation sees the
        /// previous text. Other keys pass through unchecked. Only Enter validates and sends.
        /// </summary>
        private void txtKelvin_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The finally block resets _skipLeave on every path, including the early returns for
            // other keys and invalid input.
            try
            {
                _skipLeave = true;

                if (e.KeyChar != '\r')
                    return;

                if (!IsValidInput())
                {
                    if (_lastReport != null)
                        txtKelvin.Text = _lastReport.CurrentKelvin.ToString();
                    return;
                }
                // Same brightness-0 rule as txtKelvin_Leave: a report of 0 at 3000 with text 3500
                // queues brightness 100.
                if (_lastReport.CurrentBrightness == 0 && _lastReport.CurrentKelvin != short.Parse(txtKelvin.Text))
                    _overruleBrighness = 100;

                if (e.KeyChar == '\r')
                {
                    sldBrightnessChanged();
                }
            }
            finally { _skipLeave = false; }
        }
        /// <summary>
        /// components is never assigned in this class, so only the base disposal runs unless that
        /// changes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds a two-row layout. The top row has a 227-pixel cell at column 0, row 0 left empty
        /// for the slider the constructors add. To its right sit the name, the error label and the
        /// brightness badge. The bottom row spans both columns and holds the kelvin box, the min
        /// and max labels and the colour badge. Placeholder texts such as 2700 and 7000 stay until
        /// SetState replaces them.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tblBottom = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblKelvin = new System.Windows.Forms.Label();
            this.txtKelvin = new System.Windows.Forms.TextBox();
            this.lblMinimumKelvin = new System.Windows.Forms.Label();
            this.lblValueMinimumKelvin = new System.Windows.Forms.Label();
            this.lblMaximumKelvin = new System.Windows.Forms.Label();
            this.lblMaxiumKelvinValue = new System.Windows.Forms.Label();
            this.lblColorMan = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblBrightnessMan = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lblError = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tblBottom.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 227F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tblBottom, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 54F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(500, 81);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tblBottom
            // 
            this.tblBottom.ColumnCount = 2;
            this.tableLayoutPanel1.SetColumnSpan(this.tblBottom, 2);
            this.tblBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 84.74178F));
            this.tblBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 68F));
            this.tblBottom.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tblBottom.Controls.Add(this.lblColorMan, 1, 0);
            this.tblBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblBottom.Location = new System.Drawing.Point(0, 54);
            this.tblBottom.Margin = new System.Windows.Forms.Padding(0);
            this.tblBottom.Name = "tblBottom";
            this.tblBottom.RowCount = 1;
            this.tblBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblBottom.Size = new System.Drawing.Size(500, 27);
            this.tblBottom.TabIndex = 3;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lblKelvin);
            this.flowLayoutPanel1.Controls.Add(this.txtKelvin);
            this.flowLayoutPanel1.Controls.Add(this.lblMinimumKelvin);
            this.flowLayoutPanel1.Controls.Add(this.lblValueMinimumKelvin);
            this.flowLayoutPanel1.Controls.Add(this.lblMaximumKelvin);
            this.flowLayoutPanel1.Controls.Add(this.lblMaxiumKelvinValue);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(432, 27);
            this.flowLayoutPanel1.TabIndex = 5;
            // 
            // lblKelvin
            // 
            this.lblKelvin.AutoSize = true;
            this.lblKelvin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblKelvin.Location = new System.Drawing.Point(3, 6);
            this.lblKelvin.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblKelvin.Name = "lblKelvin";
            this.lblKelvin.Size = new System.Drawing.Size(42, 13);
            this.lblKelvin.TabIndex = 1;
            this.lblKelvin.Text = "Kelvin :";
            // 
            // txtKelvin
            // 
            this.txtKelvin.Location = new System.Drawing.Point(51, 3);
            this.txtKelvin.Name = "txtKelvin";
            this.txtKelvin.Size = new System.Drawing.Size(49, 20);
            this.txtKelvin.TabIndex = 2;
            this.txtKelvin.Text = "2700";
            this.txtKelvin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtKelvin_KeyPress);
            this.txtKelvin.Leave += new System.EventHandler(this.txtKelvin_Leave);
            // 
            // lblMinimumKelvin
            // 
            this.lblMinimumKelvin.AutoSize = true;
            this.lblMinimumKelvin.Location = new System.Drawing.Point(111, 6);
            this.lblMinimumKelvin.Margin = new System.Windows.Forms.Padding(8, 6, 1, 0);
            this.lblMinimumKelvin.Name = "lblMinimumKelvin";
            this.lblMinimumKelvin.Size = new System.Drawing.Size(83, 13);
            this.lblMinimumKelvin.TabIndex = 3;
            this.lblMinimumKelvin.Text = "Minimum Kelvin:";
            // 
            // lblValueMinimumKelvin
            // 
            this.lblValueMinimumKelvin.AutoSize = true;
            this.lblValueMinimumKelvin.Location = new System.Drawing.Point(195, 6);
            this.lblValueMinimumKelvin.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
            this.lblValueMinimumKelvin.Name = "lblValueMinimumKelvin";
            this.lblValueMinimumKelvin.Size = new System.Drawing.Size(31, 13);
            this.lblValueMinimumKelvin.TabIndex = 4;
            this.lblValueMinimumKelvin.Text = "2700";
            // 
            // lblMaximumKelvin
            // 
            this.lblMaximumKelvin.AutoSize = true;
            this.lblMaximumKelvin.Location = new System.Drawing.Point(244, 6);
            this.lblMaximumKelvin.Margin = new System.Windows.Forms.Padding(15, 6, 0, 0);
            this.lblMaximumKelvin.Name = "lblMaximumKelvin";
            this.lblMaximumKelvin.Size = new System.Drawing.Size(77, 13);
            this.lblMaximumKelvin.TabIndex = 2;
            this.lblMaximumKelvin.Text = "Maxium kelvin:";
            // 
            // lblMaxiumKelvinValue
            // 
            this.lblMaxiumKelvinValue.AutoSize = true;
            this.lblMaxiumKelvinValue.Location = new System.Drawing.Point(321, 6);
            this.lblMaxiumKelvinValue.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
            this.lblMaxiumKelvinValue.Name = "lblMaxiumKelvinValue";
            this.lblMaxiumKelvinValue.Size = new System.Drawing.Size(31, 13);
            this.lblMaxiumKelvinValue.TabIndex = 3;
            this.lblMaxiumKelvinValue.Text = "7000";
            // 
            // lblColorMan
            // 
            this.lblColorMan.AutoSize = true;
            this.lblColorMan.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblColorMan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblColorMan.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblColorMan.Location = new System.Drawing.Point(435, 3);
            this.lblColorMan.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
            this.lblColorMan.Name = "lblColorMan";
            this.lblColorMan.Size = new System.Drawing.Size(60, 21);
            this.lblColorMan.TabIndex = 6;
            this.lblColorMan.Text = "AUTO";
            this.lblColorMan.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.tableLayoutPanel2.SetColumnSpan(this.label1, 2);
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "lblName";
            // 
            // lblBrightnessMan
            // 
            this.lblBrightnessMan.AutoSize = true;
            this.lblBrightnessMan.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblBrightnessMan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBrightnessMan.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBrightnessMan.Location = new System.Drawing.Point(207, 28);
            this.lblBrightnessMan.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
            this.lblBrightnessMan.Name = "lblBrightnessMan";
            this.lblBrightnessMan.Size = new System.Drawing.Size(61, 21);
            this.lblBrightnessMan.TabIndex = 9;
            this.lblBrightnessMan.Text = "AUTO";
            this.lblBrightnessMan.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 69F));
            this.tableLayoutPanel2.Controls.Add(this.lblError, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblBrightnessMan, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(227, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(273, 52);
            this.tableLayoutPanel2.TabIndex = 4;
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(3, 33);
            this.lblError.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(45, 13);
            this.lblError.TabIndex = 11;
            this.lblError.Text = "lblName";
            this.lblError.Visible = false;
            // 
            // TTTunableWhiteFunction
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TTTunableWhiteFunction";
            this.Size = new System.Drawing.Size(500, 81);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tblBottom.ResumeLayout(false);
            this.tblBottom.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }
    }
    
}
