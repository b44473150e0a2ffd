/*
 * A contract for everything one workspace owns: the open table manager, the cloud services with
 * their availability and credentials, the repositories of installations, subscriptions and relay
 * servers, the live connections to central units, and logging. It raises property-change
 * notifications and must be disposed. The central unit connections are added and looked up by an
 * int serial number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using be.cyladex.communication;
using be.cyladex.communication.Interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Interfaces;

namespace be.cyladex.prosoft
{
    /// <summary>
    /// One workspace: the open table, the cloud services and credentials, the connections to central units and the log.
    /// Implemented by WorkspaceContext; WorkspaceContext.Current is the one the program works in.
    /// </summary>
    public interface IWorkspaceContext : INotifyPropertyChanged, IDisposable, ILogProvider
    {
        /// <summary>
        /// Whether the cloud back end can be used; CloudAvailabilityReason gives the reason next to
        /// this flag.
        /// </summary>
        bool IsCloudBackendAvailable { get; }
        CloudAvailabilityReasons CloudAvailabilityReason { get; }
        /// <summary>
        /// The only connection setting here that callers may both read and write.
        /// </summary>
        ConnectionMode ConnectionMode { get; set; }
        ICloudServices CloudService { get; }
        DateTime CreatedOn { get; }
        IIconConfigurationsRepository IconConfigurationRepository { get; }
        ICredentialManager CredentialManager { get; }
        IProsoftDoipTableManager DoipTableManager { get; }
        string Id { get; }
        bool IsDisposed { get; }
        /// <summary>
        /// A settable flag that callers toggle around opening a project.
        /// </summary>
        bool OpeningProjectAsTemplate { get; set; }
        bool MakeCredentialsPresistant { get; set; }
        IRegisterAmqpService RegisterAmqpService { get; }
        ISshRelayServerRepository SshRelayServerRepository { get; }
        IServiceSubscriptionRepository ServiceSubscriptionRepository { get; }
        ISshTunnelService SshTunnelService { get; }
        int TdsNumber { get; }
        ITranslationResourceService TranslationResourceService { get; }
        InstallationInfo Installation { get; set; }
        /// <summary>
        /// Ordinary central unit connections, kept in a TTSortedList keyed by int and filled
        /// through AddCentralUnitConnection.
        /// </summary>
        TTSortedList<int, ICentralConnectionService<ICentralConnectionInfo>> CentralUnitConnections { get; }
        /// <summary>
        /// A separate list for TDS connections, filled through AddTdsCentralUnitConnection and read
        /// through the Tds getters.
        /// </summary>
        TTSortedList<int, ITdsConnectionService> CentralUnitTdsConnections { get; }
        IList<InstallationInfo> PossibleRemoteServiceInstallations { get; }
        ICredentialStore CredentialStore { get; }
        ICloudAvailabilityService CloudAvailabilityService { get; }
        IInstallationsRepository InstallationRepository { get; }

        /// <summary>
        /// The serial number given here is the key that GetCentralConnectionService takes later.
        /// </summary>
        void AddCentralUnitConnection(int serialNumber, ICentralConnectionService<ICentralConnectionInfo> centralConnectionService);
        /// <summary>
        /// Accepts a whole observable stream of entries, while WriteLog takes one entry at a time.
        /// </summary>
        void AddLogStream(IObservable<LogEntry> logStream);
        void AddTdsCentralUnitConnection(int serialNumber, ITdsConnectionService tdsConnectionService);
        /// <summary>
        /// CleanWorkspace, ClearBufferedConnections and Close are separate steps; the interface
        /// does not fix their order or their relation to Dispose.
        /// </summary>
        void CleanWorkspace();
        void ClearBufferedConnections();
        void Close();
        /// <summary>
        /// Looks up one connection by the serial number used in AddCentralUnitConnection.
        /// </summary>
        ICentralConnectionService<ICentralConnectionInfo> GetCentralConnectionService(int serialNumber);
        IList<ICentralConnectionService<ICentralConnectionInfo>> GetCentralConnectionServices();
        /// <summary>
        /// The TDS counterpart of GetCentralConnectionService, looked up in
        /// CentralUnitTdsConnections.
        /// </summary>
        ITdsConnectionService GetTdsCentralConnectionService(int serialNumber);
        IList<ITdsConnectionService> GetTdsCentralConnectionServices();
        void WriteLog(LogEntry logEntry);
    }
}
