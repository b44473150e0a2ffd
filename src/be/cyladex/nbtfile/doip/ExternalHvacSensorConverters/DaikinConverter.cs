using be.cyladex.nbtfile.doip.ExternalHvacSensorConverters.Attributes;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.nbtfile.doip.ExternalHvacSensorConverters
{
    /// <summary>
    /// Maps a zone number 0 to 127 to "&lt;block&gt;:&lt;group&gt;-&lt;id&gt;", with block 1 or 2,
    /// group 1 to 4 and id 00 to 15.
    /// </summary>
    [HVACDriver("DaikinDriver")]
    public class DaikinConverter : IExternalHvacSensorIdConverter
    {

        /// <summary>
        /// Get the external ID of the given ID to be displayed in the doiptable in the C# Editor.
        /// The given number is in UNIX format: 8-bit number (MSB unused)
        /// </summary>
        /// <param name="ld">Number in UNIX format: 8-bit number (MSB unused)</param>
        /// <returns>The external ID</returns>
        private string GetExternalSensorId(int ld) {
            string set_temp = "";

            // Each block holds 64 numbers; from 64 on, the block becomes 2 and the offset is
            // removed.
            if (ld < 64) {
                set_temp = set_temp + "1:";
            } else {
                set_temp = set_temp + "2:";
                ld -= 64;
            }

            // Each group holds 16 numbers. Example: 83 gives block 2, rest 19, group 19/16+1 = 2,
            // id 19%16 = 3, so "2:2-03".
            int tempo = ld / 16 + 1;
            set_temp = set_temp + tempo.ToString() + "-";

            tempo = ld % 16;
            set_temp = set_temp + tempo.ToString("00");
            return set_temp;
        }

        /// <summary>
        /// Get the external ID of the given sensor to be displayed in the doiptable in the C# Editor.
        /// </summary>
        /// <param name="sensor">The sensor whose external zone number is converted</param>
        /// <returns>The external ID</returns>
        public string GetExternalSensorId(TTSensor sensor) {
            return this.GetExternalSensorId(sensor.mExternalZoneNr);
        }

        /// <summary>
        /// Increments the last sensor id
        /// </summary>
        public string GetNextSensorId(TTSensor lastSensor) {
            if (lastSensor == null) {
                // With no previous sensor, numbering starts at zone 0, shown as "1:1-00".
                return this.GetExternalSensorId(0);
            }
            // Past 127 this produces a block 3 string, which IsSensorIdValid rejects.
            return this.GetExternalSensorId(lastSensor.mExternalZoneNr + 1);
        }


        /// <summary>
        /// Checks if the given external Sensor ID is valid
        /// </summary>
        public bool IsSensorIdValid(string externalSensorId) {
            // A null string throws here rather than returning false.
            if (externalSensorId.Length != 6)
                return false;

            char[] externalSensorIdChars = externalSensorId.ToCharArray();
            int checkint = 0;

            if (externalSensorIdChars.Length != 6) {
                return false;
            }
            if (externalSensorIdChars[1] != ':') {
                return false;
            }
            if (externalSensorIdChars[3] != '-') {
                return false;
            }

            //geen integers
            if (!int.TryParse(externalSensorIdChars[0].ToString(), out checkint) || !int.TryParse(externalSensorIdChars[2].ToString(), out checkint) || !int.TryParse(externalSensorIdChars[4].ToString() + externalSensorIdChars[5].ToString(), out checkint)) {
                return false;
            }

            //valide nummers controleren
            //controle A - blok nr
            int blok_nr = int.Parse(externalSensorId.Substring(0, 1));
            int mNumber = int.Parse(externalSensorId.Substring(2, 1));
            int id_nr = int.Parse(externalSensorId.Substring(4, 2));
            // Limits block to 1 to 2, group to 1 to 4 and id to 0 to 15, the inverse of the ranges
            // GetExternalSensorId produces.
            if (!(blok_nr >= 1 && blok_nr <= 2 && mNumber >= 1 && mNumber <= 4 && id_nr >= 0) || (id_nr > 15)) {
                return false;
            }

            return true;
        }

        public void SetExternalSensorId(string externalSensorId, TTSensor sensor) {
            int blok_nr = int.Parse(externalSensorId.Substring(0, 1));
            int mNumber = int.Parse(externalSensorId.Substring(2, 1));
            int id_nr = int.Parse(externalSensorId.Substring(4, 2));
            // Inverse of GetExternalSensorId, e.g. "2:2-03" gives 64 + 16 + 3 = 83.
            sensor.mExternalZoneNr = (64 * (blok_nr - 1) + 16 * (mNumber - 1) + id_nr);
        }
    }
}
