namespace be.cyladex.nbtbase.constants
{
    #region constants

    /// <summary> All available informations from a device.</summary>
    public enum Actions
    {
        /// <summary>
        /// Many members share a numeric value (for example MTR_UP, TEMPDIR1 = 1; OFF,
        /// CALCULATION_RESULT, TEMPDIR0 = 0; ON, TEMPDIRSWING = 255). The meaning depends on the
        /// function in use, and Enum.GetName or ToString can return any of the matching names.
        /// </summary>
        OFF = 0,
        MTR_UP = 1,
        MTR_DOWN = 2,
        /// <summary>
        /// MOTOR_UP_DOWN, AUDIOVOL_UPSTOP and SENS_SPEED_DOWN are all 55.
        /// </summary>
        MOTOR_UP_DOWN = 55,
        MOTOR_START_STOP = 6,
        MOTOR_UP_STOP = 7,
        MOTOR_DOWN_STOP = 8,
        MOTOR_CONTINUOUS_START_STOP = 17,
        MOTOR_CONTINUOUS_UP_STOP = 9,
        MOTOR_CONTINUOUS_DOWN_STOP = 10,
        MOTOR_GO_TO_POSITION = 11,
        MOTOR_SET_SLAT_POSITION = 12,
        MOTOR_OLD_SLAT_CONTROL = 13,
        MOTOR_LIMIT_SWITCH = 14,
        MOTOR_SUN_FUNCTION = 15,
        MOTOR_CALIBRATE = 16,
        /// <summary>
        /// The speed actions reuse values 10 to 13, which the motor actions also use.
        /// </summary>
        ACTIONS_SPEED_UP = 10,
        ACTIONS_SPEED_DOWN = 11,
        ACTIONS_SPEED_NEXT = 12,
        ACTIONS_SPEED_SET = 13,
        ACTIONS_TOGGLE_LAST_OFF = 3,
        ACTIONS_TOGGLE_LVL_OFF = 15,
        /// <summary>
        /// Has the same value as OFF.
        /// </summary>
        CALCULATION_RESULT = 0,
        DIM = 2,
        DIMUPDOWN = 16,
        DIMUP = 18,
        DIMDOWN = 19,
        DIMLVL = 40,
        DIMLVLOFF = 41,
        DIMLVLLAST = 42,
        DIMLVLLAST100 = 43,
        AUD_SRC_UP = 12,
        AUD_SRC_DOWN = 13,
        AUD_ZONE_UP = 16,
        AUD_ZONE_DOWN = 17,
        AUD_EXTRA1 = 18,
        AUD_EXTRA2 = 19,
        AUD_EXTRA3 = 20,
        AUD_EXTRA4 = 21,
        AUD_EXTRA5 = 22,
        AUD_EXTRA6 = 23,
        AUD_EXTRA7 = 24,
        AUD_EXTRA8 = 25,
        AUD_EXTRA9 = 26,
        AUD_EXTRA10 = 27,
        AUD_NEXT = 88,
        AUD_PREV = 89,
        AUDIOUP = 32,
        AUDIODOWN = 33,
        AUDIOSWITCH = 34,
        AUDIOLAUX = 35,
        AUDIOON = 36,
        AUDIOOFF = 37,
        AUDIOSRC1_FM = 38,
        AUDIOSRC2_CD = 39,
        AUDIOSRC3_HDD = 40,
        AUDIOSRC4_MP3 = 41,
        AUDIOSRC5_DVD = 42,
        AUDIOSRC6_VID = 71,
        AUDIOSRC7_SAT = 72,
        AUDIOSRC8_AUX = 73,
        AUDIOSRC1_FM_PLAY = 90,
        AUDIOSRC2_CD_PLAY = 91,
        AUDIOSRC3_HDD_PLAY = 92,
        AUDIOSRC4_MP3_PLAY = 93,
        AUDIOSRC5_DVD_PLAY = 94,
        AUDIOSRC6_VID_PLAY = 95,
        AUDIOSRC7_SAT_PLAY = 96,
        AUDIOSRC8_AUX_PLAY = 97,
        AUDIOLVIDEO = 43,
        AUDIOKEY = 44,
        AUDIOLON = 45,
        AUDIOLOFF = 46,
        AUDIOLFM = 47,
        AUDIOLCD = 48,
        AUDIOLTAPE = 49,
        AUDIOLSRC6 = 74,
        AUDIOLSRC7 = 75,
        AUDIOLSRC8 = 76,
        AUDIOMUTE = 77,
        AUDIOKEY0 = 78,
        AUDIOKEY1 = 79,
        AUDIOKEY2 = 80,
        AUDIOKEY3 = 81,
        AUDIOKEY4 = 82,
        AUDIOKEY5 = 83,
        AUDIOKEY6 = 84,
        AUDIOKEY7 = 85,
        AUDIOKEY8 = 86,
        AUDIOKEY9 = 87,
        AUDIO_DETAILS = 51,
        AUDIOSRC_PLAYNEXT = 52,
        AUDIOSRC_PLAY = 53,
        AUDIOVOL_UPSTART = 54,
        AUDIOVOL_UPSTOP = 55,
        AUDIOVOL_DOWNSTART = 56,
        AUDIOVOL_DOWNSTOP = 57,
        AUDIOSRC_STOP = 58,
        AUDIO_VOL_SET = 59,
        AUDIO_LINK_ZONE = 60,
        AUDIO_REPEAT_ON = 61,
        AUDIO_REPEAT_OFF = 62,
        AUDIO_REPEAT_TOGGLE = 63,
        AUDIO_SHUFFLE_ON = 64,
        AUDIO_SHUFFLE_OFF = 65,
        AUDIO_SHUFFLE_TOGGLE = 66,
        /// <summary>
        /// The sensor actions overlap the audio extra actions in the range 20 to 27.
        /// </summary>
        SENS_TARGET = 20,
        TEMPUP = 21,
        TEMPDOWN = 22,
        TEMPDAYNIGHT = 23,
        TEMPFROST = 24,
        TEMPNACHT = 25,
        TEMPDAG = 26,
        TEMPSETNACHT = 27,
        SENS_LEVEL = 28,
        /// <summary>
        /// Shares 111 with EXT_PROGRAM and MENU_SNOOZE.
        /// </summary>
        SENS_LEVEL_KELVIN = 111,
        TEMPSETDAG = 29,
        TEMP_MODE = 30,
        TEMP_SPEED = 31,
        TEMP_HEAT_REQUESTED = 32,
        TEMP_COOL_REQUESTED = 33,
        SENS_PRESET_DOWN = 50,
        SENS_MODE_DOWN = 52,
        SENS_ZONE_UP = 53,
        SENS_ZONE_DOWN = 54,
        SENS_SPEED_DOWN = 55,
        TEMPPRESET = 64,
        SENS_LVLTARGET = 65,
        TEMPMANUAL_TARGET = 87,
        TEMPSETSTANDBY = 88,
        TEMPSPAUTO = 89,
        TEMPDAYSTANDBY = 90,
        TEMPSTANDBYNIGHT = 91,
        TEMPWINDOWOPEN = 92,
        TEMPSTANDBY = 93,
        TEMPAUTO = 94,
        TEMPHEAT = 95,
        TEMPCOOL = 96,
        TEMPSPLOW = 97,
        TEMPSPMED = 98,
        TEMPSPHIGH = 99,
        SENS_SETTINGS = 120,
        /// <summary>
        /// SENS_DETAILS, AUDIO_DETAILS and REGIME_SHOWCLOCK are all 51.
        /// </summary>
        SENS_DETAILS = 51,
        GUI_GOTO = 101,
        TS_POWER = 102,
        TS_SCREENSAVER = 103,
        GUI_GOTO_AND_MAIL = 109,
        GUI_GOTO_AND_RECORD = 129,
        IP_VIDEO_DOORPHONE = 218,
        /// <summary>
        /// URL to CAM (110 to 113) share values with MENU_CLEAR to MENU_UP.
        /// </summary>
        URL = 110,
        EXT_PROGRAM = 111,
        GRAFIEK = 112,
        CAM = 113,
        PAGE_PREV = 124,
        PAGE_MAIN = 125,
        PAGE_NEXT = 126,
        TEMPONOFF = 104,
        TEMPVENT = 105,
        TEMPSTOP = 106,
        TEMPHEATP = 107,
        TEMPDRY = 108,
        MENU_CLEAR = 110,
        MENU_SNOOZE = 111,
        MENU_DOWN = 112,
        MENU_UP = 113,
        MENU2_DOWN = 114,
        MENU2_UP = 115,
        MENU3_DOWN = 116,
        MENU3_UP = 117,
        MENU_LEFT = 118,
        MENU_RIGHT = 119,
        REGIME_NEXT = 121,
        REGIME_PREV = 122,
        REGIME_SHOWCLOCK = 51,
        CLC_TARGET = 240,
        CLC_ONOFF = 241,
        CLC_MOTION = 242,
        /// <summary>
        /// TEMPDIR0 to TEMPDIR6 reuse 0 to 6 and do not depend on the other members.
        /// </summary>
        TEMPDIR0 = 0,
        TEMPDIR1 = 1,
        TEMPDIR2 = 2,
        TEMPDIR3 = 3,
        TEMPDIR4 = 4,
        TEMPDIR5 = 5,
        TEMPDIR6 = 6,
        TEMPDIRSWING = 255,
        TUNE_WHITE = 230,
        SET_RGB_COLOR = 231,
        SET_RGB_COLOR_OFF = 233,
        /// <summary>
        /// Has the same value as TEMPDIRSWING.
        /// </summary>
        ON = 255,
        // Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
        ALL_OFF = AUDIOLOFF,
        AUDIOAUX = 257,
        AUDIOCD = AUDIOSRC2_CD,
        AUDIOFM = AUDIOSRC1_FM,
        AUDIOSRC6 = AUDIOSRC6_VID,
        AUDIOSRC7 = AUDIOSRC7_SAT,
        AUDIOSRC8 = AUDIOSRC8_AUX,
        AUDIOTAPE = 263,
        AUDIOVIDEO = 264,
        AUDIO_DOWN = AUDIODOWN,
        AUDIO_LINK = AUDIO_LINK_ZONE,
        AUDIO_SET_AND_PLAY_SCENARIO = 266,
        AUDIO_SWITCH1 = AUDIOKEY1,
        AUDIO_SWITCH10 = AUDIOKEY0,
        AUDIO_SWITCH2 = AUDIOKEY2,
        AUDIO_SWITCH3 = AUDIOKEY3,
        AUDIO_SWITCH4 = AUDIOKEY4,
        AUDIO_SWITCH5 = AUDIOKEY5,
        AUDIO_SWITCH6 = AUDIOKEY6,
        AUDIO_SWITCH7 = AUDIOKEY7,
        AUDIO_SWITCH8 = AUDIOKEY8,
        AUDIO_SWITCH9 = AUDIOKEY9,
        AUDIO_UP = AUDIOUP,
        AUTO = TEMPDAYNIGHT,
        AUTOMODE = TEMPAUTO,
        AUTOVENT = TEMPVENT,
        AUTOWIND = TEMPWINDOWOPEN,
        // A sensor's heat/cool control method (TTSensor.mFnc, the input form's list): 1 relay, 2
        // analog, 8 local mood, 15 flag, 22 fan coil, 56/57 speed steps AND/OR.
        AnalogControl = 2,
        Antifrost = TEMPFROST,
        AudSrc1 = 282,
        AudSrcFF = 283,
        AudSrcFFStart = 284,
        AudSrcFFStop = 285,
        AudSrcFR = 286,
        AudSrcFRStart = 287,
        AudSrcFRStop = 288,
        AudSrcMute = 289,
        AudSrcNext = 290,
        AudSrcOff = 291,
        AudSrcOnOff = 292,
        AudSrcPause = 293,
        AudSrcPlay = 294,
        AudSrcPresetNext = 295,
        AudSrcPresetPrevious = 296,
        AudSrcPrevious = 297,
        AudSrcRepeat = 298,
        AudSrcRepeatOff = 299,
        AudSrcRepeatOnOff = 300,
        AudSrcShuffle = 301,
        AudSrcShuffleOff = 302,
        AudSrcShuffleOnOff = 303,
        AudSrcStop = 304,
        AudSrcVolGrp = 305,
        AudioInput1Play = AUDIOSRC1_FM_PLAY,
        AudioInput2Play = AUDIOSRC2_CD_PLAY,
        AudioInput3Play = AUDIOSRC3_HDD_PLAY,
        AudioInput4Play = AUDIOSRC4_MP3_PLAY,
        AudioInput5Play = AUDIOSRC5_DVD_PLAY,
        AudioInput6Play = AUDIOSRC6_VID_PLAY,
        AudioInput7Play = AUDIOSRC7_SAT_PLAY,
        AudioInput8Play = AUDIOSRC8_AUX_PLAY,
        AudioSource1 = AUDIOSRC1_FM,
        AudioSource1Extra = 315,
        AudioSource2 = AUDIOSRC2_CD,
        AudioSource2Extra = 317,
        AudioSource3 = AUDIOSRC3_HDD,
        AudioSource3Extra = 319,
        AudioSource4 = AUDIOSRC4_MP3,
        AudioSource4Extra = 321,
        AudioSource5 = AUDIOSRC5_DVD,
        AudioSource6 = AUDIOSRC6_VID,
        AudioSource6Extra = 324,
        AudioSource7 = AUDIOSRC7_SAT,
        AudioSource7Extra = 326,
        AudioSource8 = AUDIOSRC8_AUX,
        AudioSource8Extra = 328,
        AudioTuner = 329,
        AudioVolumeDown = AUDIODOWN,
        AudioVolumeSet = AUDIO_VOL_SET,
        AudioVolumeUp = AUDIOUP,
        BushT = DIMLVLOFF,
        CLC_Flash = CLC_TARGET,
        CLC_Motion = CLC_MOTION,
        CLC_Pulse = CLC_ONOFF,
        COOLMODE = TEMPCOOL,
        Calculation_Result = CALCULATION_RESULT,
        CallDisplay = 52,
        ChangeTempSensor = 335,
        Close10Percent = 336,
        Comfort = TEMPDAG,
        Continuous = TEMPSTANDBY,
        DIRECTION0 = TEMPDIR0,
        DIRECTION1 = TEMPDIR1,
        DIRECTION2 = TEMPDIR2,
        DIRECTION3 = TEMPDIR3,
        DIRECTION4 = TEMPDIR4,
        DIRECTION5 = TEMPDIR5,
        DIRECTION6 = TEMPDIR6,
        DIRECTIONSWING = TEMPDIRSWING,
        DOWN = TEMPDOWN,
        DRY = TEMPDRY,
        DayStandby = TEMPDAYSTANDBY,
        Dim = DIM,
        Dimmer_LVLOFF = DIMLVLOFF,
        Dimmer_ONOFF = DIM,
        Dimmer_SetFANSPEED_DOWN = ACTIONS_SPEED_DOWN,
        Dimmer_SetFANSPEED_NEXT = ACTIONS_SPEED_NEXT,
        Dimmer_SetFANSPEED_UP = ACTIONS_SPEED_UP,
        Dimmer_Set_LVL = DIMLVL,
        Down = 100,
        DownDirect = 356,
        EconomyA = TEMPNACHT,
        EconomyE = TEMPSTANDBYNIGHT,
        Flag = 15,
        HEATMODE = TEMPHEAT,
        HEATPROT = TEMPHEATP,
        Integrated = 361,
        Level = MOTOR_GO_TO_POSITION,
        MotorCalibration = MOTOR_CALIBRATE,
        MotorDeltaGotoPosition = 364,
        MotorDown = 365,
        MotorGotoPosition = MOTOR_GO_TO_POSITION,
        MotorOpenClose = 366,
        MotorPositionDown = 367,
        MotorSlatCalibration = 368,
        MotorSlatDeltaGotoPosition = 369,
        MotorSlatDown = 370,
        MotorSlatGotoPosition = MOTOR_SET_SLAT_POSITION,
        MotorSlatOpenClose = 372,
        MotorSlatPositionDown = 373,
        MotorSlatUp = 374,
        MotorStop = 375,
        MotorUp = 376,
        No_Change = 377,
        OnOff = 127,
        Open10Percent = 378,
        PlayPresetFM0 = AUDIOKEY0,
        PlayPresetFM1 = AUDIOKEY1,
        PlayPresetFM2 = AUDIOKEY2,
        PlayPresetFM3 = AUDIOKEY3,
        PlayPresetFM4 = AUDIOKEY4,
        PlayPresetFM5 = AUDIOKEY5,
        PlayPresetFM6 = AUDIOKEY6,
        PlayPresetFM7 = AUDIOKEY7,
        PlayPresetFM8 = AUDIOKEY8,
        PlayPresetFM9 = AUDIOKEY9,
        SENS_ISON = TEMPONOFF,
        SPEED1 = TEMPSPLOW,
        SPEED2 = TEMPSPMED,
        SPEED3 = TEMPSPHIGH,
        SPEEDAUTO = TEMPSPAUTO,
        SPEEDOFF = TEMPSTOP,
        SRC_EXTRA1 = AUD_EXTRA1,
        SRC_EXTRA10 = AUD_EXTRA10,
        SRC_EXTRA2 = AUD_EXTRA2,
        SRC_EXTRA3 = AUD_EXTRA3,
        SRC_EXTRA4 = AUD_EXTRA4,
        SRC_EXTRA5 = AUD_EXTRA5,
        SRC_EXTRA6 = AUD_EXTRA6,
        SRC_EXTRA7 = AUD_EXTRA7,
        SRC_EXTRA8 = AUD_EXTRA8,
        SRC_EXTRA9 = AUD_EXTRA9,
        SRC_NEXT = AUD_NEXT,
        SRC_PLAY = AUDIOSRC_PLAY,
        SRC_PREV = AUD_PREV,
        SRC_STOP = AUDIOSRC_STOP,
        Sens_Details = SENS_DETAILS,
        Set = 1,
        Set2nd = 8,
        SetCoolNight = 131,
        SetFanCoil = 22,
        SetNoPause = 410,
        SetOutput = 411,
        SetSoftTps = 412,
        SetWithLongPresOnly = 413,
        Set_LVL = DIMLVL,
        Set_LVL_LastLvl = DIMLVLLAST,
        Set_LVL_TOLAST = DIMLVLLAST100,
        Set_OUT_OFF = 135,
        Set_OUT_ON = 136,
        StandbyE = TEMPSTANDBYNIGHT,
        StepsAnd = 56,
        StepsOr = 57,
        Sun = MOTOR_SUN_FUNCTION,
        TOGGLE_BLIND_DOWN = 416,
        TOGGLE_BLIND_UP = 417,
        TS_CAMERA = 418,
        TS_CAMERA_MAIL = 419,
        TS_CAMERA_RECORD = 420,
        TS_DISPLAY = 421,
        TS_GOTO = 422,
        TemperatureSensor1Toggle = 125,
        UP = TEMPUP,
        Up = 140,
        UpDirect = 424,
        UpDown = 141,
        VoiceSource_Details = AUDIO_DETAILS,
        VoiceZone_Details = AUDIO_DETAILS,
        Wind = 426,
        ZONE_OFF = AUDIOOFF,
        ZONE_ON = AUDIOON,
        ZONE_SOURCE_0 = AUDIOKEY0,
        ZONE_SOURCE_1 = AUDIOKEY1,
        ZONE_SOURCE_2 = AUDIOKEY2,
        ZONE_SOURCE_3 = AUDIOKEY3,
        ZONE_SOURCE_4 = AUDIOKEY4,
        ZONE_SOURCE_5 = AUDIOKEY5,
        ZONE_SOURCE_6 = AUDIOKEY6,
        ZONE_SOURCE_7 = AUDIOKEY7,
        ZONE_SOURCE_8 = AUDIOKEY8,
        ZONE_SOURCE_9 = AUDIOKEY9,
        ZONE_SOURCE_FUNCTION_1 = AUD_EXTRA1,
        ZONE_SOURCE_FUNCTION_10 = AUD_EXTRA10,
        ZONE_SOURCE_FUNCTION_2 = AUD_EXTRA2,
        ZONE_SOURCE_FUNCTION_3 = AUD_EXTRA3,
        ZONE_SOURCE_FUNCTION_4 = AUD_EXTRA4,
        ZONE_SOURCE_FUNCTION_5 = AUD_EXTRA5,
        ZONE_SOURCE_FUNCTION_6 = AUD_EXTRA6,
        ZONE_SOURCE_FUNCTION_7 = AUD_EXTRA7,
        ZONE_SOURCE_FUNCTION_8 = AUD_EXTRA8,
        ZONE_SOURCE_FUNCTION_9 = AUD_EXTRA9,
        ZONE_SOURCE_PLAY = AUDIOSRC_PLAY,
        ZONE_SOURCE_PM = AUD_PREV,
        ZONE_SOURCE_PP = AUD_NEXT,
        ZONE_SOURCE_STOP = AUDIOSRC_STOP,
        ZONE_VOLUME_DOWN = AUDIODOWN,
        ZONE_VOLUME_MUTE = AUDIOMUTE,
        ZONE_VOLUME_TO = AUDIO_VOL_SET,
        ZONE_VOLUME_UP = AUDIOUP,
        hvac_cool = 457,
        hvac_dry = 458,
        hvac_extra = 459,
        hvac_heat = 460,
        hvac_off = 461,
        hvac_speed_auto = 462,
        hvac_speed_high = 463,
        hvac_speed_low = 464,
        hvac_speed_med = 465
    }

