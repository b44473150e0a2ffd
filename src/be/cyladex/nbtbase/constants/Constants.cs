/*
 * Defines the int-backed enums the rest of the code uses for device registers, limits, output
 * levels, sensor kinds, interface kinds, infrared actions and icons, with no logic or state of its
 * own. Many enums end in a block of aliases that either reuse an existing member's value or add a
 * new number, so one number often carries several names. Enum.ToString or Enum.GetName on a shared
 * value may return any of its names, and a comparison by value matches every alias at once. Only
 * the first fifteen Icons members carry a resource attribute.
 */
using System.Net;

using be.cyladex.nbtbase.Attributes;

namespace be.cyladex.nbtbase.constants
{
	/// <summary>
	/// Register numbers start at 1, so no member is 0, which is what default(ServusReg) and an
	/// unset field hold.
	/// </summary>
	public enum ServusReg : int
	{
		/// <summary>
		/// wachttijd voor deurmicrofoon
		/// </summary>
		CAPTUREDELAY = 1,
		/// <summary>
		/// ringvolume
		/// </summary>
		RINGVOLUME = 2,
		/// <summary>
		/// minimum aantal ringtonen
		/// </summary>  
		MINRINGS = 3,
		/// <summary>
		/// gebruikerringtoon
		/// </summary>
		RINGSOUND = 4,
		/// <summary>
		/// volume van de tuner
		/// </summary>
		TUNERSOUND = 5,
		/// <summary>
		/// MENUNAMES and MENUNAMES_LASTREG bound a block of 511 − 256 + 1 = 256 registers; only the
		/// two ends have names, so a value in between such as 300 cast to ServusReg prints as the
		/// plain number.
		/// </summary>
		MENUNAMES = 256,
		MENUNAMES_LASTREG = 511
	}

	/// <summary>
	/// The values are single bits (1, 2, 4) and can be ORed, but the enum has no Flags attribute,
	/// so NOTVIS | READONLY = 5 prints as "5" rather than as member names.
	/// </summary>
	public enum ServusConst : int
	{

		NOTVIS = 1,
		PASSWD = 2,
		READONLY = 4
	}
	/// <summary>
	/// Values start at 0, so default(Services) is SERVICE_RESET_TIMER.
	/// </summary>
	public enum Services : int
	{
		SERVICE_RESET_TIMER = 0,
		SERVICE_TIMER_ON_OFF = 1,
		SERVICE_NO_ACTION = 2,
		SERVICE_CARDSOFT_LOG = 3
	}

	/// <summary>
	/// Upper bounds on object counts; being an enum they need a cast before arithmetic, e.g.
	/// (int)Micros.max_nc gives 251. Several members share a number (max_relais, max_dimmers and
	/// max_busmotors are all 504), so ToString on that value returns only one of them.
	/// </summary>
	public enum Micros : int
	{
		max_nc = 251,
		max_audiozones = 50,
		max_transfncs = 250,
		max_timedfncs = 250,
		max_ifelsefncs = 500,
		max_fanfncs = 250,
		max_motorfncs = 250,
		max_ventfncs = 250,
		max_localmoods = 500,
		max_timedlmoods = 50,
		max_generalmoods = 50,
		max_relais = 504,
		max_dimmers = 504,
		max_sensors = 50,
		max_conditions = 500,
		max_messages = 500,
		max_busmotors = 504,
		max_procesfncs = 250,
		max_flags = 500,
		max_seczones = 511,
		max_clocks = 500
	}
	/// <summary>
	/// PROJECT is 0, so an unset SYSTEMS field reads as PROJECT.
	/// </summary>
	public enum SYSTEMS : int
	{
		PROJECT = 0,
		COMPACT = 1,
		EDUCATIONAL = 2,
		MICROS = 3,
		SENIOR = 4,
		NANOS = 5,
		PICOS = 6
	}

