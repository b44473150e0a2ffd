/*
 * Talks to an IP device over a raw TCP connection and exposes its state for UI binding. Connect
 * starts an asynchronous connect to IpAddress on the device's IpPort; on success ConnectedToAudio
 * starts a background thread that reads incoming bytes, converts them to text and passes them to
 * consoleCallbackHandler, while Close stops that thread and the socket. ConnStatus drives the
 * bindable button properties through PropertyChanged, and TestCode sends a code over the same
 * TcpClient. ConnStatus is written from the receive thread, the connect callback and the caller's
 * thread, so PropertyChanged can fire on any of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.resources.Resources;
using System.Resources;
using be.cyladex.nbtbase.classes;
using be.cyladex.prosoft.avsoft.avsoft.userControls;
using System.ComponentModel;
using be.cyladex.irtable.irtable;
using be.cyladex.nbtbase.usercontrols;

namespace be.cyladex.prosoft.avsoft.avsoft.communication
{
    class TelnetCommunicator : SerialCommunicator, INotifyPropertyChanged
    {
        /// <summary>
        /// Loop condition of the receive thread; cleared by Close, or by the thread itself when the
        /// connection ends.
        /// </summary>
        private bool running;
        private TcpClient clientSocket;
        /// <summary>
        /// Set by SetTestEnabled; sending is offered only when this is true and the connection is
        /// up.
        /// </summary>
        private bool mSendEnabledFromCodeSelection = false;
        private Thread mReceiveThread;
        /// <summary>
        /// Localized status texts, indexed by the integer value of ConnStatus.
        /// </summary>
        private string[] audioIpConnStatusTypes;
        private ResourceManager RmIR = new System.Resources.ResourceManager("be.cyladex.resources.Resources.IRSoftRes", typeof(ProsoftNames).Assembly);

        internal SerialType mDevice { get; set; }


        internal bool IsAsciiComms { get; set; }

 
        public bool AddCarriageReturn { get; set; }
        public bool AddLineFeed { get; set; }

        AudioIpConnStatus mConnStatus = AudioIpConnStatus.NOT_CONNECTED;
        string mIpAddress = "";

        internal TelnetCommunicator()
        {
            audioIpConnStatusTypes = new string[3];
            audioIpConnStatusTypes[0] = RmIR.GetString("NOT_CONNECTED");
            audioIpConnStatusTypes[1] = RmIR.GetString("CONNECTING");
            audioIpConnStatusTypes[2] = RmIR.GetString("CONNECTED");
            running = false;
            ConnStatus = AudioIpConnStatus.NOT_CONNECTED;
        }

        internal void Connect()
        {
            if (mIpAddress == null || mIpAddress == "")
                return;

            // Acts as a toggle: from NOT_CONNECTED it starts connecting, from CONNECTING or
            // CONNECTED it closes.
            if (ConnStatus == AudioIpConnStatus.NOT_CONNECTED)
            {
                try
                {
                    // A new TcpClient is made for each attempt; if BeginConnect throws at once,
                    // the status goes back to NOT_CONNECTED without any message.
                    clientSocket = new TcpClient();
                    ConnStatus = AudioIpConnStatus.CONNECTING;
                    //try to connect
                    clientSocket.BeginConnect(mIpAddress, mDevice.IpPort, new AsyncCallback(ConnectedToAudio), null);
                }
                catch (Exception)
                {
                    ConnStatus = AudioIpConnStatus.NOT_CONNECTED;
                    //The exception is to prevent a popupbox from messing up the flow....
                    //Normally the connection will be closed automaticly
                }
            }
            else
            {
                Close();
            }
        }

        private void ConnectedToAudio(IAsyncResult ar)
        {
            // Runs on the thread that completes the connect. On failure, EndConnect is called
            // after Close only to obtain the exception text, which is shown in a message box.
            if (!clientSocket.Connected)
            {
                ConnStatus = AudioIpConnStatus.NOT_CONNECTED;
                Close();
                try
                {
                    clientSocket.EndConnect(ar);
                }
                catch (Exception ex)
                {
                    TTMessageBox.Show(ex.Message);
                }
            }
            else
            {
                mReceiveThread = new Thread(Receive);
                mReceiveThread.Name = "IP audio receive thread";
                // running is set before Start so the loop in Receive does not end on its first
                // check.
                running = true;
                mReceiveThread.Start();
                ConnStatus = AudioIpConnStatus.CONNECTED;
            }

        }



        internal void SetTestEnabled(bool test)
        {
            mSendEnabledFromCodeSelection = test;
            OnPropertyChanged("SendButtonAvailable");
        }

        private void Receive()
        {
            Byte[] inStream = new byte[1024];
            while (running)
            {
                int len = 0;
                try
                {
                    // Blocks until data arrives; a return of 0 means the remote side closed the
                    // connection, so the status is reset and the loop ends.
                    len = clientSocket.Client.Receive(inStream);
                    if (len == 0)
                    {
                        ConnStatus = AudioIpConnStatus.NOT_CONNECTED;
                        running = false;
                        clientSocket.Close();
                        break;
                    }
                    List<byte> newByteList = new List<byte>();
                    for (int i = 0; i < len; i++)
                        newByteList.Add(inStream[i]);
                    // Each received chunk, at most 1024 bytes, is converted with IsAsciiComms and
                    // handed to the console callback as one text in red.
                    string text = HexConverter.ConvertBytesToText(newByteList, IsAsciiComms);
                    if (consoleCallbackHandler != null)
                        consoleCallbackHandler(text, System.Drawing.Color.Red);

                }
                catch (SocketException)
                {
                    //we need to stop the thread...When the socket is closed, the receive function doesn't release the thread
                    //Exception is:
                    //A blocking operation was interrupted by a call to WSACancelBlockingCall
                    //Unable to read data from the transport connection:
                    //An existing connection was forcibly closed by the remote host
                    if (running && (clientSocket.Client == null || clientSocket.Connected == false))
                    {
                        // Only a lost connection ends the loop here; after Close has cleared
                        // running, the while condition ends it instead.
                        ConnStatus = AudioIpConnStatus.NOT_CONNECTED;
                        running = false;
                    }
                }
            }

        }

        internal override void Close()
        {

            // running is cleared first so the receive loop exits once closing the socket releases
            // the blocking Receive; Join then waits up to 10 seconds for the thread.
            running = false;
            ConnStatus = AudioIpConnStatus.NOT_CONNECTED;
            if (clientSocket != null && clientSocket.Client != null && clientSocket.Connected)
                clientSocket.Close();
            if (mReceiveThread != null)
                mReceiveThread.Join(10000);

        }

        public AudioIpConnStatus ConnStatus
        {
            get
            { return mConnStatus; }
            set
            {
                // Dependent properties are notified only on an actual change, so setting the same
                // status twice raises nothing.
                if (mConnStatus != value)
                {
                    mConnStatus = value;
                    OnPropertyChanged("ConnStatusName");
                    OnPropertyChanged("ConnectButtonAvailable");
                    OnPropertyChanged("ConnectButtonText");
                    OnPropertyChanged("SendButtonAvailable");
                }

            }
        }

        public string ConnectButtonText
        {
            get
            {
                switch (ConnStatus)
                {
                    case AudioIpConnStatus.CONNECTED:
                        return RmIR.GetString("DISCONNECT");
                    case AudioIpConnStatus.NOT_CONNECTED:
                        return RmIR.GetString("CONNECT");
                    default:
                        // The CONNECTING text is a fixed string, not read from resources.
                        return "Connecting";
                }
            }
        }

        internal override void TestCode(SerialCode serialCode, CarrierType carrierType)
        {
            // Any result other than "ok" is shown to the user in an error message box.
            string testCodeOnIP = serialCode.TestCodeOnIP(this.TcpClient, AddCarriageReturn, AddLineFeed, consoleCallbackHandler, IsAsciiComms);

            if (testCodeOnIP != "ok")
            {
                TTMessageBox.Show(testCodeOnIP, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        public TcpClient TcpClient
        { get { return clientSocket; } }

        public event SetTelnetConsoleCallback consoleCallbackHandler = null;

        public bool ConnectButtonAvailable
        { get { return ConnStatus != AudioIpConnStatus.CONNECTING; } }


        public bool SendButtonAvailable
        { get { return ConnStatus == AudioIpConnStatus.CONNECTED && mSendEnabledFromCodeSelection; } }

        public string IpAddress
        {
            get { return mIpAddress; }
            set
            {
                if (mIpAddress != value)
                {
                    mIpAddress = value;
                    OnPropertyChanged("IpAddress");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            // Exceptions from PropertyChanged handlers are swallowed, so status changes made on
            // background threads cannot end those threads.
            try
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            catch (Exception)
            {
            }
        }

        public string ConnStatusName
        {
            // Relies on NOT_CONNECTED, CONNECTING and CONNECTED having the integer values 0, 1 and
            // 2, the order in which the constructor fills the array.
            get { return audioIpConnStatusTypes[(int)ConnStatus]; }
        }
    }

}
