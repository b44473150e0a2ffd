using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.cloud.Interfaces
{
    /// <summary>
    /// Answers while the cloud is reachable.
    /// </summary>
    public interface ICloudMetaDataSourceClient
    {
        CloudDataInfo GetCloudDataInfo();
    }
}
