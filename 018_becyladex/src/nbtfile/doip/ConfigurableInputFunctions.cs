namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Byte-backed, so values must stay within 0 to 255.
    /// </summary>
    public enum ConfigurableInputFunctions : byte 
    {
        BUTTON = 0,
        HEAT = 1,
        COOL = 2,
        HVAC = 3,
        HUMIDITY = 4,
        SETTINGS = 5,
        GALAXY = 6,
        PULSE = 7,
        MOTION = 8,
        EXTRA = 9
    }
}
