/*
 * Holds two enums for DALI work: discovery_state, a set of steps for finding gear on the bus, and
 * dali_cmd_number, a table of DALI command codes. The command table has two ranges. Values 0 to
 * 255 are command bytes that follow an address byte. Values 256 to 275 number the special
 * commands, which the standard sends in the address byte itself with no device address. Neither
 * enum holds logic.
 */
namespace be.cyladex.DaliConfigurator
{
    /// <summary>
    /// Values run from 0 to 10 in declaration order, with none set explicitly. DISCOVERY_IDLE is
    /// therefore 0, the value an unassigned field of this type holds, and inserting a member shifts
    /// every later value.
    /// </summary>
    public enum discovery_state
    {
        DISCOVERY_IDLE,
        DISCOVERY_START,
        DISCOVERY_TERMINATE,
        DISCOVERY_INITIALISE,
        DISCOVERY_RESET_DTR,
        DISCOVERY_STORE_DTR_AS_SHORT_ADDRESS,
        DISCOVERY_REMOVE_FROM_GROUP,
        DISCOVERY_SEARCH_ADDR,
        DISCOVERY_PROGRAM_SHORT_ADDRESS,
        DISCOVERY_GET_INFO,
        DISCOVERY_STOP
    }

    /*
     * The following DALI commands may be different to the original DALI
     * protocol, but they have all been taken from IEC 60929, either the
     * main part or Extended commands that were added with later revisions
     * of IEC 60929 (i.e. IEC 60929 2003 Appendix E).
     */

