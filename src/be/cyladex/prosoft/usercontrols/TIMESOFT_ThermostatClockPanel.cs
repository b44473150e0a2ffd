/*
 * Thermostat-style clock panel: a coloured bar whose height follows the temperature value of the
 * clock's output and whose width runs from the clock's time to the next clock's time, or to the
 * end of the day. UpdateAdjacentClocks, called on construction and whenever neighbours change,
 * decides whether the clock is first or last of its day, then UpdateClockPosition sets colour,
 * height and bounds. A first clock of the day spans from 00:00 and paints the time before its own
 * start in the previous clock's colour and height. SetLeft and SetRight let the day panel drag
 * edges without a full rebuild.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using be.cyladex.nbtfile.doip;
namespace be.cyladex.prosoft.usercontrols {
    #region TIMESOFT_ThermostatClockPanel
    public class TIMESOFT_ThermostatClockPanel : TIMESOFT_ClockPanel {
        private TTSensor mSensor;
        /// <summary>
        /// For a first clock of the day, the x of the clock's own start, measured from the panel's
        /// left edge; it stays -1 until set.
        /// </summary>
        private int mStartPos = -1;
        /// <summary>
        /// Own bar height minus the previous clock's bar height, used to line both parts up on the
        /// axis.
        /// </summary>
        private int mHeigtCorrection = 0;
        private Brush mPrevBruh = null;
        internal TTClockLine PrevClock { get; private set; }
        internal TTClockLine NextClock { get; private set; }
        private bool FirstClockOfDay { get; set; }
        private bool LastClockOfDay { get; set; }

        #region setup
        public TIMESOFT_ThermostatClockPanel(TTClockLine klok, int key, TTClockLine prevClock, TTClockLine nextClock, float interval, int hoogte, TTSensor sens, int dayofweek) {
            this.DoubleBuffered = true;
            this.BackColor = Color.Transparent;
            mClockPen = new Pen(Color.Black);
            mClock = klok;
            mKey = key;
            mSensor = sens;
            // mClock, mKey and mSensor must be set first, because the flags and bounds are
            // computed from them.
            this.UpdateAdjacentClocks(prevClock, nextClock, interval, hoogte, dayofweek);
        }

        private Brush GetBrushForClock(TTClockLine clock) {
            Brush br = null;
            switch (clock.mOutput.Act) {
                case 26:
                    br = new SolidBrush(Color.FromArgb(250, 195, 0)); //dag
                    break;
                case 25:
                    br = new SolidBrush(Color.FromArgb(0, 96, 170)); //nacht
                    break;
                case 93:
                    br = new SolidBrush(Color.FromArgb(100, 171, 37)); //standby
                    break;
                default:
                    br = new SolidBrush(Color.FromArgb(227, 31, 0)); //custom
                    break;
            }
            return br;
        }

        /// <summary>
        /// The starting value of 32 is overwritten in every branch. The default case joins Lvl as
        /// the low byte and mOpt as the high byte, divides by 10 with integer division, and
        /// subtracts 273. Example: Lvl 138 and mOpt 11 give (2816 + 138) / 10 - 273 = 22.
        /// </summary>
        private float GetTempForClock(TTClockLine clock, TTSensor sens) {
            float temp = 32;
            switch (clock.mOutput.Act) {
                case 26:
                    temp = sens.GetDay();
                    break;
                case 25:
                    temp = sens.GetNight();
                    break;
                case 93:
                    temp = sens.GetDay() - sens.GetStandby();
                    break;
                default:
                    temp = (clock.mOutput.Lvl | (clock.mOutput.mOpt << 8)) / 10 -273;
                    break; 
            }
            return temp;
        }

        protected override void DrawPanel(Graphics g, int x, int y) {
            this.SuspendLayout();
            g.TranslateTransform(x, y);
            // A normal clock fills the panel with a one-pixel gap on each side, so adjacent bars
            // stay apart.
            if (!FirstClockOfDay) {
                this.DrawClockRectangle(g, new Rectangle(1, 0, this.Width - 2, this.Height));
            } else {
                // Trims two pixels from the right edge, unless the bar runs to the end of the day.
                int offset = 2;
                if (LastClockOfDay)
                    offset = 0;
                
                // If the own bar is taller, the previous colour strip is pushed down by the
                // difference; if it is shorter, the own rectangle is pushed down instead, so both
                // end on the axis. A 3-pixel gap separates the strip from the own rectangle.
                if (mHeigtCorrection > 0) {
                    g.FillRectangle(mPrevBruh, new Rectangle(0, mHeigtCorrection, mStartPos - 2, this.Height - mHeigtCorrection));
                    this.DrawClockRectangle(g, new Rectangle(mStartPos + 1, 0, this.Width - mStartPos - offset, this.Height));
                } else {
                    g.FillRectangle(mPrevBruh, new Rectangle(0, 0, mStartPos - 2, this.Height));
                    this.DrawClockRectangle(g, new Rectangle(mStartPos + 1, - 1 * mHeigtCorrection, this.Width - mStartPos - offset, this.Height + mHeigtCorrection));
                }
            }
            
            g.TranslateTransform(-x, -y);
            this.ResumeLayout();
        }

        /// <summary>
        /// The selection border is shrunk by one pixel because DrawRectangle covers one pixel more
        /// than its size.
        /// </summary>
        private void DrawClockRectangle(Graphics g, Rectangle r) {
            g.FillRectangle(mClockBrush, r);
            if (this.Selected)
                g.DrawRectangle(mClockPen, new Rectangle(r.Location, new Size(r.Width - 1, r.Height - 1)));
        }

        /// <summary>
        /// Example with height 100 and temperature 20: halfway is 50, the bar height is 50 * 20 /
        /// 32 = 31 and the top is at y = 19, so the bar sits on the axis and a value of 32 fills
        /// the upper half.
        /// </summary>
        internal override void UpdateClockPosition(float interval, int hoogte) {
            float halfway = hoogte / 2;
            int xpos = this.CalculateXPos(interval);
            float temp = GetTempForClock(mClock, mSensor);
            mClockBrush = GetBrushForClock(mClock);
            hoogte = (int)(halfway * temp / 32);
            int rightMax = this.GetMaxXpos(interval);
            // The width reaches the next clock's x, or 24:00 for the last clock of the day.
            if (!this.LastClockOfDay)
                rightMax = this.CalculateXPos(interval, this.NextClock);
            int breedte = rightMax - xpos;
            // A first clock of the day starts the panel at 00:00, keeps its own start in
            // mStartPos, and takes the taller of its own and the previous clock's heights.
            if (FirstClockOfDay) {
                mStartPos = xpos - this.GetMinXPos(interval);
                xpos = this.GetMinXPos(interval);
                breedte = rightMax - xpos;
                mPrevBruh = GetBrushForClock(this.PrevClock);
                float prevTemp = GetTempForClock(this.PrevClock, mSensor);
                int prevhoogte = (int)(halfway * prevTemp / 32);
                this.mHeigtCorrection = hoogte - prevhoogte;
                hoogte = Math.Max(hoogte, prevhoogte);
            }

            int y = (int)(halfway - hoogte);

            this.Bounds = new Rectangle(xpos, y, breedte, hoogte);
            this.Visible = true;
        }

        /// <summary>
        /// With forMove, a hit is within a quarter interval either side of the clock's start, for
        /// example ±5 pixels at interval 20. Otherwise a first clock reports its own key right of
        /// its start and the previous clock's mAdres hash code left of it, since that strip shows
        /// the previous clock; exactly at the start gives 0.
        /// </summary>
        internal override int IsAtLocationX(float xpos, float interval, bool forMove) {
            if (forMove) {
                int positionX = this.Left;
                if (this.FirstClockOfDay)
                    positionX = this.mStartPos + GetMinXPos(interval);
                if (positionX - interval / 4 < xpos && positionX + interval / 4 > xpos) {
                    return this.mKey;
                }
            } else {
                if (this.FirstClockOfDay) {
                    if (this.mStartPos + GetMinXPos(interval) < xpos && xpos < this.Right)
                        return mKey;
                    else if (xpos < this.mStartPos + GetMinXPos(interval))
                        return this.PrevClock.mAdres.GetHashCode();
                } else
                    return base.IsAtLocationX(xpos, interval, forMove);
            }
            return 0;
        }

        /// <summary>
        /// Moves the start while the right edge stays put, since the width is computed from the old
        /// Left before Left changes. Example: Left 100, Width 50 and X 90 give Width 60 and Left
        /// 90, with the right edge still at 150. A first clock only moves mStartPos inside its
        /// panel.
        /// </summary>
        internal override void SetLeft(int X, float interval) {
            mRenderedImage = null;
            if (!FirstClockOfDay) {
                this.Width = this.Width + this.Left - X;
                this.Left = X;
            } else {
                mStartPos = X - GetMinXPos(interval);
                this.Refresh();
            }
        }

        /// <summary>
        /// Keeps Left and sets the width so the right edge lands on X.
        /// </summary>
        internal override void SetRight(int X, float interval) {
            mRenderedImage = null;
            this.Width = X - this.Left;
            this.Refresh();
        }

        /// <summary>
        /// A day edge has no neighbour to resize, because a first clock draws its previous clock's
        /// time inside its own panel.
        /// </summary>
        internal override TTClockLine GetPrevClockToRedraw() {
            if (FirstClockOfDay)
                return null;
            return PrevClock;
        }

        internal override TTClockLine GetNextClockToRedraw() {
            if (LastClockOfDay)
                return null;
            return NextClock;
        }

        /// <summary>
        /// A clock counts as first of the day when the clock before it sorts after it (the search
        /// wrapped from another day), is the clock itself, or does not run on dayofweek. Last of
        /// day is decided the same way from the next clock.
        /// </summary>
        internal void UpdateAdjacentClocks(TTClockLine prevClock, TTClockLine nextClock, float interval, int hoogte, int dayofweek) {
            mRenderedImage = null;
            PrevClock = prevClock;
            NextClock = nextClock;
            if ((prevClock != null && TTClockLine.sortClockOnTimeOfDay().Compare(mClock, prevClock) < 0) || prevClock == mClock || !prevClock.GetExecuteOnDay(dayofweek))
                FirstClockOfDay = true;
            else
                FirstClockOfDay = false;
            if ((nextClock != null && TTClockLine.sortClockOnTimeOfDay().Compare(nextClock, mClock) < 0) || nextClock == mClock || !nextClock.GetExecuteOnDay(dayofweek))
                LastClockOfDay = true;
            else
                LastClockOfDay = false;
            UpdateClockPosition(interval, hoogte);
        }
        #endregion setup
    }
    #endregion TIMESOFT_ThermostatClockPanel
}
