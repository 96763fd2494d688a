/*
 * Drives the launch screen: on construction it starts a background lookup of the latest mobile
 * version, and its login command runs the sign-in sequence. Login goes through the auth service,
 * saves user info through the graph service, reloads the user profile through the REST service,
 * records whether course approval is configured, then routes by the loaded profile's claims. Each
 * step writes to or reads from the shared AppConfig, so later steps depend on earlier ones having
 * filled it in.
 */
using System;
using System.Threading.Tasks;
using PageDialog = Acr.UserDialogs.UserDialogs;
using System.Reflection;
using ZendeRia.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using ZendeRia.Resources;
using ZendeRia.Services.Interfaces;
using ZendeRia.Utilities;
using Prism.Services;
using ZendeRia.Logger;
using System.Linq;

namespace ZendeRia.ViewModels.Pages
{
    public class LaunchPageViewModel : PageViewModelBase
    {
        readonly IGraphService graphService;
        DelegateCommand loginCommand;
        public DelegateCommand LoginCommand =>
            loginCommand ?? (loginCommand = new DelegateCommand(async () => await ExecuteLoginCommand()));

        public LaunchPageViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IGraphService graphService, IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService)
        {
            this.graphService = graphService;
            // Runs on the thread pool and is not awaited, so the view model is returned before the
            // version lookup ends; the task variable is never read.
            var getAllMobileVersionTask = Task.Run(GetMobileVersion);
        }

        async Task GetMobileVersion()
        {
            IsBusy = true;
            await GetLatestMobileVersion();
            IsBusy = false;
        }

        private async Task ExecuteLoginCommand()
        {
            try
            {
                if (await authService.SignInAsync())
                {
                    // The loading indicator appears only after sign-in succeeds, but the finally
                    // block hides it on every path, including those where it was never shown.
                    PageDialog.Instance.ShowLoading(AppResource.Logging_In);
                    if (await graphService.SaveUserInfoInAppConfig())
                    {
                        // Clearing the profile first means the null check in NavigateTopage
                        // reflects only what is loaded from this point on, not a profile left from
                        // an earlier session.
                        AppConfig.UserProfile = null;
                        await restService.GetUser();
                        // Its errors are logged and swallowed, so a failed approval check does not
                        // stop navigation.
                        await CheckIsCourseApprovalConfigured();
                        await NavigateTopage();
                    }
                    else
                    {
                        ShowLoginFailedDialog();
                    }
                }
                else
                    ShowLoginFailedDialog();
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
                ShowLoginFailedDialog();
            }
            finally
            {
                PageDialog.Instance.HideLoading();
            }
        }

        private async Task CheckIsCourseApprovalConfigured()
        {
            try
            {
                var result = await restService.CheckIsCourseApprovalEnabled();
                AppConfig.IsCourseApprovalsConfigured = result.Status;
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        private async Task NavigateTopage()
        {
            try
            {
                // With no profile loaded the user is signed out again and shown the
                // account-does-not-exist alert, staying on this page.
                if (AppConfig.UserProfile == null)
                {
                    await authService.SignOutAsync();
                    await PageDialog.Instance.AlertAsync(AppResource.Account_does_not_exist, AppResource.Alert, AppResource.Ok);

                    return;
                }
                // Only a profile with a claim named exactly "KA Learner" reaches the bottom
                // navigation page; the leading "/" makes Prism replace the whole navigation stack,
                // so Back cannot return here.
                if (AppConfig.UserProfile.Claims != null && AppConfig.UserProfile.Claims.Any(x => x.Name == "KA Learner"))
                {
                    NavigationParameters navigationParameters = new NavigationParameters();
                    navigationParameters.Add("AfterLogin", true);
                    await navigationService.NavigateAsync("/NavigationPageExtension/BottomNavigationPage", navigationParameters);
                }
                else
                {
                    await navigationService.NavigateAsync("/NavigationPageExtension/AccessDeniedPage");
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        void ShowLoginFailedDialog()
        {
            // The alert task is not awaited, so the caller's finally block hides the loading
            // indicator while the alert is still open.
            pageDialogService.DisplayAlertAsync(
                        AppResource.LoginPage_Failed_Title,
                        AppResource.LoginPage_Failed_Description,
                        AppResource.Ok);
        }
    }
}
