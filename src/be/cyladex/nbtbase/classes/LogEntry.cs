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

        public LogEntry(Origin origin, string module, string classname, string message, EventLogEntryType type)
            : this(origin, module, classname, message, null, type)
        {
        }

        public LogEntry(Origin origin, string module, string className, string message, EventLogEntryType entryType, DateTime dateTime)
            : this(origin, module, className, message, null, entryType)
        {
            DateTime = dateTime;
        }

        public LogEntry(Origin origin, string module, string classname, string message, string stackTrace, EventLogEntryType type)
        {
            Origin = origin;
            Module = module;
            ClassName = classname;
            Message = message;
            StackTrace = stackTrace;
            EntryType = type;
            DateTime = DateTime.Now;
        }
    }
}
