using ZendeRia.Services.Interfaces;
using ZendeRia.ViewModels.Base;
using Prism.Navigation;
using Prism.Services;

namespace ZendeRia.ViewModels.Pages
{
    /// <summary>
    /// Access Denied Page View Model.
    /// </summary>
    public class AccessDeniedPageViewModel : PageViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="AccessDeniedPageViewModel" /> class.
        /// </summary>
        /// <param name="restService">The REST service.</param>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="authService">The authentication service.</param>
        /// <param name="pageDialogService">The page dialog service.</param>
        public AccessDeniedPageViewModel(
            IRestService restService,
            INavigationService navigationService,
            IAuthService authService,
            IPageDialogService pageDialogService)
            : base(restService, navigationService, authService, pageDialogService)
        {
        }
    }
}
