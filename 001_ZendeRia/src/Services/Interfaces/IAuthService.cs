using System.Threading.Tasks;

namespace ZendeRia.Services.Interfaces
{
    /// <summary>
    /// Each operation reports its outcome only through the returned bool.
    /// </summary>
    public interface IAuthService
    {

        /// <summary>
        ///      Signs in the current user.
        /// </summary>
        Task<bool> SignInAsync();

        /// <summary>
        ///      Signs out the current user.
        /// </summary>
        Task<bool> SignOutAsync();
    }
}
