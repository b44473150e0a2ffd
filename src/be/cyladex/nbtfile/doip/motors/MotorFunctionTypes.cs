namespace be.cyladex.nbtfile.doip.motors
{
    /// <summary>
    /// Values are explicit and not contiguous; the TDS entries start at 24.
    /// </summary>
    public enum MotorFunctionTypes
    {
        POWER_AND_DIRECTION = 1,
        UP_DOWN = 2,
        UP_DOWN_STOP = 3,
        START_STOP = 4,
        TDS13524 = 24,
        TDS13525 = 25,
        TDS13526 = 26,
        // Names the diagnostics motor tests; no value for them in the tree, so new ones.
        MOTOR = 5,
        COLOGNE = 6
    }
}
