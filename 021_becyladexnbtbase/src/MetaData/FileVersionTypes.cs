namespace be.cyladex.nbtbase.MetaData
{
    /// <summary>
    /// Numeric values are set explicitly; changing one alters any stored value that uses it.
    /// </summary>
    public enum FileVersionTypes
    {
        Unique = 0,
        Nbt = 1,
        Users = 2,
        Clocks = 3,
        Sensors = 4
    }
}