	/// <summary>
	/// OFF is 0, ON is 0xFF = 255, LEVEL100 is 0x64 = 100, TOGGLE is 0x67 = 103 and the motor
	/// values 0xC8 to 0xCB are 200 to 203, all above 100; TRIGGER 1 and UNCOUPLED 3 fall inside 0
	/// to 100 and share those numbers with ordinary levels.
	/// </summary>
	public enum Levels : int
	{
		ON = 0xFF,
		OFF = 0,
		UNCOUPLED = 3,
		LEVEL100 = 0x64,
		TOGGLE = 0x67,
		MOTOR_DOWN_DOWN = 0xC8,
		MOTOR_UP_DOWN = 0xC9,
		MOTOR_LIMIT_SWITCH_ZERO = 0xCA,
		MOTOR_LIMIT_SWITCH_HUNDRED = 0xCB,
		TRIGGER = 1,
		// Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
		LVL0 = OFF,
		/// <summary>
		/// LVL0 and LVL100 equal OFF (0) and LEVEL100 (100), so ToString on either value may return
		/// either name.
		/// </summary>
		LVL100 = LEVEL100
	}
	/// <summary>
	/// Values are neither in numeric order nor in one base: AUDIOSRC1_FM to AUDIOSRC5_DVD run 0x26
	/// to 0x2A (38 to 42), then AUDIOSRC6_VID to AUDIOSRC8_AUX jump to 0x47 to 0x49 (71 to 73), as
	/// the trailing decimal comments give.
	/// </summary>
	public enum IR_Cookie_Actions : int
	{
		AUD_SRC_UP = 0x0C,
		AUD_SRC_DOWN = 0x0D,
		AUD_ZONE_UP = 0x10,
		AUD_ZONE_DOWN = 0x11,
		AUD_EXTRA1 = 0x12,
		AUD_EXTRA2 = 0x13,
		AUD_EXTRA3 = 0x14,
		AUD_EXTRA4 = 0x15,
		AUD_EXTRA5 = 0x16,
		AUD_EXTRA6 = 0x17,
		AUD_EXTRA7 = 0x18,
		AUD_EXTRA8 = 0x19,
		AUD_EXTRA9 = 0x1A,
		AUD_EXTRA10 = 0x1B,
		/// <summary>
		/// AUD_NEXT 0x58 = 88 and AUD_PREV 89 continue directly after AUDIOKEY9, 0x57 = 87, listed
		/// further down.
		/// </summary>
		AUD_NEXT = 0x58,
		AUD_PREV = 0x59,
		AUDIOUP = 0x20,
		AUDIODOWN = 0x21,
		AUDIOSWITCH = 0x22,
		AUDIOLAUX = 0x23,
		AUDIOON = 0x24,
		AUDIOOFF = 0x25,
		AUDIOSRC1_FM = 0x26,
		AUDIOSRC2_CD = 0x27,
		AUDIOSRC3_HDD = 0x28,
		AUDIOSRC4_MP3 = 0x29,
		AUDIOSRC5_DVD = 0x2A,
		AUDIOSRC6_VID = 0x47, //'71
		AUDIOSRC7_SAT = 0x48, //'72
		AUDIOSRC8_AUX = 0x49, //'73
		AUDIOLVIDEO = 0x2B,
		AUDIOKEY = 0x2C,
		AUDIOLON = 0x2D,
		AUDIOLOFF = 0x2E,
		AUDIOLFM = 0x2F,
		AUDIOLCD = 0x30,
		AUDIOLTAPE = 0x31,
		AUDIOLSRC6 = 0x4A, //'74
		AUDIOLSRC7 = 0x4B, //'75
		AUDIOLSRC8 = 0x4C, //'76
		AUDIOMUTE = 0x4d, //'77
		AUDIOKEY0 = 0x4e, //'78
		AUDIOKEY1 = 0x4f, //'79
		AUDIOKEY2 = 0x50, //'80
		AUDIOKEY3 = 0x51, //'81
		AUDIOKEY4 = 0x52, //'82
		AUDIOKEY5 = 0x53, //'83
		AUDIOKEY6 = 0x54, //'84
		AUDIOKEY7 = 0x55, //'85
		AUDIOKEY8 = 0x56, //'86
		AUDIOKEY9 = 0x57, //'87
		AUDIO_DETAILS = 0x33,
		AUDIOSRC_PLAYNEXT = 0x34,
		AUDIOSRC_PLAY = 0x35,
		AUDIOVOL_UPSTART = 0x36,
		AUDIOVOL_UPSTOP = 0x37,
		AUDIOVOL_DOWNSTART = 0x38,
		AUDIOVOL_DOWNSTOP = 0x39,
		AUDIOSRC_STOP = 0x3a,
		/// <summary>
		/// These are written in decimal and carry on from AUDIOSRC_STOP, 0x3a = 58, so
		/// AUDIO_VOL_SET to AUDIO_SHUFFLE_TOGGLE run 59 to 66.
		/// </summary>
		AUDIO_VOL_SET = 59,
		AUDIO_LINK_ZONE = 60,
		AUDIO_REPEAT_ON = 61,
		AUDIO_REPEAT_OFF = 62,
		AUDIO_REPEAT_TOGGLE = 63,
		AUDIO_SHUFFLE_ON = 64,
		AUDIO_SHUFFLE_OFF = 65,
		AUDIO_SHUFFLE_TOGGLE = 66,
		/// <summary>
		/// The HVAC actions leave the byte range: HVAC_OFF 0x1F4 = 500, HVAC_DRY 501,
		/// HVAC_VENT_SPEED1 502, then HVAC_HEAT_START 0x1FE = 510, HVAC_COOL_START 0x23E = 574 and
		/// HVAC_EXTRA0 0x29E = 670, none of which fits in a byte.
		/// </summary>
		HVAC_OFF = 0x1F4,
		HVAC_DRY = 0x1F5,
		HVAC_VENT_SPEED1 = 0x1F6,
		HVAC_HEAT_START = 0x1FE,
		HVAC_COOL_START = 0x23E,
		HVAC_EXTRA0 = 0x29E

	}
	/// <summary>
	/// Values 0 to 5 with no gaps, so default(Signals) is V0_5.
	/// </summary>
	public enum Signals : int
	{
		V0_5 = 0,
		V0_10 = 1,
		mA0_20 = 2,
		mA4_20 = 3,
		Pulse_UP = 4,
		Pulse_DOWN = 5

	}

	/// <summary>
	/// Holds several separate groups (sensor kinds, limits, error codes, time bases, HVAC modes,
	/// Modbus brands) whose numbers overlap: 0 is NO, MODE_HEAT and MODBUS_UNDEFINED, and 1 is
	/// TEMP, TIMEBASE_SEC, MODE_COOL and MODBUS_DAIKIN. The field holding a value decides its
	/// group, and ToString may return a name from another group.
	/// </summary>
	public enum Sensors : int
	{
		NO = 0,
		TEMP = 1,
		TEMP_KELVIN = 111,
		PT100 = 12,
		VOCHT = 2,
		DARK = 3,
		DIM = 4,
		SUN = 5,
		AIRZ = 6,
		ANALOG = 7,
		PULSE = 8,
		POWER = 9,
		SUNANALOG = 11,
		IPSensor = 0x65,
		WIND = 0x66,
		TEMP_Farenheit = 0x67,
		Modbus = 0x68,
		UnderFloor = 0x69,
		IR_COOKIE = 0x6A,
		VOC_Sensor = 0x6B,

