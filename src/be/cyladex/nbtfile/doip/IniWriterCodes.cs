namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Codes the writer puts in the files it makes. Where the tree gives a value (a function code
    /// that a device is built with, a panel number the GUI code tests) the code takes it; the
    /// others have values of their own, kept apart from the known ones.
    /// </summary>
    public partial class IniWriter
    {
        /// <summary>Panel kinds of a GUI table (DoipGuiTable.TDS), as TTMessage names them.</summary>
        private enum GUITds { NoTDS = 15100, iSGUI = 15101, PROTdouch = 15105, CTOUCH = 15111 }

        /// <summary>
        /// Function codes of a control-interface button after getDevNrCenAct (6 and 40 are sent as
        /// 103, 42 as 220, 12 as 5).
        /// </summary>
        private enum Devices
        {
            CONTROLS_RELAY = 1, CONTROLS_DIMMER = 2, CONTROLS_FLAG = 15, CONTROLS_MOTOR_GROUP = 40,
            CONTROLS_MOTOR = 103, CONTROLS_DIMMER_PROPORTIONAL = 217, CONTROLS_DIMMER_DYNAMIC = 220,
            CONTROLS_BINARY = 240, CONTROLS_RELAY_DYNAMIC = 241, CONTROLS_RELAY_PULSE = 242, CONTROLS_MOTOR_DYNAMIC = 243
        }

        /// <summary>Event numbers the control interface holds in a button's two parameter bytes.</summary>
        private enum ControlInterfaceEvents : byte
        {
            RelayOff = 1, RelayOn, RelaySwitch, RelayStop, RelayPulse, RelayOffPulse, RelayTimer, RelayUpStop,
            RelayImpulse, RelaySeries, Feedback, GoUp, FlagOn, LogicSet
        }

        /// <summary>Actions of a binary (flag) output: the OFF and ON of Actions.</summary>
        private enum LogicActions { LogicReset = 0, LogicSet = 255 }

        /// <summary>
        /// Button actions on relay, motor and dimmer outputs. Off, On, the dim actions and the motor
        /// actions (up, down, up/down, start/stop, up/stop, down/stop) are the Actions values.
        /// </summary>
        private enum Action : byte
        {
            Off = 0, Up = 1, Down = 2, Dim = 2, StopUpDown = 6, UpStop = 7, StopDown = 8, DimUp = 18, DimDown = 19,
            UpDown = 55, On = 255,
            Switch = 200, Stop, OnPulse, OffPulse, SwitchPulse, Timer, TimerSwitch, Impulse,
            ImpulseSwitch, UpDownSeries, UpDownSeries2, DownUp, UpDown2
        }

        /// <summary>Function and action codes of the items in a GUI file.</summary>
        private static class TTFnc
        {
            /// <summary>The device functions take the code the device is built with (TTMotor 6, TTSensor 20, ...).</summary>
            public enum Fnc
            {
                PROCESFUNC = 3, IFELSEFUNC = 4, DELAY_FUNC = 5, MOTOR = 6, FANFUNC = 7, MOOD = 8, TIMEDMOOD = 9,
                EXTENDED_ADVANCED_MOD = 10, TRANSMISSION_FUNC = 11, MOTION_DETECTOR = 12, SENSOR = 20,
                LCS122_CMD = 31, MOTOR_GROUP = 40, STEP_FUNC = 118, VIDEO_DOORPHONE = 218,
                URL_DOORPHONE = 1011, URL_AUDIOFILE = 1005,
                ZONE = 241, DOUBLE_CURTAINS, CHANNEL, HEATING, HEATING_NIGHT, HEATING_RELAY, HVRESET, HUMIDITY_SETTER
            }

            /// <summary>SHOW_URL is the action the touch panel reads as "call the video door phone" (113).</summary>
            public enum Action { SHOW_URL = 113, SHOW_AUDIO = 2, ZONESCENES = 250 }
        }
    }

    /// <summary>CentralUnit.Type values of the central units that drive the micros bus directly.</summary>
    public static class CentralUnitType
    {
        public const int CU63 = 5;
        public const int CU83Generic = 6;
    }
}
