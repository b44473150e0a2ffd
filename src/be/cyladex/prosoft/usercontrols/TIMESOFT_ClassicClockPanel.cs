/*
 * Shows one clock entry as a small picture panel on a time line, with a triangle marker under the
 * picture that points down at the entry's position. The constructor picks the picture from the
 * clock's repeat interval, or else from its output function, action and level. It also picks a
 * colour from the clock list and places the panel so its bottom edge sits at half the given
 * height, centred on the x position from CalculateXPos. DrawPanel paints the picture and the
 * marker, and UpdateClockPosition later moves the panel sideways only.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile;
using be.cyladex.resources.Resources;
using be.cyladex.irtable.irtable;
using be.cyladex.prosoft.Extensions;
using be.cyladex.prosoft.usercontrols;
using System.Device.Location;

namespace be.cyladex.prosoft.usercontrols
{
    public class TIMESOFT_ClassicClockPanel : TIMESOFT_ClockPanel
    {
        /// <summary>
        /// Pictures are looked up by name in the Pictures resources of the assembly that holds
        /// ProsoftNames.
        /// </summary>
        ResourceManager RsmPic = new ResourceManager("be.cyladex.resources.Resources.Pictures", typeof(ProsoftNames).Assembly);
        private Image mImage = null;
        /// <summary>
        /// Height in pixels of the marker triangle under the picture; the constructor sets it to at
        /// most 8 and DrawPanel uses it.
        /// </summary>
        private float DriehoekHeight = 0;
        public TIMESOFT_ClassicClockPanel(TTClockLine klok, int key, float interval, int hoogte)
            : base()
        {
            this.DoubleBuffered = true;
            this.BackColor = Color.Transparent;
            mClock = klok;
            mKey = key;

            // hoogte / 2 is integer division done before the float conversion, so a hoogte of 41
            // gives 20.
            float hoog = hoogte / 2;
            float x = CalculateXPos(interval);
            mImage = null;
            // A repeat interval of 1 or 2 takes precedence over any output-based picture.
            if (klok.repInterval == 2 || klok.repInterval == 1)
            {
                mImage = (Image)RsmPic.GetObject("MultiFlags");
            }
            else
            {
                switch (klok.mOutput.mFnc)
                {
                    case 54:
                        mImage = (Image)RsmPic.GetObject("1121MSG");
                        break;
                    case 51:
                        mImage = (Image)RsmPic.GetObject("1121BEEP");
                        break;
                    case 20:
                    case 65:
                        switch (klok.mOutput.Act)
                        {
                            case 25:
                                mImage = (Image)RsmPic.GetObject("1121MAAN");
                                break;
                            case 24:
                                mImage = (Image)RsmPic.GetObject("1121VRIES");
                                break;
                            case 26:
                                mImage = (Image)RsmPic.GetObject("1121ZON");
                                break;
                            case 93:
                                mImage = (Image)RsmPic.GetObject("1121TEMP");
                                break;
                            default:
                                mImage = (Image)RsmPic.GetObject("1121TEMP");
                                break;
                        }
                        break;
                    case 31:
                    case 66:
                        mImage = (Image)RsmPic.GetObject("1121SPEAKER");
                        break;
                    // Any other function shows an off picture when the output level is zero and an
                    // on picture otherwise.
                    default:
                        if (klok.mOutput.Lvl == 0)
                            mImage = (Image)RsmPic.GetObject("1121OFF");
                        else
                            mImage = (Image)RsmPic.GetObject("1121ON");
                        break;
                }
            }
            // Clock lists outside 1 to 4 fall back to black.
            switch (mClock.ClockList)
            {
                case 1:
                    mClockBrush = Brushes.Red;
                    break;
                case 2:
                    mClockBrush = Brushes.Blue;
                    break;
                case 3:
                    mClockBrush = Brushes.Green;
                    break;
                case 4:
                    mClockBrush = Brushes.Yellow;
                    break;
                default:
                    mClockBrush = Brushes.Black;
                    break;
            }
            mClockPen = new Pen(mClockBrush);
            // The triangle takes the space left between the picture and the half-height line,
            // capped at 8: with hoog 40 and a 24-pixel-high picture, 16 is capped to 8.
            DriehoekHeight = hoog - mImage.Height;
            if (DriehoekHeight > 8)
                DriehoekHeight = 8;
            // With a 24 by 24 picture, hoog 40 and x 100, the bounds are left 88, top 8, height
            // 32, so the bottom edge lands exactly at 40.
            this.Bounds = new Rectangle((int)(x - (mImage.Width / 2)), (int)(hoog - mImage.Height - DriehoekHeight), mImage.Width, (int)(mImage.Height + DriehoekHeight));
            this.Visible = true;
        }

        protected override void DrawPanel(Graphics g, int x, int y)
        {
            // Drawing is shifted to panel coordinates and shifted back at the end, leaving the
            // caller's Graphics transform unchanged.
            g.TranslateTransform(x, y);
            g.DrawImage(mImage, 0, 0);
            // The tip is at the bottom centre and the base is as wide as the triangle is tall; it
            // is filled in the clock colour when selected, otherwise outlined with the pen.
            if (Selected) g.FillPolygon(mClockBrush, new PointF[] { new PointF(this.Width / 2, Height), new PointF(Width / 2 + DriehoekHeight / 2, Height - DriehoekHeight), new PointF(this.Width / 2 - DriehoekHeight / 2, Height - DriehoekHeight), new PointF(this.Width / 2, Height) });
            else g.DrawLines(mClockPen, new PointF[] { new PointF(this.Width / 2, Height), new PointF(Width / 2 + DriehoekHeight / 2, Height - DriehoekHeight), new PointF(this.Width / 2 - DriehoekHeight / 2, Height - DriehoekHeight), new PointF(this.Width / 2, Height) });
            g.TranslateTransform(-x, -y);
        }

        /// <summary>
        /// Only Left changes, with the same centring as the constructor; top and size keep their
        /// constructor values.
        /// </summary>
        internal override void UpdateClockPosition(float interval, int hoogte)
        {
            float x = CalculateXPos(interval);
            if (mImage != null)
                x -= (mImage.Width / 2);
            this.Left = (int)x;
        }
    }
}
