using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtfile.doip.interfaces
{
    /// <summary>
    /// Codes of the "+" lines an interface writes under its "I" line: the first field after "+" is
    /// the index (1 for the display block), the second the kind. AurusInterface writes the display
    /// block as "+;1;16", InputInterface its buttons as kind 52; the Galaxy writes its zone inputs
    /// (bistable, invert, zone, zone name) as the kind the reader reads that layout by.
    /// </summary>
    internal enum NBT_ACTION { WRITE_SET = 1 }

    internal enum NBT_FUNC { SetDisplay = 16, SetButton = (int)Interfaces.INTERFACE_BUTTON_DIALING, SET_TP_TEXT_BUTTON = 53 }

    /// <summary>
    /// Function codes of digital inputs: the module feedback of a security zone (the second zone
    /// function) and the motion detector a star-light sensor drives.
    /// </summary>
    internal enum DigitalFunctions
    {
        STAR_LIGHT_MOTION_DETECTOR = Functions.MOTION,
        GALAXY_MOD_FEEDBACK = Functions.SECZONE2
    }
}
