/*
 * Returns a signed key string produced from a licence string.
 */
namespace be.cyladex.communication.Interfaces
{
    public interface ISignKeyProvider
    {
        string GetSignedKey(string licenceString);
    }

}