    enum dali_cmd_number
    {
        /// <summary>
        /// In the standard, a value below 256 is the second byte of a frame whose first byte
        /// selects a short address, a group or broadcast, with the selector bit set. Commands 0 to
        /// 31 act on the lamp output directly.
        /// </summary>
        DALI_CMD_OFF = 0,
        DALI_CMD_UP = 1,
        DALI_CMD_DOWN = 2,
        DALI_CMD_STEP_UP = 3,
        DALI_CMD_STEP_DOWN = 4,
        DALI_CMD_RECALL_MAX_LEVEL = 5,
        DALI_CMD_RECALL_MIN_LEVEL = 6,
        DALI_CMD_STEP_DOWN_AND_OFF = 7,
        DALI_CMD_ON_AND_STEP_UP = 8,
        DALI_CMD_ENABLE_DAPC_SEQUENCE = 9,
        DALI_CMD_RESERVED_10 = 10,
        DALI_CMD_RESERVED_11 = 11,
        DALI_CMD_RESERVED_12 = 12,
        DALI_CMD_RESERVED_13 = 13,
        DALI_CMD_RESERVED_14 = 14,
        DALI_CMD_RESERVED_15 = 15,
        /// <summary>
        /// Scene commands are a base plus the scene number: GO_TO_SCENE_5 is 16 + 5 = 21. The same
        /// offset holds for STORE_THE_DTR_AS_SCENE from 64, REMOVE_FROM_SCENE from 80 and
        /// QUERY_SCENE_LEVEL from 176.
        /// </summary>
        DALI_CMD_GO_TO_SCENE_0 = 16,
        DALI_CMD_GO_TO_SCENE_1 = 17,
        DALI_CMD_GO_TO_SCENE_2 = 18,
        DALI_CMD_GO_TO_SCENE_3 = 19,
        DALI_CMD_GO_TO_SCENE_4 = 20,
        DALI_CMD_GO_TO_SCENE_5 = 21,
        DALI_CMD_GO_TO_SCENE_6 = 22,
        DALI_CMD_GO_TO_SCENE_7 = 23,
        DALI_CMD_GO_TO_SCENE_8 = 24,
        DALI_CMD_GO_TO_SCENE_9 = 25,
        DALI_CMD_GO_TO_SCENE_10 = 26,
        DALI_CMD_GO_TO_SCENE_11 = 27,
        DALI_CMD_GO_TO_SCENE_12 = 28,
        DALI_CMD_GO_TO_SCENE_13 = 29,
        DALI_CMD_GO_TO_SCENE_14 = 30,
        DALI_CMD_GO_TO_SCENE_15 = 31,
        /// <summary>
        /// From RESET at 32 up to 129, the standard treats these as configuration commands that
        /// take effect only if the same frame is sent twice within 100 ms.
        /// </summary>
        DALI_CMD_RESET = 32,
        DALI_CMD_STORE_ACTUAL_LEVEL_IN_THE_DTR = 33,
        DALI_CMD_RESERVED_34 = 34,
        DALI_CMD_RESERVED_35 = 35,
        DALI_CMD_RESERVED_36 = 36,
        DALI_CMD_RESERVED_37 = 37,
        DALI_CMD_RESERVED_38 = 38,
        DALI_CMD_RESERVED_39 = 39,
        DALI_CMD_RESERVED_40 = 40,
        DALI_CMD_RESERVED_41 = 41,
        /// <summary>
        /// Each STORE_THE_DTR command copies whatever the data transfer register holds, so
        /// DATA_TRANSFER_REGISTER_DTR (257) has to load the value first. For example, loading 254
        /// and then sending 42 sets the max level to 254.
        /// </summary>
        DALI_CMD_STORE_THE_DTR_AS_MAX_LEVEL = 42,
        DALI_CMD_STORE_THE_DTR_AS_MIN_LEVEL = 43,
        DALI_CMD_STORE_THE_DTR_AS_SYSTEM_FAILURE_LEVEL = 44,
        DALI_CMD_STORE_THE_DTR_AS_POWER_ON_LEVEL = 45,
        DALI_CMD_STORE_THE_DTR_AS_FADE_TIME = 46,
        DALI_CMD_STORE_THE_DTR_AS_FADE_RATE = 47,
        DALI_CMD_RESERVED_48 = 48,
        DALI_CMD_RESERVED_49 = 49,
        DALI_CMD_RESERVED_50 = 50,
        DALI_CMD_RESERVED_51 = 51,
        DALI_CMD_RESERVED_52 = 52,
        DALI_CMD_RESERVED_53 = 53,
        DALI_CMD_RESERVED_54 = 54,
        DALI_CMD_RESERVED_55 = 55,
        DALI_CMD_RESERVED_56 = 56,
        DALI_CMD_RESERVED_57 = 57,
        DALI_CMD_RESERVED_58 = 58,
        DALI_CMD_RESERVED_59 = 59,
        DALI_CMD_RESERVED_60 = 60,
        DALI_CMD_RESERVED_61 = 61,
        DALI_CMD_RESERVED_62 = 62,
        DALI_CMD_RESERVED_63 = 63,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_0 = 64,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_1 = 65,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_2 = 66,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_3 = 67,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_4 = 68,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_5 = 69,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_6 = 70,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_7 = 71,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_8 = 72,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_9 = 73,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_10 = 74,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_11 = 75,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_12 = 76,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_13 = 77,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_14 = 78,
        DALI_CMD_STORE_THE_DTR_AS_SCENE_15 = 79,
        DALI_CMD_REMOVE_FROM_SCENE_0 = 80,
        DALI_CMD_REMOVE_FROM_SCENE_1 = 81,
        DALI_CMD_REMOVE_FROM_SCENE_2 = 82,
        DALI_CMD_REMOVE_FROM_SCENE_3 = 83,
        DALI_CMD_REMOVE_FROM_SCENE_4 = 84,
        DALI_CMD_REMOVE_FROM_SCENE_5 = 85,
        DALI_CMD_REMOVE_FROM_SCENE_6 = 86,
        DALI_CMD_REMOVE_FROM_SCENE_7 = 87,
        DALI_CMD_REMOVE_FROM_SCENE_8 = 88,
        DALI_CMD_REMOVE_FROM_SCENE_9 = 89,
        DALI_CMD_REMOVE_FROM_SCENE_10 = 90,
        DALI_CMD_REMOVE_FROM_SCENE_11 = 91,
        DALI_CMD_REMOVE_FROM_SCENE_12 = 92,
        DALI_CMD_REMOVE_FROM_SCENE_13 = 93,
        DALI_CMD_REMOVE_FROM_SCENE_14 = 94,
        DALI_CMD_REMOVE_FROM_SCENE_15 = 95,
        /// <summary>
        /// Groups follow the scene pattern: ADD_TO_GROUP_n is 96 + n and REMOVE_FROM_GROUP_n is 112
        /// + n, so group 3 gives 99 and 115.
        /// </summary>
        DALI_CMD_ADD_TO_GROUP_0 = 96,
        DALI_CMD_ADD_TO_GROUP_1 = 97,
        DALI_CMD_ADD_TO_GROUP_2 = 98,
        DALI_CMD_ADD_TO_GROUP_3 = 99,
        DALI_CMD_ADD_TO_GROUP_4 = 100,
        DALI_CMD_ADD_TO_GROUP_5 = 101,
        DALI_CMD_ADD_TO_GROUP_6 = 102,
        DALI_CMD_ADD_TO_GROUP_7 = 103,
        DALI_CMD_ADD_TO_GROUP_8 = 104,
        DALI_CMD_ADD_TO_GROUP_9 = 105,
        DALI_CMD_ADD_TO_GROUP_10 = 106,
        DALI_CMD_ADD_TO_GROUP_11 = 107,
        DALI_CMD_ADD_TO_GROUP_12 = 108,
        DALI_CMD_ADD_TO_GROUP_13 = 109,
        DALI_CMD_ADD_TO_GROUP_14 = 110,
        DALI_CMD_ADD_TO_GROUP_15 = 111,
        DALI_CMD_REMOVE_FROM_GROUP_0 = 112,
        DALI_CMD_REMOVE_FROM_GROUP_1 = 113,
        DALI_CMD_REMOVE_FROM_GROUP_2 = 114,
        DALI_CMD_REMOVE_FROM_GROUP_3 = 115,
        DALI_CMD_REMOVE_FROM_GROUP_4 = 116,
        DALI_CMD_REMOVE_FROM_GROUP_5 = 117,
        DALI_CMD_REMOVE_FROM_GROUP_6 = 118,
        DALI_CMD_REMOVE_FROM_GROUP_7 = 119,
        DALI_CMD_REMOVE_FROM_GROUP_8 = 120,
        DALI_CMD_REMOVE_FROM_GROUP_9 = 121,
        DALI_CMD_REMOVE_FROM_GROUP_10 = 122,
        DALI_CMD_REMOVE_FROM_GROUP_11 = 123,
        DALI_CMD_REMOVE_FROM_GROUP_12 = 124,
        DALI_CMD_REMOVE_FROM_GROUP_13 = 125,
        DALI_CMD_REMOVE_FROM_GROUP_14 = 126,
        DALI_CMD_REMOVE_FROM_GROUP_15 = 127,
        /// <summary>
        /// Takes the new short address from the DTR, so the DTR must be loaded before this command
        /// is sent.
        /// </summary>
        DALI_CMD_STORE_DTR_AS_SHORT_ADDRESS = 128,
        DALI_CMD_ENABLE_WRITE_MEMORY = 129,
        DALI_CMD_RESERVED_130 = 130,
        DALI_CMD_RESERVED_131 = 131,
        DALI_CMD_RESERVED_132 = 132,
        DALI_CMD_RESERVED_133 = 133,
        DALI_CMD_RESERVED_134 = 134,
        DALI_CMD_RESERVED_135 = 135,
        DALI_CMD_RESERVED_136 = 136,
        DALI_CMD_RESERVED_137 = 137,
        DALI_CMD_RESERVED_138 = 138,
        DALI_CMD_RESERVED_139 = 139,
        DALI_CMD_RESERVED_140 = 140,
        DALI_CMD_RESERVED_141 = 141,
        DALI_CMD_RESERVED_142 = 142,
        DALI_CMD_RESERVED_143 = 143,
        /// <summary>
        /// Queries from 144 to 196 expect a one-byte answer. For yes/no queries the standard treats
        /// no answer as no, so a missing reply can be a valid result and not only an error.
        /// </summary>
        DALI_CMD_QUERY_STATUS = 144,
        DALI_CMD_QUERY_CONTROL_GEAR = 145,
        DALI_CMD_QUERY_LAMP_FAILURE = 146,
        DALI_CMD_QUERY_LAMP_POWER_ON = 147,
        DALI_CMD_QUERY_LIMIT_ERROR = 148,
        DALI_CMD_QUERY_RESET_STATE = 149,
        DALI_CMD_QUERY_MISSING_SHORT_ADDRESS = 150,
        DALI_CMD_QUERY_VERSION_NUMBER = 151,
        DALI_CMD_QUERY_CONTENT_DTR = 152,
        DALI_CMD_QUERY_DEVICE_TYPE = 153,
        DALI_CMD_QUERY_PHYSICAL_MINIMUM_LEVEL = 154,
        DALI_CMD_QUERY_POWER_FAILURE = 155,
        DALI_CMD_QUERY_CONTENT_DTR1 = 156,
        DALI_CMD_QUERY_CONTENT_DTR2 = 157,
        DALI_CMD_RESERVED_158 = 158,
        DALI_CMD_RESERVED_159 = 159,
        DALI_CMD_QUERY_ACTUAL_LEVEL = 160,
        DALI_CMD_QUERY_MAX_LEVEL = 161,
        DALI_CMD_QUERY_MIN_LEVEL = 162,
        DALI_CMD_QUERY_POWER_ON_LEVEL = 163,
        DALI_CMD_QUERY_SYSTEM_FAILURE_LEVEL = 164,
        /// <summary>
        /// The reply packs the fade time in the upper four bits and the fade rate in the lower
        /// four, so 0x47 means fade time 4 and fade rate 7.
        /// </summary>
        DALI_CMD_QUERY_FADE_TIME_FADE_RATE = 165,
        DALI_CMD_RESERVED_166 = 166,
        DALI_CMD_RESERVED_167 = 167,
        DALI_CMD_RESERVED_168 = 168,
        DALI_CMD_RESERVED_169 = 169,
        DALI_CMD_RESERVED_170 = 170,
        DALI_CMD_RESERVED_171 = 171,
        DALI_CMD_RESERVED_172 = 172,
        DALI_CMD_RESERVED_173 = 173,
        DALI_CMD_RESERVED_174 = 174,
        DALI_CMD_RESERVED_175 = 175,
        DALI_CMD_QUERY_SCENE_LEVEL_0 = 176,
        DALI_CMD_QUERY_SCENE_LEVEL_1 = 177,
        DALI_CMD_QUERY_SCENE_LEVEL_2 = 178,
        DALI_CMD_QUERY_SCENE_LEVEL_3 = 179,
        DALI_CMD_QUERY_SCENE_LEVEL_4 = 180,
        DALI_CMD_QUERY_SCENE_LEVEL_5 = 181,
        DALI_CMD_QUERY_SCENE_LEVEL_6 = 182,
        DALI_CMD_QUERY_SCENE_LEVEL_7 = 183,
        DALI_CMD_QUERY_SCENE_LEVEL_8 = 184,
        DALI_CMD_QUERY_SCENE_LEVEL_9 = 185,
        DALI_CMD_QUERY_SCENE_LEVEL_10 = 186,
        DALI_CMD_QUERY_SCENE_LEVEL_11 = 187,
        DALI_CMD_QUERY_SCENE_LEVEL_12 = 188,
        DALI_CMD_QUERY_SCENE_LEVEL_13 = 189,
        DALI_CMD_QUERY_SCENE_LEVEL_14 = 190,
        DALI_CMD_QUERY_SCENE_LEVEL_15 = 191,
        /// <summary>
        /// Each query returns an 8-bit mask with one bit per group. A reply of 0x05 from
        /// QUERY_GROUPS_0_7 means groups 0 and 2, and the same reply from QUERY_GROUPS_8_15 means
        /// groups 8 and 10.
        /// </summary>
        DALI_CMD_QUERY_GROUPS_0_7 = 192,
        DALI_CMD_QUERY_GROUPS_8_15 = 193,
        /// <summary>
        /// The three queries return the high, middle and low bytes of the 24-bit random address. H
        /// 0x12, M 0x34 and L 0x56 combine to 0x123456.
        /// </summary>
        DALI_CMD_QUERY_RANDOM_ADDRESS_H = 194,
        DALI_CMD_QUERY_RANDOM_ADDRESS_M = 195,
        DALI_CMD_QUERY_RANDOM_ADDRESS_L = 196,
        /// <summary>
        /// Reads the memory bank chosen by DTR1 at the location held in DTR. Per the standard it
        /// then increments DTR, so repeated reads walk through a bank.
        /// </summary>
        DALI_CMD_READ_MEMORY_LOCATION = 197,
        DALI_CMD_RESERVED_198 = 198,
        DALI_CMD_RESERVED_199 = 199,
        DALI_CMD_RESERVED_200 = 200,
        DALI_CMD_RESERVED_201 = 201,
        DALI_CMD_RESERVED_202 = 202,
        DALI_CMD_RESERVED_203 = 203,
        DALI_CMD_RESERVED_204 = 204,
        DALI_CMD_RESERVED_205 = 205,
        DALI_CMD_RESERVED_206 = 206,
        DALI_CMD_RESERVED_207 = 207,
        DALI_CMD_RESERVED_208 = 208,
        DALI_CMD_RESERVED_209 = 209,
        DALI_CMD_RESERVED_210 = 210,
        DALI_CMD_RESERVED_211 = 211,
        DALI_CMD_RESERVED_212 = 212,
        DALI_CMD_RESERVED_213 = 213,
        DALI_CMD_RESERVED_214 = 214,
        DALI_CMD_RESERVED_215 = 215,
        DALI_CMD_RESERVED_216 = 216,
        DALI_CMD_RESERVED_217 = 217,
        DALI_CMD_RESERVED_218 = 218,
        DALI_CMD_RESERVED_219 = 219,
        DALI_CMD_RESERVED_220 = 220,
        DALI_CMD_RESERVED_221 = 221,
        DALI_CMD_RESERVED_222 = 222,
        DALI_CMD_RESERVED_223 = 223,
        /// <summary>
        /// The meaning of 224 to 254 depends on the device type. ENABLE_DEVICE_TYPE_X (272), sent
        /// with the type in its data byte just before the command, selects that type.
        /// </summary>
        DALI_CMD_APP_EXTENDED_224 = 224,
        DALI_CMD_APP_EXTENDED_225 = 225,
        DALI_CMD_APP_EXTENDED_226 = 226,
        DALI_CMD_APP_EXTENDED_227 = 227,
        DALI_CMD_APP_EXTENDED_228 = 228,
        DALI_CMD_APP_EXTENDED_229 = 229,
        DALI_CMD_APP_EXTENDED_230 = 230,
        DALI_CMD_APP_EXTENDED_231 = 231,
        DALI_CMD_APP_EXTENDED_232 = 232,
        DALI_CMD_APP_EXTENDED_233 = 233,
        DALI_CMD_APP_EXTENDED_234 = 234,
        DALI_CMD_APP_EXTENDED_235 = 235,
        DALI_CMD_APP_EXTENDED_236 = 236,
        DALI_CMD_APP_EXTENDED_237 = 237,
        DALI_CMD_APP_EXTENDED_238 = 238,
        DALI_CMD_APP_EXTENDED_239 = 239,
        DALI_CMD_APP_EXTENDED_240 = 240,
        DALI_CMD_APP_EXTENDED_241 = 241,
        DALI_CMD_APP_EXTENDED_242 = 242,
        DALI_CMD_APP_EXTENDED_243 = 243,
        DALI_CMD_APP_EXTENDED_244 = 244,
        DALI_CMD_APP_EXTENDED_245 = 245,
        DALI_CMD_APP_EXTENDED_246 = 246,
        DALI_CMD_APP_EXTENDED_247 = 247,
        DALI_CMD_APP_EXTENDED_248 = 248,
        DALI_CMD_APP_EXTENDED_249 = 249,
        DALI_CMD_APP_EXTENDED_250 = 250,
        DALI_CMD_APP_EXTENDED_251 = 251,
        DALI_CMD_APP_EXTENDED_252 = 252,
        DALI_CMD_APP_EXTENDED_253 = 253,
        DALI_CMD_APP_EXTENDED_254 = 254,
        DALI_CMD_QUERY_EXTENDED_VERSION_NUM = 255,
        /// <summary>
        /// Values from 256 up do not fit in a byte. An unchecked runtime cast to byte keeps only
        /// the low 8 bits, so 256 becomes 0, the OFF code. These values count the standard's
        /// special-command address bytes in steps of two from 0xA1: TERMINATE 256 is 0xA1,
        /// INITIALISE 258 is 0xA5 and PROGRAM_SHORT_ADDRESS 267 is 0xB7. Reserved 262, 263 and 271
        /// fill the gaps.
        /// </summary>
        DALI_CMD_TERMINATE = 256,
        DALI_CMD_DATA_TRANSFER_REGISTER_DTR = 257,
        /// <summary>
        /// In the standard's address search, INITIALISE and RANDOMISE come first, then
        /// SEARCH_ADDR_H/M/L load a search address. COMPARE draws a reply from any device whose
        /// random address is at or below it, and WITHDRAW drops the matched device from later
        /// compares.
        /// </summary>
        DALI_CMD_INITIALISE = 258,
        DALI_CMD_RANDOMISE = 259,
        DALI_CMD_COMPARE = 260,
        DALI_CMD_WITHDRAW = 261,
        DALI_CMD_RESERVED_262 = 262,
        DALI_CMD_RESERVED_263 = 263,
        DALI_CMD_SEARCH_ADDR_H = 264,
        DALI_CMD_SEARCH_ADDR_M = 265,
        DALI_CMD_SEARCH_ADDR_L = 266,
        DALI_CMD_PROGRAM_SHORT_ADDRESS = 267,
        DALI_CMD_VERIFY_SHORT_ADDRESS = 268,
        DALI_CMD_QUERY_SHORT_ADDRESS = 269,
        DALI_CMD_PHYSICAL_SELECTION = 270,
        DALI_CMD_RESERVED_271 = 271,
        DALI_CMD_ENABLE_DEVICE_TYPE_X = 272,
        DALI_CMD_DATA_TRANSFER_REGISTER_1 = 273,
        DALI_CMD_DATA_TRANSFER_REGISTER_2 = 274,
        DALI_CMD_WRITE_MEMORY_LOCATION = 275,
        /// <summary>
        /// 999 lies outside both ranges (0 to 275), so it matches no real command.
        /// </summary>
        DALI_CMD_NO_COMMAND = 999
    }
}
