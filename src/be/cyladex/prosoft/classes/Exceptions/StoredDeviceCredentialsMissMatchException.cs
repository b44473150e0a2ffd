/*
 * An exception that holds two saved cloud-user strings and, optionally, a device id, so a handler
 * can read them back along with the message.
 */
using System;

namespace be.cyladex.prosoft.Classes.Exceptions
{
    public class StoredDeviceCredentialsMissMatchException:Exception
    {
        public string SavedCloudUser { get; private set; }
        public string SavedCloudUserAttachedToDevice { get; private set; }
        public long SavedDeviceId { get; private set; }

        /// <summary>
        /// This overload leaves SavedDeviceId at 0, so a reader cannot tell a missing id from an id
        /// of zero.
        /// </summary>
        public StoredDeviceCredentialsMissMatchException(string message,string savedCloudUser,string savedCloudUserAttachedToDevice)
            :base(message)
        {
            SavedCloudUser = savedCloudUser;
            SavedCloudUserAttachedToDevice = savedCloudUserAttachedToDevice;
        }

        public StoredDeviceCredentialsMissMatchException(string message, string savedCloudUser, string savedCloudUserAttachedToDevice, long deviceId)
            : base(message)
        {
            SavedCloudUser = savedCloudUser;
            SavedCloudUserAttachedToDevice = savedCloudUserAttachedToDevice;
            SavedDeviceId = deviceId;
        }
    }
}
