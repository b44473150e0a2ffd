/*
 * Base for the small panels that mark one clock on a day's 24-hour timeline. Subclasses place and
 * size themselves in UpdateClockPosition and paint in DrawPanel, while this class turns a clock's
 * time of day into an x position and caches the painted result. The same DrawPanel output is used
 * twice: once into the panel's own bitmap in OnPaint, and once into the parent day panel's buffer
 * through PaintToBitmap at the panel's Left and Top. Horizontal positions use
 * TIMESOFT_Day_Panel.mOffSet and the hour interval the day panel passes in, so both agree on where
 * 00:00 and 24:00 fall.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using be.cyladex.nbtfile.doip;
using be.cyladex.guitable.guitable;

namespace be.cyladex.prosoft.usercontrols {
    #region TIMESOFT_ClockPanel
    public abstract class TIMESOFT_ClockPanel : Panel, IRenderedControl {
        private bool mSelected = false;
        protected int mKey;
        /// <summary>
        /// Cached result of DrawPanel at (0,0). Any change that alters the look must set it to null
        /// so that the next OnPaint draws it again.
        /// </summary>
        protected Image mRenderedImage = null;
        protected Brush mClockBrush = Brushes.Black;
        protected Pen mClockPen = null;
        
        #region properties
        public int Key {
            get {
                return mKey;
            }
        }
        public bool Selected {
            get {
                return mSelected;
            }
            set {
                // Selection changes the drawn border, so the cached image is dropped before
                // repainting.
                mRenderedImage = null;
                mSelected = value;
                if (mSelected)
                {
                    // Raising the selected panel keeps it above any clock panels that overlap it.
                    this.BringToFront();
                }
                this.Refresh();
            }
        }

        public TTClockLine mClock { get; protected set; }
        /// <summary>
        /// Hides Control.Left so that, through this type, only subclasses can move the panel;
        /// reading it still returns the real position.
        /// </summary>
        public new int Left { 
            get {
                return base.Left; 
            } 
            protected set {
                base.Left = value;
            }
        }
        public bool mMoving { get; set; }
        #endregion properties
        #region methods
        protected int CalculateXPos(float interval) {
            return CalculateXPos(interval, mClock);
        }

        /// <summary>
        /// Maps the time of day linearly between GetMinXPos and GetMaxXpos, ignoring seconds.
        /// Example with mOffSet 10 and interval 19.6: min is 30 and max is 500, so 12:00 (720
        /// minutes) gives 720 * 470 / 1440 + 30 = 265.
        /// </summary>
        protected int CalculateXPos(float interval, TTClockLine clock) {
            float minX = GetMinXPos(interval);
            float maxX = GetMaxXpos(interval);
            float minutes = clock.Date.Hour * 60 + clock.Date.Minute;
            float pos = minutes * (maxX - minX) / 1440;
            pos += minX;
            return (int)Math.Round(pos,0);
        }

        /// <summary>
        /// x of 00:00, one interval in from the left margin.
        /// </summary>
        protected int GetMinXPos(float interval) {
            return  (int)Math.Round(TIMESOFT_Day_Panel.mOffSet + interval,0);
        }

        /// <summary>
        /// x of 24:00, 25 intervals from the margin, matching the hour ticks 0 to 24 that the day
        /// panel draws on slots 1 to 25.
        /// </summary>
        protected int GetMaxXpos(float interval) {
            return (int)Math.Round(TIMESOFT_Day_Panel.mOffSet + interval * 25,0);
        }

        /// <summary>
        /// Hit test on the panel's own horizontal span, with both ends excluded. 0 means no hit,
        /// which is why callers drop results of 0.
        /// </summary>
        internal virtual int IsAtLocationX(float xpos, float interval, bool forMove) {
            if (this.Left < xpos && this.Right > xpos)
                return mKey;
            else
                return 0;
        }

        protected abstract void DrawPanel(Graphics g, int x, int y);

        internal abstract void UpdateClockPosition(float interval, int hoogte);
        #endregion methods

        #region override
        /// <summary>
        /// Renders DrawPanel once into a bitmap of the current size and reuses it until
        /// mRenderedImage is cleared.
        /// </summary>
        protected override void  OnPaint(PaintEventArgs e) {
            OnPaintBackground(e);
            if (mRenderedImage == null) {
                mRenderedImage = new Bitmap(this.Width, this.Height);
                Graphics g = Graphics.FromImage(mRenderedImage);
                DrawPanel(g, 0, 0);
            }
            e.Graphics.DrawImage(mRenderedImage, 0, 0);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }


        /// <summary>
        /// Draws straight into the parent's graphics, offset by this panel's position;
        /// activeControl is not used here.
        /// </summary>
        public void PaintToBitmap(Graphics g, IRenderedControl activeControl) {
            DrawPanel(g, this.Left, this.Top);
        }
        
        public bool CheckPerformClickAtPoint(Point Screenpoint) {
            return false;
        }
        #endregion override

        internal virtual void SetLeft(int X, float interval) {
            this.Left = X;
        }

        /// <summary>
        /// Empty in the base class; only panels that can stretch to meet a neighbour override it.
        /// </summary>
        internal virtual void SetRight(int X, float interval) {

        }

        /// <summary>
        /// Null means no neighbouring clock needs resizing when this one moves; the base class
        /// never names one.
        /// </summary>
        internal virtual TTClockLine GetPrevClockToRedraw() {
            return null;
        }

        internal virtual TTClockLine GetNextClockToRedraw() {
            return null;
        }
    }

    #endregion TIMESOFT_ClockPanel
}
