using System.Net;

using be.cyladex.nbtbase.Attributes;

namespace be.cyladex.nbtbase.constants
{
	/// <summary>
	/// Registers numbered 1 to 5 hold single settings. The menu names take the whole block from
	/// MENUNAMES to MENUNAMES_LASTREG, so 256 registers (256..511).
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
		MENUNAMES = 256,
		MENUNAMES_LASTREG = 511
	}

	/// <summary>
	/// The values are distinct powers of two, so they can be OR-ed into one flag word. For example,
	/// NOTVIS | READONLY = 5.
	/// </summary>
	public enum ServusConst : int
	{

		NOTVIS = 1,
		PASSWD = 2,
		READONLY = 4
	}
	public enum Services : int
	{
		SERVICE_RESET_TIMER = 0,
		SERVICE_TIMER_ON_OFF = 1,
		SERVICE_NO_ACTION = 2,
		SERVICE_CARDSOFT_LOG = 3
	}

	/// <summary>
	/// These are upper bounds on item counts per kind. Several are 504 or 511, not round numbers,
	/// so read the limit from here rather than assuming one.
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
	/// The levels are byte codes. LEVEL100 is 100 (0x64), ON is 255 and TOGGLE is 103, so values
	/// between 101 and 254 are separate commands, not percentages.
	/// </summary>
	public enum Levels : int
	{
		ON = 0xFF,
		OFF = 0,
		UNCOUPLED = 3,
		LEVEL100 = 0x64,
		TOGGLE = 0x67,
		/// <summary>
		/// The motor codes 200..203 (0xC8..0xCB) lie above LEVEL100 and below ON, so they cannot be
		/// confused with a percentage.
		/// </summary>
		MOTOR_DOWN_DOWN = 0xC8,
		MOTOR_UP_DOWN = 0xC9,
		MOTOR_LIMIT_SWITCH_ZERO = 0xCA,
		MOTOR_LIMIT_SWITCH_HUNDRED = 0xCB,
		TRIGGER = 1
	}
	/// <summary>
	/// The entries are not in numeric order. Some trailing comments give the decimal value of the
	/// hex code, for example 0x47 = 71.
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
		/// These values switch to decimal notation and continue directly after AUDIOSRC_STOP (0x3a
		/// = 58): 59 to 66.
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
		/// The HVAC codes start at 500 (0x1F4) and reach 670 (0x29E), so they do not fit in a byte
		/// and must be carried as int.
		/// </summary>
		HVAC_OFF = 0x1F4,
		HVAC_DRY = 0x1F5,
		HVAC_VENT_SPEED1 = 0x1F6,
		HVAC_HEAT_START = 0x1FE,
		HVAC_COOL_START = 0x23E,
		HVAC_EXTRA0 = 0x29E

	}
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
	/// This enum mixes several groups that reuse the same numbers. NO, MODE_HEAT and
	/// MODBUS_UNDEFINED are all 0, and TEMP, TIMEBASE_SEC and MODBUS_DAIKIN are all 1.
	/// Enum.ToString and Enum.Parse therefore cannot tell these members apart.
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
		/// <summary>
		/// 0x67 is 103, the same number as Levels.TOGGLE. The two live in different enums, so only
		/// the context tells which is meant.
		/// </summary>
		TEMP_Farenheit = 0x67,
		Modbus = 0x68,
		UnderFloor = 0x69,
		IR_COOKIE = 0x6A,
		VOC_Sensor = 0x6B,

		/// <summary>
		/// The MAX_ values are upper limits of valid readings per sensor kind. All of them stay
		/// below 0x7FF0, where the error codes begin.
		/// </summary>
		MAX_TEMP = 0x3F0F,
		MAX_SENSANA = 0x3FF,
		MAX_SENS = 0x7F00,
		MAX_PULSE = 0x7EF4,
		MAX_LIGHT = 0xC8,
		MAX_HUM = 100,

		/// <summary>
		/// The error codes fill 0x7FF0..0x7FFF, the top of the signed 16-bit range. That puts them
		/// just above MAX_SENS (0x7F00 = 32512), so any of them exceeds a valid reading.
		/// </summary>
		ERROR_SENS_NODATA = 0x7FFF,
		ERROR_SENS_NOSENS = 0x7FFE,         //'32766
		ERROR_SENS_ERROR = 0x7FFD,
		ERROR_SENS_NOPOWER = 0x7FFC,
		ERROR_SENS_NOMESS = 0x7FFB,
		ERROR_SENS_NOLOOP = 0x7FFA,
		ERROR_SENS_NOSLAVE = 0x7FF9,         //'32761
		ERROR_SENS_VERSION = 0x7FF0,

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

	}

	public enum SensorSpeeds : int
	{
		SPEED_NOCONTROL = 1,
		SPEED_LOWHIGH = 2,
		SPEED_LOWMEDHIGH = 3
	}
	public enum RelayTypes : int
	{
		DEFAULT = 0,
		CEILING_FAN_RELAY = 500
	}

	/// <summary>
	/// The ON_ values use only the high nibble (0x00..0xF0) and the NIGHT_ values only the low
	/// nibble (0x00..0x0F), so one of each can be OR-ed into a single byte. For example, ON_50 |
	/// NIGHT_MEDIUM = 0x87. ON_MAX and NIGHT_MIN are both 0.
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

	public enum ServiceSubscriptions : int
	{
		undifined = 0,
		remote_prosoft_connection = 4,
		secure_mail = 5,
	}

	public enum InterfaceCommands : int
	{
		IR_RECORD = 1,
		IR_TEST = 2,
		PROCESSING_DATA_PACKET = 255

	}

	/// <summary>
	/// Only INTERFACE is given a value. The rest follow implicitly as LMD_TOGGLE = 2 up to
	/// DISABLED_ON = 5, so inserting a member shifts every later value.
	/// </summary>
	public enum Views : int { INTERFACE = 1, LMD_TOGGLE, LMD_NTOGGLE, COND, DISABLED_ON }

	public enum MotorLevelIndicationTypes : int
	{
		NONE = 0,
		ALL = 1,
		ONLY_0_AND_100 = 2
	}

	public enum MathOperators : int
	{
		Sum = 1,
		Subtract = 2
	}

	/// <summary>
	/// The codes are not in numeric order: AURUS_6 = 81 sits among the 50s, and TDS13621 = 239 sits
	/// among the 240s. Several codes exceed 255 (GUI = 257, TDS12340 = 264), so they must not be
	/// narrowed to a byte.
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
		GUI = 257

	}



	/// <summary>
	/// Each icon names its display text through a resource class, a resource set and a key.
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
		/// <summary>
		/// This key has no ICON_ prefix, unlike its neighbours. Any lookup that builds the key by
		/// prefixing would miss it.
		/// </summary>
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "Miscellaneous")]
		MISC = 10,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_Heat")]
		HEAT = 11,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_CAMERA")]
		CAMERA = 12,
		/// <summary>
		/// CLOCK points to the same resource key as CONTROL, so both show the same text.
		/// </summary>
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_Control")]
		CLOCK = 13,
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ProsoftNames", "ICON_Message")]
		MESSAGE = 14

	}
}
