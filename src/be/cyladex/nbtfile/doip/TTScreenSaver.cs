/*
 * Screen-saver settings: a type (none or clock) and a byte option list that is rebuilt whenever
 * the type changes. The same class derives simplified short and long date patterns from a culture
 * and turns them into combo previews and a fixed 106-byte block of date element codes. Every
 * static helper first runs GetFormatInfo on a new thread and joins it, then reads the shared
 * static fields that thread filled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using be.cyladex.nbtbase.classes;
using be.cyladex.resources.Resources;


namespace be.cyladex.nbtfile.doip {
    public class TTScreenSaver : ICloneable {
        /// <summary>
        /// Supplies the localized combo labels for the screen-saver types.
        /// </summary>
        private static System.Resources.ResourceManager RsmInt = new System.Resources.ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(ProsoftNames).Assembly);

        public const int TYPE_NONE = 0;
        public const int TYPE_CLOCK = 1;

        private const int TIME_AMPM = 1;
        private const int TIME_24h = 2;

        private const int DATE_SHORT = 3;
        private const int DATE_LONG = 4;

        /// <summary>
        /// Element codes written into the block built by GetDateFormattingOptions.
        /// </summary>
        private const byte DATE_TIME_MONTHNR = 1;
        private const byte DATE_TIME_MONTHNAME = 2;
        private const byte DATE_TIME_DAYNR = 3;
        private const byte DATE_TIME_DAYNAME = 4;
        private const byte DATE_TIME_YEAR = 5;
        
        private int mType = 0;
        /// <summary>
        /// Index 0 is always a 0 placeholder. For a clock, index 1 holds the time format (1 or 2)
        /// and index 2 holds the date format (3 or 4).
        /// </summary>
        private List<byte> mParams;
        /// <summary>
        /// Static and shared by all instances. GetFormatInfo overwrites these fields, and callers
        /// read them only after joining that thread.
        /// </summary>
        private static DateTimeFormatInfo mFormatInfo = null;
        private static string mLongFormatString;
        private static string mShortFormatString;

        public int ScreenSaverType {
            get {
                return mType;
            }
            // Setting the type discards earlier options. A clock gets the defaults 24h and short
            // date, and any other type keeps only the placeholder.
            set {
                mType = value;
                mParams.Clear();
                mParams.Add(0);
                //maak mParams eigenschappen adhv type

                switch (mType) {
                    case TYPE_CLOCK:
                        mParams.Add(TIME_24h);
                        mParams.Add(DATE_SHORT);
                        break;
                }
            }
        }



        /// <summary>
        /// The option list stays empty until ScreenSaverType is set, so GetOption returns -1 for
        /// every index until then.
        /// </summary>
        internal TTScreenSaver() {
            mParams = new List<byte>();
            mType = 0;
        }

        public static List<CmbObject> GetTypes() {
            List<CmbObject> types = new List<CmbObject>();
            types.Add(new CmbObject(0, RsmInt.GetString("NoScreenSaver")));
            types.Add(new CmbObject(1, RsmInt.GetString("ClockScreenSaver")));

            return types;
        }

        /// <summary>
        /// Returns -1 for an index outside the list, e.g. index 1 on a saver of type none.
        /// </summary>
        public int GetOption(int index) {
            if(mParams.Count > index) {
                return mParams[index];
            } else {
                return -1;
            }
        }

        /// <summary>
        /// An index outside the list is ignored; the list never grows here.
        /// </summary>
        public void SetOption(int index, byte val) {
            if(!(mParams.Count > index)) return;

            mParams[index] = val;
        }

        /// <summary>
        /// Index 1 previews the current time as 12h with en-US AM/PM and as 24h. Index 2 previews
        /// the date with the derived short and long patterns. The ids equal the TIME_/DATE_
        /// constants, and type none yields an empty list.
        /// </summary>
        public List<CmbObject> GetCmbOptions(int index) {
            List<CmbObject> res = new List<CmbObject>();

            if(mType == 0) {
                return res;
            }

            if(index == 1) {
                res.Add(new CmbObject(1, DateTime.Now.ToString("hh:mm tt", DateTimeFormatInfo.GetInstance(new System.Globalization.CultureInfo("en-US")))));
                res.Add(new CmbObject(2, DateTime.Now.ToString("HH:mm")));
            }
            if(index == 2) {

                // Running GetFormatInfo on a new thread means the patterns come from the culture a
                // new thread starts with, not from the caller's CurrentCulture. Join makes sure
                // the static fields are filled before they are read.
                mFormatInfo = null;
                Thread t = new Thread(GetFormatInfo);
                t.Start();
                t.Join();
                res.Add(new CmbObject(3, DateTime.Now.ToString(mShortFormatString, mFormatInfo)));
                res.Add(new CmbObject(4, DateTime.Now.ToString(mLongFormatString, mFormatInfo)));

            }

            return res;
        }

        /// <summary>
        /// Abbreviates the long pattern, finds month, day, weekday and year, then rebuilds them in
        /// their original order with fixed tokens separated by spaces. For example, "dddd, MMMM d,
        /// yyyy" becomes "ddd, MMM d, yyyy", with weekday at 0, month at 5, day at 9 and year at
        /// 12, giving "ddd MMM dd yyyy". The short pattern "M/d/yyyy" becomes "MM/dd/yyyy".
        /// </summary>
        private static void GetFormatInfo() {

            mFormatInfo = DateTimeFormatInfo.GetInstance(System.Threading.Thread.CurrentThread.CurrentCulture);

            string LongFormat = mFormatInfo.LongDatePattern.Replace("dddd","ddd").Replace("MMMM","MMM");
            int indexmonth = LongFormat.IndexOf("MMM");
            int indexdayOfWeek = LongFormat.IndexOf("ddd");
            int indexday;
            if (indexdayOfWeek == -1) {
                indexday = LongFormat.IndexOf("dd");
            } else {
                // The day number is searched first before the weekday and then after it, trying
                // "dd" before a single "d". This keeps the day-of-week letters from being taken as
                // the day.
                indexday = LongFormat.IndexOf("dd", 0, indexdayOfWeek);
                if(indexday == -1) indexday = LongFormat.IndexOf("dd", indexdayOfWeek + 3);
                if(indexday == -1) indexday = LongFormat.IndexOf("d", 0, indexdayOfWeek);
                if(indexday == -1) indexday = LongFormat.IndexOf("d", indexdayOfWeek + 3);
            }

            int indexyear = LongFormat.IndexOf("yyyy");
            // A two-digit year pattern is still written out as four-digit "yyyy".
            if(indexyear==-1) indexyear = LongFormat.IndexOf("yy");

            List<int> order = new List<int>();
            if (indexmonth != -1) order.Add(indexmonth);
            if(indexday != -1) order.Add(indexday);
            if (indexdayOfWeek != -1) order.Add(indexdayOfWeek);
            if (indexyear != -1) order.Add(indexyear);

            order.Sort();

            string FormattedLongString = "";
            foreach (int b in order) {
                if (b == indexmonth) FormattedLongString += "MMM";
                else if (b == indexday) FormattedLongString += "dd";
                else if (b == indexdayOfWeek) FormattedLongString += "ddd";
                else if (b == indexyear) FormattedLongString += "yyyy";
                FormattedLongString += " ";
            }

            // Trim drops the space added after the last token.
            mLongFormatString = FormattedLongString.Trim();

            string ShortFormat = mFormatInfo.ShortDatePattern;
            int indexmonthShortFormat = ShortFormat.IndexOf("M");
            int indexdayShortFormat = ShortFormat.IndexOf("d");
            int indexyearShortFormat = ShortFormat.IndexOf("y");

            List<int> ShortOrder = new List<int>();
            if (indexmonthShortFormat != -1) ShortOrder.Add(indexmonthShortFormat);
            if (indexdayShortFormat != -1) ShortOrder.Add(indexdayShortFormat);
            if (indexyearShortFormat != -1) ShortOrder.Add(indexyearShortFormat);

            ShortOrder.Sort();

            string FormattedShortString = "";
            foreach (int b in ShortOrder) {

                // The separator is always "/" whatever the culture uses.
                if (FormattedShortString != "") FormattedShortString += "/";

                if (b == indexmonthShortFormat) FormattedShortString += "MM";
                else if (b == indexdayShortFormat) FormattedShortString += "dd";
                else if (b == indexyearShortFormat) FormattedShortString += "yyyy";
            }

            mShortFormatString = FormattedShortString.Trim();
        }

        /// <summary>
        /// Copies the option bytes into a new list, so the clone and the original do not share
        /// options.
        /// </summary>
        public object Clone() {
            TTScreenSaver res = new TTScreenSaver();
            res.mType = mType;
            foreach (byte option in mParams) {
                res.mParams.Add(option);
            }
            return res;
        }

        /// <summary>
        /// A clock returns its time and date option bytes; other types return nothing. Indexes 1
        /// and 2 exist only once the ScreenSaverType setter has filled the list.
        /// </summary>
        internal IEnumerable<byte> GetOptions() {
            List<byte> result = new List<byte>();
            switch (mType) {
                case TYPE_CLOCK:
                    result.Add(mParams[1]);
                    result.Add(mParams[2]);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Block layout: startnr as two BitConverter bytes, two fixed bytes, then short-date codes,
        /// then long-date codes, padded to 106 bytes. For en-US, "MM/dd/yyyy" gives 1,3,5 and "ddd
        /// MMM dd yyyy" gives 4,2,3,5, so 11 bytes are followed by 95 zeros.
        /// </summary>
        internal static IEnumerable<byte> GetDateFormattingOptions(short startnr) {

            mFormatInfo = null;
            Thread t = new Thread(GetFormatInfo);
            t.Start();
            t.Join();

            List<byte> res = new List<byte>();
            res.AddRange(BitConverter.GetBytes(startnr));
            res.Add(67);//xpos
            res.Add((byte)0);//fontcolor

            // Element codes are emitted in the order their letters appear in the derived short
            // pattern.
            int indexmonth = mShortFormatString.IndexOf("M");
            int indexday = mShortFormatString.IndexOf("d");
            int indexyear = mShortFormatString.IndexOf("y");

            List<int> order = new List<int>();
            if (indexmonth != -1) order.Add(indexmonth);
            if (indexday != -1) order.Add(indexday);
            if (indexyear != -1) order.Add(indexyear);

            order.Sort();

            foreach (int b in order) {
                if(b == indexmonth) res.Add(DATE_TIME_MONTHNR);
                if(b == indexday) res.Add(DATE_TIME_DAYNR);
                if(b == indexyear) res.Add(DATE_TIME_YEAR);
            }

            // Weekday and day are located as in GetFormatInfo, so the "ddd" letters are not
            // mistaken for the day number.
            indexmonth = mLongFormatString.IndexOf("M");
            int indexdayOfWeek = mLongFormatString.IndexOf("ddd");
            if (indexdayOfWeek == -1) {
                indexday = mLongFormatString.IndexOf("dd");
            } else {
                indexday = mLongFormatString.IndexOf("dd", 0, indexdayOfWeek);
                if (indexday == -1) indexday = mLongFormatString.IndexOf("dd", indexdayOfWeek + 3);
            }
            indexyear = mLongFormatString.IndexOf("y");

            order = new List<int>();
            if (indexmonth != -1) order.Add(indexmonth);
            if (indexday != -1) order.Add(indexday);
            if (indexdayOfWeek != -1) order.Add(indexdayOfWeek);
            if (indexyear != -1) order.Add(indexyear);

            order.Sort();

            // When fewer than four long-date parts are found, a single zero byte goes before them.
            if(order.Count < 4) res.Add(0);
            foreach (int b in order) {
                if (b == indexmonth) res.Add(DATE_TIME_MONTHNAME);
                if (b == indexday) res.Add(DATE_TIME_DAYNR);
                if (b == indexdayOfWeek) res.Add(DATE_TIME_DAYNAME);
                if (b == indexyear) res.Add(DATE_TIME_YEAR);
            }

            // The block is always exactly 106 bytes: longer output is cut and shorter output is
            // zero-filled.
            if (res.Count > 106) res = res.GetRange(0, 106);
            res.AddRange(new byte[106 - res.Count]);

            return res;
        }

        /// <summary>
        /// Month names come from the same new-thread culture as the date patterns.
        /// </summary>
        internal static string[] GetMonthNames() {
            mFormatInfo = null;
            Thread t = new Thread(GetFormatInfo);
            t.Start();
            t.Join();
            return mFormatInfo.AbbreviatedMonthNames;
        }

        public static string[] GetDayNames() {
            mFormatInfo = null;
            Thread t = new Thread(GetFormatInfo);
            t.Start();
            t.Join();
            string[] daynames = mFormatInfo.AbbreviatedDayNames;
            for (int i = 0; i < daynames.Length; i++) {
                daynames[i] = daynames[i].ToUpper();
            }
            return daynames;
        }
    }
}
