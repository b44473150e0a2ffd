/*
 * Declares the TDS port command codes and the socket-namespace delegates used to raise report
 * events, in two namespaces within one file.
 */
using be.cyladex.communication;

namespace be.cyladex.communication
{
    /// <summary>
    /// Codes are not contiguous and not listed in numeric order: KeepAlive is 0x0B (11), yet it
    /// follows ExtendedOutputReport, 0x10 (16).
    /// </summary>
    public enum TdsPortCommands
    {
        CCTRLM             = 0x00,
        FunctionLog = 0x03,
        CCTWRF = 0x04,
        ActiveInterfaceTest = 0x05,
        GetExtendedLoadLevel = 0x06,
        SetExtendedLoadLevel = 0x07,
        CCTORP = 0x08,
        FunctionGroupGet = 0x09,
        ExtendedOutputReport = 0x10,
        KeepAlive = 0x0B,
        LogLine = 0x0C,
        LicenseRequest = 0x0D,
        LicenseResult = 0x0E,
        CCTSD = 0x11,
        InterfaceUpgrade = 0x12,
        InterfaceMessage = 0x16,
        CloudConnectionStatus = 0x17,
        InterfaceInfoListResult = 0x18,
        AccessLog = 0x19,
        SubscribeInterface = 0x20,
        InterfaceRawMessage = 0x21,
        /// <summary>
        /// From here on the codes run 0x86 to 0x8A, all above 0x80.
        /// </summary>
        InterfaceMemoryProgressReport = 0x86,
        Request = 0x87,
        Nack = 0x88,
        InterfaceInfoResult = 0x89,
        ExtendedOutputReportSecured = 0x8A,
    };
}

namespace be.cyladex.communication.socket
{
    public delegate void TDSPortReportEventHandler(byte[] data);
    /// <summary>
    /// The central, function and load values arrive here as int.
    /// </summary>
    public delegate void ExtReportEventHandler(int cen, int fnc, int ld, byte err, byte[] data);
    public delegate void LogReportEventHandler(string data);
    public delegate void InterfaceMemoryProgressEventHandler(Messages.InterfaceMemoryProgressReportMessage message);
}
