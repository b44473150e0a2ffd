/*
 * Sends DALI frames to one bus interface through a TDS connection service. Each message is
 * addressed by the central unit, bus number and autobus address taken from the device info. The
 * plain writes only send. The response variant subscribes to InterfaceMessageReport before
 * sending. It then blocks the caller until a matching report arrives or a 7-second timer completes
 * the result with (0, 0).
 */
using System;
using System.Threading.Tasks;
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.socket;
using be.cyladex.dalitable.prototcol.Discoverer;

using TaskExtensions = System.Threading.Tasks.Task;

namespace be.cyladex.dalitable.prototcol.Communication
{
    internal sealed class AutobusCommunication : IDaliAutobusCommunication, IDisposable
    {
        /// <summary>
        /// Milliseconds the blocking response call waits before it gives up and returns (0, 0).
        /// </summary>
        private const int responseTimeOutInMilis = 7000;
        private ITdsConnectionService _tdsConnectionService;
        private AutoBusDeviceInfo _autoBusDevice;

        public AutobusCommunication(AutoBusDeviceInfo autoBusDevice)
        {
            _tdsConnectionService = autoBusDevice.ConnectionService;
            _autoBusDevice = autoBusDevice;
        }

        public void Dispose()
        {
        }

        public void WriteDaliBusMessage(byte adress, byte commando)
        {
            // Four-byte frame of a zero byte, the address, the command and a closing 0. The
            // response variant sends the same frame with a closing 1.
            byte[] data = { 0x00, adress, commando, 0x00 };
            _tdsConnectionService.SendInterfaceMessage(_autoBusDevice.InterfaceInfo.CentralUnit, _autoBusDevice.InterfaceInfo.BusNumber, _autoBusDevice.InterfaceInfo.AutoBusAdress, data);
        }

        public void WriteMessage(byte messageType)
        {
            _tdsConnectionService.SendInterfaceMessage(_autoBusDevice.InterfaceInfo.CentralUnit, _autoBusDevice.InterfaceInfo.BusNumber, _autoBusDevice.InterfaceInfo.AutoBusAdress, new byte[] { messageType });
        }

        public Tuple<byte, byte> WriteDaliBusMessageWithResponse(byte adress, byte commando)
        {
            byte[] message = { 0x00, adress, commando, 0x01 };

            TaskCompletionSource<Tuple<byte, byte>> newTask = new TaskCompletionSource<Tuple<byte, byte>>(TaskCreationOptions.None);

            // Declared as null first so the lambda can refer to its own delegate when it
            // unsubscribes.
            TDSPortReportEventHandler handler = null;
            handler = new TDSPortReportEventHandler((byte[] data) =>
                    {
                        // An index error from a report shorter than six bytes, or SetResult on an
                        // already completed task, is swallowed here, so the caller then waits for
                        // the timeout.
                        try
                        {
                            byte centralUnitNumber = data[0];
                            byte busNumber = data[1];
                            byte autoBusAdress = data[2];
                            // Reports with a nonzero fourth byte are skipped, as are reports from
                            // another central unit, bus or address. The reply is taken from bytes
                            // 4 and 5.
                            if (data[3] != 0)
                                return;
                            if (centralUnitNumber != _autoBusDevice.InterfaceInfo.CentralUnit || busNumber != _autoBusDevice.InterfaceInfo.BusNumber || autoBusAdress != _autoBusDevice.InterfaceInfo.AutoBusAdress)
                                return;
                            _tdsConnectionService.InterfaceMessageReport -= handler;
                            newTask.SetResult(new Tuple<byte, byte>(data[4], data[5]));
                        }
                        catch (Exception)
                        {
                        }
                    });

            // Subscribing before sending keeps a reply that arrives quickly from being missed.
            _tdsConnectionService.InterfaceMessageReport += handler;

            var result = _tdsConnectionService.SendInterfaceMessage(_autoBusDevice.InterfaceInfo.CentralUnit, _autoBusDevice.InterfaceInfo.BusNumber, _autoBusDevice.InterfaceInfo.AutoBusAdress, message);
            // A nonzero send result unsubscribes at once and returns (0, 0) without waiting.
            if (result != 0)
            {
                _tdsConnectionService.InterfaceMessageReport -= handler;
                newTask.SetResult(new Tuple<byte, byte>(0, 0));
            }
            else
                TaskExtensions.Delay(responseTimeOutInMilis).ContinueWith((x) =>
                {
                    // Completes only if no matching report arrived first. The handler is removed
                    // so it cannot fire on a later report.
                    if (!newTask.Task.IsCanceled && !newTask.Task.IsCompleted && !newTask.Task.IsFaulted)
                    {
                        _tdsConnectionService.InterfaceMessageReport -= handler;
                        newTask.SetResult(new Tuple<byte, byte>(0, 0));
                    }

                });

            // Blocks the calling thread for up to about seven seconds.
            newTask.Task.Wait();
            return newTask.Task.Result;


        }
    }
}
