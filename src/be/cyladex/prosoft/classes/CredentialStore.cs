/*
 * Stores a cloud user's name and password and a device's name and password in two files under the
 * machine-wide application data folder, and reads them back. Each secret pair is joined as
 * "name;password", encoded as UTF-16, protected with Windows DPAPI for the current user and
 * written as Base64. The device file has three lines: the owning cloud user name in plain text,
 * the protected device pair, and the device id. Reading device credentials first reads the cloud
 * credentials and compares user names, so device credentials come back only while matching cloud
 * credentials are stored.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using be.cyladex.prosoft.Classes.Exceptions;

namespace be.cyladex.prosoft.Classes
{
    public sealed class CredentialStore : ICredentialStore
    {
        /// <summary>
        /// File.Delete does nothing when the file is already gone, so clearing twice has no effect
        /// beyond the first call.
        /// </summary>
        public void ClearPersistancyCloudCredentials()
        {
            System.IO.File.Delete(_cloudCredentialsPersistencyPath);
        }

        public void ClearPersistancyDeviceCredentials()
        {
            System.IO.File.Delete(_deviceCredentailsPersistancyPath);
        }

        /// <summary>
        /// Returns null when no file exists, and reads only the first line. The split stops at the
        /// first ';', so "alice;p;w" gives user "alice" and password "p;w": passwords may contain
        /// ';', user names may not. A failed decryption yields an empty string, which splits into
        /// one part and raises CorruptedCredentialsException.
        /// </summary>
        public NetworkCredential GetSavedCloudUserCredentials()
        {
            if (!File.Exists(_cloudCredentialsPersistencyPath))
                return null;

            string[] cloudCrendentials = File.ReadAllLines(_cloudCredentialsPersistencyPath);
            string[] userCredentials = UnProtect(cloudCrendentials[0]).Split(new char[] { ';' }, 2);

            if (userCredentials.Length < 2)
                throw new CorruptedCredentialsException("Failed to parse cloud user ceredentials");

            return new NetworkCredential()
            {
                UserName = userCredentials[0],
                Password = userCredentials[1]
            };
        }

        /// <summary>
        /// Returns null when the cloud credentials or the device file are missing, when the file
        /// has fewer than two lines, or when the decrypted device pair has no ';'. A stored user
        /// name that differs from the saved cloud user raises
        /// StoredDeviceCredentialsMissMatchException, which also carries the stored device id when
        /// a third line exists.
        /// </summary>
        public NetworkCredential GetSavedDeviceCredentials(out long id)
        {
            var userCredentials = GetSavedCloudUserCredentials();

            // Set before any early return, so a null result always comes with an id of 0.
            id = 0;
            if (userCredentials == null || !File.Exists(_deviceCredentailsPersistancyPath))
                return null;

            string[] deviceCredentailsData = File.ReadAllLines(_deviceCredentailsPersistancyPath);

            if (deviceCredentailsData.Length < 2)
                return null;

            // Plain string comparison, so the match is exact and case-sensitive.
            if (deviceCredentailsData[0] != userCredentials.UserName)
            {
                if (deviceCredentailsData.Length > 2)
                    throw new StoredDeviceCredentialsMissMatchException("Sored cloud user credentials does not match the device credentials", userCredentials.UserName, deviceCredentailsData[0], long.Parse(deviceCredentailsData[2]));
                
                throw new StoredDeviceCredentialsMissMatchException("Sored cloud user credentials does not match the device credentials", userCredentials.UserName, deviceCredentailsData[0]);
            }

            string[] deviceCrendentials = UnProtect(deviceCredentailsData[1]).Split(new char[] { ';' }, 2);
            if (deviceCrendentials.Length < 2)
                return null;


            // The third line holds the id written by SaveDeviceCredentials.
            id = long.Parse(deviceCredentailsData[2]);
            string userName = deviceCrendentials[0];
            string password = deviceCrendentials[1];
            return new NetworkCredential(userName, password);
        }

        public bool HasDeviceCredentialsStored()
        {
            return File.Exists(_deviceCredentailsPersistancyPath);
        }

        public bool HasCloudCredentialsStored()
        {
            return File.Exists(_cloudCredentialsPersistencyPath);
        }

        /// <summary>
        /// Both files sit in a fixed subfolder of CommonApplicationData, built with Windows path
        /// separators.
        /// </summary>
        private string _cloudCredentialsPersistencyPath = string.Format("{0}\\CYLADEX\\PROSOFT\\cloud.ini", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
        private string _deviceCredentailsPersistancyPath = string.Format("{0}\\CYLADEX\\PROSOFT\\device.ini", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
        /// <summary>
        /// Passed to both Protect and Unprotect; data protected with one value can only be
        /// unprotected with the same value.
        /// </summary>
        private static byte[] _aditionalEntropy = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        private string Protect(string data)
        {
            byte[] encodedBytes = Encoding.Unicode.GetBytes(data);
            byte[] encryptedBytes = Protect(encodedBytes);
            return Convert.ToBase64String(encryptedBytes);
        }

        /// <summary>
        /// With CurrentUser scope only the same Windows account can unprotect the data, even though
        /// the file lies in a shared folder. On a CryptographicException the error goes to the
        /// console and null is returned instead of an exception.
        /// </summary>
        private byte[] Protect(byte[] data)
        {
            try
            {
                return ProtectedData.Protect(data, _aditionalEntropy, DataProtectionScope.CurrentUser);
            }
            catch (CryptographicException e)
            {
                Console.WriteLine("Data was not encrypted. An error occurred.");
                Console.WriteLine(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Overwrites the cloud file with a single Base64 line.
        /// </summary>
        public void SaveCloudUserCredentials(string cloudUserName, string cloudUserPassword)
        {
            string cloudCrendentialsData = string.Format("{0};{1}", cloudUserName, cloudUserPassword);
            string encryptedData = Protect(cloudCrendentialsData);
            File.WriteAllText(_cloudCredentialsPersistencyPath, encryptedData);
        }

        /// <summary>
        /// Writes the cloud user name in clear, the protected "deviceName;devicePassword", and the
        /// device id, one per line, in the order GetSavedDeviceCredentials reads them by index.
        /// </summary>
        public void SaveDeviceCredentials(long deviceId, string cloudUserName, string deviceName, string devicePassword)
        {
            string deviceCredentialsData = cloudUserName + Environment.NewLine;
            string encryptedDeviceCredentialsData = Protect(string.Format("{0};{1}", deviceName, devicePassword));
            deviceCredentialsData += encryptedDeviceCredentialsData + Environment.NewLine;
            deviceCredentialsData += deviceId.ToString();
            File.WriteAllText(_deviceCredentailsPersistancyPath, deviceCredentialsData);
        }

        private string UnProtect(string data)
        {
            // Convert.FromBase64String throws FormatException when the stored line is not valid
            // Base64.
            byte[] decodedBytes = Convert.FromBase64String(data);
            var unProtected = UnProtect(decodedBytes);
            // A decryption failure becomes an empty string, which the callers' split then rejects.
            return unProtected != null ? Encoding.Unicode.GetString(unProtected) : "";
        }

        private byte[] UnProtect(byte[] data)
        {
            try
            {
                return ProtectedData.Unprotect(data, _aditionalEntropy, DataProtectionScope.CurrentUser);
            }
            catch (CryptographicException e)
            {
                Console.WriteLine("Data was not decrypted. An error occurred.");
                Console.WriteLine(e.ToString());
                return null;
            }
        }
    }
}
