namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// None is the default zero value in each of these enums.
    /// </summary>
    public enum CLCApplicationMode
    {
        None,
        SingleArea,
        MultiArea,       
    }

    public enum CLCCorrectionMode
    {
        None,
        Correction,
        ConvergionPoint,
        // FormCLC's names for the same modes: an area reset to level 0 has no correction, the sensor's own area
        // regulates by a correction around its level, the other areas converge (levels 10 to 100, as its presets use).
        LockOnSafetyOff = None,
        RegulateLuxLevel = Correction,
        Reduce = ConvergionPoint,
    }

    public enum CLCSensorLocation
    {
        None,
        BrightestArea,
        CentralArea,
        DarkestArea,
        // Named by FormCLC; no value in the tree, so a new one.
        TopLeftCorner = 4,
    }
}
