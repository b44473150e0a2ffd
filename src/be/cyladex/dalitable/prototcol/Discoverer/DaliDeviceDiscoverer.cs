/*
 * Merges USB interfaces with interfaces reported over IP-connected bus connections, and keeps one
 * bus discoverer list in step with a shared connection list. CollectionChanged events on that list
 * add, remove or rebuild discoverers. Each connection's own PropertyChanged for "ConnectionStatus"
 * adds or drops its discoverer as the connection gains or loses its IP link. Every such change,
 * and every USB attach or detach passed in through ProcessWindowsMessage, raises PropertyChanged
 * so listeners enumerate GetDaliDeviceInfos again. Both constructors subscribe to the list first
 * and then replay a Reset. Dispose detaches only from the connection list.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.communication;
using be.cyladex.communication.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;

namespace be.cyladex.dalitable.prototcol.Discoverer
{
    /// <summary>
    /// Combines USB interfaces with one bus discoverer for each connection that has an IP
    /// connection, and raises PropertyChanged whenever that set may have changed.
    /// </summary>
    public sealed class DaliDeviceDiscoverer : IDaliDeviceDiscoverer, INotifyPropertyChanged
    {
        private Usb.DeviceManagement _deviceManagement = new Usb.DeviceManagement();
        /// <summary>
        /// The list is owned by the caller; this class only subscribes to its changes, reads Values
        /// and unwraps KeyValuePair items from change events.
        /// </summary>
        private TTSortedList<int, ITdsConnectionService> _connectionList;
        private UsbDaliDeviceDiscoverer _usbDaliDeviceDisoverer = new UsbDaliDeviceDiscoverer();
        /// <summary>
        /// Lookups compare TdsConnectionService by reference, so removal finds the first discoverer
        /// that wraps the same connection object.
        /// </summary>
        private List<AutobusDaliDeviceDiscoverer> _autoBusDaliDiscoverers = new List<AutobusDaliDeviceDiscoverer>();
        /// <summary>
        /// Dispose calls StopReceivingDeviceNotifications only when this is non-zero.
        /// </summary>
        private IntPtr _messageRegistration = IntPtr.Zero;

        /// <summary>
        /// No window is registered here, so USB changes raise no PropertyChanged and only show up
        /// when GetDaliDeviceInfos is enumerated again.
        /// </summary>
        internal DaliDeviceDiscoverer(TTSortedList<int, ITdsConnectionService> centralUnitConnections)
        {
            _usbDaliDeviceDisoverer = new UsbDaliDeviceDiscoverer();
            _connectionList = centralUnitConnections;
            _connectionList.CollectionChanged += ConnectionList_CollectionChanged;
            // Replaying a Reset at construction builds discoverers for connections already in the
            // list.
            ConnectionList_CollectionChanged(_connectionList, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)); 
        }

        public DaliDeviceDiscoverer(TTSortedList<int, ITdsConnectionService> centralUnitConnections, IntPtr windowHandler)
        {
            _usbDaliDeviceDisoverer = new UsbDaliDeviceDiscoverer();
            // Registers the window for device-change messages; its window procedure must pass them
            // on to ProcessWindowsMessage.
            _deviceManagement.RegisterForDeviceChange(windowHandler, _messageRegistration);
            _connectionList = centralUnitConnections;
            _connectionList.CollectionChanged += ConnectionList_CollectionChanged;
            // This replay also calls FirePropertyChanged, but no listener can be attached during
            // construction, so nothing is raised.
            ConnectionList_CollectionChanged(_connectionList, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// The status handler is attached even without an IP connection, so a later connect still
        /// adds a discoverer.
        /// </summary>
        private void AddAutobusDiscoverer(ITdsConnectionService connection)
        {
            // Only IP-connected connections get a discoverer; AutobusDaliDeviceDiscoverer would
            // return an empty list for any other connection anyway.
            if (connection.ConnectionStatus == ConnectionStatus.CONNECTION_IP)
                _autoBusDaliDiscoverers.Add(new AutobusDaliDeviceDiscoverer(connection));

            connection.PropertyChanged += Item_PropertyChanged;
        }

        private void AddAutobusDiscoverers()
        {
            foreach (var autoBusService in _connectionList.Values)
            {
                if (autoBusService.ConnectionStatus == ConnectionStatus.CONNECTION_IP)
                    _autoBusDaliDiscoverers.Add(new AutobusDaliDeviceDiscoverer(autoBusService));

                autoBusService.PropertyChanged += Item_PropertyChanged; ;
            }
        }

        /// <summary>
        /// Detaches handlers only for connections that have a discoverer; connections without one
        /// keep their handler, and a later Add attaches it again.
        /// </summary>
        private void ClearAutobusDiscoverers()
        {
            // Iterates over a copy because Remove changes the list inside the loop, and changing
            // the list during a foreach over it would throw InvalidOperationException.
            var removedDiscoverers = _autoBusDaliDiscoverers.ToList();
            foreach (var discoverer in removedDiscoverers)
            {
                if (discoverer != null)
                {
                    discoverer.TdsConnectionService.PropertyChanged -= Item_PropertyChanged;
                    _autoBusDaliDiscoverers.Remove(discoverer);
                }
            }
        }

        public void Dispose()
        {
            if (_messageRegistration != IntPtr.Zero)
                _deviceManagement.StopReceivingDeviceNotifications(_messageRegistration);

            // Status handlers on the individual connections stay attached after Dispose.
            _connectionList.CollectionChanged -= ConnectionList_CollectionChanged;
        }

        /// <summary>
        /// Lazy: each enumeration scans USB again and queries every bus discoverer, which can
        /// block. The list is copied so status changes during enumeration do not break iteration.
        /// </summary>
        public IEnumerable<DaliDeviceInfo> GetDaliDeviceInfos()
        {
            foreach (var usbItem in _usbDaliDeviceDisoverer.GetDaliDeviceInfos())
                yield return usbItem;

            foreach (var autoBusDiscoverer in _autoBusDaliDiscoverers.ToList())
            {
                foreach (var item in autoBusDiscoverer.GetDaliDeviceInfos())
                    yield return item;
            }
        }

        /// <summary>
        /// Call from the window procedure; device attach and detach raise PropertyChanged so
        /// listeners list devices again.
        /// </summary>
        public void ProcessWindowsMessage(int Msg, IntPtr WParam, IntPtr LParam)
        {
            if (_deviceManagement.IsUsbDeviceAttached(Msg, WParam, LParam) || _deviceManagement.IsUsbDeviceDetached(Msg, WParam, LParam))
                FirePropertyChanged("Change");
        }

        private void RemoveAutobusDiscoverer(ITdsConnectionService connection)
        {
            // Unlike Item_PropertyChanged, this path also detaches the status handler, because the
            // connection has left the list.
            connection.PropertyChanged -= Item_PropertyChanged;
            var discoverer = _autoBusDaliDiscoverers.FirstOrDefault(x => x.TdsConnectionService == connection);
            if (discoverer == null)
                return;
            _autoBusDaliDiscoverers.Remove(discoverer);
        }

        private void ConnectionList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset carries no item lists, so discoverers are rebuilt from the current Values. For
            // example, connection 1 on IP and connection 2 off IP leave one discoverer, and both
            // connections get the status handler.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                ClearAutobusDiscoverers();
                AddAutobusDiscoverers();
            }
            else
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    // Items are KeyValuePair<int, ITdsConnectionService>; OfType skips entries of
                    // any other type instead of throwing.
                    foreach (var kvp in e.NewItems.OfType<KeyValuePair<int, ITdsConnectionService>>())
                        AddAutobusDiscoverer(kvp.Value);
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (var kvp in e.OldItems.OfType<KeyValuePair<int, ITdsConnectionService>>())
                        RemoveAutobusDiscoverer(kvp.Value);
                }
                else if (e.Action == NotifyCollectionChangedAction.Replace)
                {
                    // Old items are removed first, so replacing a connection with itself detaches
                    // and re-attaches its handler and rebuilds its discoverer when it is
                    // IP-connected.
                    foreach (var kvp in e.OldItems.OfType<KeyValuePair<int, ITdsConnectionService>>())
                        RemoveAutobusDiscoverer(kvp.Value);

                    foreach (var kvp in e.NewItems.OfType<KeyValuePair<int, ITdsConnectionService>>())
                        AddAutobusDiscoverer(kvp.Value);
                }
            }
            // Raised for every action, including Move, which changes no discoverer.
            FirePropertyChanged("change");
        }
        
        /// <summary>
        /// Keeps exactly one discoverer per connection that has an IP connection; the handler stays
        /// attached when a discoverer is removed here.
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to other properties of a connection are ignored and raise nothing.
            if (e.PropertyName == "ConnectionStatus")
            {
                var connectionService = sender as ITdsConnectionService;
                if (connectionService == null)
                    return;
                if (connectionService.ConnectionStatus != ConnectionStatus.CONNECTION_IP)
                {
                    // A connection that leaves IP loses its discoverer, so its interfaces drop out
                    // of the next enumeration.
                    var discoverer = _autoBusDaliDiscoverers.FirstOrDefault(x => x.TdsConnectionService == connectionService);
                    if (discoverer != null)
                    {
                        _autoBusDaliDiscoverers.Remove(discoverer);
                    }
                }
                else
                {
                    var discoverer = _autoBusDaliDiscoverers.FirstOrDefault(x => x.TdsConnectionService == connectionService);
                    if (discoverer == null)
                    {
                        // The null check stops a repeated IP status report from adding a second
                        // discoverer for the same connection.
                        _autoBusDaliDiscoverers.Add(new AutobusDaliDeviceDiscoverer(connectionService));
                    }
                }
                FirePropertyChanged("change");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropertyChanged(string propertyName)
        {
            // With no listener attached, the notification is dropped. The names passed in are
            // "Change" or "change", not property names of this class.
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
