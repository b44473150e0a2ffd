using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.cloud.Interfaces
{
    /// <summary>
    /// Registers, reads and removes this program as a cloud device.
    /// </summary>
    public interface ICloudDeviceDataSourceClient
    {
        DeviceInfo AddDevice(DeviceInfo device, NetworkCredential credentials);

        DeviceInfo DeleteDevice(long deviceId, NetworkCredential credentials);

        DeviceInfo GetDeviceDetails(long deviceId, NetworkCredential credentials);
    }
}
