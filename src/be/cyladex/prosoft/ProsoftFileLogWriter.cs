using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;
using NBTTABLE;
using System.Reactive.Linq;
using System.Reactive.Concurrency;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.LogWriters;
using System.Threading;
using System.IO;

namespace be.cyladex.prosoft
{
    /// <summary>
    /// Logger
    /// Writes log entries via notifications into a stream of files
    /// </summary>
    public class ProsoftFileLogWriter : IDisposable
    {
        IDisposable _subscriptionToLog;
        private CancellationToken _cancellationToken;
        private string _logDirectory;
        private ILogFormatterAsString LogFormatterAsString { get; set; }
        private ILogWriter LogWriter { get; set; }

        /// <summary>
        /// initializes a new instance of the ProsoftFileLogWriter
        /// </summary>
        /// <param name="workSpaceContextId">id of the workspace context</param>
        /// <param name="logStream">stream of all the log entries</param>
        /// <param name="creationDate">the creation date of the workspace context</param>
        public ProsoftFileLogWriter(string logDirectory,DateTime creationDate,string workSpaceContextId, IObservable<LogEntry> logStream)
        {
            // The file name is the context creation time plus the context id. "hh" is a 12-hour
            // clock, so 02:05 and 14:05 give the same "02.05".
            _logDirectory = logDirectory;
            LogFormatterAsString = new be.cyladex.nbtbase.LogFormatters.TabDelimitedLogFormatter();
            LogWriter = new be.cyladex.nbtbase.LogWriters.FileLogWriter(logDirectory, string.Format("{0} {1}", creationDate.ToString("dd-MM-yyyy hh.mm.ss"), workSpaceContextId));
            // Entries are written on a pool thread, not on the thread that raised them.
            _subscriptionToLog = logStream.ObserveOn(Scheduler.Default).Subscribe(logEntry => WriteLog(logEntry));
            _cancellationToken = new CancellationToken();
            // Cleanup runs in the background. The constructor does not wait for it, and its
            // failures do not reach the caller.
            Task.Factory.StartNew(() => CleanOldLogs(), _cancellationToken, TaskCreationOptions.None, TaskScheduler.Default);
        }
        /// <summary>
        /// Deletes the log files that were created 7 or more days ago
        /// </summary>
        private void CleanOldLogs()
        {
            // TimeSpan.Days counts whole days, so a file 6 days 23 hours old is kept. Age is taken
            // from the creation time.
            var directoryInfo = new DirectoryInfo(_logDirectory);
            var filesInfo = directoryInfo.GetFiles()
                                         .Select(file => new { file, restTime = DateTime.Now - file.CreationTime })
                                         .Where(a => a.restTime.Days >= 7)
                                         .Select(a => a.file);

            foreach (var file in filesInfo)
            {
                // A file that cannot be deleted, for example one still open, is skipped so the
                // rest are still tried.
                try
                {
                    file.Delete();
                }
                catch (Exception)
                {
                }
            }
        }

        public void Dispose()
        {
            // Delivery stops before the writer is closed. The cast requires the writer to
            // implement IDisposable.
            _subscriptionToLog.Dispose();
            ((IDisposable)LogWriter).Dispose();
        }

        /// <summary>
        /// Write the log in different log formats
        /// </summary>
        /// <param name="logEntry">the log entry to write</param>
        private void WriteLog(LogEntry logEntry)
        {
            LogWriter.WriteLog(logEntry,LogFormatterAsString);
        }
    }
}
