using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using be.cyladex.dalitable.dalitable;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.prosoft.diagnostics
{
    public class TTDimmer : TTDiagDevice
    {
        private byte[] mBallastErrors;

        public DaliDimmer DaliDimmer { private get; set; }

        private LabelSlider mBar;
        private Button btnDetail;
        private Label lblOverrule;

        private System.ComponentModel.IContainer components = null;

        public TTDimmer(String name, byte cen, short ld, UpdateCallback updateToParentMethod)
            : base(name, new TTAdres(cen, 2, ld), 500, 45, updateToParentMethod)
        {
            mFeedbackZoneWidth = 200;
            mNameLeftMargin = 202;
            mErrorMessageLeftMargin = 202;
            mErrorMessageTopMargin = 29;
            mBallastErrors = null;
            CreateUserObjects();
        }

        private void CreateUserObjects()
        {
            mBar = new LabelSlider(2);
            Controls.Add(mBar);
            mBar.Bounds = new Rectangle(new Point(0, 0), new Size(mFeedbackZoneWidth, Height));
            mBar.Changed += mBar_Changed;

            btnDetail = new Button();
            Controls.Add(btnDetail);
            btnDetail.Text = "Detail";
            btnDetail.Click += btnDetail_Click;
            btnDetail.Visible = false;
            btnDetail.Bounds = new Rectangle(new Point(450, Height / 2), new Size(50, Height / 2));

            lblOverrule = new Label();
            Controls.Add(lblOverrule);
            lblOverrule.Text = "MAN";
            lblOverrule.Visible = false;
            lblOverrule.Bounds = new Rectangle(new Point(300, Height / 2), new Size(38, 16));
            lblOverrule.BorderStyle = BorderStyle.FixedSingle;
            lblOverrule.Visible = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnPaintOver(PaintEventArgs e)
        {
            //Do nothing on the parent
        }

        public override void SetState(byte errorLengte, byte[] data)
        {
            try
            {
                if (data == null)
                {
                    mBar.Enabled = false;
                    return;
                }

                if (data.Length >= 8)
                {
                    // 8. Overrule --> XX00YYZZ
                    byte overrule = data[7];
                    if (overrule == 0)
                    {
                        //OVERRULE NIET AAN: --> AUTO
                        lblOverrule.Text = "AUTO";
                        lblOverrule.BackColor = Color.Yellow;
                        lblOverrule.ForeColor = Color.Black;
                    }
                    else
                    {
                        lblOverrule.Text = "MAN";
                        lblOverrule.BackColor = Color.Blue;
                        lblOverrule.ForeColor = Color.White;
                    }
                    lblOverrule.Visible = true;
                }
                else if (data.Length == 6)
                {
                    // 5. Overrule --> XX00YY
                    byte overrule = data[4];
                    if (overrule == 0)
                    {
                        //OVERRULE NIET AAN: --> AUTO
                        lblOverrule.Text = "AUTO";
                        lblOverrule.BackColor = Color.Yellow;
                        lblOverrule.ForeColor = Color.Black;
                    }
                    else
                    {
                        lblOverrule.Text = "MAN";
                        lblOverrule.BackColor = Color.Blue;
                        lblOverrule.ForeColor = Color.White;
                    }
                    lblOverrule.Visible = true;
                }

                mBar.Enabled = true;
                mBar.SetLabel(data[0], 0);

                try
                {
                    byte err = data[data.Length - errorLengte];

                    if (err > 0 && err != 0x80)
                    {
                        mIsInError = true;
                        mBar.IsInError = true;
                        mErrorMessage = "ERROR: " + InterfaceStatus.GetErrorString(err, false);
                    }
                    else
                    {
                        mIsInError = false;
                        mBar.IsInError = false;
                        mErrorMessage = "";
                    }

                    err = data[data.Length - errorLengte];

                    if (errorLengte > 1)
                    {
                        btnDetail.Visible = true;

                        mBallastErrors = new byte[errorLengte - 1];
                        Array.Copy(data, data.Length - errorLengte + 1, mBallastErrors, 0, mBallastErrors.Length);

                        if (!mIsInError)
                        {
                            mIsInError = true;
                            mBar.IsInError = true;
                            mErrorMessage = "Dimmer ERROR: " + mBallastErrors[1];
                        }
                    }
                    else
                    {
                        mBallastErrors = null;
                        btnDetail.Visible = false;
                    }
                }
                catch (Exception)
                {
                }
                Refresh();
            }
            catch (Exception)
            { }
        }

        internal override byte[] GetSetting()
        {
            return new byte[] { mBar.GetValue() };
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // nothing to do here
        }

        void mBar_Changed()
        {
            if (UpdateToParent != null)
                UpdateToParent(mAdres);
        }

        void btnDetail_Click(object sender, EventArgs e)
        {
            if (mBallastErrors == null)
                return;

            FormErrorDetail frmDetail =
                new FormErrorDetail(DaliDimmer.GetBallastErrors(mBallastErrors),
                    new SortedList<int, int>() { { 0, 25 }, { 1, 100 }, { 2, 100 } }, null, 0, null);
            frmDetail.ShowDialog();
        }

        public override object Clone()
        {
            TTDimmer newTtdimmer = new TTDimmer(Name, Address.Centrale, Address.mNr, UpdateToParent);

            if (DaliDimmer != null)
                newTtdimmer.DaliDimmer = DaliDimmer.Clone();

            if (mBallastErrors != null)
            {
                newTtdimmer.mBallastErrors = new byte[mBallastErrors.Length];
                Array.Copy(mBallastErrors, newTtdimmer.mBallastErrors, mBallastErrors.Length);
            }
            return newTtdimmer;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                if (mBar != null)
                {
                    mBar.Dispose();
                    mBar = null;
                }

                if (btnDetail != null)
                {
                    btnDetail.Dispose();
                    btnDetail = null;
                }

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
