/*
 * Appends timestamped text lines and exception chains to GuiLog.log, which is opened in append
 * mode in the working directory when the class is first used. Both Log overloads share one writer
 * and a counter that forces a flush after 101 entries. EndLog closes the writer and stream, after
 * which Log(string) silently swallows write errors.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace be.cyladex.logger
{
    public static class TTLogger
    {
        private static FileStream mStream = new FileStream("GuiLog.log", FileMode.Append);
        private static StreamWriter mWriter = new System.IO.StreamWriter(mStream);
        /// <summary>
        /// Counts entries since the last flush; once it reaches 101 it is reset to 0.
        /// </summary>
        private static int teller = 0;

        public static void Log(string text)
        {
            try
            {
                // Only the console copy leaves out the date.
                if (Debugger.IsAttached) Console.WriteLine(DateTime.Now.ToLongTimeString() + ": " + text);
                mWriter.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + ": " + text);
                teller++;
                if (teller > 100)
                {
                    mWriter.Flush();
                    teller = 0;
                }
            }
            catch (Exception)
            {
            }
        }

        public static void Flush()
        {
            try
            {
                mWriter.Flush();
                teller = 0;
            }
            catch (Exception)
            {
            }
        }

        public static void EndLog()
        {
            try
            {
                mWriter.Flush();
                mWriter.Close();
                mStream.Close();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Writes each exception in the InnerException chain, with the outermost as LVL0, between
        /// START and STOP lines; the whole chain counts as one entry. Write errors are not caught
        /// here.
        /// </summary>
        internal static void Log(Exception e)
        {
            mWriter.WriteLine(" ");
            mWriter.WriteLine(" ");
            int i = 0;
            while (e != null)
            {
                mWriter.WriteLine(" ");                
                mWriter.WriteLine(DateTime.Now.ToLongTimeString() + ": START EXCEPTION LVL" + i.ToString());
                mWriter.WriteLine(e.Message);       
                mWriter.WriteLine(e.StackTrace);
                mWriter.WriteLine(DateTime.Now.ToLongTimeString() + ": STOP EXCEPTION LVL" + i.ToString());
                mWriter.WriteLine(" ");
                e = e.InnerException;
                i++;
            }
            mWriter.WriteLine(" ");
            mWriter.WriteLine(" ");
            teller++;
            if (teller > 100)
            {
                mWriter.Flush();
                teller = 0;
            }            
        }        
    }
}
