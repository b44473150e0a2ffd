/*
 * Draws one day's 24-hour axis and hosts a child panel for each clock that runs on that date, in
 * either the classic look (mode 0) or the thermostat look (mode 1) chosen by the build call.
 * CreateClocks or CreateThermostatClocks rebuild all child panels from a keyed clock list.
 * UpdateClock, the SetSelectedClokPosition overloads and SetSelectedClock then keep single panels,
 * their neighbours and the selection in step as the user edits or drags. The axis and every
 * unselected clock are painted into one cached bitmap, which is regenerated when it is cleared or
 * the size changes. In thermostat mode each panel also needs its previous and next clock in time,
 * found through per-weekday lists sorted by time of day.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using be.cyladex.prosoft.forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.guitable.guitable;

namespace be.cyladex.prosoft.usercontrols {
    #region TIMESOFT_Day_Panel
    public class TIMESOFT_Day_Panel : RenderPanel {
        private FormMain mFormMain;
        /// <summary>
        /// Left and right margin, shared with the clock panels' position math.
        /// </summary>
        internal static float mOffSet = 10; //10 pixels
        private bool mWorkDay;
        private System.DateTime mDate;
        private SolidBrush mBackGroundBrush = new SolidBrush(SystemColors.ScrollBar);
        private Pen mClockPen = new Pen(Brushes.Black, 1f);
        /// <summary>
        /// Seven lists indexed by DayOfWeek (Sunday is 0), each sorted by time of day. They are
        /// only valid right after CreateClocksPerDay, because CreateThermostatClocks sets this back
        /// to null.
        /// </summary>
        private List<TTClockLine>[] mClocksPerDay = null;
        private SortedList<int, TTClockLine> mAllClocks = new SortedList<int, TTClockLine>();
        private SortedList<int, TIMESOFT_ClockPanel> mDrawnClocks = new SortedList<int, TIMESOFT_ClockPanel>();
        /// <summary>
        /// 0 draws classic clock panels; 1 draws thermostat panels whose widths depend on their
        /// neighbours.
        /// </summary>
        private int mPaintMode = 0;
        /// <summary>
        /// The selected panel is left out of the cached bitmap so that it paints on its own.
        /// </summary>
        private TIMESOFT_ClockPanel mSelectedClock = null;


        public TIMESOFT_Day_Panel() {
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// 0 marks a non-working day with a darker background. The flag also feeds OnDay the next
        /// time clocks are filtered, so it must be set before CreateClocks.
        /// </summary>
        public void  SetWorkday(int val) {
            if (val == 0) {
                mBackGroundBrush = new SolidBrush(System.Drawing.SystemColors.GrayText);
                mWorkDay = false;
            } else {
                mBackGroundBrush = new SolidBrush(System.Drawing.SystemColors.ScrollBar);
                mWorkDay = true;
            }
            mRenderedImage = null;
        }

        internal void setFormMain(FormMain formMain) {
            this.mFormMain = formMain;
        }

        public void SetDate(DateTime date) {
            mDate = date;
        }

        #region  override
        protected override void  OnPaint(PaintEventArgs e) {
            OnPaintBackground(e);
            Graphics g = e.Graphics;
            
            // Rebuilds the buffer when it is missing or was made for another size, such as after a
            // resize.
            if (mRenderedImage == null || mRenderedImage.Width != this.Width || mRenderedImage.Height != this.Height)
                PaintToBitmap(null, false);
            
            if (mRenderedImage != null)
                g.DrawImageUnscaled(mRenderedImage, 0, 0);
        }

        protected override void OnPaintBackground(PaintEventArgs e) {
            base.OnPaintBackground(e);
        }

        /// <summary>
        /// Recreates the whole buffer in order: background, axis, hour ticks, labels, then every
        /// child clock except sender and the selected one. With refresh set it also repaints the
        /// control.
        /// </summary>
        public override void PaintToBitmap(IRenderedControl sender, bool refresh) {
            if (mRenderedImage != null) mRenderedImage.Dispose();
            mRenderedImage = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(mRenderedImage);

            //Fill background
            g.FillRectangle(mBackGroundBrush, new Rectangle(0, 0, this.Width, this.Height));
            // draw the horizontal axis
            try {
                // The height is halved with integer division; the axis and all clocks are placed
                // relative to this line.
                float center = this.Height/2;
                g.DrawLine(mClockPen, mOffSet, center, this.Width - mOffSet, center);

                // hours
                float interval = GetInterval();
                // Hour i (0 to 24) sits at mOffSet + interval * (i + 1). Midnight and noon get the
                // longest ticks (Height/6), 06:00 and 18:00 medium ones (Height/8), and other
                // hours Height/12, all with integer division.
                for (int i = 0; i < 25; i++) {
                    int mul;
                    if (i == 0 || i == 12 || i == 24 ) {
                        mul = 6;
                    } else if (i == 6 || i == 18) {
                        mul = 8;
                    } else {
                        mul = 12;
                    }
                    // Thermostat mode draws ticks only below the axis, where the thermostat bars,
                    // which end at the axis, do not cover them.
                    if(mPaintMode == 1)
                        g.DrawLine(mClockPen, mOffSet + interval * (i + 1), center + this.Height / mul, mOffSet + interval * (i + 1), center);
                    else
                        g.DrawLine(mClockPen, mOffSet + interval * (i + 1), center + this.Height / mul, mOffSet + interval * (i + 1), center - this.Height / mul);
                }
                // text
                Font printfont = new Font("Courier", 8);
                // Each label is centred on its tick by shifting it left by half its measured
                // width, and is placed a quarter of the height below the axis.
                float shiftText = g.MeasureString("00:00", printfont).Width / 2;
                g.DrawString("00:00", printfont, Brushes.Black, mOffSet + interval - shiftText, center + this.Height / 4);
                shiftText = g.MeasureString("06:00", printfont).Width / 2;
                g.DrawString("06:00", printfont, Brushes.Black, mOffSet + interval * 7 - shiftText, center + this.Height / 4);
                shiftText = g.MeasureString("12:00", printfont).Width / 2;
                g.DrawString("12:00", printfont, Brushes.Black, mOffSet + interval * 13 - shiftText, center + this.Height / 4);
                shiftText = g.MeasureString("18:00", printfont).Width / 2;
                g.DrawString("18:00", printfont, Brushes.Black, mOffSet + interval * 19 - shiftText, center + this.Height / 4);
                shiftText = g.MeasureString("23:59", printfont).Width / 2;
                g.DrawString("23:59", printfont, Brushes.Black, mOffSet + interval * 25 - shiftText, center + this.Height / 4);
            } catch (Exception) {
            }
            
            //Draw Controls on buffer
            foreach (Control c in this.Controls) {
                // Skips the selected clock and the control that asked for the redraw. Every child
                // must implement IRenderedControl, or the cast throws.
                if (c != sender && !c.Equals(mSelectedClock)) {
                    ((IRenderedControl)c).PaintToBitmap(g, sender);
                }
            }

            if (refresh)
                this.Refresh();
        }
        #endregion override

        /// <summary>
        /// Splits the width between the margins into 26 slots: 24 between the first and last hour
        /// tick, plus one on each side. Example: a width of 530 gives (530 - 20) / 26 = 19.6
        /// pixels.
        /// </summary>
        internal float GetInterval() {
            return (this.Width - 2 * mOffSet) / 26;
        }

        #region clocks
        internal void CreateClocks(SortedList<int, TTClockLine> clocks, bool[] ShowTabel) {
            CreateClocks(clocks, ShowTabel, 0);
        }

        /// <summary>
        /// Per-day lists are built from the same clocks first, because thermostat panels ask for
        /// their neighbours while they are being created. Only clock lists 1 and 2 are shown.
        /// </summary>
        internal void CreateThermostatClocks(SortedList<int, TTClockLine> clocks) {
            CreateClocksPerDay(clocks);
            CreateClocks(clocks, new bool[] { false, true, true, false, false }, 1);
            mClocksPerDay = null; // reset clocksperday because the table does not need to be updated when the thermostat clocks change.
        }

        private void CreateClocksPerDay() {
            CreateClocksPerDay(mAllClocks);
        }

        /// <summary>
        /// A clock goes into every weekday list for which GetExecuteOnDay is true, so one clock can
        /// appear in up to seven lists.
        /// </summary>
        private void CreateClocksPerDay(SortedList<int, TTClockLine> clocks) {
            mClocksPerDay = new List<TTClockLine>[7];
            for (int i = 0; i < 7; i++) {
                mClocksPerDay[i] = new List<TTClockLine>();
                foreach (TTClockLine clock in clocks.Values) {
                    if (clock.GetExecuteOnDay(i)) {
                        mClocksPerDay[i].Add(clock);
                    }
                }
            }
            foreach (List<TTClockLine> daylist in mClocksPerDay) {
                daylist.Sort(TTClockLine.sortClockOnTimeOfDay());
            }
        }

        /// <summary>
        /// Full rebuild: drops every child panel, the selection and the buffer, then adds a panel,
        /// in key order, for each clock that passes ClockMustBeDrawn.
        /// </summary>
        private void CreateClocks(SortedList<int, TTClockLine> clocks, bool[] ShowTabel, int paintMode) {
            mPaintMode = paintMode;
            mAllClocks = clocks;
            this.Controls.Clear();
            mDrawnClocks.Clear();
            mRenderedImage = null;
            mSelectedClock = null;
            foreach (KeyValuePair<int, TTClockLine> clock in clocks) {
                if (ClockMustBeDrawn(clock.Value, ShowTabel))
                    DrawClock(clock.Value, clock.Key);
            }
            this.Refresh();
        }

        /// <summary>
        /// A clock is drawn when it runs on this panel's date (given the workday flag) and its
        /// ClockList is switched on in ShowTabel. An index outside ShowTabel, or any other
        /// exception, counts as not drawn.
        /// </summary>
        private bool ClockMustBeDrawn(TTClockLine clock, bool[] ShowTabel) {
            try {
                if (clock.OnDay(this.mDate, this.mWorkDay) && ShowTabel[clock.ClockList]) {
                    return true;
                }
            } catch (Exception) {
            }
            return false;
        }

        /// <summary>
        /// Adds the child panel and records it under key. SortedList.Add throws on a duplicate key,
        /// which callers avoid either by clearing first or by checking mDrawnClocks.
        /// </summary>
        private void DrawClock(TTClockLine klok, int key) {
            TIMESOFT_ClockPanel clock = null;
            if (mPaintMode == 0)
                clock = new TIMESOFT_ClassicClockPanel(klok, key, GetInterval(),this.Height);
            else {
                // A thermostat panel needs the sensor behind the clock's output address to find
                // its temperatures.
                int invoer = klok.mOutput.GetTTAdres().GetBasicHashCode();
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.ContainsKey(invoer)) // als de sensor waarop de klok gelinkt is niet bestaat, klok niet weergeven
                    clock = new TIMESOFT_ThermostatClockPanel (klok, key, this.GetPreviousClock(klok), this.GetNextClock(klok), GetInterval(), this.Height, WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors[invoer], (int)this.mDate.DayOfWeek);
                else
                    return;
            }
            this.Controls.Add(clock);
            mDrawnClocks.Add(key, clock);
        }

        /// <summary>
        /// The neighbour before klok in time is the previous entry in today's list, or else the
        /// last clock of the nearest earlier weekday that has any. Example: a clock that is first
        /// on Monday, with no Sunday clocks, returns Saturday's last clock. If only today has
        /// clocks, the walk wraps back to today, and a lone clock gets itself. Requires
        /// mClocksPerDay to be built.
        /// </summary>
        private TTClockLine GetPreviousClock(TTClockLine klok) {
            int dayofweek = (int)this.mDate.DayOfWeek;
            int index = mClocksPerDay[dayofweek].IndexOf(klok);
            if (index > 0)
                return mClocksPerDay[dayofweek][index-1];
            while(true) { 
                dayofweek = GetPreviousDayOfWeek(dayofweek);
                if (mClocksPerDay[dayofweek].Count > 0) {
                    break;
                }
            }
            return mClocksPerDay[dayofweek][mClocksPerDay[dayofweek].Count-1];
        }

        /// <summary>
        /// Sunday (0) wraps to Saturday (6).
        /// </summary>
        private int GetPreviousDayOfWeek(int dayofweek) {
            if (dayofweek > 0)
                return dayofweek - 1;
            else
                return 6;
        }

        /// <summary>
        /// Mirror of GetPreviousClock: the next entry today, or else the first clock of the nearest
        /// later weekday that has clocks, with Saturday wrapping to Sunday.
        /// </summary>
        private TTClockLine GetNextClock(TTClockLine klok) {
            int dayofweek = (int)this.mDate.DayOfWeek;
            int index = mClocksPerDay[dayofweek].IndexOf(klok);
            if (index < mClocksPerDay[dayofweek].Count -1)
                return mClocksPerDay[dayofweek][index + 1];
            while(true) { 
                dayofweek = GetNextDayOfWeek(dayofweek);
                if (mClocksPerDay[dayofweek].Count > 0) {
                    break;
                }
            }
            return mClocksPerDay[dayofweek][0];
        }

        private int GetNextDayOfWeek(int dayofweek) {
            if (dayofweek < 6)
                return dayofweek + 1;
            else
                return 0;
        }

        #region ClockSelector

        internal float GetSelectedClockWidth() {
            if (mSelectedClock != null)
                return mSelectedClock.Width;
            else
                return 0;
        }

        /// <summary>
        /// Brings one clock's panel in line with its edited data. It removes the panel if the clock
        /// no longer passes ClockMustBeDrawn, adds one if it now does, and otherwise repositions
        /// it; the clock is then selected by key.
        /// </summary>
        internal void UpdateClock(int key, bool[] ShowTabel) {
            //if clock does not exist any more ==> leave.
            if (!mAllClocks.ContainsKey(key))
                return;

            bool mustbedrawn = this.ClockMustBeDrawn(mAllClocks[key], ShowTabel);
            //The clock might already been drawm, we need to update it.
            if (mDrawnClocks.ContainsKey(key)) {
                //does the clock still need to be drawn? => update placement of clock and clock itseld
                if (mustbedrawn) {
                    if (mPaintMode == 1) { // if the clock was moved backwards, other clocks should be recalculated => recreate all clocks.
                        // The crossing check uses the currently selected panel's neighbours. If
                        // the new time passed one of them, every panel's neighbours are
                        // recomputed.
                        if (OtherClocksNeedRedrawing(mDrawnClocks[key].mClock.Date))
                            this.UpdateAdjacentClocks();
                        else {
                            mDrawnClocks[key].UpdateClockPosition(GetInterval(), this.Height);
                            // Otherwise only this panel moves, and the panel before it on the same
                            // day is stretched so its right edge meets this one's new left edge.
                            // That previous clock must itself be drawn under its mAdres hash code.
                            TTClockLine prevClock = mDrawnClocks[key].GetPrevClockToRedraw();
                            if (prevClock != null) {
                                mRenderedImage = null;
                                mDrawnClocks[prevClock.mAdres.GetHashCode()].SetRight(mDrawnClocks[key].Left, GetInterval());
                                this.Refresh();
                            }
                        }
                    }
                    else
                        mDrawnClocks[key].UpdateClockPosition(GetInterval(), this.Height);
                } else {
                    // The clock no longer applies to this date or list, so its panel is taken
                    // away.
                    this.Controls.Remove(mDrawnClocks[key]);
                    mDrawnClocks.Remove(key);
                }
            //The clock is not yet drawn, we need to draw it if it has to be drawn now.
            } else {
                if (mustbedrawn) {
                    // Per-day lists are rebuilt so that the new thermostat panel can find its
                    // neighbours.
                    if (mPaintMode == 1)
                        this.CreateClocksPerDay();
                    DrawClock(mAllClocks[key], key);
                }
            }
            // Selecting a key that has no panel leaves nothing selected.
            SetSelectedClock(key);
        }

        internal void SetSelectedClockMoving(bool moving) {
            if (mSelectedClock != null) {
                mSelectedClock.mMoving = moving;
            }
        }

        /// <summary>
        /// Returns the keys of all panels hit at xpos, in key order; several panels can overlap.
        /// forMove makes thermostat panels test only their start edge.
        /// </summary>
        internal List<int> GetClocksAtX(float xpos, bool forMove) {
            List<int> clocks = new List<int>();

            foreach (TIMESOFT_ClockPanel clock in mDrawnClocks.Values) {
                int result = clock.IsAtLocationX(xpos, GetInterval(), forMove);
                if (result != 0)
                    clocks.Add(result);
            }

            return clocks;
        }

        /// <summary>
        /// Classic mode only: moves the selected panel directly.
        /// </summary>
        internal void SetSelectedClokPosition(int X) {
            if (mSelectedClock != null && mPaintMode != 1) {
                mSelectedClock.SetLeft(X, GetInterval());
            }
        }

        /// <summary>
        /// Thermostat mode only. If dt moves the clock past a neighbour, the time is written to the
        /// clock in the workspace table, RecalToPast is called on it, and all panels are rebuilt
        /// around the new order. Otherwise the panel's left edge moves to X and the previous panel
        /// is stretched to meet it.
        /// </summary>
        internal void SetSelectedClokPosition(DateTime dt, int X) {
            if (mSelectedClock != null && mPaintMode == 1) {
                if (this.OtherClocksNeedRedrawing(dt)) {
                    WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[mSelectedClock.Key].Date = dt;
                    WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[mSelectedClock.Key].RecalToPast();
                    this.UpdateAdjacentClocks();
                } else {
                    TTClockLine prevClock = mSelectedClock.GetPrevClockToRedraw();
                    mSelectedClock.SetLeft(X, GetInterval());
                    if (prevClock != null) {
                        mRenderedImage = null;
                        mDrawnClocks[prevClock.mAdres.GetHashCode()].SetRight(X, GetInterval());
                        this.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// The old panel's Selected setter clears its own image. The buffer is cleared too, so that
        /// the old panel is drawn into it again and the new one is left out.
        /// </summary>
        internal void SetSelectedClock(int key) {
            if (mSelectedClock != null)
                mSelectedClock.Selected = false;
            mSelectedClock = null;
            if(mDrawnClocks.ContainsKey(key)) {
                mSelectedClock = mDrawnClocks[key];
                mSelectedClock.Selected = true;
            }
            mRenderedImage = null;
            this.Refresh();
        }
        
        internal bool SelectedClockVisible() {
            return mSelectedClock != null;
        }

        /// <summary>
        /// True when dt's time of day lies before the previous clock or after the next clock of the
        /// selected panel. Example: with neighbours at 07:00 and 22:00, a dt of 06:30 gives true.
        /// Neighbours across a day edge are null and are not checked.
        /// </summary>
        private bool OtherClocksNeedRedrawing(DateTime dt) {
            if(mSelectedClock != null && mPaintMode == 1) {
                TTClockLine prevClock = mSelectedClock.GetPrevClockToRedraw();
                if (prevClock != null)
                    if (prevClock.Date.TimeOfDay > dt.TimeOfDay)
                        return true;
                TTClockLine nextClock = mSelectedClock.GetNextClockToRedraw();
                if (nextClock != null)
                    if (nextClock.Date.TimeOfDay < dt.TimeOfDay)
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Every child is cast to a thermostat panel, which holds because mode 1 builds only those.
        /// Each panel gets fresh neighbours, first and last flags, and bounds.
        /// </summary>
        private void UpdateAdjacentClocks() {
            if (mPaintMode == 1) {
                this.CreateClocksPerDay();
                foreach (TIMESOFT_ThermostatClockPanel clockpanel in this.Controls) {
                    clockpanel.UpdateAdjacentClocks(this.GetPreviousClock(clockpanel.mClock), this.GetNextClock(clockpanel.mClock), this.GetInterval(), this.Height, (int)this.mDate.DayOfWeek);
                }
            }
        }
        #endregion ClockSelector
        #endregion clocks
    }
    #endregion TIMESOFT_Day_Panel
}
