using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Function codes of devices that exist once per interface or display: the touch panel beep
    /// (TPBEEP) and the display whose load is the action to show (LCD; getDevNrCenAct sends code 30
    /// with the action as its load).
    /// </summary>
    public enum FunctionCode
    {
        DISPLAY = Functions.LCD,
        SOUND_SIGNAL = Functions.TPBEEP
    }

    /// <summary>Function codes of the bus outputs, as TTOutput's constructor takes them.</summary>
    public static class CYLADEX_StandardsAddress
    {
        public const byte RELAY = (byte)Functions.REL;
        public const byte DIMMER = (byte)Functions.DIM;
    }
}
