/*
 * Describes one timed action: a start moment, the function set to run, a repeat count, a repeat
 * interval code, and the list it belongs to. In OnDay, lists 1 and 2 follow workdays and
 * non-working days instead of the interval. The recalculation methods step the start back and then
 * forward, so that it becomes the first occurrence on or after the Monday of a given week. OnDay
 * uses that anchor to decide whether the clock fires on a day, IsLaterClock orders two clocks, and
 * ConvertToTTClock builds a table line.
 */
using System;
using System.IO;

using be.cyladex.nbtbase.classes;

namespace NBTTABLE
{
    //========================================================================
    // De klasse Clock definieert een nummer van tijdopdrachten per lijst. 
    // Deze worden door 1 van de centrales uitgevoerd
    // Clock=(tijdstip,functie,repeat,interval)
    //========================================================================
    [Serializable()]
    public class Clock
    {
        public DateTime mDate;

        public FncSet mOutput;

        public int repCount;

        public int repInterval;

        public int mLijst;

        public Clock(DateTime dt, FncSet fs, int rc, int ri, int lijst)
        {
            mDate = dt;
            mOutput = fs;
            repCount = rc;
            repInterval = ri;

            mLijst = lijst;
        }

        /// <summary>
        /// Starts at the next full hour: the current minutes are removed and one hour is added,
        /// e.g. a call at 14:37:20 gives 15:00:20, because seconds are kept. Lists 1 and 2 get
        /// interval codes 6 and 7, the same workweek and weekend split that OnDay applies to those
        /// lists; any other list repeats daily.
        /// </summary>
        public Clock(int lijst)
        {
            mDate = DateTime.Now;
            mDate = mDate.Subtract(new TimeSpan(0, mDate.Minute, 0));
            mDate = mDate.Add(new TimeSpan(1, 0, 0));
            mOutput = new FncSet();
            repCount = 1;
            if (lijst == 1)
                repInterval = 6;
            else if (lijst == 2)
                repInterval = 7;
            else repInterval = 3;
            mLijst = lijst;
        }

        /// <summary>
        /// Compares field by field and returns at the first difference: interval code, then the
        /// full moment for one-shot clocks (code 0), then repeat count, then time of day, and
        /// finally date. Equal clocks count as later because the last step uses &gt;=.
        /// </summary>
        public bool IsLaterClock(Clock klok)
        {
            if (repInterval != klok.repInterval) return repInterval > klok.repInterval;

            if (repInterval == 0) return mDate > klok.mDate;

            if (repCount != klok.repCount) return repCount > klok.repCount;

            if (mDate.TimeOfDay != klok.mDate.TimeOfDay) return mDate.TimeOfDay > klok.mDate.TimeOfDay;

            return mDate.Date >= klok.mDate.Date;
        }

        /// <summary>
        /// True when the clock fires more than once a day: every N minutes with N below 1440, the
        /// minutes in a day, or every N hours with N below 24.
        /// </summary>
        public bool IsMultipleClock()
        {
            if (repInterval == 1) return repCount < 1440;
            if (repInterval == 2) return repCount < 24;
            return false;
        }

        public Clock Clone()
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            MemoryStream s = new MemoryStream();
            b.Serialize(s, this);

            s.Position = 0;
            return (Clock)b.Deserialize(s);
        }

        /// <summary>
        /// Decides whether the clock fires on pbDay, with wd == 0 marking a non-working day. A day
        /// before the start first moves mDate itself back through RecalToPast. Lists 2 and 1 answer
        /// from wd alone. Other clocks step a copy of the start forward by their interval until its
        /// date reaches pbDay, then test for the same date; e.g. a weekly clock with count 2 that
        /// starts on day 3 matches day 17 but not day 10.
        /// </summary>
        internal bool OnDay(DateTime pbDay, int wd)
        {
            //eerst de clock terugbrengen naar 'een begin' cyclus
            if (pbDay.Date < mDate.Date) RecalToPast(pbDay);

            //dan kijken of hij wel op de dag aktief is
            DateTime mLast = new DateTime(mDate.Ticks);

            bool workweek = true; if (wd == 0) workweek = false;

            if (mLijst == 2)
            {
                if (!workweek) return true;
                else return false;
            }
            if (mLijst == 1)
            {
                if (workweek) return true;
                else return false;
            }

            switch (repInterval)
            {
                case 0:
                    if (mDate.Date == pbDay.Date) return true;
                    else return false;

                case 1:
                    //per minuut
                    while (mLast.Date < pbDay.Date) mLast = mLast.AddMinutes(repCount);
                    break;
                case 2:
                    //per hour
                    while (mLast.Date < pbDay.Date) mLast = mLast.AddHours(repCount);
                    break;
                case 3:
                    //per day
                    while (mLast.Date < pbDay.Date) mLast = mLast.AddDays(repCount);
                    break;
                case 4:
                    //per week
                    while (mLast.Date < pbDay.Date) mLast = mLast.AddDays(7 * repCount);
                    break;
                case 5:
                    //per month
                    int prescaler = repCount;
                    DateTime test = new DateTime(mLast.Ticks);
                    // A month step can throw near the limits of DateTime. Each failure resets the
                    // test moment and doubles the counter, and the loop also ends once the counter
                    // passes its bound.
                    while (test < pbDay.Date && prescaler <= 27720)
                    {
                        try
                        {
                            test = test.AddMonths(repCount);
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            //reset value if exception
                            test = new DateTime(mLast.Ticks);
                            //increment prescaler with x 2
                            prescaler = prescaler + prescaler;
                        }
                    }
                    mLast = test;
                    break;
                case 6:
                    if (workweek) return true;
                    return false;
                case 7:
                    if (workweek) return false;
                    return true;
            }
            

            if (mLast.Date == pbDay.Date) return true;
            else return false;
            
        }

