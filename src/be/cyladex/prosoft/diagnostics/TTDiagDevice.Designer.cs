using System;
using System.Windows.Forms;
using System.Drawing;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.classes;

namespace be.cyladex.prosoft.diagnostics
{
    public class TTDiagDevice : UserControl, ICloneable
    {
        protected TTAdres mAdres;

        /// <summary>
        /// GET: address van dit device! Ook maar get, want het mag blijkbaar niet veranderd worden
        /// </summary>
        public TTAdres Address
        {
            get
            {
                return mAdres;
            }
        }

        internal UpdateCallback UpdateToParent;

        protected static readonly Font NORMAL_FONT = new Font("Arial", 8.25f);
        protected static readonly Font ERROR_FONT = new Font("Arial", 8.25f, FontStyle.Bold);
        protected static readonly Pen ERROR_PEN = new Pen(Brushes.Red, 3);

        public bool mIsInError = false;
        protected bool mAllowClick = false;
        protected String mErrorMessage = "";

        protected int mNameTopMargin = 2;
        protected int mErrorMessageTopMargin = 17;
        protected int mNameLeftMargin = 32;
        protected int mErrorMessageLeftMargin = 32;
        protected int mFeedbackZoneWidth = 30;

        protected bool? mIsOnState = null;

        private System.ComponentModel.IContainer components = null;

        public TTDiagDevice()
        {
            InitializeComponent();
        }

        public TTDiagDevice(String name, TTAdres address, int width, int height, UpdateCallback updateToParentMethod)
            : this()
        {
            this.Name = name;
            mAdres = address;
            Width = width;
            Height = height;
            BackColor = SystemColors.Control;
            UpdateToParent = updateToParentMethod;

            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        public virtual byte GetFunctionCategory()
        {
            return this.Address.mFnc;
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            switch (m.Msg)
            {
                case 15: // WM_PAINT, allows drawing after end of paint
                    using (Graphics graphics = Graphics.FromHwndInternal(m.HWnd))
                    {
                        OnPaintOver(new PaintEventArgs(graphics, ClientRectangle));
                    }
                    break;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            e.Graphics.DrawString(Name, NORMAL_FONT, new SolidBrush(Color.Black), new Point(mNameLeftMargin, mNameTopMargin));
            if (mIsInError)
                e.Graphics.DrawString(mErrorMessage, ERROR_FONT, new SolidBrush(Color.Red), new Point(mErrorMessageLeftMargin, mErrorMessageTopMargin));
        }

        protected virtual void OnPaintOver(PaintEventArgs e)
        {
            if (mIsInError)
            {
                e.Graphics.DrawLine(ERROR_PEN, new Point(0, 0), new Point(mFeedbackZoneWidth, Height));
                e.Graphics.DrawLine(ERROR_PEN, new Point(0, Height), new Point(mFeedbackZoneWidth, 0));
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (e.X >= 0 && e.X <= mFeedbackZoneWidth)
                if (UpdateToParent != null)
                    UpdateToParent(mAdres);
        }

        internal virtual byte[] GetSetting()
        {
            return new byte[] { 3 };
        }

        public virtual void SetState(byte errorLengte, byte[] data)
        {
            try
            {
                if (data == null)
                {
                    mAllowClick = false;
                    return;
                }

                mAllowClick = true;

                if (data[0] == 0)
                    mIsOnState = false;
                else
                    mIsOnState = true;

                try
                {
                    byte err = data[data.Length - errorLengte];
                    if (err > 0 && err != 0x80)
                    {
                        mIsInError = true;
                        mErrorMessage = "ERROR: " + InterfaceStatus.GetErrorString(err, false);
                    }
                    else
                    {
                        mIsInError = false;
                        mErrorMessage = "";
                    }
                }
                catch (Exception)
                { }

                Refresh();
            }
            catch (Exception)
            { }
        }

        public virtual object Clone()
        {
            return null;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TTDiagDevice));
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TTDiagDevice";
            this.ResumeLayout(false);

        }

		#endregion
    }
}