    /// <summary> All available arrows in the nbt-grid.</summary>
    public enum Arrows
    {
        ARROW_UP = 1,
        ARROW_DOWN = 2,
        ARROW_LEFT = 3,
        ARROW_RIGHT = 4,
        ARROW_OPEN = 5,
        ARROW_CLOSE = 6,
        ARROW_OPEN_VERTICAL = 7,
        ARROW_CLOSE_VERTICAL = 8,
        ARROW_PLUS = 9,
        ARROW_MINUS = 10,
        ARROW_CLOCK_WISE = 11,
        ARROW_COUNTER_CLOCK_WISE = 12,
        // Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
        // The motor form's arrow images (MotorDefinition) and the screen's MotorArrows read these as 1 to 12.
        LeftRight_close = ARROW_CLOSE,
        LeftRight_left = ARROW_LEFT,
        LeftRight_open = ARROW_OPEN,
        LeftRight_right = ARROW_RIGHT,
        MotorCCW = ARROW_COUNTER_CLOCK_WISE,
        MotorCW = ARROW_CLOCK_WISE,
        PlusMinus_minus = ARROW_MINUS,
        PlusMinus_plus = ARROW_PLUS,
        UpDown_close = ARROW_CLOSE_VERTICAL,
        UpDown_down = ARROW_DOWN,
        UpDown_open = ARROW_OPEN_VERTICAL,
        UpDown_up = ARROW_UP
    }

