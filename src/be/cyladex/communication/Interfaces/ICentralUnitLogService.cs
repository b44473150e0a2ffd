/*
 * Fetches a given number of central-unit logs into a named zip file, passing a status object.
 */
using System;
using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.communication.Interfaces
{
    public interface ICentralUnitLogService : ILogProvider, IDisposable
    {
        int GetLogs(string zipFileName, int numberOfLogs, LogServiceStatusInfo statusInfo);
    }

}
