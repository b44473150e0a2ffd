/*
 * Keeps a TCP client connection to a server, given by name or address and a port, and turns the
 * incoming stream into a byte queue. StartConnect, called directly or through OpenPort, resolves
 * the address and connects asynchronously. Once connected, a receive loop reads into buf, appends
 * the bytes to RcvBuffer and raises received, and a listener then drains the queue with
 * ByteReceived. RcvBuffer is shared between the receive callback thread and callers, so every
 * access to it locks it. CloseSocket ends a connection and also cancels a connect still pending,
 * because ConnectionMade only goes on while mConnecting is set.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Diagnostics;

namespace Cyladex.SmartCommunication
{
    internal class TdsSocket
    {
        /// <summary>
        /// With a one-byte buffer each receive completes with at most one byte, so received is
        /// raised once per incoming byte.
        /// </summary>
        public byte[] buf = new byte[1];
        /// <summary>
        /// is fired when an object has been received from the server
        /// </summary>
        public event DataReceivedHandler received;
        public event socketClosedHandler socketClosed;
        public event connectDoneHandler connectDone;

        public Socket IpSocket = null;
        public AsyncCallback pfnCallBack;
        private List<byte> RcvBuffer;
        private string mSrvName;
        private int mSrvPort;
        private Tds_Port mPort;
        /// <summary>
        /// Set by StartConnect and cleared by CloseSocket and at the end of ConnectionMade; a
        /// connect that completes after CloseSocket finds it false and is shut down instead of
        /// used.
        /// </summary>
        private bool mConnecting = false;

        internal TdsSocket(string SrvName, int SrvPort,Tds_Port port) 
        {
            RcvBuffer = new List<byte>();
            mSrvName = SrvName;
            mSrvPort = SrvPort;
            mPort = port;
        }

        private void ConnectionMade(IAsyncResult ar)
        {
            #region Connectionmade
            try
            {
                // The socket handed as state to BeginConnect; EndConnect throws when the connect
                // failed, which lands in the catch and closes the socket.
                Socket sok = (Socket)ar.AsyncState;
                sok.EndConnect(ar);
                if (sok.Connected && mConnecting)
                {
                    // The first receive is posted before connectDone runs, so data the server
                    // sends right after connecting is already being read.
                    WaitForData();
                    connectDone();
                }
                else
                {
                    if (sok.Connected)
                        sok.Shutdown(SocketShutdown.Both);
                }
            }
            catch (Exception)
            {
                CloseSocket();
              
            }
            mConnecting = false;
            #endregion
        }

        public bool StartConnect()
        {
            mConnecting = true;
            IPAddress serverIP = null;
            IPHostEntry ip = null;
            try
            {
                // A literal address is used as is; anything that does not parse is looked up
                // through DNS, and a failed lookup returns false without creating a socket.
                serverIP = IPAddress.Parse(mSrvName);
            }
            catch (Exception)
            {
                try
                {
                    ip = Dns.GetHostEntry(mSrvName);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            IPEndPoint serverAdd;

            if (serverIP != null)
                serverAdd = new IPEndPoint(serverIP, mSrvPort);
            else
                serverAdd = new IPEndPoint(ip.AddressList[0], mSrvPort);

            IpSocket = new Socket(serverAdd.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            IpSocket.BeginConnect(serverAdd, new AsyncCallback(ConnectionMade), IpSocket);
            // True only means the connect was started; connectDone reports when it succeeds.
            return true;
        }

        public bool IsConnected()
        {
            if (IpSocket != null)
                return IpSocket.Connected;
            else
                return false;
        }

        public void CloseSocket()
        {
            mConnecting = false;
            if (IpSocket != null)
            {
                try
                {
                    IpSocket.Close();
                    IpSocket = null;
                    if (socketClosed != null)
                        socketClosed();

                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// 	/// Open the server port using the specified options.
        /// </summary>
        /// <returns> true if the port was opened; false if it was not</returns>

        public bool OpenPort(ref bool activated)
        {

            if (IpSocket != null && IpSocket.Connected)
            {
                // When already connected, activated is set; otherwise it is left unchanged and the
                // result of StartConnect is returned.
                activated = true;
                return true;
            }
            else
            {
                return StartConnect();
            }
        }

        public int Send(byte[] buffer)
        {
            if (IpSocket != null)
            {
                try
                {
                    IpSocket.Send(buffer);
                }
                catch (Exception)
                {
                    // Returns 0 when the buffer was handed to the socket and -1 on failure or when
                    // there is no socket.
                    return -1;
                }
                return 0;
            }
            else
                return -1;
        }

        public int GetSendBufferLength()
        {
            return 0; // written fiels already send out
        }

        public int GetReceiveBufferLength()
        {
            lock (RcvBuffer)
            {
                return RcvBuffer.Count;
            }
        }

        private void WaitForData()
        {
            try
            {
                if (pfnCallBack == null)
                    pfnCallBack = new AsyncCallback(OnDataReceived);
                IAsyncResult asyncResult = IpSocket.BeginReceive(buf, 0, buf.Length, SocketFlags.None, pfnCallBack, null);
            }
            catch (Exception se)
            {
                Debug.WriteLine(se.Message);
            }
        }

        internal void OnDataReceived(IAsyncResult ar)
        {
            try
            {
                int i = IpSocket.EndReceive(ar);
                // Zero bytes means the server closed the connection, so the socket is closed.
                if (i > 0)
                {
                    lock (RcvBuffer)
                    {
                        // copy the received bytes
                        for (int j = 0; j < i; j++)
                        {
                            RcvBuffer.Add(buf[j]);
                        }
                    }
                    // The next receive is posted before the handlers run, and the bytes are
                    // already in RcvBuffer when received fires.
                    WaitForData();
                    OnEvent();
                }
                else
                {
                    CloseSocket();
                }
            }
            catch (Exception)
            {
                CloseSocket();
            }
        }

        private void OnEvent()
        {
            if (received != null)
                received();
        }
        public byte[] ByteReceived()
        {
            // Returns null, not an empty array, when nothing is waiting; copying and clearing
            // under one lock keeps a byte arriving in between from being lost.
            byte[] tempBuffer = null;
            lock (RcvBuffer)
            {
                if (RcvBuffer.Count > 0)
                {
                    tempBuffer = new byte[RcvBuffer.Count];
                    for (int i = 0; i < tempBuffer.Length; i++)
                    {
                        tempBuffer[i] = RcvBuffer[i];
                    }
                    RcvBuffer.Clear();
                }
            }
            return tempBuffer;
        }
    }
}
