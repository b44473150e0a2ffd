using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.resources.Resources;

namespace be.cyladex.prosoft.diagnostics
{
    public class TTMotor : TTDiagDevice
    {
        protected bool hasSunProtectionEnabled = false;
        protected bool hasWindProtectionEnabled = false;
        protected bool hasAutoAdjustRuntime = false;

        private String mPosition = "";
        private bool mIsCalibrating = false;
        private MotorFunctionTypes mMotorFunctionType;
        private ResourceManager RsmPic;

        public const byte MTR_UP = 1;
        public const byte MTR_DOWN = 2;
        public const byte MTR_STARTSTOP = 6;
        
        byte mSetting;
        static Font mFont = new Font("Arial", 8, FontStyle.Bold);

        Button btnCalibrate;
        Label lblSunProtect;
        Label lblWindProtect;

        private System.ComponentModel.IContainer components = null;

        public TTMotor(String name, byte cen, short ld, byte function, int opt, bool hasSunProtect, bool hasWindProtect, bool hasAutoAdjustRuntime, UpdateCallback updateToParentMethod)
            : base(name, new TTAdres(cen, function, ld), 500, 45, updateToParentMethod)
        {
            RsmPic = new ResourceManager("be.cyladex.resources.Resources.Pictures", typeof(ProsoftNames).Assembly);
            mMotorFunctionType = (MotorFunctionTypes)opt;
            mFeedbackZoneWidth = 220;
            mNameLeftMargin = 222;
            mErrorMessageLeftMargin = 222;
            hasSunProtectionEnabled = hasSunProtect;
            hasWindProtectionEnabled = hasWindProtect;
            this.hasAutoAdjustRuntime = hasAutoAdjustRuntime;
            CreateUserObjects();
            if (Address.mFnc == 40)
                mAllowClick = true;
        }

        public override byte GetFunctionCategory()
        {
            return 6;
        }

        void CreateUserObjects()
        {
            btnCalibrate = new Button();
            Controls.Add(btnCalibrate);
            btnCalibrate.Text = "Calibrate";
            btnCalibrate.Click += btnCalibrate_Click;
            btnCalibrate.Visible = IsCalibrateEnabled;
            btnCalibrate.AutoSize = true;
            btnCalibrate.MaximumSize = new Size(0, Height / 2);
            btnCalibrate.Left = Width - btnCalibrate.Width;
            btnCalibrate.Top = Height - btnCalibrate.Height;
            btnCalibrate.Visible = hasAutoAdjustRuntime;
            
            if (hasWindProtectionEnabled)
            {
                lblWindProtect = new Label();
                lblWindProtect.Size = new Size(0, Height / 2);
                lblWindProtect.Text = "WIND";
                lblWindProtect.AutoSize = true;
                lblWindProtect.TextAlign = ContentAlignment.MiddleLeft;
                lblWindProtect.BorderStyle = BorderStyle.FixedSingle;
                lblWindProtect.Left = Width - btnCalibrate.Width - 70;
                lblWindProtect.Top = Height - lblWindProtect.Height;
                Controls.Add(lblWindProtect);
            }

            if (hasSunProtectionEnabled)
            {
                lblSunProtect = new Label();
                lblSunProtect.Size = new Size(0, Height / 2);
                lblSunProtect.Text = "SUN";
                lblSunProtect.AutoSize = true;
                lblSunProtect.TextAlign = ContentAlignment.MiddleLeft;
                lblSunProtect.MouseClick += lblSunProtect_MouseClick;
                lblSunProtect.Left = Width - btnCalibrate.Width - 30;
                lblSunProtect.Top = Height - lblSunProtect.Height;
                lblSunProtect.BorderStyle = BorderStyle.FixedSingle;
                Controls.Add(lblSunProtect);
            }
        }

