using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.cloud.Interfaces
{
    /// <summary>
    /// Reads and adds the AMQP channel of an installation for this device.
    /// </summary>
    public interface ICloudInstallationChannelDataSourceClient
    {
        ChannelInfo AddChannelInfo(ChannelInfo channelInfo, NetworkCredential credentials);

        ChannelInfo GetChannelInfo(long installationId, NetworkCredential credentials);
    }
}
