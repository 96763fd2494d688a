using System.Threading.Tasks;

namespace ZendeRia.Services.Interfaces
{
    /// <summary>
    /// The returned bool reports whether the user info was saved.
    /// </summary>
    public interface IGraphService
    {
        /// <summary>
        /// Save graph user info in app config
        /// </summary>
        Task<bool> SaveUserInfoInAppConfig();
    }
}
