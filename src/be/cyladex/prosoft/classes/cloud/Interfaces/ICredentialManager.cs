/*
 * Holds the cloud user and the current device credentials, and hands out NetworkCredential objects
 * for several targets: the central, a remote central chosen by serial number, the cloud, the user,
 * AMQP and the SSH relay server. Cloud credentials are set as a whole, while device credentials
 * are set together with a device id. It is disposable and reports property changes.
 */
using System;
using System.ComponentModel;
using System.Net;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.cloud.Interfaces
{
    public interface ICredentialManager : INotifyPropertyChanged, IDisposable
    {
         User CloudUser { get; set; }
         string CloudUserPassword { get; }
         string CloudUserName { get; }
         DeviceInfo Device { get; }
         string DeviceUserName { get; }
         string DevicePassword { get; }
         bool RequestNewDeviceCredentialsOnCloudUserChanged { get; set; }

         NetworkCredential GetCentralCredentials();
         NetworkCredential GetRemoteCentalCredentials(string serialNumber);
         NetworkCredential GetCloudCredentials();
         NetworkCredential GetUserCredentials();
         NetworkCredential GetAmqpCredentials();
         NetworkCredential GetSshRelayServerCredentials();

         bool HasCloudUserCredentialsAvailable();

         void SetCloudUserCredentials(NetworkCredential credential);
         void SetDeviceCredentials(NetworkCredential credentials,long deviceId);
         void ForceRemoveCredentials();
    }
}