    /// <summary> Audio components.</summary>
    public enum Audio
    {
        MRX = 1,
        RC5ESI = 2,
        IR = 3,
        BEO = 4,
        BOSE = 5,
        LIFESTYLE = 6,

        /// <summary>
        /// The values below are limits and sector numbers, not component types.
        /// </summary>
        maxSource = 16,

        /// <summary>
        /// Must stay below 32.
        /// </summary>
        RS232_MAX_AMP = 24,  /* must be < 32 nbt limit */
        RS232_MAX_SRC = 16,
        RS232_MAX_OTH = 5,
        /// <summary>
        /// These three code counts must each stay below 42, because the code array has a fixed
        /// size.
        /// </summary>
        RS232_MAX_AMP_CODES = 40,  /* must be < 42 ,fixe size rs232code array  ->makes 512 bytes*/
        RS232_MAX_SRC_CODES = 25,  /* must be < 42 */
        RS232_MAX_OTH_CODES = 40,  /* must be < 42 */
        /// <summary>
        /// Start sectors for each stored area. SETUP begins at 21 and CODES at 32.
        /// </summary>
        RS232_STARTSECTOR_CONFIG = 0,            /* block 32,max size=20*512 = 512 config*/
        RS232_STARTSECTOR_SETUP = 21,            /* block 33,max size=8*512 ,worst case*/
        RS232_STARTSECTOR_CODES = 32,            /* block 34 */
    }

