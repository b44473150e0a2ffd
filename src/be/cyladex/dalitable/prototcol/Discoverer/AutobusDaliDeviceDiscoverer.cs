/*
 * Lists the bus-attached devices reachable through one connection service. GetDaliDeviceInfos asks
 * the service for its interface records and keeps those whose TDS number is 13621. Each kept
 * record is wrapped in an AutoBusDeviceInfo that shares this discoverer's connection service.
 * GetAdressDisplayString builds the short address shown in each entry's display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using be.cyladex.communication;
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.Messages;
using be.cyladex.nbtbase.Extensions;

namespace be.cyladex.dalitable.prototcol.Discoverer
{
    internal sealed class AutobusDaliDeviceDiscoverer : IDaliDeviceDiscoverer
    {
        public ITdsConnectionService TdsConnectionService { get; private set; }
       
        public AutobusDaliDeviceDiscoverer(ITdsConnectionService centralUnitConnection)
        {
            TdsConnectionService = centralUnitConnection;
        }

        public void Dispose()
        {
               
        }

        /// <summary>
        /// Central unit 1 becomes 'A' (1 + 64 = 65). An address of 100 or more drops 100 and gets
        /// prefix O, a lower one gets I, and the number is padded to two digits, so (1, 2, 105)
        /// gives "A2 O05" and (1, 2, 7) gives "A2 I07".
        /// </summary>
        private string GetAdressDisplayString(byte central, byte bus, byte autobusAdress)
        {
            var centralLetter = Convert.ToChar((byte)(central + 64));
            var address = (int)autobusAdress;
            if (address >= 100)
                address -= 100;
            var addressText = address.ToString();
            var addressCode = addressText.PadLeft(2, '0');
            if (autobusAdress >= 100)
                addressCode = "O" + addressCode;
            else
                addressCode = "I" + addressCode;
            return string.Join("", centralLetter.ToString(), bus.ToString()," ", addressCode.ToString());
        }

        public IEnumerable<DaliDeviceInfo> GetDaliDeviceInfos()
        {
            // Any status other than CONNECTION_IP yields an empty list without querying.
            if (TdsConnectionService.ConnectionStatus != ConnectionStatus.CONNECTION_IP)
                return new List<DaliDeviceInfo>();

            var interfaceInfosTask = TdsConnectionService.GetInterfaceInfos(0);
            try
            {
                // Blocks until the query ends. ToList runs the projection inside the try, so a
                // failure in either the wait or the mapping falls through to the empty list.
                interfaceInfosTask.Wait();
                return interfaceInfosTask.Result.Where(y => y.GetTdsNumber() == 13621).Select(y =>
                {
                    return new AutoBusDeviceInfo()
                    {
                        DeviceType = DaliDeviceType.TDS13621,
                        Id = $"{y.BusNumber} {y.AutoBusAdress}",
                        DisplayString = $"TDS13621 ({GetAdressDisplayString(y.CentralUnit, y.BusNumber, y.AutoBusAdress)})",
                        InterfaceInfo = y,
                        IsAlive = true,
                        ConnectionService = TdsConnectionService
                    };
                }).ToList();
            }
            catch (Exception) { }
            return new List<DaliDeviceInfo>();
        }
    }
}
