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
        // Named by the forms' designers and MotorDefinition's; no value in the tree, so new ones.
        Standard     = 10,
        NBTTable     = 11,
        Full         = 12,
        Horizontal_Full = 3,
        LoadAndAction = 13
    }
}
