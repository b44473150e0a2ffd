/*
 * Models one scheduled clock entry. Each entry has a start Date, one output function set, a repeat
 * interval code with a step count (repCount), a list number and a seven-bit weekday mask. OnDay
 * answers whether the clock fires on a given day by stepping a copy of Date forward through the
 * interval. RecalToPast and RecalToFuture move the stored Date so it lines up with a given week.
 * The interval code and list number drive the branching in the schedule, text and recalculation
 * methods, and the ClockList setter resets the interval when the list changes. MakeNodeText
 * renders the entry for tree nodes and for printing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using be.cyladex.nbtbase.classes;
using be.cyladex.print.print;
using be.cyladex.nbtfile.usercontrols;
using System.Resources;
using be.cyladex.resources.Resources;
namespace be.cyladex.nbtfile.doip
{
    public class TTClockLine : TTDevice, IPrintable, IComparable
    {

        // Methods
        public TTClockLine(DateTime dt, TTFncSet fs, int rc, int ri, int lijst, byte days, byte cen, short nr, bool allowUserChanges, string name) : base(("Clock " + cen.ToString() + ", " + nr.ToString()), new TTAdres(cen, 0x45, nr))
        {
            this.Date = dt;
            this.mOutput = fs;
            this.repCount = rc;
            this.repInterval = ri;
            this.mLijst = lijst;
            this.mDays = days;
            this.AllowUserChanges = allowUserChanges;
            // Name is assigned only when user changes are allowed; otherwise the name built by the
            // base constructor stays.
            if (this.AllowUserChanges)
            {
                this.Name = name;
            }
        }

        /// <summary>
        /// Default clock: the next whole hour, repeating every day.
        /// </summary>
        public TTClockLine(int lijst, byte cen, short nr) : base(("Clock " + cen.ToString() + ", " + nr.ToString()), new TTAdres(cen, 0x45, nr))
        {
            this.Date = DateTime.Now;
            // Example: at 14:37:22 the subtraction gives 14:00:22 and the next step 15:00:22;
            // seconds and milliseconds are kept.
            this.Date = this.Date.Subtract(new TimeSpan(0, this.Date.Minute, 0));
            this.Date = this.Date.Add(new TimeSpan(1, 0, 0));
            this.mOutput = new TTFncSet();
            this.repCount = 1;
            this.repInterval = 3;
            // Goes through the ClockList setter, which does nothing when lijst is 0 (the field's
            // default); any other value re-applies interval 3 and, for lists 1 and 2, repCount 1.
            this.ClockList = lijst;
        }

        public TTClockLine(int lijst, DateTime dt, byte cen, short nr) : base(("Clock " + cen.ToString() + ", " + nr.ToString()), new TTAdres(cen, 0x45, nr))
        {
            this.Date = dt;
            this.mOutput = new TTFncSet();
            this.repCount = 1;
            // repInterval is not set here, so it stays 0 (a one-off date) when lijst is 0; any
            // other lijst makes the ClockList setter set it to 3.
            this.ClockList = lijst;
        }

        /// <summary>
        /// Replaces the weekday mask only when it exactly equals daysOld, and returns whether it
        /// did; a mask that only partly matches is left alone.
        /// </summary>
        public bool CheckReplaceDays(byte daysOld, byte daysNew)
        {
            if (daysOld == this.mDays)
            {
                this.mDays = daysNew;
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the two weekday masks share at least one bit, that is, both clocks run on some
        /// common weekday.
        /// </summary>
        public bool ExcuteDaysOverlapWithClock(TTClockLine clock)
        {
            return ((this.mDays & clock.mDays) != 0);
        }

        /// <summary>
        /// Tests day numbers 0 to 6 in that order and indexes the day-name array with the same
        /// number, giving text such as "(A, B)"; an empty mask yields an empty string rather than
        /// "()".
        /// </summary>
        private string GetDaysString()
        {
            string[] dayNames = TTScreenSaver.GetDayNames();
            string days = "";
            short day = 0;
            while (day <= 6)
            {
                if (this.GetExecuteOnDay(day))
                {
                    if (days.Length > 0)
                    {
                        days = days + ", ";
                    }
                    days = days + dayNames[day];
                }
                day = (short)(day + 1);
            }
            if (days.Length > 0)
            {
                return ("(" + days + ")");
            }
            return "";
        }

        /// <summary>
        /// dayofweek uses DayOfWeek numbering (0 Sunday to 6 Saturday), as OnDay passes
        /// (int)pbDay.DayOfWeek.
        /// </summary>
        public bool GetExecuteOnDay(int dayofweek)
        {
            return ((this.mDays & (1 << GetIndexForDayOfWeek(dayofweek))) != 0);
        }

        /// <summary>
        /// Maps DayOfWeek numbers to mask bits: Monday is bit 0 through Saturday bit 5, and Sunday
        /// is bit 6. For example, a mask of 0x41 means Monday and Sunday. Any value outside 0 to 6
        /// falls back to bit 0, the Monday bit.
        /// </summary>
        public static int GetIndexForDayOfWeek(int dayofweek)
        {
            if (dayofweek == 1)
            {
                return 0;
            }
            if (dayofweek == 2)
            {
                return 1;
            }
            if (dayofweek == 3)
            {
                return 2;
            }
            if (dayofweek == 4)
            {
                return 3;
            }
            if (dayofweek == 5)
            {
                return 4;
            }
            if (dayofweek == 6)
            {
                return 5;
            }
            if (dayofweek == 0)
            {
                return 6;
            }
            return 0;
        }

        internal byte GetDays()
        {
            return this.mDays;
        }

        /// <summary>
        /// Day-based intervals (3, 6, 7) count as daily only with a step of one. Minute and hour
        /// intervals (1, 2) always count, whatever their step. Every other interval does not count.
        /// </summary>
        public bool IsDailyClock()
        {
            if (((this.repInterval == 3) || (this.repInterval == 6)) || (this.repInterval == 7))
            {
                if (this.repCount == 1)
                {
                    return true;
                }
                return false;
            }
            if ((this.repInterval == 1) || (this.repInterval == 2))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Orders first by interval code, then by full Date for one-off clocks. Repeating clocks
        /// with equal interval are ordered by repCount, then time of day, then calendar date. Two
        /// identical clocks both report true, so this is a greater-or-equal test.
        /// </summary>
        public bool IsLaterClock(TTClockLine klok)
        {
            if (this.repInterval > klok.repInterval)
            {
                return true;
            }
            if (this.repInterval < klok.repInterval)
            {
                return false;
            }
            if (this.repInterval == 0)
            {
                if (this.Date > klok.Date)
                {
                    return true;
                }
                return false;
            }
            if (this.repCount > klok.repCount)
            {
                return true;
            }
            if (this.repCount < klok.repCount)
            {
                return false;
            }
            if (this.Date.TimeOfDay > klok.Date.TimeOfDay)
            {
                return true;
            }
            if (this.Date.TimeOfDay < klok.Date.TimeOfDay)
            {
                return false;
            }
            if (this.Date.Date >= klok.Date.Date)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the clock fires more than once a day: a minute step below 0x5A0 (1440, the
        /// minutes in a day) or an hour step below 0x18 (24).
        /// </summary>
        public bool IsMultipleClock()
        {
            if (this.repInterval == 1 && this.repCount < 0x5A0)
            {
                return true;
            }
            if (this.repInterval == 2 && this.repCount < 0x18)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only outputs with function code 20 are looked up. The device at the output address must
        /// be a TTSensor or null, since the explicit cast throws for any other device type. A
        /// missing output or device gives false.
        /// </summary>
        public bool IsTempSensorClock(DoipTable tabel)
        {
            bool isTempSensor = false;            
            if (this.mOutput != null)
            {
                if (this.mOutput.mFnc == 20)
                {
                    TTSensor device = (TTSensor)tabel.GetDevice(this.mOutput.GetTTAdres());
                    if (device != null)
                    {
                        isTempSensor = device.IsTemperatureSensor();
                    }
                }
            }
            return isTempSensor;
        }
            
        /// <summary>
        /// Requires list 1 or 2, a temperature-sensor output and one of the thermostat action
        /// codes.
        /// </summary>
        public bool IsThermoStatClock(DoipTable tabel)
        {
            return ((this.ClockList == 2 || this.ClockList == 1) && (this.IsTempSensorClock(tabel) && this.IsThermoStatActionClock()));
        }

        /// <summary>
        /// True only for the four action codes listed below; a null output counts as no match.
        /// </summary>
        private bool IsThermoStatActionClock()
        {
            if (this.mOutput != null)
            {
                int mAct = (int)this.mOutput.Act;
                if ((((mAct == 0x19)) || (mAct == 0x1a)) || (mAct == 0x57) || (mAct == 0x5d))
                {
                    return true;
                }
            }
            return false;
        }
            
        /// <summary>
        /// Ignores the list and function code, matching only the output address and action code;
        /// mOutput must be non-null here because it is used without a check.
        /// </summary>
        public bool IsThermoStatForSensor(TTAdres adr)
        {
            return (this.mOutput.GetTTAdres().Equals(adr) && this.IsThermoStatActionClock());
        }

        public string MakeNodeText(DoipTable tabel)
        {
            return this.MakeNodeText(tabel, false);
        }

        /// <summary>
        /// Builds a base text from the padded short time, the function short name, the table's
        /// description of the output, any non-blank option string and the level string, then
        /// decorates it by interval. One-off, monthly, yearly, minute and hour clocks get the short
        /// date in front. A repeat count above 1 adds a localized repetition phrase. With
        /// showdaily, a step of 1 adds Daily, Monthly or Yearly. Intervals 6 and 7 and unknown
        /// codes return the base text unchanged.
        /// </summary>
        public string MakeNodeText(DoipTable tabel, bool showdaily)
        {
            FncSelector selector = new FncSelector();
            selector.setTables(tabel);
            ResourceManager s = new ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(ProsoftNames).Assembly);
            // PadLeft(5) right-aligns short times such as 9:05 so they line up with 10:30.
            string nodeText = this.Date.ToShortTimeString().PadLeft(5, ' ') + " ";
            nodeText = nodeText + new ShortNames().FncShort[(int)this.mOutput.mFnc] + " ";
            nodeText = nodeText + tabel.MakeString(this.mOutput.mFnc, this.mOutput.Load, this.mOutput.Centrale) + " ";
            // The option and level strings read below come from this selector, so the function set
            // must be given to it first.
            selector.setFncSet(this.mOutput, -1);
            string optionString = selector.GetOptionString();
            if (!((optionString.Trim().Equals("")))) {nodeText = nodeText + optionString + " ";}
            nodeText += selector.GetLevelString();
            int repInterval = this.repInterval;
            if (0 == repInterval)
            {
                nodeText = this.Date.ToShortDateString() + " " + nodeText;
                return nodeText;
            }
            if (3 == repInterval)
            {
                // For lists 1 and 2 the weekday list replaces any repeat wording, matching OnDay,
                // which schedules those lists by the mask instead of repCount.
                if (this.ClockList == 2 || this.ClockList == 1)
                {nodeText += this.GetDaysString();}
                else if (this.repCount > 1)
                {nodeText = Date.ToShortDateString() + " " + nodeText + " " + string.Format(s.GetString("REP_X_DAYS"), repCount);}
                else if (showdaily)
                {nodeText = nodeText + ", " + s.GetString("Daily");}
                return nodeText;
            }

            // Weekly clocks are shown as the weekday name of Date, the localized repeat-weeks
            // phrase with repCount, then the base text.
            if (repInterval == 4)
            {
                string dayName = "";
                DayOfWeek dayOfWeek = this.Date.DayOfWeek;
                if (dayOfWeek == DayOfWeek.Monday)
                {
                    dayName = s.GetString("Monday");
                }
                else if (dayOfWeek == DayOfWeek.Tuesday)
                {
                    dayName = s.GetString("Tuesday");
                }
                else if (dayOfWeek == DayOfWeek.Wednesday)
                {
                    dayName = s.GetString("Wednesday");
                }
                else if (dayOfWeek == DayOfWeek.Thursday)
                {
                    dayName = s.GetString("Thursday");
                }
                else if (dayOfWeek == DayOfWeek.Friday)
                {
                    dayName = s.GetString("Friday");
                }
                else if (dayOfWeek == DayOfWeek.Saturday)
                {
                    dayName = s.GetString("Saturday");
                }
                else if (dayOfWeek == DayOfWeek.Sunday)
                {
                    dayName = s.GetString("Sunday");
                }
                if (this.repInterval == 1)
                {
                    return (string.Format(s.GetString("EVERY_X_DAYOFWEEK"), dayName) + " " + nodeText);
                }
                nodeText = dayName + " " + string.Format(s.GetString("REP_X_WEEKS"), this.repCount) + " " + nodeText;
                return nodeText;
            }

            if (repInterval == 5)
            {
                nodeText = this.Date.ToShortDateString() + " " + nodeText;
                if (this.repCount > 1)
                {
                    nodeText = nodeText + " " + string.Format(s.GetString("REP_X_MONTHS"), this.repCount);
                }
                else if (showdaily)
                {
                    nodeText = nodeText + ", " + s.GetString("Monthly");
                }
                return nodeText;
            }

            if (repInterval == 8)
            {
                nodeText = this.Date.ToShortDateString() + " " + nodeText;
                if (this.repCount > 1)
                {
                    nodeText = nodeText + " " + string.Format(s.GetString("REP_X_YEARS"), this.repCount);
                }
                else if (showdaily)
                {
                    nodeText = nodeText + ", " + s.GetString("Yearly");
                }
                return nodeText;
            }

            if (repInterval == 1)
            {
                nodeText = this.Date.ToShortDateString() + " " + nodeText;
                if (this.repCount > 1)
                {
                    nodeText = nodeText + " " + string.Format(s.GetString("REP_X_MINS"), this.repCount);
                }
                return nodeText;
            }
            if (repInterval == 2)
            {
                nodeText = this.Date.ToShortDateString() + " " + nodeText;
                if (this.repCount > 1)
                {
                    nodeText = nodeText + " " + string.Format(s.GetString("REP_X_HOURS"), this.repCount);
                }
                return nodeText;
            }

            return nodeText;
        }

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ResourceManager manager = new ResourceManager("be.cyladex.resources.Resources.ClockForm", typeof(ProsoftNames).Assembly);
            // Bit 8 of key requests a heading, so key 0x100 prints one and 0x0FF does not. The
            // heading is a blank line plus the localized name of the list, which stays empty for
            // list numbers outside 0 to 4. The clock line itself is always printed, with the
            // Daily, Monthly and Yearly suffixes enabled.
            if (((key >> 8) & 1) != 0)
            {
                element.AddBlankLine();
                string listHeading = "";
                if (this.mLijst == 0)
                {
                    listHeading = manager.GetString("LST_CONT");
                }
                else if (this.mLijst == 1)
                {
                    listHeading = manager.GetString("LST_WORKD");
                }
                else if (this.mLijst == 2)
                {
                    listHeading = manager.GetString("LST_WKEND");
                }
                else if (this.mLijst == 3)
                {
                    listHeading = manager.GetString("LST_SIMU");
                }
                else if (this.mLijst == 4)
                {
                    listHeading = manager.GetString("LST_SPEC");
                }
                element.AddText(listHeading, 4, 1);
                element.AddBlankLine(6);
            }
            element.AddText(this.MakeNodeText(tabel, true), 3, 10);
        }

        /// <summary>
        /// Regimes overlap when equal or when either is 0 or 4. For example, 1 and 2 do not
        /// overlap, while 1 and 4 do.
        /// </summary>
        public bool RegimeOverLapsWithRegime(int regime)
        {
            if (this.ClockList == regime)
            {
                return true;
            }
            if (((this.ClockList == 0) || (regime == 0)))
            {
                return true;
            }
            if (((this.ClockList == 4) || (regime == 4)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// mOutput is cloned so the copy can be edited independently. Rebuilding Date from Ticks
        /// leaves its Kind Unspecified. Passing AllowUserChanges lets the constructor keep a custom
        /// name.
        /// </summary>
        public override object Clone()
        {
            return new TTClockLine(new DateTime(this.Date.Ticks), (TTFncSet)this.mOutput.Clone(), this.repCount, this.repInterval, this.mLijst, this.mDays, this.mAdres.Centrale, this.mAdres.mNr, this.AllowUserChanges, this.Name);
        }

        /// <summary>
        /// Returns the single output as a one-element list; the list holds mOutput itself, not a
        /// copy.
        /// </summary>
        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            return new List<TTFncSet>()
        {
            this.mOutput
        };
        }

        /// <summary>
        /// A pbDay before the clock's date first moves the stored Date back through RecalToPast, so
        /// this query can change the clock. Lists 1 and 2 answer from the weekday mask combined
        /// with werkdag. Other lists step a working copy of Date forward by the interval until its
        /// date is on or after pbDay, then report whether it landed exactly on that day.
        /// </summary>
        public bool OnDay(DateTime pbDay, bool werkdag)
        {
            DateTime dtm;
            if (pbDay.Date < this.Date.Date)
            {
                this.RecalToPast(pbDay);
            }
            DateTime ticks = new DateTime(this.Date.Ticks);
            if (this.mLijst == 2)
            {
                if (!werkdag)
                {
                    // (int)pbDay.DayOfWeek gives 0 for Sunday, which GetIndexForDayOfWeek maps to
                    // bit 6.
                    return this.GetExecuteOnDay((int)pbDay.DayOfWeek);
                }
                return false;
            }
            if (this.mLijst == 1)
            {
                if (werkdag)
                {
                    return this.GetExecuteOnDay((int)pbDay.DayOfWeek);
                }
                return false;
            }
            // Unknown interval codes leave ticks at Date, so they match only that exact day.
            int interval = this.repInterval;
            if (interval == 0)
            {
                if (this.Date.Date == pbDay.Date)
                {
                    return true;
                }
                return false;
            }
            if (interval == 1)
            {
                while (DateTime.Compare(ticks.Date, pbDay.Date) < 0)
                {
                    ticks = ticks.AddMinutes(this.repCount);
                }
            }
            else if (interval == 2)
            {
                while (DateTime.Compare(ticks.Date, pbDay.Date) < 0)
                {
                    ticks = ticks.AddHours(this.repCount);
                }
            }
            else if (interval == 3)
            {
                // Example: a clock on day 1 with repCount 2 visits days 1, 3, 5, so day 5 matches
                // and day 4 does not.
                ticks = this.RecalToDateWithDays(ticks, pbDay.Date, this.repCount);
            }
            else if (interval == 4)
            {
                ticks = this.RecalToDateWithDays(ticks, pbDay.Date, 7 * this.repCount);
            }
            else if (interval == 5)
            {
                int stepCounter = this.repCount;
                dtm = new DateTime(ticks.Ticks);
                // When AddMonths leaves the DateTime range, the walk restarts from the clock date
                // and stepCounter doubles. The counter only grows on such failures, and passing
                // 0x6c38 ends the loop.
                while ((DateTime.Compare(dtm, pbDay.Date) < 0) && (stepCounter <= 0x6c38))
                {
                    try
                    {
                        dtm = dtm.AddMonths(this.repCount);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        dtm = new DateTime(ticks.Ticks);
                        stepCounter += stepCounter;
                    }
                }
                ticks = dtm;
            }
            else if (interval == 8)
            {
                int stepCounter = this.repCount;
                dtm = new DateTime(ticks.Ticks);
                stepCounter = this.repCount;
                // Same pattern for years, with the counter capped at 8 and raised by repCount per
                // failure.
                while ((DateTime.Compare(dtm, pbDay.Date) < 0) && (stepCounter <= 8))
                {
                    try
                    {
                        dtm = dtm.AddYears(this.repCount);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        dtm = new DateTime(ticks.Ticks);
                        stepCounter += this.repCount;
                    }
                }
                ticks = dtm;
            }
            else if (interval == 6)
            {
                // Interval 6 never fires when werkdag is false and interval 7 never when it is
                // true; otherwise both step like the day interval.
                if (!werkdag)
                {
                    return false;
                }
                ticks = this.RecalToDateWithDays(ticks, pbDay.Date, this.repCount);
            }
            else if (interval == 7)
            {
                if (werkdag)
                {
                    return false;
                }
                ticks = this.RecalToDateWithDays(ticks, pbDay.Date, this.repCount);
            }
            if (DateTime.Compare(ticks.Date, pbDay.Date) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves Date to its first occurrence on or after the Monday of the current week.
        /// </summary>
        internal void RecalToFuture()
        {
            DateTime date = DateTime.Now.Date;
            if (date.DayOfWeek == DayOfWeek.Sunday)
            {
                date = date.AddDays(-6.0);
            }
            else
            {
                // Example: on a Wednesday (3) this adds -3 + 1 = -2 days, reaching Monday. Sunday
                // (0) would give +1, hence the separate -6 branch.
                date = date.AddDays((double)((-1 * ((int)date.DayOfWeek)) + 1));
            }
            this.Date = this.RecalToFuture(date);
        }

        /// <summary>
        /// Same as RecalToPast(tijd) using today's date.
        /// </summary>
        public void RecalToPast()
        {
            DateTime tijd = DateTime.Now.Date;
            this.RecalToPast(tijd);
        }

        /// <summary>
        /// Adds whole multiples of days, keeping the time of day, until start's date reaches to's
        /// date. Example: start day 1, to day 6, days 2 gives day 7.
        /// </summary>
        private DateTime RecalToDateWithDays(DateTime start, DateTime to, int days)
        {
            while (DateTime.Compare(start.Date, to.Date) < 0)
            {
                start = start.AddDays((double)days);
            }
            return start;
        }

        /// <summary>
        /// Normalizes tijd to the Monday of its week and walks Date backward by the interval until
        /// it is at or before that Monday. It then walks forward again with RecalToFuture, so Date
        /// ends at the first occurrence on or after that Monday and keeps its phase in the repeat
        /// cycle. Outside lists 1 and 2, one-off clocks (interval 0) are not moved.
        /// </summary>
        internal void RecalToPast(DateTime tijd)
        {
            if (tijd.DayOfWeek == DayOfWeek.Sunday)
            {
                tijd = tijd.AddDays(-6.0);
            }
            else
            {
                tijd = tijd.AddDays((double)((-1 * ((int)tijd.DayOfWeek)) + 1));
            }
            if (this.mLijst == 2 || this.mLijst == 1)
            {
                // Lists 1 and 2 repeat on the weekday mask, so Date only moves day by day and ends
                // on that Monday with its time kept.
                while (DateTime.Compare(this.Date.Date, tijd.Date) > 0)
                {
                    this.Date = this.Date.AddDays(-1.0);
                }
            }
            else
            {
                int stepCounter;
                DateTime ticks;
                int repInterval = this.repInterval;
                switch (repInterval)
                {
                    case 0:
                        break;
                    case 1:
                        while (DateTime.Compare(this.Date, tijd) > 0)
                        {
                            this.Date = this.Date.AddMinutes(-1 * this.repCount);
                        }
                        break;
                    case 2:
                        while (DateTime.Compare(this.Date, tijd) > 0)
                        {
                            this.Date = this.Date.AddHours(-1 * this.repCount);
                        }
                        break;
                    case 3:
                    case 6:
                    case 7:
                        while (DateTime.Compare(this.Date, tijd) > 0)
                        {
                            this.Date = this.Date.AddDays(-1 * this.repCount);
                        }
                        break;
                    case 4:
                        while (DateTime.Compare(this.Date, tijd) > 0)
                        {
                            this.Date = this.Date.AddDays(-7 * this.repCount);
                        }
                        break;
                    case 5:
                        stepCounter = this.repCount;
                        ticks = new DateTime(this.Date.Ticks);
                        // A negative AddMonths can leave the range. Date is then restored from the
                        // saved copy and the step doubles, and 0x6c38 bounds the growth.
                        while ((DateTime.Compare(this.Date, tijd) > 0) && (stepCounter <= 0x6c38))
                        {
                            try
                            {
                                this.Date = this.Date.AddMonths(-1 * stepCounter);
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                                this.Date = new DateTime(ticks.Ticks);
                                stepCounter += stepCounter;
                            }
                        }
                        break;
                    case 8:
                        stepCounter = this.repCount;
                        ticks = new DateTime(this.Date.Ticks);
                        while ((DateTime.Compare(this.Date, tijd) > 0) && (stepCounter <= 8))
                        {
                            try
                            {
                                this.Date = this.Date.AddYears(-1 * stepCounter);
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                                this.Date = new DateTime(ticks.Ticks);
                                stepCounter += stepCounter;
                            }
                        }
                        break;
                }
            }
            // The backward walk can overshoot the Monday by up to one step; this forward walk
            // returns Date to the first occurrence on or after it.
            this.Date = this.RecalToFuture(tijd);
        }

        /// <summary>
        /// Returns a copy of Date stepped forward until it is not before tijd, without storing it.
        /// Lists 1 and 2 compare dates only and move by single days; the others compare full date
        /// and time. Example: a daily clock at Friday 08:00 with tijd the following Monday 00:00
        /// lands on that Monday at 08:00.
        /// </summary>
        internal DateTime RecalToFuture(DateTime tijd)
        {
            DateTime ticks = new DateTime(this.Date.Ticks);
            if (this.mLijst == 2 || this.mLijst == 1)
            {
                while (DateTime.Compare(ticks.Date, tijd.Date) < 0)
                {
                    ticks = ticks.AddDays(1.0);
                }
            }
            else
            {
                int stepCounter;
                DateTime dtm;
                int repInterval = this.repInterval;
                switch (repInterval)
                {
                    case 0:
                        break;
                    case 1:
                        while (DateTime.Compare(ticks, tijd) < 0)
                        {
                            ticks = ticks.AddMinutes(this.repCount);
                        }
                        break;
                    case 2:
                        while (DateTime.Compare(ticks, tijd) < 0)
                        {
                            ticks = ticks.AddHours(this.repCount);
                        }
                        break;
                    case 3:
                    case 6:
                    case 7:
                        while (DateTime.Compare(ticks, tijd) < 0)
                        {
                            ticks = ticks.AddDays(this.repCount);
                        }
                        break;
                    case 4:
                        while (DateTime.Compare(ticks, tijd) < 0)
                        {
                            ticks = ticks.AddDays(7 * this.repCount);
                        }
                        break;
                    case 5:
                        stepCounter = this.repCount;
                        dtm = new DateTime(ticks.Ticks);
                        // An out-of-range AddMonths restarts from the saved start and doubles the
                        // step, with 0x6c38 capping the retries.
                        while ((DateTime.Compare(ticks, tijd) < 0) && (stepCounter <= 0x6c38))
                        {
                            try
                            {
                                ticks = ticks.AddMonths(stepCounter);
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                                ticks = new DateTime(dtm.Ticks);
                                stepCounter += stepCounter;
                            }
                        }
                        break;
                    case 8:
                        while (DateTime.Compare(ticks, tijd) < 0)
                        {
                            ticks = ticks.AddYears(this.repCount);
                        }
                        break;
                }
            }
            return ticks;
        }

        /// <summary>
        /// Only lists 1 and 2 keep a weekday mask; for any other list the mask is cleared, whatever
        /// is passed.
        /// </summary>
        public void SetDays(byte days)
        {
            if (this.ClockList == 2 || this.ClockList == 1)
            {
                this.mDays = days;
            }
            else
            {
                this.mDays = 0;
            }
        }

        /// <summary>
        /// list maps each DayOfWeek number 0 to 6 to the list assigned to that weekday, and the
        /// mask is rebuilt with a bit for each weekday assigned to this clock's list. All seven
        /// keys must be present, since the SortedList indexer throws for a missing key. Example:
        /// ClockList 1 with Monday to Friday mapped to 1 gives 0x1F.
        /// </summary>
        public void SetDays(SortedList<int, int> list)
        {
            this.mDays = 0;
            this.SetDay(list[1], GetIndexForDayOfWeek(1));
            this.SetDay(list[2], GetIndexForDayOfWeek(2));
            this.SetDay(list[3], GetIndexForDayOfWeek(3));
            this.SetDay(list[4], GetIndexForDayOfWeek(4));
            this.SetDay(list[5], GetIndexForDayOfWeek(5));
            this.SetDay(list[6], GetIndexForDayOfWeek(6));
            this.SetDay(list[0], GetIndexForDayOfWeek(0));
        }
        private void SetDay(int lijst, int index)
        {
            if (lijst == this.ClockList)
            {
                this.mDays |= (byte)(((int)1) << index);
            }
        }

        /// <summary>
        /// Never adds bits; it only clears the bits of weekdays now assigned to another list and
        /// keeps the rest of the current mask.
        /// </summary>
        public void CheckDays(SortedList<int, int> list)
        {
            this.CheckDay(list[1], GetIndexForDayOfWeek(1));
            this.CheckDay(list[2], GetIndexForDayOfWeek(2));
            this.CheckDay(list[3], GetIndexForDayOfWeek(3));
            this.CheckDay(list[4], GetIndexForDayOfWeek(4));
            this.CheckDay(list[5], GetIndexForDayOfWeek(5));
            this.CheckDay(list[6], GetIndexForDayOfWeek(6));
            this.CheckDay(list[0], GetIndexForDayOfWeek(0));
        }

        private void CheckDay(int lijst, int index)
        {
            if (lijst != this.ClockList)
            {
                // XOR with 0xff inverts the single bit, so the AND clears only that weekday; for
                // example, index 2 gives mDays & 0xFB.
                this.mDays = (byte)(this.mDays & ((1 << index) ^ 0xff));
            }

        }

        /// <summary>
        /// Sets or clears one weekday bit, using the same DayOfWeek numbering as GetExecuteOnDay,
        /// and leaves the other bits as they are.
        /// </summary>
        public void SetExecuteOnDay(int dayofweek, bool execute)
        {
            if (execute)
            {
                this.mDays = (byte)(this.mDays | ((byte)(((int)1) << GetIndexForDayOfWeek(dayofweek))));
            }
            else
            {
                this.mDays = (byte)(this.mDays & ((1 << GetIndexForDayOfWeek(dayofweek)) ^ 0xff));
            }
        }

        /// <summary>
        /// Moves back to the previous quarter hour, or by 15 minutes when already on one, but never
        /// below midnight. Example: 10:07 becomes 10:00, 10:00 becomes 9:45, and 00:00 stays.
        /// </summary>
        public void StepDown()
        {
            if (( this.Date.Hour != 0) || (this.Date.Minute != 0))
            {
                int value = 15;
                if ((this.Date.Minute % 15) != 0)
                {
                    value = this.Date.Minute % 15;
                }
                this.Date = this.Date.AddMinutes((double)(-1 * value));
            }
        }

        /// <summary>
        /// Moves forward to the next quarter hour, or by 15 minutes when already on one. The last
        /// slot is capped at 23:59 so the date never rolls over. Example: 10:07 becomes 10:15,
        /// 23:50 becomes 23:59, and 23:59 stays.
        /// </summary>
        public void StepUp()
        {
            int minutes = 15;
            if (this.Date.Hour == 0x17 && this.Date.Minute >= 0x2d)
            {
                if (this.Date.Minute == 0x3b)
                {
                    return;
                }
                minutes = 0x3b - this.Date.Minute;
            }
            else if ((this.Date.Minute % minutes) != 0)
            {
                minutes -= this.Date.Minute % minutes;
            }
            this.Date = this.Date.AddMinutes((double)minutes);
        }

        /// <summary>
        /// The comparer uses only hour and minute, so clocks on different dates or with different
        /// seconds sort as equal when their times match.
        /// </summary>
        public static IComparer<TTClockLine> sortClockOnTimeOfDay()
        {
            return new ClockSorterOnTimeOfDay();
        }

        // Properties
        public int ClockList
        {
            get
            {
                return this.mLijst;
            }
            set
            {
                // Changing the list resets the interval to 3 and, for lists 1 and 2, also the step
                // to 1; assigning the current value keeps both.
                if (value != this.mLijst)
                {
                    if ((value == 1 || value == 2))
                    {
                        this.repCount = 1;
                    }
                    this.repInterval = 3;
                    this.mLijst = value;

                }
            }
        }

        public DateTime Date
        {
            get
            {
                return this.mDate;
            }
            set
            {
                this.mDate = value;
            }
        }

        public bool AllowUserChanges
        {
            get
            {
                return this.mAllowUserChanges;
            }
            set
            {
                if (this.mAllowUserChanges != value)
                {
                    this.mAllowUserChanges = value;
                }
            }
        }

        public int RequiredPages
        {
            get
            {
                return 1;
            }
        }

        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                // A custom name is kept only when user changes are allowed and the value is not
                // blank; otherwise the generated "Clock Centrale, Load" form is used.
                if (this.AllowUserChanges && !value.Trim().Equals(""))
                {
                    base.Name = value;
                }
                else
                {
                    base.Name = "Clock " + Centrale.ToString() + ", " + Load.ToString();
                }
            }
        }

        /// <summary>
        /// Orders by full Date; an object of any other runtime type, including a subclass, compares
        /// as equal (0).
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj.GetType() == this.GetType())
            {
                return this.Date.CompareTo(((TTClockLine)obj).Date);
            }
            return 0;
        }
        // Fields
        private DateTime mDate;
        public TTFncSet mOutput;
        /// <summary>
        /// Number of interval units between runs: minutes, hours, days, weeks, months or years
        /// depending on repInterval.
        /// </summary>
        public int repCount;
        /// <summary>
        /// Interval code as used by OnDay: 0 one-off, 1 minutes, 2 hours, 3 days, 4 weeks, 5
        /// months, 8 years; 6 and 7 step in days but only fire when werkdag is true or false
        /// respectively.
        /// </summary>
        public int repInterval;
        /// <summary>
        /// Weekday bitmask, Monday bit 0 to Sunday bit 6, following GetIndexForDayOfWeek.
        /// </summary>
        private byte mDays;
        /// <summary>
        /// List number 0 to 4; lists 1 and 2 are scheduled by mDays and werkdag instead of the
        /// interval.
        /// </summary>
        private int mLijst;
        private bool mAllowUserChanges = false;

        private class ClockSorterOnTimeOfDay : IComparer<TTClockLine>
        {
            int IComparer<TTClockLine>.Compare(TTClockLine c1, TTClockLine c2)
            {
                int dtm1 = (c1.Date.Hour * 60) + c1.Date.Minute;
                return dtm1.CompareTo((c2.Date.Hour * 60) + c2.Date.Minute);
            }
        }
    }


}
