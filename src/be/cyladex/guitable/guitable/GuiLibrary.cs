using be.cyladex.nbtbase.constants;

namespace be.cyladex.guitable.guitable
{
    /// <summary>
    /// The default GUI icons by their slot in FormMain's default icon set (SetDefaultGuiIcons):
    /// 4 sun shade (activable motor), 7 camera, 8 motor, 9 second camera.
    /// </summary>
    public static class GuiLibrary
    {
        public enum PictureIndex
        {
            fg_activable = 4,
            intercom = 7,
            rollerblock = 8,
            minidealer = 9,
            antenna = 9
        }
    }

    /// <summary>
    /// Function codes of GUI items placed from the palette: the GUI's own function (216, whose
    /// act 218 is the video doorphone call and 113 its camera), a message and a voice message.
    /// </summary>
    public enum eq_func
    {
        EQ_DEALER = Functions.GUI,
        EQ_SEND_MESSAGE = Functions.TPDISP,
        EQ_VOICE_MESSAGE = Functions.VOICE_PLOT
    }
}
