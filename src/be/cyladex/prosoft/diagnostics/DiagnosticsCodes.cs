namespace be.cyladex.prosoft.diagnostics
{
    /// <summary>
    /// Function codes (fnc) of the items in a diagnostics table, as the diagnostics devices address
    /// them: TTAudioZone 31, TTDimmer 2, TTDigInput 52, TTAnaInput 20, TTCeilingFan 19,
    /// TTCalculation 23, TTDayLightCurveFunction 26; the others take the Functions code.
    /// </summary>
    public enum Instructions
    {
        DIMMER_WITH_MEMORY = 2,
        RUNNER = 6,
        PANNER = 19,
        ANALOG_INPUT_WITH_MIN_MAX = 20,
        CALCULATION = 23,
        CLC_FUNCTION = 25,
        DAYLIGHT_CURVE_FUNCTION = 26,
        AUDIOZONE = 31,
        RUNNER_WITH_TIMER = 40,
        RGB_GROUP_SYNCED = 41,
        TUNABLE_WHITE_GROUP_SYNCED = 42,
        DIGITAL_INPUT = 52,
        RGB_FUNCTION = 217,
        TUNABLE_WHITE_FUNCTION = 220
    }

    /// <summary>
    /// Sensor kinds (opt) of a diagnostics sensor item: TTAnaInput reads 7, 102 and 107 as analog
    /// inputs with a range and 8 and 9 as counters.
    /// </summary>
    public enum InfoMode
    {
        ANALOG_TEMP_CELSIUS = 7,
        DIGITAL_PULS_COUNTER = 8,
        DIGITAL_TIMING = 9,
        ANALOG_TEMP_FAHRENHEIT = 102,
        ANALOG_LUX = 107
    }
}
