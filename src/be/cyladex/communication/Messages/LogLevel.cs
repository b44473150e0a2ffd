/*
 * Log severities ordered Trace (0) to Error (4), so numeric comparison follows severity.
 */
namespace be.cyladex.communication.Messages
{
    public enum LogLevel
    {
        Trace = 0,
        Debug = 1,
        Info = 2,
        Warning = 3,
        Error = 4,
    }

}