        private String Position
        {
            get
            {
                return mPosition;
            }
            set
            {
                if (value == null)
                    mPosition = "";
                else if (value.EndsWith("%"))
                    mPosition = value;
                else
                    mPosition = value + "%";
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            int offset = 0;
            if (mIsCalibrating == true)
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.Blue), 0, 0, 220, Height);
                DrawCenterText(e.Graphics, "CALIBRATING", Color.White);
            }
            else
            {
                if (IsDirectionEnabled)
                {
                    if (mSetting == MTR_UP)
                        e.Graphics.FillRectangle(new SolidBrush(Color.Blue), 0, 0, 30, Height);
                    else
                        e.Graphics.FillRectangle(new SolidBrush(Color.Yellow), 0, 0, 30, Height);
                    e.Graphics.DrawRectangle(new Pen(Color.Black), 0, 0, 30, Height - 1);
                    e.Graphics.DrawImage((Image)RsmPic.GetObject("ArrowDown"), -6, 0);
                    offset = 35;
                }

                if (mIsOnState == null)
                    e.Graphics.FillRectangle(new SolidBrush(Color.LightGray), offset, 0, 220 - 2 * offset, Height);
                else
                {
                    if (mIsOnState.Value)
                        e.Graphics.FillRectangle(new SolidBrush(Color.Yellow), offset, 0, 220 - 2 * offset, Height);
                    else
                        e.Graphics.FillRectangle(new SolidBrush(Color.Blue), offset, 0, 220 - 2 * offset, Height);
                }
                e.Graphics.DrawRectangle(new Pen(Color.Black), offset, 0, 220 - 2 * offset, Height - 1);

                if (mIsOnState != null && mIsOnState.Value)
                {
                    if (!IsDirectionEnabled)
                        DrawCenterText(e.Graphics, "RUNNING", Color.Black);
                    else if (Position == "")
                    {
                        if (mSetting == MTR_UP)
                            DrawCenterText(e.Graphics, "UP", Color.Black);
                        else
                            DrawCenterText(e.Graphics, "DOWN", Color.Black);
                    }
                    else
                    {
                        DrawCenterText(e.Graphics, "RUNNING TO " + Position, Color.Black);
                    }
                }
                else
                {
                    DrawCenterText(e.Graphics, Position, Color.White);
                }

                if (IsDirectionEnabled)
                {
                    if (mSetting == MTR_UP)
                        e.Graphics.FillRectangle(new SolidBrush(Color.Yellow), 190, 0, 30, Height);
                    else
                        e.Graphics.FillRectangle(new SolidBrush(Color.Blue), 190, 0, 30, Height);
                    e.Graphics.DrawRectangle(new Pen(Color.Black), 190, 0, 30, Height - 1);
                    e.Graphics.DrawImage((Image)RsmPic.GetObject("ArrowUp"), 184, 0);
                }

                if (mIsInError)
                {
                    Pen pen = new Pen(Brushes.Red, 3f);
                    e.Graphics.DrawLine(pen, new Point(0, 0), new Point(mFeedbackZoneWidth, Height));
                    e.Graphics.DrawLine(pen, new Point(0, Height), new Point(mFeedbackZoneWidth, 0));
                    pen.Dispose();
                }
            }
        }

        private void DrawCenterText(Graphics graphics, String text, Color color)
        {
            int offset = (int)Math.Round(graphics.MeasureString(text, mFont).Width / 2);
            graphics.DrawString(text, mFont, new SolidBrush(color), new Point(110 - offset, 9));
        }

        public override void SetState(byte errorLengte, byte[] data)
        {
            try
            {
                if (data == null)
                {
                    mAllowClick = false;
                    return;
                }

                mAllowClick = true;
                mSetting = data[0];

                if (data[1] == 0)
                    mIsOnState = false;
                else
                    mIsOnState = true;

                if (data.Length - errorLengte > 2)
                {
                    if (hasSunProtectionEnabled)
                    {
                        int sunProtect = data[2] >> 4; // Get upper nibble for sun protection
                        if (sunProtect == 0x04)
                        {
                            _currentSunProtectState = 0;
                            lblSunProtect.Text = "OFF";
                            lblSunProtect.BackColor = Color.Blue;
                            lblSunProtect.ForeColor = Color.White;
                        }
                        else if (sunProtect == 0x01)
                        {
                            _currentSunProtectState = 255;
                            lblSunProtect.Text = "ON";
                            lblSunProtect.BackColor = Color.Yellow;
                            lblSunProtect.ForeColor = Color.Black;
                        }
                    }
                    if (hasWindProtectionEnabled)
                    {
                        int windProtect = data[2] & 0x0f; // Get lower nibble of wind protection
                        if (windProtect == 1)
                        {
                            lblWindProtect.Text = "WIND";
                            lblWindProtect.Visible = true;
                            lblWindProtect.BackColor = Color.DarkRed;
                        }
                        else
                            lblWindProtect.Visible = false;
                    }
                }

                if (data.Length - errorLengte > 3)
                    Position = data[3] + "";
                else
                    Position = null;

                try
                {
                    ProcessError(data[data.Length - errorLengte]);
                }
                catch (Exception)
                {
                }

                Refresh();
            }
            catch (Exception)
            { }
        }

        private void ProcessError(byte error)
        {
            if (error == 0x0b)
            {
                mIsInError = false;
                mErrorMessage = "";
                mIsCalibrating = true;
                mAllowClick = false;
            }
            else
            {
                mIsCalibrating = false;
                if (error > 0 && error != 0x80)
                {
                    mIsInError = true;
                    mErrorMessage = "ERROR: " + InterfaceStatus.GetErrorString(error, false);
                }
                else
                {
                    mIsInError = false;
                    mErrorMessage = "";
                }
            }
        }

        private byte[] _message;
        private byte _currentSunProtectState;

        internal override byte[] GetSetting()
        {
            return _message;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (!mAllowClick)
                return;

            if (IsDirectionEnabled)
            {
                if (e.X >= 0 && e.X <= 30)
                    _message = new byte[] { 8 };
                else if (e.X >= 35 && e.X <= 185)
                {
                    _message = new byte[] { MTR_STARTSTOP };
                }
                else if (e.X >= 190 && e.X <= 220)
                    _message = new byte[] { 7 };
                else
                    return;
            }
            else
                _message = new byte[] { MTR_STARTSTOP };

            if (UpdateToParent != null)
                UpdateToParent(mAdres);
        }

        void btnCalibrate_Click(object sender, EventArgs e)
        {
            _message = new byte[] { 0x10 };
            if (UpdateToParent != null)
                UpdateToParent(mAdres);
        }

        void lblSunProtect_MouseClick(object sender, MouseEventArgs e)
        {
            if (_currentSunProtectState == 255)
                _message = new byte[] { 15, 0x00 };
            else
                _message = new byte[] { 15, 0xff };

            if (UpdateToParent != null)
                UpdateToParent(mAdres);
        }

        public override object Clone()
        {
            return new TTMotor(Name, Address.Centrale, Address.mNr, Address.mFnc, (int)mMotorFunctionType, hasSunProtectionEnabled, hasWindProtectionEnabled, hasAutoAdjustRuntime, UpdateToParent);
        }

        public bool IsCalibrateEnabled
        {
            get
            {
                return mMotorFunctionType == MotorFunctionTypes.MOTOR && Address.mFnc != 40;
            }
        }

        public bool IsDirectionEnabled
        {
            get
            {
                return mMotorFunctionType != MotorFunctionTypes.COLOGNE;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
