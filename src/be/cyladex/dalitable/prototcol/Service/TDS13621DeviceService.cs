/*
 * Drives one bus-attached interface through the shared base service and wraps address changes and
 * every discovery run in a session. Value 0x1 is written to the device before the work and 0x2
 * after it, and each write is logged. The constructor subscribes to the connection service's
 * interface reports and Dispose unsubscribes. Reports for this device's central unit, bus and
 * address are logged when their fourth byte is 0x02. IsDeviceConnected sends an interface query
 * and waits up to four seconds for a matching report. RestoreDaliDriverState sends a raw
 * DALI_RECEIVED_ANSWER command to the same address.
 */
using System;
using System.Collections.Generic;
using be.cyladex.communication;
using be.cyladex.dalitable.prototcol.Communication;
using be.cyladex.dalitable.prototcol.Discoverer;
using be.cyladex.nbtbase.Extensions;
using TaskEx = System.Threading.Tasks.Task;
using System.Diagnostics;
using be.cyladex.nbtbase.classes;
using System.Threading.Tasks;
using be.cyladex.communication.socket;

namespace be.cyladex.dalitable.prototcol.Service
{
    internal sealed class TDS13621DeviceService : DaliDeviceServiceBase<AutoBusDeviceInfo, IDaliAutobusCommunication>
    {
        public TDS13621DeviceService(AutoBusDeviceInfo deviceInfo, IDaliAutobusCommunication deviceCommunication) : base(deviceInfo, deviceCommunication)
        {
            // Must be removed in Dispose, or the connection service keeps this instance reachable
            // and keeps calling it.
            deviceInfo.ConnectionService.InterfaceReport += ConnectionService_InterfaceReport; ;
        }

        public override void Dispose()
        {
            DeviceInfo.ConnectionService.InterfaceReport -= ConnectionService_InterfaceReport; ;
            base.Dispose();
        }

        /// <summary>
        /// The release is sent even if the base call throws.
        /// </summary>
        public override void ChangeAddress(byte oldAddress, byte newAddress)
        {
            StartSession();
            try
            {
                base.ChangeAddress(oldAddress, newAddress);
            }
            finally
            {
                StopSession();
            }
        }

        /// <summary>
        /// Iterator: the lock is sent only when enumeration starts and the release when it runs to
        /// the end, throws or the enumerator is disposed.
        /// </summary>
        public override IEnumerable<DaliDriverInfo> GetAndDiscoverDaliLoads(StatusCounter statusCounter)
        {
            StartSession();
            try
            {
                foreach (var ballastInfo in base.GetAndDiscoverDaliLoads(statusCounter))
                {
                    yield return ballastInfo;
                }
            }
            finally
            {
                StopSession();
            }
        }

        /// <summary>
        /// Same deferred lock and release as GetAndDiscoverDaliLoads: 0x1 goes out on the first
        /// MoveNext and 0x2 in the finally.
        /// </summary>
        public override IEnumerable<DaliDriverInfo> DiscoverDaliLoads(IList<DaliDriverInfo> currentDriverInfos, StatusCounter statusCounter)
        {
            StartSession();
            try
            {
                foreach (var ballastInfo in base.DiscoverDaliLoads(currentDriverInfos, statusCounter))
                {
                    yield return ballastInfo;
                }
            }
            finally
            {
                StopSession();
            }
        }

        public override IEnumerable<DaliDriverInfo> ClearAndDiscoverDaliLoads(StatusCounter statusCounter)
        {
            StartSession();
            try
            {
                foreach (var ballastInfo in base.ClearAndDiscoverDaliLoads(statusCounter))
                {
                    yield return ballastInfo;
                }
            }
            finally
            {
                StopSession();
            }
        }

        public override bool IsDeviceConnected()
        {
            var tcs = new TaskCompletionSource<bool>();
            // Declared as null first so the lambda can refer to its own delegate and unsubscribe
            // itself.
            TDSPortReportEventHandler handler = null;
            handler += (data) =>
            {
                try
                {
                    // A report shorter than three bytes throws here and the exception is
                    // swallowed, which leaves the outcome to the timer.
                    if (data[0] == DeviceInfo.InterfaceInfo.CentralUnit &&
                        data[1] == DeviceInfo.InterfaceInfo.BusNumber &&
                        data[2] == DeviceInfo.InterfaceInfo.AutoBusAdress)
                    {
                        DeviceInfo.ConnectionService.InterfaceReport -= handler;
                        tcs.SetResult(true);
                    }
                }
                catch (Exception e)
                { }
            };
            // Subscribing before the query is sent means a fast reply cannot be missed.
            DeviceInfo.ConnectionService.InterfaceReport += handler;

            // After 4000 ms, a query with no answer resolves to false and drops the handler.
            TaskEx.Delay(4000).ContinueWith(x =>
            {
                if (!tcs.Task.IsCanceled && !tcs.Task.IsCompleted && !tcs.Task.IsFaulted)
                {
                    DeviceInfo.ConnectionService.InterfaceReport -= handler;
                    tcs.SetResult(false);
                }
            });
            DeviceInfo.ConnectionService.SendInterfaceGet(DeviceInfo.InterfaceInfo.CentralUnit, DeviceInfo.InterfaceInfo.BusNumber, DeviceInfo.InterfaceInfo.AutoBusAdress);
            // Blocks the caller for up to about four seconds.
            tcs.Task.Wait();
            return tcs.Task.Result;
        }

        public override void RestoreDaliDriverState()
        {
            // Sends no payload. The command goes to the same central unit, bus and address as
            // every other call here.
            DeviceInfo.ConnectionService.SendInterfaceRawMessage(DeviceInfo.InterfaceInfo.CentralUnit, DeviceInfo.InterfaceInfo.BusNumber, DeviceInfo.InterfaceInfo.AutoBusAdress, BusCommand.DALI_RECEIVED_ANSWER, null);
        }

        /// <summary>
        /// Writes 0x1 through the device communication; the matching release is the 0x2 that
        /// StopSession writes.
        /// </summary>
        private void StartSession()
        {
            DaliCommunication.WriteMessage(0x1);
            _relayLogStream.OnNext(new LogEntry(Origin.APPLICATION, "Dali service", GetType().Name, string.Format("Send locking of dali device {0}", DeviceInfo.DisplayString), EventLogEntryType.Information));
        }

        private void StopSession()
        {
            DaliCommunication.WriteMessage(0x2);
            _relayLogStream.OnNext(new LogEntry(Origin.APPLICATION, "Dali service", GetType().Name, string.Format("Send release locking of dali device {0}", DeviceInfo.DisplayString), EventLogEntryType.Information));
        }

        private void ConnectionService_InterfaceReport(byte[] data)
        {
            try
            {
                if (data[0] == DeviceInfo.InterfaceInfo.CentralUnit &&
                    data[1] == DeviceInfo.InterfaceInfo.BusNumber &&
                    data[2] == DeviceInfo.InterfaceInfo.AutoBusAdress)
                {
                    // Only answer 0x02 is acted on, and only by logging; other values are ignored.
                    var answer = data[3];
                    if (answer == 0x02)
                    {
                        _relayLogStream.OnNext(new LogEntry(Origin.APPLICATION, "Dali service", GetType().Name, string.Format("Reseaved abort locking of dali device {0}", DeviceInfo.DisplayString), EventLogEntryType.Information));
                    }
                }
            }
            catch (Exception e)
            { }
        }
    }
}
