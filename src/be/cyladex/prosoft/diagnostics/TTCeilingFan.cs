using System;
using System.Windows.Forms;
using System.Drawing;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.diagnostics
{
    public partial class TTCeilingFan : TTDiagDevice
    {
        byte speed;

        public TTCeilingFan(string name, byte cen, short ld, UpdateCallback updateToParentMethod)
            : base(name, new TTAdres(cen, (byte)19, ld), 350, 30, updateToParentMethod)
        {
            mFeedbackZoneWidth = 60;
            mNameLeftMargin = 62;
            mErrorMessageLeftMargin = 62;
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);

            // Gray until a state is known, yellow when on, blue when off.
            if (!mIsOnState.HasValue)
                e.Graphics.FillRectangle(new SolidBrush(Color.LightGray), 0, 0, mFeedbackZoneWidth, Height);
            else
            {
                if (mIsOnState.Value)
                    e.Graphics.FillRectangle(new SolidBrush(Color.Yellow), 0, 0, mFeedbackZoneWidth, Height);
                else
                    e.Graphics.FillRectangle(new SolidBrush(Color.Blue), 0, 0, mFeedbackZoneWidth, Height);
            }
            e.Graphics.DrawRectangle(new Pen(Color.Black), 0, 0, mFeedbackZoneWidth, Height - 1);

            string speedText = "";
            // Speed 0 shows no text. Any other speed is used as an index into mSpeeds, so it must
            // be within that array or painting throws.
            if (speed != 0)
                speedText = TTMultiSpeedFanBase.mSpeeds[speed];

            // The text for speed 2 starts at x 9; all other speeds start at x 17.
            int tOffset = speed == 2 ? 9 : 17;
            e.Graphics.DrawString(speedText, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Black), new Point(tOffset, 9));
        }

        public override void SetState(byte errorLengte, byte[] data)
        {
            try
            {
                // With no data, clicks are disabled and the last speed and state stay shown.
                if (data == null)
                {
                    mAllowClick = false;
                    return;
                }

                // The speed is stored before the base processes the frame, so a repaint already
                // sees it.
                speed = data[0];

                base.SetState(errorLengte, data);
            }
            catch (Exception ex)
            {
            }
        }

        internal override byte[] GetSetting()
        {
            // Opvraag
            return new byte[] { 0x0c };
        }

        public override object Clone()
        {
            return new TTCeilingFan(Name, Address.Centrale, Address.mNr, UpdateToParent);
        }
    }
}