		/// <summary>
		/// MAX_SENS 0x7F00 = 32512 and MAX_PULSE 0x7EF4 = 32500 both sit below the error codes,
		/// which run from 0x7FF0 = 32752 to 0x7FFF = 32767, the largest signed 16-bit value.
		/// </summary>
		MAX_TEMP = 0x3F0F,
		MAX_SENSANA = 0x3FF,
		MAX_SENS = 0x7F00,
		MAX_PULSE = 0x7EF4,
		MAX_LIGHT = 0xC8,
		MAX_HUM = 100,

		ERROR_SENS_NODATA = 0x7FFF,
		ERROR_SENS_NOSENS = 0x7FFE,         //'32766
		ERROR_SENS_ERROR = 0x7FFD,
		ERROR_SENS_NOPOWER = 0x7FFC,
		ERROR_SENS_NOMESS = 0x7FFB,
		ERROR_SENS_NOLOOP = 0x7FFA,
		ERROR_SENS_NOSLAVE = 0x7FF9,         //'32761
		ERROR_SENS_VERSION = 0x7FF0,

		/// <summary>
		/// TIMEBASE_SEC to TIMEBASE_24H (1 to 5) reuse the numbers of TEMP, VOCHT, DARK, DIM and
		/// SUN.
		/// </summary>
		TIMEBASE_SEC = 1,
		TIMEBASE_MIN = 2,
		TIMEBASE_UUR = 3,
		TIMEBASE_DAG = 4,
		TIMEBASE_24H = 5,

		MODE_HEAT = 0,
		MODE_COOL = 1,
		MODE_VENT = 2,
		MODE_DRY = 3,

		MODBUS_UNDEFINED = 0,
		MODBUS_DAIKIN = 1,
		MODBUS_SANYO = 2,
		MODBUS_Toshiba = 3,
		MODBUS_Fujitsu = 4,
		MODBUS_MitsuElectric = 5,
		MODBUS_MitsuHeavy = 6,
		MODBUS_LG = 7,
		MODBUS_Hitachi = 8,
		MODBUS_Panasonic = 9,
		MODBUS_GREE = 10,
		MODBUS_Samsung = 11,
		// Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
		Airzone = AIRZ,
		/// <summary>
		/// BUS_SENSOR 202 and ColorLight 203 are new numbers, while DALI_TEMPERATURE and the other
		/// 327xx values start above 0x7FFF, past every error code and past what a signed 16-bit
		/// field can hold.
		/// </summary>
		BUS_SENSOR = 202,
		COOL = MODE_COOL,
		ColorLight = 203,
		DALI_TEMPERATURE = 32769,
		DEHUMIDIFY = MODE_DRY,
		FAN = MODE_VENT,
		HEAT = MODE_HEAT,
		HUMIDITY = VOCHT,
		HUMIDITY_SENSOR = VOCHT,
		INPUT_INTERFACE = ANALOG,
		/// <summary>
		/// The INPUT_INTERFACE aliases reuse ANALOG 7, POWER 9, PULSE 8 and VOC_Sensor 0x6B = 107,
		/// with DECREM on POWER and INCREM on PULSE.
		/// </summary>
		INPUT_INTERFACE_DECREM = POWER,
		INPUT_INTERFACE_INCREM = PULSE,
		INPUT_INTERFACE_WITH_MEM = VOC_Sensor,
		/// <summary>
		/// IRCookie equals Modbus 0x68 = 104 and IRCookieSens equals IPSensor 0x65 = 101; IR_COOKIE
		/// 0x6A = 106 is reached through IRCookie_For_GUI and IR_COOKIE_HUMIDITY.
		/// </summary>
		IRCookie = Modbus,
		IRCookieSens = IPSensor,
		IRCookie_For_GUI = IR_COOKIE,
		IRSOLAR_TEMPERATURE = 32773,
		IRWALL_TEMPERATURE = 32774,
		IR_COOKIE_HUMIDITY = IR_COOKIE,
		IR_TEMPERATURE = 32776,
		Infra_Rood_1 = 32777,
		LIGHT_SENSOR = DARK,
		LIGHT_SENSOR_NORMAL = DIM,
		MODBUS = Modbus,
		MySenso_PIR = 32778,
		Switch = 32779,
		TDSIP_HVAC = 32780,
		TEMP_SENSOR_NORMAL = TEMP,
		Underfloor = UnderFloor,
		WIND_SENSOR = WIND,
		// The HVAC modes as an .irdb SETUP line names its fields (SerialTypeHVAC): heating,
		// cooling, ventilation and dry, stored under the values HvacModeAndSpeedProperties uses.
		water_radiators = NO,
		/// <summary>
		/// The four names take 0, 1, 2 and 3 through NO, TEMP, VOCHT and DARK, the same numbers as
		/// MODE_HEAT, MODE_COOL, MODE_VENT and MODE_DRY.
		/// </summary>
		water_underfloor = TEMP,
		air = VOCHT,
		passive = DARK
	}

