namespace be.cyladex.communication
{
    /// <summary>
    /// Licence answer of the central unit (LicenseResult report); values as the older port
    /// client reads them.
    /// </summary>
    public enum LicenseResult : byte
    {
        NotLicensed = 0,
        Test = 1,
        Licensed = 2,
        SerialNumberError = 3,
        Extra = 4
    }
}
