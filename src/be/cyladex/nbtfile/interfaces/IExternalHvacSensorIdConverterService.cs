/*
 * Returns the sensor id converter registered for a driver name.
 */
namespace be.cyladex.nbtfile.interfaces
{
    public interface IExternalHvacSensorIdConverterService
    {
        IExternalHvacSensorIdConverter GetExternalHvacSensorIdConverter(string driverName);
    }
}
