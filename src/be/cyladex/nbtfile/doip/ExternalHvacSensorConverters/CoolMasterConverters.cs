/*
 * Converts between a sensor's system and external zone numbers and the text ID used by CoolMaster
 * HVAC drivers, in the form L<system>.<three-digit zone>. Two classes, one tagged for the hub
 * driver and one for the net driver, carry the same logic. IsSensorIdValid checks the text's shape
 * and the system digit. SetExternalSensorId reads that same fixed layout back into the sensor, so
 * it expects IDs that have already passed validation.
 */
using be.cyladex.nbtfile.doip.ExternalHvacSensorConverters.Attributes;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.nbtfile.doip.ExternalHvacSensorConverters
{
    [HVACDriver("CoolMasterHUBDriver")]
    public class CoolMasterHubConverter : IExternalHvacSensorIdConverter
    {
        /// <summary>
        /// Returns the external Sensor ID of the given sensor
        /// </summary>
        public string GetExternalSensorId(TTSensor sensor) {
            // Example: mSystemNr 2 and mExternalZoneNr 7 give "L2.007", with the zone zero-padded
            // to three digits.
            return "L" + sensor.mSystemNr + "."  + sensor.mExternalZoneNr.ToString("000");
        }

        /// <summary>
        /// Increments the last sensor id
        /// </summary>
        public string GetNextSensorId(TTSensor lastSensor) {
            // With no previous sensor, numbering starts at system 1, zone 100. Otherwise the
            // system is kept and the zone goes up by one, so L2.007 is followed by L2.008.
            if (lastSensor == null) {
                return "L1.100";
            }
            return "L" + lastSensor.mSystemNr + "." + (lastSensor.mExternalZoneNr + 1).ToString("000");
        }

        /// <summary>
        /// Checks if the given external Sensor ID is valid
        /// </summary>
        public bool IsSensorIdValid(string externalSensorId) {
            // A null ID throws NullReferenceException here instead of returning false.
            char[] externalSensorIdChars = externalSensorId.ToCharArray();
            int checkint = 0;

            if (externalSensorIdChars.Length != 6) {
                return false;
            }
            if (externalSensorIdChars[0] != 'L') {
                return false;
            }
            if (externalSensorIdChars[2] != '.') {
                return false;
            }

            // Positions 1 and 3 to 5 are joined and parsed together, so "L3.042" tests "3042", and
            // a non-digit in any of those places fails.
            if (!int.TryParse(externalSensorIdChars[1].ToString() + externalSensorIdChars[3].ToString() + externalSensorIdChars[4].ToString() + externalSensorIdChars[5].ToString(), out checkint)) {
                return false;
            }

            //valide nummers controleren
            int.TryParse(externalSensorIdChars[1].ToString(), out checkint);
            // Only systems 1 to 8 are accepted, so "L9.001" passes the shape checks but is
            // rejected here.
            if (checkint < 1 || checkint > 8) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the system digit at index 1 and the three zone digits at indexes 3 to 5, so
        /// "L3.042" sets mSystemNr 3 and mExternalZoneNr 42. An ID shorter than six characters, or
        /// with non-digits in those places, throws instead of being rejected.
        /// </summary>
        public void SetExternalSensorId(string externalSensorId, TTSensor sensor) {
            char[] externalSensorIdChars = externalSensorId.ToCharArray();

            int mSystemNr = int.Parse(externalSensorIdChars[1].ToString());
            int mExternalZoneNr = int.Parse(externalSensorIdChars[3].ToString() + externalSensorIdChars[4].ToString() + externalSensorIdChars[5].ToString());

            sensor.mExternalZoneNr = mExternalZoneNr;
            sensor.mSystemNr = mSystemNr;
        }
    }


    /// <summary>
    /// Same conversion and checks as CoolMasterHubConverter, registered under the net driver name
    /// instead.
    /// </summary>
    [HVACDriver("CoolMasterNetDriver")]
    public class CoolMasterConverter : IExternalHvacSensorIdConverter
    {
        /// <summary>
        /// Returns the external Sensor ID of the given sensor
        /// </summary>
        public string GetExternalSensorId(TTSensor sensor) {
            return "L" + sensor.mSystemNr + "."  + sensor.mExternalZoneNr.ToString("000");
        }

        /// <summary>
        /// Increments the last sensor id
        /// </summary>
        public string GetNextSensorId(TTSensor lastSensor) {
            if (lastSensor == null) {
                return "L1.100";
            }
            return "L" + lastSensor.mSystemNr + "." + (lastSensor.mExternalZoneNr + 1).ToString("000");
        }

        /// <summary>
        /// Checks if the given external Sensor ID is valid
        /// </summary>
        public bool IsSensorIdValid(string externalSensorId) {
            char[] externalSensorIdChars = externalSensorId.ToCharArray();
            int checkint = 0;

            if (externalSensorIdChars.Length != 6) {
                return false;
            }
            if (externalSensorIdChars[0] != 'L') {
                return false;
            }
            if (externalSensorIdChars[2] != '.') {
                return false;
            }

            if (!int.TryParse(externalSensorIdChars[1].ToString() + externalSensorIdChars[3].ToString() + externalSensorIdChars[4].ToString() + externalSensorIdChars[5].ToString(), out checkint)) {
                return false;
            }

            //valide nummers controleren
            int.TryParse(externalSensorIdChars[1].ToString(), out checkint);
            if (checkint < 1 || checkint > 8) {
                return false;
            }

            return true;
        }

        public void SetExternalSensorId(string externalSensorId, TTSensor sensor) {
            char[] externalSensorIdChars = externalSensorId.ToCharArray();

            int mSystemNr = int.Parse(externalSensorIdChars[1].ToString());
            int mExternalZoneNr = int.Parse(externalSensorIdChars[3].ToString() + externalSensorIdChars[4].ToString() + externalSensorIdChars[5].ToString());

            sensor.mExternalZoneNr = mExternalZoneNr;
            sensor.mSystemNr = mSystemNr;
        }
    }
}
