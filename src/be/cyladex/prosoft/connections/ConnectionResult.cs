namespace be.cyladex.prosoft.connections
{
    /// <summary>
    /// Results of the transfer and SD card jobs. The interface binaries' result goes into a
    /// ComErrorReport field, so its two values are that report's T_SUCCES and T_FAILED; the SD
    /// card check's values travel with CentraleConnection's SD_* codes and stay clear of them.
    /// </summary>
    public enum ConnectionResult
    {
        TX_SUCCESSFULL = ComErrorReport.T_SUCCES,
        TX_UPLOAD_BINARIES_FAILED = ComErrorReport.T_FAILED,
        TX_NO_SCP = 30,
        TX_UNMOUNT_FAILED = 31,
        TX_MOUNT_FAILED = 32,
        TX_SET_DEVICETIME_FAILED = 33,
        // The card was checked and found sound.
        TX_SD_CHECK_FINISHED = 34,
        // The card was checked but dosfsck kept reporting faults.
        TX_SD_CHECK_FINISHED_1 = 35
    }
}
