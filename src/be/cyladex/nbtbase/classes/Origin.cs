/*
 * Values run without gaps from 0 to 26. Names that differ only in case, such as Application and
 * APPLICATION or DoIp and DOIP, are separate values.
 */
namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// None is first, so it is the default (0) value.
    /// </summary>
    public enum Origin
    {
        None,
        Internal,
        External,
        /// <summary>
        /// From here on, the explicit values equal the positions the members would get anyway.
        /// </summary>
        Application = 3,
        APPLICATION = 4,
        App = 5,
        CLIENT = 6,
        Communication = 7,
        DEBUG = 8,
        DoIp = 9,
        DOIP = 10,
        File = 11,
        FormMain = 12,
        Local = 13,
        NbtProject = 14,
        OPUS = 15,
        Other = 16,
        Prosoft = 17,
        PROSOFT = 18,
        ProSoft = 19,
        Reader = 20,
        Service = 21,
        System = 22,
        TDS = 23,
        TdsSocketConnection = 24,
        User = 25,
        UserInterface = 26
    }
}
