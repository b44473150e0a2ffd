using System;
using System.Diagnostics;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// One log line: where it comes from (origin, module, class), the message, an optional stack
    /// trace, its level and when it was made. CentralUnitIdentifier names the central unit the
    /// entry is about, when there is one.
    /// </summary>
    public class LogEntry
    {
        public Origin Origin { get; set; }
        public string Module { get; set; }
        public string ClassName { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public EventLogEntryType EntryType { get; set; }
        public DateTime DateTime { get; set; }
        public string CentralUnitIdentifier { get; set; }

        public LogEntry(Origin origin, string module, string className, string message)
            : this(origin, module, className, message, null, EventLogEntryType.Information)
        {
        }

        public LogEntry(Origin origin, string module, string className, string message, EventLogEntryType entryType)
            : this(origin, module, className, message, null, entryType)
        {
        }

        public LogEntry(Origin origin, string module, string className, string message, EventLogEntryType entryType, DateTime dateTime)
            : this(origin, module, className, message, null, entryType)
        {
            DateTime = dateTime;
        }

        public LogEntry(Origin origin, string module, string className, string message, string stackTrace, EventLogEntryType entryType)
        {
            Origin = origin;
            Module = module;
            ClassName = className;
            Message = message;
            StackTrace = stackTrace;
            EntryType = entryType;
            DateTime = DateTime.Now;
        }
    }
}
