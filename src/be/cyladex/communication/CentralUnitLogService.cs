/*
 * Downloads diagnostic files and daily logs from a central unit over SSH and SCP and packs them
 * into a zip. It reports progress through a LogServiceStatusInfo and every outcome as a LogEntry
 * on LogStream. GetLogs fixes the order: open both clients, fetch environment files into the work
 * directory, parse the remote log listing, concatenate today's logs, zip and delete the work
 * files, then mirror missing history days into the doip directory under a cancelling timer. The
 * steps share the work directory, the doip directory and the status object, and a failing step
 * only makes the result partial.
 */
using be.cyladex.communication.Extensions;
using be.cyladex.communication.Interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.Extensions;
using TaskEx = System.Threading.Tasks.Task;
using be.cyladex.nbtbase.interfaces;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using Renci.SshNet;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace be.cyladex.communication
{
    public class CentralUnitLogService: ICentralUnitLogService

    {
        /// <summary>
        /// Return codes of GetLogs: one success code, one failure code and two partial results; the
        /// end of GetLogs decides which one applies.
        /// </summary>
        public const int LOG_SUCCES = 0;
        public const int LOG_FAILED = 1;

        public const int LOG_PARTFAILED = 16;
        public const int LOG_PARTFAILED_REBOOT_REQUIRED = 24;

        private ICentralConnectionService<ICentralConnectionInfo> _centralConnectionService;
        private string _workDirectory;
        /// <summary>
        /// Root of the local year\month mirror of daily doip logs; unlike the work directory,
        /// nothing here is zipped or deleted.
        /// </summary>
        private string _doipLogDirectory;
        private int _loghistoryRetrievalTimeout;

        /// <summary>
        /// Read-only view of the subject below; every step reports through it instead of throwing,
        /// and after Dispose further OnNext calls on the subject throw ObjectDisposedException.
        /// </summary>
        public System.IObservable<LogEntry> LogStream { get { return _relayLogStream; } }
        private Subject<LogEntry> _relayLogStream = new Subject<LogEntry>();

        /// <summary>
        /// Bytes of the password set on .ini entries in CreateLogZip; they are turned back into a
        /// string with ASCII each time an entry needs it.
        /// </summary>
        private byte[] b_array = Encoding.ASCII.GetBytes("ZIP_PASSWORD_PLACEHOLDER");

        /// <summary>
        /// One static callback shared by all instances; the per-call state travels in the timer's
        /// state object, so no instance field is touched on the timer thread.
        /// </summary>
        private static TimerCallback s_timerCallback = new TimerCallback(TimeoutCallbackLogic);

        public CentralUnitLogService(ICentralConnectionService<ICentralConnectionInfo> centralConnctionService, string baseWorkDirectory, string doipLogDirectory, int logRetrievalTimeout)
        { 
            _centralConnectionService = centralConnctionService;
            // Example: base C:\w and unit id 12 give C:\w\logs12\log; GetLogs creates this folder
            // and a log subfolder inside it.
            _workDirectory = baseWorkDirectory + "\\logs" + _centralConnectionService.ProsoftCentralUnitId.ToString() + "\\log";
            _doipLogDirectory = doipLogDirectory;
	        // The timeout arrives in seconds and is kept in milliseconds for the Timer due time,
	        // e.g. 30 becomes 30000.
	        _loghistoryRetrievalTimeout = logRetrievalTimeout * 1000;
        }

        /// <summary>
        /// Lists the days already mirrored locally by walking year folders, then month folders,
        /// then the files in each, turning every file path into a date. GetHistoryLogList uses the
        /// result to skip those days, and creates the doip directory first because
        /// Directory.GetDirectories throws when it is missing.
        /// </summary>
        private List<DateTime> getCurrentLogList()
        {
            return Directory.GetDirectories(_doipLogDirectory)
                    .Where(dirPath => dirPath.IsLogYearDirectory())
                    .SelectMany(dirPath => Directory.GetDirectories(dirPath), (dirPath, monthPath) => new { dirPath, monthPath })
                    .Where(b => b.monthPath.IsMonthDirectory())
                    .SelectMany(b => Directory.GetFiles(b.monthPath), (b, dayPath) => StringEx.ToDateTimeFromDayPath(dayPath))
                    .ToList();
        }

        /// <summary>
        /// Zips every file under the work directory into zipFileName and deletes each source file
        /// once written, so zipped files do not stay in the work directory. Progress is scaled from
        /// the current Procent toward 10.
        /// </summary>
        private void CreateLogZip(string zipFileName, SshClient sshClient, ScpClient scpClient,LogServiceStatusInfo statusInfo)
        {
            List<string> files = new List<string>();
            files=GetFiles(_workDirectory,files);

            // After GetEnvironmentFiles Procent is 6, giving 4 here; the loop below spreads
            // remainingProcent - 2 over the files.
            double remainingProcent = 10 - statusInfo.Procent;
            statusInfo.FileName = Path.GetFileNameWithoutExtension(zipFileName);

            Crc32 crc = new Crc32();
            using (ZipOutputStream s = new ZipOutputStream(File.Create(zipFileName)))
            {
                s.SetLevel(3); // 0 - store only to 9 - means best compression
                double Total=0;
                double infoprocent=0;
                int filescount = files.Count;
                
                // Files are taken from the front of the list and the shrinking count drives the
                // progress math; an empty list skips the loop, so filescount is never used as a
                // divisor of zero.
                while (files.Count > 0)
                {
                   
                    string name = files[0];
                    files.RemoveAt(0);
                    // A path that vanished since it was listed is skipped but still counts toward
                    // progress.
                    if (System.IO.File.Exists(name))
                    {
                        using (FileStream fs = File.OpenRead(name))
                        {
                            // The whole file is read into memory so its size and CRC can be set on
                            // the entry before it is written.
                            byte[] buffer = new byte[fs.Length];
                            fs.Read(buffer, 0, buffer.Length);

                            string fileName = (new FileInfo(name)).Name;
                            string folderOne = "";
                            string folderTwo = "";
                            // Files whose name starts with doip get their parent and grandparent
                            // folder names prefixed, e.g. ...\A\B\doip-07.log becomes
                            // B\A\doip-07.log, so same-named files from different folders stay
                            // distinct in the archive.
                            if (fileName.StartsWith("doip"))
                            {
                                var directory = new FileInfo(name).Directory;
                                folderOne = directory.Name;
                                folderTwo = directory.Parent.Name;
                                fileName=folderTwo + "\\" + folderOne + "\\" + fileName;

                            }

                            ZipEntry entry = new ZipEntry(fileName);

                            // Password is a stream setting read as each entry is added, so it is
                            // set or cleared before every PutNextEntry; only .ini entries get it.
                            if (fileName.EndsWith(".ini"))
                                s.Password = Encoding.ASCII.GetString(b_array);
                            else
                                s.Password = null;
                          
                            entry.DateTime = DateTime.Now;
                            entry.Size = fs.Length;

                            crc.Reset();
                            crc.Update(buffer);
                            entry.Crc = crc.Value;
                            s.PutNextEntry(entry);

                            s.Write(buffer, 0, buffer.Length);
                            
                        }
                        
                        // Runs only after the entry is written and the read stream is closed; an
                        // exception earlier leaves the file in place and ends the zip through the
                        // caller's catch.
                        File.Delete(name);

                        
                    }

                    // Total is the whole percentage of files processed, using integer division.
                    // Example: 4 files, one done gives 25, and with remainingProcent 4, procent is
                    // 2 * 25 / 100 = 0.5.
                    if (((filescount - files.Count) * 100 / filescount) > Total)
                    {
                        Total = (filescount - files.Count) * 100 / filescount;
                        double procent=(remainingProcent-2) * Total/100;

                      

                        // Procent only moves when the rounded share grows past the last value
                        // reported.
                        if (Math.Round(procent,1) > infoprocent)
                        {                      
                            infoprocent = Math.Round(procent, 1);
                            statusInfo.Procent = Math.Round(statusInfo.Procent,1)+ Math.Round(procent,1);
                        }
                    }
                }
                // Procent ends at 9 whatever the running sum reached, just under the 10 that
                // GetDoipHistoryLogs starts from.
                statusInfo.Procent = 9;
            }
        }

        /// <summary>
        /// Disposes the subject behind LogStream; no entries can be relayed afterwards.
        /// </summary>
        public void Dispose()
        {
            _relayLogStream.Dispose();
        }

        /// <summary>
        /// Copies one remote file to newFile; any failure, such as a missing remote file, is only
        /// reported as a warning, so callers continue with the next file.
        /// </summary>
        private void DownloadFile(string fileName, FileInfo newFile, ScpClient scpClient)
        {
            try
            {
                scpClient.Download(fileName, newFile);
            }
            catch (Exception ex)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name,string.Format("Failed to get logs from central unit {0}. {1}",_centralConnectionService.ProsoftCentralUnitId,ex.Message),ex.StackTrace, EventLogEntryType.Warning));    
            }
        }

        /// <summary>
        /// Builds the list of past days to download by running a listing script on the unit and
        /// parsing its output, and collects the file names in the templog folder into todayLogs for
        /// GetLogToday. It skips today and days already present locally, returns newest first and
        /// keeps at most numberOfLogs entries.
        /// </summary>
        private List<DateTime> GetHistoryLogList(List<string> todayLogs,SshClient sshClient,int numberOfLogs=int.MaxValue)
        {

            if (!Directory.Exists(_doipLogDirectory))
                Directory.CreateDirectory(_doipLogDirectory);
            
            // Lower bound: only dates after it are kept.
            DateTime lastdownload = new DateTime(2001, 1, 1);
            List<DateTime> downloadDates = new List<DateTime>();

            try
            {
                var currentLoglist = getCurrentLogList();
                // The output is read as directory header lines starting with / and, after each
                // header, listing lines for that directory.
                var result=sshClient.RunCommand("/cyladex/system/getlogdiroutput.sh");
                string[] resultList = result.Result.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
              
                int year = 0;
                int month = 0;
                bool isTodayFolder = false;
                foreach (string res in resultList)
                {
                    if (res.StartsWith("/"))
                    {
                        string[] reslist = res.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                        // A header such as /a/b/c/YYYY/MM: splits into five parts with a
                        // four-character year at index 3; year and month then stay set for the
                        // lines that follow.
                        if (reslist.Length == 5 && reslist[3].Length == 4)//year folder
                        {
                            isTodayFolder = false;
                            year = int.Parse(reslist[3]);
                            month = int.Parse(reslist[4].Replace(":", ""));
                        }
                        else if (reslist.Length == 4 && reslist[3].Equals("templog:"))
                        {
                            isTodayFolder = true;
                            year = 0;
                            month = 0;
                        }
                        else
                        {
                            isTodayFolder = false;
                            year = 0;
                            month = 0;
                        }
                        


                    }
                    else
                    {

                        // A non-zero year means the current block belongs to a year/month folder.
                        if (year != 0)
                        {

                            if (res.StartsWith("total"))
                            {
                                //skip line
                                continue;
                            }
                            //get date;
                            string name = res.Trim().Split(new char[] { ' ' })[1];
                            // The name above is the second space-separated field of the trimmed
                            // line; entries not starting with doip are skipped.
                            if (!name.StartsWith("doip"))
                            {
                                continue;
                            }
                            name = name.Replace("doip-", "");
                            name = name.Replace(".log", "");
                            // doip-07.log becomes 07 and then day 7; a name that is not a number
                            // throws, the catch below logs it, and the dates gathered so far are
                            // still returned.
                            int day = int.Parse(name);
                            var date = new DateTime(year, month, day);
                            // Keeps a date only if it is after lastdownload, is not today
                            // (GetLogToday covers today from templog) and is not already mirrored
                            // locally.
                            if (date.CompareTo(lastdownload) > 0 && date.CompareTo(DateTime.Now.Date) != 0 && !currentLoglist.Any(x => x == date))
                                downloadDates.Insert(0, date);
                        }
                        else if (isTodayFolder)//for all the doip files.. in templog folder
                        {
                            // Templog lines keep only their second field, the file name, in
                            // listing order.
                            todayLogs.Add(res.Trim().Split(new char[] { ' ' })[1]);
                        }
                        
                    }
                }
            }
            catch(Exception ex)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Failed to retrieve or parse the logs entry list for central unit {0}. {1}", _centralConnectionService.ProsoftCentralUnitId, ex.Message), ex.StackTrace, EventLogEntryType.Error));
            }

            // Insert(0) leaves the list in reverse listing order; sorting makes it newest-first
            // whatever order the listing had.
            downloadDates = downloadDates.OrderByDescending(x => x).ToList();
            // With a limit, only the newest numberOfLogs days remain, e.g. 10 listed days and a
            // limit of 3 keep the three latest.
            if (numberOfLogs != int.MaxValue)
            {
                downloadDates = downloadDates.OrderByDescending(x => x).Take(numberOfLogs).ToList();
                _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Trimmed down the list of logs to retrieve to {0} amout of log files for central unit {1}",numberOfLogs,_centralConnectionService.ProsoftCentralUnitId), EventLogEntryType.Information));
            }
            return downloadDates;
        }

        /// <summary>
        /// Downloads each history date in turn and returns false if any date failed, while still
        /// trying the rest. It starts Procent at 10 and adds 99 / count per date, e.g. 3 dates add
        /// 33 each.
        /// </summary>
        private bool GetDoipHistoryLogs(List<DateTime> historyDates,SshClient sshClient, ScpClient scpClient, LogServiceStatusInfo statusInfo, CancellationToken Token)
        {
            bool result = true;
            statusInfo.Procent = 10;
            if (historyDates.Count > 0)
            {
                double procent = 99.00 / historyDates.Count;
                foreach (DateTime date in historyDates)
                {
                    // Checked before each date so the timeout in GetLogs can stop the loop; it
                    // throws OperationCanceledException, which ends the task as cancelled.
                    Token.ThrowIfCancellationRequested();
                    result &= GetHistoryLogs(date, "/cyladex/httpdir",scpClient, statusInfo);
                    statusInfo.Procent += procent;
                }
            }

            return result;
        }

        /// <summary>
        /// Fetches a fixed set of configuration and log files into the work directory, with
        /// jprosoft.log and buram.bin going to its log subfolder. DownloadFile catches each
        /// failure, so one missing file never stops the rest. Procent moves from 1 to 6 in steps.
        /// </summary>
        private void GetEnvironmentFiles(SshClient sshClient, ScpClient scpClient, LogServiceStatusInfo statusInfo)
        {

            statusInfo.Procent = 1;
            statusInfo.FileName = "cyladex.log";
            DownloadFile("/logs/cyladex.log", new FileInfo(_workDirectory + "\\cyladex.log"),scpClient);

            statusInfo.FileName = "jprosoft.run";
            DownloadFile("/cyladex/jprosoft/jprosoft.run", new FileInfo(_workDirectory + "\\jprosoft.run"), scpClient);

            statusInfo.FileName = "power.log";
            DownloadFile("/cyladex/power.log", new FileInfo(_workDirectory + "\\power.log"), scpClient);
            
            
            statusInfo.FileName = "local.ini";
            DownloadFile("/cyladex/jprosoft/local.ini", new FileInfo(_workDirectory + "\\local.ini"), scpClient);
            statusInfo.Procent += 1;

            statusInfo.FileName = "cards.ini";
            DownloadFile("/cyladex/jprosoft/cards.ini", new FileInfo(_workDirectory + "\\cards.ini"), scpClient);

            statusInfo.FileName = "config.ini";
            DownloadFile("/cyladex/jprosoft/config.ini", new FileInfo(_workDirectory + "\\config.ini"), scpClient);

            statusInfo.FileName = "sensors.ini";
            DownloadFile("/cyladex/jprosoft/sensors.ini", new FileInfo(_workDirectory + "\\sensors.ini"), scpClient);

            statusInfo.FileName = "clocks.ini";
            DownloadFile("/cyladex/jprosoft/clocks.ini", new FileInfo(_workDirectory + "\\clocks.ini"), scpClient);
            statusInfo.Procent += 1;
            
            

            statusInfo.FileName = "lics.ini";
            DownloadFile("/cyladex/jprosoft/lics.ini", new FileInfo(_workDirectory + "\\lics.ini"), scpClient);
            statusInfo.Procent += 1;

            statusInfo.FileName = "jprosoft.log";
            DownloadFile("/logs/jprosoft.log", new FileInfo(_workDirectory + "\\log\\jprosoft.log"), scpClient);
            statusInfo.Procent += 1;

            statusInfo.FileName = "buram.bin";
            DownloadFile("/temp/buram.bin", new FileInfo(_workDirectory + "\\log\\buram.bin"), scpClient);

            // Removes buram.bin on the unit whether or not the download above succeeded; the
            // command result is not checked.
            var result=sshClient.RunCommand("rm /temp/buram.bin");

            statusInfo.Procent = 6;

        }

        /// <summary>
        /// Adds every file in dir, then recurses into each subfolder, so a folder's own files come
        /// before its subfolders' files. The same list instance is filled and returned.
        /// </summary>
        private List<string> GetFiles(string dir,List<string>files)
        {
            string[] curfile = Directory.GetFiles(dir);
            foreach (var s in curfile)
            {
                files.Add(s);
            }

            string[] folders = Directory.GetDirectories(dir);
            foreach (var s in folders)
            {
                files =GetFiles(s, files);
            }
            return files;
        }
        /// <summary>
        /// Mirrors one day's doip log from the unit's gui_data tree into the local year\month
        /// folder. Example: day 7 of month 3 reads .../gui_data/YYYY/03/doip-07.log and writes the
        /// doip directory's YYYY\03\doip-07.log. Returns true without downloading when the local
        /// file already exists, and false after logging any failure.
        /// </summary>
        private bool GetHistoryLogs(DateTime dt, string basehttp, ScpClient scpClient, LogServiceStatusInfo statusInfo)
        {


            string path = basehttp + "/gui_data/" + dt.Year.ToString() + "/" + dt.Month.ToString("00") + "/doip-" + dt.Day.ToString("00") + ".log";
            string dirfile = _doipLogDirectory + "\\" + dt.Year.ToString() + "\\" + dt.Month.ToString("00") + "\\doip-" + dt.Day.ToString("00") + ".log";

            if (File.Exists(dirfile))
            {
                return true;
            }
            
            try
            {
                //create the cyladex\log directory if it does not exist
                if (!Directory.Exists(_doipLogDirectory + "\\" + dt.Year.ToString() + "\\" + dt.Month.ToString("00")))
                    Directory.CreateDirectory(_doipLogDirectory + "\\" + dt.Year.ToString() + "\\" + dt.Month.ToString("00"));

                

                // Progress shows the day as YYYY-MM-doip-DD.log.
                statusInfo.FileName = dt.Year.ToString() + "-" + dt.Month.ToString("00") + "-doip-" + dt.Day.ToString("00") + ".log";
                scpClient.Download(path, new FileInfo(dirfile));
                
                return true;
            }
            catch (Exception ex)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Failed to get file {0} from central unit {1}. {2}",path,_centralConnectionService.ProsoftCentralUnitId, ex.Message),ex.StackTrace, EventLogEntryType.Error));
                return false;
            }

        }

        /// <summary>
        /// Runs the whole retrieval and returns one of the LOG_ codes. A failure to set up either
        /// client returns LOG_FAILED at once; later steps each catch their own errors and set
        /// retrievalFailed, so the remaining steps still run.
        /// </summary>
        public int GetLogs(string zipFileName,int numberOfLogs, LogServiceStatusInfo statusInfo)
        {
            statusInfo.Procent = 0;
            SshClient sshClient;

            try
            {   
                // Exceptions while obtaining the client are caught here; a client that comes back
                // unconnected is rejected just below.
                sshClient = _centralConnectionService.GetSshClient(new CentralConnectionStatusInfo());
            }
            catch(Exception ex)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name,string.Format("Failed to get ssh client available for central unit {0} connection. {1}",_centralConnectionService.ProsoftCentralUnitId,ex.Message),ex.StackTrace, EventLogEntryType.Error));
                return LOG_FAILED;
            }

            if (sshClient.IsConnected == false)
            {

                _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name,string.Format("Failed to get ssh client available for central unit {0} connection.",_centralConnectionService.ProsoftCentralUnitId), EventLogEntryType.Error));
                return LOG_FAILED;
            }

            ScpClient scpClient;
            try
            {
                scpClient = _centralConnectionService.GetScpClient(new CentralConnectionStatusInfo());
            }
            catch(Exception ex)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Failed to get scp client available for central unit {0} connection. {1}",_centralConnectionService.ProsoftCentralUnitId,ex.Message), ex.StackTrace, EventLogEntryType.Error));
                return LOG_FAILED;

            }
            if (scpClient.IsConnected == false)
            {

                _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Failed to get scp client available for central unit {0} connection",_centralConnectionService.ProsoftCentralUnitId), EventLogEntryType.Error));
                return LOG_FAILED;
            }


            try
            {
                //create the temp\xxxx\log directory if it does not exist
                if (!Directory.Exists(_workDirectory))
                    Directory.CreateDirectory(_workDirectory);

                if (!Directory.Exists(_workDirectory + "\\log"))
                    Directory.CreateDirectory(_workDirectory + "\\log");

                // On any OS version other than G3, a command is written to /dev/iocmd on the unit
                // before files are fetched.
                if (_centralConnectionService.GetCentralUnitOSVersion() != CentralUnitOSVersion.G3)
                {
                    sshClient.RunCommand("echo 3PL >> /dev/iocmd");
                }


                _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Today logs written to log folder for central unit {0}",_centralConnectionService.ProsoftCentralUnitId), EventLogEntryType.Information));

                List<DateTime> historyDates = null;
                List<string> todayLogs = new List<string>();
                bool retrievalFailed = false;

                try
                {
                    GetEnvironmentFiles(sshClient, scpClient, statusInfo);
                    _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Successfully to got environment files (ini + jprosoft log) from central unit {0}",_centralConnectionService.ProsoftCentralUnitId), EventLogEntryType.Information));
                }
                catch (Exception ex)
                {
                    retrievalFailed = true;
                    _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Failed to get environment files (ini + jprosoft log) from central unit {0}. {1}",_centralConnectionService.ProsoftCentralUnitId,ex.Message), ex.StackTrace, EventLogEntryType.Error));
                }
                // Fixed two-second pause between the environment files and the listing, blocking
                // the calling thread.
                TaskEx.Delay(2000).Wait();

                try
                {
                    // Must run before GetLogToday because it fills todayLogs; if it throws,
                    // historyDates stays null.
                    historyDates = GetHistoryLogList(todayLogs, sshClient,numberOfLogs);
                    _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Successfully compiled log dates list from central unit {0}",_centralConnectionService.ProsoftCentralUnitId), EventLogEntryType.Information));
                }
                catch (Exception ex)
                {
                    retrievalFailed = true;
                    _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Failed compile log dates list from central unit {0}. {1}",_centralConnectionService.ProsoftCentralUnitId,ex.Message), ex.StackTrace, EventLogEntryType.Error));
                }
                try
                {
                    GetLogToday(todayLogs, "/cyladex/httpdir", scpClient, statusInfo);
                    _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Successfully to get today log from central unit {0}",_centralConnectionService.ProsoftCentralUnitId), EventLogEntryType.Information));
                }
                catch (Exception ex)
                {
                    retrievalFailed = true;
                    _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Failed to get today log from central unit {0}. {1}",_centralConnectionService.ProsoftCentralUnitId,ex.Message), ex.StackTrace, EventLogEntryType.Error));
                }

                try
                {
                    // Runs before the history download, so the zip holds the environment files and
                    // today.log from the work directory but not the doip history, which goes to
                    // the separate doip directory.
                    CreateLogZip(zipFileName, sshClient, scpClient, statusInfo);
                    _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Successfully created log zip file for central unit {0}",_centralConnectionService.ProsoftCentralUnitId), EventLogEntryType.Information));
                }
                catch (Exception ex)
                {
                    retrievalFailed = true;
                    _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Failed to create log zip file for central unit {0}. {1}",_centralConnectionService.ProsoftCentralUnitId,ex.Message), ex.StackTrace, EventLogEntryType.Error));
                }

                // The timer first fires when the timeout elapses and then every millisecond; its
                // callback cancels the token and disposes the SCP client, which interrupts a
                // download in progress.
                var tokenSource = new CancellationTokenSource();
                var tuple = new Tuple<CancellationTokenSource, SshClient, ScpClient>(tokenSource, sshClient, scpClient);
                var myTimer = new Timer(s_timerCallback, tuple, _loghistoryRetrievalTimeout, 1);

                try
                {
                    // Wait rethrows a cancelled or faulted task as an AggregateException, which
                    // the catch below handles.
                    var historyLogTask = Task.Factory.StartNew(() => GetDoipHistoryLogs(historyDates, sshClient, scpClient, statusInfo, tokenSource.Token), tokenSource.Token, TaskCreationOptions.None, TaskScheduler.Default);
                    historyLogTask.Wait();
                    // History succeeded: LOG_SUCCES, or LOG_PARTFAILED if an earlier step failed.
                    if (historyLogTask.Exception == null && historyLogTask.IsCompleted && historyLogTask.Result == true)
                        return retrievalFailed ? LOG_PARTFAILED : LOG_SUCCES;
                    // History failed: LOG_FAILED if an earlier step also failed, otherwise
                    // LOG_PARTFAILED_REBOOT_REQUIRED; the catch below uses the same mapping.
                    return retrievalFailed ? LOG_FAILED : LOG_PARTFAILED_REBOOT_REQUIRED;
                }
                catch (Exception ex)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Failed to get logs for central unit {0}. {1}",_centralConnectionService.ProsoftCentralUnitId,ex.Message), ex.StackTrace, EventLogEntryType.Error));
                    return retrievalFailed ? LOG_FAILED : LOG_PARTFAILED_REBOOT_REQUIRED;
                }
                finally
                {
                    // Both are disposed whether the history task finished, failed or timed out.
                    tokenSource.Dispose();
                    myTimer.Dispose();
                }
                
            }
            catch(Exception ex)
            {
                // Reached for errors outside the per-step catches, such as creating the work
                // folders, and falls through to LOG_FAILED.
                _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Failed to get logs from central unit {0}. {1}",_centralConnectionService.ProsoftCentralUnitId,ex.Message), ex.StackTrace, EventLogEntryType.Error));    
            }
            return LOG_FAILED;
        }

        /// <summary>
        /// Downloads every templog file named in names into one memory buffer and writes the
        /// combined bytes to today.log in the work directory. Files are fetched from last listed to
        /// first; a failed file is logged and skipped, so today.log may be partial. Returns false
        /// if any file or the write failed.
        /// </summary>
        private bool GetLogToday(List<string> names, string basehttp, ScpClient scpClient, LogServiceStatusInfo statusInfo)
        {

            bool bOK = true;
            
            try
            {
                string dirfile = _workDirectory + "\\today.log";

                //Remove old log
                if (File.Exists(dirfile))
                    File.Delete(dirfile);

                //Download newest log
                using (MemoryStream file_mem = new MemoryStream())
                {
                    for (int i = names.Count - 1; i >= 0; i--)
                    {
                        string path = basehttp + "/gui_data/templog/" + names[i];
                        try
                        {
                            statusInfo.FileName = "today.log";
                            scpClient.Download(path, file_mem);
                        }
                        catch (Exception ex)
                        {
                            _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name,string.Format("Failed to retrieve the log {0} for central unit {1}. {2}",names[i],_centralConnectionService.ProsoftCentralUnitId,ex.Message), ex.StackTrace, EventLogEntryType.Error));
                            bOK = false;
                        }
                    }

                    // CreateNew throws if today.log exists, which the deletion above rules out;
                    // Position is reset so the buffer is copied from its start.
                    using (FileStream file_file = new FileStream(dirfile, FileMode.CreateNew))
                    {
                        file_mem.Position = 0;
                        file_mem.CopyTo(file_file);
                    }
                }
            }
            catch(Exception ex)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name,string.Format("Failed to retrieve the logs of today for central unit {0}. {1}",_centralConnectionService.ProsoftCentralUnitId,ex.Message), ex.StackTrace, EventLogEntryType.Error));
                bOK = false; 
            }

            if(bOK)
             _relayLogStream.OnNext(new LogEntry(Origin.Other, "GetLogs", GetType().Name, string.Format("Successfully retrieved todays logs for central unit {0}",_centralConnectionService.ProsoftCentralUnitId), EventLogEntryType.Information));

            return bOK;
        }

        //Timeout thread method
        private static void TimeoutCallbackLogic(Object obj)
        {
            // Locking the shared tuple stops overlapping timer callbacks from running this body at
            // the same time.
            lock (obj)
            {
                var tuple = obj as Tuple<CancellationTokenSource, SshClient, ScpClient>;

                if (tuple == null)
                    return;

                try
                {
	                // After the first cancellation, every later tick returns here.
	                if (tuple.Item1.IsCancellationRequested)
		                return;
	                // Cancel(true) throws the first exception raised by a registered callback; the
	                // empty catch keeps it, or an error from Dispose, off the timer thread.
	                tuple.Item1.Cancel(true);
                    // Disposing a connected SCP client aborts the download running in
                    // GetDoipHistoryLogs, which the token alone would only stop between dates.
                    if(tuple.Item3.IsConnected)
                        tuple.Item3.Dispose();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
