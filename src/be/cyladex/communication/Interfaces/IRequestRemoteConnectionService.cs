/*
 * Disposable, log-providing service that asynchronously requests a remote connection, passing a
 * status object; IsDisposed reports disposal.
 */
using System;
using System.Threading.Tasks;
using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.communication.Interfaces
{
    public interface IRequestRemoteConnectionService : ILogProvider, IDisposable
    {
        bool IsDisposed { get; }

        Task SendRequestForRemoteConnectionAsync(CentralConnectionStatusInfo statusInfo);
    }

}
