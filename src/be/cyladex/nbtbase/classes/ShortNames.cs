/*
 * Builds lookup tables of display names once per instance. Menus maps menu codes to strings read
 * from the ProsoftNames resources, while FncShort and IntShort hold fixed abbreviations indexed by
 * function number and by interface type number. The constructor fills all three, and callers then
 * read the public fields directly. Resource strings are read in the current UI culture at
 * construction time, so a later culture change needs a new instance. Slots that no line assigns
 * stay null, and several codes share one abbreviation.
 */
using System;

using System.Collections.Generic;
using System.Text;
using System.Resources;
using System.Reflection;

using System.Data;

namespace be.cyladex.nbtbase.classes
{
    public class ShortNames
    {
        /// <summary>
        /// Resource manager for the ProsoftNames base name in the resources assembly; only the
        /// constructor uses it.
        /// </summary>
        private ResourceManager Rsm;
        /// <summary>
        /// Keyed by menu code. Reading a code that has no entry through the indexer throws
        /// KeyNotFoundException, and a resource key that is missing stores a null value rather than
        /// failing.
        /// </summary>
        public Dictionary<Int32, String> Menus;
        /// <summary>
        /// Indexed by function number 0 to 255. Reading past the end throws
        /// IndexOutOfRangeException, and unassigned numbers return null.
        /// </summary>
        public String[] FncShort = new String[256];
        /// <summary>
        /// Indexed by interface type number 0 to 499, so codes above 255, such as 260 and 264, fit
        /// here.
        /// </summary>
        public String[] IntShort = new String[500];

        public ShortNames()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            Assembly assemblyCal = Assembly.GetCallingAssembly();
            Assembly assemblyEnt = Assembly.GetEntryAssembly();
            Assembly assemblyR = typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly;
            // The base name must match the embedded resource's full name; if it does not, each
            // GetString call below throws MissingManifestResourceException.
            Rsm = new ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            Menus = new Dictionary<int, string>();
            // Dictionary.Add throws on a repeated key, so each menu code may appear only once in
            // this list; the codes are neither in order nor contiguous.
            Menus.Add(3, Rsm.GetString("MENU"));
            Menus.Add(1, Rsm.GetString("UP"));
            Menus.Add(2, Rsm.GetString("DOWN"));
            Menus.Add(4, Rsm.GetString("ZONE_ON_OFF"));
            Menus.Add(5, Rsm.GetString("SYSTEM_MODE"));
            Menus.Add(6, Rsm.GetString("SPEED_MODE"));
            Menus.Add(7, Rsm.GetString("PRESET_DAY"));
            Menus.Add(8, Rsm.GetString("PRESET_NIGHT"));
            Menus.Add(9, Rsm.GetString("PRESET_STANDBY"));
            Menus.Add(11, Rsm.GetString("MENU_Struct"));
            Menus.Add(77, Rsm.GetString("AUD_MUTE"));
            Menus.Add(88, Rsm.GetString("AUD_NEXT"));
            Menus.Add(34, Rsm.GetString("AUD_ONOFF"));
            Menus.Add(89, Rsm.GetString("AUD_PREV"));
            Menus.Add(13, Rsm.GetString("AUD_SRC_DOWN"));
            Menus.Add(12, Rsm.GetString("AUD_SRC_UP"));
            Menus.Add(33, Rsm.GetString("AUD_VOL_DOWN"));
            Menus.Add(32, Rsm.GetString("AUD_VOL_UP"));
            Menus.Add(17, Rsm.GetString("AUD_ZONE_DOWN"));
            Menus.Add(16, Rsm.GetString("AUD_ZONE_UP"));
            Menus.Add(52, Rsm.GetString("SENS_MODE_DOWN"));
            Menus.Add(30, Rsm.GetString("SENS_MODE_UP"));
            Menus.Add(104, Rsm.GetString("SENS_ONOFF"));
            Menus.Add(50, Rsm.GetString("SENS_PRESET_DOWN"));
            Menus.Add(64, Rsm.GetString("SENS_PRESET_UP"));
            Menus.Add(22, Rsm.GetString("SENS_TARGET_DOWN"));
            Menus.Add(21, Rsm.GetString("SENS_TARGET_UP"));
            Menus.Add(54, Rsm.GetString("SENS_ZONE_DOWN"));
            Menus.Add(53, Rsm.GetString("SENS_ZONE_UP"));
            Menus.Add(55, Rsm.GetString("SENS_SPEED_DOWN"));
            Menus.Add(31, Rsm.GetString("SENS_SPEED_UP"));
            Menus.Add(120, Rsm.GetString("SENS_MENU"));
            // AUD_PRESET0 to AUD_PRESET9 take consecutive codes 78 to 87, so preset n is code 78 +
            // n.
            Menus.Add(78, Rsm.GetString("AUD_PRESET0"));
            Menus.Add(79, Rsm.GetString("AUD_PRESET1"));
            Menus.Add(80, Rsm.GetString("AUD_PRESET2"));
            Menus.Add(81, Rsm.GetString("AUD_PRESET3"));
            Menus.Add(82, Rsm.GetString("AUD_PRESET4"));
            Menus.Add(83, Rsm.GetString("AUD_PRESET5"));
            Menus.Add(84, Rsm.GetString("AUD_PRESET6"));
            Menus.Add(85, Rsm.GetString("AUD_PRESET7"));
            Menus.Add(86, Rsm.GetString("AUD_PRESET8"));
            Menus.Add(87, Rsm.GetString("AUD_PRESET9"));


