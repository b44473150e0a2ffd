namespace be.cyladex.communication
{
    using be.cyladex.resources;
    using be.cyladex.nbtbase.Attributes;
    /// <summary>
    /// Numeric values are explicit, so code that stores or compares them depends on them staying
    /// fixed.
    /// </summary>
    public enum ConnectionStatus
    {
        NotConnected = 0x00,
        Closed = 0x01,
        Connecting = 0x02,
        Connected = 0x03,
        Running = 0x04
    }
}