    /// <summary> Dev and Pc communication bootloader.</summary>	//komen uit t32file
    public enum Bootloader
    {
        /// <summary>
        /// Messages 1 to 7 are exchanged with the device; the comments give the direction of each.
        /// </summary>
        BOOT_REQUEST = 1,                        /* Request Upload - T32 to Dev	*/
        BOOT_INFO = 2,                           /* Information - Dev to T32	*/
        BOOT_ERASE = 3,                          /* Erase Page - T32 to Dev	*/
        BOOT_DATA = 4,                           /* 64bytes Data - T32 to Dev	*/
        BOOT_PACKETACK = 5,                      /* Packet Ack - Dev to T32	*/
        BOOT_VERIFY = 6,                         /* Verify (slave) Dev to T32	*/
        BOOT_FINISH = 7,                         /* Finish Bootloading - T32 to Dev	*/

        /// <summary>
        /// The result codes are 0 for success and 91 to 93 for failure; they do not overlap the
        /// message codes.
        /// </summary>
        BOOT_RES_ALLOK = 0,                       /* Packet Succesfully received --> decision prog ok, default*/
        BOOT_RES_WRONGCHSUM = 91,                 /* wrong checksum*/
        BOOT_RES_WRONGSIZE = 92,                  /* packet size too big*/
        BOOT_RES_DATASIZE = 93,                   /* too many programmed bytes in data*/
    }

    /// <summary> All available buttons on the touchscreens.</summary>
    public enum Buttons
    {
        /// <summary>
        /// Many values match the Actions numbers for the same function, for example AUD_VOL_UP = 32
        /// = AUDIOUP, and AUD_NEXT = 88.
        /// </summary>
        UP = 1,
        DOWN = 2,
        MENU = 3,
        ONOFF = 4,
        MODE = 5,
        SPEED = 6,
        DAY = 7,
        NIGHT = 8,
        STANDBY = 9,
        RESET = 10,
        MENU_Struct = 11,
        AUD_SRC_UP = 12,
        AUD_SRC_DOWN = 13,
        AUD_VOL_UP = 32,
        AUD_VOL_DOWN = 33,
        AUD_NEXT = 88,
        AUD_PREV = 89,
        AUD_ZONE_UP = 16,
        AUD_ZONE_DOWN = 17,
        AUD_MUTE = 77,
        AUD_ONONF = 34,
        AUD_PRESET1 = 79,
        AUD_PRESET2 = 80,
        AUD_PRESET3 = 81,
        AUD_PRESET4 = 82,
        AUD_PRESET5 = 83,
        AUD_PRESET6 = 84,
        AUD_PRESET7 = 85,
        AUD_PRESET8 = 86,
        AUD_PRESET9 = 87,
        AUD_PRESET0 = 78,
        SENS_TARGET_UP = 21,
        SENS_TARGET_DOWN = 22,
        SENS_PRESET_UP = 64,
        SENS_PRESET_DOWN = 50,
        SENS_MODE_UP = 30,
        SENS_MODE_DOWN = 52,
        SENS_ZONE_UP = 53,
        SENS_ZONE_DOWN = 54,
        SENS_ONOFF = 104,
        SENS_SPEED_UP = 31,
        SENS_SPEED_DOWN = 55,
        /// <summary>
        /// The page button values differ from Actions.PAGE_PREV to PAGE_NEXT (124 to 126).
        /// </summary>
        PAGE_PREV = 101,
        PAGE_MAIN = 102,
        PAGE_NEXT = 103,
        MENU_CLEAR = 110,
        MENU_SNOOZE = 111,
        MENU_DOWN = 112,
        MENU_UP = 113,
        MENU2_DOWN = 114,
        MENU2_UP = 115,
        MENU3_DOWN = 116,
        MENU3_UP = 117,
        MENU_LEFT = 118,
        MENU_RIGHT = 119,
        SENS_SETTINGS = 120 
    }
    /// <summary> All available clockoptions.</summary>
    public enum Clocks
    {
        /// <summary>
        /// Has the same value as General.max_regimes.
        /// </summary>
        MAX_REGIMES = 6,
        /// <summary>
        /// see <see cref="General.max_regimes"/> 
        /// </summary>
        REGIMES = 0x7FFF,

