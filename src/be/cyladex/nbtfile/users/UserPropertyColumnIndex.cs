/*
 * Names three column indexes, zero-based and contiguous from 0 to 2.
 */
namespace be.cyladex.nbtfile.users
{
    public enum UserPropertyColumnIndex
    {
        Generic         = 0,
        ProximityTag    = 1,
        ProximityCard   = 2
    }
}
