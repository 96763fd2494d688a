/*
 * Shows the result of a placed order: when the page is navigated to with an order id and a
 * connection is available, it fetches the order summary from the REST service and exposes it for
 * binding, or alerts on failure. Two commands then leave the page for the bottom navigation page,
 * each passing a different flag in the navigation parameters.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Reflection;
using System.Threading.Tasks;
using ZendeRia.Models.OrderConfirmation;
using ZendeRia.Resources;
using ZendeRia.Services.Interfaces;
using ZendeRia.ViewModels.Base;
using ZendeRia.Logger;
using PageDialog = Acr.UserDialogs.UserDialogs;

namespace ZendeRia.ViewModels.Pages
{
    public class OrderConfirmationPageViewModel : PageViewModelBase
    {
        public OrderConfirmationPageViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService)
        {

        }

        OrderSummaryModel orderItems;
        public OrderSummaryModel OrderItems
        {
            get => orderItems;
            set => SetProperty(ref orderItems, value);
        }

        DelegateCommand continueShoppingCommand;
        public DelegateCommand ContinueShoppingCommand =>
            continueShoppingCommand ?? (continueShoppingCommand = new DelegateCommand(async () => await ExecuteContinueShoppingCommand()));

        DelegateCommand navigateToMyCoursesCommand;
        public DelegateCommand NavigateToMyCoursesCommand =>
            navigateToMyCoursesCommand ?? (navigateToMyCoursesCommand = new DelegateCommand(async () => await ExecuteNavigateToMyCoursesCommand()));

        private async Task ExecuteContinueShoppingCommand()
        {
            NavigationParameters navigationParameters = new NavigationParameters();
            navigationParameters.Add("AfterLogin", true);
            // The path has no leading "/", so Prism pushes the page onto the current stack instead
            // of resetting it as the launch page's absolute navigation does.
            await navigationService.NavigateAsync("BottomNavigationPage", navigationParameters);
        }

        private async Task ExecuteNavigateToMyCoursesCommand()
        {
            NavigationParameters navigationParameters = new NavigationParameters();
            // Same destination as continue shopping; only the parameter key differs.
            navigationParameters.Add("GoToMycourses", true);
            await navigationService.NavigateAsync("BottomNavigationPage", navigationParameters);
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // Without connectivity nothing is loaded and OrderItems keeps its previous value.
                if (IsConnectionAvailableMethod())
                {
                    if (parameters.ContainsKey("OrderConfirmationData"))
                    {
                        IsBusy = true;
                        // The OrderConfirmationData value is read as a Guid order id.
                        Guid orderId = parameters.GetValue<Guid>("OrderConfirmationData");
                        await ExecuteOrderConfirmation(orderId);
                        // ExecuteOrderConfirmation catches its own exceptions, so this reset runs
                        // even when the request fails.
                        IsBusy = false;
                    }
                }

            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        private async Task ExecuteOrderConfirmation(Guid orderId)
        {
            try
            {
               var confirmationResult = await restService.OrderConfirmation(orderId);
               // Both a non-null result and a true status are required; if either fails the
               // generic warning is shown and OrderItems is left unchanged.
               if (confirmationResult.Result != null && confirmationResult.Status)
                {
                     OrderItems = confirmationResult.Result;
                }
                else
                    await PageDialog.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
    }
}
