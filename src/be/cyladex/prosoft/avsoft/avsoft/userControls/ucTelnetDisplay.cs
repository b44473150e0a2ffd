/*
 * A tester for IP devices built on ucTest. The base Communicator is a TelnetCommunicator whose
 * address follows the text box. The connect button, status label and send button are refreshed
 * from the communicator's PropertyChanged. Its console callback appends sent and received text in
 * the colour it supplies. Both callbacks may arrive on another thread, so they re-post themselves
 * to the UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.prosoft.avsoft.avsoft.communication;
using be.cyladex.prosoft.avsoft.avsoft.interfaces;

namespace be.cyladex.prosoft.avsoft.avsoft.userControls {
    /// <summary>
    /// Tester for IP devices: connects to the device's address and port over TCP, sends the
    /// selected code and shows what is sent (black) and received (red).
    /// </summary>
    public class ucTelnetDisplay : ucTest, ILineSupportedTester {
        private TextBox txbIpAddress = new TextBox();
        private Button btnConnect = new Button();
        private Label lblStatus = new Label();
        private RichTextBox rtbConsole = new RichTextBox();

        /// <summary>
        /// The cast is valid because the constructor sets Communicator to a TelnetCommunicator
        /// before anything else uses it.
        /// </summary>
        private TelnetCommunicator Telnet { get { return (TelnetCommunicator)Communicator; } }

        public ucTelnetDisplay() {
            TelnetCommunicator telnet = new TelnetCommunicator();
            Communicator = telnet;
            // Record, batch record and delete are hidden; only the test (send) button stays.
            btnRecord.Visible = false;
            btnBatchRecord.Visible = false;
            btnDelete.Visible = false;
            txbIpAddress.Width = 120;
            pnlButtons.Controls.Add(txbIpAddress);
            // SetChildIndex moves the address box to the front of the button panel and the connect
            // button right after it.
            pnlButtons.Controls.SetChildIndex(txbIpAddress, 0);
            // Connect uses the IpAddress that the TextChanged handler below keeps in sync with the
            // box.
            AddButton(btnConnect, telnet.ConnectButtonText, (s, e) => Telnet.Connect());
            pnlButtons.Controls.SetChildIndex(btnConnect, 1);
            // The status label goes through AddButton with no click handler; it only shows
            // ConnStatusName.
            AddButton(lblStatus, telnet.ConnStatusName, null);
            pnlButtons.Dock = DockStyle.Top;
            rtbConsole.Dock = DockStyle.Fill;
            rtbConsole.ReadOnly = true;
            Controls.Add(rtbConsole);
            // Docking is laid out from the back of the z-order forward, so bringing the console to
            // the front makes it fill only the space below the top-docked button panel.
            rtbConsole.BringToFront();
            // Every edit in the box is copied to the communicator at once.
            txbIpAddress.TextChanged += (s, e) => Telnet.IpAddress = txbIpAddress.Text;
            telnet.PropertyChanged += Telnet_PropertyChanged;
            telnet.consoleCallbackHandler += AddConsoleText;
            // The send button starts out enabled only as far as the communicator allows.
            btnTest.Enabled = telnet.SendButtonAvailable;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsAsciiComms {
            get { return Telnet.IsAsciiComms; }
            set { Telnet.IsAsciiComms = value; }
        }

        public bool AddCarriageReturn {
            get { return Telnet.AddCarriageReturn; }
            set { Telnet.AddCarriageReturn = value; }
        }

        public bool AddLineFeed {
            get { return Telnet.AddLineFeed; }
            set { Telnet.AddLineFeed = value; }
        }

        /// <summary>
        /// The device and ASCII mode are set before the address; setting the text fires
        /// TextChanged, which passes the address on to the communicator.
        /// </summary>
        public void Initialize(string ipAddress, SerialType device, bool isAsciiComms) {
            Telnet.mDevice = device;
            IsAsciiComms = isAsciiComms;
            txbIpAddress.Text = ipAddress;
        }

        public override void SetButtonsEnabled(bool record, bool test, bool delete) {
            base.SetButtonsEnabled(record, test, delete);
            Telnet.SetTestEnabled(test);
            // Runs after the base call, so the send button ends up following SendButtonAvailable
            // whatever the base set for test.
            btnTest.Enabled = Telnet.SendButtonAvailable;
        }

        // The communicator reports from its socket threads too.
        private void Telnet_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (InvokeRequired) {
                BeginInvoke(new Action(() => Telnet_PropertyChanged(sender, e)));
                return;
            }
            // Runs on the UI thread after the InvokeRequired re-post above.
            btnConnect.Text = Telnet.ConnectButtonText;
            btnConnect.Enabled = Telnet.ConnectButtonAvailable;
            lblStatus.Text = Telnet.ConnStatusName;
            btnTest.Enabled = Telnet.SendButtonAvailable;
            // The comparison avoids setting the same text again, which would fire TextChanged and
            // write the address straight back.
            if (txbIpAddress.Text != Telnet.IpAddress) txbIpAddress.Text = Telnet.IpAddress;
        }

        private void AddConsoleText(string text, Color color) {
            if (InvokeRequired) {
                BeginInvoke(new Action(() => AddConsoleText(text, color)));
                return;
            }
            // Putting the selection at the end with the colour set means the appended line takes
            // that colour.
            rtbConsole.SelectionStart = rtbConsole.TextLength;
            rtbConsole.SelectionColor = color;
            rtbConsole.AppendText(text + Environment.NewLine);
        }
    }
}
