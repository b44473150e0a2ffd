/*
 * Writes a semicolon-separated text file framed by a "TTHIF" line at each end. The constructor
 * writes the first marker, and Finish writes the last one, then flushes and closes. Rows are built
 * from strings or objects, and every field passes through CheckNbtString so it cannot break a row
 * or split a field.
 */
using System.Text;
using System.IO;
using System;
using System.Collections.Generic;

namespace be.cyladex.nbtfile.classes {
    public class NbtStreamWriter : StreamWriter
    {
        /// <summary>
        /// Defaults to UTF-16 (Encoding.Unicode). Because append is false, an existing file is
        /// overwritten.
        /// </summary>
        public NbtStreamWriter(string fileName) : this(fileName, Encoding.Unicode) { }
        public NbtStreamWriter(string fileName, Encoding encoding) : base(fileName, false, encoding)
        {
            WriteLine("TTHIF");
        }


        /// <summary>
        /// Null text writes nothing, not even an empty line; the object overload below behaves the
        /// same way.
        /// </summary>
        public override void WriteLine(string text)
        {
            if (text != null)
                base.WriteLine(text);
        }

        internal void WriteText(string text1, string text2)
        {
            WriteText(new string[] { text1, text2 });
        }

        /// <summary>
        /// A null item becomes a single space field. An exception while building or writing the
        /// line is passed on to the caller.
        /// </summary>
        internal void WriteData(IEnumerable<Object> objects)
        {
            try
            {
                string s = "";
                foreach (Object o in objects)
                {
                    if (o == null)
                        s += (CheckNbtString("") + ";");
                    else
                        s += (CheckNbtString(o.ToString()) + ";");
                }
                WriteLine(s);
            }
            catch (Exception e)
            {
                throw;
            }
        }

        internal void WriteData(params Object[] objects)
        {
            WriteData((IEnumerable<Object>)objects);
        }

        /// <summary>
        /// Every field ends in a semicolon, the last one included: WriteText("x", null) writes "x;
        /// ;".
        /// </summary>
        internal void WriteText(IEnumerable<string> texts)
        {
                string s = "";
                foreach (string text in texts)
                  s += (CheckNbtString(text) + ";");
                WriteLine(s);
        }

        /// <summary>
        /// Semicolons become commas because ';' separates fields. Example: "  a;b" followed by CRLF
        /// loses the CRLF, becomes "a,b" after the swap, and keeps that form after trimming. A lone
        /// CR is kept.
        /// </summary>
        private string CheckNbtString(string text)
        {
            if (text == null)
                return " ";
            if (text.Contains("\r\n"))
                text = text.Replace("\r\n","");
            if (text.Contains("\n"))
                text = text.Replace("\n", "");
            if (text.Contains(";"))
                text = text.Replace(';', ',');
            if(text.Trim().Equals(""))
                return " ";
            return text.Trim();
        }

        internal void Finish()
        {
            try
            {
            WriteLine("TTHIF");
            Flush();
            Close();
            }
            catch (Exception e)
            {
                
            }
        }

        public override void WriteLine(object o)
        {
            if (o != null)
                base.WriteLine(o);
        }

        /// <summary>
        /// A null or empty default becomes a single space, so the result is never empty:
        /// CheckName("  ", null) gives " ".
        /// </summary>
        internal string CheckName(string toCheck, string defaultVal)
        {
            if (defaultVal == null || defaultVal.Equals(""))
                defaultVal = " ";
            if (toCheck == null)
                return defaultVal;
            string s = CheckNbtString(toCheck);
            if (s.Trim().Equals(""))
                return defaultVal;
            return s;
        }
    }
}
