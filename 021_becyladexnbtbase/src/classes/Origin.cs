namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// None is first, so it is the default (0) value.
    /// </summary>
    public enum Origin
    {
        None,
        Internal,
        External
    }
}
