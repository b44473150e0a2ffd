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
        // Named by MotorDefinition's designer; no value in the tree, so a new one.
        Horizontal_Full = 3
    }
}
