/*
 * Drives an IR interface that sits behind a TDS connection: outgoing test and record commands are
 * wrapped as interface messages for the central unit in CurrentAddress, and incoming interface
 * message frames are filtered by bus address and turned into progress, recorded-code or reply
 * events of the base class. SetConnectionsInfo supplies the table of ports keyed by central unit,
 * subscribes to every connected port and asks each for its interface infos, whose entries with TDS
 * number 14065 are raised as IrCookieStatusReceived. CurrentAddress must be set before sending, or
 * outgoing messages are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.communication;
using be.cyladex.communication.Messages;
using be.cyladex.communication.socket;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;
using System.Collections;
using be.cyladex.communication.Interfaces;

namespace be.cyladex.prosoft.avsoft.avsoft.communication
{
    public class IrCommunicator : SerialCommunicator
    {
        public BusAdres CurrentAddress { get; set; }

        /// <summary>
        /// Incoming frame layout: bytes 0 to 2 are central unit, autobus and address; byte 3 is the
        /// command; byte 4 is the result, or the packet number in a progress frame, which then
        /// carries the packet count in byte 5.
        /// </summary>
        private const int CommandIndex = 3;
        private const int ResultIndex = 4;
        private const int PacketNumberIndex = 4;
        private const int PacketCountIndex = 5;

        internal override void TestCode(SerialCode serialCode, CarrierType carrierType)
        {
            // Parts are numbered from 1 and handled in order; a wait part pauses the loop instead
            // of sending, e.g. a wait byte of 20 sleeps 20 × 50 = 1000 ms on the calling thread.
            for (int i = 1; i <= serialCode.GetCodePartCount(); i++)
            {
                SerialCodePart codePart = serialCode.GetCodeForNr(i);

                if (codePart.IsWaitCode)
                {
                    //multiply with 50 ms because 100 decoder units = 5 seconds 
                    //waiting 10,10 ms is most likely to be useless as far as I know
                    System.Threading.Thread.Sleep(codePart.GetWaitByte() * 50);
                    continue;
                }

                SendMessageToCentralUnit(GetTestData(codePart));
            }
        }


        /// <summary>
        /// Ports keyed by central unit number; null until SetConnectionsInfo runs, in which case
        /// sends are dropped. Close reads it without a null check, so it expects SetConnectionsInfo
        /// to have been called first.
        /// </summary>
        private SortedList<int, TdsPortWrapper> mConnections = null;
        public void SetConnectionsInfo(SortedList<int, TdsPortWrapper> connections)
        {
            mConnections = connections;
            FillCmbInterfaces();
        }

        ///<summary>
        ///  Go through the connections and fill the interface combo box
        ///</summary>
        private void FillCmbInterfaces()
        {
            foreach (TdsPortWrapper tdsPortWrapper in mConnections.Values)
            {
                if (tdsPortWrapper.TdsPort != null && tdsPortWrapper.TdsPort.ConnectionStatus == ConnectionStatus.Connected)
                {
                    // Removing before adding keeps a single subscription per port when
                    // SetConnectionsInfo is called again.
                    tdsPortWrapper.TdsPort.InterfaceMessageReport -= TdsPort_InterfaceMessageReport;
                    tdsPortWrapper.TdsPort.InterfaceMessageReport += TdsPort_InterfaceMessageReport;

                    // Interface infos are requested asynchronously; a faulted task is ignored, and
                    // only entries with TDS number 14065 are passed on as status reports.
                    var task = tdsPortWrapper.TdsPort.GetInterfaceInfos(0);

                    task.ContinueWith((x) =>
                    {
                        if (x.Exception != null)
                            return;
                        foreach (var ircooki in x.Result.Where(y => y.GetTdsNumber() == 14065))
                        {
                            Tds_Port_IntReport(ircooki.OriginalMessage);
                        }
                    });
                }
            }
        }

        private void TdsPort_InterfaceMessageReport(byte[] data)
        {
            try
            {
                // Frames shorter than the 5-byte header are ignored, and any exception thrown
                // while handling a frame is swallowed, so a malformed frame never reaches the
                // caller.
                if (data.Length < 5)
                    return;
                System.Console.WriteLine(@"Interface message received, lenghth =" + data.Length);
                BusAdres busAdress = new BusAdres(data[0], data[1], data[2]);
                // Only frames from the currently selected bus address are handled.
                if (busAdress.Equals(CurrentAddress))
                {
                    // A progress frame is not excluded from the next test, so it also raises
                    // InterfaceReplyReceived with its command and packet-number bytes cast to the
                    // enums.
                    if (IsProgressData(data))
                        this.RaiseProgressReceived(data[PacketNumberIndex], data[PacketCountIndex]);
                    if (IsSuccessfulRecord(data))
                        CreateCodePart(data);
                    else
                        this.RaiseInterfaceReplyReceived((InterfaceCommands) (int) data[CommandIndex],
                            (IRCommandResults) (int) data[ResultIndex]);
                }

            }
            catch (Exception e)
            {
            }
        }

        public event IrCookieInterfaceStatusReceivedEventHandler IrCookieStatusReceived = null; 

        private void Tds_Port_IntReport(byte[] data)
        {
            try
            {
                // InterfaceStatus parses the whole original message; if parsing or a handler
                // throws, the report is dropped without notice.
                InterfaceStatus interfStatus = new InterfaceStatus(data);
                IrCookieInterfaceStatusReceivedEventHandler handler = IrCookieStatusReceived;

                if (handler != null)
                {
                    handler(this, interfStatus);
                }
            }
            catch (Exception e)
            {
            }
        }

        private bool IsProgressData(byte[] data)
        {
            return data[CommandIndex] == byte.MaxValue;
        }

        private bool IsSuccessfulRecord(byte[] data)
        {
            // A record counts as successful only when the command byte is LEARN and the result
            // byte is LEARN_OK.
            return data[CommandIndex] == (byte)InterfaceCommands.LEARN && data[ResultIndex] == (byte)IRCommandResults.LEARN_OK;
        }

        private void CreateCodePart(byte[] data)
        {
            // The code is everything after the 5-byte header, e.g. a 12-byte frame yields 7 code
            // bytes.
            byte[] codePart = new byte[data.Length - 5];
            Array.Copy(data, 5, codePart, 0, codePart.Length);

            this.RaiseCodeRecordedEvent(codePart);
        }

        internal override void Close()
        {
            // Only connected ports are unsubscribed, matching the condition used when subscribing.
            foreach (TdsPortWrapper tdsPortWrapper in mConnections.Values)
            {
                if (tdsPortWrapper.TdsPort != null && tdsPortWrapper.TdsPort.ConnectionStatus == ConnectionStatus.Connected)
                    tdsPortWrapper.TdsPort.InterfaceMessageReport -= TdsPort_InterfaceMessageReport;
            }
        }

        internal override void RecordCode(CarrierType carrierType)
        {
            byte[] recordData = GetRecordData();

            SendMessageToCentralUnit(recordData);
        }

        private void SendMessageToCentralUnit(byte[] data)
        {
            // Messages are dropped without notice when no address is selected or no port exists
            // for its central unit.
            if (CurrentAddress == null)
                return;

            var tdsPort = GetSelectedTdsPort(CurrentAddress);
            if (tdsPort == null)
                return;

            byte centralUnit = (byte)CurrentAddress.CentralUnit;
            byte autobus = (byte)CurrentAddress.Autobus;
            byte adress = (byte)CurrentAddress.AutobusAddress;

            tdsPort.SendInterfaceMessage(centralUnit, autobus, adress, data);
        }

        private ITdsConnectionService GetSelectedTdsPort(BusAdres busAddress)
        {
            if (mConnections == null) return null;

            if (mConnections.ContainsKey(busAddress.CentralUnit))
                return mConnections[busAddress.CentralUnit].TdsPort;

            return null;
        }

        private byte[] GetRecordData()
        {
            byte[] code = { 1 };
            return code;
        }

        private byte[] GetTestData(SerialCodePart codePart)
        {
            byte[] irCode = codePart.GetCodeBytes();
            // Test messages are the code bytes prefixed with 2, e.g. code {10, 20} is sent as {2,
            // 10, 20}; RecordCode sends the single byte 1 instead.
            byte[] testData = new byte[irCode.Length + 1];

            testData[0] = 2;
            Array.Copy(irCode, 0, testData, 1, irCode.Length);
            return testData;
        }

    }
}
