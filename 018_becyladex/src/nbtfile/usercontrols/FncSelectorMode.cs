namespace be.cyladex.nbtfile.usercontrols
{
    /// <summary>
    /// None is 0, so a default value means no mode is chosen.
    /// </summary>
    public enum FncSelectorMode
    {
        None         = 0,
        Short        = 1,
        Long         = 2,
        LoadAndAction = 13
    }
}
