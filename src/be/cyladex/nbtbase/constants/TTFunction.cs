namespace be.cyladex.nbtbase.constants
{
    /// <summary>
    /// Function numbers (mFnc) and video doorphone actions (Act) under the names the input and GUI
    /// forms use. Each takes the Functions or Actions value of the same meaning (AURUS_LIGHT is the
    /// CLC, the only function whose new-press takes the light sensor FormInputDef asks for);
    /// CYLADEX_SYSTEM, CODE_PROTECTION and SENSORIO have no number in the tree and take free ones.
    /// </summary>
    public static class TTFunction
    {
        public const byte NONE = (byte)Functions.NO;
        public const byte SENSOR = (byte)Functions.SENSOR;
        public const byte SCENARIO = (byte)Functions.Scenario;
        public const byte AURUS_LIGHT = (byte)Functions.CLC;
        public const byte CYLADEX_SYSTEM = 241;
        public const byte CODE_PROTECTION = 242;
        public const byte SENSORIO = 243;

        public const byte FUNCTION_VIDEODOORPHONE = (byte)Functions.IP_VIDEO_DOORPHONE;
        public const byte FUNC_ACTION_VID_DOORPHONE_SWITCH_PAGE = (byte)Actions.GUI_GOTO;
        public const byte FUNC_ACTION_VID_DOORPHONE_OPEN = (byte)Actions.URL;
        public const byte FUNC_ACTION_VID_DOORPHONE_OUTPUT = (byte)Actions.EXT_PROGRAM;
        public const byte FUNC_ACTION_VID_DOORPHONE_SEE = (byte)Actions.GRAFIEK;
        public const byte FUNC_ACTION_VID_DOORPHONE_CAMERA = (byte)Actions.CAM;
        public const byte FUNC_ACTION_VID_DOORPHONE_CALL = (byte)Actions.IP_VIDEO_DOORPHONE;
    }
}