            // Assignments are out of numeric order. An index written twice keeps its last value,
            // so adding a line for an existing number replaces the earlier text.
            FncShort[0] = "NO";
            FncShort[1] = "REL";
            FncShort[2] = "DIM";
            FncShort[3] = "PRS";
            FncShort[23] = "CAL";
            FncShort[4] = "IFE";
            FncShort[54] = "MSG";
            FncShort[5] = "TMD";
            FncShort[6] = "MTR";
            FncShort[55] = "U/D";
            FncShort[7] = "FAN";
            FncShort[8] = "LMD";
            FncShort[13] = "DMG";
            FncShort[9] = "TLM";
            FncShort[10] = "GMD";
            FncShort[11] = "TRA";
            FncShort[12] = "MOD";
            FncShort[51] = "BZR";
            FncShort[52] = "KEY";
            FncShort[14] = "REG";
            FncShort[15] = "FLG";
            FncShort[19] = "CSF";
            FncShort[22] = "FCU";
            FncShort[118] = "STP";
            FncShort[27] = "ACL";
            FncShort[20] = "SEN";
            FncShort[30] = "LCD";
            // Function numbers 35, 43, 45 to 49 and 66 all share AUD, so the abbreviation alone
            // cannot tell them apart.
            FncShort[35] = "AUD";
            FncShort[43] = "AUD";
            FncShort[45] = "AUD";
            FncShort[46] = "AUD";
            FncShort[47] = "AUD";
            FncShort[48] = "AUD";
            FncShort[49] = "AUD";
            FncShort[40] = "MTG";
            FncShort[42] = "TWG";
            FncShort[41] = "RGG";
            FncShort[60] = "CON";
            FncShort[53] = "SER";
            FncShort[65] = "TMP";
            FncShort[66] = "AUD";
            FncShort[61] = "SEC";
            FncShort[189] = "SEC";
            // RM and LD are padded with a trailing space to three characters, but TC, DoIP and P1
            // in these tables are not, so the strings do not all have the same length.
            FncShort[101] = "RM ";
            FncShort[152] = "SEC";
            FncShort[102] = "LD ";
            FncShort[103] = "MOT";
            FncShort[217] = "RGB";
            FncShort[220] = "TC";
            FncShort[25] = "CLC";
            FncShort[26] = "CTC";
            // Function numbers 110 to 117 all map to INP.
            FncShort[110] = "INP";
            FncShort[111] = "INP";
            FncShort[112] = "INP";
            FncShort[113] = "INP";
            FncShort[114] = "INP";
            FncShort[115] = "INP";
            FncShort[116] = "INP";
            FncShort[117] = "INP";
            FncShort[216] = "DoIP";
            FncShort[218] = "CAM";


            // IntShort follows the same last-write rule: 59 is set twice, both times to IRC.
            // Numbers never assigned, such as 3 and 7, stay null, so callers must handle null
            // before using the text.
            IntShort[1] = "REM";
            IntShort[2] = "TT2";
            IntShort[4] = "TT4";
            IntShort[5] = "LCD";
            IntShort[6] = "ITA";
            IntShort[8] = "TT8";
            IntShort[260] = "OPU";
            IntShort[207] = "ADC";