	/// <summary>
	/// Only SPEED_NOCONTROL (1) and SPEED_LOWMEDHIGH (3) get aliases; SPEED_LOWHIGH (2) has none,
	/// and 0 has no name.
	/// </summary>
	public enum SensorSpeeds : int
	{
		SPEED_NOCONTROL = 1,
		SPEED_LOWHIGH = 2,
		SPEED_LOWMEDHIGH = 3,
		// Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
		speeds_none = SPEED_NOCONTROL,
		speeds_three = SPEED_LOWMEDHIGH
	}
	/// <summary>
	/// Only 0 and 500 are named; any other relay type cast to this enum prints as a number.
	/// </summary>
	public enum RelayTypes : int
	{
		DEFAULT = 0,
		CEILING_FAN_RELAY = 500
	}

	/// <summary>
	/// The ON_ levels use the upper nibble (0x00, 0x40, 0x80, 0xC0, 0xF0) and the NIGHT_ levels the
	/// lower nibble (0x00 to 0x0F), so the two groups share no bits; ON_MAX and NIGHT_MIN are both
	/// 0 and print under one name.
	/// </summary>
	public enum LedStates : int
	{
		ON_MAX = 0x00,
		ON_75 = 0x40,
		ON_50 = 0x80,
		ON_25 = 0xC0,
		ON_MIN = 0xF0,

		NIGHT_MAX = 0x0E,
		NIGHT_MEDIUM = 0x07,
		NIGHT_MIN = 0x00,
		NIGHT_OFF = 0x0F
	}

	/// <summary>
	/// Values 1 to 3 have no name; the aliases carry on from secure_mail's 5 with 6, 7 and 8.
	/// </summary>
	public enum ServiceSubscriptions : int
	{
		undifined = 0,
		remote_prosoft_connection = 4,
		secure_mail = 5,
		// Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
		JProsoft = 6,
		Notifications = 7,
		Smtp = 8
	}

	/// <summary>
	/// LEARN and RECORD both equal IR_RECORD (1) and TEST equals IR_TEST (2); a switch over this
	/// enum may label each number only once, so LEARN and IR_RECORD cannot both be cases.
	/// PROCESSING_DATA_PACKET is 255, the largest byte value.
	/// </summary>
	public enum InterfaceCommands : int
	{
		IR_RECORD = 1,
		IR_TEST = 2,
		PROCESSING_DATA_PACKET = 255,
		// Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
		LEARN = IR_RECORD,
		RECORD = IR_RECORD,
		TEST = IR_TEST
	}

	/// <summary>
	/// The first five members take implicit values: INTERFACE is 1 and each next adds 1, giving
	/// LMD_TOGGLE 2 to DISABLED_ON 5, and the explicit Aurus = 6 carries the count on. No member is
	/// 0, the value default(Views) holds.
	/// </summary>
	public enum Views : int { INTERFACE = 1, LMD_TOGGLE, LMD_NTOGGLE, COND, DISABLED_ON,
 // Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
 Aurus = 6,
 Bticino = 7,
 Enervit = 8,
 GUIS = 9,
 IoPerComfort = 10,
 MACRO = 11,
 MVS = 12,
 NORMAL = 13,
 SCENARIO = 14,
 SCS = 15,
 SMS_FEEDBACK = 16,
 SYSTEM = 17,
 Studio = 18,
 TactileSelector = 19,
 ViewGSTCyladex = 20,
 ViewIRCyladex = 21,
 ViewOLEDCyladex = 22,
 ViewScenarioCyladex = 23,
 eGMD = 24,
 eKNoPick = 25,
 eLESLine = 26,
 eOLEDoptbyte0 = 27,
 eON = 28
}

	/// <summary>
	/// Calculated and Position both equal ALL (1), Level equals ONLY_0_AND_100 (2) and None equals
	/// NONE (0).
	/// </summary>
	public enum MotorLevelIndicationTypes : int
	{
		NONE = 0,
		ALL = 1,
		ONLY_0_AND_100 = 2,
		// Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
		Calculated = ALL,
		Level = ONLY_0_AND_100,
		None = NONE,
		Position = ALL
	}

	/// <summary>
	/// No member is 0, so default(MathOperators) or an unset field is neither Sum nor Subtract.
	/// </summary>
	public enum MathOperators : int
	{
		Sum = 1,
		Subtract = 2
	}

	/// <summary>
	/// The first block runs 0 to 64, with AURUS_6 and AURUS_6_TEMP placed out of sequence at 81 and
	/// 82. Output kinds follow from 101, and the alias block adds new codes from 266 on.
	/// </summary>
	public enum Interfaces : int
	{
		Undifined = 0,
		REMOTE = 1,
		TP2B = 2,
		TP4B = 4,
		TPLCD = 5,
		TDS12006 = 6,
		TP8B = 8,
		DIGINP = 9,
		DIGINP_I = 10,
		ANAINP = 11,
		ANAINP_I = 12,
		TELTO = 13,
		AUDIO_ACCESS = 14,
		RC5ESI = 15,
		TDS12005 = 16,
		INPUTS1 = 17,
		INPUTS2 = 18,
		INPUTS3 = 19,
		INPUTS4 = 20,
		INPUTSA = 21,
		BEO = 22,
		BEOEXT = 23,
		GALAXY = 24,
		CARDREADER = 25,
		TPITVFD = 26,
		BOSE = 27,
		BOSEEXT = 28,
		SERVUS = 29,
		DIGINP_16A = 30,
		DIGINP_16B = 31,
		ILLUS = 32,
		TVINT = 33,
		DIGINPFB = 34,
		PROXIMITY = 35,
		LEARNABLE = 36,
		XANTECH = 37,
		LATUS1 = 38,
		LATUS2 = 39,
		LIFESTYLE = 40,
		LIFESTYLE2 = 41,
		AIRZONE = 42,
		LATUSLCD1 = 43,
		LATUSLCD2 = 44,
		DAIKIN = 45,
		RS232 = 46,
		AURUS_4_XL = 47,
		AURUS_OLED = 48,
		MITSUBISHI = 49,
		AURUS_2 = 50,
		AURUS_TFT = 51,
		AURUS_SENSE = 52,
		AURUS_4_S = 53,
		AURUS_4_TEMP = 54,
		AURUS_6 = 81,
		AURUS_6_TEMP = 82,
		PICOS_IN1 = 55,
		PICOS_IN2 = 56,
		PICOS_IN3 = 57,
		PICOS_ANA = 58,
		IR_COOKIE_HVAC = 59,
		IR_COOKIE_AV = 60,
		AURUS_1 = 61,
		AURUS_OLED_PLUS = 62,
		TDS12117 = 63,
		CEILING_SENSOR = 64,

