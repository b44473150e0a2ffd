/*
 * Describes how to reach a central unit: mode, IP, a nullable port and a unit id.
 */
namespace be.cyladex.communication.Interfaces
{
    public interface ICentralConnectionInfo
    {
        ConnectionMode ConnectionMode { get; }
        string ConnectionIp { get; }
        int? PortNumber { get; }
        int ProsoftCentralUnitId { get; }
    }
}
