using System.Threading.Tasks;
using System.Threading;
using WeldeLia.Androids.Model;

namespace WeldeLia.Androids.Login
{
    /// <summary>
    /// Login service interface.
    /// </summary>
    public interface ILoginService
    {
        /// <summary>
        /// Login.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="password">Password.</param>
        /// <param name="url">Url.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The async.</returns>
        Task<UserInfo> LoginAsync(string username, string password, string url, CancellationToken cancellationToken = default(CancellationToken));
    }
}
