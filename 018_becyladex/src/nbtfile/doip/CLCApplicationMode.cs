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
    }

    public enum CLCSensorLocation
    {
        None,
        BrightestArea,
        CentralArea,
        DarkestArea,
    }
}
