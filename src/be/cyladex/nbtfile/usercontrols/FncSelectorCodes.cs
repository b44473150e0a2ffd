using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtfile.usercontrols
{
    /// <summary>
    /// Codes the function selector tests. A code a device or form in the tree is built with (a
    /// function code, a parent code a form passes to setParentFnc, an Actions value) is taken from
    /// there; the others have values of their own, apart from the known ones and within a byte where
    /// they are compared with a function set's byte fields.
    /// </summary>
    public partial class FncSelector
    {
        /// <summary>
        /// Functions as GetFunctionSelectorFunction returns them, and parent codes. The display
        /// function carries the action as its load (30, as getDevNrCenAct sends it); the control
        /// interfaces are addressed as the OLED display block (16) they write.
        /// </summary>
        private enum TTFunctions
        {
            None = Functions.NO, GeneralMood = Functions.GMD, Regime = Functions.REGIME, Sensor = Functions.SENSOR,
            Ventilation = Functions.FAN_COIL, MediaZone = Functions.AUDZONE, BeepTP = Functions.TPBEEP,
            Services = Functions.SERVICE, Messages = Functions.TPDISP, Thermo = Functions.SENSEXT, TimeEvent = Functions.CLKFNC,
            MediaSource = Functions.AUDSOURCE, Media2Way = Functions.OTHERSERIALDEV, RGBResult = Functions.RGB,
            VideoDoorphone = Functions.IP_VIDEO_DOORPHONE, Light2Big = Functions.TW,
            DisplayControl = Functions.LCD, ControlInterfaces = Functions.OLED,
            Accessories1 = 239, Accessories2, TCAccessories, DIGAccessories, Thermo3TP, WindGuard, MediaGroup,
            DigitalInput,
            AirCo = 1101, UniversalInterval, AutoGeneralMood, AutoGeneralLightingMood, AutoToggleGeneralMood
        }

        /// <summary>Options of an air-conditioning parent.</summary>
        private enum TTOlAirCoMode { Mode3 = 3, Mode4 = 4, Mode5 = 5 }

        /// <summary>
        /// Parent codes of the logic editors and the temperature items they offer; the items are
        /// the Actions values of the same reading.
        /// </summary>
        private enum Logic
        {
            TIMESWITCH = Functions.CLKFNC, LT_COMMAND = 249, LT_TEMP_COMMAND = 251, GRAPHS = 252,
            TMP_TARGET = Actions.SENS_TARGET, TMP_CURRENT_TEMP = Actions.SENS_LEVEL, TMP_TARGET_SETTEMP_C1 = Actions.TEMPSETDAG,
            TMP_HAS_HEAT_REQ = Actions.TEMP_HEAT_REQUESTED, TMP_HAS_COOL_REQ = Actions.TEMP_COOL_REQUESTED,
            ONOFF = Actions.TEMPONOFF, TMP_CURRENT_TEMP_INT = 253
        }

        /// <summary>Tunable-white actions; SetTemperatureColor is Actions.TUNE_WHITE.</summary>
        private static class ACDimTc
        {
            public const byte SetTemperatureColor = (byte)Actions.TUNE_WHITE, TemperaturUp = 226, TemperaturDown = 227;
        }

        private enum VariableActions { VVreg = 1 }

        /// <summary>Functions whose loads are listed per output interface; a blinder is a motor.</summary>
        private enum FunctionFunction { FncRelay = Functions.REL, FncDimmer = Functions.DIM, FncBlinder = Functions.MOTOR, FncStairlight = 247, FncPwmLight = 248 }

        /// <summary>Parent codes of the scenario editors.</summary>
        private enum Function { FncMultiscenario = 245, ExtendedMultiScenario = 246 }

        /// <summary>Output interface kinds whose channels are switched lights or plain switches (values no listed kind uses).</summary>
        private enum AddressType { Light = 208, Switch = 209 }

        /// <summary>
        /// Function codes (mFnc) the level list is chosen by; the commented numbers in the switch
        /// and the device each case reads give most of them (the regime's loads are its modes, the
        /// beep's levels a number of times, the RGB and tunable-white groups pair with their dimmers).
        /// </summary>
        private const int ACT_NONE = 0, ACT_OUTPUT = 1, ACT_DIMMER = 2, ACT_MOOD_REMOTE = 5, ACT_MOTOR = 6,
            ACT_MOOD_LOCAL = 8, ACT_LOGIC = 14, ACT_ENABLE = 15, ACT_VENTILATION = 19, ACT_SENSOR = 20, ACT_KNOB = 23,
            ACT_ENABLE_TRIGGER = 30, ACT_SHUTTER = 40, ACT_BUS_OUTPUT = 41, ACT_TUNABLE_WHITE_CHANGE = 42,
            ACT_GIVE_TIMED_MSG = 51, ACT_INTERFACE = 53,
            ACT_ANNUNCIATOR = 54, ACT_SAFETY = 61, ACT_SCENARIO = 118, ACT_GROUP_ENABLE = 216,
            ACT_SYS_OUT_RGB = 217, ACT_TC_LIGHT = 220,
            ACT_PROTECT = 160, ACT_PULSE = 162, ACT_ON_BLINK = 163, ACT_SCENARIO_INTERFACE = 164,
            ACT_COUNTER = 165, ACT_SAFETY_EIA = 166, ACT_SAFETY_SAS = 167,
            ALIAS_AQL_SENSOR = 170, ACT_SET_LANGUAGE = 171;

        /// <summary>Actions (Act) tested inside the dimmer, fan and video-doorphone cases.</summary>
        private const int ACT_DIM_OFF = 0, ACT_DIM = (int)Actions.DIM, ACT_DIM_OFF_TOGGLE = (int)Actions.ACTIONS_TOGGLE_LVL_OFF,
            ACT_FAN_ON_OFF = (int)Actions.ON, ACT_FAN_STEP = (int)Actions.ACTIONS_SPEED_NEXT, ACT_FAN_SPEED = (int)Actions.ACTIONS_SPEED_SET,
            ACT_FAN_UP = (int)Actions.ACTIONS_SPEED_UP, ACT_FAN_DOWN = (int)Actions.ACTIONS_SPEED_DOWN, ACT_FAN_MODE = 14,
            ACTION_INCOMING_VIDEODOORBELL = 1, ACTION_ACTIVITY_VIDEODOORBELL = 2, ACTION_INCOMING_PHONECALL_VIDEODOORBELL = 3,
            ACTION_SHOW_OLED_PAGE = 4, FNC_RESET = 5,
            ACT_TRIGGER_COUNTING = 1, ACT_LOAD_COUNTER = 2, ACT_TRIGGER_COUNTER = 3;

        /// <summary>Loads: none, and the beep and MP3 outputs of an interface.</summary>
        private const int BUSDEVICE_NONE = -1, INTERFACE_BEEP = 1, INTERFACE_MP3 = 2;
    }
}