        /// <summary>
        /// RP_, LST_ and VIEW_ are separate groups that each start at 0, so members from different
        /// groups share values.
        /// </summary>
        RP_ONCE = 0,
        RP_MIN = 1,
        RP_HOUR = 2,
        RP_DAY = 3,
        RP_WEEK = 4,
        RP_MONTH = 5,
        RP_WORKD = 6,
        RP_WKEND = 7,
        RP_YEAR = 8,

        LST_CONT = 0,
        LST_WORKD = 1,
        LST_WKEND = 2,
        LST_SIMU = 3,
        LST_SPEC = 4,

        VIEW_ALL = 0,
        VIEW_THERMOSTAT = 1,
        VIEW_NONE_THERMOSTAT = 2
    }
    /// <summary> All supported types of Codex Camera.</summary>
    public enum Codex
    {
        /// <summary>
        /// JPEG with HTTP GET
        /// </summary>
        jpeg,
        /// <summary>
        /// M-JPEG with HTTP GET
        /// </summary>
        mjpeg,
        /// <summary>
        /// H264 with RTSP
        /// </summary>
        h264
    }
    /// <summary>Definition forms used by functions.</summary>	//dmestic use:
    public enum DefForm
    {
        GENERAL = 1,
        ANALOG = 2,
        DIGITAL = 3,
        AUDIO = 4,
        /// <summary>
        /// Its value is negative, unlike the other forms.
        /// </summary>
        NEW = -1,          /* field with new structure*/
        //alle forms voor definitions
        INPUTS1 = 5,
        INPUTS2 = 6,
        INPUTS3 = 7,
        INPUTS4 = 8,
        INPUTSA = 9,
        REMOTE = 10,
        RELAIS = 11,
        MOTOR = 12,
        DIMMER = 13,

        //userdefined
        CONSTRUCTOR = 1024,
        CMBINTERFACESCHANGED = 1025,
        SWCHANGED = 1026,
        // Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
        // The input form knows three kinds (SetActiveInput): a key or input (INPUT, whose function tabs
        // FillTabsFunctions fills), a sensor (SENSOR) and an audio zone (AUDIO); a name the form is opened or
        // clicked with takes the kind it stands for.
        AUDIOZONEFORM = AUDIO,
        AUTOMATION_BUTTONS = 1028,
        AudiozoneSetup = AUDIO,
        BUTTON = INPUT,
        BUTTONS = INPUT,
        INPUT = 1032,
        INPUTFORM = INPUT,
        INPUTSENSOR = 1034,
        INPUT_SENSOR_DEF = SENSOR,
        IRIIS_INTERFACE_DETECTOR_MOTION = INPUT,
        Input = 1037,
        InputSetSetup = SENSOR,
        Koppelvlak = 1039,
        OutputSetup = INPUT,
        SCENARIO = 1041,
        SENSOR = 1042,
        SENSORZONEFORM = SENSOR,
        SS = INPUT,
        TEMPERATURE_SENSOR_INPUT = SENSOR,
        UNKNOWN = 1046,
        ZONES = 1047,
        ZONESETS = 1048
    }

    /// <summary>All possible error codes send by bus or device hardware.</summary>
    public enum Errors
    {
        // Bus errors
        BUS_ERR_SND_BUSY = 110,
        BUS_ERR_SND_NOTFOUND = 111,
        BUS_ERR_SND_BUSERROR = 112,
        BUS_ERR_SND_NOACK = 113,
        BUS_ERR_SND_WRONGACK = 114,
        BUS_ERR_RCV_NOCMD = 120,
        BUS_ERR_RCV_OTHERADDRESS = 121,
        BUS_ERR_RCV_DATAADDRESS = 122,
        BUS_ERR_RCV_ADDRESSDATA = 123,
        BUS_ERR_RCV_NODATA = 124,
        BUS_ERR_RCV_WRONGCHSUM = 125,
        BUS_ERR_RCV_TOLONG = 126,
        BUS_ERR_SND_TOEARLY = 127,
        BUS_ERR_SWBUG1 = 101,
        BUS_ERR_SWBUG2 = 102,
        BUS_ERR_SWBUG3 = 103,
        BUS_ERR_SWBUG4 = 104,
        BUS_ERR_SWBUG5 = 105,
        BUS_ERR_SWBUG6 = 106,
        BUS_ERR_SWBUG7 = 107,
        BUS_ERR_SWBUG8 = 108,
        BUS_ERR_SWBUG9 = 109,
        BUS_ERR_SWBUGA = 115,
        UNKNOWN_LAST_NOK = 128,
        MAX_BUS_ERROR = 239,

        // Device errors
        DEV_ERR_NODATA = 255,
        DEV_ERR_NOT_FOUND = 254,
        DEV_ERR_ERROR = 253,
        DEV_ERR_NOPOWER = 252,
        DEV_ERR_NOMESS = 251,
        DEV_ERR_NOLOOP = 250,
        DEV_ERR_NOSLAVE = 249,
        DEV_ERR_VERSION = 240,

        // Specific errors
        UnKnowLastOK = 1,		//answer layer4
        ERROR_NO = 0,		//geen error
        ERROR_MULTIPLE = 2,		//multiple root error
        ERROR_DEV_CENTRAL = 3,		//central error	(dev layer4)
        ERROR_DEV_OVERHEAT = 4,		//overheat
        ERROR_DALI_LAMP = 5,		//lamp error	(dev layer4)
        ERROR_DALI_BALLATST = 6,		//ballast voltage (dev layer4)
        ERROR_DALI_POWER = 7,        //power no schortcircuit voltage (dev layer4)
        ERROR_DALI_NOTFOUND = 8,		//ballast not found (dev layer4)
        ERROR_DALI_BUS = 9,		//bus failure (dev layer4)
        ERROR_HVAC_ERROR = 10,       //Fancoil
        ERROR_DEV_CALIBRATE = 11,       //motor;

    }

    /// <summary>Fan Coil valve</summary>
    public enum FanCoilValve : byte
    {
        /// <summary>
        /// The enum is byte-based and starts at 4.
        /// </summary>
        VALVE1 = 4,
        VALVE2 = 5
    }

    /// <summary>The appliances to which a fan coil could be connected</summary>
    public enum FanControlType : byte
    {
        /// <summary>
        /// These values are stored as bytes; the fan-coil pipe types start at 120.
        /// </summary>
        TDS13522 = 101,
        AC_MOTOR_OR = 102, //The 230Vac motor switch is in OR configuration. This means you can activate one single speed.
        ELECTRONIC_CONTROL_AND = 103, //The fan coil has 4 analogue 0...10V voltage inputs, which control the different fan speeds (OR configuration with overlap at speed change).
        FCU_2PIPE = 120,
        FCU_4PIPE = 121,
        // Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
        Inverter = 122,
        LCON_LIGHTS_3_FANS_SPEEDS_3_VALVES = 123,
        // The ventilation form's fan types are 102 and 103 (TTVentilation.mFanTypes): three relay speeds (OR)
        // or the analogue control (five steps).
        Multispeed_3_fans = AC_MOTOR_OR,
        Multispeed_4_fans = ELECTRONIC_CONTROL_AND,
        PSU_3_fans = 126,
        _2PIPE = FCU_2PIPE,
        _4PIPE = FCU_4PIPE
    }

