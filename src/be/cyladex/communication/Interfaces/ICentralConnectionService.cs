/*
 * Defines a disposable service that raises property-change notifications and talks to one central
 * unit. It exposes connection info and status, and queries the version, identifier, serial number
 * and project paths, mostly in synchronous and asynchronous pairs where the async form takes a
 * CentralConnectionStatusInfo. It also fetches an NBT file into a local directory, hands out
 * SSH.NET SCP and SSH clients, starts a factory reset and runs a connection check.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using be.cyladex.nbtbase.Attributes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.MetaData;
using Renci.SshNet;

namespace be.cyladex.communication.Interfaces
{
    /// <summary>
    /// T is covariant (out) because it appears only as the ConnectionInfo return type.
    /// </summary>
    public interface ICentralConnectionService<out T> : INotifyPropertyChanged, ILogProvider, IDisposable
    {
        T ConnectionInfo { get; } 

        int ProsoftCentralUnitId { get; }

        ConnectionStatus ConnectionStatus { get; }

        ConnectionMode SupportedConnectionMode { get; }

        bool IsDisposed { get; }

        Task<VersionInfo> GetDoipVersionInfoAsync(CentralConnectionStatusInfo statusInfo);
        VersionInfo GetDoipVersionInfo();


        Task<Guid> GetDoipIdentifierAsync(CentralConnectionStatusInfo statusInfo);

        void GetNbtFileFromCentral(string localDir, CentralConnectionStatusInfo statusInfo);

        Guid GetDoipIdentifier();

        string GetProjectPaths();

        Task<string> GetProjectPathsAsync(CentralConnectionStatusInfo statusInfo);

        Task<string> GetSerialNumberAsync(CentralConnectionStatusInfo statusInfo);

        string GetSerialNumber();

        Task GetNbtFileFromCentralAsync(string localDir, CentralConnectionStatusInfo statusInfo);

        ScpClient GetScpClient(CentralConnectionStatusInfo statusInfo);
        SshClient GetSshClient(CentralConnectionStatusInfo statusInfo);
        CentralUnitOSVersion GetCentralUnitOSVersion();
        Task<CentralUnitOSVersion> GetCentralUnitOSVersionAsync(CentralConnectionStatusInfo statusInfo);
        Task StartFactoryReset(string ipAddress);
        Task<int> GetConnectionCheckingResultAsync(IProgress<string> progressReporter);
        Task<DateTime> GetCentralUnitOsVersionDateAsync();
        Task<bool> IsG3Central();

    }
}
