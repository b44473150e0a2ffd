/*
 * Tests an IR code over a serial COM port: TestCode opens ComPortName at the baud rate from
 * SetBaudRate with 8 data bits, no parity, one stop bit and a 10 ms read timeout, hands the open
 * port to SerialCode.TestCodeOnRS232, and reports any answer other than "ok" as a TEST reply
 * carrying that text. ActionStarting and ActionFinished bracket every test through the finally
 * block.
 */
using System;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.irtable.irtable;
using System.IO.Ports;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.prosoft.avsoft.avsoft.communication
{
    class Rs232Communicator : SerialCommunicator
    {
        public string ComPortName { get; set; }

        /// <summary>
        /// Stays 0 until SetBaudRate is called; the SerialPort BaudRate setter rejects values of 0
        /// or less, and that exception ends the test with no reply.
        /// </summary>
        private int mBaudRate = 0;
        public void SetBaudRate(int baudRate)
        {
            this.mBaudRate = baudRate;
        }

        internal override void TestCode(SerialCode serialCode, CarrierType carrierType)
        {
            StartAction();
            SerialPort serialPort = null;
            try
            {
                serialPort = new SerialPort(ComPortName);
                serialPort.BaudRate = mBaudRate;
                serialPort.DataBits = 8;
                serialPort.Parity = Parity.None;
                serialPort.StopBits = StopBits.One;
                serialPort.ReadTimeout = 10;
                //open the serialpoort 
                serialPort.Open();

                var testCodeOnRs232 = serialCode.TestCodeOnRS232(serialPort);

                if (testCodeOnRs232 != "ok")
                {
                    this.RaiseInterfaceReplyReceived(InterfaceCommands.TEST, testCodeOnRs232);
                }

                //close serialport
                serialPort.Close();
            }
            catch (Exception)
            {
                // Any failure is swallowed without a reply; the port is closed here only if it got
                // opened, and a failing close is ignored as well.
                if (serialPort != null && serialPort.IsOpen)
                {
                    try
                    {
                        serialPort.Close();
                    }
                    catch(Exception ) 
                    {
                        
                    }
                }
            }
            finally
            {
                FinishAction();
            }
        }
    }
}