            // Reg
            IntShort[61] = "AUR";
            IntShort[50] = "AUR";
            IntShort[53] = "AUR";
            IntShort[47] = "AUR";
            IntShort[48] = "AUR";
            IntShort[62] = "AUR";
            IntShort[51] = "AUR";
            IntShort[52] = "AUR";
            IntShort[64] = "CEI";
            IntShort[54] = "AUR";
            IntShort[81] = "AUR";
            IntShort[82] = "AUR";
            // Studios
            IntShort[9] = "DIG";
            IntShort[10] = "DIG";
            IntShort[34] = "DIG";
            IntShort[244] = "COO";
            IntShort[220] = "CO0";
            IntShort[245] = "CFB";
            IntShort[221] = "CFB";
            IntShort[11] = "ANA";
            IntShort[12] = "ANA";
            IntShort[247] = "ANA";
            IntShort[59] = "IRC";
            IntShort[246] = "UAN";
            IntShort[258] = "ANA";
            IntShort[13] = "TEL";
            IntShort[14] = "PX6";
            IntShort[15] = "RC5";
            IntShort[16] = "INT";
            IntShort[17] = "SIN";
            IntShort[18] = "SIN";
            IntShort[19] = "SIN";
            IntShort[20] = "SIN";
            IntShort[21] = "SIN";
            IntShort[58] = "SIN";
            IntShort[55] = "SIN";
            IntShort[56] = "SIN";
            IntShort[57] = "SIN";
            IntShort[22] = "BEO";
            IntShort[23] = "B&O";
            IntShort[24] = "GAL";
            IntShort[25] = "CHR";
            IntShort[26] = "VFD";
            IntShort[27] = "BOS";
            IntShort[28] = "BOS";
            IntShort[29] = "SCR";
            IntShort[30] = "D16";
            IntShort[31] = "D16";
            IntShort[63] = "D16";
            IntShort[264] = "P1";

            // Motors
            IntShort[101] = "SOU";
            IntShort[102] = "SOU";
            IntShort[103] = "SOU";
            IntShort[104] = "SOU";
            IntShort[105] = "SOU";
            IntShort[111] = "RNO";
            IntShort[112] = "RCO";
            IntShort[113] = "SSR";
            IntShort[114] = "SSD";

            // ROB covers seven codes, including 243 and 248, which lie outside the 151 to 159 run.
            IntShort[151] = "ROB";
            IntShort[159] = "ROB";
            IntShort[152] = "ROB";
            IntShort[153] = "ROB";
            IntShort[248] = "ROB";
            IntShort[243] = "ROB";
            IntShort[154] = "ROB";


            IntShort[249] = "TLR";
            IntShort[259] = "TLD";
            IntShort[201] = "MOB";
            IntShort[206] = "MOB";
            IntShort[202] = "MDC";

            // DIMS
            IntShort[131] = "DIM";
            IntShort[251] = "DOB";
            IntShort[204] = "DOB";
            IntShort[155] = "PWM";
            IntShort[157] = "PWM";
            IntShort[156] = "FET";
            IntShort[158] = "FET";

            IntShort[261] = "VOI";
            IntShort[250] = "TLD";

            // Relais
            IntShort[140] = "DTR";
            // GLD
            IntShort[32] = "SCR";
            IntShort[35] = "CHR";
            IntShort[36] = "AUD";
            IntShort[46] = "AUD";
            IntShort[59] = "IRC";
            IntShort[60] = "IRC";
            IntShort[240] = "AUD";
            IntShort[37] = "XAN";
            IntShort[38] = "LAT";
            IntShort[39] = "LAT";
            // CEI
            IntShort[33] = "TVI";
            IntShort[40] = "BOS";
            IntShort[41] = "BOS";
            IntShort[43] = "LCD";
            IntShort[44] = "LCD";
            IntShort[42] = "AIR";
            IntShort[241] = "MOD";
            //CEI III
            IntShort[252] = "DIM";
            IntShort[106] = "DIM";
            IntShort[253] = "DMX";
            IntShort[45] = "DAI";
            IntShort[49] = "MIT";
            IntShort[256] = "AIR";
            IntShort[242] = "DDD";
            IntShort[239] = "DDD";

            //DOB
            IntShort[203] = "CSF";
            IntShort[205] = "FCU";
        }
    }
}
