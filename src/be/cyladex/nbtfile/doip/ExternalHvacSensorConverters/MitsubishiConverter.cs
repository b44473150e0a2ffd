using be.cyladex.nbtfile.doip.ExternalHvacSensorConverters.Attributes;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.nbtfile.doip.ExternalHvacSensorConverters
{
    /// <summary>
    /// The display form is the plain zone number, with no fixed width or range.
    /// </summary>
    [HVACDriver("MitsubishiDriver")]
    public class MitsubishiConverter : IExternalHvacSensorIdConverter
    {
        /// <summary>
        /// Returns the external Sensor ID of the given sensor
        /// </summary>
        public string GetExternalSensorId(TTSensor sensor) {
            return sensor.mExternalZoneNr.ToString();
        }

        /// <summary>
        /// Increments the last sensor id
        /// </summary>
        public string GetNextSensorId(TTSensor lastSensor) {
            if (lastSensor == null) {
                // With no previous sensor, numbering starts at 1.
                return "1";
            }
            return (lastSensor.mExternalZoneNr + 1).ToString();
        }

        /// <summary>
        /// Checks if the given external Sensor ID is valid
        /// </summary>
        public bool IsSensorIdValid(string externalSensorId) {
            int checkint = 0;

            // Any integer text is accepted, including negatives and leading or trailing spaces
            // that int.TryParse allows.
            return int.TryParse(externalSensorId, out checkint);
        }

        public void SetExternalSensorId(string externalSensorId, TTSensor sensor) {
            // Expects a string that passed IsSensorIdValid; anything else throws.
            int mExternalZoneNr = int.Parse(externalSensorId);
            sensor.mExternalZoneNr = mExternalZoneNr;
        }
    }
}
