using System;
using be.cyladex.prosoft.avsoft.avsoft.communication;
using be.cyladex.prosoft.avsoft.avsoft.interfaces;

namespace be.cyladex.prosoft.avsoft.avsoft.userControls {
    /// <summary>
    /// Tester that sends RS232 codes from a serial port of this PC, chosen in the port list;
    /// RS232 codes are typed, so there is nothing to record.
    /// </summary>
    public class ucTestRS232 : ucTest, ILineSupportedTester {
        private ucComPortSelector ucComPort = new ucComPortSelector();

        public bool AddCarriageReturn { get; set; }
        public bool AddLineFeed { get; set; }

        public ucTestRS232() {
            btnRecord.Visible = false;
            btnBatchRecord.Visible = false;
            ucComPort.Width = 150;
            pnlButtons.Controls.Add(ucComPort);
            pnlButtons.Controls.SetChildIndex(ucComPort, 0);
        }

        protected override void PrepareCommunicator() {
            Rs232Communicator communicator = Communicator as Rs232Communicator;
            try {
                if (communicator != null) communicator.ComPortName = ucComPort.GetPortName();
            } catch (NullReferenceException) {
                // no port selected: the test cannot open a port and sends nothing
            }
        }

        public void SetBaudRate(int baudRate) {
            Rs232Communicator communicator = Communicator as Rs232Communicator;
            if (communicator != null) communicator.SetBaudRate(baudRate);
        }
    }
}
