using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Program-wide settings and constants. The settings (Language, timezone, sortorder,
    /// mIrSoftPort, debug, AT_CYLADEX) are read from SettingsFile when the class is first used
    /// and saved by WriteSettings.
    /// </summary>
    public class ClsGlb
    {
        // Day of week, as System.DayOfWeek; SUNDAY_C is Sunday's index in the workdays array
        // (Monday is 0).
        public const int SUNDAY = 0;
        public const int MONDAY = 1;
        public const int TUESDAY = 2;
        public const int WENSDAY = 3;
        public const int THURSDAY = 4;
        public const int FRIDAY = 5;
        public const int SATURDAY = 6;
        public const int SUNDAY_C = 6;

        // Workday flags (FormOption stores 1 for a ticked day) and the clock table each day uses.
        public const int ON = 1;
        public const int OFF = 0;
        public const byte TABLE1 = 1;
        public const byte TABLE2 = 2;

        // Mood levels.
        public const int lvlON = (int)Levels.ON;
        public const int lvlOFF = (int)Levels.OFF;
        public const int lvlUncoupled = (int)Levels.UNCOUPLED;

        // Function codes of the device kinds.
        public const int TYPE_CONDITIONAL_FUNCTION = (int)Functions.IFELSE;
        public const int TYPE_MOOD = (int)Functions.GMD;
        public const int TYPE_MULTIMEDIA_AUDIO = (int)Functions.RADIO;
        public const int TYPE_MULTIMEDIA_VIDEO = (int)Functions.TV;
        public const int TYPE_MULTIMEDIA_VIDEO_CAM = (int)Functions.CAMERA;
        public const int TYPE_IP_CAMERA = (int)Functions.IP_VIDEO_DOORPHONE;

        // Heating and cooling system kinds (HeatingSystemType.Value, CoolingSystemType.Value).
        public const int HEAT_STANDARD = 0;
        public const int HEAT_AIR = 1;
        public const int HEAT_RADIATOR15 = 2;
        public const int HEAT_RADIATOR20 = 3;
        public const int HEAT_UNDERFLOOR = 4;
        public const int COOL_STANDARD = 0;
        public const int COOL_AIR10 = 1;
        public const int COOL_AIR15 = 2;
        public const int COOL_FLOOR20 = 3;
        public const int COOL_FLOOR30 = 4;

        public const Origin ORIGIN_NBT = Origin.NbtProject;

        public static bool debug;
        public static bool AT_CYLADEX;
        public static int sortorder;
        public static string Language = "Windows default";
        public static string timezone = TimeZoneInfo.Local.Id;
        public static int mIrSoftPort = 1;

        public static readonly string SettingsFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CYLADEX", "PROSOFT", "settings.ini");

        static ClsGlb()
        {
            if (!File.Exists(SettingsFile))
                return;
            var values = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(SettingsFile))
            {
                int i = line.IndexOf('=');
                if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
            }
            string v;
            if (values.TryGetValue("Language", out v)) Language = v;
            if (values.TryGetValue("timezone", out v)) timezone = v;
            if (values.TryGetValue("sortorder", out v)) int.TryParse(v, out sortorder);
            if (values.TryGetValue("mIrSoftPort", out v)) int.TryParse(v, out mIrSoftPort);
            if (values.TryGetValue("debug", out v)) bool.TryParse(v, out debug);
            if (values.TryGetValue("AT_CYLADEX", out v)) bool.TryParse(v, out AT_CYLADEX);
        }

        public static void WriteSettings()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllLines(SettingsFile, new[]
            {
                "Language=" + Language,
                "timezone=" + timezone,
                "sortorder=" + sortorder,
                "mIrSoftPort=" + mIrSoftPort,
                "debug=" + debug,
                "AT_CYLADEX=" + AT_CYLADEX
            });
            SetFilePermission(SettingsFile);
        }

        public static void SetFilePermission(string filename)
        {
            SystemFunctions.SetFilePermission(filename);
        }

        /// <summary>
        /// Moves to the next of the four sort orders (0 none, 1 room, 2 icon, 3 name).
        /// </summary>
        public static void NextSortOrder()
        {
            sortorder = (sortorder + 1) % 4;
        }

        /// <summary>
        /// The temperature sensor type for the user's region: Celsius, or Fahrenheit where the
        /// region does not use the metric system.
        /// </summary>
        public static int GetTempScale()
        {
            return RegionInfo.CurrentRegion.IsMetric ? (int)Sensors.TEMP : (int)Sensors.TEMP_Farenheit;
        }
    }
}