    /// <summary>All different dimming beahaviours from the internal fan devices</summary>
    public enum FanDimmers
    {
        NONE,
        ANALOG //enkel relais
    }

    /// <summary>The fan speeds internal read and written by fan - used for communication too by fix values</summary>
    public enum FanSpeed : byte
    {
        /// <summary>
        /// The values are implicit, 0 to 4, and are used in communication, so the order must not
        /// change.
        /// </summary>
        OFF,
        LOW,
        MED,
        HIGH,
        FULL,
        // Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
        Full = FULL,
        High = HIGH,
        Low = LOW,
        Med = MED,
        Off = OFF
    }

    /// <summary>Supportet number of speeds</summary>
    public enum FanSupportedSpeeds : byte
    {
        /// <summary>
        /// The count starts at 1 for two steps, so each value is the number of steps minus one
        /// (FIVE_STEPS = 4).
        /// </summary>
        TWO_STEPS = 1,
        TREE_STEPS,
        FOUR_STEPS,
        FIVE_STEPS, //analogue fan coil
        // Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
        // Steps count Off: NO_CONTROL is Off and Full (TTMultiSpeedFanBase.FAN_SPEEDS), shown as two steps.
        NO_CONTROL = TWO_STEPS,
        Three = TREE_STEPS,
        _2STEPS = TREE_STEPS,
        _3STEPS = FOUR_STEPS,
        _4STEPS = FIVE_STEPS
    }

    /// <summary> Returnvalues for functionselection form.</summary>
    public enum FncSel
    {
        FNC = 1,
        LD = 2,
        LVL = 3,
        FADEIN = 4,
        FADEOUT = 5,
        DLA = 6,
        ACTION = 7,
        NEW = 8,
        EDIT = 9,
        CONDITION = 10,
        DATA = 11
    }

    /// <summary> All capable devices.</summary>
    public enum Functions
    {
        /// <summary>
        /// The values are not in order, and some of them match Actions values (for example
        /// MTRUPDOWN = 55, IP_VIDEO_DOORPHONE = 218).
        /// </summary>
        NO = 0,			/*device not in use*/
        REL = 1,			/*relays*/
        DIM = 2,			/*dimmmers*/
        PROCES = 3,		/*logical flowchart*/
        IFELSE = 4,		/*if then else*/
        TIMED = 5,		/*timed triggers*/
        MOTOR = 6,		/*external motors*/
        FAN = 7,		/*ventilation*/
        LMD = 8,		/*loadmodules*/
        TLM = 9,		/*timed loadmodules*/
        GMD = 10,		/*groupmodules*/
        TRANS = 11,		/*transmitter*/
        MOTION = 12,		/*generic fnc*/
        DIM_GROUP = 13,		/*dimmergroups*/
        REGIME = 14,		/*regime*/
        FLAG = 15,		/*flag toggle/one shot*/
        OLED = 16,
        VENTILATION = 19,		/*ventilation*/
        ASTRO_CLOCK = 27,		/*AstronomicalClock*/
        TOUCHSCREEN = 18,		/*nbtgui nbt basisscherm(userdev)*/
        MTRUPDOWN = 55,		/*motors up down directly*/
        BUSMOTOR = 103,		/*intelligent bus motor*/
        SENSOR = 20,		/*temperature controller*/
        ENERGY = 21,		/*external energy meter*/
        FAN_COIL = 22,		/*fan coil controller*/
        CALCULATION = 23,		/*average max min sensors*/
        IR_COOKIE = 24,		/*IR Cookie*/
        LCD = 30,		/*external lcd & key*/
        AUDZONE = 31,		/*speakers*/
        AUDSOURCE = 119,		/*audio source*/
        TPBEEP = 51,		/*Generate beep sound in TouchPanels */
        TPKEY = 52,		/*Turn on/off TouchPanel key leds */
        SERVICE = 53,		/*user service settings*/
        TPDISP = 54,		/*IO manager led bus message */
        SPEEDAND = 56,		/*And map for motors*/
        SPEEDOR = 57,		/*Or map for motors not used*/
        COND = 60,		/*condition*/

        SECZONE1 = 61,		/*alarm section pers√∂nlichkeit functions*/

        SENSEXT = 65,		/*external temp controller*/
        AUDEXT = 66,		/*external audio source*/
        OPTION = 67,		/*option&settings*/
        TPLCDS = 68,		/*service and glcd png*/
        CLKFNC = 69,		/*regime pers√∂nlichkeits functions*/
        SERVUS = 70,		/*servus volume */
        OTHERSERIALDEV = 129,	/*external serial device*/
        STEP = 118,		/*step file*/

        REMOTEESC = 120,		/*IR control*/
        REMOTEPTV = 121,
        REMOTEF1 = 122,
        REMOTEF2 = 123,
        REMOTEUP = 124,
        REMOTELEFT = 125,
        REMOTEENTER = 126,
        REMOTERIGHT = 127,
        REMOTEDOWN = 128,
        /*links only*/

        IINTERF = 100,		/*inputmodule*/
        ROOM = 101,		/*room*/
        LOAD = 102,		/*output*/
        READERS = 104,		/*reader groups*/
        OINTERF = 105,		/*outputmodule*/

        INPUT0 = 110,		/*input0*/
        INPUT1 = 111,		/*input1*/
        INPUT2 = 112,		/*input2*/
        INPUT3 = 113,		/*input3*/
        INPUT4 = 114,		/*input4*/
        INPUT5 = 115,		/*input5*/
        INPUT6 = 116,		/*input6*/
        INPUT7 = 117,		/*input7*/

        ROOMSECTIONS = 152,		/*servus sections displayed at startup */
        SERVUSVOLUME = 153,
        SERVUSROOM = 154,		/*servus rooms -> global rooms relayisation*/
        TV = 155,		/*servus tv*/
        RADIO = 156,		/*servus radio*/
        CAMERA = 157,		/*servus camera*/
        SERVUSPIC = 158,		/*servus picture overview*/

        SECZONE2 = 189,
        SERVUSICON = 201,		/*servus data*/
        CARDSOFT = 202,
        INPUTS = 203,		/*input groups*/
        OUTPUTS = 204,		/*output groups*/
        FUNCTIONS = 206,		/*ALL functions no motors not TPS*/
        OINTERFACES = 207,		/*outputmodule TPS*/
        RELAYLIST = 208,		/*Sub of FUNCTIONS*/
        DIMMERLIST = 209,		/*Sub of FUNCTIONS*/
        MOTORLIST = 210,		/*Sub of FUNCTIONS*/
        /// <summary>
        /// Its value, 219, sits between the other list values.
        /// </summary>
        CEILINGFANLIST = 219,   //Sub of FUNCTIONS (only one)
        IINTERFACES = 211,		/*module inputs TPS*/
        AUDZONES = 212,		/*alle audiozones*/
        SENSZONES = 213,		/*alle sensor zones*/
        INPUTLIST = 214,		/*Sub of INPUTS*/
        SERVUSSCREEN = 215,		/*servus screens indicates the sytle of the picturepage*/
        GUI = 216,		/*other image that the icons*/