		/// <summary>
		/// TDS12340 = 264 stands apart from the input codes and is reused by Button_8.
		/// </summary>
		TDS12340 = 264,

		MICOUT1 = 101,
		MICOUT2 = 102,
		MICOUT3 = 103,
		PICOS_OUT1 = 104,
		PICOS_OUT2 = 105,
		PICOS_DIM = 106,

		OUT08R = 111,
		OUT08RCO = 112,
		OUT08SSR = 113,
		OUT08SSRD = 114,

		DIMMOD = 131,
		D_TO_R = 140,
		TDS13611 = 259,
		TDS13500 = 151,
		TDS13504 = 159,
		TDS13510 = 152,
		TDS13511 = 153,
		TDS13512 = 154,
		TDS13634 = 155,
		TDS13644 = 156,
		TDS13632 = 157,
		TDS13642 = 158,
		MOTORMOD = 201,
		MOTORDC = 202,
		CEILING_FAN = 203,
		TDS13609 = 204,
		FAN_COIL = 205,
		TDS13526 = 206,
		AUDIO_IP = 240,
		TDS14061 = 241,
		TDS13620 = 242,
		TDS13621 = 239,
		TDS13502 = 243,
		Cookie = 244,
		Cookie2 = 220,
		Cookie_FB = 245,
		Cookie_FB2 = 221,
		Cookie_AD = 207,
		TDS12310 = 246,
		TDS12311 = 258,
		TDS12309 = 247,
		TDS13501 = 248,
		TLREL = 249,
		TLDIM = 250,
		BUSDIM8 = 251,
		MICDIM = 252,
		DMX8 = 253,
		ETHERNET = 254,
		TDS15200 = 256,
		TDS12070 = 260,
		TDS16020 = 261,
		GUI = 257,
		// Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
		AIRZONE_RF = AIRZONE,
		AMPLIMATCH8I8S = 266,
		ANALOG_INPUT = INPUTSA,
		/// <summary>
		/// AUDIO_ZONE, COLOR_ZONE and TEMP_SENSOR copy Functions members through an int cast, so
		/// their numbers change with that enum.
		/// </summary>
		AUDIO_ZONE = (int)Functions.AUDZONE,
		AURUS25 = 269,
		AURUSSENSE25 = 270,
		AURUS_SECR = AURUS_4_S,
		AVSOFT = TDS15200,
		AVSOFT8S = 273,
		AudioZone = 274,
		Aurus_DUO = AURUS_2,
		Aurus_MINI = AURUS_4_XL,
		Aurus_Oled = AURUS_6,
		Aurus_Oled_Plus = AURUS_OLED_PLUS,
		Aurus_RC44_v1 = 277,
		Aurus_TFT = AURUS_TFT,
		BACNET = 278,
		BaseOuputDoubleLatch = 279,
		Button_8 = TDS12340,
		COLOR_ZONE = (int)Functions.RGB,
		COMUNICATIONCENTER = 282,
		CONTROL4_MEDIOX = ANAINP_I,
		CONTROLDIM_I8DP = 284,
		Custom = AURUS_1,
		DAIKINLAN = DAIKIN,
		DAIKIN_3P = 287,
		DaikinHVAC = DAIKIN,
		ERNInput8MINI_ = Cookie2,
		ERNInputMINI_ = Cookie_FB2,
		ERN_PRO_Input_8 = Cookie_FB,
		GALAXYZONE = GALAXY,
		GUI_OUTPUT_INTERFACE = 293,
		GUI_THERMOSTAT_INTERFACE = 294,
		HVAC = 295,
		HVAC_CAN = 296,
		HVAC_SENSORS = ILLUS,
		HVAC_SERIAL = PICOS_ANA,
		// The INTERFACE_ kinds read from a local.ini "+" line take the code its writer puts there
		// (relay 1, dimmer 2, sensor 20, audio zone 0x1F, button 52, motor 103, source 0x77, other 0x81,
		// display 16, LCD display 30, buzzer 51, touch-panel text screen 53).
		// Those the reader tests against an interface's own kind take the output kind whose writer, form and
		// interface use them (TDS13611, TDS13644/TDS13642, TDS13522, TDS13530).
		INTERFACE_AUDIO_SOFT = 31,
		INTERFACE_AUDIO_SOFT_AUDIO_OTHER = 129,
		INTERFACE_AUDIO_SOFT_AUDIO_SOURCES = 119,
		INTERFACE_AUDIO_WIRELESS_RECEIVER = 302,
		INTERFACE_BUTTON = 52,
		INTERFACE_BUTTON_DIALING = 304,
		/// <summary>
		/// INTERFACE_BUZZER 51 equals AURUS_TFT, INTERFACE_TP_TEXT_SCREEN 53 equals AURUS_4_S and
		/// INTERFACE_MOTOR 103 equals MICOUT3.
		/// </summary>
		INTERFACE_BUZZER = 51,
		INTERFACE_DIMMER = 2,
		INTERFACE_DIMMER_LATCH_OUTPUT = 306,
		INTERFACE_DISPLAY = 16,
		INTERFACE_ENERGY_ELECTRIC = 307,
		INTERFACE_ENERGY_EMETER = 308,
		INTERFACE_ENERGY_GAS = 309,
		INTERFACE_FAN_COIL_OUTPUT = FAN_COIL,
		INTERFACE_INTERNAL = 311,
		INTERFACE_IRCONTROLLER = 312,
		INTERFACE_IRCONTROLLER_ANALOG = 313,
		INTERFACE_LCD_DISPLAY = 30,
		INTERFACE_MONO_TC_INPUT = 314,
		INTERFACE_MOTOR = 103,
		INTERFACE_PANEL_AURUS = 316,
		INTERFACE_RELAY = 1,
		INTERFACE_RELAY_LATCH_OUTPUT = 318,
		INTERFACE_RELAY_ON_DIM_OUTPUT = TDS13611,
		INTERFACE_SENSOR = 20,
		INTERFACE_TEMP_DIMMER_INPUT = TDS13644,
		INTERFACE_TEMP_DIMMER_OUTPUT = TDS13642,
		INTERFACE_TIMING_CLOCK = 323,
		INTERFACE_TP_TEXT_SCREEN = 53,
		INTERFACE_VENTILATION_OUTPUT = CEILING_FAN,
		IR10 = 325,
		IR12T4AD = 326,
		IRB10 = 327,
		IRTDS12125 = Cookie_FB,
		IRTDS12135 = Cookie_FB2,
		IR_Cookie = 330,
		IR_ZAPPER = TDS12309,
		ITF_AV_SOFT = 332,
		ITF_HVAC = 333,
		ITF_IR_HVAC = 334,
		ITF_TT_TOUCH = 335,
		IT_DECODER = 336,
		IT_Detectors_Keypad = 337,
		Illus = ILLUS,
		KIND_AURUS_4_INTERFACE = 338,
		KIND_AURUS_BASIS = AURUS_4_TEMP,
		KIND_AURUS_BASIS_I = AURUS_6_TEMP,
		KIND_AURUS_OLED_2_INTERFACE = AURUS_OLED_PLUS,
		KIND_AURUS_OLED_INTERFACE = AURUS_OLED,
		KIND_AURUS_TFT_INTERFACE = AURUS_TFT,
		KIND_SERVUS_TST1_10 = SERVUS,
		KIND_SERVUS_TST1_PLUS_4 = TVINT,
		KIND_SERVUS_TST1_PLUS_I5 = DIGINP_16A,
		KIND_SERVUS_TST1_PLUS_IO = DIGINP_16B,
		KIND_SERVUS_TST2_50 = ILLUS,
		KMLED_LOW7 = DIGINPFB,
		Leaf_Switch__ERN_ = TDS12117,
		MEMOSENS = BOSE,
		MEMOSENS_EXTENSION = BOSEEXT,
		MICROS_832 = 353,
		MICROS_NO_DIM = 354,
		MITSUBISHILAN = MITSUBISHI,
		MODBUS = 356,
		MODBUS_SLAVE = TDS14061,
		MULTIPLE_MODBUS = IR_COOKIE_HVAC,
		MULTI_RELAY_OUT = Cookie_AD,
		MitsubishiHVAC = MITSUBISHI,
		ModbusHVAC = TDS14061,
		NETWORK_READ_WRITE = TDS12311,
		NIT_4_Dimmer = PICOS_DIM,
		NIT_8_Relay_v2 = PICOS_OUT1,
		NSFB = 365,
		NSFBE = 366,
		/// <summary>
		/// NTC shares DAIKIN's 45 and NTC_BATTERY shares MITSUBISHI's 49, so these names, together
		/// with DAIKINLAN, DaikinHVAC, TTI_DAIKIN, MITSUBISHILAN, MitsubishiHVAC and
		/// TTI_MITSUBISHI, resolve to just two values.
		/// </summary>
		NTC = DAIKIN,
		NTC_BATTERY = MITSUBISHI,
		OLC22I4 = 369,
		OLED_OPUS = 370,
		OPUS232 = 371,
		OWTS = 372,
		On_Off_Interface = Cookie,
		Optidig = DIGINP_16A,
		PLAYSERVER8 = 375,
		PLUGIN = 376,
		Proteam_Card = CARDREADER,
		Proteam_CardPlus = PROXIMITY,
		REALOUTPUT = DIGINP_16B,
		RS232_GENERIC = ANAINP,
		/// <summary>
		/// TVINT 33 is also reached as KIND_SERVUS_TST1_PLUS_4, SERVUS_PLUS, Servus_Input, TDS_DALI
		/// and tvint, and Enum.Parse on any of these names gives 33.
		/// </summary>
		SERVUS_PLUS = TVINT,
		SERVUS_X = ILLUS,
		SNC22A = 383,
		SNP14K = 384,
		SONOS = TDS12310,
		SW_NMBR = BEOEXT,
		Sense12 = BEO,
		Sense280M = DIGINP_16A,
		Sense280M_Preset = DIGINP_16B,
		Sense_Armatuur = LATUSLCD1,
		Sense_Armatuur_Preset = LATUSLCD2,
		Sense_Mini = LATUS1,
		Sense_Mini_60_Preset = LATUS2,
		Sense_Mini_v2 = LIFESTYLE,
		Sense_Mini_v2_60_Preset = LIFESTYLE2,
		Servus = SERVUS,
		Servus_Input = TVINT,
		TD = 397,
		TDS10012I3 = INPUTS3,
		TDS10012I4 = INPUTS4,
		TDS10512 = PICOS_OUT2,
		TDS11600 = 401,
		/// <summary>
		/// Several TDS names are literals that equal earlier members: TDS12001 38 is LATUS1,
		/// TDS12008 8 is TP8B, TDS12016 5 is TPLCD, TDS12017 26 is TPITVFD, TDS12124 244 is Cookie
		/// and TDS12128 10 is DIGINP_I. They share names under ToString just as the written aliases
		/// do.
		/// </summary>
		TDS12001 = 38,
		TDS12008 = 8,
		TDS12010 = 402,
		TDS12011 = 403,
		TDS12015B = LATUSLCD2,
		TDS12015W = LATUSLCD1,
		TDS12016 = 5,
		TDS12017 = 26,
		TDS12116 = DIGINP_16B,
		TDS12124 = 244,
		TDS12127 = 34,
		TDS12128 = 10,
		TDS12134 = 220,
		TDS12252 = TDS15200,
		TDS12301 = 207,
		TDS1250Generator = 407,
		TDS13501_2 = 408,
		TDS13511_1 = 409,
		TDS13512_2 = 410,
		TDS13512_3 = 411,
		TDS13512_4 = 412,
		TDS13512_5 = 413,
		/// <summary>
		/// TDS13522, TDS13524, TDS13525 and TDS13530 are 203, 201, 202 and 205, the same as
		/// CEILING_FAN, MOTORMOD, MOTORDC and FAN_COIL; TDS13603, TDS13608 and TDS13610 likewise
		/// equal DMX8, BUSDIM8 and TLDIM.
		/// </summary>
		TDS13522 = 203,
		TDS13524 = 201,
		TDS13525 = 202,
		TDS13530 = 205,
		TDS13530_2 = 414,
		TDS13531 = 415,
		TDS13603 = 253,
		TDS13608 = 251,
		TDS13610 = 250,
		TDS13620_1 = TDS13621,
		TDS13620_2 = 417,
		TDS13627 = 418,
		TDS13632_2 = 419,
		TDS13632_VDIM = 420,
		TDS13632_VDIM_R = 421,
		TDS13634_2 = 422,
		TDS13634_VDIM = 423,
		TDS13634_VDIM_R = 424,
		TDS13641_VDIM_R = 425,
		TDS13642_VDIM = 426,
		TDS13642_VDIM_R = 427,
		TDS13644_VDIM = 428,
		TDS13644_VDIM_R = 429,
		TDS14020 = AUDIO_ACCESS,
		/// <summary>
		/// TDS14030 22, TDS14035 27, TDS14036 40, TDS14040 15, TDS14041 36 and TDS14045 37 equal
		/// BEO, BOSE, LIFESTYLE, RC5ESI, LEARNABLE and XANTECH.
		/// </summary>
		TDS14030 = 22,
		TDS14030Pro = BEOEXT,
		TDS14035 = 27,
		TDS14035Pro = BOSEEXT,
		TDS14036 = 40,
		TDS14036Input = LIFESTYLE2,
		TDS14040 = 15,
		TDS14041 = 36,
		TDS14041AV = RS232,
		TDS14045 = 37,
		TDS15240IP = AUDIO_IP,
		TDS_AIRCO_IP = 435,
		TDS_DALI = TVINT,
		TDS_HHV_MODBUS_05 = 437,
		TDS_Motion_Sense_device = AURUS_SENSE,
		TDS_SERVUS = SERVUS,
		TEMP_SENSOR = (int)Functions.SENSOR,
		TM2 = 441,
		TPC2 = 442,
		TPC7 = 443,
		TPC7_2 = 444,
		TTFreqCounter = 445,
		TTI_AIRZONE = AIRZONE,
		TTI_AURUS_NTC = AURUS_6_TEMP,
		TTI_AURUS_OLED = AURUS_6,
		TTI_CHRONOTHERMOSTAT = 449,
		TTI_CIRCUIT_BREAKER = 450,
		TTI_CIRCUIT_BREAKER_NOSYNC = 451,
		TTI_CLIMATE_HYDRAULIC = 452,
		TTI_DAIKIN = DAIKIN,
		TTI_EASYTOUCH_TEMP_CONTROLLER = 454,
		TTI_ECO_SLAVE_SCENECONTROLLER = 455,
		TTI_IR_COOKIE = IR_COOKIE_HVAC,
		TTI_LIGHTING_HM = 457,
		TTI_MASTER_DALI = 458,
		TTI_MITSUBISHI = MITSUBISHI,
		TTI_SUNCONTROLLER_RECORDER_ECO = 460,
		TTI_TEMPHUMSUN_INPUT_MODULE = 461,
		TTI_TROPIC = 462,
		TTI_VOICE = 463,
		TTInput = PICOS_IN1,
		TTInputDry = PICOS_IN2,
		TTInputDryOut = PICOS_IN3,
		TTMultiInput = INPUTS1,
		TTMultiInputDry = INPUTS2,
		TTOutputOpenCol = 469,
		TTRemote = DIGINP,
		TYPE_AURUS_SENSE_DEVICE = CEILING_SENSOR,
		T_Audio_avsoft_v1 = 472,
		T_LATUS_G2_R = LATUS1,
		T_LATUS_G3_R = LATUS2,
		T_Sense_Motion = 475,
		TelematicDoor13525 = TDS13525,
		TelematicDoor13526 = TDS13526,
		ZIGBEE = 478,
		doCNT = 479,
		doIRT = 480,
		iAurus = 481,
		iAurus2NTC = 482,
		iCameo = 483,
		iDAIKINHVAC = 484,
		iDIMMERSW = 485,
		iElement = 486,
		iOasys = 487,
		iOmegaPremium = 488,
		iOmegaSE = 489,
		iStudio = 490,
		tINT_AURUS2 = 491,
		tINT_AURUS2TFT = 492,
		tINT_AURUSTFT = 493,
		tINT_AURUS_GEN4 = 494,
		tINT_BLINDSMODULE = 495,
		tINT_DIMMINGMODULE = 496,
		tINT_LOCAMNET18 = 497,
		tINT_LOCAMNETD18_GEN4 = 498,
		tINT_MOTORMOODS = 499,
		tINT_MOTORMOODS_FPTR = 500,
		tINT_OLED = 501,
		tINT_OPUS = 502,
		tINT_OPUS_BG = 503,
		tINT_PDMNETSTEP_GEN4 = 504,
		tINT_PMBS = 505,
		tINT_PMLNET10 = 506,
		tINT_PMLNET10_GEN4 = 507,
		tINT_PMLNET10_REV2 = 508,
		tINT_PMNET6CB500 = 509,
		tINT_PMNET6CB500_GEN4 = 510,
		tINT_PMNET6H = 511,
		tINT_PMNET6H_FPTR = 512,
		tINT_PMNET6H_GEN4 = 513,
		tINT_PMNET8LCB1000 = 514,
		tINT_PMNET8LCB1000_GEN4 = 515,
		tINT_PMNET8LEDICB1000 = 516,
		tINT_PMNETDASHBOARD = 517,
		tINT_PMNETDASHBOARD5_GEN4 = 518,
		tINT_PMNETDASHBOARD6_GEN4 = 519,
		tINT_PMNETDASHBOARD_GEN4 = 520,
		tINT_PMNETD_GEN4 = 521,
		tINT_TTPCONFIG = 522,
		tINT_UDINIM_GEN4 = 523,
		tINT_UDINIM_MKII = 524,
		tINT_UM1000_GEN4 = 525,
		tINT_UMINIMAL = 526,
		tINT_UMINIMALDIPSWITCH = 527,
		/// <summary>
		/// tvint differs from TVINT only by case; both are 33, so a case-insensitive Enum.Parse
		/// returns the same value whichever name it matches.
		/// </summary>
		tvint = TVINT,
		doipV100 = 528,
		/// <summary>
		/// The last codes are 528, 530 and 531; 529 has no name in this enum.
		/// </summary>
		TC2 = 530,
		KNX_MCA = 531
	}



