namespace be.cyladex.nbtbase.MetaData
{
    /// <summary>
    /// Numeric values are set explicitly; changing one alters any stored value that uses it.
    /// Names that the writers and readers use for the same file share its value.
    /// </summary>
    public enum FileVersionTypes
    {
        Unique = 0,
        FileType = Unique,
        Nbt = 1,
        NBT = Nbt,
        Users = 2,
        Cardsoft = Users,
        Clocks = 3,
        ClockFileType = Clocks,
        clock = Clocks,
        Sensors = 4,
        SensorFileType = Sensors,
        sensor = Sensors,
        properties = 5,
        SerialNumberFile = 6,
        LocationFile = 7,
        TriggerFile = 8,
        ContactsFile = 9,
        ConfigurationFile = 10
    }
}