        RGB = 217,  //RGB Deviecs
        TW = 220,   //TW Deviecs
        IP_VIDEO_DOORPHONE = 218,

        //Fan Coil
        FAN_COIL_LIST = 222,

        CENTRALE = 250,
        EXTENDERRORS = 254,
        LOGS = 255,
        /// <summary>
        /// Values from 1000 up are not in the order they are declared: RGBUPDOWN = 1006 comes after
        /// 1011.
        /// </summary>
        GUISOFT = 1000,         /*fncs derived form nbtgui program*/
        PROSOFTFNC = 1001,
        GUIGOTOPAGE = 1002,
        CAM1 = 1003,
        RGB_GUI1 = 1004,         /*special function in generating nbt for the RGBplay*/
        URL1 = 1005,			/*url van de guitoucheditor*/
        EXT_PROGRAM1 = 1009,		/*ext programma van entra*/
        GRAFIEK1 = 1010,		/*grafiekviewer die iconenfuncties laad bij parameters*/
        VIDEO_DOORPHONE = 1011,		/*Video door phone function*/
        RGBUPDOWN = 1006,		/*RGB buttons standaard -start- en registratie*/
        RGBUP = 1007,
        RGBDOWN = 1008,

        //touch panel actiegebonden initialisatie =extra passwoord
        CLC = 25,
        CTC = 26,

        /*derived from functions group */
        MOTORGROUP = 40,
        RGBGROUP = 41,
        TWGROUP = 42,
        // Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
        ADC = SENSOR,
        ADC_32B = 28,
        AUDIO_CONNECT_ZONE = SECZONE2,
        Audio = 32,
        CDIMMER = TW,
        CEILINGFAN = VENTILATION,
        CMP = 35,
        CONDITION = COND,
        Calculation = CALCULATION,
        Condition = COND,
        DEVICE = 38,
        DIMMER = DIM,
        DIRK_GROUP = 43,
        DaylightCurve = CTC,
        Dim = DIM,
        DimSoft = 45,
        FANCONTROL = FAN,
        // The function selector's F names: the code of the master-list entry each one offers; FDimmerIO_* are stored-only.
        FDIO_Down = RGB,
        FDIO_Fade = TW,
        FDec = IP_VIDEO_DOORPHONE,
        FDecrStepFnc = GMD,
        FDecrStepSpeedFnc = PROCES,
        FDimmerIO_Down = 59,
        FDimmerIO_Fade = 62,
        FDimmerIO_Up = 63,
        FDownDimmer = FAN,
        FHeatCool = FAN_COIL,
        FInc = TPBEEP,
        FIncrStepFnc = TLM,
        FIncrStepSpeedFnc = IFELSE,
        FLASH = 75,
        FMainMenu = LCD,
        FMemory = 77,
        FMonMax = TPDISP,
        FNC_AUDIO = 79,
        FNC_DIMMER = 80,
        FNC_FAN = 81,
        FNC_LMD = 82,
        FNC_MESSAGE = 83,
        FNC_RELAY = 84,
        FNC_RGBD = 85,
        FNC_STEP = 86,
        FNC_TCD = 87,
        FNC_TLM = 88,
        FNC_WEATHER = 89,
        FNSPreset = 90,
        FNextFnc = DIM,
        FNextFncContinuous = AUDZONE,
        FOff = NO,
        FOn = REL,
        FOnAlways = STEP,
        FOnDay = TRANS,
        FOnExtern = REGIME,
        FOnNight = CLC,
        FOnOff = COND,
        FOnOffLevel = FLAG,
        FPIR = MOTION,
        FPassAsciiString = OTHERSERIALDEV,
        FPrevFnc = GUI,
        FPrevFncContinuous = SENSOR,
        FRandomFnc = LMD,
        FToggle = CALCULATION,
        FToggleLevel = VENTILATION,
        FUNCTION_ASTRO_CLOCK = 134,
        FUNCTION_CALCULATION = 135,
        FUNCTION_CLC = 136,
        FUNCTION_COMPARISON = 137,
        FUNCTION_CONDITION = 138,
        FUNCTION_DAYLIGHT_CURVE = 139,
        FUNCTION_DIM_GROUP = 140,
        FUNCTION_ENERGY_MANAGEMENT = 141,
        FUNCTION_FAN_COIL = 142,
        FUNCTION_FAN_VENTILATION = 143,
        FUNCTION_GENERAL_MOOD = 144,
        FUNCTION_LOCAL_MOOD = 145,
        FUNCTION_MOTION_DETECTOR = 146,
        FUNCTION_MOTOR = 147,
        FUNCTION_MOTOR_GROUP = 148,
        FUNCTION_MSG = 149,
        FUNCTION_MSG_FLAG = 150,
        FUNCTION_PROCESS = 151,
        FUNCTION_RGB_DAC = 159,
        FUNCTION_RGB_GROUP = 160,
        FUNCTION_SCENARIO = 161,
        FUNCTION_SECURITY_ZONE = SECZONE1,
        FUNCTION_SECURITY_ZONE_DIMMING_GROUP = SECZONE2,
        FUNCTION_TC_DAC = 164,
        FUNCTION_TC_GROUP = 165,
        FUNCTION_TIMED_FUNCTION = 166,
        FUNCTION_TIMED_LMOOD = 167,
        FUNCTION_TRANSLATION = 168,
        FUNCTION_VENTILATION = 169,
        FUpDimmer = MOTOR,
        FUpcomingTimGlobal = BUSMOTOR,
        FUpcoming_Tim = TIMED,
        FVariableMode = TPKEY,
        Fan = FAN,
        FanCoil = FAN_COIL,
        GENERALMOOD = GMD,
        GMd = GMD,
        GROUP_CDIMMER = TWGROUP,
        GROUP_SHUTTER = MOTORGROUP,
        HVAC = 177,
        IfElse = IFELSE,
        Internal = 178,
        LATCH = 179,
        LMd = LMD,
        LOCALMOOD = LMD,
        LoadSwitch = 181,
        MESSAGE = TPDISP,
        MTouchX = 183,
        MotionDetector = MOTION,
        Motor = MOTOR,
        MotorAction = 185,
        MotorGroup = MOTORGROUP,
        MultiMedia = 186,
        PROCESS = PROCES,
        PUSH_BUTTON = IINTERF,
        Proces = PROCES,
        Quit = 190,
        RELAY = REL,
        RELAY_POSITION = 192,
        RGBDIMMER = RGB,
        RGBDimmerGroup = RGBGROUP,
        RGB_DIMMER = 195,
        RGB_GROUP = RGBGROUP,
        SOURCE = AUDSOURCE,
        SOURCE_PREPARED = OTHERSERIALDEV,
        Scenario = 198,
        SenseMonitor = 199,
        Sensor = SENSOR,
        Step = STEP,
        SwitchONOFF = 200,
        SwitchONOFF103 = BUSMOTOR,
        SwitchOnForTime = 221,
        TCDIMGROUP = TWGROUP,
        TCDIMMER = TW,
        TCDimmerGroup = TWGROUP,
        TLMd = TLM,
        TSE_FANCOIL = 227,
        TSE_VENTFNC = 228,
        ThermAdjust = MOTOR,
        Thermostat = TPDISP,
        Timer = TIMED,
        Transition = TRANS,
        Transparent = 233,
        VOICE_PLOT = 234,
        VOICE_ZONE = AUDZONE,
        Ventilation = VENTILATION,
        VirtualKey = 236,
        Weather = 237,
        Sequence = 238,
        LCDBACKLIGHT = 300,
        TEMPCTRLCOUPLED = 301,
        OVERRIDESYSTEMCOUPLED = 302
    }