	/// <summary>
	/// NONE to MESSAGE (0 to 14) each carry a ResourceLocation attribute with the same two resource
	/// names and a per-icon key; CLOCK uses the same three strings as CONTROL.
	/// </summary>
	public enum Icons : int
	{
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_None")]
		NONE = 0,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_Device")]
		DEVICE = 1,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_Light")]
		LIGHT = 2,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_SENSOR")]
		SENSOR = 3,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_MotorP")]
		MTRPWR = 4,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_MotorD")]
		MTRDIR = 5,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_Motor")]
		MOTOR = 6,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_Mood")]
		MOOD = 7,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_Control")]
		CONTROL = 8,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_AUDIO")]
		AUDIO = 9,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "Miscellaneous")]
		MISC = 10,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_Heat")]
		HEAT = 11,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_CAMERA")]
		CAMERA = 12,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_Control")]
		CLOCK = 13,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_Message")]
		MESSAGE = 14,
		// Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
		Audio = AUDIO,
		/// <summary>
		/// Attributes belong to fields, not values, so aliases such as Audio, Heat or Light have
		/// none even though they equal attributed members, and neither do the new numbers from 15
		/// up. Looking up the attribute through the name Enum.GetName returns for a value can
		/// therefore land on an unattributed alias.
		/// </summary>
		Blind = 15,
		BlindVertical = 16,
		Clc = 17,
		Climate = 18,
		Default = 19,
		Device = DEVICE,
		Dimmer = 20,
		Energy = 21,
		FAN_ELEVENTH = 22,
		FAN_FIRST = 23,
		FAN_SECOND = 24,
		FAN_SEVENTH = 25,
		FAN_SIXTH = 26,
		Generic = 27,
		Heat = HEAT,
		Light = LIGHT,
		Lights = LIGHT,
		Mood = MOOD,
		Motor = MOTOR,
		None = NONE,
		/// <summary>
		/// The numbering skips 28, which has no name in this enum.
		/// </summary>
		OpenClose = 29,
		Pulse = 30,
		Relay = 31,
		Rgb = 32,
		RgbW = 33,
		Scenario = 34,
		Security = 35,
		Shutter = 36,
		SwitchbuilDirectSetFlaeshAll = 37,
		SwitchbuilFlashall = 38,
		SwitchbuilSimpleAll = 39,
		SystemDevice = 40,
		SystemFunction = 41,
		Thermostat = 42,
		Timer = 43,
		TunableWhite = 44,
		VEN = 45,
		VentilationUnknown = 46,
		iAudio = 47,
		iBathroomLogos = 48,
		iBedroomLogos = 49,
		iKitchenLogos = 50,
		iLigthLogos = 51
	}
}
