namespace be.cyladex.communication
{
    public enum ConnectionType
    {
        /// <summary>
        /// Zero is the default, so an unset connection type reads as Undifined.
        /// </summary>
        Undifined = 0,
        Usb = 1,
        Ip = 2,
        Relay = 3,
    }
}
