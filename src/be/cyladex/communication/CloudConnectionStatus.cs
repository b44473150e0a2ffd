namespace be.cyladex.communication
{
    /// <summary>
    /// Cloud status of a central unit, first byte of the CloudConnectionStatus report.
    /// CLOUD_RUNNING is the 4 that a connection through the cloud reports for itself.
    /// </summary>
    public enum CloudConnectionStatus : byte
    {
        UNDIFINED = 0,
        CLOUD_CHECKING_STATUS = 1,
        CLOUD_INITIALIZING = 2,
        CLOUD_CONNECTING = 3,
        CLOUD_RUNNING = 4,
        CLOUD_SYNCRONIZING = 5,
        CLOUD_NOT_CONNECTED = 6
    }
}
