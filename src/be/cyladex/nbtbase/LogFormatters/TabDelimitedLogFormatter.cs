using System;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.nbtbase.LogFormatters
{
    /// <summary>
    /// One log entry as one line: time, type, origin, central unit, module, class and message separated by tabs;
    /// line breaks inside the message or stack trace become spaces.
    /// </summary>
    public class TabDelimitedLogFormatter : ILogFormatterAsString
    {
        public String FormatLogEntry(LogEntry log)
        {
            return string.Join("\t", log.DateTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), log.EntryType, log.Origin,
                log.CentralUnitIdentifier, log.Module, log.ClassName, OneLine(log.Message), OneLine(log.StackTrace));
        }

        private static string OneLine(string text)
        {
            return text == null ? "" : text.Replace("\r", " ").Replace("\n", " ").Replace("\t", " ");
        }
    }
}
