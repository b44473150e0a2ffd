/*
 * Describes the operations available on one DALI interface device: checking the connection,
 * reading its DeviceInfo, discovering attached drivers with progress reported through a
 * StatusCounter, changing, swapping or resetting short addresses, setting a ballast level and
 * restoring driver state. Implementers also raise property-change notifications, act as an
 * ILogProvider and must be disposed.
 */
using be.cyladex.dalitable.prototcol.Discoverer;
using be.cyladex.nbtbase.interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace be.cyladex.dalitable.prototcol.Service
{
    public interface IDaliDeviceService : IDisposable, ILogProvider, INotifyPropertyChanged
    {
        DaliDeviceInfo DeviceInfo { get; }

        bool IsDeviceConnected();

        void ChangeAddress(byte oldAddress, byte newAddress);
        IEnumerable<DaliDriverInfo> DiscoverDaliLoads(IList<DaliDriverInfo> currentInfos, StatusCounter statusCounter);
        IEnumerable<DaliDriverInfo> GetAndDiscoverDaliLoads(StatusCounter statusCounter);
        IEnumerable<DaliDriverInfo> ClearAndDiscoverDaliLoads(StatusCounter statusCounter);
        void SetDaliBallastLevel(byte level, byte ballastAdress);
        IList<DaliDriverInfo> SwitchAdresses(DaliDriverInfo selectedDriver, DaliDriverInfo toSwapDriver, IList<DaliDriverInfo> currentDruver);
        IList<DaliDriverInfo> ResetAdress(DaliDriverInfo selectedDriver, IList<DaliDriverInfo> currentDruver);
        void RestoreDaliDriverState();

    }
}
