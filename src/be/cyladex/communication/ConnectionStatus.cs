/*
 * Lists connection states from NotConnected (0) to Running (4); the later names are aliases
 * holding the same numbers.
 */
namespace be.cyladex.communication
{
    using be.cyladex.resources;
    using be.cyladex.nbtbase.Attributes;
    public enum ConnectionStatus
    {
        NotConnected = 0x00,
        Closed = 0x01,
        Connecting = 0x02,
        Connected = 0x03,
        Running = 0x04,
        /// <summary>
        /// Names other callers use for the states above.
        /// </summary>
        Starting = Connected,
        CONNECTED = Connected,
        RUNNING = Running,
        /// <summary>
        /// CONNECTION_IP compares equal to Running, value 4.
        /// </summary>
        CONNECTION_IP = Running,
        Disconnected = Closed,
        DISCONNECTED = Closed
    }
}
