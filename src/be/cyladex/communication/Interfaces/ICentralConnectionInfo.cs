/*
 * Exposes read-only details for reaching a central unit; the port is nullable, so it may be
 * absent.
 */
namespace be.cyladex.communication.Interfaces
{
    using System;

    public interface ICentralConnectionInfo
    {
        ConnectionMode ConnectionMode { get; }

        string ConnectionIp { get; }

        Nullable<int> PortNumber { get; }
    }
}
