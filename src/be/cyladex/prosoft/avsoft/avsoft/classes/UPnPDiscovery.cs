/*
 * Searches the local network for UPnP devices over SSDP and returns them as BusAdres entries keyed
 * by UUID. Discover builds one M-SEARCH request. For every IPv4, non-loopback unicast address on
 * the machine, it sends that request to the multicast group from a socket bound to the address,
 * listens for three seconds, and then parses the collected replies. Addresses are handled one
 * after another, so a call lasts about three seconds per address. Results collect in the static
 * foundDevices list, which each Discover call replaces and then returns.
 */
using be.cyladex.nbtfile.doip;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace be.cyladex.prosoft.avsoft.avsoft.classes {
    public class UPnPDiscovery {

        /// <summary>
        /// These are search targets for devicesToSearch, and the chosen one is sent as the ST
        /// header.
        /// </summary>
        public const string ROOT_DEVICES = "upnp:rootdevice";
        public const string ROOT_SERVICES = "upnp:rootservice";
        public const string ALL_SSDP = "ssdp:all";

        private const int DEFAULT_MX = 3;
        private const int DEFAULT_TTL = 4;
        private const string SSDP_IP = "239.255.255.250";
        private const int SSDP_PORT = 1900;
        private const int DEFAULT_SSDP_SEARCH_PORT = 1901;

        private static SortedList<string, BusAdres> foundDevices;

        /// <summary>
        /// timeout only fills the MX header, because the listening time per address is fixed at
        /// three seconds below.
        /// </summary>
        public static SortedList<string, BusAdres> Discover(string devicesToSearch = ALL_SSDP, string multicastIp = SSDP_IP,
                int port = SSDP_PORT, int timeout = DEFAULT_MX) {
            foundDevices = new SortedList<string, BusAdres>();
            byte[] bytesToSend = CreateDiscoveryMessage(devicesToSearch, multicastIp, port, timeout);
            List<IPAddress> addresses = SearchLocalNetworkAddresses();
            List<Thread> threads = new List<Thread>();
            foreach (IPAddress localAddr in addresses) {
                SendReceiveForLocalInterface(localAddr, multicastIp, port, bytesToSend);
            }
            return foundDevices;
        }

        private static void SendReceiveForLocalInterface(IPAddress localIP, string multicastIp, int port, byte[] bytesToSend) {
            UdpClient udpClient = null;
            IPAddress multicastAdd = IPAddress.Parse(multicastIp);
            IPEndPoint mcastEP = new IPEndPoint(multicastAdd, port);
            try {
                if (udpClient == null) {
                    // Port 0 lets the system pick a free port on this address, and the
                    // MulticastInterface option makes the request leave through this same
                    // interface.
                    udpClient = new UdpClient(new IPEndPoint(localIP, 0));
                    udpClient.EnableBroadcast = true;
                }
                udpClient.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, localIP.GetAddressBytes());
                udpClient.Send(bytesToSend, bytesToSend.Length, mcastEP);
                // The request goes out twice; if socket setup or a send throws, this address adds
                // no devices.
                udpClient.Send(bytesToSend, bytesToSend.Length, mcastEP);
            } catch (Exception) {
                if (udpClient != null)
                    udpClient.Close();
                return;
            }
            StringBuilder received = new StringBuilder();
            // Ticks are 100 ns, so dividing by 10000 gives milliseconds, and the deadline falls
            // three seconds after sending.
            long endTimeMillis = DateTime.Now.Ticks / 10000 + 3 * 1000;
            while (endTimeMillis > DateTime.Now.Ticks / 10000) {
                while (udpClient.Available > 0) {
                    // Receive overwrites mcastEP with the replying device's endpoint, and all
                    // replies are joined into one string to be split later.
                    byte[] recvBytes = udpClient.Receive(ref mcastEP);
                    received.Append(Encoding.ASCII.GetString(recvBytes));
                }
                Thread.Sleep(100);
            }
            udpClient.Close();
            GetIpAddressFromReply(received.ToString());
        }

        private static List<IPAddress> SearchLocalNetworkAddresses() {
            List<IPAddress> addresses = new List<IPAddress>();
            NetworkInterface[] netList = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface item in netList) {
                IPInterfaceProperties properties = item.GetIPProperties();
                foreach (UnicastIPAddressInformation info in properties.UnicastAddresses) {
                    IPAddress localIP = info.Address;
                    if (localIP.AddressFamily != AddressFamily.InterNetwork)
                        continue;
                    if (IPAddress.IsLoopback(localIP))
                        continue;
                    addresses.Add(localIP);
                }
            }
            return addresses;
        }

        /// <summary>
        /// With the defaults, the request carries the multicast group and port 1900 as HOST, MX 3
        /// and ST ssdp:all. Every line ends in CRLF, and the request ends with an empty line.
        /// </summary>
        private static byte[] CreateDiscoveryMessage(string devicesToSearch, string multicastIp, int port, int timeout) {
            StringBuilder datastring = new StringBuilder();
            datastring.Append("M-SEARCH * HTTP/1.1\r\n");
            datastring.Append("HOST: ").Append(multicastIp).Append(":").Append(port).Append("\r\n");
            datastring.Append("MAN: \"ssdp:discover\"\r\n");
            datastring.Append("MX: ").Append(timeout).Append("\r\n");
            datastring.Append("ST: ").Append(devicesToSearch).Append("\r\n");
            datastring.Append("\r\n");
            return Encoding.UTF8.GetBytes(datastring.ToString());
        }


        private static void GetIpAddressFromReply(string received) {
            // Each reply's headers end with a blank line, so turning CRLF CRLF into '#' separates
            // the replies, and the same step separates the lines within one reply.
            received = received.Replace("\r\n\r\n", "#");
            char[] cHash = new char[] { '#' };
            string[] replies = received.Split(cHash);
            foreach (string reply in replies) {
                BusAdres busAdres = new BusAdres(0, 5, 0);
                try {
                    string[] lines = reply.Replace("\r\n", "#").Split(cHash);
                    foreach (string line in lines) {
                        if (line.ToUpper().StartsWith("LOCATION:")) {
							int addrStart = line[16] == '/' ? 17 : 16;
							int addrStop = line.IndexOf('/', addrStart);
							string[] ipAndPort = line.Substring(addrStart, addrStop - addrStart).Split(':');
                            busAdres.IpAddress = ipAndPort[0];
                            busAdres.IpPort = int.Parse(ipAndPort[1]);
                        }
                        if (line.ToUpper().StartsWith("USN: ")) {
							// In "USN: uuid:<id>::upnp:rootdevice", index 9 is the colon after
							// "uuid", so the UUID runs from index 10 to the next colon.
							int addrStart = line[9] == ':' ? 10 : 9;
							int addrStop = line.IndexOf(':', addrStart);
							busAdres.UUID = line.Substring(addrStart, addrStop - addrStart);
						}
					}
					// SortedList.Add throws on a duplicate UUID and the catch swallows it, so the
					// first reply from a device is kept.
					if (busAdres.UUID != "")
						foundDevices.Add(busAdres.UUID, busAdres);
                } catch (Exception) {
                }
            }
        }

    }
}
