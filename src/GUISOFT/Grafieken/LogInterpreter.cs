/*
 * Downloads daily log files from a central unit over HTTP and turns them into per-address summary
 * files on disk. A background thread started by the constructor reads the unit's serial number and
 * creates a log folder named after it. It then fetches every finished day newer than the one
 * recorded in dates.log, and afterwards polls today's temporary logs every fifteen minutes. Each
 * downloaded day is dropped into a temp folder, which a second thread drains in creation order: it
 * splits the lines by address into device files and rolls them up into all, daily and monthly
 * files. The two threads share mStop, the temp folder and the interpreter's sleep, which the
 * download thread ends with Thread.Interrupt whenever a new file is ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Threading;
using System.Management;
using Cyladex.SmartLogic;
using be.cyladex.nbtbase.classes;
using be.cyladex.logger;

namespace GUISOFT.Grafieken
{
    /// <summary>
    /// One instance serves one central unit and owns two worker threads; Stop is the only place
    /// mStop is set, so it is the only way to end them.
    /// </summary>
    public class LogInterpreter
    {
        /// <summary>
        /// Taken from the line that follows "SerialNumber;" in the serialnr.cgi reply; it also
        /// names the log folder, so it is checked against the logs base before mLogDir is set.
        /// </summary>
        public string mSerialNumber;
        /// <summary>
        /// Used here only to name the download thread; -1 until the constructor assigns it.
        /// </summary>
        public int mCentralNumber = -1;
        /// <summary>
        /// Empty until the serial number passes the path check; every file path in this class is
        /// built from it, and the interpreter thread is started only after it is set.
        /// </summary>
        internal string mLogDir = "";
        /// <summary>
        /// Handshake between DownloadData, which clears it and polls it, and
        /// Client_DownloadDataCompleted, which sets it when a transfer ends without being
        /// cancelled.
        /// </summary>
        bool mCurrentLogFileReceived = true;
        /// <summary>
        /// Supplies the address and base port for every download URL.
        /// </summary>
        public TTCentrale mCentrale = null;
        /// <summary>
        /// Matching lines from today's temporary logs; GetLogs swaps in a whole new list rather
        /// than editing this one, and only when the line count changes.
        /// </summary>
        public List<String> mLogsToday = new List<string>();
        /// <summary>
        /// Last known state and time per address key (the raw fourth log field, e.g. "3,1,12"),
        /// kept across days and files so on-time at midnight and unsolicited offs can be worked
        /// out; within this class only InterpreteLogFile reads and writes it.
        /// </summary>
        internal SortedList<string, StateObject> mLastDeviceStates = new SortedList<string, StateObject>();
        /// <summary>
        /// Checked by both worker threads and by DownloadData between steps so each can return
        /// early once Stop has run.
        /// </summary>
        private bool mStop = false;
        //This really useless array is needed so the download data funtion can't be stopped  synchronously through the stop command
        private byte[] mTotaalOverbodigeArrayWareHetNietDatDeSynchroneDownloadDataNietTeStoppenIs;
        
        /// <summary>
        /// Its popup panels are scanned when today's lines change, and refreshes are posted through
        /// its Dispatcher because GetLogs runs off the window's thread.
        /// </summary>
        private GUISOFT.Windows.GuiWindow mWindow = null;
        /// <summary>
        /// Runs GetLogs: the serial lookup, the backlog download and then the fifteen-minute
        /// polling loop.
        /// </summary>
        private Thread mLogThread = null;
        /// <summary>
        /// A new client is made on every DownloadData call and disposed at its end, so a cancelled
        /// transfer can be dropped without waiting on it.
        /// </summary>
        private WebClient mWebClient = null;
        /// <summary>
        /// Runs InterpreteLogs; stays null until the serial number is known and log harvesting is
        /// enabled.
        /// </summary>
        private Thread mInterPreteLogThread = null;
        /// <summary>
        /// Its central count picks the host name, and its sensor table decides how addresses whose
        /// second field is 20 are summarised.
        /// </summary>
        Installation mInstallation = null;
       
        
       /// <summary>
       /// Stores the collaborators and starts GetLogs on a new thread at once; there is no separate
       /// start call, and work goes on until Stop is called.
       /// </summary>
       public LogInterpreter(GUISOFT.Windows.GuiWindow win, int cenNr, TTCentrale cen, Installation inst)
       {
           mWindow = win;
           mCentrale = cen;
           mCentralNumber = cenNr;
           mInstallation = inst;
           mLogThread = new Thread(GetLogs);
           // The central number in the name tells the download threads of several instances apart.
           mLogThread.Name = "Log Thread " + mCentralNumber;
           mLogThread.Start();
       }

       /// <summary>
       /// Tells both threads to end and wakes them from their sleeps. The interpreter is
       /// interrupted first and given up to two seconds, then the download thread is interrupted;
       /// with join set the caller blocks up to 35 seconds and only logs if the thread is still
       /// alive. When the download thread has already ended, nothing besides setting the flag
       /// happens.
       /// </summary>
       public void Stop(bool join)
       {
           // Set before any interrupt so a woken thread sees it on its next check.
           mStop = true;
           if (mLogThread != null && mLogThread.IsAlive)
           {
               if ((mInterPreteLogThread != null && mInterPreteLogThread.IsAlive))
               {
                   mInterPreteLogThread.Interrupt();
                   mInterPreteLogThread.Join(2000);
               }
               // Breaks the fifteen-minute sleep in GetLogs and the half-second polls in
               // DownloadData and CheckDiskSpace; those loops then notice mStop and leave.
               mLogThread.Interrupt();
               if (join)
               {
                   // The 35-second limit is long enough for a download poll, the temp-drain wait
                   // or a file rewrite to reach its next mStop check.
                   mLogThread.Join(35000);
                   if (mLogThread.IsAlive)
                   {
                       TTLogger.Log("failed to stop LogThread");
                   }
               }
           }
       }

       /// <summary>
       /// Body of the download thread. It loops until the serial number is fetched and the log
       /// folders exist, retrying every 30 seconds, then starts the interpreter thread, downloads
       /// the backlog of finished days and finally polls today's temporary logs every fifteen
       /// minutes until mStop is set. Each stage catches and logs its own errors, so a failure in
       /// one stage still lets the next one run.
       /// </summary>
       void GetLogs()
       {
           string baseHttp = mCentrale.mIpAddress;
           // With a single central the installation's server name is used instead of the central's
           // own address.
           if (mInstallation.mCentrales.Count == 1) baseHttp = mInstallation.mServerName;
           if (!baseHttp.StartsWith("http://")) baseHttp = "http://" + baseHttp;
           // The log web server is reached three ports above the central's port, e.g. a port of
           // 8000 gives 8003.
           baseHttp = baseHttp + ":" + (mCentrale.mPortNr + 3);
           //get serialnr of the central
           while (true)
           {
               try
               {
                   HttpWebRequest myWebRequest = (HttpWebRequest)WebRequest.Create(baseHttp + "/cgi-bin/serialnr.cgi");
                   // An empty WebProxy sends the request straight to the unit instead of through
                   // any system proxy.
                   myWebRequest.Proxy = new WebProxy();
                   string wr = null;
                   using (HttpWebResponse wResp = (HttpWebResponse)myWebRequest.GetResponse())
                   {
                       using (StreamReader reader = new StreamReader(wResp.GetResponseStream()))
                       {
                           wr = reader.ReadToEnd();
                       }
                   }
                   // The reply is split into lines and the serial number is the line right after
                   // the one that is exactly "SerialNumber;"; if that marker is the last line,
                   // split[i + 1] throws and the whole attempt is retried after 30 seconds.
                   string[] split = wr.Split(new char[] { '\n' });
                   for (int i = 0; i < split.Length; i++)
                   {
                       if ((split[i] == ("SerialNumber;")))
                       {
                           mSerialNumber = split[i + 1];
                           break;
                       }
                   }
                   // Checked after the network call so a Stop during the request ends the thread
                   // before any folders are made.
                   if (mStop) return;

                   //try to create log dir with as name the serialnumber if it exists dont do anything
                   string logsBase = App.STORE_DIR + "\\CYLADEX\\LOGS\\";
                   string logDir = logsBase + mSerialNumber;
                   // Rejects a serial number whose full path would land outside the logs base, for
                   // example one holding "..\"; the exception goes to the catch below and the
                   // lookup is retried.
                   if (!Path.GetFullPath(logDir).StartsWith(Path.GetFullPath(logsBase), StringComparison.OrdinalIgnoreCase))
                       throw new InvalidDataException("Invalid serial number: " + mSerialNumber);
                   mLogDir = logDir;
                   // CreateDirectory is only reached for a missing folder, so an existing
                   // serial-number folder and its contents are reused as they are.
                   if (!Directory.Exists(mLogDir)) Directory.CreateDirectory(mLogDir);
                   // The temp folder is the queue between the two threads: GetLogs writes whole
                   // day files into it and InterpreteLogs deletes each one after parsing.
                   if (!Directory.Exists(mLogDir + "\\temp")) Directory.CreateDirectory(mLogDir + "\\temp");
               }
               catch (Exception)
               {
                   // A Stop during the lookup ends the thread here; otherwise the lookup is
                   // retried after a 30-second pause.
                   if (mStop) return;
                   TTLogger.Log("Failed to get Serial number from central unit");
                   Thread.Sleep(30000);
                   continue;
               }
               //set up the Log Interpreter Thread
               if (!GUISOFT.Classes.WorkspaceContext.Current.CurrentSettings.EnableLogHarvesting) return;
               mInterPreteLogThread = new Thread(InterpreteLogs);
               // The log folder is passed as the thread argument, so InterpreteLogs builds its
               // paths from this value rather than from mLogDir.
               mInterPreteLogThread.Start(mLogDir);

               break;
           }

           // Days on or before this one are skipped; a valid dates.log moves it forward.
           DateTime fetchUntil = new DateTime(2001, 1, 1);
           //get latest dates from disk
           try
           {
               if (File.Exists(mLogDir + "\\dates.log"))
               {
                   string[] dates = File.ReadAllLines(mLogDir + "\\dates.log");
                   // dates.log is accepted only as exactly four lines framed by "TT", with a
                   // number in the second line (always written as 1 here) and the last finished
                   // day as year-month-day in the third. Any other layout, or a parse error,
                   // leaves the default in place.
                   if (dates.Length == 4 && dates[0] == "TT" && dates[3] == "TT")
                   {
                       int iteratie = Int32.Parse(dates[1]);
                       string[] spl = dates[2].Split(new char[] { '-' });
                       // Only year, month and day are read, so fetchUntil is midnight of the
                       // stored day and that day itself is never downloaded again.
                       fetchUntil = new DateTime(Int32.Parse(spl[0]), Int32.Parse(spl[1]), Int32.Parse(spl[2]));
                   }

               }
           }
           catch (Exception)
           {
               TTLogger.Log("Failed to get dates from disk");
           }
           //First get a list of all possible dates that have a log file
           List<DateTime> dates2Download = new List<DateTime>();
           try
           {
               // logdir.cgi returns a text listing in which blank or "<" lines are skipped, lines
               // starting with "/" name a year and month folder, and the lines under such a header
               // name that month's day files.
               HttpWebRequest myWebRequest = (HttpWebRequest)WebRequest.Create(baseHttp + "/cgi-bin/logdir.cgi");
               myWebRequest.Proxy = new WebProxy();
               string wr = null;
               using (HttpWebResponse wResp = (HttpWebResponse)myWebRequest.GetResponse())
               {
                   using (StreamReader reader = new StreamReader(wResp.GetResponseStream()))
                   {
                       wr = reader.ReadToEnd();
                   }
               }
               string[] split = wr.Split(new char[] { '\n' });

               int year = 0;
               int month = 0;
               for (int i = 0; i < split.Length; i++)
               {
                   // A bad line only skips itself; the current year and month carry on to the next
                   // line.
                   try
                   {
                       if (split[i].Trim().StartsWith("<") || (split[i].Trim().Equals("")))
                       {
                           continue;
                       }
                       else if ((split[i].StartsWith("/")))
                       {
                           string[] dirsplit = split[i].Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                           // A month header splits into five parts once empty entries are removed;
                           // the fourth is the year and the first two characters of the fifth are
                           // the month, so anything after them, such as a colon, is dropped. Any
                           // other header resets year to 0 so the files listed under it are
                           // ignored.
                           if (dirsplit.Length == 5)
                           {
                               year = Int32.Parse(dirsplit[3]);
                               month = Int32.Parse(dirsplit[4].Remove(2));
                           }
                           else
                           {
                               year = 0;
                               month = 0;
                           }
                           continue;
                       }
                       else if (year != 0)
                       {
                           //Get a list of all dates we should fetch
                           string rawdate = split[i].Trim().Split(new char[] { ' ' })[1];
                           rawdate = rawdate.Replace("doip-", "");
                           rawdate = rawdate.Replace(".log", "");
                           int day = Int32.Parse(rawdate);
                           DateTime found = new DateTime(year, month, day);
                           // Only days after fetchUntil are kept and today is always left out,
                           // since today is covered by the temporary log polling below; Insert(0)
                           // puts the days in reverse listing order.
                           if (found.CompareTo(fetchUntil) > 0 && found.CompareTo(DateTime.Now.Date) != 0)
                               dates2Download.Insert(0, found);
                       }
                       else
                       {
                           continue;
                       }
                   }
                   catch (Exception)
                   {
                   }
                   
               }                   
           }
           catch (Exception)
           {
               TTLogger.Log("Failed to get list of log files");
           }
           try
           {
               //download all the necessary logs
               foreach (DateTime dateToDl in dates2Download)
               {
                   // Each day is downloaded and then written to dates.log straight away, even when
                   // GetLogs only logged a failure, so a restart resumes after that day; a Stop
                   // between the two steps leaves the day to be fetched again.
                   if (mStop) return;
                   GetLogs(dateToDl, baseHttp);
                   if (mStop) return;
                   WriteLogDates(dateToDl);       
               }
               // Wakes the interpreter once more after the whole backlog; WriteLogDates has
               // already woken it after each day.
               mInterPreteLogThread.Interrupt();
           }
           catch (Exception e)
           {
               TTLogger.Log("failed toe get the logs (loop) msg:" + e.Message);
           }

           try
           {
               // Makes yesterday's fetch happen once per day: it is set after the fetch during
               // hour 4 and cleared only during hour 6, so the several fifteen-minute passes
               // within hour 4 fetch only once.
               Boolean cleaned = false;
               while (!mStop)
               {
                   //Check and download today's log file
                   DateTime now = DateTime.Now;
                   //Fetch yesterday's log once a day at 4 o clock in the morning
                   if (!cleaned && now.Hour == 4)
                   {
                       // Yesterday's date with the time cut off; it is downloaded and written to
                       // dates.log just like a backlog day.
                       DateTime wipeUntil = now.Subtract(new TimeSpan(1, 0, 0, 0)).Date;
                       GetLogs(wipeUntil, baseHttp);
                       WriteLogDates(wipeUntil);
                       cleaned = true;
                   }
                   else if (now.Hour == 6) cleaned = false;

                   // Built fresh on each pass so it can be compared with mLogsToday by count.
                   List<string> logsToday = new List<string>();
                   try
                   {
                       //Get a list of today's temporary log files
                       HttpWebRequest myWebRequest = (HttpWebRequest)WebRequest.Create(baseHttp + "/cgi-bin/templogdir.cgi");
                       myWebRequest.Proxy = new WebProxy();
                       string wr = null;
                       using (HttpWebResponse wResp = (HttpWebResponse)myWebRequest.GetResponse())
                       {
                           using (StreamReader reader = new StreamReader(wResp.GetResponseStream()))
                           {
                               wr = reader.ReadToEnd();
                           }
                       }
                       string[] split = wr.Split(new char[] { '\n' });

                       // In the templogdir.cgi listing, the first "/" header that splits into four
                       // parts ending in "templog:" opens the section, the next "/" line closes
                       // it, and every non-blank line in between names one temporary file.
                       Boolean starting = false;
                       for (int i = 0; i < split.Length; i++)
                       {
                           if (mStop) return;
                           if (split[i].Trim().StartsWith("<") || (split[i].Trim().Equals("")))
                           {
                               continue;
                           }
                           else if ((split[i].StartsWith("/")))
                           {
                               if (starting)
                               {
                                   break; //second time we reach '/' we have reached the end of the list
                               }
                               string[] dirsplit = split[i].Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                               if (dirsplit.Length == 4 && dirsplit[3].Equals("templog:"))
                               {
                                   starting = true; //first time we reach '/' we have reached the dir with the tmp logs
                               }
                               continue;
                           }
                           else if (starting)
                           {
                               // The file name is the second non-empty space-separated token and
                               // is fetched from /gui_data/templog/; GetLogsToday appends to the
                               // same list, so the lines of all files in the section end up
                               // together.
                               string url = baseHttp + "/gui_data/templog/" + (split[i].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries))[1];
                               logsToday = GetLogsToday(url, logsToday);
                           }
                           else
                           {
                               continue;
                           }
                       }
                       // Only a change in the number of collected lines triggers the swap and the
                       // panel refresh.
                       if (logsToday.Count != mLogsToday.Count)
                       { 
                            lock (mLogsToday)
                            {
                                mLogsToday.Clear();
                                mLogsToday = logsToday;
                            }
                            // Every panel group of the window is searched; there is no early exit
                            // after the first match.
                            foreach (List<GUISOFT.PopUpPanels.PopUpPanel> panels in mWindow.mPopupPanels)
                            {
                                foreach (GUISOFT.PopUpPanels.PopUpPanel panel in panels)
                                {
                                    // Only panels whose key matches both values are refreshed,
                                    // each through BeginInvoke so the refresh runs on the window's
                                    // thread without blocking this one.
                                    if (panel.GetKey() != null && panel.GetKey().mFnc == 216 && panel.GetKey().mNr == 112)
                                    {
                                        mWindow.Dispatcher.BeginInvoke(new NullHandler(panel.RefreshData));
                                    }
                                }
                            }
                       }
                   }
                   catch (Exception)
                   {
                       TTLogger.Log("failed to read log files for today (" + now.ToShortDateString() + " " + now.ToShortTimeString() + ")");
                   }
                   //Flush log
                   try
                   {
                       TTLogger.Flush();
                       // The sleep ends early on an Interrupt from Stop; the exception is
                       // swallowed and the while condition then sees mStop.
                       Thread.Sleep(900000); //acquire logs from today once every 15 minutes
                   }
                   catch (ThreadInterruptedException)
                   {                 
                   }
               }
           }
           catch (Exception e)
           {
               TTLogger.Log("Exception while reading today log msg:" + e.Message);
           }
        }

        /// <summary>
        /// Fetches one finished day from /gui_data/YYYY/MM/doip-DD.log, with month and day padded
        /// to two digits, and stores two copies: one in temp named YYYY_MM_doip-DD.log for the
        /// interpreter to consume and delete, and one under YYYY\MM as a lasting backup that
        /// ResetLogs can replay. A null download is only logged, and any other error is caught and
        /// logged.
        /// </summary>
        private void GetLogs(DateTime dt, String basehttp)
        {
            try
            {
                //first we try to get the log from the central unit through the web browser
                string log2Get = basehttp + "/gui_data/" + dt.Year.ToString() + "/" + dt.Month.ToString("00") + "/doip-" + dt.Day.ToString("00") + ".log";
                TTLogger.Log("Get log file from = " + basehttp + ", for date = " + dt.ToShortDateString());
                byte[] data = DownloadData(log2Get);
                // A Stop during the download returns before anything is written, even if data
                // arrived.
                if (mStop) return;
                if (data != null)
                {
                    // Runs before writing so the oldest logs can be pruned when free space is low;
                    // it may block until the interpreter has emptied temp.
                    CheckDiskSpace(data.Length);
                    //save data to temp dir
                    //the tempdir contains files representing log data that is not yet integrated int the proper log structure
                    File.WriteAllBytes(mLogDir + "\\temp\\" + dt.Year.ToString() + "_" + dt.Month.ToString("00") + "_doip-" + dt.Day.ToString("00") + ".log", data);

                    //but also save the data in the proper place, just for backup reasons
                    if (!Directory.Exists(mLogDir + "\\" + dt.Year.ToString() + "\\" + dt.Month.ToString("00"))) Directory.CreateDirectory(mLogDir + "\\" + dt.Year.ToString() + "\\" + dt.Month.ToString("00"));
                    // WriteAllBytes replaces an earlier backup of the same day.
                    File.WriteAllBytes(mLogDir + "\\" + dt.Year.ToString() + "\\" + dt.Month.ToString("00") + "\\doip-" + dt.Day.ToString("00") + ".log", data);

                }
                else
                    TTLogger.Log("No log data received for : " + basehttp + ", date = " + dt.ToShortDateString());
            }
            catch (Exception)
            {
                TTLogger.Log("Failed to receive log file for: " + basehttp + ", date = " + dt.ToShortDateString());
            }
        }
        /// <summary>
        /// Rebuilds all device files from the backups: it deletes the devices folder, then copies
        /// every backed-up day from each YYYY\MM folder into temp under the same naming as fresh
        /// downloads, so the interpreter parses them again. Any error, including a missing devices
        /// folder, ends the whole reset through the catch.
        /// </summary>
        public void ResetLogs()
        {
            try
            {
                //First delete the device dir
                Directory.Delete(mLogDir + "\\devices", true);
                //Folow the backuplog structure to find logs that need to be parsed again
                DateTime temp;
                // Years run from 2000 to the current one; ToString("00") leaves four-digit years
                // unchanged, and months are padded to two digits to match the backup folders.
                for (int year = 2000; year <= DateTime.Now.Year; year++)
                {
                    for (int month = 0; month <= 12; month++)
                    {
                        string sYear = year.ToString("00");
                        string sMonth = month.ToString("00");
                        if (Directory.Exists(mLogDir + "\\" + sYear + "\\" + sMonth))
                        {
                            string[] files = Directory.GetFiles(mLogDir + "\\" + sYear + "\\" + sMonth);
                            foreach (string filepath in files)
                            {
                                // The last six characters of a backup path ending in doip-07.log
                                // are "07.log", which leaves "07" as the day.
                                string name = filepath.Substring(filepath.Length - 6, 6);
                                name = name.Replace(".log", "");
                                // File.Copy does not overwrite, so a day already waiting in temp
                                // throws and stops the loop.
                                File.Copy(filepath, mLogDir + "\\temp\\" + sYear + "_" + sMonth + "_doip-" + name + ".log");
                                temp = new DateTime(year, month, Convert.ToInt16(name));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TTLogger.Log("Failed to resetlogs msg:" + e.Message);
            }
            return;
        }

        /// <summary>
        /// Downloads one temporary log file and appends to logstoday every line containing ";L;V;",
        /// ";L;Q;" or ";L;S;", then returns the same list. On Stop or on any failure the list comes
        /// back with whatever it already held; a null download throws in the MemoryStream
        /// constructor and lands in the catch.
        /// </summary>
        private List<String> GetLogsToday(string url, List<String> logstoday)
        {
            try
            {
                byte[] data = DownloadData(url);
                if (mStop) return logstoday;

                using (MemoryStream ms = new MemoryStream(data))
                {
                    using (StreamReader read = new StreamReader(ms))
                    {
                        while (!read.EndOfStream)
                        {
                            string line = read.ReadLine();
                            // Blank lines are skipped before the pattern test; lines are kept in
                            // file order.
                            if (line == null || line.Trim().Equals("")) continue;

                            if (line.Contains(";L;V;") || line.Contains(";L;Q;") || line.Contains(";L;S;"))
                            {
                                logstoday.Add(line);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                TTLogger.Log("Failed to receive log file for today ");
            }
            return logstoday;
        }

        /// <summary>
        /// Downloads a URL with WebClient.DownloadDataAsync and waits by polling every 500 ms, so
        /// Stop can cancel the transfer. After more than 200 polls (about 100 seconds) the transfer
        /// is cancelled and restarted, and the fourth timeout gives up, so one call waits at most
        /// about 400 seconds. The bytes arrive through the shared field set by
        /// Client_DownloadDataCompleted; null means cancelled, failed or timed out.
        /// </summary>
        private byte[] DownloadData(String url)
        {
            try
            {
                // Cleared before the transfer starts so the poll loop waits for this call's
                // completion.
                mCurrentLogFileReceived = false;                
                mWebClient = new WebClient();
                mWebClient.DownloadDataCompleted += Client_DownloadDataCompleted;
                mWebClient.DownloadDataAsync(new Uri(url));
                int wait = 0;
                int cnt = 0;
                while (!mCurrentLogFileReceived)
                {
                    try
                    {
                        // An interrupt only cuts this poll short; it is not counted toward the
                        // timeout, and the loop goes on to check mStop.
                        Thread.Sleep(500);
                        wait++;
                    }
                    catch (ThreadInterruptedException)
                    {
                    }
                    if (mStop)
                    {
                        // After a cancel the handler returns without setting the flag, so the
                        // break is what ends the wait here.
                        mWebClient.CancelAsync();
                        break;
                    }
                    // wait counts polls and cnt counts restarts: restarts happen with cnt at 0, 1
                    // and 2, and at the fourth timeout cnt is 3 and the loop ends with no data.
                    if (wait > 200)//retry if it takes to long
                    {
                        mWebClient.CancelAsync();
                        if (cnt > 2)
                        {
                            break;
                        }
                        mWebClient.DownloadDataAsync(new Uri(url));
                        cnt++;
                        wait = 0;
                    }
                }
                // The field is read and then cleared so the next call starts from null and cannot
                // return these bytes again.
                byte[] tempLogdata = mTotaalOverbodigeArrayWareHetNietDatDeSynchroneDownloadDataNietTeStoppenIs;
                mTotaalOverbodigeArrayWareHetNietDatDeSynchroneDownloadDataNietTeStoppenIs = null;
                // The handler is detached before disposal so no late completion reaches this
                // instance through the old client.
                mWebClient.DownloadDataCompleted -= Client_DownloadDataCompleted;
                mWebClient.Dispose();
                return tempLogdata;
            }
            catch (Exception)
            {
                String error = "Error while downloading data" ;
                // Any exception, for example from the Uri constructor on a malformed URL, is
                // logged with the URL appended and gives null.
                if (url != null) error += url;
                else error += ": null";
                TTLogger.Log(error);
                return null;
            }
        }
        /// <summary>
        /// Runs when a transfer ends. A cancelled transfer returns without setting the flag, so the
        /// poll loop keeps waiting for the restarted transfer or leaves through mStop or the
        /// timeout. Reading e.Result throws when the download failed, which stores null instead; in
        /// both of those cases the flag then releases DownloadData.
        /// </summary>
        void Client_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            //if the download was not canceled get the result
            if (e.Cancelled) return;
            try
            {
                mTotaalOverbodigeArrayWareHetNietDatDeSynchroneDownloadDataNietTeStoppenIs = e.Result;
            }
            catch (Exception)
            {
                mTotaalOverbodigeArrayWareHetNietDatDeSynchroneDownloadDataNietTeStoppenIs = null;
            }
            mCurrentLogFileReceived = true;
        }

        /// <summary>
        /// Records fd as the last finished day in the four-line format that GetLogs reads at
        /// start-up, replacing the whole file each time, then interrupts the interpreter so it
        /// wakes and parses the file just put in temp.
        /// </summary>
        private void WriteLogDates(DateTime fd)
        {

            try
            {
                string[] dates = new String[]{
                                   "TT",
                                   "1",
                                   fd.Year.ToString()+"-"+fd.Month.ToString("00")+"-"+fd.Day.ToString("00"),
                                   "TT"
                               };
                // The date is written as year-month-day with zero-padded month and day, which is
                // the layout the start-up parser splits on '-'.
                File.WriteAllLines(mLogDir + "\\dates.log", dates);
                mInterPreteLogThread.Interrupt();
            }
            catch (Exception e)
            {
                TTLogger.Log("Failed to set Logdate to " + fd.ToShortDateString() + " msg=" + e.Message);
                return;
            }
        }
        /// <summary>
        /// Frees space when the log disk holds less than 100 times the size of the file about to be
        /// written, e.g. a 2 MB file needs at least 200 MB free. It first waits until temp is
        /// empty, then finds the oldest numeric year folder and its oldest month, strips
        /// device-file lines before the following month and deletes that month's backup folder.
        /// Only one month is removed per call, and any error just returns.
        /// </summary>
        private void CheckDiskSpace(long size)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(mLogDir);
                // WMI's Win32_LogicalDisk is looked up by drive: a root of "C:\" becomes the
                // device id "C:".
                ManagementObject dsk = new ManagementObject(@"win32_logicaldisk.deviceid=""" + di.Root.ToString().Replace(@"\", "") + @"""");
                dsk.Get();

                // FreeSpace is read as a string and parsed, in bytes, the same unit as size.
                long freeSpace = long.Parse(dsk["FreeSpace"].ToString());
                if (freeSpace < 100 * size)
                {
                    TTLogger.Log("Disk almost full, deleting eldest logs");
                    // Blocks until InterpreteLogs has processed and deleted every pending file; an
                    // interrupt ends the wait early only when mStop is set.
                    while (Directory.GetFiles(mLogDir + "\\temp").Length != 0)
                    {
                        try
                        {
                            Thread.Sleep(500);
                        }
                        catch (ThreadInterruptedException)
                        {
                            if (mStop) return;
                        }
                    }


                    TTLogger.Log("Getting eldest logyear");
                    // Int32.MaxValue means no folder with a numeric name was found, and then
                    // nothing is deleted.
                    int year = getEldestDir(mLogDir);
                    if (year != Int32.MaxValue)
                    {
                        TTLogger.Log("Getting eldest log month");
                        // The same helper picks the month, since month folder names such as "03"
                        // parse to 3.
                        int month = getEldestDir(mLogDir + "\\" + year);

                        DateTime untilWhen;
                        if (month != Int32.MaxValue)
                        {
                            // The cutoff is the first instant of the month after the eldest one,
                            // in UTC; month 12 rolls over to January of the next year.
                            if (month == 12) untilWhen = new DateTime(year + 1, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                            else untilWhen = new DateTime(year, month + 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        }
                        else
                        {
                            // A year folder without numeric month folders is deleted and the whole
                            // check runs again from the start.
                            Directory.Delete(mLogDir + "\\" + year);
                            CheckDiskSpace(size);
                            return;
                        }
                        TTLogger.Log("Deleting logs: " + year + "\\" + month);
                        // Device files are trimmed to lines at or after the cutoff before the
                        // matching backup folder is removed.
                        DeleteOlderFromLog(untilWhen, mLogDir + "\\devices");
                        Directory.Delete(mLogDir + "\\" + year + "\\" + month, true);
                        // After the December folder the whole year folder is removed as well.
                        if (month == 12) Directory.Delete(mLogDir + "\\" + year, true);

                    }                    
                }
            }
            catch (Exception)
            {
                return;
            }
        }
        /// <summary>
        /// Returns the smallest number among the names of parentDir's subfolders, skipping names
        /// that do not parse; Int32.MaxValue means none parsed or the folder could not be listed.
        /// It serves for both year and month folders.
        /// </summary>
        private int getEldestDir(string parentDir)
        {
            int eldestyear = Int32.MaxValue;
            try
            {
                TTLogger.Log("Getting eldest from: " + parentDir);
                string[] dirs = Directory.GetDirectories(parentDir);
                DirectoryInfo dirinfo;
                foreach (string dir in dirs)
                {
                    try
                    {
                        dirinfo = new DirectoryInfo(dir);
                        TTLogger.Log("checking if " + dirinfo.Name + " is older than " + eldestyear);
                        // A name that is not a whole number throws here and is skipped by the
                        // empty catch.
                        int year = Int32.Parse(dirinfo.Name);
                        if (year < eldestyear) eldestyear = year;
                    }
                    catch (Exception)
                    { }
                }
                TTLogger.Log("returning " + eldestyear + " as eldest");
            }
            catch (Exception)
            {
                TTLogger.Log("Exception while getting eldest log");
            }
            return eldestyear;
        }
        /// <summary>
        /// Walks path depth-first and rewrites each file, keeping only lines whose first ';' field,
        /// in milliseconds since 1970 UTC, falls at or after startDate; all, daily and monthly
        /// files all start with such a stamp. A line that does not parse ends the whole walk
        /// through the catch, leaving later files untouched.
        /// </summary>
        private void DeleteOlderFromLog(DateTime startDate, string path)
        {
            try
            {
                TTLogger.Log("Deleting logs older than " + startDate.ToShortDateString() + " from " + path);
                DateTime January1_1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // Subfolders are handled before this folder's own files, so the deepest files are
                // trimmed first.
                string[] siteDirs = Directory.GetDirectories(path);
                foreach (string siteDir in siteDirs)
                {
                    DeleteOlderFromLog(startDate, siteDir);
                }
                string[] unitFiles = Directory.GetFiles(path);
                foreach (string unitFile in unitFiles)
                {
                    List<String> lines = new List<String>();
                    string[] logLines = File.ReadAllLines(unitFile);
                    for (int i = 0; i < logLines.Length; i++)
                    {
                        string line = logLines[i];
                        // The stamp is turned into a UTC time, e.g. 86,400,000 ms lies exactly one
                        // day after the epoch, and compared with the cutoff.
                        if (January1_1970.AddMilliseconds(Int64.Parse(line.Split(new char[] {';'})[0])).CompareTo(startDate) >= 0)
                        {
                            lines.Add(line);
                        }
                    }
                    // The file is deleted and written again rather than overwritten in place, with
                    // a half-second pause in between; if the write fails, the file stays deleted.
                    File.Delete(unitFile);
                    Thread.Sleep(500);
                    File.WriteAllLines(unitFile, lines);
                }
            }
            catch (Exception)
            {
                TTLogger.Log("Exception while deleting older logs");
                return;
            }
        }
        /// <summary>
        /// Only writes a log line; it does not pause either thread.
        /// </summary>
        internal void Pauze()
        {
            TTLogger.Log("SD Card action on Central unit busy");
        }
        /// <summary>
        /// Body of the interpreter thread. Each pass lists dir\temp, processes the files oldest
        /// first by creation time and deletes each one after InterpreteLogFile returns, even when
        /// parsing failed inside it. When temp is empty the thread sleeps with no timeout until an
        /// Interrupt from WriteLogDates, GetLogs or Stop wakes it.
        /// </summary>
        private void InterpreteLogs(object dir)
            {
                while (!mStop)
                {
                    try
                    {
                        DirectoryInfo logdir = new DirectoryInfo(dir + "\\temp");
                        FileSystemInfo[] files = logdir.GetFileSystemInfos();
                        if (files.Length > 0)
                        {
                            // Creation order is used because mLastDeviceStates carries each
                            // address's state from one file into the next.
                            IOrderedEnumerable<FileSystemInfo> filelists = files.OrderBy(f => f.CreationTime);
                            files = filelists.ToArray();
                            for (int j = 0; j < files.Length; j++)
                            {
                                InterpreteLogFile(files[j].FullName, dir + "\\devices");
                                // Deleting after parsing makes the temp folder both the work queue
                                // and the signal CheckDiskSpace waits on.
                                File.Delete(files[j].FullName);
                                if (mStop)
                                {
                                    break;
                                }                          
                            }
                        }
                        else
                        {
                            try
                            {
                                // An infinite sleep costs nothing while idle; only
                                // Thread.Interrupt ends it, after which the while condition
                                // rechecks mStop.
                                Thread.Sleep(Timeout.Infinite);
                            }
                            catch (ThreadInterruptedException)
                            {
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        TTLogger.Log("Exception in Log Interpreter thread msg:" + e.Message);
                    }
                }
            }
        /// <summary>
        /// Parses one day file from temp into the devices folder. Lines are ';'-separated with a
        /// millisecond stamp first, "L" second, a kind letter third and a comma address a,b,c
        /// fourth; accepted lines are grouped by address and appended to toPath\b\a-c-all.log. For
        /// some addresses it then updates a -daily.log and rebuilds a -monthly.log, and finally
        /// credits a whole day of on-time to addresses that were last on but sent nothing in this
        /// file.
        /// </summary>
        private void InterpreteLogFile(string fromPath, string toPath)
        {
            try
            {
                //first we read all the data in ram ASAP
                string[] olddata = null;
                int s = 0;
                // Up to 20 reads, half a second apart, while the file cannot be opened; if all of
                // them fail the file is skipped here, and InterpreteLogs deletes it anyway.
                while (s < 20)
                {
                    try
                    {
                        s++;
                        olddata = File.ReadAllLines(fromPath);
                        break;
                    }
                    catch (IOException)
                    {
                        try
                        {
                            Thread.Sleep(500);
                        }
                        catch (ThreadInterruptedException)
                        {                            
                        }
                    }
                }
                if (olddata == null) return;
                //Parse events and put every event for 1 adres in a sorted list of string arrays
                SortedList<string, List<string>> adresTolines = new SortedList<string, List<string>>();
                for (int tel = 0; tel < olddata.Length; tel++)
                {
                    // Every line is split even if it is not a log line; the checks below decide
                    // whether it is kept.
                    string[] line = olddata[tel].Split(new char[] { ';' });
                    try
                    {
                        // Kinds V and Q are always kept, S only when the address's second field is
                        // 1, 2, 6, 15 or 103, B only when the line has exactly six fields, and T
                        // never; a malformed address or number drops the line.
                        if (line.Length > 1 && line[1] == "L")
                        {
                            bool good = false;
                            string[] adres = null;
                            try
                            {
                                adres = line[3].Split(new char[] { ',' });
                                switch (line[2])
                                {
                                    case "V":
                                        {
                                            good = true;
                                            break;
                                        }
                                    case "Q":
                                        {
                                            good = true;
                                            break;
                                        }
                                    case "S":
                                        {
                                            if (Int32.Parse(adres[1]) == 1 || Int32.Parse(adres[1]) == 2 || Int32.Parse(adres[1]) == 6 || Int32.Parse(adres[1]) == 103 || Int32.Parse(adres[1]) == 15) good = true;
                                            break;
                                        }
                                    case "B":
                                        {
                                            if (line.Length == 6) good = true;
                                            break;
                                        }
                                    case "T":
                                        {
                                            break;
                                        }
                                }
                            }
                            catch (Exception)
                            {
                                good = false;
                            }
                            if (good)
                            {
                                if (!adresTolines.ContainsKey(line[3]))
                                    adresTolines.Add(line[3], new List<string>());
                                // The whole original line is stored, so the all log holds raw
                                // lines and later steps re-split them.
                                adresTolines[line[3]].Add(olddata[tel]);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                //Save updated data in a buffer and as a backup --- re going to use this later 
                for (int i = 0; i < adresTolines.Count; i++)
                {
                    string[] adres = adresTolines.Keys[i].Split(new char[] { ',' });
                    // Folders are per second address field and files per first and third, e.g.
                    // address "3,1,12" goes to toPath\1\3-12-all.log.
                    if (!Directory.Exists(toPath + "\\" + adres[1])) Directory.CreateDirectory(toPath + "\\" + adres[1]);
                    if (!File.Exists(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-all.log"))
                        File.WriteAllLines(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-all.log", adresTolines.Values[i].ToArray());
                    else
                        File.AppendAllLines(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-all.log", adresTolines.Values[i].ToArray());
                    //Save daily on and daily off log per adres
                    if (((Int32.Parse(adres[1]) == 20 && mInstallation.mSensors.ContainsKey(new TTAdres(Byte.Parse(adres[0]), (byte)20, Int16.Parse(adres[2])))) || ((Int32.Parse(adres[1]) == 1) || (Int32.Parse(adres[1]) == 2) || (Int32.Parse(adres[1]) == 103) || (Int32.Parse(adres[1]) == 6))) || Int32.Parse(adres[1]) == 15)
                    {
                        SortedList<DateTime, int> dayTotaalOn = new SortedList<DateTime, int>();
                        List<String> lines;
                        // With a daily file present only this file's lines are added; without one
                        // the whole all log, which now includes them, is replayed to build it.
                        if (File.Exists(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-daily.log"))
                            lines = adresTolines.Values[i];//Just parse the new log data
                        else
                            lines = new List<string>(File.ReadAllLines(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-all.log"));//if a daily log file doesn't exist yet create it from the all log data
                        DateTime January1_1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        foreach (string line in lines)
                        {
                            {
                                bool update = true;
                                string[] lineSplit = line.Split(new char[] { ';' });
                                // The state is the fifth field, or the sixth for second fields 6
                                // and 103.
                                int state = Int32.Parse(lineSplit[4]);
                                if (Int32.Parse(adres[1]) == 6 || Int32.Parse(adres[1]) == 103) state = Int32.Parse(lineSplit[5]);
                                if (state > 32512) continue;//filter out layer ok's and info messages
                                // Stamps are milliseconds since 1970 UTC and are bucketed by local
                                // time from here on.
                                DateTime toLocalTime = January1_1970.AddMilliseconds(Int64.Parse(lineSplit[0]));
                                DateTime toLocalLocalTime = toLocalTime.ToLocalTime();
                                // Pulse counters keep only their Q lines, moved to a quarter-hour
                                // mark; any other line from them is ignored.
                                if (Int32.Parse(adres[1]) == 20 && (mInstallation.mSensors[new TTAdres(Byte.Parse(adres[0]), (byte)20, Int16.Parse(adres[2]))].mType == Sensor.TYPE_PULSE_COUNTER || mInstallation.mSensors[new TTAdres(Byte.Parse(adres[0]), (byte)20, Int16.Parse(adres[2]))].mType == Sensor.TYPE_24h_PULSE_COUNTER))
                                {
                                    //get battery state from log
                                    if (lineSplit[2] == "Q")
                                    {
                                        // Seconds are dropped and the minute moved back by a or by
                                        // a + 15, so 10:29 (a = 14) becomes 10:15 and 10:22 (a =
                                        // 7) becomes 10:00.
                                        int a = toLocalLocalTime.Minute % 15;
                                        toLocalLocalTime = new DateTime(toLocalLocalTime.Year, toLocalLocalTime.Month, toLocalLocalTime.Day, toLocalLocalTime.Hour, toLocalLocalTime.Minute, 0);
                                        if (a > 7)
                                            toLocalLocalTime = toLocalLocalTime.AddMinutes(-1 * a);
                                        else
                                            toLocalLocalTime = toLocalLocalTime.AddMinutes(-1 * (a + 15));
                                    }
                                    else update = false;
                                }
                                try
                                {
                                    if (update)
                                    {
                                        // Only the first value at a given local time is kept;
                                        // later lines with the same time are dropped.
                                        if (!dayTotaalOn.ContainsKey(toLocalLocalTime))
                                        {
                                            if (Int32.Parse(adres[1]) == 20 && mInstallation.mSensors[new TTAdres(Byte.Parse(adres[0]), (byte)20, Int16.Parse(adres[2]))].mType == Sensor.TYPE_TEMPERATURE_SENSOR)
                                            {
                                                // Temperature-type sensors keep only values strictly
                                                // between 2230 and 3730.
                                                if (state > 2230 && state < 3730) dayTotaalOn.Add(toLocalLocalTime, state);
                                            }
                                            else dayTotaalOn.Add(toLocalLocalTime, state);
                                        }
                                    }
                                }
                                catch (Exception)
                                { }

                            }
                        }
                        // type 1 keeps a daily min and max, 2 a daily sum and 3 a daily on-time;
                        // it stays 1 only for second field 20 sensors that are not pulse counters.
                        int type = 1;
                        switch (Int32.Parse(adres[1]))
                        {
                            case 20:
                                {
                                    int sensorType = mInstallation.mSensors[new TTAdres(Byte.Parse(adres[0]), (byte)20, Int16.Parse(adres[2]))].mType;
                                    if (sensorType == Sensor.TYPE_PULSE_COUNTER || sensorType == Sensor.TYPE_24h_PULSE_COUNTER)
                                        type = 2;
                                    break;
                                }
                            case 1:
                            case 2:
                            case 6:
                            case 15:                            
                            case 103:
                                type = 3;
                                break;
                                
                        }
                        switch (type)
                        {
                            case 1: //No on/off here: keep min and max values as log data
                                {
                                    SortedList<DateTime, int> dayTotaalMin = new SortedList<DateTime, int>();
                                    SortedList<DateTime, int> dayTotaalMax = new SortedList<DateTime, int>();
                                    // Per local day, the lowest and highest value among the new
                                    // lines.
                                    for (int i2 = 0; i2 < dayTotaalOn.Count; i2++)
                                    {
                                        DateTime tempTime = dayTotaalOn.Keys[i2];
                                        DateTime dayStamp = tempTime.Date;
                                        if (!dayTotaalMin.ContainsKey(dayStamp))
                                            dayTotaalMin.Add(dayStamp, dayTotaalOn.Values[i2]);
                                        else if (dayTotaalMin[dayStamp] > dayTotaalOn.Values[i2]) dayTotaalMin[dayStamp] = dayTotaalOn.Values[i2];
                                        if (!dayTotaalMax.ContainsKey(dayStamp))
                                            dayTotaalMax.Add(dayStamp, dayTotaalOn.Values[i2]);
                                        else if (dayTotaalMax[dayStamp] < dayTotaalOn.Values[i2]) dayTotaalMax[dayStamp] = dayTotaalOn.Values[i2];
                                    }
                                    SortedList<DateTime, int[]> dayTotaalMinMax = new SortedList<DateTime, int[]>();
                                    // The stored daily min/max rows are read back keyed by local
                                    // midnight, so new values widen the stored range instead of
                                    // replacing it.
                                    if (File.Exists(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-daily.log"))
                                    {
                                        string[] logLines = File.ReadAllLines(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-daily.log");
                                        for (int i2 = 0; i2 < logLines.Length; i2++)
                                        {
                                            string[] line = logLines[i2].Split(new char[] { ';' });
                                            try
                                            {
                                                DateTime igen = January1_1970.AddMilliseconds(Int64.Parse(line[0]));
                                                DateTime lokaleTijd = igen.ToLocalTime();
                                                dayTotaalMinMax.Add(lokaleTijd, new int[] { Int32.Parse(line[1]), Int32.Parse(line[2]) });
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                    for (int i2 = 0; i2 < dayTotaalMin.Count; i2++)
                                    {
                                        // Both lists were filled with the same days, so index i2
                                        // lines up the min and the max of one day.
                                        if (dayTotaalMinMax.ContainsKey(dayTotaalMin.Keys[i2]))
                                        {
                                            if (dayTotaalMin.Values[i2] < dayTotaalMinMax[dayTotaalMin.Keys[i2]][0]) dayTotaalMinMax[dayTotaalMin.Keys[i2]][0] = dayTotaalMin.Values[i2];
                                            if (dayTotaalMax.Values[i2] > dayTotaalMinMax[dayTotaalMax.Keys[i2]][1]) dayTotaalMinMax[dayTotaalMax.Keys[i2]][1] = dayTotaalMax.Values[i2];
                                        }
                                        else
                                            dayTotaalMinMax.Add(dayTotaalMin.Keys[i2], new int[] { dayTotaalMin.Values[i2], dayTotaalMax.Values[i2] });
                                    }
                                    List<string> minMaxLines = new List<string>();
                                    January1_1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                                    foreach (KeyValuePair<DateTime, int[]> minmax in dayTotaalMinMax)
                                    {
                                        // Rows are written as epoch milliseconds of local midnight
                                        // converted to UTC, then min and max.
                                        minMaxLines.Add(((Int64)minmax.Key.ToUniversalTime().Subtract(January1_1970).TotalMilliseconds).ToString() + ";" + minmax.Value[0] + ";" + minmax.Value[1]);
                                    }
                                    File.WriteAllLines(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-daily.log", minMaxLines.ToArray());
                                    break;
                                }
                            case 3: //saving monthly values
                                {
                                    // We start by saving a list of dates with sortedlists containing the changes per day

                                    SortedList<DateTime, SortedList<DateTime, int>> dateToLogs = new SortedList<DateTime, SortedList<DateTime, int>>();
                                    // Each local day gets its own time-sorted list of states.
                                    for (int i2 = 0; i2 < dayTotaalOn.Count; i2++)
                                    {
                                        DateTime tempTime = dayTotaalOn.Keys[i2];
                                        DateTime dayStamp = tempTime.Date;
                                        if (!dateToLogs.ContainsKey(dayStamp))
                                        {
                                            dateToLogs.Add(dayStamp, new SortedList<DateTime, int>());
                                        }
                                        dateToLogs[dayStamp].Add(dayTotaalOn.Keys[i2], dayTotaalOn.Values[i2]);
                                    }
                                    // second we calculate the ammount of "on" time from these logs 
                                    SortedList<DateTime, int> dayTotaalOn2 = new SortedList<DateTime, int>();
                                    // For each day the on-time in milliseconds is built from
                                    // transitions: the first entry seeds the total with the time
                                    // since midnight if the device was already on, each 0 after a
                                    // non-zero state adds the elapsed time, and a non-zero last
                                    // entry adds the time left until midnight. Example with the
                                    // previous day ending off: on at 08:00, off at 10:00 and on at
                                    // 22:00 give 0 + 2 h + 2 h = 14,400,000 ms.
                                    for (int i2 = 0; i2 < dateToLogs.Count; i2++)
                                    {
                                        SortedList<DateTime, int> logs = dateToLogs.Values[i2];
                                        bool AngleChanged = false;
                                        StateObject lastState = null;
                                        for (int j2 = 0; j2 < logs.Count; j2++)
                                        {
                                            AngleChanged = false;
                                            if (!dayTotaalOn2.ContainsKey(logs.Keys[j2].Date))
                                            {
                                                AngleChanged = true;
                                                if (logs.Values[j2] == 0)
                                                {
                                                    // get the last state for this adres , if we don't have that we'll use 'off' since there can't be an off->off sequence of states
                                                    int lastDeviceState = -1;
                                                    // With no stored state the default -1 counts as on,
                                                    // so a day that opens with an off is credited from
                                                    // midnight.
                                                    if (mLastDeviceStates.ContainsKey(adresTolines.Keys[i])) lastDeviceState = (int)mLastDeviceStates[adresTolines.Keys[i]].mState;
                                                    if (lastDeviceState != 0)
                                                        dayTotaalOn2.Add(logs.Keys[j2].Date, (int)logs.Keys[j2].TimeOfDay.TotalMilliseconds);
                                                    else
                                                        dayTotaalOn2.Add(logs.Keys[j2].Date, 0);
                                                    // From here the device is off, so a later non-zero
                                                    // entry starts a new run.
                                                    lastState = new StateObject(logs.Keys[j2], 0);
                                                }
                                                // if this is log of a device that's turning on and we haven't registered an on -> off transition
                                                else
                                                {
                                                    //get the last state of this adres, if we don't have that we assume that the device was off
                                                    int lastDeviceState = 0;
                                                    // With no stored state the default 0 counts as off,
                                                    // so a day that opens with an on starts at 0 and its
                                                    // time is counted later from lastState.
                                                    if (mLastDeviceStates.ContainsKey(adresTolines.Keys[i])) lastDeviceState = (int)mLastDeviceStates[adresTolines.Keys[i]].mState;
                                                    // If the address was already on, the time from
                                                    // midnight to this entry is counted now and the run
                                                    // goes on from this entry.
                                                    if (lastDeviceState == 0)
                                                        dayTotaalOn2.Add(logs.Keys[j2].Date, 0);
                                                    else 
                                                        dayTotaalOn2.Add(logs.Keys[j2].Date, (int)logs.Keys[j2].TimeOfDay.TotalMilliseconds);
                                                    lastState = new StateObject(logs.Keys[j2], logs.Values[j2]);
                                                }
                                            }
                                            //if this is the last log of the day, we have to add the time left on the last state
                                            if (j2 == logs.Count - 1)
                                            {
                                                AngleChanged = true;
                                                if (logs.Values[j2] != 0)
                                                {
                                                    if (lastState.mState != 0)
                                                        dayTotaalOn2[logs.Keys[j2].Date] += (int)(new TimeSpan(24, 0, 0).Subtract(lastState.mDateTime.TimeOfDay)).TotalMilliseconds;
                                                    else
                                                        dayTotaalOn2[logs.Keys[j2].Date] += (int)(new TimeSpan(24, 0, 0).Subtract(logs.Keys[j2].TimeOfDay)).TotalMilliseconds;
                                                }
                                                else
                                                {
                                                    AngleChanged = false;
                                                }
                                                if (!mLastDeviceStates.ContainsKey(adresTolines.Keys[i]))
                                                    mLastDeviceStates.Add(adresTolines.Keys[i], new StateObject(logs.Keys[j2], logs.Values[j2]));
                                                else
                                                {
                                                    mLastDeviceStates[adresTolines.Keys[i]].mState = logs.Values[j2];
                                                    mLastDeviceStates[adresTolines.Keys[i]].mDateTime = logs.Keys[j2];
                                                }
                                            }
                                            // Ordinary entries: an off after an on adds the
                                            // elapsed on-time, an on after an off marks the start
                                            // of a new run, and a repeated state changes nothing.
                                            if (!AngleChanged)
                                            {
                                                if (logs.Values[j2] == 0)
                                                {
                                                    if (lastState.mState != 0)
                                                    {
                                                        dayTotaalOn2[logs.Keys[j2].Date] += (int)(logs.Keys[j2].Subtract(lastState.mDateTime)).TotalMilliseconds;
                                                        lastState.mDateTime = logs.Keys[j2];
                                                        lastState.mState = 0;
                                                    }
                                                }
                                                else
                                                {
                                                    if (lastState.mState == 0)
                                                    {
                                                        lastState.mDateTime = logs.Keys[j2];
                                                        lastState.mState = logs.Values[j2];
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // SaveDailyLog adds these totals onto any already stored for
                                    // the same days.
                                    SaveDailyLog(toPath, adres, dayTotaalOn2);
                                    break;
                                }
                            case 2: //saving temperatures
                                {
                                    //Since we don't want the average per second, but we want the average value of the day we needto parse avery log state of the day
                                    SortedList<DateTime, int> dayTotaalTemps = new SortedList<DateTime, int>();
                                    // New values are summed per local day; the sums are added
                                    // below onto the day's stored value from the daily file.
                                    for (int i2 = 0; i2 < dayTotaalOn.Count; i2++)
                                    {
                                        DateTime tempTime = dayTotaalOn.Keys[i2];
                                        DateTime dayStamp = tempTime.Date;
                                        if (dayTotaalTemps.ContainsKey(dayStamp))
                                            dayTotaalTemps[dayStamp] += dayTotaalOn.Values[i2];
                                        else
                                            dayTotaalTemps.Add(dayStamp, dayTotaalOn.Values[i2]);
                                    }
                                    //save daily temp data, after the new log info was pertied we have to save the updated daily log  (created averages over counted days)
                                    //the data is only changer for a particular day
                                    //We adtjust the original log files for daily data here
                                    SortedList<DateTime, int> dayTotalTemps = new SortedList<DateTime, int>();

                                    // Stored rows are read back keyed by local midnight so the new
                                    // sums for the same day add onto them.
                                    if (File.Exists(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-daily.log"))
                                    {
                                        string[] logLines = File.ReadAllLines(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-daily.log");
                                        for (int i2 = 0; i2 < logLines.Length; i2++)
                                        {
                                            string[] line = logLines[i2].Split(new char[] { ';' });
                                            try
                                            {
                                                DateTime igen = January1_1970.AddMilliseconds(Int64.Parse(line[0]));
                                                DateTime lokaleTijd = igen.ToLocalTime();
                                                dayTotalTemps.Add(lokaleTijd, Int32.Parse(line[1]));
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                    for (int i2 = 0; i2 < dayTotaalTemps.Count; i2++)
                                    {
                                        if (dayTotalTemps.ContainsKey(dayTotaalTemps.Keys[i2]))
                                            dayTotalTemps[dayTotaalTemps.Keys[i2]] += dayTotaalTemps.Values[i2];
                                        else
                                            dayTotalTemps.Add(dayTotaalTemps.Keys[i2], dayTotaalTemps.Values[i2]);
                                    }
                                    List<string> outputLines = new List<string>();
                                    foreach (KeyValuePair<DateTime, int> pair in dayTotalTemps)
                                    {
                                        outputLines.Add(((Int64)pair.Key.ToUniversalTime().Subtract(January1_1970).TotalMilliseconds).ToString() + ";" + pair.Value.ToString());
                                    }
                                    File.WriteAllLines(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-daily.log", outputLines.ToArray());
                                    break;
                                }
                        }
                        //make available for general use - save monthly total on logs, just a re aggregation
                        switch (type)
                        {
                            // The monthly file is rebuilt from the whole daily file each time,
                            // grouping days under the 15th of their local month and keeping the
                            // lowest min and highest max.
                            case 1:
                                {
                                    string[] logLines = File.ReadAllLines(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-daily.log");
                                    SortedList<DateTime, int[]> logggg = new SortedList<DateTime, int[]>();
                                    for (int i2 = 0; i2 < logLines.Length; i2++)
                                    {
                                        string[] line = logLines[i2].Split(new char[] { ';' });
                                        DateTime igen = January1_1970.AddMilliseconds(Int64.Parse(line[0]));
                                        DateTime lokaleTijd = igen.ToLocalTime();
                                        DateTime aggr = new DateTime(lokaleTijd.Year, lokaleTijd.Month, 15);
                                        //all days the same stamp for easier processing
                                        if (!logggg.ContainsKey(aggr))
                                            logggg.Add(aggr, new int[] { Int32.Parse(line[1]), Int32.Parse(line[2]) });
                                        else if (logggg[aggr][0] > Int32.Parse(line[1])) logggg[aggr][0] = Int32.Parse(line[1]);
                                        if (logggg[aggr][1] < Int32.Parse(line[2])) logggg[aggr][1] = Int32.Parse(line[2]);
                                    }
                                    List<string> outputLines = new List<string>();
                                    foreach (KeyValuePair<DateTime, int[]> pair in logggg)
                                    {
                                        outputLines.Add(((Int64)pair.Key.ToUniversalTime().Subtract(January1_1970).TotalMilliseconds).ToString() + ";" + pair.Value[0] + ";" + pair.Value[1]);
                                    }
                                    File.WriteAllLines(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-monthly.log", outputLines.ToArray());
                                    break;
                                }
                            // Daily values are summed per month into a long; a month of full days,
                            // 31 × 86,400,000 ms, already passes Int32.MaxValue.
                            case 2:
                            case 3:
                                {
                                    string[] logLines = File.ReadAllLines(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-daily.log");
                                    SortedList<DateTime, long> logggg = new SortedList<DateTime, long>();
                                    for (int i2 = 0; i2 < logLines.Length; i2++)
                                    {
                                        string[] line = logLines[i2].Split(new char[] { ';' });
                                        DateTime igen = January1_1970.AddMilliseconds(Int64.Parse(line[0]));
                                        DateTime lokaleTijd = igen.ToLocalTime();
                                        DateTime aggr = new DateTime(lokaleTijd.Year, lokaleTijd.Month, 15);
                                        //all days the same stamp for easier processing
                                        if (!logggg.ContainsKey(aggr))
                                            logggg.Add(aggr, Int32.Parse(line[1]));
                                        else
                                            logggg[aggr] += Int32.Parse(line[1]);
                                    }
                                    List<string> outputLines = new List<string>();
                                    foreach (KeyValuePair<DateTime, long> pair in logggg)
                                    {
                                        outputLines.Add(((Int64)pair.Key.ToUniversalTime().Subtract(January1_1970).TotalMilliseconds).ToString() + ";" + pair.Value.ToString());
                                    }
                                    // The monthly file is overwritten in full, so it always
                                    // matches the daily file it was built from.
                                    File.WriteAllLines(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-monthly.log", outputLines.ToArray());
                                    break;
                                }
                        }
                    }
                }
                //Now doen the unsolicited off's before we can forget the last states
                foreach(String oudAdres in mLastDeviceStates.Keys)
                {
                    // Addresses seen in earlier files but absent from this one: if their last
                    // stored state was on, the whole day of this file, 86,400,000 ms, is added to
                    // their daily total.
                    if (!adresTolines.ContainsKey(oudAdres))
                    {
                        if (mLastDeviceStates[oudAdres].mState != 0)
                        {                       
                            FileInfo file = new FileInfo(fromPath);
                            string[] split = file.Name.Split(new char[] { '_' });
                            if (split.Length > 2)
                            {
                                // The temp name YYYY_MM_doip-DD.log splits on '_' into year, month
                                // and "doip-DD.log", whose characters 5 and 6 are the day.
                                int day = int.Parse(split[2].Substring(5, 2));
                                DateTime off = new DateTime(int.Parse(split[0]), int.Parse(split[1]), day);
                                SortedList<DateTime, int> offStamps = new SortedList<DateTime, int>(); ;
                                offStamps.Add(off, (int)new TimeSpan(24, 0, 0).TotalMilliseconds);
                                // The stored state is left as it is, so each later file without
                                // that address adds another whole day; only the daily file changes
                                // here, and the monthly file follows the next time the address
                                // appears.
                                SaveDailyLog(toPath, oudAdres.Split(','), offStamps);
                            }
                            else
                            {
                                TTLogger.Log("ERROR Log file has wrong name: " + file.Name);
                            }
                        }
                    }
                }                
            }
            catch (Exception e)
            {
                TTLogger.Log("Exception interpreting logfile: " + fromPath + " msg=" + e.Message);
            }
        }

        /// <summary>
        /// Merges per-day totals into an address's -daily.log: stored rows are read back keyed by
        /// local midnight, new values for the same day are added to them, and the file is rewritten
        /// whole in date order as epoch milliseconds and value. Rows that fail to parse are left
        /// out of the rewritten file.
        /// </summary>
        private void SaveDailyLog(string toPath, String[] adres, SortedList<DateTime, int> dayTotaalOn)
        {
            try
            {
                DateTime January1_1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                SortedList<DateTime, int> dayTotal = new SortedList<DateTime, int>();
                if (File.Exists(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-daily.log"))
                {
                    string[] logLines = File.ReadAllLines(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-daily.log");
                    for (int i = 0; i < logLines.Length; i++)
                    {
                        string[] line = logLines[i].Split(new char[] { ';' });
                        try
                        {
                            DateTime igen = January1_1970.AddMilliseconds(Int64.Parse(line[0]));
                            DateTime lokaleTijd = igen.ToLocalTime();
                            dayTotal.Add(lokaleTijd, Int32.Parse(line[1]));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                for (int i = 0; i < dayTotaalOn.Count; i++)
                {
                    // Totals are added, not replaced, so a day parsed twice is counted twice
                    // unless the devices folder is cleared first, as ResetLogs does.
                    if (dayTotal.ContainsKey(dayTotaalOn.Keys[i]))
                        dayTotal[dayTotaalOn.Keys[i]] += dayTotaalOn.Values[i];
                    else
                        dayTotal.Add(dayTotaalOn.Keys[i], dayTotaalOn.Values[i]);
                }
                List<string> lines = new List<string>();
                foreach (KeyValuePair<DateTime, int> pair in dayTotal)
                {
                    lines.Add(((Int64)pair.Key.ToUniversalTime().Subtract(January1_1970).TotalMilliseconds).ToString() + ";" + pair.Value.ToString());
                }
                // The file is replaced in one write, so a failure before this line leaves the old
                // daily totals unchanged.
                File.WriteAllLines(toPath + "\\" + adres[1] + "\\" + adres[0] + "-" + adres[2] + "-daily.log", lines.ToArray());
            }
            catch (Exception)
            {
                TTLogger.Log("Exception while saving daily log");
                return;
            }
        }
    }
}
