using System;
using System.IO;
using System.Text;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.nbtbase.LogWriters
{
    /// <summary>
    /// Appends each log entry, formatted by the given formatter, as one line to "&lt;name&gt;.log" in the
    /// log directory; the directory is created when missing.
    /// </summary>
    public class FileLogWriter : ILogWriter
    {
        private readonly object _sync = new object();
        private StreamWriter _writer;

        public FileLogWriter(string logDirectory, string fileName)
        {
            Directory.CreateDirectory(logDirectory);
            FilePath = Path.Combine(logDirectory, fileName + ".log");
            _writer = new StreamWriter(new FileStream(FilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite), Encoding.UTF8) { AutoFlush = true };
        }

        public string FilePath { get; private set; }

        public void WriteLog(LogEntry log, ILogFormatterAsString logFromatter)
        {
            lock (_sync)
            {
                if (_writer != null)
                    _writer.WriteLine(logFromatter.FormatLogEntry(log));
            }
        }

        public void Dispose()
        {
            lock (_sync)
            {
                if (_writer != null)
                    _writer.Dispose();
                _writer = null;
            }
        }
    }
}
