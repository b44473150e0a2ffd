using System;
using System.Windows.Forms;
using System.Drawing;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;

namespace be.cyladex.prosoft.diagnostics
{
    public partial class TTAudioZone : TTDiagDevice
    {
        private string mStatus;

        private string[] mSourceNames;

        /// <summary>
        /// Shows which source an audio zone plays, or OFF or ON.
        /// </summary>
        public TTAudioZone(string name, byte cen, short ld, string[] sourceNames, UpdateCallback updateToParentMethod) : base(name, new TTAdres(cen, (byte)31, ld), 500, 30, updateToParentMethod)
        {
            // "?" is shown until the first state arrives.
            mStatus = "?";
            mSourceNames = sourceNames;
            mNameLeftMargin = 80;
            mErrorMessageLeftMargin = 80;
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawString(mStatus, new Font("Arial", 10, FontStyle.Bold), new SolidBrush(Color.Black), new Point(5, 8));
        }

        public override void SetState(byte errorLengte, byte[] data)
        {
            try
            {
                // No data is shown as OFF and still passed on to the base.
                if (data == null)
                {
                    mStatus = "OFF";                   
                }
                else
                {
                    // Codes 0x26 to 0x2a select source names 0 to 4, and 0x47 to 0x49 select 5 to
                    // 7. 0x25 is off; any other code shows ON. A source-name array shorter than
                    // eight entries throws here, which leaves the old text and skips
                    // base.SetState.
                    switch (data[0])
                    {
                        case 0x26:
                            mStatus = mSourceNames[0];
                            break;
                        case 0x27:
                            mStatus = mSourceNames[1];
                            break;
                        case 0x28:
                            mStatus = mSourceNames[2];
                            break;
                        case 0x29:
                            mStatus = mSourceNames[3];
                            break;
                        case 0x2a:
                            mStatus = mSourceNames[4];
                            break;
                        case 0x47:
                            mStatus = mSourceNames[5];
                            break;
                        case 0x48:
                            mStatus = mSourceNames[6];
                            break;
                        case 0x49:
                            mStatus = mSourceNames[7];
                            break;
                        case 0x25:
                            mStatus = "OFF";
                            break;
                        default:
                            mStatus = "ON";
                            break;
                    }
                }

                base.SetState(errorLengte, data);
            }
            catch (Exception ex)
            {
            }
        }

        public override object Clone()
        {
            return new TTAudioZone(Name, Address.Centrale, Address.mNr, mSourceNames, UpdateToParent);
        }
    }
}
