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
        EXTRA = 9,
        // Names the interfaces and the input form use: the same function under its other name,
        // else a value of its own.
        ButtonFunction = BUTTON,
        Heating = HEAT,
        Cooling = COOL,
        Humidity = HUMIDITY,
        Settings = SETTINGS,
        Galaxy = GALAXY,
        Pulse = PULSE,
        // What the interfaces give for a key with nothing more to set (touch-panel keys), a remote's or old
        // panel's key and a digital input: its own function, the tab SetButtonOptions names for them.
        NONE = BUTTON,
        State = BUTTON,
        TrigEvent = BUTTON,
        NbtInput = 13,
        LockZoneActivate = 14,
        external_IC = 15,
        DAYLIGHT = 16,
        GALAXY_MOD_SEC_ZONE = 17,
        MOTION_SENSOR = MOTION,
        MOTION_SENSOR_LINKED = 19,
        Aurus = MOTION
    }
}
