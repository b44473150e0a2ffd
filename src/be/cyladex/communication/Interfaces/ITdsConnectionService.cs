/*
 * Defines a disposable connection that sends TDS port commands addressed by central, function,
 * load, bus or TTAdres values, and reports replies through events typed by the delegates in the
 * socket namespace. The Send methods return an int. GetReportMessageT and its async twin return a
 * reply of a caller-chosen type, and GetInterfaceInfos gathers interface info messages for a bus.
 * The Has*Listener methods each take a parent object and answer a yes/no question about report
 * listeners for it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using be.cyladex.communication.Messages;
using be.cyladex.communication.socket;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.communication.Interfaces
{
    public interface ITdsConnectionService : ILogProvider, INotifyPropertyChanged, IDisposable
    {
        bool IsDisposed { get; }
        string IdentificationTag { get; }
        int ProsoftCentralUnitId { get; }
        ConnectionMode SupportedConnectionMode { get; }
        ConnectionStatus ConnectionStatus { get; }

        event InterfaceMessageListEventHandler InterfaceMessageListReport;
        event ExtReportEventHandler ExtReport;
        event TDSPortReportEventHandler InterfaceReport;
        event TDSPortReportEventHandler UpgradeReport;
        event TDSPortReportEventHandler InterfaceMessageReport;
        event LogReportEventHandler LogReport;
        event TDSPortReportEventHandler CloudStatusReport;
        event InterfaceMemoryProgressEventHandler InterfaceMemoryProgressReport;

        bool HasExtReportListener(object parent);
        bool HasIntReportListener(object parent);
        bool HasUpgradeReportListener(object parent);
        bool HasLogReportListener(object parent);

        /// <summary>
        /// Two overloads: the bus alone, or the central, bus and address bytes.
        /// </summary>
        int SendInterfaceGet(byte bus);
        int SendInterfaceGet(byte cen,byte bus,byte adres);
        int SendFunctionGet(byte cen,byte Fnc, int ld);
        /// <summary>
        /// Overload taking a TTAdres address instead of separate cen, Fnc and ld values.
        /// </summary>
        int SendFunctionGet(TTAdres adress);
        Task<T> GetReportMessageAsyncT<T>(TTAdres adress);
        T GetReportMessageT<T>(TTAdres adress);
        int SendFunctionGroupGet(byte cen, byte Fnc, List<int> loads);
        int SendFunctionLog(int Fnc, int State);

        int SendFunctionSet(byte cen,byte Fnc, int ld, byte[] data);
        int SendFunctionSet(TTAdres adress, byte[] data);
        int SendInterfaceUpgrade(byte cen,byte bus, byte nr, short param);
        int SendInterfaceMessage(byte cen,byte bus, byte nr, byte[] data);
        int SendInterfaceRawMessage(byte cen, byte bus, byte nr, BusCommand busCommand, byte[] data);

        int SendSubscribeInterfaceMessage(SubscribeInterfaceMessage subscribeInterfaceMessage);


        void SendRequestCloudStatusMessage();

        Task<List<InterfaceInfoMessage>> GetInterfaceInfos(byte bus);
    }
}
