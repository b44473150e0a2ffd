/*
 * Lists connection kinds; ListenToUsb, ListenToIp, RemoteIp and RELAY_SOCKET are aliases equal to
 * Usb, Ip and Relay.
 */
namespace be.cyladex.communication
{
    public enum ConnectionType
    {
        Undifined = 0,
        Usb = 1,
        Ip = 2,
        Relay = 3,
        ListenToUsb = Usb,
        ListenToIp = Ip,
        RemoteIp = Relay,
        RELAY_SOCKET = Relay,
        Ethernet = 4,
        SerialPort = 5,
        Android = 6,
    }
}
