/*
 * Declares how the cloud user login and a device login are saved, read back, checked for and
 * cleared, each pair kept separate.
 */
using System.Net;

namespace be.cyladex.prosoft
{
    /// <summary>
    /// Keeps the cloud user login and the device login between sessions.
    /// </summary>
    public interface ICredentialStore
    {
        void ClearPersistancyCloudCredentials();

        void ClearPersistancyDeviceCredentials();

        NetworkCredential GetSavedCloudUserCredentials();

        /// <summary>
        /// The saved device id comes back through id, next to the device login.
        /// </summary>
        NetworkCredential GetSavedDeviceCredentials(out long id);

        bool HasCloudCredentialsStored();

        bool HasDeviceCredentialsStored();

        void SaveCloudUserCredentials(string cloudUserName, string cloudUserPassword);

        void SaveDeviceCredentials(long deviceId, string cloudUserName, string deviceName, string devicePassword);
    }
}
