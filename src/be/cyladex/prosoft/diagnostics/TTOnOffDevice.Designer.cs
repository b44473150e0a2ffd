using System;
using System.Windows.Forms;
using System.Drawing;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.prosoft.diagnostics
{
    public class TTOnOffDevice : TTDiagDevice
    {
        private System.ComponentModel.IContainer components = null;

        public TTOnOffDevice(String name, byte cen, int fnc, short ld, UpdateCallback updateToParentMethod)
            : base(name, new TTAdres(cen, (byte)fnc, ld), 350, 30, updateToParentMethod)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (mIsOnState == null)
                e.Graphics.FillRectangle(new SolidBrush(Color.LightGray), 0, 0, mFeedbackZoneWidth, Height);
            else
            {
                if (mIsOnState.Value)
                    e.Graphics.FillRectangle(new SolidBrush(Color.Yellow), 0, 0, mFeedbackZoneWidth, Height);
                else
                    e.Graphics.FillRectangle(new SolidBrush(Color.Blue), 0, 0, mFeedbackZoneWidth, Height);
            }

            e.Graphics.DrawRectangle(new Pen(Color.Black), 0, 0, mFeedbackZoneWidth, Height - 1);
        }

        public override object Clone()
        {
            return new TTOnOffDevice(Name, Address.Centrale, Address.mFnc, Address.mNr, UpdateToParent);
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
