/*
 * Looks up a cloud User from a NetworkCredential, either blocking or as a Task.
 */
using System.Net;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.cloud.Interfaces
{
    public interface ICloudUserDataSourceClient
    {
        User GetUser(NetworkCredential credentials);
        Task<User> GetUserAsync(NetworkCredential credential);
    }
}
