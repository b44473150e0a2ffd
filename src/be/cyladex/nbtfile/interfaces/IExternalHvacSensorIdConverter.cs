/*
 * Converts between a sensor and its external id string: checks an id, reads it, sets it, and gives
 * the next id after a given sensor.
 */
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.interfaces
{
    public interface IExternalHvacSensorIdConverter
    {
        bool IsSensorIdValid(string externalSensorId);

        string GetExternalSensorId(TTSensor sensor);

        string GetNextSensorId(TTSensor lastSensor);

        void SetExternalSensorId(string externalSensorId, TTSensor sensor);
    }
}
