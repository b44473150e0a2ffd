/*
 * Minimum dim level support kinds: NONE 0, VOLTAGE 1, PROCENT 2.
 */
namespace be.cyladex.nbtfile.doip
{
    public enum MinDimLevelSupport
    {
        NONE = 0,
        VOLTAGE = 1,
        PROCENT = 2
    }
}
