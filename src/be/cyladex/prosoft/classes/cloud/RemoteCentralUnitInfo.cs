using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.cloud
{
    /// <summary>Represents the properties and data of a remote central unit</summary>
    public class RemoteCentralUnitInfo : CentralUnitInfo
    {
        /// <summary>Gets or sets the central public ip address</summary>
        public string PublicIp { get; set; }
        /// <summary>Gets or sets the central public port</summary>
        public int PublicPort { get; set; }
    }
}
