namespace be.cyladex.irtable.irtable
{
    /// <summary>
    /// Field positions in a SETUP line of an .irdb library file (fields separated by
    /// SerialType.SEPARATOR). AV line: SETUP;brand;type;protocol;AMP|SRC|OTH;;;;;;12;communication
    /// (6 fields);zones;sources;others;source control;queries;receive codes;start byte;stop byte.
    /// HVAC line: SETUP;brand;type;protocol;HVAC;heat;cool;ventilation;dry;swing;speeds;auto
    /// speed;max;min.
    /// </summary>
    public enum SwitchSourceLineParts
    {
        setup = 0,
        brand = 1,
        type = 2,
        protocol = 3,
        devtype = 4,
        // AV
        communication = 11,
        baud = 12,
        links = 13,
        alloff = 14,
        resend = 15,
        zoneCount = 17,
        sourceCount = 18,
        otherCount = 19,
        sourceControl = 20,
        queryCount = 21,
        rcvCodeCount = 22,
        recStart = 23,
        recStop = 24,
        // IP: communication 0, then port, driver and option
        ipPort = 12,
        ipDriver = 13,
        ipOption = 14,
        // HVAC
        mode_heat = 5,
        mode_cool = 6,
        mode_air = 7,
        mode_passive = 8,
        mode_swing = 9,
        mode_speedCount = 10,
        mode_hasAutoSpeed = 11,
        mode_maxTempCyladex = 12,
        mode_minTempCyladex = 13,
        mode_hasTempLimitsCyladex = 13
    }
}
