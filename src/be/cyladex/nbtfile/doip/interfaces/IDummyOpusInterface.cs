/*
 * Covariant in T, so it can serve wherever a base type of T is expected.
 */
namespace be.cyladex.nbtfile.doip.interfaces
{
    public interface IDummyOpusInterface<out T>
    {
        T GetTable();
    }
}
