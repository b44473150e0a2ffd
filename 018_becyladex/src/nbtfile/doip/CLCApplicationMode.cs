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
        // Named by FormCLC; no value in the tree, so new ones.
        LockOnSafetyOff = 3,
        RegulateLuxLevel = 4,
        Reduce = 5,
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
