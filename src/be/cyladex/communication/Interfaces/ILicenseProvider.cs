/*
 * Initialized from a license request message, then yields license bytes, a connection id and a
 * one-byte key.
 */
namespace be.cyladex.communication.Interfaces
{
    public interface ILicenseProvider
    {
        int ConnectionId { get; }
        byte EncryptionKey { get; }
        void InitializeLicense(byte[] licenseRequestMessage);
        byte[] GetLicenseMessage();
    }

}