        internal void RecalToPast()
        {
            DateTime dt = DateTime.Now.Date;
            RecalToPast(dt);
        }

        /// <summary>
        /// First moves tijd to the Monday of its week: a Wednesday (DayOfWeek 3) goes back 3 - 1 =
        /// 2 days, a Sunday 6 days. The start is then stepped back by whole intervals (by days for
        /// lists 1 and 2) until it is no longer after that Monday. Finally RecalToFuture moves it
        /// forward to the first occurrence at or after the Monday, so a one-shot clock (code 0)
        /// stays where it is.
        /// </summary>
        internal void RecalToPast(DateTime tijd)
        {
            //eerst normaliseren naar de vorige lijst
            if (tijd.DayOfWeek == DayOfWeek.Sunday) tijd = tijd.AddDays(-6.0);
            else tijd = tijd.AddDays(-1 * (int)tijd.DayOfWeek + 1);

            if ((mLijst == 2) || (mLijst == 1))
            {
                while (mDate.Date > tijd.Date) mDate = mDate.AddDays(-1);
            }
            else
            {
                switch (repInterval)
                {
                    case 0:
                        break;
                    case 1:
                        //per minuut
                        while (mDate > tijd) mDate = mDate.AddMinutes((-1 * repCount));
                        break;
                    case 2:
                        //per hour
                        while (mDate > tijd) mDate = mDate.AddHours((-1 * repCount));
                        break;
                    case 3:
                    case 6:
                    case 7:
                        //per day
                        while (mDate > tijd) mDate = mDate.AddDays((-1 * repCount));
                        break;
                    case 4:
                        //per week
                        while (mDate > tijd) mDate = mDate.AddDays((-7 * repCount));
                        break;
                    case 5:
                        //per month
                        int presc = repCount; DateTime test = new DateTime(mDate.Ticks);
                        // On an out-of-range month step the start is restored to its value before
                        // the loop, and the next attempt steps back by twice as many months.
                        while (mDate > tijd && presc <= 27720)
                        {
                            try
                            {
                                mDate = mDate.AddMonths(-1 * presc);
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                                //reset value if exception
                                mDate = new DateTime(test.Ticks);
                                //increment prescaler with x 2
                                presc = presc + presc;
                            }
                        }
                        break;
                }
            }
            mDate = RecalToFuture(tijd);
        }

        /// <summary>
        /// Anchors the clock on the Monday of the current week, the same normalisation RecalToPast
        /// applies, but it only moves forward, so a start already after that Monday is left as it
        /// is.
        /// </summary>
        internal void RecalToFuture()
        {
            DateTime dt = DateTime.Now.Date;
            if (dt.DayOfWeek == DayOfWeek.Sunday) dt = dt.AddDays(-6.0);
            else dt = dt.AddDays(-1 * (int)dt.DayOfWeek + 1);
            mDate = RecalToFuture(dt);
        }

        //we denken als maandag de eerste dag in de weekt, ook voor de oude versie van NBT konden we dit aanpassen
        internal DateTime RecalToFuture(DateTime tijd)
        {
            // Works on a copy and returns it, leaving mDate untouched, so callers must assign the
            // result. Lists 1 and 2 advance one day at a time and compare dates only; other clocks
            // advance by their interval and compare full moments.
            DateTime mLast = new DateTime(mDate.Ticks);

            if ((mLijst == 2) || (mLijst == 1))
            {
                //per week -> deze is minder restrictief als de weekdag dan in het systeem ingesteld moet zijn
                //        gezien we met meerdere lijsten hetzelfde gedrag kunnen opleggen.
                //        => eenvoudiger (bijv een weekend/werkweek vs een lijst met alle dagen).
                for (; mLast.Date < tijd.Date; mLast = mLast.AddDays(1)) ;
            }
            else
            {
                switch (repInterval)
                {
                    case 0:
                        break;
                    case 1:
                        //per minuut
                        while (mLast < tijd) mLast = mLast.AddMinutes(repCount);
                        break;
                    case 2:
                        //per hour
                        while (mLast < tijd) mLast = mLast.AddHours(repCount);
                        break;
                    case 3:
                    case 6:
                    case 7:
                        //per day
                        while (mLast < tijd) mLast = mLast.AddDays(repCount);
                        break;
                    case 4:
                        //per week
                        while (mLast < tijd) mLast = mLast.AddDays(7 * repCount);
                        break;
                    case 5:
                        //per month
                        int presc = repCount; DateTime test = new DateTime(mLast.Ticks);
                        while (mLast < tijd && presc <= 27720)
                        {
                            try
                            {
                                mLast = mLast.AddMonths(presc);
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                                //reset value if exception
                                mLast = new DateTime(test.Ticks);
                                //increment prescaler with x 2
                                presc = presc + presc;
                            }
                        }
                        break;
                }
            }
            return mLast;
        }

        internal be.cyladex.nbtfile.doip.TTClockLine ConvertToTTClock(be.cyladex.nbtfile.doip.DoipTable doipt)
        {
            // Asks the table for the next function address, which becomes the line's set number.
            // The output set is converted through the table, and the line takes its day mask from
            // the table's work and weekend settings.
            short set = (short)doipt.GetNextFunctionAdress(69, (byte)1);

            be.cyladex.nbtfile.doip.TTClockLine c = new be.cyladex.nbtfile.doip.TTClockLine(mDate, be.cyladex.nbtfile.doip.GConvertor.ConvertFncSet(mOutput, false, 0, false, doipt), repCount, repInterval, mLijst, (byte)0, (byte)1, set, false, "");
            c.SetDays(doipt.GlbVar.GetWorkWeekendDays());

            return c;
        }
    }
}