    /// <summary> The general settings that will fit in every NBT file.</summary>
    public enum General
    {
        /// <summary>
        /// Lengths and maximums share this enum with layout and counter values; several of them (6,
        /// 50) appear more than once.
        /// </summary>
        lengtenaam = 50,		 /*lengte van een naam*/
        lengtehalf = 25,		 /*lengte van een halve naam*/
        lengtedtmf = 5,		 /*max amount of characters agreed with deftool2.0 012005*/
        lengtegravering = 7,		 /*lengte engraving(+endofchar)*/
        lengtemessage = 16,		 /*lengte van een timer message*/
        /********aantal functies************/
        max_sw = 8,			 /*max number of switches of a function*/
        max_op = 8,			 /*max number of options inside a function*/
        max_lmfncset = 10,		 /*max number of functions in loadmodule*/
        max_gmfncset = 5,		 /*max number of loadmodules in a groupmodule*/
        max_seczones = 512,		 /*max number of seczones*/
        max_rooms = 50,		 /*max number of rooms same in general.H*/
        max_items = 600,		 /*max number of items*/
        max_sens = 6,		 /*max number of sensors*/
        max_list = 50,		 /*same in dev \bbbibcfg.ini*/
        max_regimes = 6,		 /*max number of regimes defined inside general.h*/
        max_service = 2,		 /*max number of tones(=buttons)*/
        max_sections = 50,		 /*max number of sections*/

        ORIENTATION_DEFAULT = 0,/* normal orientation */
        ORIENTATION_ROTATED = 1,/* upside down orientation */
        /******counters***************************/
        inputNumberLatchCount = 16, /* Number of latches in the dev*/

    }

    public static class GlobalConstants
    {
        /// <summary> Specifies the name of the secure mail server</summary>
        public const string CyladexSecureMailServer = "securemail.example";
    }

    /// <summary>
    /// Allowed temperature ranges. The maximum setting goes from 20 to 40 (16 to 40 for the IR
    /// cookie), default 30. The minimum setting goes from 5 to 30, default 5.
    /// </summary>
    public static class GlobalSettings
    {
        /// <summary>Maximum posible value of Maximum Temperature </summary>
        public const float MaximumMaxTemperature = 40.0f;
        /// <summary>Minimum posible value of Maximum Temperature </summary>
        public const float MinimumMaxTemperature = 20.0f;
        /// <summary>Minimum posible value of Maximum Temperature for IR Cookie</summary>
        public const float MinimumMaxTemperatureIrCookie = 16.0f;
        /// <summary>Default Value of Maximum Temperature </summary>
        public const float DefaultMaxTemperature = 30.0f;

        /// <summary>Maximum posible value of Minimum Temperature </summary>
        public const float MaximumMinTemperature = 30.0f;
        /// <summary>Minimum posible value of Minimum Temperature </summary>
        public const float MinimumMinTemperature = 5.0f;
        /// <summary>Default Value of Minimum Temperature </summary>
        public const float DefaultMinTemperature = 5.0f;

    }

    /// <summary> Some functions can be grouped together and executed simultaneously with one group message..</summary>
    public enum Groups
    {
        UNKNOW = 0,
        OUT_ALL = 1,
        OUT_RELAYS = 2,
        OUT_DIMMERS = 3,
        OUT_MOTORS = 4,
        OUT_FANS = 5,

        INT_ALL = 6,
        INT_TOUCHPANELS = 7,
        INT_INPUTS = 8,
        INT_SENSORS = 9,
        INT_AUDIOZONES = 10,
        INT_SPECIALS = 11,

        //SPECIAL DATA
        IINTERFACES = 12, //alle generic data gm daarop kan vuur
        OUT_DIMMERS_RELAYS = 13, //all these combines into one dimmer button in the gui
        // Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
        TEMP_DEC = 14,
        TEMP_INC = 15,
        TTAUDIOSOURCE = 29,
        TTAUDIOZONE = 17,
        TTBUTTON = 52,
        TTDIMMER = 2,
        TTDRYCONTACT = 20,
        TTLCD = 16,
        TTMOTOR = 22,
        TTNONE = 23,
        TTOTHERDEVICE = 24,
        TTOUTPUT = 25,
        TTREADER = 26,
        TTRELAY = 1,
        TTSENSOR = 28
    }

    /// <summary> All purposes for the GUI program.</summary>
    public enum Gui
    {
        /// <summary>
        /// Icon kinds use 0 to 11, and the write targets reuse 1 to 3.
        /// </summary>
        ICON_ALL = 0,
        ICON_LIGHT = 1,
        ICON_DEVICE = 2,
        ICON_MOOD = 3,
        ICON_MOTOR = 4,
        ICON_SENSOR = 5,
        ICON_AUDIO = 6,
        ICON_CAM = 7,
        ICON_NO_CHANGE = 8,
        ICON_CLOCK = 9,
        ICON_TEMP = 10,
        ICON_ENERGY = 11,
        WRITE_NBT = 1,
        WRITE_EXPORT = 2,
        WRITE_DOIP = 3
    }

    /// <summary> Results of IR commands.</summary>
    public enum IRCommandResults
    {
        READY = 1,
        OK = 2,
        NO_CODE_RECORDED = 3,
        /// <summary>
        /// Error results start at 100; 1 to 3 are ordinary outcomes.
        /// </summary>
        COM_PORT_ERROR = 100,
        COMMUNICATION_PROGRESS = 101,
        CODE_TOO_LONG = 102,
        NO_TDS14042_CONNECTED = 103,
        ERROR = 104,
        NO_CODE_SELECTED = 105,
        COM_TIMEOUT = 106,
        COM_EXCEPTION = 107,
        DESCRIBED_ERROR = 108,
        // Names the rest of the code uses: an alias where a name or TDS code in the tree gives the value, else a new value.
        COM_BUSY = 109,
        COM_ERROR = 110,
        COM_NOT_OPENED = 111,
        Code_length_error = CODE_TOO_LONG,
        Com_port_error = COM_PORT_ERROR,
        ERROR_CAT5_IR_COM = 113,
        Internal_error = 114,
        LEARN_OK = OK,
        Load_data_error = NO_CODE_SELECTED,
        Load_data_ready = 117,
        NO_ANSWER_TO_TEST_MESSAGE = 118,
        No_ircode_error = 119,
        No_ircode_recorded = NO_CODE_RECORDED,
        No_irgenerator_error = NO_TDS14042_CONNECTED,
        No_led_attached_error = 122,
        PORT_NOT_OK = COM_PORT_ERROR,
        READY_TO_RECORD_CODE = READY,
        RECORD_FAILED = 125,
        RECORD_FAILED_CODE_TOO_LONG = CODE_TOO_LONG,
        Result_OK = OK,
        Result_error = ERROR,
        Result_message = 129,
        Unknown = 130
    }

    #endregion
}
