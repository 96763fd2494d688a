/*
 * Base view model for Prism pages that holds the injected REST, navigation, auth and dialog
 * services, along with commands and helpers that derived pages share. The shared work covers going
 * back, opening the cart, profile or calendar dialog, signing out, checking connectivity,
 * prompting for an app update, validating course seats, refreshing the cart count, and launching
 * courses or meeting links. Bindable properties raise change notifications through SetProperty.
 * Many helpers catch exceptions, report them through AppLogger.TrackException and then often show
 * a warning alert through UserDialogs. GetCartCount keeps this instance's CartCount equal to the
 * static AppConfig.CartCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using ZendeRia.Logger;
using ZendeRia.Models.AppUpdate;
using ZendeRia.Models.Courses;
using ZendeRia.Models.MyCourses;
using ZendeRia.Models.ShoppingCart;
using ZendeRia.Resources;
using ZendeRia.Services.Interfaces;
using ZendeRia.Utilities;

namespace ZendeRia.ViewModels.Base
{
    public class PageViewModelBase : BaseViewModel, INavigationAware, INavigatedAware
    {
        /// <summary>
        /// Optional page title taken from the constructor; null when the caller omits it.
        /// </summary>
        public string title;

        public readonly IRestService restService;
        public readonly INavigationService navigationService;
        public readonly IAuthService authService;
        public readonly IPageDialogService pageDialogService;

        /// <summary>
        /// Per-instance cart count, filled by GetCartCount, which also updates AppConfig.CartCount.
        /// </summary>
        private int cartCount;
        public int CartCount
        {
            get { return cartCount; }
            set { SetProperty(ref cartCount, value); }
        }

        /// <summary>
        /// Starts true, so bindings read it as connected until IsConnectionAvailableMethod runs.
        /// </summary>
        private bool isConnectionAvailable = true;
        public bool IsConnectionAvailable
        {
            get { return isConnectionAvailable; }
            set { SetProperty(ref isConnectionAvailable, value); }
        }
        private string environment;

        public string Environment
        {
            get { return environment; }
            set { SetProperty(ref environment, value); }
        }

        /// <summary>
        /// Starts true; ValidateAvailableSeatsCount resets it to true on each call, then clears it
        /// on the first failing course or on an error.
        /// </summary>
        private bool isSeatsAvailable = true;
        public bool IsSeatsAvailable
        {
            get { return isSeatsAvailable; }
            set { SetProperty(ref isSeatsAvailable, value); }
        }
        private int userselectedTabIndex;
        public int UserSelectedTabIndex
        {
            get { return userselectedTabIndex; }
            set { SetProperty(ref userselectedTabIndex, value); }
        }

        private bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        /// <summary>
        /// Environment is always set to "PROD" here, whatever the services are.
        /// </summary>
        public PageViewModelBase(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService, string title = null)
        {
            this.navigationService = navigationService;
            this.restService = restService;
            this.authService = authService;
            this.pageDialogService = pageDialogService;
            this.title = title;
            Environment = "PROD";
        }

        #region INavigationAware

        /// <summary>
        /// Empty virtual hooks that derived view models override to react to Prism navigation.
        /// </summary>
        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        #endregion INavigationAware

        #region Command

        private DelegateCommand closeCommand;
        /// <summary>
        /// The ??= creates the command on first access and returns the same instance on each later
        /// get.
        /// </summary>
        public DelegateCommand CloseCommand => closeCommand ??= new DelegateCommand(ExecuteCloseCommand);

        private async void ExecuteCloseCommand()
        {
            await navigationService.GoBackAsync();
        }

        private DelegateCommand cartCommand;
        public DelegateCommand CartCommand => cartCommand ??= new DelegateCommand(ExecuteCartCommand);

        private void ExecuteCartCommand()
        {
            try
            {
                // Last() throws when the main page's navigation stack is empty; the catch below
                // logs that case.
                var currentPage = PrismApplicationBase.Current.MainPage.Navigation.NavigationStack.Last();

                // Returning here stops a second CartPage from being pushed on top of the one
                // already showing.
                if (currentPage is Views.Pages.CartPage)
                    return;

                navigationService.NavigateAsync($"CartPage");
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        private DelegateCommand navigationProfileCommand;
        public DelegateCommand NavigationProfileCommand => navigationProfileCommand ??= new DelegateCommand(ExecuteNavigationProfileCommand);

        private async void ExecuteNavigationProfileCommand()
        {
            await navigationService.NavigateAsync($"NavigationProfilePage");
        }

        private DelegateCommand<object> openCalendarCommand;
        /// <summary>
        /// The bound command parameter arrives as object and is forwarded unchanged.
        /// </summary>
        public DelegateCommand<object> OpenCalendarCommand => openCalendarCommand ??= new DelegateCommand<object>((calendarType) =>
        {
            ExecuteOpenCalendarCommand(calendarType);
        });

        private async void ExecuteOpenCalendarCommand(object calendarType)
        {
            try
            {
                NavigationParameters navigationParam = new NavigationParameters();
                // A parameter that is not a string becomes null under the "CalendarType" key.
                navigationParam.Add("CalendarType", calendarType as string);
                await navigationService.NavigateAsync($"CalendarDialog", navigationParam);
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        #endregion Command

        /// <summary>
        /// Updates the bindable flag and returns it. Only NetworkAccess.Internet counts as
        /// connected, so Local, ConstrainedInternet, None and Unknown all give false.
        /// </summary>
        public bool IsConnectionAvailableMethod()
        {
            IsConnectionAvailable = false;

            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            { IsConnectionAvailable = true; }

            return IsConnectionAvailable;
        }

        /// <summary>
        /// Shows AppUpdatePopup only when the call succeeds, both Version and Url are non-empty,
        /// and the server version is newer than the installed one.
        /// </summary>
        public async Task GetLatestMobileVersion()
        {
            try
            {
                IOperationResult<AutoUpdateDto> appVersion = await restService.GetMobileAppLatestVersion();

                if (appVersion.Status && !string.IsNullOrEmpty(appVersion.Result.Version) && !string.IsNullOrEmpty(appVersion.Result.Url))
                {
                    // Builds the installed version from the version and the build, for example
                    // "2.3" and "45" give "2.3.45".
                    string installedVersion = Xamarin.Essentials.VersionTracking.CurrentVersion + "." + Xamarin.Essentials.VersionTracking.CurrentBuild;
                    string latestVersion = appVersion?.Result?.Version;
                    bool res = IsNewerVersion(installedVersion, latestVersion);
                    if (res)
                    {
                        NavigationParameters navigationParam = new NavigationParameters();
                        // The popup label is the localized Version text, a space, then the
                        // server's version string.
                        navigationParam.Add("AppVersion", string.Format(AppResource.Version + " " + latestVersion));
                        navigationParam.Add("AppRedirectUrl", appVersion?.Result?.Url);
                        await navigationService.NavigateAsync($"AppUpdatePopup", navigationParam);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// Compares numeric dot-separated parts left to right, and the first part that differs
        /// decides. For example, [2,3,45] against [2,4,1] returns true at the second part, because
        /// 3 &lt; 4. Parsing runs before the try, so a non-numeric part throws FormatException to
        /// the caller's catch.
        /// </summary>
        private bool IsNewerVersion(string installedVersion, string latestVersion)
        {
            List<int> installedVersionParts = installedVersion.Split('.').Select(int.Parse).ToList();
            List<int> latestVersionParts = latestVersion.Split('.').Select(int.Parse).ToList();

            try
            {
                for (int i = 0; i < installedVersionParts.Count && i < latestVersionParts.Count; i++)
                {
                    if (installedVersionParts[i] < latestVersionParts[i])
                    {
                        return true;
                    }
                    else if (installedVersionParts[i] > latestVersionParts[i])
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }

            // Reached only when every shared part is equal: "2.3" against "2.3.1" gives true, and
            // equal lengths give false.
            return latestVersionParts.Count > installedVersionParts.Count;
        }

        /// <summary>
        /// Returns false, after one alert, on the first course that cannot register or has no
        /// seats, on null data, or on any exception. An empty data list returns true.
        /// </summary>
        public async Task<bool> ValidateAvailableSeatsCount()
        {
            try
            {
                IsSeatsAvailable = true;
                UserDialogs.Instance.ShowLoading(AppResource.Loading);
                IOperationResult<SessionsWithSeatsInfoResponseModel> response = await restService.ValidateSessionSeats();

                UserDialogs.Instance.HideLoading();
                // Null data means the server rejected the check, so the server's own errorMessage
                // is shown.
                if (response.Result.data == null)
                {
                    var message = (string)response.Result.errorMessage;
                    await UserDialogs.Instance.AlertAsync(message, AppResource.Warning, AppResource.Ok);
                    return IsSeatsAvailable = false;
                }
                else if (response.Result.data != null)
                {
                    foreach (var item in response.Result.data)
                    {
                        // CanRegister is checked first, so a course that fails both checks shows
                        // only the registration message. Only a count of exactly zero counts as
                        // sold out.
                        if (!item.CanRegister)
                        {
                            string msg = item.CourseName + " " + AppResource.Registratioin_Validtaion_Message;
                            await UserDialogs.Instance.AlertAsync(msg, AppResource.Warning, AppResource.Ok);
                            IsSeatsAvailable = false;
                            // The break limits the alerts to one per call.
                            break;
                        }
                        else if (item.AvailableSeatCount == 0)
                        {
                            string msg = item.CourseName + " " + AppResource.Seat_Validtaion_Message;
                            await UserDialogs.Instance.AlertAsync(msg, AppResource.Warning, AppResource.Ok);
                            IsSeatsAvailable = false;
                            break;
                        }
                    }
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                }
            }
            catch (Exception ex)
            {
                // The loading indicator is hidden here too, because an exception can skip the
                // HideLoading above.
                UserDialogs.Instance.HideLoading();
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
                IsSeatsAvailable = false;
                await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
            }
            return IsSeatsAvailable;
        }

        /// <summary>
        /// Has no catch, so exceptions from the REST call reach the caller. Both failure and a null
        /// cart model reset the count to 0, while 3 cart items set both counts to 3.
        /// </summary>
        public async Task GetCartCount()
        {
            IOperationResult<ShoppingCartResponse> response = await restService.GetUserCartItems();

            if (!response.Status)
            {
                await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                // The chained assignment sets the static count first, then the bindable one.
                CartCount = AppConfig.CartCount = 0;
            }
            else if (response.Result.ShoppingCartModel == null)
            {
                CartCount = AppConfig.CartCount = 0;
            }
            else
            {
                AppConfig.CartCount = response.Result.ShoppingCartModel.Count;
                CartCount = AppConfig.CartCount;
            }
        }

        /// <summary>
        /// A null or empty URL shows a generic alert instead of calling the browser. OpenBrowser
        /// handles its own failures.
        /// </summary>
        public async Task ExecuteLaunchCourseCommand(string brightSpaceUrl)
        {
            try
            {
                if (string.IsNullOrEmpty(brightSpaceUrl))
                {
                    await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                    return;
                }

                await OpenBrowser(brightSpaceUrl);
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }


        public async Task IsVirtualSession(LaunchCourseModel launchCourseModel)
        {
            // The string match is ordinal and case-sensitive. A virtual session not created by a
            // Distributor opens LaunchCourseDialog with the whole model, and every other case goes
            // straight to BrightSpaceUrl.
            if (launchCourseModel.SessionType == "Virtual" && launchCourseModel.CourseCreatedUserType != UserType.Distributor)
            {

                NavigationParameters launchCourseParameter = new NavigationParameters();
                launchCourseParameter.Add("LaunchCourseData", launchCourseModel);
                await navigationService.NavigateAsync($"LaunchCourseDialog", launchCourseParameter);
            }
            else
            {
                await ExecuteLaunchCourseCommand(launchCourseModel.BrightSpaceUrl);
            }
        }

        /// <summary>
        /// Counts below 5, negatives included, toast the in-progress message; 5 or more toast the
        /// failure message.
        /// </summary>
        public void CheckRetryCount(int retryCount)
        {
            try
            {
                string message = retryCount < 5 ? AppResource.Course_Enrollment_InProgress
                                               : AppResource.Course_Enrollment_Failed;

                UserDialogs.Instance.Toast(message);
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        public async Task NavigateToOrderConfiramtionPage(Guid orderId)
        {
            NavigationParameters navigationParameters = new NavigationParameters();
            // The order id is passed as a Guid under the "OrderConfirmationData" key.
            navigationParameters.Add("OrderConfirmationData", orderId);
            await navigationService.NavigateAsync("OrderConfirmationPage", navigationParameters);
        }

        public async Task NavigateToCourseApprovals()
        {
            NavigationParameters navigationParameters = new NavigationParameters();
            // Both navigation helpers here pass AfterLogin = true to their target page.
            navigationParameters.Add("AfterLogin", true);
            await navigationService.NavigateAsync("CourseApprovalsPage", navigationParameters);
        }

        public async Task NavigateToVideosPage()
        {
            NavigationParameters navigationParameters = new NavigationParameters();
            navigationParameters.Add("AfterLogin", true);
            await navigationService.NavigateAsync("VideosPage", navigationParameters);
        }

        public async Task OpenBrowser(string url)
        {
            try
            {
                // SystemPreferred opens the page in the platform's in-app system browser where one
                // is available.
                BrowserLaunchOptions options = new BrowserLaunchOptions
                {
                    LaunchMode = BrowserLaunchMode.SystemPreferred
                };

                await Browser.OpenAsync(url, options);
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
                // Argument order is message, then title, then button text.
                await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Unable_to_open_the_link, AppResource.Ok);
            }
        }

        /// <summary>
        /// Shows the caller's message under the Warning title.
        /// </summary>
        public async Task SomeErrorOccuredMessage(string message)
        {
            await UserDialogs.Instance.AlertAsync(message, AppResource.Warning, AppResource.Ok);
        }

        private DelegateCommand signOutCommand;
        public DelegateCommand SignOutCommand => signOutCommand ??= new DelegateCommand(ExecuteSignOutCommand);

        private async void ExecuteSignOutCommand()
        {
            try
            {
                // An offline device gets an alert and never reaches the confirmation dialog.
                if (NetworkAccess.Internet != Connectivity.NetworkAccess)
                {
                    await pageDialogService.DisplayAlertAsync(AppResource.Warning,
                    AppResource.Network_Error_Message,
                    AppResource.Ok);
                    return;
                }
                var isConfirmed =
               await pageDialogService.DisplayAlertAsync(AppResource.Logout,
               AppResource.Logout_Message,
               AppResource.Ok,
               AppResource.Cancel);

                // DisplayAlertAsync returns true only when the Ok button is pressed.
                if (isConfirmed)
                {
                    UserDialogs.Instance.ShowLoading(AppResource.Logging_Out);
                    // Keeps the loading indicator up for a fixed 2000 ms before the sign-out call
                    // starts.
                    await Task.Delay(2000);

                    if (await authService.SignOutAsync())
                    {
                        // The leading slash makes this an absolute Prism navigation, which
                        // replaces the whole page stack with LaunchPage.
                        await navigationService.NavigateAsync("/NavigationPageExtension/LaunchPage");
                    }
                    else
                    {
                        await pageDialogService.DisplayAlertAsync(AppResource.Warning,
                        AppResource.Some_Error_Occured,
                        AppResource.Ok);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
            finally
            {
                // Runs on every exit, including the offline return, Cancel and exceptions.
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// A null or empty meeting URL shows an alert. Otherwise MeetingUrlDialog opens with the
        /// URL, and a null model throws and is logged by the catch.
        /// </summary>
        public async Task ExecuteViewMeetingURLCommand(MyCourseModel myCourseModel)
        {
            try
            {
                var meetingUrl = myCourseModel.MeetingUrl;

                if (string.IsNullOrEmpty(meetingUrl))
                {
                    await pageDialogService.DisplayAlertAsync(AppResource.Warning,
                    AppResource.Meeting_Url_Not_Found_Messgae,
                    AppResource.Ok);
                    return;
                }

                NavigationParameters meetingUrlParameter = new NavigationParameters();
                meetingUrlParameter.Add("MeetingUrl", meetingUrl);
                await navigationService.NavigateAsync($"MeetingUrlDialog", meetingUrlParameter);

            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
    }
}
