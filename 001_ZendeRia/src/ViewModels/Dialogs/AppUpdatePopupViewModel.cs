/*
 * Backs a popup that shows an available app version and lets the user either dismiss it or go to
 * an update link. OnNavigatedTo takes the version and redirect URL from the navigation parameters
 * and stores them. The update command closes the popup first, then opens the stored URL with the
 * system launcher, or shows a localized error alert when no URL was given. The parameters
 * therefore have to arrive before the user taps update.
 */
using System;
using System.Threading.Tasks;
using ZendeRia.Models;
using ZendeRia.Resources;
using ZendeRia.Services.Interfaces;
using ZendeRia.ViewModels.Base;
using ZendeRia.Views.Dialogs;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using AppResource = ZendeRia.Resources.AppResource;

namespace ZendeRia.ViewModels.Dialogs
{
    public class AppUpdatePopupViewModel : PageViewModelBase

    {
        public AppUpdatePopupViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService)
        {
        }

        #region Properties

        /// <summary>
        /// Written only in OnNavigatedTo, and read by ExecuteUpdateClickCommmand; while null or
        /// empty, tapping update shows the error alert instead of opening a link.
        /// </summary>
        private string appRedirectUrl;

        private string appVersion;

        public string AppVersion
        {
            get { return appVersion; }

            set { SetProperty(ref appVersion, value); }
        }

        #endregion Properties

        #region Commands

        private DelegateCommand cancelCommand;

        /// <summary>
        /// Built on first access and cached, so bindings always get the same command instance.
        /// </summary>
        public DelegateCommand CancelCommand =>
            cancelCommand ?? (cancelCommand = new DelegateCommand(async () => await ExecuteCancelCommand()));

        private DelegateCommand updateClickCommmand;

        /// <summary>
        /// Navigates back before running the update step, so the popup is already closed when the
        /// link opens or the alert appears.
        /// </summary>
        public DelegateCommand UpdateClickCommmand => updateClickCommmand ??
                                                     (updateClickCommmand = new DelegateCommand(async () =>
                                                     {
                                                         await navigationService.GoBackAsync();
                                                         await ExecuteUpdateClickCommmand();
                                                     }));

        #endregion Commands

        #region Methods
        /// <summary>
        /// Opens the link to the app update
        /// </summary>

        async Task ExecuteUpdateClickCommmand()
        {
            // Covers both a URL that was never passed and an empty one.
            if (!string.IsNullOrEmpty(appRedirectUrl))
            {
                await Launcher.OpenAsync(appRedirectUrl);
            }
            else
            {
                await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
            }

        }
        /// <summary>
        /// Executes the navigation while gone to previous page
        /// </summary>
        async Task ExecuteCancelCommand()
        {
            await navigationService.GoBackAsync();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Both values are replaced only when an AppVersion key is present; otherwise they keep
            // whatever they held before.
            if (parameters.ContainsKey("AppVersion"))
            {
                AppVersion = parameters.GetValue<string>("AppVersion");
                appRedirectUrl = parameters.GetValue<string>("AppRedirectUrl");
            }

        }

        #endregion Methods

    }
}
