namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Module names that group the log entries of one session, as LogEntry's module.
    /// </summary>
    public static class LogSessionCategory
    {
        public const string Transmitting = "Transmitting";
    }
}
