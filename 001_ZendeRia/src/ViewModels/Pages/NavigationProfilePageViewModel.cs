/*
 * Supplies the profile menu with a formatted app version and the signed-in user's display name,
 * both read once in the constructor, so later changes to AppConfig.UserProfile are not picked up
 * by this instance.
 */
using ZendeRia.Resources;
using ZendeRia.Services.Interfaces;
using ZendeRia.Utilities;
using ZendeRia.ViewModels.Base;
using Prism.Services;
using Prism.Navigation;
using Xamarin.Essentials;

namespace ZendeRia.ViewModels.Pages
{
    public class NavigationProfilePageViewModel : PageViewModelBase
    {
        private string appVersion;
        public string AppVersion
        {
            get => appVersion;
            set => SetProperty(ref appVersion, value);
        }
        private string profileName;
        public string ProfileName
        {
            get => profileName;
            set => SetProperty(ref profileName, value);
        }

        public NavigationProfilePageViewModel(IRestService restService,
                                        INavigationService navigationService,
                                        IAuthService authService,
                                        IPageDialogService pageDialogService)
                                        : base(restService, navigationService, authService, pageDialogService)
        {
            GetAppVersion();
            SetProfileName();
        }

        private void SetProfileName()
        {
            // ProfileName becomes null when no profile is loaded.
            ProfileName = AppConfig.UserProfile?.DisplayName;
        }

        private void GetAppVersion()
        {
            // The App_Version resource is a format string filled with the current version and
            // build as reported by Xamarin.Essentials VersionTracking.
            AppVersion = string.Format(AppResource.App_Version, VersionTracking.CurrentVersion, VersionTracking.CurrentBuild);
        }
    }
}
