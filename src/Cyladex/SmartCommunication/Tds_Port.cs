/*
 * Frames commands for a remote central unit reached over a TCP socket, sends them with
 * acknowledgement and retries, and turns framed replies into events. Connect creates the TdsSocket
 * and subscribes to its receive, close and connect-done callbacks. Srv_received then feeds every
 * incoming byte to CharRcv, which assembles a frame, checks its additive checksum and dispatches
 * on the command byte to the On... methods and the public events. Outgoing requests go through
 * MessageToTDS, which blocks while polling RecAckn, a flag that only CharRcv sets when a bare CR
 * or LF byte arrives. A signature frame sets the XOR key mExor and starts ActivateLicense on a new
 * thread, and a later license frame sets mActivated, which most request methods need before they
 * send anything.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Net.Sockets;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Threading;

namespace Cyladex.SmartCommunication
{
    /// <summary>
    /// Handler for debug messages
    /// </summary>
    public delegate void debugMessageHandler(string txt);
    /// <summary>
    /// Signature of the socket's receive callback; it carries no data, so the subscriber pulls
    /// bytes from the socket itself, as Srv_received does.
    /// </summary>
    public delegate void DataReceivedHandler();

    /// <summary>
    /// Raised through Srv_socketClosed when the underlying TdsSocket reports that its connection
    /// closed.
    /// </summary>
    public delegate void socketClosedHandler();
    /// <summary>
    /// Raised through Srv_connectDone when the socket reports that its connect attempt has
    /// finished.
    /// </summary>
    public delegate void connectDoneHandler();
    /// <summary>
    /// Handler for received int report messages
    /// </summary>
    public delegate void IntReportEventHandler(byte[] data);
    /// <summary>
    /// Handler for received int log messages
    /// </summary>
    public delegate void LogReportEventHandler(char[] data);
    /// <summary>
    /// Handler for received unknown device messages
    /// </summary>
    public delegate void UnknowDeviceEventHandler(byte cen, byte fnc, short ld);
    /// <summary>
    /// Handler for received int license messages
    /// </summary>
    public delegate void LicReportEventHandler(byte data);
    /// <summary>
    /// Handler for received extension report messages
    /// </summary>
    public delegate void ExtReportEventHandler(byte cen, byte fnc, short ld, int err, byte[] data);
    /// <summary>
    /// Handler for received Do messages
    /// </summary>
    public delegate void DoReportEventHandler(byte val, byte[] data);
    /// <summary>
    /// Handler for CCT Protocol and state messages
    /// </summary>
    public delegate void CCTSigEventHandler();
    /// <summary>
    /// Class implementing TCP / IP connections
    /// </summary>
    public class Tds_Port
    {
        #region Declarations
        //Declare events
        /// <summary>
        /// Occurs when unknown devive is received
        /// </summary>
        public event UnknowDeviceEventHandler UnknownDeviceReport;
        /// <summary>
        /// Occurs when extension report is received
        /// </summary>
        public event ExtReportEventHandler ExtReport;
        /// <summary>
        /// Occurs when int report is received
        /// </summary>
        public event IntReportEventHandler IntReport;
        /// <summary>
        /// Occurs when log report is received
        /// </summary>
        public event LogReportEventHandler LogReport;
        /// <summary>
        /// Occurs when license report is received
        /// </summary>
        public event LicReportEventHandler LicReport;
        /// <summary>
        /// Occurs when extension do report is received
        /// </summary>
        public event DoReportEventHandler DoReport;
        /// <summary>
        /// Occurs when control tower signature is received
        /// </summary>
        public event CCTSigEventHandler SigReport;
        /// <summary>
        /// Occurs when socket is closed
        /// </summary>
        public event socketClosedHandler socketClosed;

        /// <summary>
        /// Forwarded from the socket's connectDone callback by Srv_connectDone; Connect may return
        /// before this fires, because StartConnect only begins the connection.
        /// </summary>
        public event connectDoneHandler connectDone;

        /// <summary>
        /// Created lazily by the first Connect and set to null again by Close, so every method that
        /// touches it must handle a null value.
        /// </summary>
        private TdsSocket Srv;
        //Private Variables
        public int mBaudRate = 19200;
        /// <summary>
        /// Holds the frame being assembled by CharRcv, from the 0x02 start byte to the checksum.
        /// Srv_received also uses it as its lock object, so frames from concurrent callbacks are
        /// not interleaved.
        /// </summary>
        private List<byte> RecBuff = new List<byte>();
        /// <summary>
        /// Queue read by ReadByte and emptied by ClearBuffer; the framed receive path never adds to
        /// it.
        /// </summary>
        private List<byte> ByteRecBuff = new List<byte>();
        /// <summary>
        /// True while CharRcv is inside a frame; outside a frame, only 0x02, CR and LF have a
        /// meaning.
        /// </summary>
        private bool RecStarted;
        /// <summary>
        /// Acknowledgement flag. MessageToTDS clears it before sending, CharRcv sets it on a CR or
        /// LF byte, and waitAck polls it.
        /// </summary>
        private bool RecAckn;
        /// <summary>
        /// Central unit name or ip-address
        /// </summary>
        public string mServerName;
        /// <summary>
        /// Central unit port
        /// </summary>
        public int mServerPort;
        /// <summary>
        /// true if license is activated
        /// </summary>
        public bool mActivated = false;
        /// <summary>
        /// License key
        /// </summary>
        public int mKey;
        /// <summary>
        /// Set together with RecAckn when an acknowledgement byte arrives, but no shown code ever
        /// clears it.
        /// </summary>
        public bool AckReceived;
        /// <summary>
        /// XOR key applied to payload and checksum bytes in both directions. It starts at 0, so
        /// frames pass unchanged until a signature frame arrives; after that it is the XOR of that
        /// frame's four number bytes.
        /// </summary>
        private byte mExor = 0;
        /// <summary>
        /// Previous signature number; it is copied from mActNr each time a new signature frame
        /// arrives and is included in the signed license text.
        /// </summary>
        private int mOldActNr = 0;
        private int mActNr = 0;
        public byte mLicType;
        /// <summary>
        /// Option text placed between slashes in the license request that ActivateLicense builds.
        /// </summary>
        private string mOption;
        /// <summary>
        /// Selects which of the two fixed prefixes ActivateLicense uses for its request text.
        /// </summary>
        private bool mControlTower;
        #endregion

        #region license types
        /// <summary>
        /// No license
        /// </summary>
        public static byte LIC_NO = 0;
        /// <summary>
        /// Test license
        /// </summary>
        public static byte LIC_TEST = 1;
        /// <summary>
        /// Full license
        /// </summary>
        public static byte LIC_FULL = 2;
        /// <summary>
        /// Error in serialnumber
        /// </summary>
        public static byte LIC_SNERR = 3;
        /// <summary>
        /// Extra license
        /// </summary>
        public static byte LIC_EXTRA = 4;
        #endregion

        #region Port commands
        /// <summary>
        /// control
        /// </summary>
        public const byte CCTRLM = 0x00;
        /// <summary>
        /// kind of link layer protocol
        /// </summary>
        public const byte CCTLFN = 0x03;
        /// <summary>
        /// write routing format
        /// </summary>
        public const byte CCTWRF = 0x04;
        /// <summary>
        /// original telegram vs acknowledge
        /// </summary>
        public const byte CCTORP = 0x08;
        /// <summary>
        /// acknowledge int-centrale
        /// </summary>
        public const byte CCTAIT = 0x05;
        /// <summary>
        /// get telefunc load
        /// </summary>
        public const byte CCTGEL = 0x06;
        /// <summary>
        /// Send telefunc load
        /// </summary>
        public const byte CCTSEL = 0x07;
        /// <summary>
        /// Get Function group load
        /// </summary>
        public const byte CCTFGG = 0x09;
        /// <summary>
        /// extension report message
        /// </summary>
        public const byte CCTEOR = 0x10;
        /// <summary>
        /// Keep Alive
        /// </summary>
        public const byte CCTKAL = 0x0B;
        /// <summary>
        /// int - central report message
        /// </summary>
        public const byte CCTLOG = 0x0C;
        /// <summary>
        /// signature telecontrol centre / license key update
        /// </summary>
        public const byte CCTSIG = 0x0D;
        /// <summary>
        /// license
        /// </summary>
        public const byte CCTLIC = 0x0E;
        /// <summary>
        /// extension do report
        /// </summary>
        public const byte CCTDO = 0x0F;
        /// <summary>
        /// CCT state (replaces FRQ)
        /// </summary>
        public const byte CCTSD = 0x11;
        #endregion

        #region Public Methods
        /// <summary>
        /// Constructor class Tds_Port.
        /// </summary>

        public Tds_Port(string SrvName, int SrvPort, string opt,bool ct, int key)
        {
            // Only stores settings; no socket exists until Connect is called.
            mControlTower = ct;
            mServerName = SrvName;
            mServerPort = SrvPort;
            mOption = opt;
            mKey = key;
        }

        /// <summary>
        /// Has three paths. If no socket exists, it creates one, wires the events and starts
        /// connecting. If the socket is already connected, it returns true. Otherwise it reopens
        /// the socket, and mActivated takes the activation flag that OpenPort reports. Any
        /// exception while creating the socket gives false.
        /// </summary>
        public bool Connect(string from)
        {
            if (Srv == null)
            {
                // The from text only tags the log entry with the caller, for example "Reading" or
                // "Send command".
                be.cyladex.logger.TTLogger.Log("TDS Port: Try opening server (" + from + ") to " + mServerName);
                try
                {
                    Srv = new TdsSocket(mServerName, mServerPort, this);
                    if (Srv == null)
                        return false;
                    // The handlers are attached before StartConnect, so no callback from the
                    // connection attempt can arrive while nobody is subscribed.
                    Srv.received += new DataReceivedHandler(Srv_received);
                    Srv.socketClosed+=new socketClosedHandler(Srv_socketClosed);
                    Srv.connectDone+=new connectDoneHandler(Srv_connectDone);
                    return Srv.StartConnect();
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else if (Srv.IsConnected())
                return true;
            else
            {
                be.cyladex.logger.TTLogger.Log("TDS Port: Try opening socket (" + from + ") to " + mServerName);
                bool temp = false;
                // OpenPort returns the activation state through its ref argument, which replaces
                // mActivated even when the reopen fails.
                bool res = Srv.OpenPort(ref temp);
                mActivated = temp;
                return res;
            }
        }

        /// <summary>
        /// Reports false while no socket object exists, for example before the first Connect or
        /// after Close.
        /// </summary>
        public bool IsConnected()
        {
            if (Srv != null)
                return Srv.IsConnected();
            else
                return false;
        }

        /// <summary>
        /// Send keep alive message
        /// </summary>
        public void SendKeepAlive()
        {
            // Does nothing until a license frame has activated the port. When it does send, it
            // goes through MessageToTDS, so a missing acknowledgement can close the port.
            if (mActivated)
                MessageToTDS(new byte[] { CCTKAL });
        }

        /// <summary>
        /// Close the socket related to the current object
        /// </summary>

        public void Close()
        {
            // The field is cleared before closing, so later calls see no socket at once. If Srv
            // was already null, CloseSocket throws and the empty catch absorbs the error, after
            // the license flags have been reset.
            TdsSocket tempSrc = Srv;
            Srv = null;
            try
            {
                mActivated = false;
                mLicType = LIC_NO;
                tempSrc.CloseSocket();
            }
            catch (Exception)
            {
            }
        }
        #region Translate messages
        /// <summary>
        /// Read Interface
        /// </summary>

        public int InterfaceGet(byte cen, byte bus, byte adres)
        {
            // This request does not check mActivated, unlike the other requests. It is sent as a
            // four-byte payload of command, central, bus and address.
            byte[] msg = new byte[4];
            msg[0] = CCTAIT; //acknowledged International
            msg[1] = cen; // Central address
            msg[2] = bus; //bus
            msg[3] = adres; // adres
            return MessageToTDS(msg);
        }

        /// <summary>
        /// Set a function with setting
        /// </summary>
        public int FunctionSet(byte cen, int Fnc, int Number, byte setting)
        {
            // Passes null data, which gives a six-byte payload with no trailing bytes.
            return FunctionSet(cen, Fnc, Number, setting, null);
        }
        /// <summary>
        /// Set a function with data array
        /// </summary>
        public int FunctionSet(byte cen, int Fnc, int Number, byte setting, byte[] data)
        {
            // Returns 0 without sending when the port is not activated, which callers cannot tell
            // apart from a successful send.
            if (!mActivated)
                return 0;
            byte[] msg;
            int n = 0;
            if (data != null)
                n = data.Length;
            // The payload is six fixed bytes plus the data. When data has 244 bytes or more, the
            // payload reaches 250 bytes and MessageToTDS switches to its four-byte header.
            msg = new byte[6 + n];
            msg[0] = CCTSEL;
            msg[1] = cen;
            msg[2] = (byte)Fnc;
            // Number is sent big-endian in two bytes, and bits above 16 are dropped; for example,
            // 300 becomes 0x01, 0x2C.
            msg[3] = (byte)((Number & 0xFF00) >> 8);
            msg[4] = (byte)(Number & 0x00FF);
            msg[5] = setting;
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                    msg[6 + i] = data[i];
            }
            return MessageToTDS(msg);
        }

        /// <summary>
        /// Get status of active function
        /// </summary>
        public int FunctionGet(byte cen, byte Fnc, int ld)
        {
            // Like FunctionSet, it returns 0 without sending while the port is not activated.
            if (!mActivated)
                return 0;

            byte[] msg = new byte[5];
            msg[0] = CCTGEL;
            msg[1] = cen;
            msg[2] = Fnc;
            // The load number ld is split big-endian, keeping only its low 16 bits.
            msg[3] = (byte)((ld & 0xFF00) >> 8);
            msg[4] = (byte)(ld & 0x00FF);
            return MessageToTDS(msg);
        }

        /// <summary>
        /// Get function group status
        /// </summary>
        public int FunctionGroupGet(byte cen, int fnc, List<int> loads)
        {
            // Splits the loads into messages of at most 100 entries each. The results are ORed
            // together, so any nonzero result from one message makes the total nonzero. An empty
            // list sends nothing and returns 0.
            if (!mActivated)
                return 0;
            int stt = 0;
            int k = 0;
            while (k<loads.Count)
            {
                byte[] msg;
                // 203 is 3 header bytes plus 100 loads of 2 bytes each. For example, 250 loads
                // give messages carrying 100, 100 and 50 loads; the last is 103 bytes.
                if (loads.Count - k > 100)
                    msg = new byte[203];
                else
                    msg = new byte[3 + (loads.Count - k) * 2];
                msg[0] = CCTFGG;
                msg[1] = cen;
                msg[2] = (byte)fnc;
                int i;
                for (i = 0; (i < loads.Count - k) && (i < 100); i++)
                {
                    // The loop stops at the end of the list or after 100 loads, and i then gives
                    // the number of loads consumed for the next pass.
                    int ld = loads[i + k];
                    msg[2 * i + 3] = (byte)((ld >> 8) & 0xFF);
                    msg[2 * i + 4] = (byte)(ld & 0xFF);
                }
                k = k + i;
                stt = stt | MessageToTDS(msg);
            }
            return stt;
        }

        /// <summary>
        /// Enable internal log
        /// </summary>
        public int FunctionLog(int Fnc, int State)
        {
            // Sends command, function and state as single bytes, so Fnc and State are cut to their
            // low 8 bits.
            if (!mActivated)
                return 0;

            byte[] msg = new byte[3];
            msg[0] = CCTLFN;
            msg[1] = (byte)Fnc;
            msg[2] = (byte)State;
            return MessageToTDS(msg);
        }
        #endregion

        #region Basic commands
        /// <summary>
        /// Write a byte to the port
        /// </summary>

        public int Send(byte tosend)
        {
            // Writes the raw byte with no framing, no Connect attempt and no acknowledgement wait.
            // A return of 0 from Srv.Send counts as success here, giving 1.
            if (Srv == null)
                return 0;
            byte[] msg = new byte[1];
            msg[0] = tosend;
            if (Srv.Send(msg) == 0)
                return 1;
            else
                return 0;            
        }

        /// <summary>
        /// Connects first if needed and throws ApplicationException if that fails. It returns the
        /// string length on success and 0 if Srv.Send reports failure.
        /// </summary>
        public int Send(string WriteString)
        {
            char[] CharArray;
            byte[] msg = new byte[WriteString.Length];

            if (Connect("Sending string"))
            {
                int nBytesWritten = 0;

                CharArray = WriteString.ToCharArray();
                for (int i = 0; i < WriteString.Length; i++)
                    msg[i] = Convert.ToByte(CharArray[i]);
                if (Srv.Send(msg)==0)
                    nBytesWritten = WriteString.Length;
                return nBytesWritten;
            }
            else
            {
                throw new ApplicationException("Comm Port Not Open");
            }
        }

        /// <summary>
        /// Write an amount of bytes to the port
        /// </summary>

        public int Send(Byte[] WriteBytes, int Count)
        {
            // Copies the first Count bytes and sends them raw. If Count exceeds the array length,
            // the copy throws IndexOutOfRangeException.
            if (Connect("Send command"))
            {
                int nBytesWritten = 0;
                byte[] msg = new byte[Count];
                for (int i = 0; i < Count; i++)
                    msg[i] = WriteBytes[i];

                if (Srv.Send(msg)==0)
                    nBytesWritten = Count;
                return nBytesWritten;
            }
            else
            {
                throw new ApplicationException("Comm Port Not Open");
            }
        }

        /// <summary>
        /// Needs a working connection, and throws otherwise. The return value is the number of
        /// bytes that were queued before this read, so 1 means the last byte was just taken and 0
        /// means nothing was read.
        /// </summary>
        public int ReadByte(out byte RxByte)
        {
            RxByte = 0;
            if (Connect("Reading"))
            {
                if (ByteRecBuff.Count > 0)
                {
                    RxByte = ByteRecBuff[0];
                    ByteRecBuff.RemoveAt(0);
                    return ByteRecBuff.Count + 1;
                }
                else
                    return 0;
            }
            else
            {
                throw new ApplicationException("Comm Port Not Open");
            }
        }

        /// <summary>
        /// Empties only the raw byte queue; a frame partly assembled in RecBuff is kept.
        /// </summary>
        public void ClearBuffer()
        {
            ByteRecBuff.Clear();
        }
        #endregion
        #endregion

        #region Private methodes
        /// <summary>
        /// Builds a frame of 0x02, a length field, the payload XORed with mExor, and a checksum.
        /// The length counts the header and the payload but not the checksum. Short payloads use a
        /// one-byte length; payloads of 250 bytes or more use 0xFF followed by a 16-bit big-endian
        /// length. Returns 0 on acknowledgement, -2 after three unacknowledged attempts (the port
        /// is then closed), and -1 on any exception, including a null Srv.
        /// </summary>
        private int MessageToTDS(byte[] bytes)
        {

            try
            {
                
                byte[] msg;
                byte sum = 0;
                byte headerSize = 2;
                int msgSize = bytes.Length;
                // Cleared before sending, so an acknowledgement left over from an earlier message
                // cannot end this wait.
                RecAckn = false;

                if (msgSize>=250)
                    headerSize = 4;

                msgSize = msgSize + headerSize;

                msg = new byte[msgSize+1];
                msg[0] = 2;

                if (headerSize > 2)
                {
                    msg[1] = 0xff;
                    msg[2] = (byte)(msgSize >> 8);
                    msg[3] = (byte)msgSize;
                }
                else
                {
                    msg[1] = (byte)msgSize;
                }

                //calculate chksum
                for (int i = 0; i < headerSize; i++)
                    sum = (byte)(sum + msg[i]);    // Calculate Checksum
                // The checksum adds the header bytes and the plain payload bytes, and only then is
                // it XORed with the key. For a keep-alive with key 0, the frame is 02 03 0B 10,
                // because 2 + 3 + 0x0B = 0x10.
                for (int i = 0; i < msgSize - headerSize; i++)
                {
                    msg[headerSize + i] =  (byte)(bytes[i] ^ mExor);
                    sum = (byte)(sum + bytes[i]);    // Calculate Checksum
                }

                msg[msgSize] = (byte)(sum ^ mExor);
                int count = 0;
                
                // Tries at most three sends. Each one waits up to 0.5 s (5,000,000 ticks of 100
                // ns) for the send buffer to drain and then up to 2 s for an acknowledgement, so a
                // failed message blocks for roughly 7.5 s.
                while (count < 3)
                {
                    count++;
                    Srv.Send(msg);
                    long lastSend = DateTime.Now.Ticks;
                    bool timeout = false;
                    while (!timeout && Srv.GetSendBufferLength() > 0)
                    {
                        try
                        {
                            System.Threading.Thread.Sleep(50);
                        }
                        catch (Exception)
                        {
                        }
                        timeout = (DateTime.Now.Ticks - lastSend) > 5000000;
                    }
                    waitAck(2000);
                    if (RecAckn)
                        return 0;
                }
                // Reached only after the third try fails, since any acknowledgement returns inside
                // the loop. Closing here resets mActivated, so later requests are skipped until a
                // new license frame arrives.
                if (!RecAckn)
                {
                    be.cyladex.logger.TTLogger.Log("TDS Message no ack received (" + this.ToString()+ ") closing TDS port");
                    this.Close();
                    return -2;
                }
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Polls every 50 ms and returns as soon as RecAckn is set, or once waitTime milliseconds
        /// have passed (10,000 ticks per millisecond).
        /// </summary>
        void waitAck(int waitTime)
        {
            long waitNow = DateTime.Now.Ticks;
            bool timeout = false;
            while (!timeout && !RecAckn)
            {
                try
                {
                    System.Threading.Thread.Sleep(50);
                }
                catch (Exception)
                {
                }
                timeout = (DateTime.Now.Ticks - waitNow) > (10000 * waitTime);
            }
        }

        /// <summary>
        /// Sleeps in 250 ms steps until waitTime milliseconds have passed, so it can overrun by up
        /// to one step.
        /// </summary>
        private void Wait(int waitTime)
        {
            long waitNow = DateTime.Now.Ticks;
            bool timeout = false;
            while (!timeout)
            {
                try
                {
                    System.Threading.Thread.Sleep(250);
                }
                catch (Exception)
                {
                }
                timeout = (DateTime.Now.Ticks - waitNow) > (10000 * waitTime);
            }
        }

        /// <summary>
        /// Called for every received byte. Inside a frame, the start byte and the length byte are
        /// stored as received, and later bytes are XOR-decoded once activated. The frame is
        /// complete when the buffer holds length + 1 bytes. A frame whose checksum fails is
        /// dropped, and any complete frame ends the frame state.
        /// </summary>
        private void CharRcv(byte RecByte)
        {
            if (RecStarted)
            {
                if (RecBuff.Count >= 2)
                {
                    if (!mActivated)
                        RecBuff.Add(RecByte);
                    else
                        RecBuff.Add((byte)(RecByte ^ mExor));
                }
                else
                    RecBuff.Add(RecByte);

                // check if entire message has been received
                if (RecBuff.Count > 2)
                {
                    // if length has been checked
                    if (RecBuff.Count > RecBuff[1])
                    {
                        // check ChkSum
                        if (!ChSum())
                        {
                            RecBuff.Clear();
                        }
                        else
                        {
                            switch (RecBuff[2])
                            {
                                case (byte)CCTSIG:
                                    // Bytes 3 to 6 are the big-endian signature number. The new
                                    // key applies to every byte received after this frame.
                                    if (RecBuff.Count < 8)
                                        break;
                                    mOldActNr = mActNr;
                                    mActNr = (RecBuff[3] << 24) | (RecBuff[4] << 16) | (RecBuff[5] << 8) | RecBuff[6];
                                    mExor = (byte)(RecBuff[3] ^ RecBuff[4] ^ RecBuff[5] ^ RecBuff[6]);
                                    // Runs on its own thread so that CharRcv returns and can go on
                                    // processing bytes, instead of blocking in MessageToTDS's
                                    // acknowledgement wait.
                                    Thread threadActivateLicense = new Thread(ActivateLicense);
                                    threadActivateLicense.Start();
                                    if (SigReport != null)
                                        SigReport();
                                    break;
                                case (byte)CCTLIC:
                                    if (RecBuff.Count < 5)
                                        break;
                                    try
                                    {
                                        OnLicReport(RecBuff);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    break;
                                case (byte)CCTEOR:
                                    // Nine bytes is the smallest extension frame: start, length,
                                    // command, central, function, two load bytes, error and
                                    // checksum.
                                    if (RecBuff.Count >= 9)
                                        OnExtReport(RecBuff.ToArray());
                                    break;

                                //int report message
                                case (byte)CCTAIT:
                                    if (RecBuff.Count >= 6)
                                        OnIntReport(RecBuff);
                                    break;

                                //log report message
                                case (byte)CCTLOG:
                                    if (RecBuff.Count >= 4)
                                        OnLogReport(RecBuff);
                                    break;

                                //unknown device
                                case (byte)CCTGEL:
                                    // The reply to a CCTGEL request is handled as an
                                    // unknown-device report.
                                    if (RecBuff.Count >= 8)
                                        OnUnknownDevice(RecBuff);

                                    break;
                                case (byte)CCTDO:
                                    if (RecBuff.Count >= 5)
                                        OnDoReport(RecBuff.ToArray());
                                    break;

                            }
                        }
                        RecStarted = false;
                        RecBuff.Clear();
                    }
                }
            }
            else
            {
                // Outside a frame, 0x02 starts a new frame, a CR or LF byte is an acknowledgement,
                // and any other byte is only written to the debug output.
                if (RecByte == 0x02)
                {
                    RecStarted = true;
                    RecBuff.Add(RecByte);
                }
                else if ((RecByte == 10) || (RecByte == 13))
                {
                    RecAckn = true;
                    AckReceived = true;
                }
                else
                {
                    Debug.WriteLine("received unvalid data "+RecByte.ToString());
                }
            }
        }

        /// <summary>
        /// Adds every byte except the last, with wraparound at 256, and compares the sum with the
        /// last byte. This matches the sending side, where the sum covers the header and the
        /// decoded payload.
        /// </summary>
        private bool ChSum()
        {
            byte sum = 0;
            for (int i = 0; i < RecBuff.Count - 1; i++)
                sum = (byte)(sum + RecBuff[i]);    // Calculate Checksum
            if (sum == RecBuff[RecBuff.Count - 1])
                return true;
            else
                return false;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Drains everything the socket has buffered. The lock on RecBuff keeps frame assembly on
        /// one thread at a time.
        /// </summary>
        private void Srv_received()
        {
            lock (RecBuff)
            {
                while (Srv.GetReceiveBufferLength() > 0)
                {
                    byte[] byteReceived = Srv.ByteReceived();
                    if (byteReceived != null)
                    {
                        for (int i = 0; i < byteReceived.Length; i++)
                            CharRcv(byteReceived[i]);
                    }
                    else
                        Console.WriteLine("null received");
                }
            }
        }

        private void Srv_socketClosed()
        {
            if (socketClosed != null)
                socketClosed();
        }

        private void Srv_connectDone()
        {
            if (connectDone != null)
                connectDone();
        }
        /// <summary>
        /// Byte 3 is the license type. FULL, TEST and EXTRA activate the port; NO, SNERR and any
        /// other value deactivate it. Subscribers get the raw type byte.
        /// </summary>
        private void OnLicReport(List<byte> RecBuff)
        {
            this.mLicType = RecBuff[3];
            if ((RecBuff[3] == Tds_Port.LIC_FULL)|| (RecBuff[3] == Tds_Port.LIC_TEST) || (RecBuff[3] == Tds_Port.LIC_EXTRA))
                this.mActivated = true;
            else
                this.mActivated = false;
            if (LicReport != null)
                LicReport(RecBuff[3]);
        }

        private void OnExtReport(byte[] RecBuff)
        {
            
            // The load is big-endian at bytes 5 and 6, and the error code is at byte 7. The data
            // runs from byte 8 up to the checksum; for a 12-byte frame, that is 3 bytes.
            short ds  = (short)((RecBuff[5] << 8) | RecBuff[6]);
            int err = RecBuff[7];
            byte[] data = new byte[RecBuff.Length - 9];
            Array.Copy(RecBuff, 8, data, 0, data.Length);
            if (ExtReport != null)
                ExtReport(RecBuff[3], RecBuff[4], ds, err, data);
        }

        private void OnIntReport(List<byte> RecBuff)
        {
            // RecBuff[1] is Count - 1, so this copies Count - 6 bytes starting at index 3. For a
            // 10-byte frame, that is indexes 3 to 6. The caller's minimum of 6 bytes keeps the
            // length at zero or more.
            byte[] data = new byte[RecBuff[1] - 5];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = RecBuff[i + 3];
                if (data[i] < 0)
                    data[i] = (byte)(data[i] + 256);
            }
            if (IntReport != null)
                IntReport(data);
        }

        private void OnLogReport(List<byte> RecBuff)
        {
            // Copies every byte between the command byte and the checksum, turning each byte
            // straight into a char.
            char[] data = new char[RecBuff.Count - 4];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (char)RecBuff[i + 3];
            }
            if (LogReport != null)
                LogReport(data);
        }

        private void OnUnknownDevice(List<byte> RecBuff)
        {
            // The central address is byte 3, the function is byte 4, and the load number is
            // big-endian at bytes 5 and 6.
            short ds = (short)((RecBuff[5] << 8) | RecBuff[6]);
            if (UnknownDeviceReport != null)
                UnknownDeviceReport(RecBuff[3], RecBuff[4], ds);
        }

        private void OnDoReport(byte[] RecBuff)
        {
            // Byte 3 is the value, and the data is every byte from index 4 up to, but not
            // including, the checksum.
            byte[] data = new byte[RecBuff.Length - 5];

            Array.Copy(RecBuff, 4, data, 0, data.Length);
                
            if (DoReport != null)
                DoReport(RecBuff[3],data);
        }

        /// <summary>
        /// Builds the text prefix/option/previous number/, signs it with the current number
        /// appended using RSA and SHA1, and sends the prefix, a semicolon, the Base64 signature, a
        /// semicolon and mKey. The current number is signed but not itself sent.
        /// </summary>
        private void ActivateLicense()
        { 
            // send signature license
            // create message
            string sendData = "TDS15105/";
            if (mControlTower)
                sendData = "TDS15111/";
            sendData = sendData + mOption + "/"+mOldActNr.ToString()+"/";
            string tempStr = sendData + mActNr.ToString();
            // calculate rsa
            RSAParameters PublicKey;
            PublicKey = new RSAParameters();
            RSACryptoServiceProvider csp = new RSACryptoServiceProvider();
            PublicKey.Modulus = Convert.FromBase64String("ghS5j2oREz7bJuvQLv1JgLtkT7iCkn3IZFJYAu6FV+wr4wzRGfyGyL2FkyAYLldqv2h0YTBQrMr0Jl39mxVsXg9rNf0kskdhHwpa3xgNf3RGQ6dva9BvCOI0C3VwIZLf98yBHVrGs2tCxwJ/XhLJNJg+rD5gQ7MrkwxDzV9hP78=");
            PublicKey.Exponent = Convert.FromBase64String("AQAB");
            PublicKey.D = Convert.FromBase64String("RSA_D_PLACEHOLDER");
            PublicKey.DP = Convert.FromBase64String("RSA_DP_PLACEHOLDER");
            PublicKey.DQ = Convert.FromBase64String("RSA_DQ_PLACEHOLDER");
            PublicKey.Q = Convert.FromBase64String("RSA_Q_PLACEHOLDER");
            PublicKey.P = Convert.FromBase64String("RSA_P_PLACEHOLDER");
            PublicKey.InverseQ = Convert.FromBase64String("RSA_INVERSEQ_PLACEHOLDER");

            // The signing key is assembled from the fixed Base64 parameters above.
            csp.ImportParameters(PublicKey);
            byte[] bytedata = Encoding.ASCII.GetBytes(tempStr);
            byte[] signature = csp.SignData(bytedata, "SHA1");
            string resultStr = Convert.ToBase64String(signature);
            //Convert the license to bytes

            string totalSend = sendData + ";" + resultStr +";" + mKey.ToString();
            // One extra byte at the front holds the CCTSIG command, followed by the ASCII text.
            byte[] message = new byte[totalSend.Length + 1];
            message[0] = CCTSIG;
            byte[] tempBytes = Encoding.ASCII.GetBytes(totalSend);
            tempBytes.CopyTo(message, 1);
            // send signed messsage to the server
            MessageToTDS(message);
        }

        #endregion
        
        #region Overrides
        /// <summary>
        /// Two ports are equal when they have the same server port and the same server name,
        /// compared case-sensitively.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Tds_Port))
                return false;
            Tds_Port tdsPort = obj as Tds_Port;
            if (tdsPort.mServerPort != this.mServerPort)
                return false;
            return tdsPort.mServerName.Equals(this.mServerName);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Used in MessageToTDS's log entry. It leaves out the port when the port is 55956 and
            // writes name:port otherwise.
            if (mServerPort != 55956)
                return mServerName + ":" + mServerPort;
            else
                return mServerName;
        }
        #endregion
    }
}
